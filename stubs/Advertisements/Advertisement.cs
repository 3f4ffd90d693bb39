// Stand-in for Unity Ads (legacy UnityEngine.Advertisements): shows nothing; not the real SDK.
// Every placement is ready while no ad is showing; Show plays the ad for one frame and then
// calls back Finished (Failed if an ad is already showing).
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
        public static bool isShowing { get; private set; }

        public static bool IsReady(string placementId = null) { return !isShowing; }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (isShowing)
            {
                Engine.Later(() => callback?.Invoke(ShowResult.Failed));
                return;
            }
            isShowing = true;
            Debug.Log("Ads: showing placement " + (placementId ?? "default"));
            Engine.Later(() =>
            {
                isShowing = false;
                callback?.Invoke(ShowResult.Finished);
            });
        }
    }
}
