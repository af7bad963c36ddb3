/*
 * Guides the first room's upgrade tutorial by toggling pointer hands on the upgrade button. After
 * a two second delay, it shows its own hand while the button has imgSpr. Once the room reaches 10
 * upgrades with the weapon upgrade type selected, it shows the tutorial view's hand1 instead. At
 * 100 upgrades it opens the unlock tutorial for the next room and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowCheck1 : MonoBehaviour {
    public Sprite imgSpr;
    public Image btUpgrade;
    public GameObject hand;
    public RoomUI controller;

    int tutIndex;
    bool canShow;

    // Use this for initialization
    void Start () {
        tutIndex = Constant.GetIntPref("tutorial_index", 0);
        // The hint is shown only for the first room and tutorial indexes 0 and 1; the hand stays
        // off at index 0.
        if (tutIndex > 1 || controller.Controller.index > 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            if(tutIndex < 1)
                hand.SetActive(false);
        }
        Invoke("EnableShow", 2f);
    }

    void EnableShow()
    {
        canShow = true;
    }

    // Update is called once per frame
    void Update () {
        if (canShow)
        {
            if(controller.Controller.GetUpgradeTime() >= 10 && GameManager.instance.UpgradeType == UpgradeType.Weapon)
            {
                hand.gameObject.SetActive(false);
                GameManager.instance.tutorialView.hand1.SetActive(true);
            }
            else
            {
                hand.gameObject.SetActive(btUpgrade.sprite == imgSpr);
                GameManager.instance.tutorialView.hand1.SetActive(false);
            }
        }

        if (GameManager.instance.tutorialView.tutIndex > 1)
        {
            gameObject.SetActive(false);
        }
        else if (controller.Controller.GetUpgradeTime() >= 100)
        {
            ActiveCell2();
            gameObject.SetActive(false);
            GameManager.instance.tutorialView.ActiveMissionUnlockRoom3();
        }
    }

    void ActiveCell2()
    {
        // listRoom[1] is the second room of the first mine; nothing happens if it is already
        // unlocked.
        if (GameManager.instance.listMine[0].listRoom[1].State == RoomController.ROOM_STATE.LOCK)
        {
            GameManager.instance.listMine[0].listRoom[1].roomUI.btUnlock.gameObject.SetActive(true);
            GameManager.instance.tutorialView.StartTutorialUnlock();
        }
    }
}
