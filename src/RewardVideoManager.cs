/*
 * Shows a rewarded video through Unity Ads and sends a completed view back to the manager that
 * asked for it. The caller passes its own name, which is stored in calledFrom and matched in the
 * result callback to call that manager's RewardPlayer. A skipped or failed ad, or one that is not
 * ready, only shows a message through UICookiesManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardVideoManager : MonoBehaviour {

    /// <summary>
    /// Holds only the latest request; a second call before the first result arrives replaces it.
    /// </summary>
    private string calledFrom = string.Empty;
    public static RewardVideoManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowRewardedAd(string arg)
    {
        calledFrom = arg;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            UICookiesManager.Instance.ShowTopIndicatorPanel("Ad failed to load\nPlease retry", 60);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // An unknown caller string finishes the ad without any reward.
                switch (calledFrom)
                {
                    case "UICookiesManager":
                        UICookiesManager.Instance.RewardPlayer();
                        break;
                    case "UIMoreCoinsManager":
                        MoreCoinsManager.Instance.RewardPlayer();
                        break;
                    case "UIGameOverManager":
                        UIGameOverManager.Instance.RewardPlayer();
                        break;
                }
                break;
            case ShowResult.Skipped:
                UICookiesManager.Instance.ShowTopIndicatorPanel("Ad Skipped", 93);
                break;
            case ShowResult.Failed:
                UICookiesManager.Instance.ShowTopIndicatorPanel("Ad failed to load\nPlease retry", 60);
                break;
        }
    }

}
