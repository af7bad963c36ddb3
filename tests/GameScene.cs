using UnityEngine;
using UnityEngine.SceneManagement;

// Loads the example's SampleScene on a fresh prefs file, as the start does.
public static class GameScene
{
    public static void Load(bool freshPrefs = true)
    {
        if (freshPrefs)
        {
            TestPrefs.Fresh();
        }
        UnityHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("SampleScene");
        UnityHost.Frame();
    }

    public static string Text(string path)
    {
        return UnityHost.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
