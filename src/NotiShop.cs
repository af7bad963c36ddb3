/*
 * Turns on the noty marker at start in two cases. One is when ads_count is below 1 and the manager
 * tutorial flag is set. The other is when the saved ad time has already passed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class NotiShop : MonoBehaviour {

    public GameObject noty;

	// Use this for initialization
	void Start () {
        int adsCount = Constant.GetIntPref("ads_count", 0);

        bool tut = Constant.GetBoolPref("manager_tut", false);
        if (adsCount < 1 && tut)
        {
            noty.SetActive(true);
        } else
            Check();
	}
    private void Check()
    {
        DateTime timeAds = GetTimeAds();
        if ((timeAds - DateTime.Now).TotalSeconds <= 0)
        {
            noty.SetActive(true);
        }
    }

    private DateTime GetTimeAds()
    {
        string timeCache = Constant.GetStringPref("ads_time", String.Empty);

        if (timeCache == String.Empty)
        {
            // With no saved time the result lies six hours ahead, so Check leaves the marker
            // hidden.
            return DateTime.Now.AddSeconds(6 * 60 * 60);
        }
        else
        {
            DateTime td = Convert.ToDateTime(timeCache);
            // A saved time more than 21600 seconds (six hours) ahead is pulled back to six hours
            // from now.
            if ((td - DateTime.Now).TotalSeconds > 6 * 60 * 60)
            {
                td = DateTime.Now.AddSeconds(6 * 60 * 60);
            }

            return td;
        }
    }
}
