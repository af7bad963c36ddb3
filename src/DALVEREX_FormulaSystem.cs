using UnityEngine;

/// <summary>
/// The game's balance formulas. Levels (room upgrade counts, skill upgrade counts, days) start at 1
/// unless said; every formula is monotone in its level.
/// </summary>
public static class DALVEREX_FormulaSystem
{
    #region Economy
    // A room's first upgrade costs ROOM_BASE_COST times ROOM_COST_STEP per room index, each further
    // level UPGRADE_COST_GROWTH times the last.
    public const double ROOM_BASE_COST = 10;
    public const double ROOM_COST_STEP = 2.5;
    public const double UPGRADE_COST_GROWTH = 1.08;
    // A room earns ROOM_BASE_INCOME coins a second a level, times ROOM_INCOME_STEP per room index,
    // doubled every INCOME_DOUBLE_LEVELS levels.
    public const double ROOM_BASE_INCOME = 1;
    public const double ROOM_INCOME_STEP = 2.2;
    public const int INCOME_DOUBLE_LEVELS = 25;
    // Unlocking a room costs as much as ROOM_UNLOCK_LEVELS of its upgrades.
    public const int ROOM_UNLOCK_LEVELS = 10;

    static double RoomBaseCost(int roomIndex)
    {
        return ROOM_BASE_COST * System.Math.Pow(ROOM_COST_STEP, Mathf.Max(roomIndex, 0));
    }

    /// <summary>
    /// Cost of the upgrade from level currentUpgradeTime to the next.
    /// </summary>
    public static double EconomyUpgradeCostValue(int roomIndex, int currentUpgradeTime)
    {
        int level = Mathf.Max(currentUpgradeTime, 1);
        return RoomBaseCost(roomIndex) * System.Math.Pow(UPGRADE_COST_GROWTH, level - 1);
    }

    /// <summary>
    /// Cost of the upgrades from level fromUpgradeTime to level toUpgradeTime: the sum of the
    /// single-level costs (a geometric series); 0 when toUpgradeTime is not above fromUpgradeTime.
    /// </summary>
    public static double EconomyMutipleUpgradeCost(int roomIndex, int fromUpgradeTime, int toUpgradeTime)
    {
        int count = toUpgradeTime - fromUpgradeTime;
        if (count <= 0)
        {
            return 0;
        }
        double first = EconomyUpgradeCostValue(roomIndex, fromUpgradeTime);
        return first * (System.Math.Pow(UPGRADE_COST_GROWTH, count) - 1) / (UPGRADE_COST_GROWTH - 1);
    }

    /// <summary>
    /// Coins a second of a working room at its upgrade level.
    /// </summary>
    public static double EconomyIncomeValue(int roomIndex, int upgradeTime)
    {
        int level = Mathf.Max(upgradeTime, 1);
        double perLevel = ROOM_BASE_INCOME * System.Math.Pow(ROOM_INCOME_STEP, Mathf.Max(roomIndex, 0));
        return perLevel * level * System.Math.Pow(2, level / INCOME_DOUBLE_LEVELS);
    }

    /// <summary>
    /// Coins to unlock a room.
    /// </summary>
    public static double EconomyUnlockRoomCost(int roomIndex)
    {
        return EconomyMutipleUpgradeCost(roomIndex, 1, 1 + ROOM_UNLOCK_LEVELS);
    }
    #endregion

    #region Day event
    public const int EVENT_BASE_TIME = 120;
    public const int EVENT_TIME_PER_DAY = 60;
    public const float MONSTER_BASE_ATTACK = 2f;
    public const float MONSTER_ATTACK_GROWTH = 1.12f;
    public const float MONSTER_BASE_HP = 20f;
    public const float MONSTER_HP_GROWTH = 1.15f;
    // Each mine's monsters are MONSTER_MINE_STEP times stronger than the last mine's.
    public const float MONSTER_MINE_STEP = 5f;

    /// <summary>
    /// Seconds of waiting before the monster of that day comes.
    /// </summary>
    public static int DayEventTimeNextDay(int day)
    {
        return EVENT_BASE_TIME + EVENT_TIME_PER_DAY * (Mathf.Max(day, 1) - 1);
    }

    public static float DayEventMonsterAttack(int day, int mineIndex)
    {
        return MONSTER_BASE_ATTACK * Mathf.Pow(MONSTER_ATTACK_GROWTH, Mathf.Max(day, 1) - 1)
            * Mathf.Pow(MONSTER_MINE_STEP, Mathf.Max(mineIndex, 0));
    }

    public static float DayEventMonsterHp(int day, int mineIndex)
    {
        return MONSTER_BASE_HP * Mathf.Pow(MONSTER_HP_GROWTH, Mathf.Max(day, 1) - 1)
            * Mathf.Pow(MONSTER_MINE_STEP, Mathf.Max(mineIndex, 0));
    }
    #endregion

    #region Reset system
    // Releasing prisoners gives RESET_MEDAL_FACTOR medals times the square root of their number.
    public const float RESET_MEDAL_FACTOR = 2f;

