/*
 * Runs the mission panel for the group index stored in the "CurrentMissionGroup" pref, counted
 * from 1. Init spawns a Mission row for each unclaimed MAIN_SUB_STORY mission in that group and
 * keeps the MAIN_GROUP_6_STEPS mission as mainMission, showing its progress or the claim button
 * and its reward. Removing a row through OnRemoveMission(Mission) adds one step to mainMission,
 * and OnClaim grants the reward, clears the rows, advances the group and runs Init again. One row
 * can be followed as the detail mission: it is chosen by condition type, saved in the "saveDetail"
 * pref and mirrored each frame in Update. The panel is shown and hidden by moving it between the
 * origin and x -3000 instead of deactivating it.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PopupMission : MonoBehaviour
{
	private Mission missionDetail;

	public List<MissionGroup> listGroup;

	/// <summary>
	/// Rows spawned from the "UI" pool; Init replaces the list, so the old rows must be despawned
	/// first, as OnClaim does through OnClose.
	/// </summary>
	public List<Transform> listMissionPrefabs;

	public DALVEREX_BaseGameData gameData;

	public GameObject listMission;

	private MissionGroup currentGroup;

	private MissionData mainMission;

	public GameObject box;

	public GameObject iconOther;

	public GameObject btClaim;

	public GameObject process;

	public GameObject noti;

	public Image imgReward;

	public Image imgProcess;

	public Image imgGuardian;

	public Image imgStars;

	public Text textReward;

	public Text textProcess;

	public Sprite[] listRewardSprites;

	public Animator anim;

	public Text textMissionDetail;

	public Text textProcessDetai;

	public GameObject noMission;

	public Image processDetail;

	/// <summary>
	/// Counted from 1: group N is listGroup[N - 1], and a value past listGroup.Count means every
	/// group is done.
	/// </summary>
	private int currentMissionGroup = 1;

	/// <summary>
	/// Condition type of the followed row as an int, or -1 for none; read from the pref during
	/// Init.
	/// </summary>
	private int saveDetail = -1;

	private bool isTutMonster;

	public void Init()
	{
		listMissionPrefabs = new List<Transform>();
		currentMissionGroup = Constant.GetIntPref("CurrentMissionGroup", 1);
		bool anyComplete = false;
		// Past the last group, Init shows the no-mission view and returns before touching
		// mainMission or the reward view.
		if (currentMissionGroup <= listGroup.Count)
		{
			currentGroup = listGroup[currentMissionGroup - 1];
			for (int i = 0; i < currentGroup.listMission.Count; i++)
			{
				MissionData missionData = currentGroup.listMission[i];
				// Latches: once one mission reports complete, later missions are no longer
				// checked.
				if (!anyComplete)
				{
					anyComplete = missionData.IsComplete();
				}
				// Claimed sub-missions get no row, so reopening the group shows only the open
				// ones.
				if (missionData.misionType == DALVEREX_BaseGameData.MissionType.MAIN_SUB_STORY && !missionData.IsClaim())
				{
					Transform prefab = MyPool.SpawnObj("UI", "Mission", listMission.transform);
					prefab.localPosition = Vector3.zero;
					prefab.GetComponent<Mission>().Init(missionData, this);
					listMissionPrefabs.Add(prefab);
				}
				else if (missionData.misionType == DALVEREX_BaseGameData.MissionType.MAIN_GROUP_6_STEPS)
				{
					mainMission = missionData;
				}
			}
		}
		else
		{
			noMission.SetActive(value: true);
			btClaim.SetActive(value: false);
			return;
		}
		isTutMonster = Constant.GetBoolPref("monster_tut", defaultValue: false);
		// The notification dot appears only when some mission is complete and the "monster_tut"
		// flag is set.
		noti.SetActive(anyComplete && isTutMonster);
		if (mainMission.IsComplete())
		{
			btClaim.SetActive(value: true);
			process.SetActive(value: false);
		}
		else
		{
			btClaim.SetActive(value: false);
			process.SetActive(value: true);
			textProcess.text = mainMission.GetTextProcess();
			imgProcess.fillAmount = mainMission.GetProcess();
		}
		// Star bar widths step by 21 per star: 42 for 2 stars, 63 for 3, 84 for 4 and 105 for 5.
		// Guardian rewards take their sprite from listRewardSprites indexed by the reward type.
		if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Box)
		{
			box.SetActive(value: true);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: false);
		}
		else if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Rate_guardian_2_star)
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: true);
			imgGuardian.sprite = listRewardSprites[(int)mainMission.rewardType];
			imgStars.rectTransform.sizeDelta = new Vector2(42f, 23f);
		}
		else if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Rate_guardian_3_star)
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: true);
			imgGuardian.sprite = listRewardSprites[(int)mainMission.rewardType];
			imgStars.rectTransform.sizeDelta = new Vector2(63f, 23f);
		}
		else if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Rate_guardian_4_star)
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: true);
			imgGuardian.sprite = listRewardSprites[(int)mainMission.rewardType];
			imgStars.rectTransform.sizeDelta = new Vector2(84f, 23f);
		}
		else if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Epic_guardian_4_star)
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: true);
			imgGuardian.sprite = listRewardSprites[(int)mainMission.rewardType];
			imgStars.rectTransform.sizeDelta = new Vector2(84f, 23f);
		}
		else if (mainMission.rewardType == DALVEREX_BaseGameData.TypeReward.Epic_guardian_5_star)
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: false);
			imgGuardian.gameObject.SetActive(value: true);
			imgGuardian.sprite = listRewardSprites[(int)mainMission.rewardType];
			imgStars.rectTransform.sizeDelta = new Vector2(105f, 23f);
		}
		else
		{
			box.SetActive(value: false);
			iconOther.SetActive(value: true);
			imgGuardian.gameObject.SetActive(value: false);
			imgReward.sprite = listRewardSprites[(int)mainMission.rewardType];
			switch (mainMission.rewardType)
			{
			case DALVEREX_BaseGameData.TypeReward.Coin:
			case DALVEREX_BaseGameData.TypeReward.Medal:
				textReward.text = Constant.ToDoubleString(mainMission.number);
				break;
			default:
				textReward.text = mainMission.number.ToString("N0");
				break;
			}
		}
		// Restores the followed mission across sessions; it only takes effect if a matching,
		// incomplete row was just spawned.
		saveDetail = Constant.GetIntPref("saveDetail", -1);
		if (saveDetail != -1)
		{
			SetDetailMission((DALVEREX_BaseGameData.ConditionType)saveDetail);
		}
	}

	/// <summary>
	/// Follows the first row with this condition type that is not complete and saves its type. If
	/// nothing matches, missionDetail keeps its previous value, and the detail animation plays only
	/// when it is non-null.
	/// </summary>
	public void SetDetailMission(DALVEREX_BaseGameData.ConditionType missionType)
	{
		for (int i = 0; i < listMissionPrefabs.Count; i++)
		{
			Mission mission = listMissionPrefabs[i].GetComponent<Mission>();
			if (mission.Data.conditionType == missionType && !mission.Data.IsComplete())
			{
				missionDetail = mission;
				Constant.SetIntPref("saveDetail", (int)missionDetail.Data.conditionType);
				break;
			}
		}
		if (missionDetail != null)
		{
			anim.Play("active_detail");
		}
	}

	private void OnEnable()
	{
	}

	public void OnActive()
	{
		base.transform.localPosition = Vector3.zero;
		noti.SetActive(value: false);
		GameManager.instance.SetPopup(base.gameObject);
		Parameter[] parameters = new Parameter[3]
		{
			new Parameter("screen", "mine"),
			new Parameter("ui", "mission"),
			new Parameter("first_seasion", (Splash.session < 2) ? 1 : 0)
		};
		Constant.LogFirebaseEvent("seasion_action", parameters);
	}

	/// <summary>
	/// Hides the panel but keeps its rows; OnClose also despawns them.
	/// </summary>
	public void OnBack()
	{
		base.transform.localPosition = Vector3.right * -3000f;
		GameManager.instance.RemovePopup(base.gameObject);
	}

	public void OnClose()
	{
		// The list holds Transforms, so this calls the Transform overload, which despawns without
		// advancing mainMission. Each call removes index 0, so the loop ends once the list is
		// empty.
		while (listMissionPrefabs.Count > 0)
		{
			OnRemoveMission(listMissionPrefabs[0]);
		}
		base.transform.localPosition = Vector3.right * -3000f;
		GameManager.instance.RemovePopup(base.gameObject);
	}

	/// <summary>
	/// Only rows still in the list count, so a second call for the same row changes nothing. Each
	/// counted row adds 1 to mainMission's progress, for example from 2 to 3, and shows the claim
	/// button once that completes the main mission.
	/// </summary>
	public void OnRemoveMission(Mission mission)
	{
		if (listMissionPrefabs.Contains(mission.transform))
		{
			mainMission.UpdateProcess(mainMission.GetCurrentProcess() + 1.0);
			textProcess.text = mainMission.GetTextProcess();
			imgProcess.fillAmount = mainMission.GetProcess();
			if (mainMission.IsComplete())
			{
				btClaim.SetActive(value: true);
				process.SetActive(value: false);
			}
			listMissionPrefabs.Remove(mission.transform);
			MyPool.DespawnObj("UI", mission.transform);
		}
	}

    /// <summary>
    /// The notification dot follows the tutorial's isTutReset flag. Finishing the followed mission
    /// ends the detail view and clears the saved pref; finishing another mission while none is
    /// followed plays "active".
    /// </summary>
    public void OnMissionDone(Mission aMission)
    {
        noti.SetActive(GameManager.instance.tutorialView.isTutReset);
        if (missionDetail == aMission)
        {

            int mainID = missionDetail.Data.mainID;
            anim.Play("end_detail");
            missionDetail = null;
            Constant.SetIntPref("saveDetail", -1);

            // For a finished detail mission with mainID 106, each entry in listButtonView gets its
            // image enabled, and within the same loop the BUILD_CITY row is followed and the
            // tutorial hand map is shown.
            if (mainID == 106)
            {
                for (int i = 0; i < GameManager.instance.listButtonView.Length; i++)
                {
                    GameManager.instance.listButtonView[i].OnEnableImg();

                    SetDetailMission(DALVEREX_BaseGameData.ConditionType.BUILD_CITY);

                    GameManager.instance.tutorialView.handmap.SetActive(true);
                }
            }
        }
        else if (missionDetail == null)
        {
            anim.Play("active");
        }
    }

    public void OnRemoveMission(Transform mission)
    {
        if (listMissionPrefabs.Contains(mission))
        {
            listMissionPrefabs.Remove(mission);
            MyPool.DespawnObj("UI", mission);
        }
    }

    /// <summary>
    /// Builds the panel once at startup, then turns the tutorial view on.
    /// </summary>
    private void Start()
    {
        Init();
        GameManager.instance.tutorialView.gameObject.SetActive(value: true);
    }

	/// <summary>
	/// Mirrors the followed row's fill, name and progress text every frame, so the detail strip
	/// stays in sync without callbacks.
	/// </summary>
	private void Update()
	{
		if (missionDetail != null)
		{
			processDetail.fillAmount = missionDetail.imgProcess.fillAmount;
			textMissionDetail.text = missionDetail.textName.text;
			textProcessDetai.text = missionDetail.textProcess.text;
		}
	}

	/// <summary>
	/// Marks mainMission claimed before granting its reward; whatever the type, the panel then
	/// resets to the next group.
	/// </summary>
	public void OnClaim()
	{
		mainMission.Claim();
		SoundManager.PlaySound("victory");
		switch (mainMission.rewardType)
		{
		case DALVEREX_BaseGameData.TypeReward.Box:
		{
			List<KeyValuePair<ManagerData.TYPE, int>> bonusRateManager = new List<KeyValuePair<ManagerData.TYPE, int>>();
			bonusRateManager.Add(new KeyValuePair<ManagerData.TYPE, int>(ManagerData.TYPE.RARE, 2));
			// The chest is sized from current income times 500 and receives a bonus-rate list
			// holding RARE with value 2.
			GameManager.instance.popupChestOpen.InitDayReward(GameManager.instance.GetCurrentIncome() * 500.0, 5, bonusRateManager);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Coin:
		{
			// The coin amount is split over 5 flying effects, so 1000 coins gives 5 effects of
			// 200.
			for (int i = 0; i < 5; i++)
			{
				Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
				effect.transform.position = base.transform.position;
				effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, mainMission.number / 5.0);
			}
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Epic_guardian_4_star:
		{
			ManagerData managerData = new ManagerData(ManagerData.TYPE.EPIC, CardSetting.GenerateData(ManagerData.TYPE.EPIC, 4));
			GameData.GetInstance().AddaManager(managerData);
			GameManager.instance.popupManagerDetail.Init(managerData, -1, isReview: true, congrate: true);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Epic_guardian_5_star:
		{
			ManagerData managerData = new ManagerData(ManagerData.TYPE.EPIC, CardSetting.GenerateData(ManagerData.TYPE.EPIC, 5));
			GameData.GetInstance().AddaManager(managerData);
			GameManager.instance.popupManagerDetail.Init(managerData, -1, isReview: true, congrate: true);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Gem:
		{
			// Cash flies in chunks of 5 plus one remainder effect, so 12 gives effects of 5, 5 and
			// 2.
			int cash = (int)mainMission.number;
			while (cash >= 5)
			{
				cash -= 5;
				Transform effect = MyPool.SpawnObj("UI", "CashEffectCollect", GameManager.instance.textView);
				effect.transform.position = base.transform.position;
				effect.GetComponent<TienEffectCollect>().Init(GameManager.instance.cashIcon.transform.position, 5);
			}
			if (cash > 0)
			{
				Transform effect = MyPool.SpawnObj("UI", "CashEffectCollect", GameManager.instance.textView);
				effect.transform.position = base.transform.position;
				effect.GetComponent<TienEffectCollect>().Init(GameManager.instance.cashIcon.transform.position, cash);
			}
			GameManager.instance.ShowMessage("Your cash +" + mainMission.number);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Medal:
		{
			int medal = (int)mainMission.number;
			GameManager.instance.ShowMessage("Your medals +" + mainMission.number);
			VangManager.GetInstance().TotalHuyChuong += medal;
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Rate_guardian_2_star:
		{
			ManagerData managerData = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 2));
			GameData.GetInstance().AddaManager(managerData);
			GameManager.instance.popupManagerDetail.Init(managerData, -1, isReview: true, congrate: true);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Rate_guardian_3_star:
		{
			ManagerData managerData = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 3));
			GameData.GetInstance().AddaManager(managerData);
			GameManager.instance.popupManagerDetail.Init(managerData, -1, isReview: true, congrate: true);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Rate_guardian_4_star:
		{
			ManagerData managerData = new ManagerData(ManagerData.TYPE.RARE, CardSetting.GenerateData(ManagerData.TYPE.RARE, 4));
			GameData.GetInstance().AddaManager(managerData);
			GameManager.instance.popupManagerDetail.Init(managerData, -1, isReview: true, congrate: true);
			break;
		}
		case DALVEREX_BaseGameData.TypeReward.Slot:
		{
			// Slot rewards only add to the "bonus_slot" pref, for example 3 added to a stored 2
			// gives 5.
			int slot = (int)mainMission.number;
			int bonusSlot = Constant.GetIntPref("bonus_slot", 0);
			Constant.SetIntPref("bonus_slot", bonusSlot + slot);
			break;
		}
		}
		// The order matters: OnClose despawns the old rows before the group index is saved and
		// Init builds a new list for the next group.
		OnClose();
		currentMissionGroup++;
		Constant.SetIntPref("CurrentMissionGroup", currentMissionGroup);
		Init();
	}
}
