// Stand-ins for the analytics SDK (Tracking) and the Android permission helper: there is no phone here,
// so they record what they are asked.
using System.Collections.Generic;

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();

    public bool printLog;
    public readonly List<string> events = new List<string>();

    public void init(string appKey, string channel) { }

    public void setPrintLog(bool print) => printLog = print;

    public void setEvent(string name)
    {
        events.Add(name);
        if (printLog) UnityEngine.Debug.Log("tracking event " + name);
    }
}

public static class AndroidPermissionMgr
{
    public static List<string> permissionList = new List<string>();
    public static readonly List<string> asked = new List<string>();

    public static void StartCheckPermission(float delay) => asked.AddRange(permissionList);
}