    public static int ResetSystemTotalValueReset(int numberPrisoner)
    {
        return Mathf.FloorToInt(Mathf.Sqrt(Mathf.Max(numberPrisoner, 0)) * RESET_MEDAL_FACTOR);
    }
    #endregion

    #region Skills
    // Skill values are percents (100 = no change) except the offline time, in hours. Level 0 is the
    // skill not built yet.
    public const float SKILL_BASE_PERCENT = 100f;
    public const float PRODUCT_PERCENT_PER_LEVEL = 10f;
    public const float HAPPY_PERCENT_PER_LEVEL = 20f;
    public const float TAP_PERCENT_PER_LEVEL = 25f;
    public const float GUARDIAN_PERCENT_PER_LEVEL = 10f;
    public const float PRISONER_PERCENT_PER_LEVEL = 10f;
    public const float OFFLINE_BASE_HOURS = 2f;
    public const float OFFLINE_HOURS_PER_LEVEL = 1f;
    // Each level halves the upgrade cost (a power of two keeps the "divide by" text exact).
    public const float DISCOUNT_PER_LEVEL = 0.5f;
    // Skills cost medals: the base cost at level 1, SKILL_COST_GROWTH times the last for each level.
    public const double SKILL_COST_GROWTH = 1.6;
    public const double SKILL_COST_PRODUCT = 5;
    public const double SKILL_COST_OFFLINE_TIME = 8;
    public const double SKILL_COST_DISCOUNT = 20;
    public const double SKILL_COST_PRISONER = 10;
    public const double SKILL_COST_HAPPY = 6;
    public const double SKILL_COST_TAP = 4;
    public const double SKILL_COST_GUARDIAN = 6;

    static float Percent(float perLevel, int upgradeTime)
    {
        return SKILL_BASE_PERCENT + perLevel * Mathf.Max(upgradeTime, 0);
    }

    static double SkillCost(double baseCost, int upgradeTime)
    {
        return System.Math.Round(baseCost * System.Math.Pow(SKILL_COST_GROWTH, Mathf.Max(upgradeTime, 1) - 1));
    }

    public static float ValueSkillUpgradeProducOnline(int upgradeTime)
    {
        return Percent(PRODUCT_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSKillUpgradeProductOffline(int upgradeTime)
    {
        return Percent(PRODUCT_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSkillOfflineTime(int upgradeTime)
    {
        return OFFLINE_BASE_HOURS + OFFLINE_HOURS_PER_LEVEL * Mathf.Max(upgradeTime, 0);
    }

    public static float ValueSkillDiscountUpgradeCost(int upgradeTime)
    {
        return SKILL_BASE_PERCENT * Mathf.Pow(DISCOUNT_PER_LEVEL, Mathf.Max(upgradeTime, 0));
    }

    public static float ValueSKillIncPrisonValue(int upgradeTime)
    {
        return Percent(PRISONER_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSkillHappyTimeCoinValue(int upgradeTime)
    {
        return Percent(HAPPY_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSkillTapDamage(int upgradeTime)
    {
        return Percent(TAP_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSKillDamageManager(int upgradeTime)
    {
        return Percent(GUARDIAN_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static float ValueSkillHpManager(int upgradeTime)
    {
        return Percent(GUARDIAN_PERCENT_PER_LEVEL, upgradeTime);
    }

    public static double CostSkillUpgradeProductOnline(int upgradeTime)
    {
        return SkillCost(SKILL_COST_PRODUCT, upgradeTime);
    }

    public static double CostSkillUpgradeProfuctOffline(int upgradeTime)
    {
        return SkillCost(SKILL_COST_PRODUCT, upgradeTime);
    }

    public static double CostSkillOfflineTime(int upgradeTime)
    {
        return SkillCost(SKILL_COST_OFFLINE_TIME, upgradeTime);
    }

    public static double CostSkillDiscountUpgradeCost(int upgradeTime)
    {
        return SkillCost(SKILL_COST_DISCOUNT, upgradeTime);
    }

    public static double CostSkillIncPrisonValue(int upgradeTime)
    {
        return SkillCost(SKILL_COST_PRISONER, upgradeTime);
    }

    public static double CostSkillHappyTimeCoinValue(int upgradeTime)
    {
        return SkillCost(SKILL_COST_HAPPY, upgradeTime);
    }

    public static double CostSkillTapDamage(int upgradeTime)
    {
        return SkillCost(SKILL_COST_TAP, upgradeTime);
    }

    public static double CostSkillDamageManager(int upgradeTime)
    {
        return SkillCost(SKILL_COST_GUARDIAN, upgradeTime);
    }

    public static double CostSkillHpManager(int upgradeTime)
    {
        return SkillCost(SKILL_COST_GUARDIAN, upgradeTime);
    }
    #endregion

    #region Prisoners
    // An unhappy room's prisoner asks with a gift instead of food this often.
    public const float GIFT_REQUEST_CHANCE = 0.3f;

    public static bool CanRequestGift()
    {
        return Random.value < GIFT_REQUEST_CHANCE;
    }
    #endregion
}
