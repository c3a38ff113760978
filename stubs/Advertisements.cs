// Stand-in for the ad service, not the service itself: no ad is shown; the placement is written to
// the log and reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ad] " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
