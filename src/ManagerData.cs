using System;
using UnityEngine;

[Serializable]
public class ManagerData
{
    public enum TYPE
    {
        COMMON,
        RARE,
        EPIC
    }

    // What a guardian's skill can raise in its cell.
    public enum AbilityType
    {
        NONE,
        INCOME,
        HAPPY,
        DAMAGE,
        HEALTH
    }

    private static string[] NAMES = { "Bruno", "Frank", "Hank", "Marco", "Otis", "Rocco", "Dexter", "Boris", "Ivan", "Logan", "Victor", "Duke" };
    private static string[] ABILITY_DES = {
        "",
        "Increase cell revenue by {0}%",
        "Increase prisoners' happiness by {0}%",
        "Increase guardian's damage by {0}%",
        "Increase guardian's HP by {0}%"
    };

    public string name;
    public TYPE type;
    public int level;
    public float exp;
    public int manage;
    public int roomIndex;
    public int lastRoomIndex;
    public int eyes;
    public int nose;
    public int controlBase;
    public int healthBase;
    public AbilityType abilityType;
    public AbilityType abilityType1;
    public int abilityRate;
    public int abilityRate1;

    public ManagerData()
    {
        level = 1;
        roomIndex = -1;
        lastRoomIndex = -1;
    }

    public ManagerData(TYPE pType) : this(pType, CardSetting.GenerateData(pType))
    {
    }

    public ManagerData(TYPE pType, int stars) : this(pType, CardSetting.GenerateData(pType, stars))
    {
    }

    public ManagerData(TYPE pType, CardSetting setting) : this()
    {
        type = pType;
        manage = setting.star;
        controlBase = setting.controlBase;
        healthBase = setting.healthBase;
        name = NAMES[UnityEngine.Random.Range(0, NAMES.Length)];
        eyes = UnityEngine.Random.Range(0, Constant.COMMON_EYES.Length);
        nose = UnityEngine.Random.Range(0, Constant.COMMON_NOSE.Length);
        // COMMON has no skill, RARE one, EPIC two; a skill's rate is 5% a star.
        if (type != TYPE.COMMON)
        {
            abilityType = RandomAbility(AbilityType.NONE);
            abilityRate = manage * 5;
        }
        if (type == TYPE.EPIC)
        {
            abilityType1 = RandomAbility(abilityType);
            abilityRate1 = manage * 5;
        }
    }

    // The shop's named guardians are EPIC; Captain Z (the start pack) has 4 stars,
    // the others 5; "girl1"-"girl3" go by the names their avatars are drawn under.
    public ManagerData(string pName) : this(TYPE.EPIC, CardSetting.GenerateData(TYPE.EPIC, pName.Contains("Captain") ? 4 : 5))
    {
        name = pName;
        if (pName == "girl1")
        {
            name = "Jennifer";
        }
        else if (pName == "girl2")
        {
            name = "Scarlett";
        }
        else if (pName == "girl3")
        {
            name = "Valentine";
        }
    }

    AbilityType RandomAbility(AbilityType except)
    {
        AbilityType result = except;
        while (result == except)
        {
            result = (AbilityType)UnityEngine.Random.Range(1, Enum.GetValues(typeof(AbilityType)).Length);
        }
        return result;
    }

    // CardSetting's tables have one column per card grade: COMMON 1-2 stars, RARE 2-4, EPIC 4-5.
    int GetGrade()
    {
        if (type == TYPE.COMMON)
        {
            return Mathf.Clamp(manage - 1, 0, 1);
        }
        if (type == TYPE.RARE)
        {
            return Mathf.Clamp(manage, 2, 4);
        }
        return Mathf.Clamp(manage + 1, 5, 6);
    }

    public int GetMaxLevel()
    {
        return CardSetting.maxLevel[GetGrade()];
    }

    // EXP_GAIN has one factor per ten levels: each level takes 100 exp times its factor.
    public float GetExpNextLevel()
    {
        int tier = Mathf.Min(level / 10, CardSetting.EXP_GAIN.Length - 1);
        return 100f * CardSetting.EXP_GAIN[tier];
    }

    // maxValue and maxControl are the percent bonus reached at the max level, growing evenly from level 1.
    float LevelBonus(int maxPercent)
    {
        int maxLv = GetMaxLevel();
        float progress = maxLv > 1 ? (float)(Mathf.Min(level, maxLv) - 1) / (maxLv - 1) : 1f;
        return 1f + maxPercent / 100f * progress;
    }

    public int GetHealth()
    {
        return Mathf.RoundToInt(healthBase * LevelBonus(CardSetting.maxValue[GetGrade()]));
    }

    public int GetControl()
    {
        return Mathf.RoundToInt(controlBase * LevelBonus(CardSetting.maxControl[GetGrade()]));
    }

    public string GetAbilityDes(AbilityType pType, int rate)
    {
        if (pType == AbilityType.NONE)
        {
            return string.Empty;
        }
        return string.Format(ABILITY_DES[(int)pType], rate);
    }

    // A skill works while the guardian is assigned: 1 plus the rates of its skills of that type,
    // e.g. 1.15 for "Increase cell revenue by 15%".
    public float GetAbilityValue(AbilityType pType)
    {
        float value = 1f;
        if (abilityType == pType)
        {
            value += abilityRate / 100f;
        }
        if (abilityType1 == pType)
        {
            value += abilityRate1 / 100f;
        }
        return value;
    }

    // The hair shows the rank, one style a star (common models have fewer styles).
    public int GetHair()
    {
        if (type == TYPE.COMMON)
        {
            return Mathf.Clamp(manage - 1, 0, Constant.COMMON_HAIR.Length - 1);
        }
        return Mathf.Clamp(manage - 1, 0, 4);
    }

    public int CurrentMine()
    {
        if (roomIndex < 0)
        {
            return -1;
        }
        for (int i = Constant.START_ROOM.Length - 1; i >= 0; i--)
        {
            if (roomIndex >= Constant.START_ROOM[i])
            {
                return i;
            }
        }
        return -1;
    }
}
