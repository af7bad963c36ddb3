/*
 * Builds the current mine's cells and scrolls the mine so a chosen room is in view. Start finds
 * this mine's position in GameManager.instance.listMine and disables itself if that is not the
 * current mine. Otherwise it spawns Constant.MAX_ROOM pooled rooms, gives each a global room index
 * and scrolls to the last working one.
 */
using System.Collections.Generic;
using UnityEngine;

public class MineController : MonoBehaviour
{
    public int mineIndex;
    public float roomHeight = 3f;
    // The room in view and this many cells above and below it are shown.
    public int showRange = 2;

    [System.NonSerialized]
    public List<RoomController> listRoom = new List<RoomController>();

    void Start()
    {
        int position = 0;
        foreach (MineController mine in GameManager.instance.listMine)
        {
            // If this mine is missing from the list, mineIndex keeps its serialized value.
            if (mine == this)
            {
                mineIndex = position;
                break;
            }
            position++;
        }

        // Only the current mine builds its cells (barrier prefs are keyed by the current mine).
        if (mineIndex != GameManager.CurrentMineIndex)
        {
            gameObject.SetActive(false);
            return;
        }

        // The mine's first room is used when no room reports working.
        int lastWorking = Constant.START_ROOM[mineIndex];
        for (int i = 0; i < Constant.MAX_ROOM; i++)
        {
            Transform t = MyPool.SpawnObj("GamePool", "Room", transform);
            t.name = "Room" + i;
            t.localPosition = new Vector3(0, -i * roomHeight, 0);
            listRoom.Add(t.GetComponent<RoomController>());
        }
        for (int i = 0; i < listRoom.Count; i++)
        {
            // A room's global index is START_ROOM of this mine plus its position in the list.
            listRoom[i].Init(this, Constant.START_ROOM[mineIndex] + i);
            if (listRoom[i].IsWorking())
            {
                lastWorking = listRoom[i].index;
            }
        }
        MoveToRoomIndex(lastWorking);
    }

    public void MoveToRoomIndex(int roomIndex)
    {
        if (listRoom.Count == 0)
        {
            return;
        }
        // For example, with START_ROOM 20, room 23 gives cell 3; the mine rises 3 × roomHeight and
        // cells 1 to 5 are shown.
        int cell = Mathf.Clamp(roomIndex - Constant.START_ROOM[mineIndex], 0, listRoom.Count - 1);
        transform.localPosition = new Vector3(transform.localPosition.x, cell * roomHeight, transform.localPosition.z);
        for (int i = 0; i < listRoom.Count; i++)
        {
            listRoom[i].IsShow = Mathf.Abs(i - cell) <= showRange;
        }
    }
}
