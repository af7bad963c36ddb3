/*
 * Debug controls for play testing. Key 2 toggles between normal speed and speepUpTime, key 1
 * toggles pause, and A, S, D and F each send one tap to the active monster event. Once a second
 * every RoomController gets seven clicks, and textTime shows the elapsed scaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDesignTools : MonoBehaviour
{

    public Text textTime;
    void Awake()
    {
        speedTap = 1.0f / timeTap;
        // Destroy takes effect at the end of the current frame, so the object removes itself as
        // soon as it wakes.
        Destroy(this.gameObject);
    }
    float totalTime;
    bool isSpeedUp = false; //Moi chay nhanh 20 lan 
    bool isPause = false;

    public float speepUpTime = 20;
    public int timeTap = 5;
    float speedTap = 0;
    float timer = 0;
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // The speed and pause flags are independent but share Time.timeScale, so the last key
            // pressed wins: pressing 2 while paused sets speepUpTime and leaves isPause true.
            Time.timeScale = isSpeedUp ? 1 : speepUpTime;
            isSpeedUp = isSpeedUp ? false : true;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Time.timeScale = isPause ? 1 : 0;
            isPause = isPause ? false : true;
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (GameManager.instance.MonsterEvent != null)
                GameManager.instance.MonsterEvent.OnRoomTap(1);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (GameManager.instance.MonsterEvent != null)
                GameManager.instance.MonsterEvent.OnRoomTap(1);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            if (GameManager.instance.MonsterEvent != null)
                GameManager.instance.MonsterEvent.OnRoomTap(1);
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (GameManager.instance.MonsterEvent != null)
                GameManager.instance.MonsterEvent.OnRoomTap(1);
        }
        timer += Time.deltaTime;
        if (timer > 1)
        {
            timer = 0;
            RoomController[] rooms = FindObjectsOfType<RoomController>();
            foreach (RoomController room in rooms)
            {
                room.RoomClick();
                room.RoomClick();
                room.RoomClick();
                room.RoomClick();
                room.RoomClick();
                room.RoomClick();
                room.RoomClick();
            }
        }
        totalTime += Time.deltaTime;
        // 3725.4 seconds prints 01:02:05. Seconds use "00" on a float, which rounds, so a
        // remainder of 59.6 prints 60.
        textTime.text = Mathf.FloorToInt((totalTime / 60 / 60)).ToString("00") + ":" + (Mathf.FloorToInt((totalTime / 60)) % 60).ToString("00") + ":" + (totalTime - (Mathf.FloorToInt((totalTime / 60)) * 60)).ToString("00");
    }
}
