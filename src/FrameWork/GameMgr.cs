using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Runs a match once a map scene has loaded: spawns one car per roster entry at the spawn
    /// points, hands the player's car to the camera, and counts the match time down while the
    /// match is on; the match is over when the time runs out or the player's car is gone. A finished
    /// match is settled once: tasks, fail count, level and a won box; a win shows the end screen, and
    /// the game then goes back to the lobby.
    /// </summary>
    public class GameMgr : Singleton<GameMgr>
    {
        public const string PlayerCarPath = "Prefabs/GameCar/GameCar_";
        public const string EnemyCarPath = "Prefabs/GameCar/EnemyCar_";

        private GameObject player;
        private bool levelChanged;

        public void StartGame()
        {
            GameData gameData = Singleton<GameData>.Instance;
            gameData.CarList.Clear();
            gameData.saveAllEnemy.Clear();
            gameData.Index = 0;
            gameData.KillNumber = 0;
            gameData.IsStart = false;
            AccountData.curGamePlayerNums = Mathf.Min(gameData.SaveAllPlayerName.Count, gameData.PosList.Count);
            // The match lasts through every stage of the shrinking track.
            gameData.RetainTime = 0;
            foreach (float stage in GameConst.nextUpdateMapTimes)
            {
                gameData.RetainTime += stage;
            }

            // The computer cars come first, so CarData numbers them from 1 and the player keeps 0.
            for (int i = 1; i < AccountData.curGamePlayerNums; i++)
            {
                GameObject enemy = SpawnCar(EnemyCarPath + Random.Range(0, AccountData.carNums), "EnemyCar_" + i, i);
                gameData.saveAllEnemy.Add(enemy);
            }

            player = SpawnCar(PlayerCarPath + AccountData.playerCurCarIndex, AccountData.gamePlayerCarName + AccountData.playerCurCarIndex, 0);
            Singleton<DelegateMgr>.Instance.cameraFollow?.Invoke(player);
            new GameObject("GameClock").AddComponent<Clock>();
        }

        private GameObject SpawnCar(string path, string name, int slot)
        {
            GameData gameData = Singleton<GameData>.Instance;
            GameObject car = Object.Instantiate(Resources.Load<GameObject>(path), gameData.PosList[slot], Quaternion.identity);
            car.name = name;
            car.tag = GameConst.CarTag;
            if (slot < gameData.InitCarLookAt.Count)
            {
                car.transform.LookAt(gameData.InitCarLookAt[slot]);
            }

            return car;
        }

        private void Tick(float deltaTime)
        {
            GameData gameData = Singleton<GameData>.Instance;
            if (!gameData.IsStart)
            {
                return;
            }

            gameData.RetainTime -= deltaTime;
            if (gameData.RetainTime <= 0 || player == null)
            {
                gameData.RetainTime = Mathf.Max(gameData.RetainTime, 0);
                gameData.IsStart = false;
                AccountData.gameIsOver = true;
                Settle(gameData.RetainTime <= 0 && player != null && AccountData.allPlayerPaiMing[0] == 0);
            }
        }

        /// <summary>
        /// A win is the clock running out with the player's car in and first in the ranking.
        /// </summary>
        private void Settle(bool win)
        {
            AccountData.ChangeTask(0);
            AccountData.ChangeAchieve(0);
            Singleton<GameData>.Instance.Stronger = false;
            levelChanged = false;
            if (!win)
            {
                AccountData.SetFailCount(1);
                BackToLobby();
                return;
            }

            AccountData.ChangeTask(1);
            AccountData.ChangeAchieve(1);
            AccountData.SetFailCount(0);
            AccountData.lastLevel = AccountData.CurLevel();
            PlayerPrefs.SetInt("LastLevel", AccountData.lastLevel);
            AccountData.LevelUp();
            levelChanged = AccountData.CurLevel() != AccountData.lastLevel;
            if (GameData.allBoxIndex.Count < GameConst.box_max_number)
            {
                GameData.allBoxIndex.Add(1);
                AccountData.SaveAllBoxIndex();
                // The first box starts its countdown, as the lobby's box button starts the next one.
                if (GameData.allBoxIndex.Count == 1)
                {
                    GameData.boxTimeM = GameConst.unlock_gold_time / 60;
                    GameData.boxTimeS = 0;
                    PlayerPrefs.SetString("unLockBoxTime", AccountData.GetCurrentTime());
                }

                AccountData.playEndGetBoxAnim = true;
            }

            Singleton<DelegateMgr>.Instance.endPanelAnim += BackToLobby;
            Singleton<UIMgr>.Instance.OpenUI("EndPanel");
        }

        /// <summary>
        /// Loads the lobby behind the loading panel, as MainPanel left it, and shows it again there.
        /// </summary>
        private void BackToLobby()
        {
            Singleton<DelegateMgr>.Instance.endPanelAnim -= BackToLobby;
            AccountData.loadTime = 2;
            Singleton<DelegateMgr>.Instance.loadPanelAnim?.Invoke();
            Singleton<SceneMgr>.Instance.ChangeScene("GameMain", sceneName =>
            {
                Singleton<UIMgr>.Instance.CloseUI(Singleton<UIMgr>.Instance.NormalUI.Find("BattlePanel").gameObject);
                Singleton<DelegateMgr>.Instance.backToMainPanel?.Invoke();
                Singleton<DelegateMgr>.Instance.settingHallCarModeState?.Invoke(true, 90f, 1.5f, 1.34f, true);
                Singleton<DelegateMgr>.Instance.refreshMainPanel?.Invoke();
                if (levelChanged)
                {
                    Singleton<UIMgr>.Instance.NormalUI.parent.Find("EndPanelUpLevel").gameObject.SetActive(true);
                }
            });
        }

        /// <summary>
        /// Counts the match down each frame of the map scene it lives in.
        /// </summary>
        private class Clock : MonoBehaviour
        {
            private void Update()
            {
                Singleton<GameMgr>.Instance.Tick(Time.deltaTime);
            }
        }
    }
}
