/*
 * Offers one more manager slot either for a fixed 150 cash or for watching a rewarded video.
 * OnActive loads the saved free and bought slot counts and lays out the buttons. A cash purchase
 * raises buy_slot, and a finished video raises free_slot through the OnVideoDone callback. Both
 * paths save the count, have GameManager's popupManager rebuild its slots and close the popup.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PopupMoreSlot : MonoBehaviour
{
    public GameObject btVideo;
    public GameObject btCash;
    private int freeSlot;
    private int buySlot;
    public void OnActive()
    {
        gameObject.SetActive(true);
        freeSlot = Constant.GetIntPref("free_slot", 0);
        buySlot = Constant.GetIntPref("buy_slot", 0);
        // The video button is hidden when the free slots already exceed MAX_FREE_SLOT or no ad is
        // ready, and the cash button then moves to the centre at x 0. Otherwise the two buttons
        // sit at x -100 and 100 on the cash button's row.
        if (freeSlot > Constant.MAX_FREE_SLOT|| !AdManager.IsReady())
        {
            btVideo.SetActive(false);
            btCash.transform.localPosition = new Vector3(0, btCash.transform.localPosition.y, 0);
        }
        else
        {
            btVideo.SetActive(true);
            btVideo.transform.localPosition = new Vector3(-100, btCash.transform.localPosition.y, 0);
            btCash.transform.localPosition = new Vector3(100, btCash.transform.localPosition.y, 0);
        }
        Constant.LogFirebaseEvent("seasion_action", new Parameter("screen", "manager"), new Parameter("ui", "more_manager_slot"), new Parameter("first_seasion", Splash.session < 2 ? 1 : 0));
        GameManager.instance.SetPopup(gameObject);
    }
    public void OnBuyClick()
    {
        if (VangManager.GetInstance().TotalTien >= 150)
        {
            VangManager.GetInstance().TotalTien -= 150;
            buySlot++;
            Constant.SetIntPref("buy_slot", buySlot);
            GameManager.instance.popupManager.ResetSlot();
            gameObject.SetActive(false);
            Constant.LogFirebaseEvent("cash_use", new Parameter("cash_number", 150), new Parameter("type_items", PopupManager.GetMaxManagerSlot()), new Parameter("action_type", "guarian_slot"));
        }
        else
        {
            GameManager.instance.ShowMessage("Not enough cash");
        }
    }
    public void OnVideoClick()
    {
        if(AdManager.IsReady())
        {
            AdManager.ShowRewardVideo(OnVideoDone, null, "more_manager_slot");
        }
        else
        {
            GameManager.instance.ShowMessage("Sorry.Ads not avaiable!");
        }
    }
    /// <summary>
    /// Runs only as the reward callback passed to ShowRewardVideo. freeSlot was loaded in OnActive,
    /// so it is incremented from that value.
    /// </summary>
    private void OnVideoDone()
    {
        freeSlot++;
        Constant.SetIntPref("free_slot", freeSlot);
        GameManager.instance.popupManager.ResetSlot();
        gameObject.SetActive(false);
        Constant.LogFirebaseEvent("Ads_MoreManagerSlot");
    }
    public void Deactive()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
