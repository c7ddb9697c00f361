// Stand-in for the Unity Ads service, which can't be reached here: no ad is fetched or played.
// A video is ready and is watched to the end unless a test's own call sets otherwise.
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

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad: " + placementId);
            if (showOptions.resultCallback != null)
                showOptions.resultCallback(ready ? result : ShowResult.Failed);
        }
    }
}
