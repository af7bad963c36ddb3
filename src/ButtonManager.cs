/*
 * Card for one manager: Init fills name, level, stars, rarity frame, experience bar and, when
 * assigned, the mine and room it works in; a tap opens the detail popup unless the card was built
 * with pCanClick false.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ButtonManager : MonoBehaviour
{
    public Text textName;
    public Text textLevel;
    public GameObject status;// nguoi da duoc assign chua
    public Text workingText;
    public Image rarelity;
    public Image rarelity1;
    public Image imgExp;
    public RectTransform starPoints;
    public AvatarGen avatar;

    ManagerData data;
    float expMax;
    bool canClick;
    public ManagerData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
    public void Init(ManagerData pData, bool pCanClick = true)
    {
        Data = pData;
        avatar.Init(data);
        textName.text = Data.name;
        textLevel.text = "Lv."+ data.level;
        status.SetActive(data.roomIndex >= 0);

        // The star strip is 21 units wide per manage point.
        starPoints.sizeDelta = new Vector2(21*data.manage, 23);

        // COMMON and any other type use the common frame.
        string rarelityStr = "ui_card_common";
        if (data.type == ManagerData.TYPE.RARE)
        {
            rarelityStr = "ui_card_rare";
        }
        else if(data.type == ManagerData.TYPE.EPIC)
        {
            rarelityStr = "ui_card_epic";
        }
        rarelity.sprite = GameManager.instance.gameAtlas.GetSprite(rarelityStr + "_2");
        rarelity1.sprite = GameManager.instance.gameAtlas.GetSprite(rarelityStr + "_1");
        expMax = data.GetExpNextLevel();
        imgExp.fillAmount = data.exp / expMax;
        canClick = pCanClick;
        if(data.roomIndex >=0)
        {
            int roomID = 0;
            int mineID = 0;
            // roomIndex counts across mines; scanning START_ROOM from the end finds the last mine
            // start not above it. If START_ROOM were {0, 10}, roomIndex 12 gives mine 2, room 3.
            for(int i = Constant.START_ROOM.Length - 1; i >=0  ; i--)
            {
                if (data.roomIndex >= Constant.START_ROOM[i])
                {
                    mineID = i + 1;
                    roomID = data.roomIndex - Constant.START_ROOM[i] + 1;
                    break;
                }
            }
            if(workingText != null) workingText.text = "Mine " + mineID + " - " + roomID;
        
        }
    }
    public void OnClickDetail()
    {
        if (!canClick) return;
        GameManager.instance.popupManagerDetail.Init(data, GameManager.instance.roomIDAssign, false, false);
        GameManager.instance.AddTapEffect();
    }
    public void UpdateStatus()
    {
        status.SetActive(data.roomIndex >=0 );
    }
}
