using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded ad for the completion panel and tells the panel whether it was watched.
/// </summary>
public class AdvertisementManager : MonoBehaviour
{
    public string placementId = "rewardedVideo";

    public void ShowAds()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        GetComponent<LevelCompletedPanelMngr>().AdFinished(result == ShowResult.Finished);
    }
}
