/*
 * Static helpers shared by the managers: away-from-zero rounding, a cached screen-ratio flag, the
 * versioned persistent data folder where all extracted and downloaded files live, the lowercase
 * hex MD5 of a file for comparison with files.txt, and the current Unix time.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace FrameWork
{
    public class Utils
    {
        public static int RoundToInt(float f)
        {
            // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3, where Math.Round's
            // default would give 2 and -2.
            return (int)Math.Round(f, MidpointRounding.AwayFromZero);
        }

        //iphonex全面屏机型特殊计算值
        private static float adjustor = -1;

        /// <summary>
        /// -1 means not yet computed; the first call fixes the result, read from Screen at that
        /// moment, for the rest of the run. The result is 1.0 when width/height is not below 16/9,
        /// e.g. 2340x1080 (about 2.17), and 0.0 when it is below, e.g. 1024x768 (about 1.33).
        /// </summary>
        public static float GetMatchSceenAdjustor()
        {
            if (adjustor < -0.5)
            {
                float designScreenSizeRatio = 16.0f / 9.0f;//1.777778
                float ratio = (float)Screen.width / Screen.height;
                if (ratio < designScreenSizeRatio)
                {
                    adjustor = designScreenSizeRatio / ratio;
                }
                if (Math.Abs(adjustor - (-1)) < float.Epsilon)
                {
                    adjustor = 1.0f;
                }
                else
                {
                    adjustor = 0.0f;
                }
            }
            return adjustor;
        }

        public static string DataPath
        {
            get
            {
                // Ends with '/', so callers append names directly. Each Application.version gets
                // its own folder, so files extracted or downloaded for one version are not seen by
                // another.
                return string.Format("{0}/{1}/{2}/", Application.persistentDataPath, Application.productName.ToLower(), Application.version);
            }
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        public static string md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retval = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retval.Length; i++)
                {
                    // Two lowercase hex characters per byte give a 32-character string, the form
                    // CheckUpdate compares against files.txt.
                    sb.Append(retval[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, is rethrown as a plain Exception that keeps
                // only the message.
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        public static string md5file(string file, out long size)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open);
                // size is the file length in bytes, read before hashing.
                size = fs.Length;
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retval = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retval.Length; i++)
                {
                    sb.Append(retval[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <param name="isSecond">是否为秒级</param>
        /// <returns></returns>
        public static long GetTimeStamp(bool isSecond = true)
        {
            // Whole seconds or milliseconds since the Unix epoch in UTC; Convert.ToInt64 rounds to
            // the nearest value, with ties going to even, rather than truncating.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long times;
            if (isSecond)
            {
                times = Convert.ToInt64(ts.TotalSeconds);
            }
            else
            {
                times = Convert.ToInt64(ts.TotalMilliseconds);
            }
            return times;
        }
    }
}
