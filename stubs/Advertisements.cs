// Stand-in for the UnityEngine.Advertisements ad service, which can't be had here: it plays no
// video, is ready once initialised, writes each ad shown to standard error and reports it as
// watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>
        /// The placements shown, in order.
        /// </summary>
        public static readonly List<string> shown = new List<string>();

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId);
            Debug.Log("Advertisement shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
