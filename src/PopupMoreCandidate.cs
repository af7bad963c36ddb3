/*
 * Sells extra recruit slots for cash at a price that rises with each purchase. Active reads the
 * saved purchase count and shows the price. OnBuyClick spends the cash, stores the new count and
 * has popupCandidate rebuild its slots.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PopupMoreCandidate : MonoBehaviour
{
    public Text textPrice;
    public PopupCandidates popupCandidate;
    private int price;
    private int buyTime;
    public void Active()
    {
        gameObject.SetActive(true);
        buyTime = Constant.GetIntPref("recuirt_slot", 0);
        // Price grows by 100 per earlier purchase: with two purchases saved, 100 + 2 * 100 = 300.
        price = 100 + (buyTime) * 100;
        textPrice.text = price.ToString("N0");
        Constant.LogFirebaseEvent("seasion_action", new Parameter("screen", "mine"), new Parameter("ui", "popup_more_recruit_slot"), new Parameter("first_seasion", Splash.session < 2 ? 1 : 0));
        GameManager.instance.SetPopup(gameObject);
    }
    public void OnBuyClick()
    {
        if (VangManager.GetInstance().TotalTien >= price)
        {
            VangManager.GetInstance().TotalTien -= price;
            // The new count is saved, so the next Active quotes 100 more, e.g. 300 becomes 400.
            buyTime++;
            Constant.SetIntPref("recuirt_slot", buyTime);
            popupCandidate.ResetSlot();
            gameObject.SetActive(false);
            Constant.LogFirebaseEvent("cash_use", new Parameter("cash_number", price), new Parameter("type_items", buyTime + Constant.MAX_RECUIRT), new Parameter("action_type", "more_recruit"));
        }
        else
        {
            GameManager.instance.ShowMessage("Not enough cash");
        }
    }
    public void Deactive()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
