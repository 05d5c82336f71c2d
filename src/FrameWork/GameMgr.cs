namespace FrameWork
{
    /// <summary>
    /// Runs a match once a map scene has loaded.
    /// </summary>
    public class GameMgr : Singleton<GameMgr>
    {
        public void StartGame()
        {
        }
    }
}
