/*
 * Shows a detail popup for one manager record and lets the player assign, remove or fire it. Init
 * fills the texts, skill icons and rarity sprites from the ManagerData, spawns one pooled model
 * under detail, picks the visible buttons, logs a "view" event and registers the popup with
 * GameManager. Assign and Fired then act on the data kept by Init, raise GameManager's manager
 * events, save through GameData and close the popup. OnFired routes through popupConfirm, whose
 * callbacks either delete the manager (Fired) or show this popup again (OnCancel). modelChange is
 * carried across Init calls so the previous model goes back to the pool before a new one is
 * spawned.
 */
using Firebase.Analytics;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupManagerDetail : MonoBehaviour
{
	public Text textName;

	public Text textHp;

	public Text textControl;

	public Text textAbility;

	public Text textAbility1;

	public Text textLevel;

	public Text textType;

	public Text textMaxLv;

	public Text textPosition;

	public Image levelBar;

	public Image imgRarelity;

	public Image imgRarelity1;

	public Image skillIcon1;

	public Image skillIcon2;

	public RectTransform managePoints;

	public GameObject btAssign;

	public GameObject btFire;

	public GameObject btRemove;

	public GameObject detail;

	public GameObject btBack;

	public GameObject congrat;

	/// <summary>
	/// Pooled model under detail, or null before the first Init; despawned at the start of every
	/// Init so only one model is parented there at a time.
	/// </summary>
	private Transform modelChange;

	/// <summary>
	/// -1 when opened outside a room; it chooses Fire versus Assign/Remove buttons and the "screen"
	/// value sent by LogGuardianInfo.
	/// </summary>
	private int roomID;

	private ManagerData data;

	/// <summary>
	/// Reset to true by each Init and set false only when the manager already sits in
	/// GameManager.instance.roomIDAssign, which makes Assign act as a removal.
	/// </summary>
	private bool isAssign = true;

	/// <summary>
	/// RoomID -1 means no room context; isReview hides all action buttons; congrate shows the
	/// congratulation overlay used when a reward creates a new manager.
	/// </summary>
	public void Init(ManagerData aData, int RoomID = -1, bool isReview = false, bool congrate = false)
	{
		congrat.SetActive(congrate);
		SoundManager.PlaySound("popup");
		data = aData;
		textName.text = data.name;
		textHp.text = data.GetHealth().ToString();
		textControl.text = data.GetControl().ToString("N0");
		if (data.abilityType == ManagerData.AbilityType.NONE)
		{
			skillIcon1.gameObject.SetActive(false);
		}
		else
		{
			skillIcon1.gameObject.SetActive(true);
			skillIcon1.sprite = GameManager.instance.iconSkill[(int)data.abilityType];
		}
		if (data.abilityType1 == ManagerData.AbilityType.NONE)
		{
			skillIcon2.gameObject.SetActive(false);
		}
		else
		{
			skillIcon2.gameObject.SetActive(true);
			skillIcon2.sprite = GameManager.instance.iconSkill[(int)data.abilityType1];
		}
		textAbility.text = data.GetAbilityDes(data.abilityType, data.abilityRate);
		textAbility1.text = data.GetAbilityDes(data.abilityType1, data.abilityRate1);
		textLevel.text = "Lv." + data.level;
		textMaxLv.text = "Max level: " + data.GetMaxLevel();
		// exp is read as a percentage of the bar, so exp 45 gives a fill of 0.45.
		levelBar.fillAmount = data.exp / 100f;
		roomID = RoomID;
		if (isReview)
		{
			btAssign.SetActive(value: false);
			btFire.SetActive(value: false);
			btRemove.SetActive(value: false);
			// With every action button hidden, the back button is moved to x 0 to sit alone in the
			// center.
			btBack.transform.localPosition = new Vector3(0f, -205f, 0f);
		}
		else
		{
			// Fire is offered only outside a room; the room-based checks further down can still
			// change Assign and Remove.
			btFire.SetActive(roomID == -1);
			btAssign.SetActive(roomID != -1);
			btRemove.SetActive(roomID != -1);
			btBack.transform.localPosition = new Vector3(-90f, -205f, 0f);
		}
		base.gameObject.SetActive(value: true);
		textType.text = data.type.ToString() + " Manager";
		if (modelChange != null)
		{
			MyPool.DespawnObj("GamePool", modelChange.transform);
		}
		// Name checks run in this order and the first match wins, so a name containing both
		// "Captain" and "Santa" gets the Captain model. The girl models are scaled to 0.4; only
		// the Common and Normal fallbacks get SpineAttackmentChange set up from the data.
		if (aData.name.Contains("Captain"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelCaptain", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.name.Contains("Thunder"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelThunder", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.name.Contains("Santa"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelSanta", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.name.Contains("girl1") || aData.name.Contains("Jennifer"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelGirl1", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one * 0.4f;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.name.Contains("girl2") || aData.name.Contains("Scarlett"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelGirl2", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one * 0.4f;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.name.Contains("girl3") || aData.name.Contains("Valentine"))
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelGirl3", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one * 0.4f;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
		}
		else if (aData.type == ManagerData.TYPE.COMMON)
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelCommon", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
			modelChange.GetComponent<SpineAttackmentChange>().InitCommon(aData);
		}
		else
		{
			modelChange = MyPool.SpawnObj("GamePool", "ModelNormal", detail.transform);
			modelChange.localPosition = Vector3.zero;
			modelChange.localScale = Vector3.one;
			modelChange.localEulerAngles = Vector3.zero;
			modelChange.GetComponent<MeshRenderer>().sortingLayerName = "UI";
			modelChange.GetComponent<MeshRenderer>().sortingOrder = 3;
			modelChange.GetComponent<SpineAttackmentChange>().Init(aData);
		}
		isAssign = true;
		// These checks run after the RoomID-based setup and override it: Remove shows only when
		// the manager is in the room being assigned.
		if (data.roomIndex >= 0)
		{
			if (data.roomIndex == GameManager.instance.roomIDAssign)
			{
				isAssign = false;
				btRemove.SetActive(value: true);
				btAssign.SetActive(value: false);
			}
			else
			{
				btRemove.SetActive(value: false);
			}
			int cellID = 0;
			int mineID = 0;
			// Scans START_ROOM from the end and stops at the largest index whose start is at or
			// below roomIndex. For example, with starts {0, 10, 20} and roomIndex 13 it stops at i
			// 1, giving "Mine 2 - Cell 4". If no start matches, both stay 0.
			for (int i = Constant.START_ROOM.Length - 1; i >= 0; i--)
			{
				if (data.roomIndex >= Constant.START_ROOM[i])
				{
					mineID = i + 1;
					cellID = data.roomIndex - Constant.START_ROOM[i] + 1;
					break;
				}
			}
			textPosition.text = "Mine " + mineID + " - Cell " + cellID;
		}
		else
		{
			btRemove.SetActive(value: false);
			textPosition.text = "Empty";
		}
		// Bar width is 21 per manage point at height 23, so 3 points gives 63.
		managePoints.sizeDelta = new Vector2(21 * aData.manage, 23f);
		string spriteName = "ui_title_common";
		// Any type other than RARE or EPIC keeps the common title sprite.
		if (data.type == ManagerData.TYPE.RARE)
		{
			spriteName = "ui_title_rare";
		}
		else if (data.type == ManagerData.TYPE.EPIC)
		{
			spriteName = "ui_title_epic";
		}
		Sprite sprite = GameManager.instance.gameAtlas.GetSprite(spriteName);
		imgRarelity.sprite = sprite;
		imgRarelity1.sprite = sprite;
		LogGuardianInfo("view");
		GameManager.instance.SetPopup(base.gameObject);
	}

	/// <summary>
	/// When isAssign is false the manager is taken out of its room, and the method returns before
	/// the assign branch and its analytics.
	/// </summary>
	public void Assign()
	{
		if (!isAssign)
		{
			GameManager.OnRemoveManager(data.roomIndex);
			data.roomIndex = -1;
			GameData.GetInstance().SaveManager();
			Deactive();
			GameManager.instance.popupChoseManager.UpdateInfo();
			return;
		}
		// Clears the previous room first so the manager is not left listed in two rooms.
		if (data.roomIndex >= 0 && GameManager.OnRemoveManager != null)
		{
			GameManager.OnRemoveManager(data.roomIndex);
		}
		// lastRoomIndex is reset before roomIndex is set to the target room, and OnChangeManager
		// then receives the updated data.
		data.lastRoomIndex = -1;
		data.roomIndex = GameManager.instance.roomIDAssign;
		if (GameManager.OnChangeManager != null)
		{
			GameManager.OnChangeManager(data);
		}
		GameManager.instance.popupChoseManager.UpdateInfo();
		GameData.GetInstance().SaveManager();
		Deactive();
		LogGuardianInfo("assign");
	}

	/// <summary>
	/// Sends a "guardian" event with the manager's current state; after Assign, "assign" holds the
	/// new room index. A second "seasion_action" event reports the screen from roomID and sets
	/// first_seasion to 1 while Splash.session is below 2.
	/// </summary>
	public void LogGuardianInfo(string action_type)
	{
		Parameter[] parameters = new Parameter[7]
		{
			new Parameter("type", data.type.ToString()),
			new Parameter("level", data.level),
			new Parameter("star", data.manage),
			new Parameter("assign", data.roomIndex),
			new Parameter("action_type", action_type),
			new Parameter("skill01", data.abilityType.ToString()),
			new Parameter("skill02", data.abilityType1.ToString())
		};
		Constant.LogFirebaseEvent("guardian", parameters);
		Parameter[] sessionParameters = new Parameter[3]
		{
			new Parameter("screen", (roomID != -1) ? "mine" : "manager"),
			new Parameter("ui", "manager_detail"),
			new Parameter("first_seasion", (Splash.session < 2) ? 1 : 0)
		};
		Constant.LogFirebaseEvent("seasion_action", sessionParameters);
	}

	public void Deactive()
	{
		base.gameObject.SetActive(value: false);
		GameManager.instance.RemovePopup(base.gameObject);
	}

	/// <summary>
	/// The popup is hidden before the confirmation opens; OnCancel re-activates it, while Fired
	/// removes the manager.
	/// </summary>
	public void OnFired()
	{
		Deactive();
		GameManager.instance.popupConfirm.Init("Fire Guardian", "Do you want to fire " + data.name + "\nYou can't get back this action.", Fired, OnCancel);
	}

	private void OnCancel()
	{
		base.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Raises the room-removal event with the manager's roomIndex, deletes the manager from saved
	/// data and reopens the manager list with -1 before this popup closes.
	/// </summary>
	private void Fired()
	{
		if (GameManager.OnRemoveManager != null)
		{
			GameManager.OnRemoveManager(data.roomIndex);
		}
		GameData.GetInstance().RemoveaManager(data);
		GameManager.instance.popupManager.Active(-1);
		Deactive();
	}
}
