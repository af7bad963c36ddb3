/*
 * Runs the main scene. Once a second it pays the current mine's income into the wallet, counts
 * down to the day's monster fight, starts, drives and ends that fight through a MonsterEvent, and
 * works out the offline reward when the app comes back. Most saved state lives in prefs whose keys
 * end with the current mine index, so each mine keeps its own day, fight deadline and raw income.
 * GetCurrentIncome writes the unmultiplied income that CheckOffline reads later. UpdateCountDown
 * sets the canStartEvent flag that StartMonsterEvent and the auto-fight check depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public static Action<string, double> OnActionTrigger;
    public static Action OnBoostGunChange;
    public static Action OnChangeDay;
    public static Action<ManagerData> OnChangeManager;
    public static Action<int> OnRemoveManager;
    public static Action<int> OnUnlockRoom;
    public static Action OnUpdateRoomValue;

    // No offline reward under a minute away.
    private const int MIN_OFFLINE_SECONDS = 60;

    /// <summary>
    /// Reads and writes the pref on every access. Changing it does not reload the day or the fight
    /// deadline, which Awake and Start read only once.
    /// </summary>
    public static int CurrentMineIndex
    {
        get { return Constant.GetIntPref("current_mine", 0); }
        set { Constant.SetIntPref("current_mine", value); }
    }

    public TutorialView tutorialView;
    public MapView mapView;
    public MineController[] listMine;
    public SpriteAtlas gameAtlas;
    public Sprite[] buttonGray;
    public Sprite[] iconSkill;
    public BottomButton[] listButtonView;
    // One view a tab, in the order of BottomButton.TAB.
    public GameObject[] listView;
    public Transform textView;
    public Transform requestView;
    public GameObject coinIcon;
    public GameObject cashIcon;
    public GameObject currentView;
    public GameObject loadingView;
    public GameObject tapEffect;
    public Text textCountDown;
    public Text textVang;
    public Text textTien;
    public Text textMessage;
    public Text textEffect;

    public PopupPurchaseComplete popupPurchaseComplete;
    public PopupTrial popupTrial;
    public PopupManagerDetail popupManagerDetail;
    public PopupOpenChest popupChestOpen;
    public PopupChestInfo chestInfo;
    public PopupConfirm popupConfirm;
    public PopupManager popupManager;
    public PopupManager popupChoseManager;
    public PopupRate popupRate;
    public PopupDailyReward popupDailyReward;
    public PopupUpdate popupUpdate;
    public PopupOffline popupOffline;
    public PopupMonster popupMonster;

    [NonSerialized]
    public int dayStatus = 1;
    [NonSerialized]
    public int roomIDAssign = -1;
    [NonSerialized]
    public bool isLoading;
    [NonSerialized]
    public UpgradeType UpgradeType = UpgradeType.Cell;
    [NonSerialized]
    public bool isAutoPack;
    [NonSerialized]
    public bool isDogPack;
    [NonSerialized]
    public bool isStartPack;
    [NonSerialized]
    public bool isAdvancePack;
    [NonSerialized]
    public bool isGirlPack1;
    [NonSerialized]
    public bool isGirlPack2;
    [NonSerialized]
    public bool isGirlPack3;
    [NonSerialized]
    public bool isSantaPack;
    [NonSerialized]
    public int gunPackLevel;
    [NonSerialized]
    public bool canStartEvent;
    [NonSerialized]
    public MonsterEvent MonsterEvent;
    [NonSerialized]
    public List<PrisonerRequest> listRequest = new List<PrisonerRequest>();

    private int day;
    private List<GameObject> listPopup = new List<GameObject>();
    private float incomeTimer;
    private float messageTime;
    private DateTime eventEndTime;
    /// <summary>
    /// Starts at -1 so the first computed total differs from it and gets written to the prefs.
    /// </summary>
    private double savedRawIncome = -1;

    public int Day
    {
        get { return day; }
        // Saves the day under the current mine's key and only ever raises the all-time MaxDay:
        // with MaxDay 7, setting day 5 leaves it at 7. OnChangeDay listeners run after both saves.
        set
        {
            day = value;
            Constant.SetIntPref("EventDay" + CurrentMineIndex, day);
            if (day > Constant.GetIntPref("MaxDay", 0))
            {
                Constant.SetIntPref("MaxDay", day);
            }
            if (OnChangeDay != null)
            {
                OnChangeDay();
            }
        }
    }

    void Awake()
    {
        instance = this;
        Splash.CountLaunch();
        // Assigns the field rather than the Day property, so loading neither saves nor fires
        // OnChangeDay.
        day = Constant.GetIntPref("EventDay" + CurrentMineIndex, 1);
        isAutoPack = Constant.GetBoolPref("auto_pack", false);
        isDogPack = Constant.GetBoolPref("dog_pack", false);
        isStartPack = Constant.GetBoolPref("start_pack", false);
        isAdvancePack = Constant.GetBoolPref("advance_pack", false);
        isGirlPack1 = Constant.GetBoolPref("girl_pack1", false);
        isGirlPack2 = Constant.GetBoolPref("girl_pack2", false);
        isGirlPack3 = Constant.GetBoolPref("girl_pack3", false);
        isSantaPack = Constant.GetBoolPref("santa", false);
        gunPackLevel = Constant.GetIntPref("gun_pack_level", 1);
        // The message text and the floating-text template start hidden, and ShowText clones the
        // hidden template.
        textMessage.gameObject.SetActive(false);
        textEffect.gameObject.SetActive(false);
    }

    void Start()
    {
        // When this mine has no saved deadline, the countdown starts from now plus the event time
        // for the current Day. Otherwise the string written by SetEventEndTime is parsed back.
        string saved = Constant.GetStringPref("event_end_time" + CurrentMineIndex, string.Empty);
        if (saved.Equals(string.Empty))
        {
            SetEventEndTime(Constant.GetTimeNow().AddSeconds(Constant.GetEventTime(Day)));
        }
        else
        {
            eventEndTime = Convert.ToDateTime(saved);
        }
        UpdateCountDown();
    }

    void Update()
    {
        // The message timer runs even while loading, so a message still hides after its two
        // seconds.
        if (messageTime > 0)
        {
            messageTime -= Time.deltaTime;
            if (messageTime <= 0)
            {
                textMessage.gameObject.SetActive(false);
            }
        }
        if (isLoading)
        {
            return;
        }

        // Income is paid in whole seconds: a 2.5-second frame pays twice and keeps 0.5 for later.
        // The income is recomputed for each second paid.
        incomeTimer += Time.deltaTime;
        while (incomeTimer >= 1f)
        {
            incomeTimer -= 1f;
            double income = GetCurrentIncome();
            if (income > 0)
            {
                VangManager.GetInstance().AddVang(income);
                Mission.MineCoin(income);
            }
        }

        if (MonsterEvent != null)
        {
            MonsterEvent.DoUpdate(Time.deltaTime);
        }
        // The countdown is refreshed before the auto-fight check, so canStartEvent reflects this
        // frame.
        UpdateCountDown();
        textVang.text = Constant.ToDoubleString(VangManager.GetInstance().GetVang());
        textTien.text = VangManager.GetInstance().TotalTien.ToString();
        // With the auto_fight pref on, a fight starts through the popup as soon as the countdown
        // ends, if no fight is running.
        if (canStartEvent && MonsterEvent == null && Constant.GetBoolPref("auto_fight", false))
        {
            popupMonster.Fight();
        }
    }

    void OnApplicationPause(bool paused)
    {
        // Going to the background stores the time and schedules the notice. Coming back cancels
        // the notice and checks the offline reward, unless that popup is already open.
        if (paused)
        {
            SaveQuitTime();
        }
        else
        {
            NotificationControl.GetInstance().CancelNoti();
            if (!popupOffline.gameObject.activeSelf)
            {
                CheckOffline();
            }
        }
    }

    void OnApplicationQuit()
    {
        SaveQuitTime();
    }

    // Offline coins fill up to the TIME_OFFLINE hours: a notification says so then; return cancels it.
    void SaveQuitTime()
    {
        // Stores the quit moment as text for CheckOffline to parse. The notice delay is the
        // skill's hours in seconds, so 2 hours gives 7200.
        Constant.SetStringPref("offline_time", Constant.GetTimeNow().ToString());
        int seconds = (int)(Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.TIME_OFFLINE) * 3600);
        NotificationControl.GetInstance().SendNoti("Prison Mine", "Your prisoners have filled the offline coins!", seconds, "offline");
    }

    /// <summary>
    /// Offline coins: the raw income of the current mine for the seconds away (at most the
    /// TIME_OFFLINE skill's hours) times the VALUE_OFFLINE skill; else straight to the daily reward.
    /// </summary>
    void CheckOffline()
    {
        string saved = Constant.GetStringPref("offline_time", string.Empty);
        // Cleared at once, so a second resume cannot pay the same absence again.
        Constant.SetStringPref("offline_time", string.Empty);
        int seconds = 0;
        if (!saved.Equals(string.Empty))
        {
            seconds = (int)(Constant.GetTimeNow() - Convert.ToDateTime(saved)).TotalSeconds;
        }
        int timeMax = (int)(Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.TIME_OFFLINE) * 3600);
        double raw = Convert.ToDouble(Constant.GetStringPref("vang_per_s_raw" + CurrentMineIndex, "0"));
        // Example: 3 hours away with a 2-hour cap gives 10800 seconds, clamped to 7200, so the
        // value is raw income × 7200 × the VALUE_OFFLINE skill value. Under 60 seconds away, a
        // zero cap or no saved income goes to the daily reward instead.
        if (seconds >= MIN_OFFLINE_SECONDS && timeMax > 0 && raw > 0)
        {
            seconds = Mathf.Min(seconds, timeMax);
            double value = raw * seconds * Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_OFFLINE);
            popupOffline.Init(seconds, value, timeMax);
        }
        else
        {
            popupDailyReward.AutoActive();
        }
    }

    void SetEventEndTime(DateTime time)
    {
        eventEndTime = time;
        Constant.SetStringPref("event_end_time" + CurrentMineIndex, time.ToString());
    }

    void UpdateCountDown()
    {
        if (MonsterEvent != null)
        {
            canStartEvent = false;
            textCountDown.text = "Fight " + Mathf.CeilToInt(MonsterEvent.TimeLeft) + "s";
            return;
        }
        // There are three states. A running fight shows its seconds left. A future deadline shows
        // hours, minutes and seconds, with hours not wrapped at 24, so 26 hours shows as 26. A
        // passed deadline enables the fight.
        TimeSpan left = eventEndTime - Constant.GetTimeNow();
        if (left.TotalSeconds > 0)
        {
            canStartEvent = false;
            textCountDown.text = string.Format(Constant.timeFormat, (int)left.TotalHours, left.Minutes, left.Seconds);
        }
        else
        {
            canStartEvent = true;
            textCountDown.text = "Fight!";
        }
    }

    /// <summary>
    /// Coins a second of the current mine: its working rooms' income times the VALUE_ONLINE skill,
    /// x40 while the COIN boost runs and x2 while the ad boost runs.
    /// </summary>
    public double GetCurrentIncome()
    {
        double raw = 0;
        MineController mine = listMine[CurrentMineIndex];
        // With no rooms the saved raw income stays as it was, and the result is 0.
        if (mine.listRoom != null && mine.listRoom.Count > 0)
        {
            for (int i = 0; i < mine.listRoom.Count; i++)
            {
                raw += mine.listRoom[i].GetIncome();
            }
            // The pref is written only when the raw total changes. This leaves CheckOffline the
            // last income before the app left, without the online skill or the boosts.
            if (raw != savedRawIncome)
            {
                savedRawIncome = raw;
                Constant.SetStringPref("vang_per_s_raw" + CurrentMineIndex, raw.ToString());
            }
        }
        return raw * GetIncomeRate();
    }

    // What a coin of room income earns in the wallet (the rooms show their income by it).
    public double GetIncomeRate()
    {
        // The factors multiply: a skill value of 1.5 with both boosts gives 1.5 × 40 × 2 = 120.
        double rate = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
        if (BoostManager._instance != null && BoostManager._instance._isBoosts[(int)BoostManager.BoostType.COIN])
        {
            rate *= 40;
        }
        if (AdBoostController.instance != null && AdBoostController.instance.ActiveEventCount > 0)
        {
            rate *= 2;
        }
        return rate;
    }

    public void ShowMessage(string message)
    {
        Debug.Log("Message: " + message);
        textMessage.text = message;
        textMessage.gameObject.SetActive(true);
        // Update counts this down and hides the text; a new message restarts the two seconds.
        messageTime = 2f;
    }

    public void SetPopup(GameObject popup)
    {
        // A popup is listed only once, however often it is set.
        if (!listPopup.Contains(popup))
        {
            listPopup.Add(popup);
        }
    }

    public void RemovePopup(GameObject popup)
    {
        listPopup.Remove(popup);
    }

    public void OnChangeScene(BottomButton.TAB tab)
    {
        // Every other view is turned off, and the MANAGER tab also opens popupManager with -1.
        for (int i = 0; i < listView.Length; i++)
        {
            listView[i].SetActive(i == (int)tab);
        }
        currentView = listView[(int)tab];
        if (tab == BottomButton.TAB.MANAGER)
        {
            popupManager.Active(-1);
        }
    }

    public void AddTapEffect()
    {
        tapEffect.transform.position = Input.mousePosition;
        // Turning it off before turning it on restarts whatever the effect does when enabled, even
        // if it is still showing.
        tapEffect.SetActive(false);
        tapEffect.SetActive(true);
    }

    /// <summary>
    /// A floating text at a screen position that rises and goes after a second.
    /// </summary>
    public void ShowText(string text, Vector3 position, Color color)
    {
        // Each call clones the hidden textEffect template. MoveText then raises the clone 50 units
        // a second for one second and destroys it.
        Text aText = Instantiate(textEffect, textView);
        aText.text = text;
        aText.color = color;
        aText.transform.position = position;
        aText.gameObject.SetActive(true);
        StartCoroutine(MoveText(aText));
    }

    IEnumerator MoveText(Text aText)
    {
        float time = 1f;
        while (time > 0)
        {
            time -= Time.deltaTime;
            aText.transform.position += Vector3.up * 50f * Time.deltaTime;
            yield return null;
        }
        Destroy(aText.gameObject);
    }

    /// <summary>
    /// After the first day reward the guardian tabs open (the "manager_tut" flag the tabs read).
    /// </summary>
    public void StartManagerTut()
    {
        // The saved flag makes this a one-time step: later calls return before touching the tabs.
        if (Constant.GetBoolPref("manager_tut", false))
        {
            return;
        }
        Constant.SetBoolPref("manager_tut", true);
        for (int i = 0; i < listButtonView.Length; i++)
        {
            listButtonView[i].OnEnableImg();
        }
        ShowMessage("Guardians are open: recruit them to help your cells fight.");
    }

    /// <summary>
    /// The monster button: during a fight it goes to the fight, else it shows the day's monster.
    /// </summary>
    public void OnMonsterClick()
    {
        if (MonsterEvent != null)
        {
            MoveToMonsterFight();
            return;
        }
        // The popup is filled with the coin, gem, card and exp rewards for the current Day.
        popupMonster.Active(MonsterEvent.GetCoinReward(), MonsterEvent.GetGemReward(Day), MonsterEvent.HasCardReward(Day), MonsterEvent.GetExpReward(Day));
    }

    /// <summary>
    /// The fight takes place in the last working room of the current mine.
    /// </summary>
    public void StartMonsterEvent()
    {
        if (MonsterEvent != null || !canStartEvent)
        {
            return;
        }
        RoomController room = null;
        MineController mine = listMine[CurrentMineIndex];
        // The loop keeps overwriting room, so the last room in list order with a state above CLOSE
        // wins. If no room qualifies, room stays null and no fight starts.
        for (int i = 0; i < mine.listRoom.Count; i++)
        {
            if (RoomController.GetRoomState(mine.listRoom[i].index) > (int)RoomController.ROOM_STATE.CLOSE)
            {
                room = mine.listRoom[i];
            }
        }
        if (room == null)
        {
            ShowMessage("No working cell to fight in!");
            return;
        }
        // While MonsterEvent is set, UpdateCountDown also keeps this flag false.
        canStartEvent = false;
        MonsterEvent = new MonsterEvent(room, CurrentMineIndex, Day);
    }

    /// <summary>
    /// Called by MonsterEvent when the fight is over, won or lost: the countdown to the next one starts.
    /// </summary>
    public void EndMonsterEvent()
    {
        MonsterEvent = null;
        // The next wait is taken from the Day value at the moment the fight ends.
        SetEventEndTime(Constant.GetTimeNow().AddSeconds(Constant.GetEventTime(Day)));
        UpdateCountDown();
    }

    public void MoveToMonsterFight()
    {
        if (MonsterEvent == null)
        {
            return;
        }
        // Goes to the mine and room stored in the event, which may differ from the mine selected
        // now.
        listMine[MonsterEvent.mineID].MoveToRoomIndex(MonsterEvent.roomID);
    }

    public void FightNow()
    {
        // Moving the deadline to now lets the refresh set canStartEvent at once, so the fight can
        // start without waiting.
        SetEventEndTime(Constant.GetTimeNow());
        UpdateCountDown();
    }

    // 1 cash for each started 10 minutes left of the countdown.
    public int GetSkipEventCash()
    {
        double left = (eventEndTime - Constant.GetTimeNow()).TotalSeconds;
        if (left <= 0)
        {
            return 0;
        }
        // Example: 25 minutes left is 1500 seconds, or 2.5 tens of minutes, rounded up to 3 cash;
        // exactly 600 seconds left costs 1.
        return Mathf.CeilToInt((float)(left / 600.0));
    }
}
