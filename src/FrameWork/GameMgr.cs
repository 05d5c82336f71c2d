using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Runs a match once a map scene has loaded: spawns one car per roster entry at the spawn
    /// points, hands the player's car to the camera, and counts the match time down while the
    /// match is on; the match is over when the time runs out or the player's car is gone.
    /// </summary>
    public class GameMgr : Singleton<GameMgr>
    {
        public const string PlayerCarPath = "Prefabs/GameCar/GameCar_";
        public const string EnemyCarPath = "Prefabs/GameCar/EnemyCar_";

        private GameObject player;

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
                enemy.GetComponent<Enemy>().enabled = false;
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
            }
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
