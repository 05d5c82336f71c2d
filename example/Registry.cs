using System;
using System.Linq;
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
        Engine.Scenes[FirstScene] = () => Engine.Build("StartUp", typeof(StartUp), typeof(Login));
        Engine.Scenes["GameMain"] = Lobby;

        // Objects the code walks up from, and objects that stand outside their panel.
        Engine.Links["MainPanel.segmentImg"] = "Canvas/MainPanel/DwBtn/segmentImg";
        Engine.Links["MainPanel.yinDao_startGameBtn"] = "Canvas/MainPanel/YinDaoStartGame/yinDao_startGameBtn";
        Engine.Links["MainPanel.yinDao_taskBtn"] = "Canvas/MainPanel/YinDaoTask/yinDao_taskBtn";
        Engine.Links["MainPanel.yinDao_upLevelBtn"] = "Canvas/MainPanel/YinDaoUpLevel/yinDao_upLevelBtn";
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
        Engine.Names["MainPanel.bgAnim"] = Numbered("bgAnim_", 4);
        // Five skins for each of the ten cars.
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
        Prefab("Prefabs/Dialog/RemodelPanel", typeof(RemodelPanel));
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
        Prefab("Prefabs/Dialog/TaskPanel", typeof(TaskPanel));
        Prefab("Prefabs/Dialog/AchievementPanel", typeof(AchievementPanel));
        // Each map's first child is its lock.
        Engine.Prefabs["Prefabs/Dialog/MapPanel"] = root =>
        {
            for (int i = 0; i < 4; i++) Engine.Build(root, "grids_" + i + "/Lock");
            Engine.Build(root, "", typeof(MapPanel));
        };
        Prefab("Prefabs/Dialog/UnLockDwPanel", typeof(UnLockDwPanel));
        Prefab("Prefabs/Dialog/RankPanel", typeof(RankPanel));
        Engine.Names["BoxChouJiangPanel.allCarMaterials"] = CarMaterials();
        Engine.Prefabs["Prefabs/Dialog/BoxChouJiang"] = root =>
        {
            Engine.Build(root, "closeBtn", typeof(ClosePanel));
            Engine.Build(root, "", typeof(BoxChouJiangPanel));
        };
        Prefab("Prefabs/Dialog/RewardPanelNew", typeof(RewardPanelNew), typeof(FlyCoinAni));
        Prefab("Prefabs/Dialog/StrongerPanel", typeof(StrongerPanel));
        Prefab("Prefabs/Dialog/MatchPanel", typeof(MatchPanel));
        Prefab("Prefabs/Dialog/BattlePanel", typeof(BattlePanel));
        for (int car = 0; car < 10; car++) Prefab("Prefabs/HallPanel/Car_" + car, typeof(SkinModeRote));
        Prefab("Prefabs/UIPrefabs/Tips", typeof(Tips));
        Prefab("Prefabs/UIPrefabs/TaskPrefab", typeof(TaskPrefab), typeof(FlyCoinAni));
        Prefab("Prefabs/UIPrefabs/AchievementPrefab", typeof(AchievePrefab), typeof(FlyCoinAni));
        Prefab("Prefabs/Effect/SoundPrefab", typeof(SoundPlay));
    }

    /// <summary>The lobby: the roots the code finds in GameMain, each kept across scenes.</summary>
    static void Lobby()
    {
        Engine.Build("NotDestoryGameObject/DicIcon");
        Engine.Build("NotDestoryGameObject", typeof(NotDestoryGameObject), typeof(DontDestroyOnLoad));
        Engine.Build("UIRoot/UICamera", typeof(UnityEngine.Camera));
        Engine.Build("UIRoot/DialogRoot/NormalUI");
        Engine.Build("UIRoot/DialogRoot/LoadPanelAnim", typeof(LoadPanelAnim)).SetActive(false);
        Engine.Build("UIRoot/DialogRoot/EndGetBoxAnim", typeof(EndGetBoxAnim)).SetActive(false);
        Engine.Build("UIRoot", typeof(DontDestroyOnLoad));
        Engine.Build("ModelGroup/HallCar_0", typeof(SkinModeRote));
        Engine.Build("ModelGroup/dizuoHall");
        Engine.Build("ModelGroup/HallModelCamera", typeof(UnityEngine.Camera));
        Engine.Build("ModelGroup/Car_0", typeof(SkinModeRote)).SetActive(false);
        Engine.Build("ModelGroup/dizuoSkinPanel").SetActive(false);
        Engine.Build("ModelGroup/SkinModelCamera", typeof(UnityEngine.Camera)).SetActive(false);
        Engine.Build("ModelGroup", typeof(DontDestroyOnLoad));
        Engine.Build("SkinBG", typeof(DontDestroyOnLoad)).SetActive(false);
        Engine.Build("Canvas/MainPanel", typeof(MainPanel));
        Engine.Build("Canvas", typeof(DontDestroyOnLoad));
        Engine.Build("Canvas/SettingCurMapID_Test", typeof(SettingCurMapID_Test))
            .GetComponent<SettingCurMapID_Test>().curMapIDShowTxt.text = "0";
    }

    static void Prefab(string path, params Type[] components) =>
        Engine.Prefabs[path] = root => Engine.Build(root, "", components);

    static string[] Numbered(string prefix, int count, string suffix = "") =>
        Enumerable.Range(0, count).Select(i => prefix + i + suffix).ToArray();

    /// <summary>Five skins for each of the ten cars, car × 5 + skin.</summary>
    static string[] CarMaterials() => Enumerable.Range(0, 50).Select(i => "Car_" + i / 5 + "_Skin_" + i % 5).ToArray();
}
