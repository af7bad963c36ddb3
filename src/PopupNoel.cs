/*
 * Shows a time-limited event popup that grants the Santa manager either for collected socks or
 * through the "santa" in-app purchase. OnActive needs internet time and compares it with a fixed
 * deadline. Before the deadline it opens the popup with a ticking countdown and sock progress;
 * after it, it clears the static eventAvaiable flag and reports the event as ended. Both OnClaim
 * and a successful purchase reach OnBuy, which saves the santa flag, adds the manager to GameData
 * and hides the popup and the event icon.
 */
using Firebase.Analytics;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PopupNoel : MonoBehaviour
{
    public Text textCountDown;
    public Text textPrice;
    public Text textSock;
    public Text textDes;
    public GameObject iconEvent;
    public Image btImg;
    public Image btImg1;
    private int socks;
    public static bool eventAvaiable = true;
    /// <summary>
    /// The purchase handler is attached only while the popup is enabled, so a purchase that
    /// completes while it is hidden does not grant Santa here. OnDisable and OnDestroy both detach
    /// it, and removing a handler that is not attached has no effect.
    /// </summary>
    void OnEnable()
    {
        IAPManager._OnPurchaseSuccessed += IAPManager__OnPurchaseSuccessed;
    }
    void OnDisable()
    {
        IAPManager._OnPurchaseSuccessed -= IAPManager__OnPurchaseSuccessed;
    }
    private void OnDestroy()
    {
        IAPManager._OnPurchaseSuccessed -= IAPManager__OnPurchaseSuccessed;
    }
    public void OnActive()
    {
        if (TimeController.GetInstance().hasInternet)
        {
            // Fixed deadline in ticks; the popup opens only while the current internet time is at
            // or before it.
            DateTime dateTCountDown = new DateTime(636831935990000000);
            DateTime dateT = TimeController.GetInstance().GetCurrentTime();
            if(DateTime.Compare(dateTCountDown, dateT) >= 0)
            {

                gameObject.SetActive(true);
                GameManager.instance.SetPopup(gameObject);
                // The time remaining until the deadline seeds the countdown, which then ticks down
                // locally instead of re-reading the clock.
                var ts = (dateTCountDown - dateT);
                StartCoroutine(CountDown(ts));

                eventAvaiable = true;
                string st = IAPManager.Instance.GetProductLocalizePrice("santa");
                if(st != string.Empty)
                {
                    textPrice.text = st;
                }
                socks = Constant.GetIntPref("sock", 0);
                textSock.text = socks + "/" + DALVEREX_BaseGameDataMethodExtension.GetCostNoelEvent();
                // Sprites 0 and 1 of buttonGray are used while socks are below the event cost, and
                // sprites 2 and 3 once they reach it.
                if(socks < DALVEREX_BaseGameDataMethodExtension.GetCostNoelEvent())
                {
                    btImg.sprite = GameManager.instance.buttonGray[0];
                    btImg1.sprite = GameManager.instance.buttonGray[1];
                }
                else
                {
                    btImg.sprite = GameManager.instance.buttonGray[2];
                    btImg1.sprite = GameManager.instance.buttonGray[3];
                }
                textDes.text = "Collect " + DALVEREX_BaseGameDataMethodExtension.GetCostNoelEvent() +  "      \nto get free!";
                Constant.LogFirebaseEvent("noel_event", new Parameter("view", string.Empty));
            }
            else
            {
                eventAvaiable = false;
                GameManager.instance.ShowMessage("Event ended!");
            }
        }
        else
        {
            GameManager.instance.ShowMessage("Please connect to internet!");
        }
    }
    public IEnumerator CountDown(TimeSpan ts)
    {
        // Loops with no end condition; Unity stops it when the popup's GameObject is deactivated,
        // for example by OnBuy or OnBack.
        while (true)
        {
            textCountDown.text = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            yield return new WaitForSeconds(1);
            ts = ts.Subtract(TimeSpan.FromSeconds(1));
        }
    }
    public void OnClaim()
    {
        if(socks >= DALVEREX_BaseGameDataMethodExtension.GetCostNoelEvent())
        {
            OnBuy();
            Constant.LogFirebaseEvent("noel_event", new Parameter("claim", "collect"));
        }
        else
        {
            GameManager.instance.ShowMessage("Not enough socks!");
        }
    }
    public void OnBuyNow()
    {
        IAPManager.Instance.BuyProduct("santa");
    }
    protected void IAPManager__OnPurchaseSuccessed(Product productID)
    {
        // The event fires for every successful purchase, so only the "santa" product id, compared
        // ordinally, grants the manager.
        if (string.Equals(productID.definition.id, "santa", StringComparison.Ordinal))
        {
            OnBuy();
            Constant.LogFirebaseEvent("noel_event", new Parameter("claim", "purchase"));
        }
    }
    void OnBuy()
    {
        Constant.SetBoolPref("santa", true);
        ManagerData man = new ManagerData("Santa");
        GameData.GetInstance().AddaManager(man);
        if(GameManager.instance != null)
        {
            GameManager.instance.isSantaPack = true;
        }
        iconEvent.SetActive(false);
        gameObject.SetActive(false);
        GameManager.instance.ShowMessage("Congratulation, You got Santa Manager!");
    }
    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
    public void OnClickInfo()
    {
        ManagerData man = new ManagerData("Santa");
        GameManager.instance.popupManagerDetail.Init(man, -1, true, false);
    }
}
