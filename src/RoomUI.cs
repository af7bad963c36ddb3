/*
 * The buttons and labels of one cell, redrawn by Refresh from its RoomController on enable, on
 * every coin change and whenever the controller calls it. The unlock button shows only for a cell
 * that can be bought, while upgrade, guardian and stats show only for a working cell. Each price
 * button turns gray while coins fall short.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomUI : MonoBehaviour
{
    public RoomController Controller;
    public GameObject lockView;
    public Image btUnlock;
    public Image btUpgrade;
    public Image btGuardian;
    public Text textUnlockPrice;
    public Text textUpgradePrice;
    public Text textLevel;
    public Text textIncome;
    public Text textGuardian;
    public Text textMood;

    Sprite unlockSprite;
    Sprite upgradeSprite;
    bool spritesKept;

    void OnEnable()
    {
        VangManager.OnVangChanged += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        VangManager.OnVangChanged -= Refresh;
    }

    void OnDestroy()
    {
        VangManager.OnVangChanged -= Refresh;
    }

    public void Refresh()
    {
        if (Controller == null)
        {
            return;
        }
        // Keeps the inspector sprites the first time, before any gray sprite replaces them, so an
        // affordable button can get its own sprite back.
        if (!spritesKept)
        {
            spritesKept = true;
            unlockSprite = btUnlock.sprite;
            upgradeSprite = btUpgrade.sprite;
        }

        double vang = VangManager.GetInstance().GetVang();
        bool working = Controller.IsWorking();
        bool canUnlock = Controller.CanUnlock();

        // Only the LOCK state shows the lock view; a BARRIER cell does not.
        lockView.SetActive(Controller.State == RoomController.ROOM_STATE.LOCK);
        btUnlock.gameObject.SetActive(canUnlock);
        textUnlockPrice.gameObject.SetActive(canUnlock);
        if (canUnlock)
        {
            double unlockCost = Controller.GetUnlockCost();
            textUnlockPrice.text = Constant.ToDoubleString(unlockCost);
            btUnlock.sprite = vang >= unlockCost ? unlockSprite : GetGraySprite(unlockSprite);
        }

        btUpgrade.gameObject.SetActive(working);
        textUpgradePrice.gameObject.SetActive(working);
        textLevel.gameObject.SetActive(working);
        textIncome.gameObject.SetActive(working);
        btGuardian.gameObject.SetActive(working);
        textGuardian.gameObject.SetActive(working);
        textMood.gameObject.SetActive(working);
        if (working)
        {
            double upgradeCost = Controller.GetUpgradeCost();
            textUpgradePrice.text = Constant.ToDoubleString(upgradeCost);
            btUpgrade.sprite = vang >= upgradeCost ? upgradeSprite : GetGraySprite(upgradeSprite);
            textLevel.text = "Lv." + Controller.GetUpgradeTime();
            // Per-second income is shown with GameManager's income rate applied, which GetIncome
            // itself leaves out.
            textIncome.text = Constant.ToDoubleString(Controller.GetIncome() * GameManager.instance.GetIncomeRate()) + "/s";
            textGuardian.text = Controller.manager != null ? Controller.manager.name : "No guardian";
            textMood.text = "Mood " + Mathf.RoundToInt(Controller.TotalHappy) + "%";
        }
    }

    Sprite GetGraySprite(Sprite normal)
    {
        Sprite[] gray = GameManager.instance.buttonGray;
        // Without gray sprites, the button keeps its normal look.
        if (gray == null || gray.Length == 0)
        {
            return normal;
        }
        return gray[0];
    }

    public void OnUnlockClick()
    {
        Controller.Unlock();
    }

    public void OnUpgradeClick()
    {
        Controller.Upgrade();
    }

    public void OnGuardianClick()
    {
        // A cell that is not yet working gets no guardian chooser.
        if (Controller.IsWorking())
        {
            GameManager.instance.popupChoseManager.Active(Controller.index);
        }
    }
}
