/*
 * Builds the game's two scenes from code objects and registers them with UnityHost by name.
 * BuildSampleScene creates the managers, tab views, mines, popups and shop items, and runs
 * FillScene on every field left unset. Only then does it reparent objects held in filled fields
 * and bind the buttons. BuildPrefabs makes the pool's prefabs under an inactive root and fills
 * each one with FillOwn, so a prefab's fields point inside that prefab first. A button is a Button
 * component naming a target object, a public method and an optional string argument.
 */
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// Builds the game's scenes in code, as the saved scenes would hold them.
public static class Scenes
{
    /// <summary>
    /// Pairs each scene name with its builder; Loading holds a single Loading behaviour on its own
    /// object.
    /// </summary>
    public static void Register()
    {
        UnityHost.AddScene("SampleScene", BuildSampleScene);
        UnityHost.AddScene("Loading", () => Add<Loading>("Loading"));
    }

    /// <summary>
    /// Makes a named object, optionally under parent without keeping its world position, sets its
    /// active state and only then adds T. As in Unity, a T added with active false gets no Awake
    /// until its object is activated.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Popups start as inactive root objects.
    /// </summary>
    static T Popup<T>(string name) where T : Component
    {
        return Add<T>(name, null, false);
    }

    static void BuildSampleScene()
    {
        GameObject camera = new GameObject("Main Camera");
        // Camera.main looks up the MainCamera tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraResize>();

        GameManager game = Add<GameManager>("Game");
        Add<MyPool>("Pool");
        Add<AdManager>("AdManager");
        Add<IAPManager>("IAPManager");
        Add<FacebookManager>("FacebookManager");
        // Both outlive scene loads (DontDestroyOnLoad): built once, as the first scene would.
        if (Object.FindObjectOfType<SoundManager>(true) == null)
        {
            // The sound buttons are children of the SoundManager object, so they are only built
            // along with it.
            SoundManager sound = Add<SoundManager>("SoundManager");
            NewButton(sound, "btSound", sound, "SwitchSound");
            NewButton(sound, "btMusic", sound, "SwitchMusic");
            Add<NotificationControl>("NotificationControl");
        }
        Add<GameDesignTools>("GameDesignTools");
        Add<PlaySound>("PlaySound");
        Text intro = Add<Text>("IntroText");
        intro.text = "Welcome, warden!";
        intro.gameObject.AddComponent<AutoPlayText>();
        Add<Image>("Sky").gameObject.AddComponent<AnimatedOffset>();
        Add<Image>("Ground").gameObject.AddComponent<OffsetScroller>().scrollSpeed = 0.05f;
        MineAsset asset = Add<MineAsset>("MineAsset");
        // Two entries are set here, and FillArrays fills only null arrays, so dataAssets stays at
        // two rather than ten.
        asset.dataAssets = new SkeletonDataAsset[] { new SkeletonDataAsset(), new SkeletonDataAsset() };
        Add<TutorialView>("TutorialView");
        BoostManager boost = Add<BoostManager>("BoostManager");
        boost.chicken = Add<RewardMoving>("Chicken");
        Add<AdBoostController>("AdBoost");

        // Index i is cast to BottomButton.TAB, so this order must follow that enum. Only the MINE
        // view starts active, and it becomes currentView.
        string[] tabs = { "ManagerView", "ChestView", "MineView", "ResetView", "MapView" };
        game.listView = new GameObject[tabs.Length];
        game.listButtonView = new BottomButton[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            game.listView[i] = new GameObject(tabs[i]);
            game.listView[i].SetActive(i == (int)BottomButton.TAB.MINE);
            game.listButtonView[i] = Add<BottomButton>("Tab" + (BottomButton.TAB)i);
            game.listButtonView[i].buttonType = (BottomButton.TAB)i;
        }
        game.mapView = game.listView[(int)BottomButton.TAB.MAP].AddComponent<MapView>();
        game.currentView = game.listView[(int)BottomButton.TAB.MINE];
        Transform mineView = game.currentView.transform;
        // There is one mine per entry of Constant.START_ROOM. Each gets a MineController under the
        // mine view and a MineItem on the map whose btMine is the MINE tab button.
        game.listMine = new MineController[Constant.START_ROOM.Length];
        for (int i = 0; i < game.listMine.Length; i++)
        {
            game.listMine[i] = Add<MineController>("Mine" + i, mineView);
            game.listMine[i].mineIndex = i;
            MineItem item = Add<MineItem>("MineItem" + i, game.mapView.transform);
            item.mineID = i;
            item.btMine = game.listButtonView[(int)BottomButton.TAB.MINE];
        }
        Add<BuildingText>("BuildingText", game.mapView.transform);
        // The candidate button gets a listRecuirt holder with three Recruit children.
        ButtonCandidate btCandidate = Add<ButtonCandidate>("ButtonCandidate", mineView);
        btCandidate.listRecuirt = new GameObject("listRecuirt").transform;
        btCandidate.listRecuirt.SetParent(btCandidate.transform, false);
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Recruit" + i).transform.SetParent(btCandidate.listRecuirt, false);
        }
        Add<BtBoostTrial>("BtStarterTrial", mineView).bType = BtBoostTrial.BOOST_TYPE.STARTER;
        boost.btDogTrial = Add<BtBoostTrial>("BtDogTrial", mineView);
        boost.btDogTrial.bType = BtBoostTrial.BOOST_TYPE.DOG;
        boost.btGunTrial = Add<BtBoostTrial>("BtGunTrial", mineView);
        boost.btGunTrial.bType = BtBoostTrial.BOOST_TYPE.TAP_DAMAGE;
        Add<NotiShop>("ShopButton", mineView);

