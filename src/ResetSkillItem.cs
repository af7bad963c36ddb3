/*
 * Maps a skill index to its house name for display.
 */
using UnityEngine;

public class ResetSkillItem : MonoBehaviour
{
    // One house a skill, in the order of Constant.SKILL_TYPE.
    static string[] HOUSE_NAMES = {
        "Bank",
        "Night Market",
        "Clock Tower",
        "Workshop",
        "Courthouse",
        "Canteen",
        "Armory",
        "Barracks",
        "Infirmary"
    };

    public static string GetSkillName(int skillIndex)
    {
        if (skillIndex < 0 || skillIndex >= HOUSE_NAMES.Length)
        {
            // Outside the table, the enum's name is shown, or its number if the enum defines none.
            return ((Constant.SKILL_TYPE)skillIndex).ToString();
        }
        return HOUSE_NAMES[skillIndex];
    }
}
