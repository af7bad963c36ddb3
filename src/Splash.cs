using UnityEngine;

public class Splash : MonoBehaviour
{
    public static int session;
    private static bool counted;

    /// <summary>
    /// Counts this launch once per process (GameManager.Awake calls it on every scene load).
    /// </summary>
    public static void CountLaunch()
    {
        if (counted)
        {
            return;
        }
        counted = true;
        session = Constant.GetIntPref("session", 0) + 1;
        Constant.SetIntPref("session", session);
    }
}
