/*
 * Bottom tab bar button: the static current holds the selected tab, a tap on another tab swaps the
 * select animation and asks GameManager to change scene, and every tap then runs the selected
 * tab's action.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomButton : MonoBehaviour {

    public enum TAB
    {
      MANAGER,
      CHEST,
      MINE,
      RESET,
      MAP
    }

    public static BottomButton current;
    public TAB buttonType;
    public Animator anim;
    public Image iconTab;

    /// <summary>
    /// Tabs other than MINE start locked until the manager tutorial flag is saved or OnEnableImg is
    /// called.
    /// </summary>
    private bool canClick = true;
    // Use this for initialization
    void Start () {
        // The MINE tab is the default selection.
        if (buttonType == TAB.MINE)
        {
            current = this;
            current.anim.Play("select",0,0.3f);
            canClick = true;
        }
        else
        {
            anim.Play("normal", 0, 1);
            bool _isStarted = Constant.GetBoolPref("manager_tut",false);
            if (!_isStarted)
            {
                canClick = false;
                iconTab.enabled = false;
            }
        }
    }

   public void OnEnableImg()
   {
        canClick = true;
        iconTab.enabled = true;
   }

    public void OnClick()
    {
        if (!canClick) return;
        if (current != this)
        {
            current.anim.Play("normal");
            current = this;
            current.anim.Play("select");
            GameManager.instance.OnChangeScene(buttonType);
            SoundManager.PlaySound("click");
        }
        
        // Runs even when the tab was already selected, so tapping MINE again repeats its action.
        current.OnButtonClick();
    }

    public void OnButtonClick()
    {
        switch (buttonType)
        {
            case TAB.CHEST:
                break;

            case TAB.MANAGER:
                break;

            case TAB.MAP:
                break;

            case TAB.MINE:
                OnMineClick();
                break;

            case TAB.RESET:
                break;
        }
    }

    /// <summary>
    /// During a monster event, moves the event's mine to the event's room.
    /// </summary>
    void OnMineClick()
    {
        if (GameManager.instance.MonsterEvent != null)
        {
            int roomId = GameManager.instance.MonsterEvent.roomID;
            GameManager.instance.listMine[GameManager.instance.MonsterEvent.mineID].MoveToRoomIndex(roomId);
        }

    }
}
