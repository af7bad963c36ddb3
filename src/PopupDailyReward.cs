/*
 * Daily reward popup that allows one claim per calendar day by Constant.GetTimeNow. A claim pays
 * the current day's DayItem value in cash and saves the date and the next day in prefs.
 */
using UnityEngine;

public class PopupDailyReward : MonoBehaviour
{
    // The days are the DayItems in list order; each claim moves to the next day, once a
    // calendar day, and after the last one the streak starts again at day 1.
    public DayItem[] listDay;
    public GameObject btClaim;

    int currentDay;

    public static bool CanClaim()
    {
        string today = Constant.GetTimeNow().ToString("yyyy-MM-dd");
        return Constant.GetStringPref("daily_reward_date", string.Empty) != today;
    }

    public void AutoActive()
    {
        if (CanClaim())
        {
            Active();
        }
    }

    public void Active()
    {
        currentDay = Constant.GetIntPref("daily_reward_day", 1);
        // A saved day outside 1..listDay.Length, such as one left over after the list shrinks,
        // restarts at day 1.
        if (currentDay < 1 || currentDay > listDay.Length)
        {
            currentDay = 1;
        }
        for (int i = 0; i < listDay.Length; i++)
        {
            listDay[i].Init(i + 1, currentDay);
        }
        btClaim.SetActive(CanClaim());
        gameObject.SetActive(true);
        GameManager.instance.SetPopup(gameObject);
    }

    public void OnClaim()
    {
        if (!CanClaim() || listDay.Length == 0)
        {
            return;
        }
        // Uses the day that Active set, so Active must run before a claim.
        int value = listDay[currentDay - 1].value;
        VangManager.GetInstance().TotalTien += value;
        Constant.SetStringPref("daily_reward_date", Constant.GetTimeNow().ToString("yyyy-MM-dd"));
        // With 7 days, claiming day 3 saves 4, and claiming day 7 saves 7 % 7 + 1 = 1.
        Constant.SetIntPref("daily_reward_day", currentDay % listDay.Length + 1);
        GameManager.instance.ShowMessage("Daily reward: +" + value + " cash");
        SoundManager.PlaySound("upgrade");
        Deactive();
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }
}
