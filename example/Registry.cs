using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The registry (design.md): what the missing scenes and prefabs hold that the code cannot do without,
/// which components each object carries and the names and counts the code reads.
/// </summary>
public static class Registry
{
    public const string FirstScene = "StartUp";

    public static void Install()
    {
        Engine.Scenes[FirstScene] = () =>
        {
            Engine.Build("StartUp", typeof(StartUp), typeof(Login), typeof(DontDestroyOnLoad));
            // The start screen's hot-update panels, kept with the starter.
            Engine.Build("StartUp/StartUpPanel/updateTip", typeof(StartUpTipPanel));
            Engine.Build("StartUp/StartUpPanel/updateFail", typeof(StartUpFailPanel));
            Engine.Build("StartUp/StartUpPanel", typeof(StartUpPanel));
            Engine.Build("MyAD", typeof(MyAD), typeof(DontDestroyOnLoad));
        };
        Engine.Scenes["GameMain"] = Lobby;
        for (int map = 0; map < GameConst.allMapNames.Length; map++) Engine.Scenes["MyMap_" + map] = Map;
        Engine.Scenes["MapNew"] = Map;

        // Objects the code walks up from, and objects that stand outside their panel.
        // The start screen's texts sit in the groups that show them.
        Engine.Links["StartUpPanel.failText"] = "~/StartUpPanel/updateFail/failText";
        Engine.Links["StartUpPanel.updateProgress"] = "~/StartUpPanel/updateInfo/updateProgress";
        Engine.Links["StartUpPanel.progressImg"] = "~/StartUpPanel/updateInfo/progressImg";
        Engine.Links["MainPanel.segmentImg"] = "Canvas/MainPanel/DwBtn/segmentImg";
        Engine.Links["MainPanel.yinDao_startGameBtn"] = "Canvas/MainPanel/YinDaoStartGame/yinDao_startGameBtn";
        Engine.Links["MainPanel.yinDao_taskBtn"] = "Canvas/MainPanel/YinDaoTask/yinDao_taskBtn";
        Engine.Links["MainPanel.yinDao_upLevelBtn"] = "Canvas/MainPanel/YinDaoUpLevel/yinDao_upLevelBtn";
        Engine.Links["MainPanel.yinDao_DwBtn"] = "Canvas/MainPanel/yinDaoDw/yinDao_DwBtn";
        Engine.Links["MainPanel.skinBg"] = "SkinBG";
        Engine.Links["RemodelPanel.yinDao_backBtn"] = "~/YinDaoBack/yinDao_backBtn";
        Engine.Links["RemodelPanel.yinDao_upLevelBtn"] = "~/YinDaoUpLevel/yinDao_upLevelBtn";
        Engine.Links["TaskPanel.taskParentObj"] = "~/TaskScroll/Viewport/taskParentObj";
        Engine.Links["TaskPanel.achieveParentObj"] = "~/AchieveScroll/Viewport/achieveParentObj";
        Engine.Links["TaskPanel.goldTxt"] = "~/GoldBar/goldTxt";
        Engine.Links["TaskPanel.yinDao_taskBtn"] = "~/YinDaoTask/yinDao_taskBtn";
        Engine.Links["TaskPanel.yinDao_backBtn"] = "~/YinDaoBack/yinDao_backBtn";
        Engine.Names["TaskPanel.curTaskFillAmount"] = Numbered("curTaskFillAmount_", Table_task.data.Count);
        Engine.Names["TaskPrefab.allTaskIcon"] = Numbered("allTaskIcon_", Table_task.data.Count);
        Engine.Names["AchievePrefab.allAchieveIcon"] = Numbered("allAchieveIcon_", Table_achievement.data.Count);
        // The battle screen: groups the code walks up from, the rank rows under playerParent, and
        // the row and kill-line templates.
        Engine.Links["BattlePanel.time"] = "~/TimeBar/time";
        Engine.Links["BattlePanel.timeTxt"] = "~/TimeBar/timeTxt";
        Engine.Links["BattlePanel.curGameNumInfo"] = "~/GameNum/curGameNumInfo";
        Engine.Links["BattlePanel.speedTxt"] = "~/SpeedBar/speedTxt";
        Engine.Links["BattlePanel.impactTxt"] = "~/ImpactBar/impactTxt";
        Engine.Links["BattlePanel.resistanceTxt"] = "~/ResistanceBar/resistanceTxt";
        Engine.Links["BattlePanel.allPlayerInfoParent"] = "~/playerParent";
        Engine.Links["BattlePanel.player_0"] = "~/playerParent/player_0";
        Engine.Links["BattlePanel.img"] = null;
        Engine.Links["BattlePanel.gameTipTxt"] = "~/gameTip/gameTipTxt";
        Engine.Links["BattlePanel.uiCamera"] = null;
        Engine.Names["BattlePanel.allSkillIcon"] = Numbered("allSkillIcon_", 7);
        Engine.Names["Actor.allCarMaterials"] = CarMaterials();
        // The skills' effect templates ride on each car, switched off: 0 the shield, then mine,
        // missile, dash, freeze ball, oil drum and smoke.
        Engine.Names["Actor.allKillEffect"] = SkillEffects;
        Engine.Names["Actor.skillModeShow"] = Numbered("skillModeShow_", 7);
        Engine.Names["Actor.skillShowIcon"] = Numbered("skillShowIcon_", 7);
        Engine.Links["RefreshProp.allSkillProps"] = null;
        // What the skills' effects are handed when they are made.
        foreach (string field in new[] { "SkillEffectManager.parent", "SkillEffectManager.actor", "SkillEffectManager.cCPar",
                     "SkillEffectDestory.actor", "Bingdan_hitManager.actor",
                     "MoveCurve.startPosPont", "MoveCurve.targetPosPoint" })
            Engine.Links[field] = null;
        // A car holds the freeze ball's impact only once it is hit.
        Engine.Attached.Add("bingDanImpactEff");
        // The hall holds one car; the game makes the chosen one's model itself.
        Engine.Attached.UnionWith(Numbered("HallCar_", 10));
        Engine.Names["SaeneObstacleManager.racetrackAllObstacles"] = Obstacles;
        Engine.Links["UpdateSprite.startBtn"] = "Canvas/MainPanel/YinDaoStartGame/yinDao_startGameBtn";
        Engine.Names["EndPanelAnimation.allXingXingFly"] = Numbered("allXingXingFly_", 5);
        Engine.Names["EndPanelAnimation.allXingXing"] = Numbered("allXingXing_", 5);
        Engine.Names["EndPanelAnimation.allBaoShi"] = Numbered("allBaoShi_", 7);
        Engine.Names["EndPanelAnimation.allChiBang"] = Numbered("allChiBang_", 7);
        Engine.Names["EndPanelAnimation.allDwImages"] = Numbered("allDwImages_", 7);
        Engine.Names["EndPanelAnimation.allRibbon"] = Numbered("allRibbon_", 7);
        Engine.Names["EndPanelUpLevelAnim.allDwSprites"] = Numbered("allDwSprites_", Table_level.data.Count);
        Engine.Names["MainPanel.bgAnim"] = Numbered("bgAnim_", 4);
        // The garage's cars are its buttons, beside the divider (first) under carParent.
        Engine.Names["GaragePanel.carBtns"] = Numbered("carParent/Car_", 10);
        Engine.Names["GaragePanel.allCars"] = Numbered("carParent/Car_", 10);
        Engine.Links["GaragePanel.lineBg"] = "~/carParent/lineBg";
        // The skin panel finds its car model in the scene; each of the five skin slots holds a look
        // button (with its picture) and a buy button (with its price and currency icon).
        Engine.Links["SkinPanel.skinCarModel"] = null;
        Engine.Links["SkinPanel.skinCamera"] = null;
        Engine.Names["SkinPanel.Car_02_Materials"] = CarMaterials();
        Engine.Names["SkinPanel.allSkinBtns"] = Numbered("Skins/Skin_", 5, "/LookBtn");
        Engine.Names["SkinPanel.allSkinImages"] = Numbered("Skins/Skin_", 5, "/LookBtn");
        Engine.Names["SkinPanel.allSkinGoldTxt"] = Numbered("Skins/Skin_", 5, "/BuyBtn/GoldTxt");
        Engine.Names["SkinPanel.allSkinMoneyIcon"] = Numbered("Skins/Skin_", 5, "/BuyBtn/MoneyIcon");
        Engine.Names["MapPanel.grids"] = Numbered("grids_", 4);
        Engine.Names["UnLockDwPanel.allDwItems"] = Numbered("allDwItems_", Table_level.data.Count);
        Engine.Names["MainPanel.allCarMaterials"] = CarMaterials();

        Prefab("Prefabs/Dialog/SettingPanel", typeof(SetUpPanel));
        Guided("Prefabs/Dialog/RemodelPanel", typeof(RemodelPanel), "YinDaoBack", "YinDaoUpLevel");
        Engine.Prefabs["Prefabs/Dialog/GaragePanel"] = root =>
        {
            Engine.Build(root, "carParent/lineBg");
            Engine.Build(root, "", typeof(GaragePanel));
        };
        Engine.Prefabs["Prefabs/Dialog/SkinPanel"] = root =>
        {
            Engine.Build(root, "", typeof(SkinPanel));
            foreach (UnityEngine.GameObject tip in root.GetComponent<SkinPanel>().allTipPanel) tip.SetActive(false);
        };
        Guided("Prefabs/Dialog/TaskPanel", typeof(TaskPanel), "YinDaoTask", "YinDaoBack");
        Prefab("Prefabs/Dialog/AchievementPanel", typeof(AchievementPanel));
        // Each map's first child is its lock.
        Engine.Prefabs["Prefabs/Dialog/MapPanel"] = root =>
        {
            for (int i = 0; i < 4; i++) Engine.Build(root, "grids_" + i + "/Lock");
            Engine.Build(root, "", typeof(MapPanel));
        };
        // The rank ladder's guide and its rows' reward tips wait hidden.
        Engine.Prefabs["Prefabs/Dialog/UnLockDwPanel"] = root =>
        {
            for (int i = 0; i < Table_level.data.Count; i++) Engine.Build(root, "allDwItems_" + i + "/Tip").SetActive(false);
            Engine.Build(root, "DwYinDao").SetActive(false);
            Engine.Build(root, "", typeof(UnLockDwPanel));
        };
        Prefab("Prefabs/Dialog/RankPanel", typeof(RankPanel));
        Engine.Names["BoxChouJiangPanel.allCarMaterials"] = CarMaterials();
        Engine.Prefabs["Prefabs/Dialog/BoxChouJiang"] = root =>
        {
            Engine.Build(root, "closeBtn", typeof(ClosePanel));
            Engine.Build(root, "", typeof(BoxChouJiangPanel));
        };
        Prefab("Prefabs/Dialog/RewardPanelNew", typeof(RewardPanelNew), typeof(FlyCoinAni));
        // The boost panel: the receive button sits in its labelled frame; the start text is known by
        // its tag, and with its Button off the panel takes its click.
        Engine.Links["StrongerPanel.receiveBtn"] = "~/receiveBtn/Button";
        Engine.Links["StrongerPanel.titleTxt"] = "~/strongTitleTxt";
        Engine.Prefabs["Prefabs/Dialog/StrongerPanel"] = root =>
        {
            Engine.Build(root, "receiveBtn", typeof(UnityEngine.UI.Text));
            Engine.Build(root, "", typeof(StrongerPanel));
            GameObject start = root.GetComponent<StrongerPanel>().startBtn.gameObject;
            start.tag = "StronggerStart";
            start.GetComponent<UnityEngine.UI.Button>().enabled = false;
        };
        Prefab("Prefabs/Dialog/MatchPanel", typeof(MatchPanel));
        Engine.Prefabs["Prefabs/Dialog/EndPanel"] = root =>
        {
            for (int i = 0; i < 5; i++) Engine.Build(root, "allXingXingFly_" + i, typeof(XinXinFlyAnim));
            Engine.Build(root, "", typeof(EndPanelAnimation));
        };
        Engine.Prefabs["Prefabs/Dialog/BattlePanel"] = root =>
        {
            Engine.Build(root, "killIcon");
            // The kill line's label is named by its text key; the tip's text sits inside the tip;
            // leftTop holds the half-extents of the screen, where the name tags show.
            Engine.Build(root, "killInfo/kill", typeof(UnityEngine.UI.Text));
            Engine.Build(root, "gameTip/gameTipTxt", typeof(UnityEngine.UI.Text));
            Engine.Build(root, "SupportView/leftTop").transform.localPosition = new Vector3(-Screen.width / 2f, Screen.height / 2f, 0);
            Engine.Build(root, "Joystick", typeof(Joystick));
            Engine.Build(root, "", typeof(BattlePanel));
            root.GetComponent<BattlePanel>().playerPre.SetActive(false);
        };
        for (int skill = 0; skill < SkillEffects.Length; skill++)
        {
            Engine.Prefabs["Prefabs/SkillProps/New/SkillProp_" + skill] = root =>
            {
                root.tag = "Prop";
                Engine.Build(root, "", typeof(BoxCollider), typeof(Prop));
            };
        }
        Engine.Prefabs[FrameWork.MapMgr.PixelPath] = root =>
        {
            root.tag = "Pixel";
            Engine.Build(root, "", typeof(BoxCollider), typeof(PickUpItem));
        };
        for (int car = 0; car < 10; car++)
        {
            Car(FrameWork.GameMgr.PlayerCarPath + car, typeof(Player));
            Car(FrameWork.GameMgr.EnemyCarPath + car, typeof(Enemy), typeof(BehaviorDesigner.Runtime.BehaviorTree));
        }
        for (int car = 0; car < 10; car++) Prefab("Prefabs/HallPanel/Car_" + car, typeof(SkinModeRote));
        Prefab("Prefabs/UIPrefabs/Tips", typeof(Tips));
        // The confirm dialog knows its buttons by their names.
        Engine.Links["TipsUI.closeBtn"] = "~/Close";
        Engine.Links["TipsUI.sureBtn"] = "~/Button";
        Engine.Prefabs["Prefabs/Dialog/TipsUI"] = root =>
        {
            Engine.Build(root, "Close", typeof(UnityEngine.UI.Image));
            Engine.Build(root, "Button", typeof(UnityEngine.UI.Image));
            Engine.Build(root, "Button/Text", typeof(UnityEngine.UI.Text));
            Engine.Build(root, "", typeof(TipsUI));
        };
        Prefab("Prefabs/UIPrefabs/TaskPrefab", typeof(TaskPrefab), typeof(FlyCoinAni));
        Prefab("Prefabs/UIPrefabs/AchievementPrefab", typeof(AchievePrefab), typeof(FlyCoinAni));
        Prefab("Prefabs/Effect/SoundPrefab", typeof(SoundPlay));
    }

