// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or shown.
// It is ready once initialized with an id; a rewarded show reports its result at once, Finished
// (an ad watched to its end) unless a test has set another.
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
        public static string gameId { get; private set; }

        /// <summary>What the next Show with options reports; a test may set it.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        /// <summary>How many ads were shown.</summary>
        public static int shown;

        public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;
        public static bool IsReady() => !string.IsNullOrEmpty(gameId);
        public static bool IsReady(string placementId) => IsReady();
        public static void Show() => shown++;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown++;
            ShowResult result = nextResult;
            nextResult = ShowResult.Finished;
            showOptions?.resultCallback?.Invoke(result);
        }

        internal static void Reset()
        {
            gameId = null;
            nextResult = ShowResult.Finished;
            shown = 0;
        }
    }
}
