/*
 * Asks the player to rate the game and records the answer in prefs and Firebase events. Choosing
 * five stars opens the store page and sets the "IsRate" flag at once. The "not good" answer is
 * counted, and only the third one sets that flag. Closing with back logs "later" and changes no
 * prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PopupRate : MonoBehaviour
{
    /// <summary>
    /// The running count of "not good" answers. Active reloads it from prefs, so it survives
    /// restarts.
    /// </summary>
    private int rateCount;

    /// <summary>
    /// Reads the persisted flag that FiveStars sets, or that the third NotGood sets.
    /// </summary>
    public static bool IsRate()
    {
        return Constant.GetBoolPref("IsRate", false);
    }

    public void Active()
    {
        rateCount = Constant.GetIntPref("rateCount", 0);
        gameObject.SetActive(true);
        GameManager.instance.SetPopup(gameObject);
        Parameter[] parameters = {
            new Parameter("screen", "mine"),
            new Parameter("ui", "rate"),
            new Parameter("first_seasion", Splash.session < 2 ? 1 : 0)
           };
        Constant.LogFirebaseEvent("seasion_action", parameters);
    }

    public void NotGood()
    {
        GameManager.instance.ShowMessage("Thankyou for your review!");
        rateCount++;
        Constant.SetIntPref("rateCount", rateCount);
        // For example, with two earlier declines the count becomes 3 here, so 3 >= 3 marks the
        // prompt as answered.
        if (rateCount >= 3)
        {
            Constant.SetBoolPref("IsRate", true);
        }
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
        Parameter[] parameters = {
            new Parameter("button_click", "1_4stars"),
           };
        Constant.LogFirebaseEvent("rate", parameters);
    }

    public void FiveStars()
    {
        Application.OpenURL("market://details?id=com.idle.miner.inc.tycoon.prison.clicker.lantenia");
        Constant.SetBoolPref("IsRate", true);
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
        Parameter[] parameters = {
            new Parameter("button_click", "5stars"),
           };
        Constant.LogFirebaseEvent("rate", parameters);
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
        Parameter[] parameters = {
            new Parameter("button_click", "later"),
           };
        Constant.LogFirebaseEvent("rate", parameters);
    }
}
