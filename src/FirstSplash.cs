using UnityEngine;

public class FirstSplash : MonoBehaviour
{
    // Version 4: saved state stays in plain PlayerPrefs, so the prefs file holds readable keys and values.
    public static int version = 4;
}
