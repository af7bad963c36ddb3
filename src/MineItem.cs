using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;
#endif
public class MineItem : MonoBehaviour
{
    public double price;
    public int mineID;

    public GameObject btBuy;
    public GameObject btEnter;

    public Text textPrice;

    public GameObject commingSoon;
    public GameObject lockView;
    public BottomButton btMine;
    bool isUnlock;


    void Start()
    {
        isUnlock = Constant.GetBoolPref("mine_unlock" + mineID, false);
        if(mineID == 0)
        {
            isUnlock = true;
        }
        else if(mineID > Constant.MAX_MINE)
        {
            commingSoon.SetActive(true);
            btBuy.SetActive(false);
            btEnter.SetActive(false);
            return;
        }
        else
        {
            price = (mineID - 1).GetMineCost();
            textPrice.text = Constant.ToDoubleString(price);
        }
        lockView.SetActive(!isUnlock);

        btBuy.SetActive(!isUnlock);
        btEnter.SetActive(isUnlock);

        if (GameManager.CurrentMineIndex == mineID)
        {
            btEnter.SetActive(false);
        }
        if (isUnlock)
        {
            textPrice.color = Color.white;
            string raw = Constant.GetStringPref("vang_per_s_raw" + mineID, "0");
            float value = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
            double amount = Convert.ToDouble(raw);
            amount *= value;
            textPrice.text = Constant.ToDoubleString(amount) + "/s";
            int maxMineUnlock = Constant.GetIntPref("maxMineUnlock", 0);
            if(maxMineUnlock < mineID)
            {
                maxMineUnlock = mineID;
                Constant.SetIntPref("maxMineUnlock", maxMineUnlock);
                Constant.LogUserProperty("mine_unlock", maxMineUnlock.ToString());
            }
        }
        else
        {
            if (VangManager.GetInstance().GetVang() >= price )
            {
                textPrice.color = Color.white;
            }
            else
            {
                textPrice.color = new Color32(255, 80, 80, 255);
            }
            textPrice.text = Constant.ToDoubleString(price);
        }
    }
    private void OnEnable()
    {
        isUnlock = Constant.GetBoolPref("mine_unlock" + mineID, false);
        if (mineID == 0)
        {
            isUnlock = true;
        }
        if (isUnlock)
        {
            textPrice.color = Color.white;
            string raw = Constant.GetStringPref("vang_per_s_raw" + mineID, "0");
            float value = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
            double amount = Convert.ToDouble(raw);
            amount *= value;
            textPrice.text = Constant.ToDoubleString(amount) + "/s";
        }
        else
        {
            if (VangManager.GetInstance().GetVang() >= price)
            {
                textPrice.color = Color.white;
            }
            else
            {
                textPrice.color = new Color32(255, 80, 80, 255);
            }
            textPrice.text = Constant.ToDoubleString(price);
        }

        VangManager.OnVangChanged += OnVangChanged;
    }
    void OnUpgradeResetSkill(Constant.SKILL_TYPE skillType)
    {
        if (skillType == Constant.SKILL_TYPE.VALUE_ONLINE && isUnlock)
        {
            textPrice.color = Color.white;
            string raw = Constant.GetStringPref("vang_per_s_raw" + mineID, "0");
            float value = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
            double amount = Convert.ToDouble(raw);
            amount *= value;
            textPrice.text = Constant.ToDoubleString(amount) + "/s";
        }
    }
    void OnVangChanged()
    {
        if(!isUnlock)
        {
            if (VangManager.GetInstance().GetVang() >= price)
            {
                textPrice.color = Color.white;
            }
            else
            {
                textPrice.color = new Color32(255, 80, 80, 255);
            }
        }
    }
    private void OnDisable()
    {
        VangManager.OnVangChanged -= OnVangChanged;
    }

    private void OnDestroy()
    {
        VangManager.OnVangChanged -= OnVangChanged;
    }
    public void Unlock()
    {
        if (VangManager.GetInstance().SpendVang(price))
        {
            Constant.SetBoolPref("mine_unlock" + mineID, true);
            isUnlock = true;

            btBuy.SetActive(false);
            btEnter.SetActive(true);
            Constant.UnlockCell(Constant.START_ROOM[mineID]);
            SoundManager.PlaySound("upgrade");

            lockView.SetActive(false);
            textPrice.color = Color.white;
            string raw = Constant.GetStringPref("vang_per_s_raw" + mineID, "0");
            float value = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.VALUE_ONLINE);
            double amount = Convert.ToDouble(raw);
            amount *= value;
            textPrice.text = Constant.ToDoubleString(amount) + "/s";

            Mission.UnlockMine(mineID);

        }
        else
        {
            GameManager.instance.ShowMessage("Not enough coins!");
            SoundManager.PlaySound("click1");
        }
    }
    public void EnterMine()
    {
        if (GameManager.CurrentMineIndex != mineID)
        {
            if(isUnlock)
            {
                GameManager.CurrentMineIndex = mineID;
                GameManager.instance.isLoading = true;
                GameManager.instance.loadingView.SetActive(true);
                Loading.targetScene = "SampleScene";
                SceneManager.LoadScene("Loading");
            }                
        }
        else
        {
            btMine.OnClick();
        }
    }
}