        PopupMission mission = Add<PopupMission>("PopupMission", mineView);
        // The mission groups come from the design table, sorted by group id.
        mission.listGroup = DALVEREX_BaseGameData.BuildMissionGroups();

        game.popupOffline = Popup<PopupOffline>("PopupOffline");
        game.popupDailyReward = Popup<PopupDailyReward>("PopupDailyReward");
        // Each day's value is five times the day number: day 1 gives 5, day 7 gives 35.
        game.popupDailyReward.listDay = new DayItem[7];
        for (int i = 0; i < 7; i++)
        {
            DayItem day = Add<DayItem>("Day" + (i + 1), game.popupDailyReward.transform);
            day.dayIndex = i;
            day.value = (i + 1) * 5;
            game.popupDailyReward.listDay[i] = day;
        }
        game.popupMonster = Popup<PopupMonster>("PopupMonster");
        game.popupChestOpen = Popup<PopupOpenChest>("PopupOpenChest");
        game.chestInfo = Popup<PopupChestInfo>("PopupChestInfo");
        game.popupConfirm = Popup<PopupConfirm>("PopupConfirm");
        game.popupManager = Popup<PopupManager>("PopupManager");
        game.popupChoseManager = Popup<PopupManager>("PopupChoseManager");
        game.popupManagerDetail = Popup<PopupManagerDetail>("PopupManagerDetail");
        game.popupRate = Popup<PopupRate>("PopupRate");
        game.popupUpdate = Popup<PopupUpdate>("PopupUpdate");
        Add<Text>("textUpdate", game.popupUpdate.transform).text = "A new version is available!";
        game.popupPurchaseComplete = Popup<PopupPurchaseComplete>("PopupPurchaseComplete");
        game.popupTrial = Popup<PopupTrial>("PopupTrial");
        // The trial popup gets one view per pack, each a ShopItem whose itemType names the pack it
        // shows.
        game.popupTrial.starterView = Add<ShopItem>("starterView", game.popupTrial.transform).gameObject;
        game.popupTrial.starterView.GetComponent<ShopItem>().itemType = ShopItem.ItemType.START_PACK;
        game.popupTrial.dogView = Add<ShopItem>("dogView", game.popupTrial.transform).gameObject;
        game.popupTrial.dogView.GetComponent<ShopItem>().itemType = ShopItem.ItemType.DOG_PACK;
        game.popupTrial.gunView = Add<AutoPackItem>("gunView", game.popupTrial.transform).gameObject;
        game.popupTrial.gunView.GetComponent<ShopItem>().itemType = ShopItem.ItemType.AUTO_PACK;
        boost.chickenReward = Popup<PopupReward>("PopupReward");
        PopupBoost popupBoost = Popup<PopupBoost>("PopupBoost");
        // Six Marker children are kept in activeItem.
        popupBoost.activeItem = new GameObject[6];
        for (int i = 0; i < popupBoost.activeItem.Length; i++)
        {
            popupBoost.activeItem[i] = new GameObject("Marker" + i);
            popupBoost.activeItem[i].transform.SetParent(popupBoost.transform, false);
        }
        Popup<PopupCandidates>("PopupCandidates");
        Popup<PopupMoreCandidate>("PopupMoreCandidate");
        Popup<PopupMoreSlot>("PopupMoreSlot");
        Popup<PopupNoel>("PopupNoel").iconEvent = new GameObject("NoelIcon");
        // The Noel icon sits under the mine view while its popup stays an inactive root.
        Object.FindObjectOfType<PopupNoel>(true).iconEvent.transform.SetParent(mineView, false);
        Popup<PopupScore>("PopupScore");
        PopupShop shop = Popup<PopupShop>("PopupShop");
        // The shop object also carries a PopopShop, whose Deactive the shop's close button calls.
        shop.gameObject.AddComponent<PopopShop>();
        shop.listItem = new GameObject("ListItem").transform;
        shop.listItem.SetParent(shop.transform, false);
        // Item i gets type (ShopItem.ItemType)i and price values[i], so the twelve prices follow
        // the first twelve enum values in order; item 0 costs 100. Each item's object is named
        // after its type.
        int[] values = { 100, 550, 1200, 2500, 6500, 14000, 50, 250, 500, 10, 30, 100 };
        for (int i = 0; i < values.Length; i++)
        {
            ShopItem item = Add<ShopItem>(((ShopItem.ItemType)i).ToString(), shop.listItem);
            item.itemType = (ShopItem.ItemType)i;
            item.purchaseValue = values[i];
        }
        // DOG_PACK and START_PACK get entries with no purchase value set here, and AUTO_PACK uses
        // AutoPackItem.
        foreach (ShopItem.ItemType type in new[] { ShopItem.ItemType.DOG_PACK, ShopItem.ItemType.START_PACK })
        {
            Add<ShopItem>(type.ToString(), shop.listItem).itemType = type;
        }
        Add<AutoPackItem>("AUTO_PACK", shop.listItem).itemType = ShopItem.ItemType.AUTO_PACK;

