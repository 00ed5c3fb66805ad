// Stand-in for the engine's ad service (UnityEngine.Advertisements): shows no ad and answers at once
// with the outcome set here, ready and finished unless a test sets otherwise.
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
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options.resultCallback != null) options.resultCallback(result);
        }
    }
}
