using System;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Token: 0x02000193 RID: 403
public class ShopItem : MonoBehaviour
{
	// Token: 0x06000B7D RID: 2941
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

	// Token: 0x06000B7E RID: 2942
	public void OnShowReview(string name)
	{
		ManagerData aManager = new ManagerData(name);
		GameManager.instance.popupManagerDetail.Init(aManager, -1, true, false);
	}

	// Token: 0x06000B7F RID: 2943
	private void OnEnable()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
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
			this.textPrice.text = this.purchaseValue.ToString("N0");
			break;
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
		{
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
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isDogPack)
			{
				string productLocalizePrice2 = IAPManager.Instance.GetProductLocalizePrice("dog_pack");
				if (!productLocalizePrice2.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice2;
				}
			}
			else
			{
				this.textPrice.text = "Actived";
				base.gameObject.SetActive(false);
			}
			this.adsNumber = Constant.GetIntPref("dog_ads", 20);
			break;
		}
		case ShopItem.ItemType.START_PACK:
		{
			IAPManager._OnPurchaseSuccessed += this.IAPManager__OnPurchaseSuccessed;
			if (!GameManager.instance.isStartPack)
			{
				string productLocalizePrice3 = IAPManager.Instance.GetProductLocalizePrice("start_pack");
				if (!productLocalizePrice3.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice3;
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
				string productLocalizePrice4 = IAPManager.Instance.GetProductLocalizePrice("advance_pack");
				if (!productLocalizePrice4.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice4;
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
				string productLocalizePrice5 = IAPManager.Instance.GetProductLocalizePrice("girl1");
				if (!productLocalizePrice5.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice5;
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
				string productLocalizePrice6 = IAPManager.Instance.GetProductLocalizePrice("girl2");
				if (!productLocalizePrice6.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice6;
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
				string productLocalizePrice7 = IAPManager.Instance.GetProductLocalizePrice("girl3");
				if (!productLocalizePrice7.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice7;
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
			this.textValue.text = "Dps: " + RemoteConfigController.GetInstance()._GunDamage + " taps/s.";
			if (!GameManager.instance.isAutoPack)
			{
				string productLocalizePrice8 = IAPManager.Instance.GetProductLocalizePrice("auto_pack");
				if (!productLocalizePrice8.Equals(string.Empty))
				{
					this.textPrice.text = productLocalizePrice8;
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
			string productLocalizePrice9 = IAPManager.Instance.GetProductLocalizePrice("chest_pack3");
			if (!productLocalizePrice9.Equals(string.Empty))
			{
				this.textPrice.text = productLocalizePrice9;
			}
			break;
		}
		}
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

	// Token: 0x06000B80 RID: 2944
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

	// Token: 0x06000B81 RID: 2945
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

	// Token: 0x06000B82 RID: 2946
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

	// Token: 0x06000B83 RID: 2947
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

	// Token: 0x06000B84 RID: 2948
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

	// Token: 0x06000B85 RID: 2949
	private void OnTienChanged()
	{
	}

	// Token: 0x06000B86 RID: 2950
	public virtual void OnClick()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
			if (VangManager.GetInstance().TotalTien < 50)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, new Action(this.OnBuy), null);
			return;
		case ShopItem.ItemType.COIN_PACK2:
			if (VangManager.GetInstance().TotalTien < 250)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, new Action(this.OnBuy), null);
			return;
		case ShopItem.ItemType.COIN_PACK3:
			if (VangManager.GetInstance().TotalTien < 500)
			{
				GameManager.instance.ShowMessage("Not enough cash");
				return;
			}
			GameManager.instance.popupConfirm.Init("Confirmation", "Do you want to buy " + this.textName.text, new Action(this.OnBuy), null);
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
			IAPManager.Instance.BuyProduct(IAPManager.Instance.ProductIDsComsubable[(int)this.itemType]);
			return;
		case ShopItem.ItemType.DOG_PACK:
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

	// Token: 0x06000B87 RID: 2951
	public virtual void OnBuyAds()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.DOG_PACK:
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

	// Token: 0x06000B88 RID: 2952
	public virtual void OnBuy()
	{
		switch (this.itemType)
		{
		case ShopItem.ItemType.COIN_PACK1:
			if (VangManager.GetInstance().TotalTien >= 50)
			{
				VangManager.GetInstance().TotalTien -= 50;
				VangManager.GetInstance().AddVang(this.value);
				for (int i = 0; i < 5; i++)
				{
					Transform transform = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					transform.transform.position = base.transform.position;
					transform.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				Parameter[] array = new Parameter[]
				{
					new Parameter("cash_number", 50L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", array);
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
					Transform transform = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					transform.transform.position = base.transform.position;
					transform.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				Parameter[] array2 = new Parameter[]
				{
					new Parameter("cash_number", 250L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", array2);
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
					Transform transform = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
					transform.transform.position = base.transform.position;
					transform.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, 0.0);
				}
				Parameter[] array3 = new Parameter[]
				{
					new Parameter("cash_number", 500L),
					new Parameter("type_items", this.itemType.ToString()),
					new Parameter("action_type", "coin")
				};
				Constant.LogFirebaseEvent("cash_use", array3);
				return;
			}
			break;
		case ShopItem.ItemType.CHEST_PACK1:
		case ShopItem.ItemType.CHEST_PACK2:
		case ShopItem.ItemType.CHEST_PACK3:
			GameManager.instance.chestInfo.Init(this.itemType, this.purchaseValue);
			return;
		case ShopItem.ItemType.CASH_PACK1:
		case ShopItem.ItemType.CASH_PACK2:
		case ShopItem.ItemType.CASH_PACK3:
		case ShopItem.ItemType.CASH_PACK4:
		case ShopItem.ItemType.CASH_PACK5:
		case ShopItem.ItemType.CASH_PACK6:
			VangManager.GetInstance().TotalTien += this.purchaseValue;
			GameManager.instance.ShowMessage("Cash +" + this.purchaseValue);
			IAPManager.Instance.AddIAPItem();
			return;
		case ShopItem.ItemType.DOG_PACK:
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
			Constant.SetBoolPref("auto_pack", true);
			GameManager.instance.isAutoPack = true;
			this.textPrice.text = "Bought";
			GameManager.instance.ShowMessage("Purchase successful!");
			if (GameManager.instance.popupTrial.gameObject.activeInHierarchy)
			{
				GameManager.instance.popupTrial.OnBack();
			}
			base.gameObject.SetActive(false);
			if (GameManager.OnBoostGunChange != null)
			{
				GameManager.OnBoostGunChange();
			}
			IAPManager.Instance.AddIAPItem();
			return;
		}
	}

	// Token: 0x04000B82 RID: 2946
	public ShopItem.ItemType itemType;

	// Token: 0x04000B83 RID: 2947
	public int purchaseValue;

	// Token: 0x04000B84 RID: 2948
	public Text textPrice;

	// Token: 0x04000B85 RID: 2949
	public Text textName;

	// Token: 0x04000B86 RID: 2950
	public Text textValue;

	// Token: 0x04000B87 RID: 2951
	public Text textAdsValue;

	// Token: 0x04000B88 RID: 2952
	public GameObject btAds;

	// Token: 0x04000B89 RID: 2953
	private double value;

	// Token: 0x04000B8A RID: 2954
	private int adsNumber = 10;

	// Token: 0x0200019A RID: 410
	public enum ItemType
	{
		// Token: 0x04000C44 RID: 3140
		CASH_PACK1,
		// Token: 0x04000C45 RID: 3141
		CASH_PACK2,
		// Token: 0x04000C46 RID: 3142
		CASH_PACK3,
		// Token: 0x04000C47 RID: 3143
		CASH_PACK4,
		// Token: 0x04000C48 RID: 3144
		CASH_PACK5,
		// Token: 0x04000C49 RID: 3145
		CASH_PACK6,
		// Token: 0x04000C4A RID: 3146
		COIN_PACK1,
		// Token: 0x04000C4B RID: 3147
		COIN_PACK2,
		// Token: 0x04000C4C RID: 3148
		COIN_PACK3,
		// Token: 0x04000C4D RID: 3149
		CHEST_PACK1,
		// Token: 0x04000C4E RID: 3150
		CHEST_PACK2,
		// Token: 0x04000C4F RID: 3151
		CHEST_PACK3,
		// Token: 0x04000C50 RID: 3152
		FREE_CASH = 12,
		// Token: 0x04000C51 RID: 3153
		DOG_PACK = 13,
		// Token: 0x04000C52 RID: 3154
		START_PACK,
		// Token: 0x04000C53 RID: 3155
		ADVANCE_PACK,
		// Token: 0x04000C54 RID: 3156
		AUTO_PACK = 16,
		// Token: 0x04000C55 RID: 3157
		AUTO_PACK1,
		// Token: 0x04000C56 RID: 3158
		AUTO_PACK2,
		// Token: 0x04000C57 RID: 3159
		GIRL_PACK1 = 19,
		// Token: 0x04000C58 RID: 3160
		GIRL_PACK2 = 20,
		// Token: 0x04000C59 RID: 3161
		GIRL_PACK3 = 21
	}
}
