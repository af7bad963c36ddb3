using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads the example's SampleScene as a fresh start of the program: static events and
// singletons are cleared as a new process would have them.
public static class GameScene
{
    public static void Load(bool freshPrefs = true)
    {
        if (freshPrefs)
        {
            TestPrefs.Fresh();
        }
        UnityHost.Reset();
        ClearStatics(typeof(GameManager).Assembly.GetTypes());
        ClearStatics(new[] { typeof(IronSourceEvents) });
        Scenes.Register();
        SceneManager.LoadScene("SampleScene");
        UnityHost.Frame();
    }

    static void ClearStatics(Type[] types)
    {
        foreach (Type type in types)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                bool own = field.FieldType.Assembly == typeof(GameManager).Assembly && field.FieldType.IsClass;
                if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition
                    && (typeof(Delegate).IsAssignableFrom(field.FieldType) || own))
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    // A press on a button the scene shows, as the example's click does it.
    public static void Click(string path, int n = 1)
    {
        Xunit.Assert.True(UnityHost.Press(path, n), "No button " + path);
        UnityHost.Frame();
    }

    public static string Text(string path)
    {
        return UnityHost.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
