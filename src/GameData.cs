/*
 * Keeps the player's guardian list as a lazily created singleton stored as one JSON string in the
 * prefs. GetInstance loads the list on first use. AddaManager and RemoveaManager change it and
 * then rewrite the whole JSON, so each change is saved at once.
 */
using UnityEngine;

public class GameData
{
    const string MANAGER_KEY = "list_manager";

    static GameData instance;

    public ListManagerData listManagerData;

    public static GameData GetInstance()
    {
        if (instance == null)
        {
            instance = new GameData();
            instance.LoadManager();
        }
        return instance;
    }

    /// <summary>
    /// An empty saved string, JSON that fails to produce an object, or JSON without the list all
    /// end in an empty list, so callers never get null.
    /// </summary>
    void LoadManager()
    {
        string json = Constant.GetStringPref(MANAGER_KEY, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            listManagerData = JsonUtility.FromJson<ListManagerData>(json);
        }
        if (listManagerData == null)
        {
            listManagerData = new ListManagerData();
        }
        if (listManagerData.listManager == null)
        {
            listManagerData.listManager = new System.Collections.Generic.List<ManagerData>();
        }
    }

    public void AddaManager(ManagerData aManager)
    {
        listManagerData.listManager.Add(aManager);
        SaveManager();
    }

    public void RemoveaManager(ManagerData aManager)
    {
        listManagerData.listManager.Remove(aManager);
        SaveManager();
    }

    public void SaveManager()
    {
        Constant.SetStringPref(MANAGER_KEY, JsonUtility.ToJson(listManagerData));
    }
}
