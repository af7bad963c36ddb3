/*
 * Points PlayerPrefs at a new, uniquely named temp JSON file and reloads it; tests run one at a
 * time because they share this process-wide setting.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Gives each test an empty prefs file and the invariant culture.
public static class TestPrefs
{
    public static string Fresh()
    {
        // Both culture settings are set so that date strings such as offline_time are written and
        // parsed the same way.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string file = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        PlayerPrefs.Reload();
        return file;
    }
}
