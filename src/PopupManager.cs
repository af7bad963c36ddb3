/*
 * Guardian list popup opened for one cell. It keeps that cell's index in GameManager.roomIDAssign
 * until OnBack resets it to -1, and it shows one pooled ButtonManager per saved guardian plus a
 * used/maximum slot count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
    public Transform grid;
    public Text textSlot;

    List<ButtonManager> listButton = new List<ButtonManager>();

    public static int GetMaxManagerSlot()
    {
        // Base slots plus the slots saved as free, bought and bonus; for example, prefs of 1, 0
        // and 2 add three slots.
        return Constant.MAX_MANAGER
            + Constant.GetIntPref("free_slot", 0)
            + Constant.GetIntPref("buy_slot", 0)
            + Constant.GetIntPref("bonus_slot", 0);
    }

    public void Active(int roomID)
    {
        GameManager.instance.roomIDAssign = roomID;
        gameObject.SetActive(true);
        UpdateInfo();
        SoundManager.PlaySound("popup");
        GameManager.instance.SetPopup(gameObject);
    }

    public void UpdateInfo()
    {
        // Old buttons go back to the "UI" pool before the list is rebuilt, so repeated refreshes
        // reuse them instead of piling up under the grid.
        for (int i = 0; i < listButton.Count; i++)
        {
            MyPool.DespawnObj("UI", listButton[i].transform);
        }
        listButton.Clear();

        List<ManagerData> list = GameData.GetInstance().listManagerData.listManager;
        for (int i = 0; i < list.Count; i++)
        {
            Transform t = MyPool.SpawnObj("UI", "ButtonManager", grid);
            // Take gives the prefab's local pose; this puts the button at the grid origin at unit
            // scale instead.
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            ButtonManager bt = t.GetComponent<ButtonManager>();
            bt.Init(list[i]);
            listButton.Add(bt);
        }
        ResetSlot();
    }

    public void ResetSlot()
    {
        textSlot.text = "Slot: " + GameData.GetInstance().listManagerData.listManager.Count + "/" + GetMaxManagerSlot();
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.roomIDAssign = -1;
        GameManager.instance.RemovePopup(gameObject);
    }
}