    /// <summary>The lobby: the roots the code finds in GameMain, each kept across scenes.</summary>
    static void Lobby()
    {
        // Every lobby root is kept across scenes: back from a match, they are already there.
        if (Engine.FindPath("Canvas") != null) return;
        Engine.Build("NotDestoryGameObject/DicIcon");
        Engine.Build("NotDestoryGameObject", typeof(NotDestoryGameObject), typeof(DontDestroyOnLoad));
        Engine.Build("UIRoot/UICamera", typeof(UnityEngine.Camera));
        Engine.Build("UIRoot/DialogRoot/NormalUI");
        Engine.Build("UIRoot/DialogRoot/LoadPanelAnim", typeof(LoadPanelAnim)).SetActive(false);
        Engine.Build("UIRoot/DialogRoot/EndGetBoxAnim", typeof(EndGetBoxAnim)).SetActive(false);
        Engine.Build("UIRoot/DialogRoot/LoadPanelAnim/LoadIcon", typeof(LoadAnim));
        Engine.Build("UIRoot/DialogRoot/EndGetBoxAnim/lightBg", typeof(MyRote));
        Engine.Build("UIRoot/DialogRoot/EndPanelUpLevel", typeof(EndPanelUpLevelAnim)).SetActive(false);
        Engine.Build("UIRoot", typeof(DontDestroyOnLoad));
        Engine.Build("ModelGroup/HallCar_0", typeof(SkinModeRote));
        Engine.Build("ModelGroup/dizuoHall");
        Engine.Build("ModelGroup/HallModelCamera", typeof(UnityEngine.Camera));
        Engine.Build("ModelGroup/Car_0", typeof(SkinModeRote)).SetActive(false);
        Engine.Build("ModelGroup/dizuoSkinPanel").SetActive(false);
        Engine.Build("ModelGroup/SkinModelCamera", typeof(UnityEngine.Camera)).SetActive(false);
        Engine.Build("ModelGroup", typeof(DontDestroyOnLoad));
        Engine.Build("SkinBG", typeof(DontDestroyOnLoad)).SetActive(false);
        Engine.Build("Canvas/MainPanel/startBtn", typeof(ButtonAnim));
        Engine.Build("Canvas/MainPanel/YinDaoStartGame/GuideAnim", typeof(UpdateSprite));
        Engine.Build("Canvas/MainPanel/GoldBar", typeof(GoldMainPrefabManager));
        Engine.Build("Canvas/MainPanel/OnlineReward", typeof(SkillCoolingManager));
        Engine.Build("Canvas/MainPanel", typeof(MainPanel), typeof(MatchSaveArea));
        // The tutorial's pointers wait hidden until their step shows them.
        foreach (string guide in new[] { "YinDaoStartGame", "YinDaoTask", "YinDaoUpLevel" }) Engine.FindPath("Canvas/MainPanel/" + guide).SetActive(false);
        Engine.Build("Canvas", typeof(DontDestroyOnLoad));
        Engine.Build("Canvas/SettingCurMapID_Test", typeof(SettingCurMapID_Test))
            .GetComponent<SettingCurMapID_Test>().curMapIDShowTxt.text = "0";
    }

