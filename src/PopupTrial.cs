/*
 * Offers the starter, dog or gun boost. The buy button forwards to the ShopItem on the visible
 * view. For dog and gun, the first use is a free claim. After that, rewarded-video trials are
 * offered while the daily count stays under a configured limit. The counts and the day they were
 * last reset are kept in prefs for each type. CheckDay clears a count when the day of the month
 * changes. Init must run before any button handler, because it sets boostType.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Analytics;

public class PopupTrial : MonoBehaviour
{	
	public GameObject starterView;
	public GameObject dogView;
	public GameObject gunView;
	public GameObject btBuy;
	public GameObject btTrial;
	public GameObject btFree;

	BtBoostTrial.BOOST_TYPE boostType;

	/// <summary>
	/// Replaced in each Init by the configured ad limit for the TRY_DOG position. The same limit
	/// applies to both dog and gun.
	/// </summary>
	int ADS_TIME_MAX = 4;
	int ADS_TIME_REMAIN = 12 * 60 * 60; // 12h

	/// <summary>
	/// Static daily trial counts, reloaded from prefs by GetBoostTime.
	/// </summary>
	static int boostTimeDog = 0;
	static int boostTimeGun;

	int GetSaveDay(BtBoostTrial.BOOST_TYPE pType)
	{
		return Constant.GetIntPref("saveAdsDay" + pType, -1);
	}

	void GetBoostTime(BtBoostTrial.BOOST_TYPE pType)
	{
		if (pType == BtBoostTrial.BOOST_TYPE.DOG)
		{
			boostTimeDog = Constant.GetIntPref("BoostTimeDog", 0);
		}
		else if (pType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE)
		{
			boostTimeGun = Constant.GetIntPref("BoostTimeGun", 0);
		}
	}

	void AddBoostTime(BtBoostTrial.BOOST_TYPE pType)
	{
		if (pType == BtBoostTrial.BOOST_TYPE.DOG)
		{
			boostTimeDog++;
			Constant.SetIntPref("BoostTimeDog", boostTimeDog);
		}
		else if (pType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE)
		{
			boostTimeGun++;
			Constant.SetIntPref("BoostTimeGun", boostTimeGun);
		}
	}

	void CheckDay(BtBoostTrial.BOOST_TYPE pType)
	{
		int lastDay = GetSaveDay(pType);
		// DateTime.Now.Day is the day of the month (1 to 31). For example, a saved 14 with today
		// the 15th resets the count to 0 and saves 15.
		int currentDay = DateTime.Now.Day;
		if (lastDay != currentDay)
		{
			if (pType == BtBoostTrial.BOOST_TYPE.DOG)
			{
				boostTimeDog = 0;
				Constant.SetIntPref("BoostTimeDog", 0);
			}
			else if (pType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE)
			{
				boostTimeGun = 0;
				Constant.SetIntPref("BoostTimeGun", 0);
			}
			Constant.SetIntPref("saveAdsDay" + pType, currentDay);
		}
	}

	public void OnStarterClick()
    {
		Init(BtBoostTrial.BOOST_TYPE.STARTER);
    }

	public void OnDogClick()
	{
		Init(BtBoostTrial.BOOST_TYPE.DOG);
	}

	public void OnGunClick()
    {
		Init(BtBoostTrial.BOOST_TYPE.TAP_DAMAGE);
    }

	public void Init(BtBoostTrial.BOOST_TYPE pType)
	{
		// The steps run in order: read the limit, reset the count on a new day, then load it, so
		// the check below sees today's count.
		ADS_TIME_MAX = DALVEREX_BaseGameDataMethodExtension.GetLimitedAdsUse(DALVEREX_BaseGameData.TypeADSPosition.TRY_DOG);
		CheckDay(pType);
		GetBoostTime(pType);
		boostType = pType;

		gameObject.SetActive(true);
        starterView.SetActive(false);
        dogView.SetActive(false);
        gunView.SetActive(false);
		// Stays false until OnFreeClick stores it, so each boost type gets one free claim.
		bool free = Constant.GetBoolPref("free_" + pType, false);
		if (pType == BtBoostTrial.BOOST_TYPE.STARTER) //STARTER
		{
			starterView.SetActive(true);
			// With no trial or free button, the buy button is centered at x 0.
			btBuy.transform.localPosition = new Vector3(0, btBuy.transform.localPosition.y, 0);
			btTrial.gameObject.SetActive(false);
			btFree.gameObject.SetActive(false);
		}
		else if (pType == BtBoostTrial.BOOST_TYPE.DOG) //DOG
		{
			dogView.SetActive(true);
			// Before the free claim, the free button shows beside buy at x 120. After it, the
			// trial button replaces it only while today's count is under the limit and an ad is
			// ready. Otherwise buy is centered.
			btFree.gameObject.SetActive(!free);
			if (!free)
			{
				btTrial.gameObject.SetActive(false);
				btBuy.transform.localPosition = new Vector3(120, btBuy.transform.localPosition.y, 0);
			}
			else
			{
				if (boostTimeDog < ADS_TIME_MAX && AdManager.IsReady())
				{
					btBuy.transform.localPosition = new Vector3(120, btBuy.transform.localPosition.y, 0);
					btTrial.gameObject.SetActive(true);
				}
				else
				{
					btBuy.transform.localPosition = new Vector3(0, btBuy.transform.localPosition.y, 0);
					btTrial.gameObject.SetActive(false);
				}
			}
		}
		else if (pType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE) //GUN
		{
			gunView.SetActive(true);
			btFree.gameObject.SetActive(!free);
			if (!free)
			{
				btTrial.gameObject.SetActive(false);
				btBuy.transform.localPosition = new Vector3(120, btBuy.transform.localPosition.y, 0);
			}
			else
			{
				if (boostTimeGun < ADS_TIME_MAX && AdManager.IsReady())
				{
					btBuy.transform.localPosition = new Vector3(120, btBuy.transform.localPosition.y, 0);
					btTrial.gameObject.SetActive(true);
				}
				else
				{
					btBuy.transform.localPosition = new Vector3(0, btBuy.transform.localPosition.y, 0);
					btTrial.gameObject.SetActive(false);
				}
			}
		}
		GameManager.instance.SetPopup(gameObject);
        SoundManager.PlaySound("popup");
	}

	public void OnBuyClick()
    {		
		if (boostType == BtBoostTrial.BOOST_TYPE.DOG) //DOG
		{
            dogView.GetComponent<ShopItem>().OnClick();
		}
		else if (boostType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE) //GUN
		{
            gunView.GetComponent<ShopItem>().OnClick();
		}
        else if (boostType == BtBoostTrial.BOOST_TYPE.STARTER) //STARTER
        {
            starterView.GetComponent<ShopItem>().OnClick();
        }
	}

	public void OnFreeClick()
	{
		// The free claim is stored first and then granted the same way a watched video is, so it
		// also adds to today's count.
		Constant.SetBoolPref("free_" + boostType, true);
		OnDoneVideo();
	}

	public void OnTrialClick()
	{
		if (AdManager.IsReady())
        {
			if (boostType == BtBoostTrial.BOOST_TYPE.DOG) //DOG
			{
				// OnDoneVideo is the completion callback. The starter type starts no video.
				AdManager.ShowRewardVideo(OnDoneVideo, null, "try_dog");
			}
			else if (boostType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE) //GUN
			{
				AdManager.ShowRewardVideo(OnDoneVideo, null, "try_gun");
			}
		}
	}

	/// <summary>
	/// Dog grants the DOG boost and gun grants AUTO_TAP, each after increasing its persisted daily
	/// count. The starter type does nothing here.
	/// </summary>
	void OnDoneVideo()
    {
		if (boostType == BtBoostTrial.BOOST_TYPE.DOG) //DOG
		{
			AddBoostTime(BtBoostTrial.BOOST_TYPE.DOG);
			BoostManager._instance.AddBoost(BoostManager.BoostType.DOG);
			OnBack();
		}
		else if (boostType == BtBoostTrial.BOOST_TYPE.TAP_DAMAGE) //GUN
		{
			AddBoostTime(BtBoostTrial.BOOST_TYPE.TAP_DAMAGE);
			BoostManager._instance.AddBoost(BoostManager.BoostType.AUTO_TAP);
			OnBack();
		}
	}

	public void OnBack()
	{

		gameObject.SetActive(false);
		GameManager.instance.RemovePopup(gameObject);
	}
}
