/*
 * Runs the chest-opening sequence for a shop chest or a day reward: it reveals the managers and
 * currency rewards one click at a time, then shows a summary. Init or InitDayReward credits the
 * currencies at once, creates and saves the managers, resets the click state and spawns the
 * summary entries. OnClick then starts one reveal coroutine per reward. Each coroutine blocks
 * clicks until AnimationState_Complete sees an open animation finish. When nothing is left, the
 * chest slides down and rewardView opens. OnClose despawns the entries and, for day rewards,
 * returns to the game view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class PopupOpenChest : MonoBehaviour {
    /// <summary>
    /// Manager counts per rarity, rolled by Init. InitDayReward resets them to zero and takes its
    /// managers from its argument instead.
    /// </summary>
    int commonNumber;
    int rareNumber;
    int epicNumber;
    public SkeletonGraphic chestAnim;
    public SkeletonDataAsset[] dataAssets;
    public Text textName;
    public Text textRarelity;
    public Text textHP;
    public Text textControl;
    public Text textAbility;
    public Text textCardCount;
    public RectTransform stars;
    public Animator cardInfo;
    /// <summary>
    /// Managers revealed in order by OnClick; step is the index of the next one.
    /// </summary>
    public List<ManagerData> listManager;
    /// <summary>
    /// Pooled summary entries spawned for listManager and returned to the pool in OnClose.
    /// </summary>
    public List<Transform> listManagerPrefabs;
    public Sprite[] rareLitySpr;
    public AvatarGen avatar;
    public Image imgRare;
    public Image imgVang;
    public GameObject contentGold;
    public GameObject contentCard;
    private int step = 0;
    /// <summary>
    /// Pending reward amounts. Each open coroutine clears its amount once shown, and OnClick treats
    /// zero as nothing left of that kind.
    /// </summary>
    private double valueVang;
    private int valueGem;
    private int valueSock;
    private double valueHuyChuong;
    /// <summary>
    /// Set by the first manager reveal, so only that reveal plays the long silver_open animation.
    /// </summary>
    bool isOpen = false;
    /// <summary>
    /// When true the coin card is revealed twice: the first OpenGold clears this flag and keeps
    /// valueVang, and the second zeroes valueVang.
    /// </summary>
    bool doubleVang;

    public Sprite sprVang;
    public Sprite sprTien;
    public Sprite sprHuyChuong;
    public Sprite sprSock;

    /// <summary>
    /// Cleared at the start of every reveal and set again when an open animation completes, so
    /// clicks during an animation are ignored.
    /// </summary>
    bool canClick = true;
    public void OnClick()
    {
        if (canClick)
        {
            // Rewards are revealed in a fixed order: every manager, then coins, cash, medals and
            // socks, then the closing summary.
            if (step < listManager.Count)
            {
                ManagerData man = listManager[step];
                StartCoroutine(OpenAChest(man));
                step++;
            }
            else if (valueVang != 0)
            {
                StartCoroutine(OpenGold());
            }
            else if (valueGem != 0)
            {
                StartCoroutine(OpenTien());
            }
            else if (valueHuyChuong != 0)
            {
                StartCoroutine(OpenHuyChuong());
            }
            else if (valueSock != 0)
            {
                StartCoroutine(OpenSocks());
            }
            else
            {
                // Nothing is left, so clicks stay blocked for good. The card hides and the chest
                // tweens down to y -384 before the summary opens.
                canClick = false;
                cardInfo.gameObject.SetActive(false);
                LeanTween.moveLocalY(chestAnim.gameObject, -384, 0.5f).setOnComplete(() => {
                    rewardView.SetActive(true);
                }).setEase(LeanTweenType.easeInBack);
            }

            // Counts the currency cards still to show. Each coroutine ran up to its first yield
            // inside StartCoroutine, so the value just revealed is already zero. Example: with 3
            // managers, step now 1, and coins and cash pending, the count is 3 - 1 + 2 = 4.
            int k = 0;
            if (valueVang > 0)
                k++;
            if (valueGem > 0)
                k++;
            if (doubleVang)
                k++;
            if (valueHuyChuong > 0)
                k++;
            if (valueSock > 0)
                k++;
            textCardCount.text = (listManager.Count - step + k).ToString();
        }
    }
    /// <summary>
    /// Shows the cash total on the gold-style card and zeroes valueGem so OnClick moves on; the
    /// cash itself was already added in InitDayReward.
    /// </summary>
    IEnumerator OpenTien()
    {
        contentGold.SetActive(true);
        contentCard.SetActive(false);
        cardInfo.gameObject.SetActive(false);
        textRarelity.text = valueGem.ToString();
        imgVang.sprite = sprTien;
        valueGem = 0;
        textName.text = "Total cash";
        textRarelity.color = Color.green;
        canClick = false;
        chestAnim.AnimationState.SetAnimation(0, "silver_open2", false);
        SoundManager.PlaySound("chest2");
        yield return new WaitForSeconds(0.2f);

        cardInfo.gameObject.SetActive(true);
        cardInfo.Play("gold_fly", 0, 0);
    }
    /// <summary>
    /// Same reveal as OpenTien, for medals already added to TotalHuyChuong by InitDayReward.
    /// </summary>
    IEnumerator OpenHuyChuong()
    {
        contentGold.SetActive(true);
        contentCard.SetActive(false);
        cardInfo.gameObject.SetActive(false);
        textRarelity.text = Constant.ToDoubleString(valueHuyChuong);
        imgVang.sprite = sprHuyChuong;
        valueHuyChuong = 0;
        textName.text = "Total Medals";
        textRarelity.color = Color.red;
        canClick = false;
        chestAnim.AnimationState.SetAnimation(0, "silver_open2", false);
        SoundManager.PlaySound("chest2");
        yield return new WaitForSeconds(0.2f);

        cardInfo.gameObject.SetActive(true);
        cardInfo.Play("gold_fly", 0, 0);
    }
    /// <summary>
    /// Same reveal pattern, for the sock count.
    /// </summary>
    IEnumerator OpenSocks()
    {
        contentGold.SetActive(true);
        contentCard.SetActive(false);
        cardInfo.gameObject.SetActive(false);
        textRarelity.text = valueSock.ToString();
        imgVang.sprite = sprSock;
        valueSock = 0;
        textName.text = "Total Socks";
        textRarelity.color = Color.red;
        canClick = false;
        chestAnim.AnimationState.SetAnimation(0, "silver_open2", false);
        SoundManager.PlaySound("chest2");
        yield return new WaitForSeconds(0.2f);

        cardInfo.gameObject.SetActive(true);
        cardInfo.Play("gold_fly", 0, 0);
    }
    /// <summary>
    /// Coin reveal. With doubleVang set it runs twice before valueVang is cleared, matching the
    /// doubled amount credited in InitDayReward.
    /// </summary>
    IEnumerator OpenGold()
    {
        contentGold.SetActive(true);
        contentCard.SetActive(false);
        cardInfo.gameObject.SetActive(false);
        textRarelity.text = Constant.ToDoubleString(valueVang);
        imgVang.sprite = sprVang;
        if (doubleVang)
        { 
            doubleVang = false;
        }
        else
        {
            valueVang = 0;
        }
        textName.text = "Total coin";
        textRarelity.color = Color.yellow;
        canClick = false;
        chestAnim.AnimationState.SetAnimation(0, "silver_open2", false);
        SoundManager.PlaySound("chest2");
        yield return new WaitForSeconds(0.2f);

        cardInfo.gameObject.SetActive(true);
        cardInfo.Play("gold_fly", 0, 0);
    }
    /// <summary>
    /// Fills the card with the manager's rarity, stats, stars and up to two ability lines before
    /// the fly-in animation plays.
    /// </summary>
    IEnumerator OpenAChest(ManagerData aManager)
    {
        contentGold.SetActive(false);
        contentCard.SetActive(true);
        cardInfo.gameObject.SetActive(false);

        // Sprite index and text follow rarity: 0 for common, 1 for rare, 2 for epic. Any other
        // type keeps the previous card's rarity display.
        if(aManager.type == ManagerData.TYPE.COMMON)
        {
            imgRare.sprite = rareLitySpr[0];
            textRarelity.text = "Common Guardian";
            textRarelity.color = Color.white;
        }
        else if(aManager.type == ManagerData.TYPE.RARE)
        {
            imgRare.sprite = rareLitySpr[1];
            textRarelity.text = "Rare Guardian";
            textRarelity.color = new Color32(134,255,255,255);
        }
        else if (aManager.type == ManagerData.TYPE.EPIC)
        {
            imgRare.sprite = rareLitySpr[2];
            textRarelity.text = "Epic Guardian";
            textRarelity.color = new Color32(255,132,255,255);
        }
        avatar.Init(aManager);
        textName.text = aManager.name;
        textHP.text = aManager.GetHealth().ToString("N0");
        textControl.text = aManager.GetControl().ToString("N0");
        // The star strip is 21 units wide per point of manage, e.g. 3 gives 63.
        stars.sizeDelta = new Vector2(21 * aManager.manage, stars.sizeDelta.y);
		textAbility.text = string.Empty;
        if(aManager.abilityType != ManagerData.AbilityType.NONE)
        {
			textAbility.text += aManager.GetAbilityDes(aManager.abilityType, aManager.abilityRate);
        }
		if (aManager.abilityType1 != ManagerData.AbilityType.NONE)
		{
			textAbility.text += "\n" + aManager.GetAbilityDes(aManager.abilityType1, aManager.abilityRate1);
		}

        canClick = false;
        // The first reveal plays the full silver_open and waits 1.3 s. Later reveals use the short
        // silver_open2 and wait 0.2 s before the card flies in.
        if (!isOpen)
        {
            chestAnim.AnimationState.SetAnimation(0, "silver_open", false);
            isOpen = true;
            yield return new WaitForSeconds(1.3f);
            SoundManager.PlaySound("chest2");
        }
        else
        {
            chestAnim.AnimationState.SetAnimation(0, "silver_open2", false);
            SoundManager.PlaySound("chest2");
            yield return new WaitForSeconds(0.2f);
        }
        cardInfo.gameObject.SetActive(true);
        cardInfo.Play("card_fly", 0, 0);
    }
    
	void Start () {
        
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
        // Detaches the completion handler that Init and InitDayReward attach, so the next
        // initialization does not add a second copy.
        chestAnim.AnimationState.Complete -= AnimationState_Complete;
    }
    void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        // Only the open animations unlock clicks; the chest then loops silver_idleopen until the
        // next reveal.
        if (trackEntry.Animation.Name == "silver_open" || trackEntry.Animation.Name == "silver_open2")
        {
            canClick = true;
            chestAnim.AnimationState.SetAnimation(0, "silver_idleopen", true);
        }
    }
    public void OnClose()
    {
        // Returns every pooled entry, removing from the front until the list is empty.
        while (listManagerPrefabs.Count > 0)
        {
            MyPool.DespawnObj("UI", listManagerPrefabs[0]);
            listManagerPrefabs.RemoveAt(0);
        }
        listManager.Clear();

        gameObject.SetActive(false);
        rewardView.SetActive(false);
        // Only day rewards restore the current view and start the manager tutorial. If not rated
        // yet, they prompt for a rating on days 6, 11, 16 and so on, and they show the
        // fight-monster ad when the force-ads config enables it.
        if (isDayReward)
        {
            GameManager.instance.currentView.SetActive(true);
            GameManager.instance.StartManagerTut();
            if(!PopupRate.IsRate() && GameManager.instance.Day > 5 &&  GameManager.instance.Day % 5 == 1)
            {
                GameManager.instance.popupRate.Active();
            }
            if(DALVEREX_BaseGameDataMethodExtension.GetConfigForceAds().isForceFightMonster > 0)
            {
                AdManager.ShowAdUnit("monster");
            }
        }
    }
    /// <summary>
    /// Opens a shop chest. The coins are credited immediately, then the managers are rolled by
    /// chest type, added to GameData's manager list and saved before any reveal.
    /// </summary>
    public void Init(ShopItem.ItemType chestType, double pvangValue)
    {
        isDayReward = false;
        valueVang = pvangValue;

        VangManager.GetInstance().AddVang(valueVang);

        gameObject.SetActive(true);
        chestAnim.rectTransform.anchoredPosition = Vector3.up * -384;
        // The skeleton is picked by the chest type's offset from CHEST_PACK1, so CHEST_PACK1 uses
        // dataAssets[0].
        chestAnim.SetSkeletonDataAsset(dataAssets[(int)chestType - (int)ShopItem.ItemType.CHEST_PACK1]);
        chestAnim.Initialize(true);
        chestAnim.AnimationState.Complete += AnimationState_Complete;
        cardInfo.gameObject.SetActive(false);
        chestAnim.AnimationState.SetAnimation(0, "silver_idle", true);
        // Reveal state is reset so a reused popup starts again from the first manager and the long
        // open animation.
        step = 0;
        isOpen = false;
        canClick = true;
        commonNumber = 0;
        rareNumber = 0;
        epicNumber = 0;
        switch(chestType)
        {
            // Pack 1 gives one guaranteed rare plus four rolls on 0..999: 991-999 is epic (0.9%),
            // 941-990 rare (5%) and the rest common (94.1%).
            case ShopItem.ItemType.CHEST_PACK1:
                rareNumber = 1;
                for (int i = 0; i < 4; i++)
                {
                    int random = UnityEngine.Random.Range(0, 1000);
                    if (random > 990)
                    {
                        epicNumber += 1;
                    }
                    else if (random > 940)
                    {
                        rareNumber += 1;
                    }
                    else
                    {
                        commonNumber += 1;
                    }
                }
                break;

            // Pack 2 gives one guaranteed epic plus nine rolls: 951-999 is epic (4.9%), 601-950
            // rare (35%) and 0-600 common (60.1%).
            case ShopItem.ItemType.CHEST_PACK2:
                epicNumber = 1;
                for (int i = 0; i < 9; i++)
                {
                    int random = UnityEngine.Random.Range(0, 1000);
                    if (random > 950)
                    {
                        epicNumber += 1;
                    }
                    else if (random > 600)
                    {
                        rareNumber += 1;
                    }
                    else
                    {
                        commonNumber += 1;
                    }
                }
                break;

            // Pack 3 gives five guaranteed epics plus five rolls that are epic on 951-999 and rare
            // otherwise, so it never yields commons.
            case ShopItem.ItemType.CHEST_PACK3:
                epicNumber = 5;
                for (int i = 0; i < 5; i++)
                {
                    int random = UnityEngine.Random.Range(0, 1000);
                    if (random > 950)
                    {
                        epicNumber += 1;
                    }
                    else 
                    {
                        rareNumber += 1;
                    }
                }
                break;
        }
        listManagerPrefabs = new List<Transform>();
        listManager = new List<ManagerData>();
        // Managers are listed common first, then rare, then epic, which is the order OnClick
        // reveals them in.
        for (int i = 0; i < commonNumber; i++)
        {
            ManagerData man = new ManagerData(ManagerData.TYPE.COMMON);
            listManager.Add(man);
            GameData.GetInstance().listManagerData.listManager.Add(man);
        }
        for (int i = 0; i < rareNumber; i++)
        {
            ManagerData man = new ManagerData(ManagerData.TYPE.RARE);
            listManager.Add(man);
            GameData.GetInstance().listManagerData.listManager.Add(man);
        }
        for (int i = 0; i < epicNumber; i++)
        {
            ManagerData man = new ManagerData(ManagerData.TYPE.EPIC);
            listManager.Add(man);
            GameData.GetInstance().listManagerData.listManager.Add(man);
        }
        GameData.GetInstance().SaveManager();
        // Managers plus one coin card, e.g. pack 1 with five managers shows 6.
        textCardCount.text = (listManager.Count + 1).ToString();
        SoundManager.PlaySound("popup");
        Constant.LogFirebaseEvent("seasion_action", new Firebase.Analytics.Parameter("screen", "shop"), new Firebase.Analytics.Parameter("ui", "open_chest"), new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0));
        for (int i = 0; i < listManager.Count; i++)
        {
            Transform prefab = MyPool.SpawnObj("UI", "ManagerPrefab", listReward.transform);
            prefab.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one * 0.7f;
            prefab.GetComponent<ButtonManager>().Init(listManager[i], false);
            listManagerPrefabs.Add(prefab);
        }

        textCoin.text = "+" + Constant.ToDoubleString(pvangValue);
        itemCoin.SetActive(true);
        itemCash.SetActive(false);
        itemHuyChuong.SetActive(false);
        itemSock.SetActive(false);
    }
    bool isDayReward = false;
    /// <summary>
    /// Opens a day or boss reward. Coins (doubled when doublev is set), cash and medals are
    /// credited at once. The given managers are created from each type and number pair, saved and
    /// queued for reveal.
    /// </summary>
    public void InitDayReward(double vang, int gem, List<KeyValuePair<ManagerData.TYPE, int>> managers, double huychuong = 0, bool isBoss = false, bool doublev = false)
    {
        isDayReward = true;
        valueVang = vang;
        valueGem = gem;
        valueHuyChuong = huychuong;
        doubleVang = doublev;
        if (doubleVang)
        {
            VangManager.GetInstance().AddVang(valueVang * 2);
        }
        else
        {
            VangManager.GetInstance().AddVang(valueVang);
        }
        VangManager.GetInstance().TotalTien += gem;
        VangManager.GetInstance().TotalHuyChuong += valueHuyChuong;

        gameObject.SetActive(true);
        chestAnim.rectTransform.anchoredPosition = Vector3.up * -384;
        // Boss rewards use dataAssets[4] and other day rewards use dataAssets[3].
        if (!isBoss)
            chestAnim.SetSkeletonDataAsset(dataAssets[3]);
        else
        {
            chestAnim.SetSkeletonDataAsset(dataAssets[4]);
        }
        chestAnim.Initialize(true);
        chestAnim.AnimationState.Complete += AnimationState_Complete;
        cardInfo.gameObject.SetActive(false);
        chestAnim.AnimationState.SetAnimation(0, "silver_idle", true);
        step = 0;
        isOpen = false;
        canClick = true;
        commonNumber = 0;
        rareNumber = 0;
        epicNumber = 0;
        listManagerPrefabs = new List<Transform>();
        listManager = new List<ManagerData>();
        listManager.Clear();
        for (int i = 0; i < managers.Count; i++)
        {
            ManagerData man = new ManagerData(managers[i].Key, managers[i].Value);
            listManager.Add(man);
            GameData.GetInstance().listManagerData.listManager.Add(man);
        }
        GameData.GetInstance().SaveManager();

        // The card count includes an extra coin card when doubleVang is set: 2 managers with
        // coins, cash and double coins give 2 + 3 = 5.
        int k = 0;
        if (valueVang > 0)
            k++;
        if (valueGem > 0)
            k++;
        if (doubleVang)
            k++;
        if (valueHuyChuong > 0)
            k++;
        if (valueSock > 0)
            k++;
        textCardCount.text = (listManager.Count + k).ToString();
        Constant.LogFirebaseEvent("seasion_action", new Firebase.Analytics.Parameter("screen", "mine"), new Firebase.Analytics.Parameter("ui", "open_chest"), new Firebase.Analytics.Parameter("first_seasion", Splash.session < 2 ? 1 : 0));
        for (int i = 0; i < listManager.Count; i++)
        {
            Transform prefab = MyPool.SpawnObj("UI", "ManagerPrefab", listReward.transform);
            prefab.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one * 0.7f;
            prefab.GetComponent<ButtonManager>().Init(listManager[i], false);
            listManagerPrefabs.Add(prefab);
        }
        // The summary shows the credited coin total, which is twice valueVang when doubled.
        if (doubleVang)
        {
            textCoin.text = "+" + Constant.ToDoubleString(valueVang * 2);
        }
        else
        {
            textCoin.text = "+" + Constant.ToDoubleString(valueVang);
        }
        itemCoin.SetActive(true);
        // Cash, medal and sock rows appear only when their amount is positive.
        if(valueGem > 0)
        {
            itemCash.SetActive(true);
            textCash.text = "+" + valueGem.ToString();
        }
        else
        {
            itemCash.SetActive(false);
        }
        if (valueHuyChuong > 0)
        {
            itemHuyChuong.SetActive(true);
            textHuyChuong.text = "+" + Constant.ToDoubleString(valueHuyChuong);
        }
        else
        {
            itemHuyChuong.SetActive(false);
        }
        if(valueSock > 0)
        {
            itemSock.SetActive(true);
            textSock.text = "+" + valueSock.ToString();
        }
        else
        {
            itemSock.SetActive(false);
        }
    }
    /// <summary>
    /// Summary panel objects shown after the last reveal; listReward parents the pooled manager
    /// entries.
    /// </summary>
    public GameObject rewardView;
    public GameObject listReward;
    public GameObject itemCoin;
    public GameObject itemCash;
    public GameObject itemHuyChuong;
    public GameObject itemSock;
    public Text textCoin;
    public Text textCash;
    public Text textHuyChuong;
    public Text textSock;
}
