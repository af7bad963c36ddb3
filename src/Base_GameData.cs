/*
 * Rolls guardian card stats and gathers the game's shared constants, text templates and helper
 * formulas. CardSetting.GenerateData picks a star rating by rarity, then asks
 * DALVEREX_BaseGameDataMethodExtension for a control value and a health value that depends on it.
 * Constant reads and writes its saved state through Get/Set*Pref wrappers that pick ObscuredPrefs
 * or PlayerPrefs by FirstSplash.version. Skill levels are stored as per-type upgrade counts and
 * turned into multipliers by DALVEREX_FormulaSystem. Those multipliers scale prisoner totals and
 * the gold budget used to find how many room levels can be bought, and the class also formats
 * durations and large numbers and forwards analytics events.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Unity's serializer covers only the three instance fields; the static tables below are shared by
/// all cards and are not serialized with them.
/// </summary>
[Serializable]
public class CardSetting
{
    public int star;
    public int controlBase;
    public int healthBase;

    /// <summary>
    /// Each of these four tables has seven entries; at index 0 they hold star 1, maxLevel 10,
    /// maxValue 20 and maxControl 10.
    /// </summary>
    public static int[] Star = { 1, 2, 2, 3, 4, 4, 5 };
    public static int[] maxLevel = { 10, 20, 20, 30, 40, 40, 50 };
    public static int[] maxValue = { 20, 30, 40, 60, 80, 100, 120 };
    public static int[] maxControl = { 10, 20, 20, 30, 40, 50, 60 };
    public static float[] EXP_GAIN = { 0.5f, 1f, 1.5f, 2f, 2.5f, 3f };


    public CardSetting()
    {
    }

    /// <summary>
    /// Rolls one integer in 0..999, since Random.Range's int upper bound is exclusive, and maps it
    /// to a star by rarity. COMMON gives 2 for 501..999 (49.9%) and 1 otherwise. RARE gives 2 below
    /// 600 (60%), 3 for 600..949 (35%) and 4 for 950..999 (5%). EPIC gives 4 below 800 (80%), else
    /// 5. Any other TYPE value leaves star at its default 0 before the stats are derived.
    /// </summary>
    public static CardSetting GenerateData(ManagerData.TYPE type)
    {
        CardSetting manager = new CardSetting();
        switch (type)
        {
            case ManagerData.TYPE.COMMON:
                {
                    int COMMON = UnityEngine.Random.Range(0, 1000);
                    if (COMMON > 500) manager.star = 2;
                    else manager.star = 1;
                }
                break;
            case ManagerData.TYPE.RARE:
                {
                    int RARE = UnityEngine.Random.Range(0, 1000);
                    if (RARE < 600) manager.star = 2;
                    else if (RARE < 950) manager.star = 3;
                    else manager.star = 4;
                }
                break;
            case ManagerData.TYPE.EPIC:
                {
                    int EPIC = UnityEngine.Random.Range(0, 1000);
                    if (EPIC < 800) manager.star = 4;
                    else manager.star = 5;
                }
                break;
        }
        // Control must be rolled first because the health roll takes controlBase as an input;
        // swapping these two lines would pass 0 instead.
        manager.controlBase = DALVEREX_BaseGameDataMethodExtension.RandomGuardianControlValue(manager.star, type);
        manager.healthBase = DALVEREX_BaseGameDataMethodExtension.RandomGuardianHpValue(manager.star, type, manager.controlBase);
        return manager;
    }
    /// <summary>
    /// Same derivation with a caller-chosen star, skipping the rarity roll; star is not
    /// range-checked, so the extension methods receive whatever is passed.
    /// </summary>
    public static CardSetting GenerateData(ManagerData.TYPE type, int star)
    {
        CardSetting manager = new CardSetting();
        manager.star = star;
        manager.controlBase = DALVEREX_BaseGameDataMethodExtension.RandomGuardianControlValue(manager.star, type);
        manager.healthBase = DALVEREX_BaseGameDataMethodExtension.RandomGuardianHpValue(manager.star, type, manager.controlBase);
        return manager;
    }

}
public class Constant
{

  
    #region MonsterEvent


    /// <summary>
    /// Until tutorialView.isTutMonster is set, every event lasts a fixed 15. Afterwards the day
    /// formula is used, capped at 7200, so a formula result of 9000 returns 7200.
    /// </summary>
    public static int GetEventTime(int day)
    {
        if (!GameManager.instance.tutorialView.isTutMonster)
        {
            return 15;
        }
        return Mathf.Min(DALVEREX_FormulaSystem.DayEventTimeNextDay(day), 7200);
    }

    #endregion

    #region AntiCheatSystem


    /// <summary>
    /// All pref wrappers share one switch: FirstSplash.version equal to 4 uses plain PlayerPrefs,
    /// and any other value uses ObscuredPrefs. A key written under one store is read back only
    /// through the same store, so the version must match between a save and its load.
    /// </summary>
    public static int GetIntPref(string key, int defaultValue = 0)
    {
        if (FirstSplash.version != 4)
        {
             return ObscuredPrefs.GetInt(key, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
       
    }
    /// <summary>
    /// Clears ObscuredPrefs whatever FirstSplash.version is.
    /// </summary>
    public static void DeleteAll()
    {
        ObscuredPrefs.DeleteAll();
    }
    public static float GetFloatPref(string key, float defaultValue)
    {
        if (FirstSplash.version != 4)
        {
            return ObscuredPrefs.GetFloat(key, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
    }
    public static string GetStringPref(string key, string defaultValue)
    {
        if (FirstSplash.version != 4)
        {
            return ObscuredPrefs.GetString(key, defaultValue);

        }
        else
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
    }
    /// <summary>
    /// In the PlayerPrefs branch a bool is kept as an int, 1 for true and 0 for false, and value
    /// carries the default in that form. Any stored int other than 1 reads as false, so 2 gives
    /// false.
    /// </summary>
    public static bool GetBoolPref(string key, bool defaultValue = false)
    {
        int value = defaultValue ? 1 : 0;
        if (FirstSplash.version != 4)
        {
            return(ObscuredPrefs.GetBool(key, defaultValue));

        }
        else
        {
            return (PlayerPrefs.GetInt(key, value) == 1);
        }
    }

    public static void SetIntPref(string key, int defaultValue)
    {
        if (FirstSplash.version != 4)
        {
            ObscuredPrefs.SetInt(key, defaultValue);

        }
        else
        {
            PlayerPrefs.SetInt(key, defaultValue);
        }
    }
    public static void SetFloatPref(string key, float defaultValue)
    {
        if (FirstSplash.version != 4)
        {
            ObscuredPrefs.SetFloat(key, defaultValue);

        }
        else
        {
            PlayerPrefs.SetFloat(key, defaultValue);
        }
    }
    public static void SetStringPref(string key, string defaultValue)
    {
        if (FirstSplash.version != 4)
        {
            ObscuredPrefs.SetString(key, defaultValue);

        }
        else
        {
            PlayerPrefs.SetString(key, defaultValue);
        }
    }
    /// <summary>
    /// Mirrors GetBoolPref: on the PlayerPrefs path true is written as 1 and false as 0, so
    /// GetBoolPref reads it back correctly.
    /// </summary>
    public static void SetBoolPref(string key, bool defaultValue)
    {
        int value = defaultValue ? 1 : 0;
        if (FirstSplash.version != 4)
        {
            ObscuredPrefs.SetBool(key, defaultValue);

        }
        else
        {
             PlayerPrefs.SetInt(key, value);
        }
    }
    #endregion

    public const int VERSION_CODE = 55;
    public static int[] START_ROOM = new int[] { 0, 16, 33, 49, 65 };
    public static string[] mineTitle = new string[] { "the Gold Mine", "the Crystal Mine", "the Emerald Mine", "the Amethyst Mine", "the Garnet Mine" };
    public static float[] ROOM_DEANGRY = new float[] { 0.08f, 0.07f, 0.06f, 0.05f, 0.04f };
    public const int CANDIDATE_TIME = 3 * 3600;
    public const int CANDIDATE_LEAVE_TIME = 30 * 60;
    /// <summary>
    /// Used by ToDateTimeString: hours are unpadded, and minutes and seconds are padded to two
    /// digits.
    /// </summary>
    public const string timeFormat = "{0}:{1:D2}:{2:D2}";
    public const string numberFormat = "F0";
    public const string integerFormat = "N0";
    public const string prisonerFormat = "+{0} prisoner";
    public const string speedBonusFormat = "+{0}% working speed";
    public const string revenueFormat = "+{0}% revenue";
    public const string bonusFormat = "<size=16><color=#FFDB00> (+{0}%)</color></size>";

    /// <summary>
    /// Splits seconds into parts and drops leading zero parts. 3725 gives hour 1, min 2 and sec 5,
    /// and prints 1:02:05s. 125 prints 02:05s, 45 prints 45s and 0 prints 00s.
    /// </summary>
    public static string ToDateTimeString(int seconds)
    {
        int hour = seconds / 3600;
        int min = (seconds % 3600) / 60;
        int sec = seconds % 60;

        if (hour > 0)
            return string.Format(timeFormat, hour, min, sec) + "s";

        if (min > 0)
            return min.ToString("00") + ":" + sec.ToString("00") + "s";

        return sec.ToString("00") + "s";
    }
    /// <summary>
    /// Suffix names for successive powers of 1000, from K for 10^3 up to ZZ; there are 37 names,
    /// indexed from 0.
    /// </summary>
    private enum SUFFIX { K, M, B, T, Qa, Qu, Sxt, Spt, Oct, Non, Dec, AA, BB, CC, DD, EE, FF, GG, HH, II, JJ, KK, LL, MM, NN, OO, PP, QQ, RR, SS, TT, UU, VV, WW, XX, YY, ZZ };
    private const string doubleFormat = "G4";
    /// <summary>
    /// Divides by 1000 until the value is under 1000, counting the steps; the count picks the
    /// suffix, and G4 keeps four significant digits. For example, 1234567 becomes 1.234567 after
    /// two steps with counter 1 and prints 1.235M, while 1500 prints 1.5K. Values under 1000 get no
    /// suffix and are truncated, so 999.9 prints 999. Past the 37th suffix the enum has no name for
    /// the counter, and Enum.ToString returns the number instead.
    /// </summary>
    public static string ToDoubleString(double pValue)
    {
        // format numbers to string
        int suffixCounter = -1;
        while (pValue >= 1000)
        {
            pValue /= 1000;
            suffixCounter++;
        }
        string suffixString = string.Empty;
        if (suffixCounter >= 0)
        {
            suffixString = ((SUFFIX)suffixCounter).ToString();
            return pValue.ToString(doubleFormat) + suffixString;
        }
        else
            return ((int)pValue).ToString();
    }

    public const int MAX_ROOM = 16;
    /// <summary>
    /// Also used as the block size of the affordable-level search in GetMaxUpgradeTime.
    /// </summary>
    public const int MAX_MANAGER = 10;
    public const int MAX_FREE_SLOT = 6;
    public const int MAX_RECUIRT = 3;
    public const int MAX_MINE = 4;

    /// <summary>
    /// Mission text templates filled by string.Format, where {0:N0} adds thousand separators.
    /// EQUIP_GUARDIAN_des takes the target as argument 0 and the count as argument 1, even though
    /// the count appears first in the text.
    /// </summary>
    public const string UPGRADE_ROOM_des = "Upgrade {0}'s cell {1} to level {2}";
    public const string UNLOCK_ROOM_des = "Unlock {0}'s cell {1}";
    public const string UNLOCK_MINE_des = "Unlock {0}";
    public const string RESET_MINE_des = "Release all prisoners in {0} {1} times";
    public const string ACTIVE_BOOST_des = "Active {0}'s prisoners happy mode {1} times";
    public const string ACTIVE_BOOST_GUARDIAN_des = "Active {0}'s prisoners and guardian happy mode {1} times";
    public const string GUARDIAN_LEVEL_des = "Have {0} guardians reach level {1}";
    public const string RECRUIT_des = "Recruit {0} guardian";
    public const string FEED_PRISONER_des = "Feed your prisoners in {0} {1} times";
    public const string UNLOCK_BARRIER_des = "Remove barrier {0} in {1}";
    public const string BUILD_HOUSE_des = "Build {0:N0} house to level {1}";
    public const string BUILD_CITY_des = "Build {0:N0} buildings in world map";
    public const string EQUIP_GUARDIAN_des = "Assign {1:N0} guardians to {0}";
    public const string COLLECT_HAPPY_COIN_des = "Collect {1} coins during happy mode in {0}";
    public const string COLLECT_MINE_COIN_des = "Collect {1} coins in {0}";
    public const string COIN_VELOCITY_des = "{0}'s coins productivity reach {1}/s";
    public const string KILL_MONSTER_des = "Crush {0} monsters in {1}";
    public const string FIGHT_BOSS_des = "Win against {0}'s level {1} boss";
    public const string FIGHT_MONSTER_des = "Win against {0} monsters";
    public const string HELP_GUARDIAN_des = "Win {0} monsters with the guardians support.";
    public const int START_EVENT_INDEX = 3;

    #region Manager
    //------------------Common-------------------
    public static string[] COMMON_HEAD = { "manager_common_f1" };
    public static string[] COMMON_EYES = { "manager_common_eye1", "manager_common_eye2" };
    public static string[] COMMON_HAIR = { "manager_common_f1_hair3", "manager_common_f1_hair2", "manager_common_f1_hair1" };
    public static string[] COMMON_NOSE = { "manager_common_nose3", "manager_common_nose2", "manager_common_nose1" };
    #endregion
    #region Time
    /// <summary>
    /// Returns local device time from DateTime.Now, not UTC.
    /// </summary>
    public static System.DateTime GetTimeNow()
    {
        return System.DateTime.Now;
    }
    #endregion

    #region Reset System
    public static int GetResetRewardValue(int numberPrisoner)
    {
        return DALVEREX_FormulaSystem.ResetSystemTotalValueReset(numberPrisoner);
    }
    #endregion

    #region World Prison

    /// <summary>
    /// Multiplies the stored per-mine count, keyed total_prison plus the current mine index, by the
    /// PRISONER_NUMBER skill multiplier and truncates. A stored 40 with a multiplier of 1.25 gives
    /// 50, and 3 with 1.25 gives 3 after 3.75 is truncated. A missing key reads as 0.
    /// </summary>
    public static int GetTotalPrison()
    {
        int totalPrison = GetIntPref("total_prison" + GameManager.CurrentMineIndex, 0);
        float mut = GetSkill_CurrentUpgradeValue(SKILL_TYPE.PRISONER_NUMBER);
        return (int)(totalPrison * mut);
    }

    #endregion
    #region MonsterEvent

    /// <summary>
    /// Packs the current mine's event monster stats for a day into one Vector2, with attack in x
    /// and HP in y, both as float.
    /// </summary>
    public static Vector2 GetMonsterData(int day)
    {
        Vector2 data = Vector2.zero;
        data.x = DALVEREX_FormulaSystem.DayEventMonsterAttack(day,GameManager.CurrentMineIndex);
        data.y = DALVEREX_FormulaSystem.DayEventMonsterHp(day,GameManager.CurrentMineIndex);
        return data;
    }
    #endregion


    #region Upgrade
    /// <summary>
    /// Caps the generated unlock time at 24 * 3600 = 86400, so a generated 100000 returns 86400.
    /// </summary>
    public static int GetRoomUnlockTime(int roomIndex)
    {
        int unlockTime = DALVEREX_BaseGameDataMethodExtension.GeneratorUnlockTime(roomIndex);
        unlockTime = Mathf.Min(unlockTime, 24*3600);
        return unlockTime;
    }

    public static double GetRoomCurrentUpgradeCost(int roomIndex, int currentUpgradeTime)
    {
        return DALVEREX_FormulaSystem.EconomyUpgradeCostValue(roomIndex, currentUpgradeTime);
    }
    /// <summary>
    /// Total cost of buying x levels at once, from currentUpgradeTime to currentUpgradeTime + x;
    /// level 12 with x = 10 prices levels 12 to 22.
    /// </summary>
    public static double GetRoomCurrentUpgradeCost(int roomIndex, int currentUpgradeTime, int x)
    {
        return DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(roomIndex, currentUpgradeTime, currentUpgradeTime + x);
    }

    /// <summary>
    /// Asks an Android Java plugin through JNI whether packageName is installed, passing the
    /// current UnityPlayer activity. The three Java references are disposed after the call so their
    /// JNI handles are released, and this path needs the Android Java classes to be present.
    /// </summary>
    public static bool CheckInstallPackage(string packageName)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.aaa.MoreGames");
        bool installed = pluginClass.CallStatic<bool>("isPackageInstalled", packageName, currentActivity);
        pluginClass.Dispose();
        currentActivity.Dispose();
        up.Dispose();
        return installed;
    }
    /// <summary>
    /// Finds how many levels the current gold can buy for a room, at least 1. The search steps
    /// forward in blocks of MAX_MANAGER (10) levels while a block's total cost stays strictly under
    /// the budget, then scans back through the first block that does not. For example, from level 5
    /// with gold reaching exactly level 27, the blocks end at 15 and 25, and 35 fails. Scanning
    /// down from 35 finds 27 at j = 8, which returns 30 - 8 = 22.
    /// </summary>
    public static int GetMaxUpgradeTime(int roomIndex, int currentUpgradeTime)
    {
        /*
         * Kiểm tra xem :  Level hiện tại đến Level hiện tại + MAX_MANAGER = Coin hiện tại 
         * Rồi kiếm tra <=
         * Nếu đúng >= thì + MAX_MANAGER - i để xem Level cuối cùng mà người chơi lên là bao nhiêu
         * 
         */
        double totalVang = VangManager.GetInstance().GetVang();
        float mut = GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.UPGRADE_DISCOUNT);
        // Dividing the gold by the UPGRADE_DISCOUNT multiplier lets every comparison below use raw
        // formula costs; a multiplier of 0.5 doubles the budget.
        totalVang /= mut;
        int i = 1;
        bool isOut = false;
        int maxUpgarde = 1;
        while (!isOut)
        {
            int blockLevels = i * Constant.MAX_MANAGER;
            int level = currentUpgradeTime + blockLevels;
            double cost = DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(roomIndex, currentUpgradeTime, level);

            // The test is strict < here but <= inside the block scan, so a block whose total
            // equals the gold exactly is caught at j = 0 and returns the full block.
            if (cost < totalVang)
            {
                //Nếu Level hiện tại đến Level hiện tại + MAX_MANAGER < Coin hiện tại thì tăng 
                i++;
            }
            else
            {
                //Nếu Level hiện tại đến Level hiện tại + MAX_MANAGER >= Coin hiện tại thì Vòng lặp chạy kiểm tra
                for (int j = 0; j < Constant.MAX_MANAGER; j++)
                {
                    // j runs 0..9, so the scan covers level down to level - 9, stopping just past
                    // the previous block end, which was already found affordable when i > 1.
                    double costJ = DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(roomIndex, currentUpgradeTime, level - j);
                    //Kiểm tra ở cuối cùng thì level mà người chơi lên là bao nhiêu
                    if (costJ <= totalVang)
                    {
                        isOut = true;
                        //Trả kết qua là Số Level cuối cùng mà người chơi lên là bao nhiêu
                        maxUpgarde = blockLevels - j;
                        break;
                    }
                }
                // Nothing in this block is affordable: the last full block of MAX_MANAGER levels is (at least 1).
                if (isOut == false)
                {
                    isOut = true;
                    maxUpgarde = blockLevels - Constant.MAX_MANAGER;
                }
            }
        }

        // Guarantees at least one level: with i = 1 and nothing affordable, maxUpgarde is 0 and 1
        // is returned.
        return Mathf.Max(maxUpgarde, 1);
    }
    #endregion
    #region UnlockCell
    /// <summary>
    /// Stores the flag under IsUnLock plus the index through the version-dependent bool pref.
    /// </summary>
    public static void UnlockCell(int index)
    {
        SetBoolPref("IsUnLock" + index, true);
    }
    #endregion

    #region Skill

    /// <summary>
    /// Member order matters because (int)pType indexes SkillDes, whose nine lines follow this
    /// order. MAX is a count marker with no text, so passing it to GetSkill_UpgradeDes throws
    /// IndexOutOfRangeException.
    /// </summary>
    public enum SKILL_TYPE
    {
        VALUE_ONLINE,           //Tang tong gia tri toan the khi online
        VALUE_OFFLINE,          //Tang tong gia tri toan the khi offlien
        TIME_OFFLINE,           //Tang thoi gian toi da tinh offline
        UPGRADE_DISCOUNT,       //Giam tien nang cap
        PRISONER_NUMBER,        //Tang so luong tu nhan toan the
        HAPPY_VALUE,            //Tang gia tri khi kich hoat HAPPY
        TAP_DAMAGE,             //Tang sat thuong khi tap
        MANAGER_DAMAGE,         //Tang  ateck cua mon
        MANAGER_HP,             //Tang mau cua mon
        MAX
    };
    private static string[] SkillDes = {
        "Increase total online productivity by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase total offline productivity by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase maximun offline time to <size=\"20\"><color=\"#0097FF\">{0} hours</color></size>.",
        "Divide the upgrade cost by <size=\"20\"><color=\"#0097FF\">{0}</color></size>.",
        "Increase total release prisoner by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase productivity on HAPPY mode by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase tap damage by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase guardian's damage by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>.",
        "Increase guardian's HP by <size=\"20\"><color=\"#0097FF\">{0}%</color></size>."
    };

    /// <summary>
    /// Reads the saved upgrade count and turns it into the skill's current multiplier through its
    /// formula. Every type except TIME_OFFLINE is divided by 100, so a formula result of 125 gives
    /// 1.25. TIME_OFFLINE is returned raw and displayed as hours, and MAX matches no case and
    /// returns 0.
    /// </summary>
    public static float GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE pType)
    {
        float result = 0;
        int upgradetime = GetSkill_CurrentUpgradeTime(pType);
        switch (pType)
        {
            case Constant.SKILL_TYPE.VALUE_ONLINE:
                result = DALVEREX_FormulaSystem.ValueSkillUpgradeProducOnline(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.VALUE_OFFLINE:
                result = DALVEREX_FormulaSystem.ValueSKillUpgradeProductOffline(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.TIME_OFFLINE:
                result = DALVEREX_FormulaSystem.ValueSkillOfflineTime(upgradetime);
                break;
            case Constant.SKILL_TYPE.UPGRADE_DISCOUNT:
                result = DALVEREX_FormulaSystem.ValueSkillDiscountUpgradeCost(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.PRISONER_NUMBER:
                result = DALVEREX_FormulaSystem.ValueSKillIncPrisonValue(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.HAPPY_VALUE:
                result = DALVEREX_FormulaSystem.ValueSkillHappyTimeCoinValue(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.TAP_DAMAGE:
                result = DALVEREX_FormulaSystem.ValueSkillTapDamage(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.MANAGER_DAMAGE:
                result = DALVEREX_FormulaSystem.ValueSKillDamageManager(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.MANAGER_HP:
                result = DALVEREX_FormulaSystem.ValueSkillHpManager(upgradetime) / 100f;
                break;
        }
        return result;
    }
    public static int GetSkill_CurrentUpgradeTime(Constant.SKILL_TYPE pType)
    {
        // The key is the enum name plus _UpgradeTime, for example TAP_DAMAGE_UpgradeTime. Renaming
        // a member changes its key, and a missing key gives a count of 0.
        return GetIntPref(pType.ToString() + "_UpgradeTime", 0);
    }
    public static void SetSkill_CurrentUpgradeTime(Constant.SKILL_TYPE pType, int time)
    {
        SetIntPref(pType.ToString() + "_UpgradeTime", time);
    }
    /// <summary>
    /// Writes the enum name plus _Value; GetSkill_CurrentUpgradeValue computes its result from the
    /// upgrade count rather than from this key.
    /// </summary>
    public static void SetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE pType, float value)
    {
        SetFloatPref(pType.ToString() + "_Value", value);
    }
    /// <summary>
    /// Same mapping as GetSkill_CurrentUpgradeValue but for the count plus one, previewing the next
    /// level. The two switches must stay in step for the preview to match the value after
    /// upgrading.
    /// </summary>
    public static float GetSkill_NextUpgradeValue(Constant.SKILL_TYPE pType)
    {
        float result = 0;
        int upgradetime = GetSkill_CurrentUpgradeTime(pType) + 1;
        switch (pType)
        {
            case Constant.SKILL_TYPE.VALUE_ONLINE:
                result = DALVEREX_FormulaSystem.ValueSkillUpgradeProducOnline(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.VALUE_OFFLINE:
                result = DALVEREX_FormulaSystem.ValueSKillUpgradeProductOffline(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.TIME_OFFLINE:
                result = DALVEREX_FormulaSystem.ValueSkillOfflineTime(upgradetime);
                break;
            case Constant.SKILL_TYPE.UPGRADE_DISCOUNT:
                result = DALVEREX_FormulaSystem.ValueSkillDiscountUpgradeCost(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.PRISONER_NUMBER:
                result = DALVEREX_FormulaSystem.ValueSKillIncPrisonValue(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.HAPPY_VALUE:
                result = DALVEREX_FormulaSystem.ValueSkillHappyTimeCoinValue(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.TAP_DAMAGE:
                result = DALVEREX_FormulaSystem.ValueSkillTapDamage(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.MANAGER_DAMAGE:
                result = DALVEREX_FormulaSystem.ValueSKillDamageManager(upgradetime) / 100f;
                break;
            case Constant.SKILL_TYPE.MANAGER_HP:
                result = DALVEREX_FormulaSystem.ValueSkillHpManager(upgradetime) / 100f;
                break;
        }
        return result;
    }
    /// <summary>
    /// Price of the next level: each cost formula is called with the count plus one, so at count 0
    /// it prices level 1. MAX returns 0.
    /// </summary>
    public static double GetSkill_NextUpgradeCost(Constant.SKILL_TYPE pType)
    {
        int upgradetime = GetSkill_CurrentUpgradeTime(pType) + 1;
        double result = 0;
        switch (pType)
        {
            case Constant.SKILL_TYPE.VALUE_ONLINE:
                result = DALVEREX_FormulaSystem.CostSkillUpgradeProductOnline(upgradetime);
                break;
            case Constant.SKILL_TYPE.VALUE_OFFLINE:
                result = DALVEREX_FormulaSystem.CostSkillUpgradeProfuctOffline(upgradetime);
                break;
            case Constant.SKILL_TYPE.TIME_OFFLINE:
                result = DALVEREX_FormulaSystem.CostSkillOfflineTime(upgradetime);
                break;
            case Constant.SKILL_TYPE.UPGRADE_DISCOUNT:
                result = DALVEREX_FormulaSystem.CostSkillDiscountUpgradeCost(upgradetime);
                break;
            case Constant.SKILL_TYPE.PRISONER_NUMBER:
                result = DALVEREX_FormulaSystem.CostSkillIncPrisonValue(upgradetime);
                break;
            case Constant.SKILL_TYPE.HAPPY_VALUE:
                result = DALVEREX_FormulaSystem.CostSkillHappyTimeCoinValue(upgradetime);
                break;
            case Constant.SKILL_TYPE.TAP_DAMAGE:
                result = DALVEREX_FormulaSystem.CostSkillTapDamage(upgradetime);
                break;
            case Constant.SKILL_TYPE.MANAGER_DAMAGE:
                result = DALVEREX_FormulaSystem.CostSkillDamageManager(upgradetime);
                break;
            case Constant.SKILL_TYPE.MANAGER_HP:
                result = DALVEREX_FormulaSystem.CostSkillHpManager(upgradetime);
                break;
        }
        return result;
    }
    /// <summary>
    /// Turns a multiplier back into the number shown in SkillDes. Percentage types show value * 100
    /// - 100, so 1.25 shows 25. TIME_OFFLINE truncates to whole hours, so 8.7 shows 8.
    /// UPGRADE_DISCOUNT shows the divisor 1 / value, so 0.5 shows 2, and 0.4 also shows 2 after 2.5
    /// is truncated.
    /// </summary>
    public static string GetSkill_UpgradeDes(Constant.SKILL_TYPE pType, float value)
    {
        int int_value = 0;
        switch (pType)
        {
            case Constant.SKILL_TYPE.VALUE_ONLINE:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.VALUE_OFFLINE:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.TIME_OFFLINE:
                int_value = (int)(value);
                break;
            case Constant.SKILL_TYPE.UPGRADE_DISCOUNT:
                int_value = (int)((1 / value));
                break;
            case Constant.SKILL_TYPE.PRISONER_NUMBER:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.HAPPY_VALUE:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.TAP_DAMAGE:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.MANAGER_DAMAGE:
                int_value = (int)(value * 100) - 100;
                break;
            case Constant.SKILL_TYPE.MANAGER_HP:
                int_value = (int)(value * 100) - 100;
                break;
        }
        return string.Format(SkillDes[(int)pType], int_value);
    }
    #endregion

    #region Guardian
    /// <summary>
    /// A guardian's damage is four times its control value, so control 15 deals 60.
    /// </summary>
    public static int ConvertControlToDamage(int controlValue)
    {
        return controlValue * 4;
    }

    /// <summary>
    /// Thin forwards to the GoogleAnalyticsV4 instance and Firebase Analytics; label and value
    /// default to empty and 0 when left out.
    /// </summary>
    public static void LogAnalytics(string category, string action, string label = "", long value = 0)
    {
        GoogleAnalyticsV4.instance.LogEvent(category, action, label, value);
    }

    public static void LogFirebaseEvent(string eventName)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
    }

    public static void LogFirebaseEvent(string eventName, params Firebase.Analytics.Parameter[] _params)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, _params);
    }

    public static void LogUserProperty(string name, string value)
    {
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(name, value);
    }

    #endregion
}
