// Stands in for the ads service (not rebuilt): every placement is ready, and an ad shows at once
// and finishes.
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
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad shown: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