        // This method never assigns rewardView, listReward, the chest's items and texts,
        // textCoinTime, boostCoin or mapCamera. The code below reads them, so it must run after
        // FillScene.
        FillScene();
        // The chest's reward list: hidden until every card is open, each reward's text in its item.
        PopupOpenChest chest = game.popupChestOpen;
        chest.rewardView.SetActive(false);
        chest.listReward.transform.SetParent(chest.rewardView.transform, false);
        GameObject[] items = { chest.itemCoin, chest.itemCash, chest.itemHuyChuong, chest.itemSock };
        Text[] texts = { chest.textCoin, chest.textCash, chest.textHuyChuong, chest.textSock };
        // items and texts pair by index: coin, cash, HuyChuong and sock.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].transform.SetParent(chest.listReward.transform, false);
            texts[i].transform.SetParent(items[i].transform, false);
        }
        // The coin timer text goes under the coin boost object.
        boost.textCoinTime.transform.SetParent(boost.boostCoin.transform, false);
        // At z = -10 the map camera sits in front of the z = 0 plane.
        game.mapView.mapCamera.transform.position = new Vector3(0, 0, -10);
        // Buttons and prefabs come last, once every field they bind to is set.
        BuildButtons(game, boost, shop);
        BuildPrefabs(shop);
    }

    // The scene's buttons, each with its OnClick: the target and the public method it calls.
    static void BuildButtons(GameManager game, BoostManager boost, PopupShop shop)
    {
        foreach (BottomButton tab in game.listButtonView)
        {
            // Each tab calls OnClick on its own BottomButton.
            OnClick(tab, tab, "OnClick");
        }
        // Passing true includes map items on inactive objects, so every one is bound.
        foreach (MineItem item in Object.FindObjectsOfType<MineItem>(true))
        {
            OnClick(item.btBuy, item, "Unlock");
            OnClick(item.btEnter, item, "EnterMine");
        }
        OnClick(game.textCountDown, game, "OnMonsterClick");
        PopupMonster monster = game.popupMonster;
        OnClick(monster.btFight, monster, "Fight");
        OnClick(monster.btkip, monster, "SkipMonster");
        NewButton(monster, "btAutoFight", monster, "OnClickCheckBox");
        NewButton(monster, "btClose", monster, "Deactive");
        NewButton(game.popupOffline, "btCollect", game.popupOffline, "OnBack");
        NewButton(game.popupOffline, "btX3", game.popupOffline, "OnX3Reward");
        OnClick(game.popupDailyReward.btClaim, game.popupDailyReward, "OnClaim");
        NewButton(game.popupDailyReward, "btClose", game.popupDailyReward, "Deactive");
        OnClick(game.popupChestOpen, game.popupChestOpen, "OnClick");
        // The chest's close button is a child of rewardView, so it shows only together with the
        // reward list.
        NewButton(game.popupChestOpen.rewardView.transform, "btClose", game.popupChestOpen, "OnClose");
        NewButton(game.popupRate, "btFiveStars", game.popupRate, "FiveStars");
        NewButton(game.popupRate, "btNotGood", game.popupRate, "NotGood");
        NewButton(game.popupRate, "btClose", game.popupRate, "OnBack");
        NewButton(game.popupUpdate, "btUpdate", game.popupUpdate, "OnUpdate");
        NewButton(game.popupUpdate, "btClose", game.popupUpdate, "OnBack");
        NewButton(game.popupPurchaseComplete, "btClose", game.popupPurchaseComplete, "OnClose");
        NewButton(game.popupConfirm, "btYes", game.popupConfirm, "OnYes");
        NewButton(game.popupConfirm, "btNo", game.popupConfirm, "OnNo");
        PopupManagerDetail detail = game.popupManagerDetail;
        OnClick(detail.btAssign, detail, "Assign");
        OnClick(detail.btRemove, detail, "Assign");
        OnClick(detail.btFire, detail, "OnFired");
        OnClick(detail.btBack, detail, "Deactive");
        NewButton(game.popupManager, "btClose", game.popupManager, "OnBack");
        NewButton(game.popupChoseManager, "btClose", game.popupChoseManager, "OnBack");
        PopupMoreSlot moreSlot = Object.FindObjectOfType<PopupMoreSlot>(true);
        // The more-slot button lives in the manager popup but opens PopupMoreSlot.
        NewButton(game.popupManager, "btMoreSlot", moreSlot, "OnActive");
        OnClick(moreSlot.btCash, moreSlot, "OnBuyClick");
        OnClick(moreSlot.btVideo, moreSlot, "OnVideoClick");
        NewButton(moreSlot, "btClose", moreSlot, "Deactive");
        PopupCandidates candidates = Object.FindObjectOfType<PopupCandidates>(true);
        OnClick(candidates.btCandidate, candidates, "OnActive");
        NewButton(candidates, "btRejectAll", candidates, "OnRejectAllClick");
        OnClick(candidates.btAds, candidates, "OnWatchAds");
        OnClick(candidates.newRecruit, candidates, "OnMoreSlotClick");
        OnClick(candidates.btBack, candidates, "OnBack");
        NewButton(candidates.popupMore, "btBuy", candidates.popupMore, "OnBuyClick");
        NewButton(candidates.popupMore, "btClose", candidates.popupMore, "Deactive");
        OnClick(shop.notiShop, shop, "Active", "0");
        NewButton(shop, "btClose", shop.GetComponent<PopopShop>(), "Deactive");
        foreach (ShopItem item in shop.listItem.GetComponentsInChildren<ShopItem>(true))
        {
            OnClick(item, item, "OnClick");
            // Only the packs whose ads ShopItem.OnWatchAdsDone counts show a watch-ad button.
            if (item.itemType < ShopItem.ItemType.FREE_CASH)
            {
                // Object.Destroy takes effect at the end of the frame, so the fields are also
                // nulled for any code that reads them before then.
                Object.Destroy(item.btAds);
                Object.Destroy(item.textAdsValue.gameObject);
                item.btAds = null;
                item.textAdsValue = null;
            }
            else
            {
                OnClick(item.btAds, item, "OnWatchAds");
            }
        }
        PopupChestInfo chestInfo = game.chestInfo;
        OnClick(chestInfo.buttonBuy, chestInfo, "OnBuy");
        OnClick(chestInfo.btBuyIap, chestInfo, "OnBuy");
        NewButton(chestInfo, "btClose", chestInfo, "OnBack");
        PopupTrial trial = game.popupTrial;
        OnClick(trial.btBuy, trial, "OnBuyClick");
        OnClick(trial.btTrial, trial, "OnTrialClick");
        OnClick(trial.btFree, trial, "OnFreeClick");
        NewButton(trial, "btClose", trial, "OnBack");
        // No field holds the starter trial button, so it is found by its object name.
        OnClick(UnityHost.Find("BtStarterTrial"), trial, "OnStarterClick");
        OnClick(boost.btDogTrial, trial, "OnDogClick");
        OnClick(boost.btGunTrial, trial, "OnGunClick");
        PopupNoel noel = Object.FindObjectOfType<PopupNoel>(true);
        OnClick(noel.iconEvent, noel, "OnActive");
        NewButton(noel, "btClaim", noel, "OnClaim");
        NewButton(noel, "btBuyNow", noel, "OnBuyNow");
        NewButton(noel, "btInfo", noel, "OnClickInfo");
        NewButton(noel, "btClose", noel, "OnBack");
        AdBoostController adBoost = Object.FindObjectOfType<AdBoostController>(true);
        OnClick(adBoost.boostButton, adBoost, "OnBoostClick");
        OnClick(adBoost.popupBoost.btVideo, adBoost, "OnWatchAds");
        NewButton(adBoost.popupBoost, "btClose", adBoost.popupBoost, "OnBack");
        // The chicken is clicked through its model object, not through the RewardMoving object
        // itself.
        OnClick(boost.chicken.model, boost.chicken, "OnClick");
        NewButton(boost.chickenReward, "btWatch", boost.chickenReward, "OnWatchVideo");
        NewButton(boost.chickenReward, "btClose", boost.chickenReward, "Onback");
        PopupMission mission = Object.FindObjectOfType<PopupMission>(true);
        // btMission and btScore are new children of the mine view, each opening its popup.
        NewButton(game.currentView.transform, "btMission", mission, "OnActive");
        OnClick(mission.btClaim, mission, "OnClaim");
        NewButton(mission, "btClose", mission, "OnBack");
        PopupScore score = Object.FindObjectOfType<PopupScore>(true);
        NewButton(game.currentView.transform, "btScore", score, "Active");
        OnClick(score.loginView, score, "OnClickLogin");
        NewButton(score, "btClose", score, "OnBack");
    }

    /// <summary>
    /// Adds a Button to at, which may be a GameObject or a component on one, and stores the target,
    /// the public method name and an optional string argument. at must not be null, because the
    /// cast would give a null Component.
    /// </summary>
    static void OnClick(Object at, Object target, string method, string argument = null)
    {
        Button button = (at as GameObject ?? ((Component)at).gameObject).AddComponent<Button>();
        button.target = target;
        button.method = method;
        button.argument = argument;
    }

    /// <summary>
    /// Makes a child object named name under parent and binds it; this is for buttons that no field
    /// holds.
    /// </summary>
    static void NewButton(Component parent, string name, Object target, string method)
    {
        OnClick(Add<Transform>(name, parent.transform), target, method);
    }

    // The prefabs the pool spawns, under an inactive root so that they don't run.
    static void BuildPrefabs(PopupShop shop)
    {
        GameObject root = new GameObject("Prefabs");
        // Children made under this inactive root are inactive in the hierarchy, even though Add
        // sets each of them active.
        root.SetActive(false);
        Transform parent = root.transform;
        // gamePrefabs and uiPrefabs become the GamePool and UI pools at the end; Candidate and
        // CoinEffectCollect despawn into UI.
        List<GameObject> gamePrefabs = new List<GameObject>();
        List<GameObject> uiPrefabs = new List<GameObject>();

        RoomController room = Add<RoomController>("Room", parent);
        room.roomUI = Add<RoomUI>("RoomUI", room.transform);
        // The room, its UI and its barrier are linked both ways here, before filling.
        room.roomUI.Controller = room;
        room.barrier = Add<Barrier>("Barrier", room.transform);
        room.barrier.target = room;
        gamePrefabs.Add(room.gameObject);
        gamePrefabs.Add(Add<MinerWorker>("MinerWorker", parent).gameObject);
        gamePrefabs.Add(Add<MinerMoving>("MinerMoving", parent).gameObject);
        gamePrefabs.Add(Add<MinerExploder>("MinerExploder", parent).gameObject);
        gamePrefabs.Add(Add<MovingObj>("Xe", parent).gameObject);
        gamePrefabs.Add(Add<Enemy>("Enemy", parent).gameObject);
        gamePrefabs.Add(Add<AutoRecycle>("Explosion", parent).gameObject);
        // Two miner models, each with a Skeleton child carrying SkeletonAnimator and an Animator.
        for (int i = 0; i < 2; i++)
        {
            GameObject model = new GameObject("miner_model" + i);
            model.transform.SetParent(parent, false);
            Add<SkeletonAnimator>("Skeleton", model.transform).gameObject.AddComponent<Animator>();
            gamePrefabs.Add(model);
        }
        // Twelve spine models, each with SkeletonAnimation and MeshRenderer on the same object.
        foreach (string name in new[] { "ModelCommon", "ModelNormal", "ModelCaptain", "ModelThunder", "ModelGirl1", "ModelGirl2", "ModelGirl3", "ModelSanta", "DogModel", "GunModel1", "GunModel2", "GunModel3" })
        {
            GameObject model = Add<SpineAttackmentChange>(name, parent).gameObject;
            model.AddComponent<SkeletonAnimation>();
            model.AddComponent<MeshRenderer>();
            gamePrefabs.Add(model);
        }
        uiPrefabs.Add(Add<CoinEffectCollect>("CoinEffectCollect", parent).gameObject);
        uiPrefabs.Add(Add<TienEffectCollect>("CashEffectCollect", parent).gameObject);
        PrisonerRequest request = Add<PrisonerRequest>("PrisonerRequest", parent);
        uiPrefabs.Add(request.gameObject);
        Candidate candidate = Add<Candidate>("Candidate", parent);
        // The candidate's card is a ButtonManager child with an avatar child of its own.
        Add<AvatarGen>("avatar", Add<ButtonManager>("managerCard", candidate.transform).transform);
        uiPrefabs.Add(candidate.gameObject);
        uiPrefabs.Add(Add<ScoreItem>("ScoreItem", parent).gameObject);
        foreach (string name in new[] { "ButtonManager", "ManagerPrefab" })
        {
            ButtonManager card = Add<ButtonManager>(name, parent);
            Add<AvatarGen>("avatar", card.transform);
            // The cell a card names shows with its status mark, only while the guardian is assigned.
            card.status = new GameObject("status");
            card.status.transform.SetParent(card.transform, false);
            card.workingText = Add<Text>("workingText", card.status.transform);
            uiPrefabs.Add(card.gameObject);
        }
        Mission row = Add<Mission>("Mission", parent);
        uiPrefabs.Add(row.gameObject);
        // The four pack prefabs go to the shop as itemPrefabs and into neither pool list.
        ShopItem[] packs = new ShopItem[4];
        ShopItem.ItemType[] types = { ShopItem.ItemType.ADVANCE_PACK, ShopItem.ItemType.GIRL_PACK1, ShopItem.ItemType.GIRL_PACK2, ShopItem.ItemType.GIRL_PACK3 };
        for (int i = 0; i < packs.Length; i++)
        {
            packs[i] = Add<ShopItem>(types[i].ToString(), parent);
            packs[i].itemType = types[i];
        }
        shop.itemPrefabs = packs;
        // Only the root's direct children are walked, so each top-level prefab is the scope
        // FillOwn searches.
        foreach (Transform child in parent)
        {
            foreach (MonoBehaviour behaviour in child.GetComponentsInChildren<MonoBehaviour>(true))
            {
                FillOwn(behaviour, child);
            }
        }
        // A mission row's progress shows only while the row is not done; its claim button only when it is.
        row.textProcess.transform.SetParent(row.normalView.transform, false);
        OnClick(row.completeView, row, "OnClaim");
        OnClick(room, room, "RoomClick");
        OnClick(room.roomUI.btUnlock, room.roomUI, "OnUnlockClick");
        OnClick(room.roomUI.btUpgrade, room.roomUI, "OnUpgradeClick");
        OnClick(room.roomUI.btGuardian, room.roomUI, "OnGuardianClick");
        OnClick(request, request, "OnClick");
        NewButton(candidate, "btHire", candidate, "OnHire");
        // The two card prefabs are picked out by name, and each card's OnClickDetail is bound on
        // its own ButtonManager.
        foreach (GameObject prefab in uiPrefabs)
        {
            if (prefab.name == "ButtonManager" || prefab.name == "ManagerPrefab")
            {
                OnClick(prefab, prefab.GetComponent<ButtonManager>(), "OnClickDetail");
            }
        }
        foreach (ShopItem pack in packs)
        {
            OnClick(pack, pack, "OnClick");
            OnClick(pack.btAds, pack, "OnWatchAds");
        }
        // The barrier's texts in their views, all under uiView.
        Barrier barrier = room.barrier;
        foreach (Component c in new Component[] { barrier.textCoin, barrier.textTime, barrier.textGem, barrier.unlockImg, barrier.unlockImg1 })
        {
            c.transform.SetParent(barrier.unlockView.transform, false);
        }
        foreach (Component c in new Component[] { barrier.process, barrier.textProcess, barrier.textAdsSkip, barrier.textGemSkip, barrier.textAdsCount })
        {
            c.transform.SetParent(barrier.processView.transform, false);
        }
        foreach (GameObject view in new[] { barrier.unlockView, barrier.processView, barrier.btOpen })
        {
            view.transform.SetParent(barrier.uiView.transform, false);
        }
        // The barrier's unlock, ad and gem buttons are new children of the views they belong to.
        NewButton(barrier.unlockView.transform, "btUnlock", barrier, "OnUnlockClick");
        NewButton(barrier.processView.transform, "btAds", barrier, "OnAdsClick");
        NewButton(barrier.processView.transform, "btGem", barrier, "OnGemClick");
        OnClick(barrier.btOpen, barrier, "OnOpenClick");
        // The tutorial arrows, made after filling so that the room's own texts stay its own.
        ArrowCheck1 arrow1 = Add<ArrowCheck1>("ArrowUpgrade", room.roomUI.transform);
        Text hand = Add<Text>("hand", arrow1.transform);
        hand.text = "Tap Upgrade";
        arrow1.hand = hand.gameObject;
        // The unlock arrow starts inactive, while the upgrade arrow starts active.
        ArrowCheck2 arrow2 = Add<ArrowCheck2>("ArrowUnlock", room.roomUI.transform, false);
        arrow2.thisImage = arrow2.gameObject.AddComponent<Image>();
        Add<Text>("hand", arrow2.transform).text = "Tap Unlock";
        arrow1.controller = room.roomUI;
        arrow1.btUpgrade = room.roomUI.btUpgrade;
        // The arrows keep the button sprites as they stand after filling.
        arrow1.imgSpr = room.roomUI.btUpgrade.sprite;
        arrow2.clr = room;
        arrow2.btUnlock = room.roomUI.btUnlock;
        arrow2.imgButton = room.roomUI.btUnlock.sprite;
        MyPool pool = Object.FindObjectOfType<MyPool>(true);
        // MyPool.DespawnObj takes these pool names, as in "UI".
        pool.pools.Add(new MyPool.Pool { name = "GamePool", prefabs = gamePrefabs.ToArray() });
        pool.pools.Add(new MyPool.Pool { name = "UI", prefabs = uiPrefabs.ToArray() });
    }

    // Fills every project behaviour of the scene, and those that filling adds, until none is left.
    static void FillScene()
    {
        // done ensures each behaviour is filled once, and any new behaviour in a pass sets more.
        // The loop therefore ends only after a full pass finds nothing new, which also covers
        // behaviours created by filling. If the first pass fills 40 behaviours and they add 3
        // more, the second pass fills those 3 and the third finds none.
        HashSet<MonoBehaviour> done = new HashSet<MonoBehaviour>();
        bool more = true;
        while (more)
        {
            more = false;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>(true))
            {
                if (done.Add(behaviour))
                {
                    more = true;
                    UnityHost.Fill(behaviour);
                    FillArrays(behaviour);
                }
            }
        }
    }

    // A prefab's own fields of project types point inside the prefab where it holds that type, else as Fill does.
    static void FillOwn(MonoBehaviour behaviour, Transform prefab)
    {
        // Only public instance fields that are still unset and whose type is a MonoBehaviour from
        // GameManager's assembly are matched. Unity's null check also counts destroyed objects as
        // unset.
        foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType) && field.FieldType.Assembly == typeof(GameManager).Assembly && field.GetValue(behaviour) as Object == null)
            {
                // Behaviours come in GetComponentsInChildren order, root first. The repeated null
                // check keeps the first match, and a behaviour never takes itself.
                foreach (MonoBehaviour own in prefab.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (own != behaviour && field.FieldType.IsInstanceOfType(own) && field.GetValue(behaviour) as Object == null)
                    {
                        field.SetValue(behaviour, own);
                    }
                }
            }
        }
        // Fill then handles what is still unset, so matches inside the prefab win.
        UnityHost.Fill(behaviour);
        FillArrays(behaviour);
    }

    // Unset sprite and spine data arrays get ten blank entries, past the largest index used.
    static void FillArrays(MonoBehaviour behaviour)
    {
        // Only null fields are touched, so arrays set beforehand keep their length.
        foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(behaviour) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(Sprite[]))
            {
                Sprite[] sprites = new Sprite[10];
                for (int i = 0; i < sprites.Length; i++)
                {
                    // Each sprite has a null texture and a 1 by 1 rect, and is named by field and
                    // index, such as icons3 for a field named icons.
                    sprites[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
                    sprites[i].name = field.Name + i;
                }
                field.SetValue(behaviour, sprites);
            }
            else if (field.FieldType == typeof(SkeletonDataAsset[]))
            {
                SkeletonDataAsset[] assets = new SkeletonDataAsset[10];
                for (int i = 0; i < assets.Length; i++)
                {
                    assets[i] = new SkeletonDataAsset();
                }
                field.SetValue(behaviour, assets);
            }
        }
    }
}
