// A plain stand-in for the ad service: the rewarded video is always ready and is shown to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad: " + placementId + " shown to its end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
