/*
 * Shop entry for the auto pack, a gun bought first through the "auto_pack" product and then raised
 * one level at a time through "auto_pack1" and "auto_pack2". Init refreshes the damage line, name,
 * price and gun model from GameManager's isAutoPack and gunPackLevel, and it runs on each OnEnable
 * and after each purchase. OnClick picks the product for the current state. OnBuy applies the
 * purchase, saves it, closes the trial popup if open and raises OnBoostGunChange.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class AutoPackItem : ShopItem {
    public SkeletonDataAsset[] gunPackDataAssets;
    public SkeletonGraphic gunModel;
    public int gunLevel;
	// Use this for initialization
	private void Init () {
        if(itemType == ItemType.AUTO_PACK)
        {
            IAPManager._OnPurchaseSuccessed += IAPManager__OnPurchaseSuccessed;
            // Once the pack is owned, damage scales with level, e.g. _GunDamage 5 at gunPackLevel
            // 1 shows 10; before purchase the base value is shown.
            int dps = GameManager.instance.isAutoPack ? RemoteConfigController.GetInstance()._GunDamage * (GameManager.instance.gunPackLevel + 1) : RemoteConfigController.GetInstance()._GunDamage;
            textValue.text = "Dps: " + dps + " taps/s.";
            if (GameManager.instance.isAutoPack == false)
            {
                string price = IAPManager.Instance.GetProductLocalizePrice("auto_pack");
                // An empty localized price keeps the text already in the label.
                if (!price.Equals(string.Empty))
                {
                    textPrice.text = price;
                }
            }
            else
            {
                // Level 3 is the last; at level 0 with the pack owned none of these branches run,
                // so only the damage line changes.
                if(GameManager.instance.gunPackLevel >= 3)
                {
                    textPrice.text = "Bought";
                    gameObject.SetActive(false);
                }
                else if(GameManager.instance.gunPackLevel == 2)
                {
                    textName.text = "Mini Gun Lv.3";
                    string price = IAPManager.Instance.GetProductLocalizePrice("auto_pack2");
                    if (!price.Equals(string.Empty))
                    {
                        textPrice.text = price;
                    }
                    // The asset index equals the current level, so gunPackDataAssets needs at
                    // least three entries.
                    gunModel.SetSkeletonDataAsset(gunPackDataAssets[2]);
                    gunModel.Initialize(true);
                }
                else if(GameManager.instance.gunPackLevel == 1)
                {
                    textName.text = "Mini Gun Lv.2";
                    string price = IAPManager.Instance.GetProductLocalizePrice("auto_pack1");
                    if (!price.Equals(string.Empty))
                    {
                        textPrice.text = price;
                    }
                    gunModel.SetSkeletonDataAsset(gunPackDataAssets[1]);
                    gunModel.Initialize(true);
                }
            }
        }
	}

    void OnEnable()
    {
        Init();
    }

    public override void OnClick()
    {
        if (GameManager.instance.isAutoPack == false)
        {
            IAPManager.Instance.BuyProduct("auto_pack");
        }
        else
        {
            // With the pack owned at level 0, or at 3 and above, a click buys nothing.
            if (GameManager.instance.gunPackLevel == 1)
            {
                IAPManager.Instance.BuyProduct("auto_pack1");
            }
            else if(GameManager.instance.gunPackLevel == 2)
            {
                IAPManager.Instance.BuyProduct("auto_pack2");
            }
        }
    }

    public override void OnBuy()
    {
        if (GameManager.instance.isAutoPack == false)
        {
            // The first purchase only sets the owned flag; gunPackLevel is left as it was.
            Constant.SetBoolPref("auto_pack", true);
            GameManager.instance.isAutoPack = true;
            GameManager.instance.ShowMessage("Purchase successful!");
            GameManager.instance.popupPurchaseComplete.Init(itemType);
            if(GameManager.instance.popupTrial.gameObject.activeInHierarchy)
            {
                GameManager.instance.popupTrial.OnBack();
            }
            if(GameManager.OnBoostGunChange != null)
            {
                GameManager.OnBoostGunChange();
            }
            Init();
        }
        else
        {
            // Each upgrade raises the level by one and saves it; reaching 3 hides the item instead
            // of refreshing it.
            GameManager.instance.gunPackLevel++;
            Constant.SetIntPref("gun_pack_level", GameManager.instance.gunPackLevel);
            if(GameManager.instance.gunPackLevel >= 3)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Init();
            }
            GameManager.instance.popupPurchaseComplete.Init(itemType);
            if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
            {
                GameManager.instance.popupTrial.OnBack();
            }
            if (GameManager.OnBoostGunChange != null)
            {
                GameManager.OnBoostGunChange();
            }
        }
        IAPManager.Instance.AddIAPItem();
    }
}
