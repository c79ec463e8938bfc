// Stand-ins for outside code the game names but that cannot be had here:
// - UnityStandardAssets.ImageEffects.BloomOptimized, a camera effect (only its intensity is kept);
// - UnityEngine.Advertisements, the ad network: no network here, so Show answers that the ad was
//   not watched (Failed); only a test's own call to Advertisement.SetTestResult changes that;
// - the namespaces TouchControlsKit and UnityEngine.Events, which the game names but never uses.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        public float intensity;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowResult result = ShowResult.Failed;

        public static void SetTestResult(ShowResult r) => result = r;

        // The answer comes a moment later, as it would from the network.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult r = result;
            Engine.After(1f, () => options?.resultCallback?.Invoke(r));
        }
    }
}

namespace TouchControlsKit { }
namespace UnityEngine.Events { }
