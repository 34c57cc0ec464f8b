// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network here, so no ad is ready
// unless a test's own call readies one with the result it will give; that result reaches the
// callback on a later frame.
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
        static ShowResult? ready;
        public static bool isShowing { get; private set; }

        /// <summary>For tests only: the next ad is ready and will end with this result.</summary>
        public static void Ready(ShowResult result) => ready = result;

        public static bool IsReady(string placementId) => ready != null;

        public static void Show(string placementId, ShowOptions options)
        {
            var result = ready.Value;
            ready = null;
            isShowing = true;
            Engine.updates.Take(1).Subscribe(_ =>
            {
                isShowing = false;
                options.resultCallback?.Invoke(result);
            });
        }
    }
}
