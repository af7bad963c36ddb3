/*
 * Shows this arrow only while the unlock button shows imgButton; once clr is no longer locked, it
 * hides itself and tells the tutorial view the unlock step has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowCheck2 : MonoBehaviour {
    public Sprite imgButton;
    public Image btUnlock;
    public Image thisImage;
    public RoomController clr;
    
    // Use this for initialization
    void Start () {
        bool tut = Constant.GetBoolPref("reset_tut", false);
        if (tut)
        {
            gameObject.SetActive(true);
        }
    }
    
    // Update is called once per frame
    void Update () {
        thisImage.enabled = btUnlock.sprite == imgButton;
        if (!clr.IsLock())
        {
            gameObject.SetActive(false);
            GameManager.instance.tutorialView.SetEndUnlockTut();
        }
    }
}
