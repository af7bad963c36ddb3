using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Design rules on top of DALVEREX_BaseGameData and DALVEREX_FormulaSystem: guardian stats,
/// barriers, mine prices, candidates, ad limits and the forced-ads config.
/// </summary>
public static class DALVEREX_BaseGameDataMethodExtension
{
    #region Guardian
    // Control rolls CONTROL_PER_STAR per star (plus up to one star more), EPIC and RARE cards get
    // TYPE_CONTROL_BONUS per rank above COMMON.
    public const int CONTROL_PER_STAR = 5;
    public const int TYPE_CONTROL_BONUS = 2;
    // Hp is HP_PER_CONTROL per control point plus up to HP_RANDOM_PER_STAR per star.
    public const int HP_PER_CONTROL = 5;
    public const int HP_RANDOM_PER_STAR = 10;

    public static int RandomGuardianControlValue(int star, ManagerData.TYPE type)
    {
        int min = CONTROL_PER_STAR * Mathf.Max(star, 1) + TYPE_CONTROL_BONUS * (int)type;
        return Random.Range(min, min + CONTROL_PER_STAR);
    }

    public static int RandomGuardianHpValue(int star, ManagerData.TYPE type, int control)
    {
        return control * HP_PER_CONTROL + Random.Range(0, HP_RANDOM_PER_STAR * Mathf.Max(star, 1) + 1);
    }

    // The candidate's rank and stars rise with the best day reached.
    // EPIC chance: EPIC_BASE_CHANCE + EPIC_CHANCE_PER_DAY a day, at most EPIC_MAX_CHANCE (per mille);
    // RARE likewise; else COMMON. One star more than the rank's lowest with STAR_UP_CHANCE_PER_DAY
    // a day (per cent), at most STAR_UP_MAX_CHANCE, once more for RARE with half that chance.
    public const int EPIC_BASE_CHANCE = 20;
    public const int EPIC_CHANCE_PER_DAY = 5;
    public const int EPIC_MAX_CHANCE = 200;
    public const int RARE_BASE_CHANCE = 250;
    public const int RARE_CHANCE_PER_DAY = 15;
    public const int RARE_MAX_CHANCE = 600;
    public const int STAR_UP_CHANCE_PER_DAY = 3;
    public const int STAR_UP_MAX_CHANCE = 60;

    public static KeyValuePair<ManagerData.TYPE, int> GuardianApplyRandomGuardian(int maxDay)
    {
        int day = Mathf.Max(maxDay, 1);
        int epicChance = Mathf.Min(EPIC_BASE_CHANCE + EPIC_CHANCE_PER_DAY * day, EPIC_MAX_CHANCE);
        int rareChance = Mathf.Min(RARE_BASE_CHANCE + RARE_CHANCE_PER_DAY * day, RARE_MAX_CHANCE);
        int starUpChance = Mathf.Min(STAR_UP_CHANCE_PER_DAY * day, STAR_UP_MAX_CHANCE);

        int roll = Random.Range(0, 1000);
        ManagerData.TYPE type;
        int star;
        int maxStar;
        if (roll < epicChance)
        {
            type = ManagerData.TYPE.EPIC;
            star = 4;
            maxStar = 5;
        }
        else if (roll < epicChance + rareChance)
        {
            type = ManagerData.TYPE.RARE;
            star = 2;
            maxStar = 4;
        }
        else
        {
            type = ManagerData.TYPE.COMMON;
            star = 1;
            maxStar = 2;
        }
        if (Random.Range(0, 100) < starUpChance)
        {
            star++;
            if (Random.Range(0, 100) < starUpChance / 2)
            {
                star++;
            }
        }
        return new KeyValuePair<ManagerData.TYPE, int>(type, Mathf.Min(star, maxStar));
    }
    #endregion

    #region Barrier and mines
    // A barrier's wait: BARRIER_BASE_TIME plus BARRIER_TIME_PER_ROOM per room index (seconds).
    public const int BARRIER_BASE_TIME = 300;
    public const int BARRIER_TIME_PER_ROOM = 300;
    // A barrier costs as much as BARRIER_COST_LEVELS upgrades of the room behind it.
    public const int BARRIER_COST_LEVELS = 20;
    // A mine costs MINE_COST_FACTOR times the first upgrade of its first room.
    public const double MINE_COST_FACTOR = 10;

    public static int GeneratorUnlockTime(int roomIndex)
    {
        return BARRIER_BASE_TIME + BARRIER_TIME_PER_ROOM * Mathf.Max(roomIndex, 0);
    }

    public static double GeneratorUnlockBarrierCost(int roomIndex)
    {
        return DALVEREX_FormulaSystem.EconomyMutipleUpgradeCost(roomIndex, 1, 1 + BARRIER_COST_LEVELS);
    }

    /// <summary>
    /// Price of the mine after previousMine (MineItem asks (mineID - 1).GetMineCost()).
    /// </summary>
    public static double GetMineCost(this int previousMine)
    {
        int mine = Mathf.Clamp(previousMine + 1, 0, Constant.START_ROOM.Length - 1);
        return MINE_COST_FACTOR * DALVEREX_FormulaSystem.EconomyUpgradeCostValue(Constant.START_ROOM[mine], 1);
    }
    #endregion

    #region Ads and events
    public const int NOEL_SOCKS_COST = 50;

    /// <summary>
    /// Ads that can be watched at that place before the wait of GetTimeReset.
    /// </summary>
    public static int GetLimitedAdsUse(this DALVEREX_BaseGameData.TypeADSPosition position)
    {
        switch (position)
        {
            case DALVEREX_BaseGameData.TypeADSPosition.RECRUIT_SYSTEM:
                return 3;
            case DALVEREX_BaseGameData.TypeADSPosition.TRY_DOG:
                return 3;
            case DALVEREX_BaseGameData.TypeADSPosition.UNLOCK_BARRIER:
                return 4;
        }
        return 1;
    }

    /// <summary>
    /// Seconds until the ad count of that place starts again.
    /// </summary>
    public static int GetTimeReset(this DALVEREX_BaseGameData.TypeADSPosition position)
    {
        switch (position)
        {
            case DALVEREX_BaseGameData.TypeADSPosition.RECRUIT_SYSTEM:
                return 3 * 3600;
            case DALVEREX_BaseGameData.TypeADSPosition.TRY_DOG:
                return 6 * 3600;
            case DALVEREX_BaseGameData.TypeADSPosition.UNLOCK_BARRIER:
                return 4 * 3600;
        }
        return 3600;
    }

    /// <summary>
    /// Socks that buy the Santa pack for free.
    /// </summary>
    public static int GetCostNoelEvent()
    {
        return NOEL_SOCKS_COST;
    }

    /// <summary>
    /// Interstitials are forced after the offline popup, a won fight, the chicken and
    /// every mission claim, once the guardian tutorial is done: one a session, at the 4th chance
    /// after 5 minutes of play; none after a purchase, nor in a session after a rewarded video.
    /// </summary>
    public static DALVEREX_ForceAdsConfig GetConfigForceAds()
    {
        DALVEREX_ForceAdsConfig config = new DALVEREX_ForceAdsConfig();
        config.isIAP = -1;
        config.limitedTimeForceAds = 300;
        config.limitedAdsForce = 3;
        config.isForceAdsFrequecy = 1;
        config.isAds = 0;
        config.isForceAdsSubMission = 1;
        config.isForceMission = 1;
        config.isForceOfflineMode = 1;
        config.isForceFightMonster = 1;
        config.isForceBird = 1;
        return config;
    }
    #endregion
}
