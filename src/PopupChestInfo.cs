/*
 * Shows the info popup for one of three chest packs. Init sets the chest animation, texts, card
 * sprites and a gold reward scaled by current income, and grays the buy button when cash is short.
 * The first two packs are bought with in-game cash in OnBuy. The third goes through IAP, and the
 * purchase-success event, subscribed while the popup is enabled, opens it. Both paths hand
 * chestType and the gold value to popupChestOpen and close the popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Spine.Unity;

using UnityEngine.Purchasing;

public class PopupChestInfo : MonoBehaviour
{
    public Text textChestName;
    public Text textGuardianCount;
    public Text textAtleastCount;


    public Text textPrice;
    public Text textTotal;
    public Text textGuardian;
    public Text textVang;
    public Text textIap;

    public Image cardTypeImage;
    public Image imgCardTotal;


    public SkeletonDataAsset[] dataAsset;

    public SkeletonGraphic chestModel;

    public Sprite[] cardImg;
    /// <summary>
    /// Set by Init and read by OnBuy and the purchase handler to decide how the chest is paid for
    /// and opened.
    /// </summary>
    ShopItem.ItemType chestType;
    int price;

    /// <summary>
    /// Gold shown for the chest: current income times 300, 900 or 3000 by pack, passed on to
    /// popupChestOpen.
    /// </summary>
    double vangValue;

    public Image buttonBuy;
    public Image buttonBuy1;
    public GameObject btBuyIap;
    /// <summary>
    /// The buy button's own sprites, kept so they can be put back after the button was grayed.
    /// </summary>
    private Sprite sprBuy;
    private Sprite sprBuy1;
    public void Init(ShopItem.ItemType pchestType, int pPrice)
    {
        SoundManager.PlaySound("popup");
        chestType = pchestType;
        gameObject.SetActive(true);

        // The chest type's enum value minus CHEST_PACK1 indexes dataAsset. For example, CHEST_PACK1
        // uses index 0.
        chestModel.SetSkeletonDataAsset(dataAsset[(int)chestType - (int)ShopItem.ItemType.CHEST_PACK1]);
        chestModel.Initialize(true);

        double income = GameManager.instance.GetCurrentIncome();
        price = pPrice;
        textPrice.text = price.ToString("N0");
        switch (chestType)
        {
            case ShopItem.ItemType.CHEST_PACK1:
                textChestName.text = "Sliver Chest";
                textChestName.color = Color.white;
                textGuardianCount.text = "x4";
                textAtleastCount.text = "x1";
                cardTypeImage.sprite = cardImg[0];
                imgCardTotal.sprite = cardImg[3];
                // For example, with an income of 2 the Silver reward is 600.
                vangValue = 300 * income;
                textTotal.text = "Random";
                textGuardian.text = "Rare";
                buttonBuy.gameObject.SetActive(true);
                btBuyIap.SetActive(false);
                break;

            case ShopItem.ItemType.CHEST_PACK2:
                textChestName.text = "Golden Chest";
                textChestName.color = new Color32(255, 233, 83, 255);
                textGuardianCount.text = "x9";
                textAtleastCount.text = "x1";
                cardTypeImage.sprite = cardImg[1];
                imgCardTotal.sprite = cardImg[3];
                vangValue = 900 * income;
                textTotal.text = "Random";
                textGuardian.text = "Epic";
                buttonBuy.gameObject.SetActive(true);
                btBuyIap.SetActive(false);
                break;
            case ShopItem.ItemType.CHEST_PACK3:
                textChestName.text = "Epic Chest";
                textChestName.color = new Color32(255, 132, 255, 255);
                textGuardianCount.text = "x5";
                textAtleastCount.text = "x5";
                cardTypeImage.sprite = cardImg[1];
                imgCardTotal.sprite = cardImg[2];
                vangValue = 3000 * income;

                textTotal.text = "Rare or Epic";
                textGuardian.text = "Epic";

                // The third pack hides the cash button and shows the IAP one, labelled with the
                // store's localized price.
                buttonBuy.gameObject.SetActive(false);
                btBuyIap.SetActive(true);


                textIap.text = IAPManager.Instance.GetProductLocalizePrice("chest_pack3");
                break;
        }

        textVang.text = Constant.ToDoubleString(vangValue);

        Firebase.Analytics.Parameter[] par = {
        new Firebase.Analytics.Parameter("screen", "shop"),
        new Firebase.Analytics.Parameter("ui", "box"),
        new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0),
    };
        Constant.LogFirebaseEvent("seasion_action", par);

        // Captured once, on the first Init, before any graying, so the else branch below can
        // restore them.
        if (sprBuy == null)
        {
            sprBuy = buttonBuy.sprite;
            sprBuy1 = buttonBuy1.sprite;
        }

        // The IAP pack is never grayed, since its price is not paid in cash.
        if (VangManager.GetInstance().TotalTien < price && chestType!= ShopItem.ItemType.CHEST_PACK3)
        {
            buttonBuy.sprite = GameManager.instance.buttonGray[0];
            buttonBuy1.sprite = GameManager.instance.buttonGray[1];
        }
        else
        {
            buttonBuy.sprite = sprBuy;
            buttonBuy1.sprite = sprBuy1;
        }

        GameManager.instance.SetPopup(gameObject);
    }

    /// <summary>
    /// Subscribes only while the popup is visible, so this component handles a purchase only while
    /// it is shown. OnDisable and OnDestroy both unsubscribe.
    /// </summary>
    void OnEnable()
    {
        IAPManager._OnPurchaseSuccessed += IAPManager__OnPurchaseSuccessed;
    }

    void OnPurchaseSuccess()
    {
        GameManager.instance.popupChestOpen.Init(chestType, vangValue);
        OnBack();
    }

    private void IAPManager__OnPurchaseSuccessed(Product productID)
    {
        // Both the shown chest and the product id must be chest_pack3, compared exactly.
        bool condition = chestType == ShopItem.ItemType.CHEST_PACK3
            && String.Equals(productID.definition.id, "chest_pack3", StringComparison.Ordinal);

        if (condition)
        {
            OnPurchaseSuccess();
            IAPManager.Instance.AddIAPItem();
        }
    }

    void OnDisable()
    {
        IAPManager._OnPurchaseSuccessed -= IAPManager__OnPurchaseSuccessed;
    }

    void OnDestroy()
    {
        IAPManager._OnPurchaseSuccessed -= IAPManager__OnPurchaseSuccessed;
    }



    public void OnBuy()
    {
        // Cash packs check the balance again at buy time, then deduct the price, open the chest,
        // close the popup and log the spend.
        if (chestType != ShopItem.ItemType.CHEST_PACK3)
        {
            if (VangManager.GetInstance().TotalTien >= price)
            {
                VangManager.GetInstance().TotalTien -= price;
                GameManager.instance.popupChestOpen.Init(chestType, vangValue);
                OnBack();
                Firebase.Analytics.Parameter[] par = {
                new Firebase.Analytics.Parameter("cash_number", price),
                new Firebase.Analytics.Parameter("type_items", chestType.ToString()),
                new Firebase.Analytics.Parameter("action_type", "box"),
            };

                Constant.LogFirebaseEvent("cash_use", par);
            }
            else
            {
                GameManager.instance.ShowMessage("Not enough cash!");
            }
        }
        else
        {
            // Nothing opens here; the chest opens when the purchase-success event arrives.
            IAPManager.Instance.BuyProduct("chest_pack3");
        }
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
