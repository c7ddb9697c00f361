using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads: the full-screen video between points and the rewarded video that continues a
/// lost game.
/// </summary>
public class Ads_Script : MonoBehaviour {
    public static Ads_Script current;

    void Awake()
    {
        current = this;
    }

    public bool canShowRewardedVideoAd()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowUnityRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardedResult;
        Advertisement.Show("rewardedVideo", options);
    }

    // Only a video watched to the end counts as seen.
    void HandleRewardedResult(ShowResult result)
    {
        GoogleMobileAdsDemoScript.RaiseVideoDone(result == ShowResult.Finished);
    }

    public void ShowFullScreenAd()
    {
        Advertisement.Show("video", new ShowOptions());
    }
}
