/*
 * Event hub shared by panels and actors: each public field is a delegate that raisers invoke with
 * ?. and listeners join with += or leave with -=. GameMgr shows the pattern. It adds BackToLobby
 * to endPanelAnim before opening EndPanel, and BackToLobby removes itself when it runs, so it
 * fires once. Because the fields are public, an assignment with = replaces all current listeners.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// The game's event hub: panels and actors subscribe to these delegates and raise them by name.
    /// </summary>
    public class DelegateMgr : Singleton<DelegateMgr>
    {
        /// <summary>
        /// Invoking this delegate may omit arguments and take these defaults. GameMgr passes the
        /// same values explicitly.
        /// </summary>
        public delegate void SettingHallCarModeState(bool carState = true, float carDepth = 90f, float carScale = 1.5f, float posY = 1.34f, bool diZuoState = true);

        public Action backToMainPanel;
        public Action<GameObject> cameraFollow;
        public Action cancelTip;
        public Action changeLanguage;
        public Action creatKillEffect;
        public Action dangerousTipAnim;
        public Action<bool> dwTipAnim;
        public Action dwYinDao;
        public Action endGetBoxAnim;
        public Action endPanelAnim;
        public Action endPanelPlayAD;
        public Action<int, int> getBoxUpdateGoldTxt;
        /// <summary>
        /// With several listeners, a Func returns only the last listener's result.
        /// </summary>
        public Func<bool> getCreatKillEffResult;
        /// <summary>
        /// Like getCreatKillEffResult, only the last listener's returned object reaches the caller.
        /// </summary>
        public Func<int, GameObject> getNeedPlayer;
        public Action<Vector3> giveForce;
        public Action<Color, float, string> giveTip;
        public Action hallPlayAD;
        public Action hideKillIcon;
        public Action loadEndPanelAD;
        public Action loadPanelAnim;
        public Action loadStrongPanelAD;
        public Action openSkinPanel;
        public Action readyGoAnim;
        public Action<int, byte[]> receiveNetMessage;
        public Action refreshMainPanel;
        public Action resetKillCoolTime;
        /// <summary>
        /// GameMgr.BackToLobby raises this with the default values once the lobby has loaded,
        /// between backToMainPanel and refreshMainPanel.
        /// </summary>
        public SettingHallCarModeState settingHallCarModeState;
        public Action showAttribute;
        public Action<int, GameObject> showBuffIcon;
        public Action<int> showGuide;
        public Action<Actor, Actor> showKillInfo;
        public Action showSkillIcon;
        public Action<bool> signinTipAnim;
        public Action<bool> skinTipAnim;
        public Action sortOverAchieve;
        public Action sortOverTask;
        public Action startGoToMainGameScene;
        public Action startPlayGame;
        public Action strongPanelAD;
        public Action strongPanelCloseAD;
        public Action strongPanelPlayAD;
        public Action taskTipAnim;
        public Action<string> unLockCar;
        public Action updateBoxIndexTxt;
        public Action updateBoxTimerTxt;
        public Action updateCurPlayerNumInfo;
        public Action<int> updateCurrentMapNameTxt;
        public Action<int> updateDiamondNumTxt;
        public Action<int> updateDiamondTxt_AchievementPanel;
        public Action<int> updateDiamondTxt_SkinPanel;
        public Action<int> updateDiamondTxt_TaskPanel;
        public Action<int> updateGoldTxt;
        public Action<int> updateGoldTxt_AchievementPanel;
        public Action<int> updateGoldTxt_SkinPanel;
        public Action<int> updateGoldTxt_TaskPanel;
        public Action<string, bool> updateHallCarMode;
        public Action<GameObject> updatePlayPaiMingTxt;
        public Action updatePlayerDwIcon;
        public Action updateRank;
        public Action updateSkillCoolImg;
        public Action updateTaskFillAmount;
        public Action updateUpTipIcon;
        public Action yinDaoAnim_TaskPanel;
    }
}
