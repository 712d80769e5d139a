// Stand-in for the crash-report service (UnityEngine.CrashLog): it logs what it is given.
namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static void Init(string appId, string version, string userId)
        {
            Debug.Log("CrashReporting.Init: " + appId);
        }
    }
}