    /// <summary>A map scene: spawn points, four track pieces on the wall layer, the water, the edge and the camera.</summary>
    static void Map()
    {
        const int players = 10;
        var spawns = Enumerable.Range(0, players)
            .Select(i => new Vector3(8 * Mathf.Cos(i * 2 * Mathf.PI / players), 0.5f, 8 * Mathf.Sin(i * 2 * Mathf.PI / players))).ToList();
        BornPosition born = Engine.Build("BornPosition", typeof(BornPosition)).GetComponent<BornPosition>();
        typeof(BornPosition).GetField("postion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(born, spawns);
        born.initLookAt = spawns.Select(p => new Vector3(0, 0.5f, 0)).ToList();
        born.yPosUpZ = 12;
        born.yPosDownZ = -12;
        for (int i = 0; i < 4; i++)
        {
            GameObject piece = Engine.Build("Map/Racetrack" + i, typeof(BoxCollider));
            piece.layer = FrameWork.MapMgr.WallLayerIndex;
            piece.transform.position = new Vector3(i % 2 == 0 ? -10 : 10, 0, i < 2 ? 10 : -10);
            piece.GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            // A piece's pivot is its surface, the height cars ride at.
            piece.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
        }
        Engine.Build("Map/Water", typeof(DeadArea), typeof(BoxCollider)).transform.position = new Vector3(0, -5, 0);
        for (int i = 0; i < Obstacles.Length; i++)
        {
            GameObject obstacle = Engine.Build("Map/Obstacles/" + Obstacles[i], typeof(BoxCollider), typeof(Obstacle));
            obstacle.tag = "Obstacle";
            obstacle.transform.position = new Vector3(-6 + 6 * i, 0.5f, 4);
        }
        Engine.Build("Map/Obstacles", typeof(SaeneObstacleManager));
        RefreshProp props = Engine.Build("Map/Props", typeof(RefreshProp)).GetComponent<RefreshProp>();
        props.allSkillProps = Enumerable.Range(0, SkillEffects.Length)
            .Select(i => Resources.Load<GameObject>("Prefabs/SkillProps/New/SkillProp_" + i)).ToArray();
        typeof(RefreshProp).GetField("postion", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(props, new[] { new Vector3(-4, 0.5f, -4), new Vector3(4, 0.5f, -4) }.ToList());
        Engine.Build("Map/Edge", typeof(EmptyWallManager), typeof(BoxCollider));
        GameObject camera = Engine.Build("Main Camera", typeof(Camera), typeof(Follow));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 30, -30);
        camera.transform.rotation = Quaternion.Euler(50, 0, 0);
        Follow follow = camera.GetComponent<Follow>();
        follow.disY = 12;
        follow.disZ = 10;
    }

    static readonly string[] SkillEffects = { "myHuDun", "DiLei", "DaoDan", "ChongCi", "BingDan", "YouQiTong", "YanWuDan" };
    /// <summary>The map's obstacles, each named by its Table_obstacle ID.</summary>
    static readonly string[] Obstacles = { "tree_50", "Cone_8", "TirePile_9" };

    /// <summary>
    /// A car: tagged Car, with its collider and rigidbody, and its skills' switched-off effect
    /// templates, models (the oil drum's and smoke's fly in a curve) and icons.
    /// </summary>
    static void Car(string path, params Type[] components) =>
        Engine.Prefabs[path] = root =>
        {
            root.tag = "Car";
            root.AddComponent<Rigidbody>();
            root.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
            Engine.Build(root, SkillEffects[0], typeof(SkillEffectDestory));
            // The freeze ball's impact template, which thaws the car it lands on.
            Engine.Build(root, SkillEffects[4] + "/bingDanImpactEff", typeof(Bingdan_hitManager)).SetActive(false);
            // The missile, the freeze ball and the two zones hit as triggers; the mine by collision.
            for (int i = 1; i < SkillEffects.Length; i++)
                Engine.Build(root, SkillEffects[i], typeof(Rigidbody), typeof(BoxCollider), typeof(SkillEffectManager))
                    .GetComponent<BoxCollider>().isTrigger = i == 2 || i >= 4;
            Engine.Build(root, "effectGuangQuan", typeof(SkillEffectManager));
            foreach (SkillEffectManager effect in root.GetComponentsInChildren<SkillEffectManager>())
            {
                effect.moveSpeed = 30;
                effect.showTime = 3;
            }
            Engine.Build(root, "skillModeShow_5", typeof(MoveCurve));
            Engine.Build(root, "skillModeShow_6", typeof(MoveCurve));
            Engine.Build(root, "", components);
            Actor actor = root.GetComponent<Actor>();
            foreach (GameObject template in actor.allKillEffect.Concat(actor.skillModeShow).Concat(actor.skillShowIcon)) template.SetActive(false);
            actor.effectGuangQuan.SetActive(false);
        };

    static void Prefab(string path, params Type[] components) =>
        Engine.Prefabs[path] = root => Engine.Build(root, "", components);

    /// <summary>A panel whose tutorial pointer groups wait hidden until their step shows them.</summary>
    static void Guided(string path, Type panel, params string[] guides) =>
        Engine.Prefabs[path] = root =>
        {
            Engine.Build(root, "", panel);
            foreach (string guide in guides) root.transform.Find(guide).gameObject.SetActive(false);
        };

    static string[] Numbered(string prefix, int count, string suffix = "") =>
        Enumerable.Range(0, count).Select(i => prefix + i + suffix).ToArray();

    /// <summary>Five skins for each of the ten cars, car × 5 + skin.</summary>
    static string[] CarMaterials() => Enumerable.Range(0, 50).Select(i => "Car_" + i / 5 + "_Skin_" + i % 5).ToArray();
}
