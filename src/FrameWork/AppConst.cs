using System;

namespace FrameWork
{
    /// <summary>
    /// Settings of the hot update.
    /// </summary>
    public class AppConst
    {
        /// <summary>
        /// Where files.txt and the updated files are served: the setting GAME_WEB_URL, by default a
        /// server on this machine.
        /// </summary>
        public static string WebUrl = Environment.GetEnvironmentVariable("GAME_WEB_URL") ?? "http://127.0.0.1:8080";
    }
}
