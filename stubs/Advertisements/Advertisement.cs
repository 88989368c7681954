// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy 2.x/3.x API): no network. After Initialize
// every placement is ready; Show completes at once, calling the ShowOptions.resultCallback with
// ShowResult.Finished before it returns (so isShowing is never true when the caller looks).
using System;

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
        static bool showing;

        static Advertisement()
        {
            UnityEngine.Host.Engine.Resetting += () =>
            {
                initialized = false;
                showing = false;
            };
        }

        public static bool isSupported
        {
            // Always true in this stub, whereas Unity Ads reports true only on platforms it
            // supports.
            get { return true; }
        }

        public static bool isInitialized
        {
            get { return initialized; }
        }

        public static bool isShowing
        {
            get { return showing; }
        }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("ads (Unity): initialized " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !showing;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!IsReady(placementId))
            {
                Debug.Log("ads (Unity): " + placementId + " not ready");
                Report(showOptions, ShowResult.Failed);
                return;
            }
            showing = true;
            Debug.Log("ads (Unity): shown " + placementId + ", finished");
            showing = false;
            Report(showOptions, ShowResult.Finished);
        }

        static void Report(ShowOptions showOptions, ShowResult result)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
