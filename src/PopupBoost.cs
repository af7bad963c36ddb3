/*
 * Shows the boost popup and marks as many activeItem entries as the stored Boost_Count. It offers
 * the video button only when an ad is ready, logs a session action and labels the button from the
 * freeboost flag. Check refreshes the marks alone, and OnBack hides the popup and passes it to
 * GameManager.RemovePopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBoost : MonoBehaviour {

    public GameObject btVideo;
    public GameObject[] activeItem;
    public Text textBoost;
    private int activeEventCount;

    public void Active()
    {
        gameObject.SetActive(true);
        SoundManager.PlaySound("popup");

        activeEventCount = Constant.GetIntPref("Boost_Count", 0);

        for (int i = 0; i < activeItem.Length; i++)
        {
            // With Boost_Count 2 and five items, items 0 and 1 show and items 2 to 4 hide.
            activeItem[i].SetActive(i < activeEventCount);
        }

        btVideo.SetActive(AdManager.IsReady());


        Firebase.Analytics.Parameter[] par = {
        new Firebase.Analytics.Parameter("screen", "mine"),
        new Firebase.Analytics.Parameter("ui", "ad_boost"),
        new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0),
    };

        Constant.LogFirebaseEvent("seasion_action", par);

        bool isFree = Constant.GetBoolPref("freeboost", false);
        if (!isFree)
        {
            // The flag still false gives the Free Boost label; once it is true, the label asks for
            // an ad.
            textBoost.text = "Free Boost";
        }
        else
        {
            textBoost.text = "Watch Ad";
        }
    }

    public void Check()
    {

        activeEventCount = Constant.GetIntPref("Boost_Count", 0);

        for (int i = 0; i < activeItem.Length; i++)
        {
            activeItem[i].SetActive(i < activeEventCount);
        }

    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
