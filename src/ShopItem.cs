/*
 * Drives one shop entry whose behavior is chosen by itemType: OnEnable fills the price and value
 * labels and subscribes to IAPManager purchase events, and OnDisable and OnDestroy unsubscribe.
 * Depending on type, a click spends the TotalTien balance behind a confirmation popup, opens chest
 * info, or starts a store purchase. The store later calls IAPManager__OnPurchaseSuccessed, which
 * matches the product id and runs OnBuy to grant the reward. Several one-time packs can also be
 * unlocked by watching rewarded ads, each ad lowering a counter saved in prefs until a further tap
 * calls OnBuyAds. Ownership lives in both a bool pref and a GameManager flag, and an owned pack
 * hides its own GameObject.
 */
using System;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	/// <summary>
	/// Shows the ad button only when remote config's _NotSpend flag is set, the "realDay" pref is
	/// above 1 and the "iap_score" pref is still 0. For example, realDay 2 with iap_score 0 shows
	/// it, while realDay 1 hides it. A null btAds skips the check entirely.
	/// </summary>
	private void Start()
	{
		if (this.btAds != null)
		{
			int intPref = Constant.GetIntPref("realDay", 0);
			int intPref2 = Constant.GetIntPref("iap_score", 0);
			if (RemoteConfigController.GetInstance()._NotSpend && intPref > 1 && intPref2 == 0)
			{
				this.btAds.SetActive(true);
			}
			else
			{
				this.btAds.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Creates a fresh ManagerData for the given name on each call and opens the manager detail
	/// popup with it.
	/// </summary>
	public void OnShowReview(string name)
	{
		ManagerData aManager = new ManagerData(name);
		GameManager.instance.popupManagerDetail.Init(aManager, -1, true, false);
	}

	/// <summary>
	/// Runs every time the item is shown, so labels reflect the current income and store prices,
	/// and each enable adds one purchase handler that OnDisable must remove again. Types without a
	/// case here, such as FREE_CASH, only reach the ads label update at the end.
	/// </summary>
	private void OnEnable()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
			// The coin pack reward scales with current income: with income 2.5 the three packs
			// give 22,500, 180,000 and 450,000. The result is cached in the value field for OnBuy,
			// so a later change in income is not picked up until the next enable.
			this.value = GameManager.instance.GetCurrentIncome() * 9000.0;
			this.textValue.text = "+" + Constant.ToDoubleString(this.value);
			break;
		case ShopItem.ItemType.COIN_PACK2:
			this.value = GameManager.instance.GetCurrentIncome() * 72000.0;
			this.textValue.text = "+" + Constant.ToDoubleString(this.value);
			break;
		case ShopItem.ItemType.COIN_PACK3:
			this.value = GameManager.instance.GetCurrentIncome() * 180000.0;
			this.textValue.text = "+" + Constant.ToDoubleString(this.value);
			break;
		case ShopItem.ItemType.CHEST_PACK1:
		case ShopItem.ItemType.CHEST_PACK2:
			// Chest packs show purchaseValue as their price, with group separators from the
			// current culture, e.g. 12000 as 12,000 under en-US.
			this.textPrice.text = this.purchaseValue.ToString("N0");
			break;
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
		{
			// Cash packs use their enum value as the index into ProductIDsComsubable, so
			// CASH_PACK1 (0) reads the first id. An empty localized price leaves the label's
			// existing text in place.
			string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice(IAPManager.Instance.ProductIDsComsubable[(int)this.itemType]);
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!productLocalizePrice.Equals(string.Empty))
			{
				this.textPrice.text = productLocalizePrice;
			}
			break;
		}
		case ShopItem.ItemType.DOG_PACK:
		{
			// Owned packs show their bought label and hide themselves; unowned ones show the
			// localized store price when one is available.
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isDogPack)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("dog_pack");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Actived";
				base.gameObject.SetActive(false);
			}
			// The remaining ad count is read even when the pack is owned. 20 is the starting count
			// when no "dog_ads" pref exists yet, and OnWatchAdsDone writes back under the same
			// key.
			this.adsNumber = Constant.GetIntPref("dog_ads", 20);
			break;
		}
		case ShopItem.ItemType.START_PACK:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isStartPack)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("start_pack");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("start_ads", 15);
			break;
		}
		case ShopItem.ItemType.ADVANCE_PACK:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isAdvancePack)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("advance_pack");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("advance_ads", 30);
			break;
		}
		case ShopItem.ItemType.GIRL_PACK1:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isGirlPack1)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("girl1");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("girl1_ads", 30);
			break;
		}
		case ShopItem.ItemType.GIRL_PACK2:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isGirlPack2)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("girl2");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("girl2_ads", 30);
			break;
		}
		case ShopItem.ItemType.GIRL_PACK3:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isGirlPack3)
			{
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("girl3");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("girl3_ads", 30);
			break;
		}
		case ShopItem.ItemType.AUTO_PACK:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			// The label shows the remote config gun damage value, e.g. 5 gives "Dps: 5 taps/s.",
			// and it is set on every enable before the ownership check.
			this.textValue.text = "Dps: " + RemoteConfigController.GetInstance()._GunDamage + " taps/s.";
			if (!GameManager.instance.isAutoPack)
			{
				// Only the "auto_pack" price is shown, although the purchase callback also accepts
				// "auto_pack1" and "auto_pack2".
				string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("auto_pack");
				if (!productLocalizePrice.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice;
				}
			}
			else
			{
				this.textPrice.text = "Bought";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("auto_ads", 15);
			break;
		}
		case ShopItem.ItemType.CHEST_PACK3:
		{
			// Chest pack 3 takes a store price but never subscribes to purchase events; its click
			// goes through OnBuy to chestInfo instead.
			string productLocalizePrice = IAPManager.Instance.GetProductLocalizePrice("chest_pack3");
			if (!productLocalizePrice.Equals(string.Empty))
			{
				this.textPrice.text = productLocalizePrice;
			}
			break;
		}
		}
		// For types that do not load adsNumber from prefs, it keeps its field default of 10 or
		// whatever an earlier ad left in it. A count of zero or less shows "Get Free", marking
		// that the next OnWatchAds call goes to OnBuyAds.
		if (this.textAdsValue != null)
		{
			if (this.adsNumber > 0)
			{
				this.textAdsValue.text = this.adsNumber.ToString();
			}
			else
			{
				this.textAdsValue.text = "Get Free";
			}
		}
	}

	/// <summary>
	/// While ads remain, this plays a rewarded video only if one is ready and otherwise does
	/// nothing. The placement name is "ads_" plus the enum name, e.g. "ads_GIRL_PACK2". With the
	/// count at zero or below it grants the pack directly through OnBuyAds.
	/// </summary>
	public void OnWatchAds()
	{
		if (this.adsNumber > 0)
		{
			if (AdManager.IsReady())
			{
				AdManager.ShowRewardVideo(delegate()
				{this.OnWatchAdsDone();}, null, "ads_" + this.itemType.ToString());
			}
		}
		else
		{
			this.OnBuyAds();
		}
	}

	/// <summary>
	/// Called by the ad manager after a rewarded video; it decrements the count, refreshes the
	/// label and saves the new count. Example: a dog pack at 20 becomes 19, stored under "dog_ads",
	/// so the next OnEnable resumes from 19.
	/// </summary>
	private void OnWatchAdsDone()
	{
		this.adsNumber--;
		if (this.adsNumber > 0)
		{
			this.textAdsValue.text = this.adsNumber.ToString();
		}
		else
		{
			this.textAdsValue.text = "Get Free";
		}
		// Only the seven one-time pack types save their count. For any other type the decrement
		// stays in memory on this instance and is lost when it is destroyed.
		switch (this.itemType)
		{
		case ShopItem.ItemType.START_PACK:
			Constant.SetIntPref("start_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.ADVANCE_PACK:
			Constant.SetIntPref("advance_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.GIRL_PACK1:
			Constant.SetIntPref("girl1_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.GIRL_PACK2:
			Constant.SetIntPref("girl2_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.GIRL_PACK3:
			Constant.SetIntPref("girl3_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.DOG_PACK:
			Constant.SetIntPref("dog_ads", this.adsNumber);
			break;
		case ShopItem.ItemType.AUTO_PACK:
			Constant.SetIntPref("auto_ads", this.adsNumber);
			break;
		}
	}

	/// <summary>
	/// Every enabled, subscribed ShopItem receives every successful purchase, so each one grants
	/// only when the product id matches its own type. The comparison is ordinal and therefore
	/// case-sensitive. The auto pack accepts any of three product ids.
	/// </summary>
	protected void IAPManager__OnPurchaseSuccessed(Product productID)
	{
		if (this.itemType == ShopItem.ItemType.START_PACK)
		{
			if (string.Equals(productID.definition.id, "start_pack", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.ADVANCE_PACK)
		{
			if (string.Equals(productID.definition.id, "advance_pack", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.GIRL_PACK1)
		{
			if (string.Equals(productID.definition.id, "girl1", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.GIRL_PACK2)
		{
			if (string.Equals(productID.definition.id, "girl2", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.GIRL_PACK3)
		{
			if (string.Equals(productID.definition.id, "girl3", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.DOG_PACK)
		{
			if (string.Equals(productID.definition.id, "dog_pack", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (this.itemType == ShopItem.ItemType.AUTO_PACK)
		{
			if (string.Equals(productID.definition.id, "auto_pack", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
			else if (string.Equals(productID.definition.id, "auto_pack1", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
			else if (string.Equals(productID.definition.id, "auto_pack2", StringComparison.Ordinal))
			{
				this.OnBuy();
			}
		}
		else if (string.Equals(productID.definition.id, IAPManager.Instance.ProductIDsComsubable[(int)this.itemType], StringComparison.Ordinal))
		{
			this.OnBuy();
		}
	}

	/// <summary>
	/// Unsubscribes the same types OnEnable subscribes, keeping one handler per enabled item.
	/// Without this, each re-enable would add another handler, and one purchase would grant the
	/// reward several times.
	/// </summary>
	private void OnDisable()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
		case ShopItem.ItemType.DOG_PACK:
		case ShopItem.ItemType.START_PACK:
		case ShopItem.ItemType.ADVANCE_PACK:
		case ShopItem.ItemType.AUTO_PACK:
		case ShopItem.ItemType.GIRL_PACK1:
		case ShopItem.ItemType.GIRL_PACK2:
		case ShopItem.ItemType.GIRL_PACK3:
			IAPManager._OnPurchaseSuccessed -= this.IAPManager__OnPurchaseSuccessed;
			break;
		}
	}

	/// <summary>
	/// Removes the handler again on destruction. Removing a delegate that is not subscribed leaves
	/// the event unchanged, so running this after OnDisable has no effect.
	/// </summary>
	private void OnDestroy()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
		case ShopItem.ItemType.DOG_PACK:
		case ShopItem.ItemType.START_PACK:
		case ShopItem.ItemType.ADVANCE_PACK:
		case ShopItem.ItemType.AUTO_PACK:
		case ShopItem.ItemType.GIRL_PACK1:
		case ShopItem.ItemType.GIRL_PACK2:
		case ShopItem.ItemType.GIRL_PACK3:
			IAPManager._OnPurchaseSuccessed -= this.IAPManager__OnPurchaseSuccessed;
			break;
		}
	}

	private void OnTienChanged()
	{
	}

	/// <summary>
	/// Button entry point: coin packs check the balance and ask for confirmation, and chest packs
	/// go straight to OnBuy. Store items only start a purchase here; their reward arrives later
	/// through IAPManager__OnPurchaseSuccessed.
	/// </summary>
	public virtual void OnClick()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
			// Coin pack prices in TotalTien are 50, 250 and 500. This check only gates the popup,
			// and OnBuy repeats it when the confirmation calls it.
			if (VangManager.GetInstance().TotalTien < 50)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			// Passing OnBuy as the confirm callback means the spend happens only on confirmation;
			// null is passed for the other action.
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, this.OnBuy, null);
			return;
		case ShopItem.ItemType.COIN_PACK2:
			if (VangManager.GetInstance().TotalTien < 250)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, this.OnBuy, null);
			return;
		case ShopItem.ItemType.COIN_PACK3:
			if (VangManager.GetInstance().TotalTien < 500)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, this.OnBuy, null);
			return;
		case ShopItem.ItemType.CHEST_PACK1:
		case ShopItem.ItemType.CHEST_PACK2:
		case ShopItem.ItemType.CHEST_PACK3:
			this.OnBuy();
			return;
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
			// Cash packs pick the product id by enum value, the same index used in OnEnable.
			IAPManager.Instance.BuyProduct(IAPManager.Instance.ProductIDsComsubable[(int)this.itemType]);
			return;
		case ShopItem.ItemType.DOG_PACK:
			// An owned one-time pack falls through to break, and the click does nothing.
			if (!GameManager.instance.isDogPack)
			{
				IAPManager.Instance.BuyProduct("dog_pack");
				return;
			}
			break;
		case ShopItem.ItemType.START_PACK:
			if (!GameManager.instance.isStartPack)
			{
				IAPManager.Instance.BuyProduct("start_pack");
				return;
			}
			break;
		case ShopItem.ItemType.ADVANCE_PACK:
			if (!GameManager.instance.isAdvancePack)
			{
				IAPManager.Instance.BuyProduct("advance_pack");
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK1:
			if (!GameManager.instance.isGirlPack1)
			{
				IAPManager.Instance.BuyProduct("girl1");
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK2:
			if (!GameManager.instance.isGirlPack2)
			{
				IAPManager.Instance.BuyProduct("girl2");
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK3:
			if (!GameManager.instance.isGirlPack3)
			{
				IAPManager.Instance.BuyProduct("girl3");
				return;
			}
			break;
		case ShopItem.ItemType.AUTO_PACK:
			if (!GameManager.instance.isAutoPack)
			{
				IAPManager.Instance.BuyProduct("auto_pack");
				return;
			}
			break;
		}
	}

	/// <summary>
	/// Grants a one-time pack once its ad count is used up. The grant matches OnBuy for the dog,
	/// start, advance and girl packs but does not call AddIAPItem. AUTO_PACK and other types have
	/// no case here and fall through with no effect.
	/// </summary>
	public virtual void OnBuyAds()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.DOG_PACK:
			if (!GameManager.instance.isDogPack)
			{
				// Ownership is recorded twice, in the "dog_pack" bool pref and in
				// GameManager.isDogPack. OnEnable and OnClick read the flag to hide the item and
				// block a repeat purchase.
				Constant.SetBoolPref("dog_pack", true);
				GameManager.instance.isDogPack = true;
				this.textPrice.text = "Active";
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.DOG_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		case ShopItem.ItemType.START_PACK:
			if (!GameManager.instance.isStartPack)
			{
				Constant.SetBoolPref("start_pack", true);
				GameManager.instance.isStartPack = true;
				this.textPrice.text = "Bought";
				// The start pack grants 150 TotalTien and a "Captain Z" manager; the advance and
				// girl packs below give 400 each, with their own manager.
				VangManager.GetInstance().TotalTien += 150;
				ManagerData aManager = new ManagerData("Captain Z");
				GameData.GetInstance().AddaManager(aManager);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.START_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		case ShopItem.ItemType.ADVANCE_PACK:
			if (!GameManager.instance.isAdvancePack)
			{
				Constant.SetBoolPref("advance_pack", true);
				GameManager.instance.isAdvancePack = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager2 = new ManagerData("Black Thunder");
				GameData.GetInstance().AddaManager(aManager2);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.ADVANCE_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK1:
			if (!GameManager.instance.isGirlPack1)
			{
				// The pref key "girl_pack1" differs from the store product id "girl1" used in
				// OnClick and the purchase callback.
				Constant.SetBoolPref("girl_pack1", true);
				GameManager.instance.isGirlPack1 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager3 = new ManagerData("girl1");
				GameData.GetInstance().AddaManager(aManager3);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK1);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK2:
			if (!GameManager.instance.isGirlPack2)
			{
				Constant.SetBoolPref("girl_pack2", true);
				GameManager.instance.isGirlPack2 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager4 = new ManagerData("girl2");
				GameData.GetInstance().AddaManager(aManager4);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK2);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK3:
			if (!GameManager.instance.isGirlPack3)
			{
				Constant.SetBoolPref("girl_pack3", true);
				GameManager.instance.isGirlPack3 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager5 = new ManagerData("girl3");
				GameData.GetInstance().AddaManager(aManager5);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK3);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				return;
			}
			break;
		}
	}

	/// <summary>
	/// Applies the reward for the item's type. Store purchases reach it only through
	/// IAPManager__OnPurchaseSuccessed, and each of those paths ends with AddIAPItem.
	/// </summary>
	public virtual void OnBuy()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
			// The balance is checked again here; when it is short, the case breaks and nothing is
			// spent or granted.
			if (VangManager.GetInstance().TotalTien >= 50)
			{
				VangManager.GetInstance().TotalTien -= 50;
				// AddVang receives the income-based amount computed in OnEnable, e.g. 22,500 for
				// income 2.5.
				VangManager.GetInstance().AddVang(this.value);
				// Spawns 5, 10 or 15 pooled coin effects for the three packs. Each is placed at
				// this item and initialised with the coin icon's position and 0.
				for (int i = 0; i < 5; i++)
				{
					Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					effect.transform.position = base.transform.position;
					effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				// Logs a "cash_use" analytics event with the TotalTien spent, the enum name and
				// the action type "coin".
				Parameter[] parameters = new Parameter[]
				{
					new Parameter("cash_number", 50L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", parameters);
				return;
			}
			break;
		case ShopItem.ItemType.COIN_PACK2:
			if (VangManager.GetInstance().TotalTien >= 250)
			{
				VangManager.GetInstance().TotalTien -= 250;
				VangManager.GetInstance().AddVang(this.value);
				for (int j = 0; j < 10; j++)
				{
					Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					effect.transform.position = base.transform.position;
					effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				Parameter[] parameters = new Parameter[]
				{
					new Parameter("cash_number", 250L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", parameters);
				return;
			}
			break;
		case ShopItem.ItemType.COIN_PACK3:
			if (VangManager.GetInstance().TotalTien >= 500)
			{
				VangManager.GetInstance().TotalTien -= 500;
				VangManager.GetInstance().AddVang(this.value);
				for (int k = 0; k < 15; k++)
				{
					Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					effect.transform.position = base.transform.position;
					effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				Parameter[] parameters = new Parameter[]
				{
					new Parameter("cash_number", 500L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", parameters);
				return;
			}
			break;
		case ShopItem.ItemType.CHEST_PACK1:
		case ShopItem.ItemType.CHEST_PACK2:
		case ShopItem.ItemType.CHEST_PACK3:
			// Chest packs grant nothing here; they open chestInfo with their type and
			// purchaseValue.
			GameManager.instance.chestInfo.Init(this.itemType, this.purchaseValue);
			return;
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
			// Cash packs add purchaseValue to TotalTien (e.g. 500 shows "Cash +500") and then
			// record the purchase with AddIAPItem.
			VangManager.GetInstance().TotalTien += this.purchaseValue;
			GameManager.instance.ShowMessage("Cash +" + this.purchaseValue);
			IAPManager.Instance.AddIAPItem();
			return;
		case ShopItem.ItemType.DOG_PACK:
			// The ownership guard turns a repeated purchase callback into a no-op for this pack.
			if (!GameManager.instance.isDogPack)
			{
				Constant.SetBoolPref("dog_pack", true);
				GameManager.instance.isDogPack = true;
				this.textPrice.text = "Active";
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.DOG_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				// Hiding the item fires OnDisable, which unsubscribes it from purchase events.
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.START_PACK:
			if (!GameManager.instance.isStartPack)
			{
				Constant.SetBoolPref("start_pack", true);
				GameManager.instance.isStartPack = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 150;
				ManagerData aManager = new ManagerData("Captain Z");
				GameData.GetInstance().AddaManager(aManager);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.START_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.ADVANCE_PACK:
			if (!GameManager.instance.isAdvancePack)
			{
				Constant.SetBoolPref("advance_pack", true);
				GameManager.instance.isAdvancePack = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager2 = new ManagerData("Black Thunder");
				GameData.GetInstance().AddaManager(aManager2);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.ADVANCE_PACK);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK1:
			if (!GameManager.instance.isGirlPack1)
			{
				Constant.SetBoolPref("girl_pack1", true);
				GameManager.instance.isGirlPack1 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager3 = new ManagerData("girl1");
				GameData.GetInstance().AddaManager(aManager3);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK1);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK2:
			if (!GameManager.instance.isGirlPack2)
			{
				Constant.SetBoolPref("girl_pack2", true);
				GameManager.instance.isGirlPack2 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager4 = new ManagerData("girl2");
				GameData.GetInstance().AddaManager(aManager4);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK2);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.GIRL_PACK3:
			if (!GameManager.instance.isGirlPack3)
			{
				Constant.SetBoolPref("girl_pack3", true);
				GameManager.instance.isGirlPack3 = true;
				this.textPrice.text = "Bought";
				VangManager.GetInstance().TotalTien += 400;
				ManagerData aManager5 = new ManagerData("girl3");
				GameData.GetInstance().AddaManager(aManager5);
				GameManager.instance.ShowMessage("Purchase successful!");
				GameManager.instance.popupPurchaseComplete.Init(ShopItem.ItemType.GIRL_PACK3);
				if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
				{
					GameManager.instance.popupTrial.OnBack();
				}
				base.gameObject.SetActive(false);
				IAPManager.Instance.AddIAPItem();
				return;
			}
			break;
		case ShopItem.ItemType.AUTO_PACK:
			// Unlike the other one-time packs, this case has no ownership check, so every matching
			// callback for "auto_pack", "auto_pack1" or "auto_pack2" runs it again. It grants no
			// TotalTien or manager; it only sets the flag and raises OnBoostGunChange.
			Constant.SetBoolPref("auto_pack", true);
			GameManager.instance.isAutoPack = true;
			this.textPrice.text = "Bought";
			GameManager.instance.ShowMessage("Purchase successful!");
			if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
			{
				GameManager.instance.popupTrial.OnBack();
			}
			base.gameObject.SetActive(false);
			// The null check skips invoking the static delegate when nothing is subscribed.
			if (GameManager.OnBoostGunChange != null)
			{
				GameManager.OnBoostGunChange();
			}
			IAPManager.Instance.AddIAPItem();
			return;
		}
	}

	/// <summary>
	/// Set in the inspector; it selects every branch in this class, and Unity stores it by its
	/// integer value.
	/// </summary>
	public ShopItem.ItemType itemType;

	/// <summary>
	/// For cash packs, the TotalTien added on purchase; for chest packs, the number shown as price
	/// and passed to chestInfo.
	/// </summary>
	public int purchaseValue;

	public Text textPrice;

	public Text textName;

	public Text textValue;

	public Text textAdsValue;

	public GameObject btAds;

	/// <summary>
	/// Coin amount computed in OnEnable from current income and granted by OnBuy.
	/// </summary>
	private double value;

	/// <summary>
	/// Ads still needed to unlock the pack. The default of 10 applies only to types that do not
	/// load a pref value in OnEnable.
	/// </summary>
	private int adsNumber = 10;

	/// <summary>
	/// CASH_PACK1 to CASH_PACK6 are 0 to 5 and double as indices into ProductIDsComsubable.
	/// Inserting members before them or renumbering would change which product each cash pack buys
	/// and which value existing serialized items hold.
	/// </summary>
	public enum ItemType
	{
		CASH_PACK1,
		CASH_PACK2,
		CASH_PACK3,
		CASH_PACK4,
		CASH_PACK5,
		CASH_PACK6,
		COIN_PACK1,
		COIN_PACK2,
		COIN_PACK3,
		CHEST_PACK1,
		CHEST_PACK2,
		CHEST_PACK3,
		/// <summary>
		/// FREE_CASH, AUTO_PACK1 and AUTO_PACK2 have no case in OnEnable, OnClick or OnBuy.
		/// </summary>
		FREE_CASH = 12,
		DOG_PACK = 13,
		START_PACK,
		ADVANCE_PACK,
		AUTO_PACK = 16,
		AUTO_PACK1,
		AUTO_PACK2,
		GIRL_PACK1 = 19,
		GIRL_PACK2 = 20,
		GIRL_PACK3 = 21
	}
}
