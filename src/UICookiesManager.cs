/*
 * Runs the coin panel, shown to the player as bottles: it displays the saved coin count and offers
 * two ways to earn more, a Facebook link share allowed once every 24 hours and a rewarded video.
 * The share path stores a flag and a timestamp in SaveManager, and each opening of the panel
 * checks the 24-hour window against them. Both rewards add to the saved total at once, then count
 * the on-screen number up by one per tick. ShowTopIndicatorPanel is the shared message banner,
 * which RewardVideoManager also uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;

public class UICookiesManager : MonoBehaviour {

    public static UICookiesManager Instance { get; set; }

    public GameObject coinsPanel;
    public Text cookiesText;
    public GameObject topIndicatorPanel;
    public Button fbshareForCoins;
    public Text indicatorTextfbShareForCoins;
    public Button rewardForCoins;

    int cookiesNmbr;

    DateTime currentTime;
    DateTime nextShareTime;

    /// <summary>
    /// Remaining steps of the on-screen count-up for each reward; ShowCoinsPanel resets them to 100
    /// and 200.
    /// </summary>
    int cookiesToAddFb = 100;
    int cookiesToAddRV = 200;

    void Awake()
    {
        Instance = this;
    }

    public void ShowCoinsPanel()
    {
        cookiesToAddFb = 100;
        cookiesToAddRV = 200;
        rewardForCoins.interactable = true;
        cookiesNmbr = SaveManager.Instance.state.coins;
        cookiesText.text = cookiesNmbr.ToString();
        currentTime = DateTime.Now;
        if (SaveManager.Instance.state.sharedfbforcoins)
        {
            // Within 24 hours of the last rewarded share the button stays off and the label shows
            // the time left; after that the flag is cleared and sharing is offered again.
            if (currentTime.Subtract(SaveManager.Instance.GetCoinsTimefbShare()).TotalHours < 24)
            {
                fbshareForCoins.interactable = false;
                CalculateDifTimeForCoinsFb();
            }
            else
            {
                indicatorTextfbShareForCoins.text = "Share this game with your friends and get +100";
                fbshareForCoins.interactable = true;
                SaveManager.Instance.state.sharedfbforcoins = false;
            }
        }
        else
        {
            indicatorTextfbShareForCoins.text = "Share this game with your friends and get +100";
            fbshareForCoins.interactable = true;
            SaveManager.Instance.state.sharedfbforcoins = false;
        }
        coinsPanel.SetActive(true);
    }
    public void HideCoinsPanel()
    {
        coinsPanel.SetActive(false);
    }

    public void ShareFb()
    {
        // Nothing is granted here; ShareFbResult decides once the share reports back.
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier), callback: ShareFbResult);
    }

    void ShareFbResult(IShareResult result)
    {
        // A cancelled share or an error gives no bottles.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            FailedToShareFb();
        }
        else
        {
            SuccessShareFb();
        }
    }

    public void FailedToShareFb()
    {
        // The same Text is reused for every banner, so each message sets its own font size.
        topIndicatorPanel.GetComponentInChildren<Text>().fontSize = 90;
        topIndicatorPanel.GetComponentInChildren<Text>().text = "Failed to share";
        topIndicatorPanel.GetComponent<Animator>().SetTrigger("Show");
    }

    public void SuccessShareFb()
    {
        topIndicatorPanel.GetComponentInChildren<Text>().fontSize = 93;
        topIndicatorPanel.GetComponentInChildren<Text>().text = "+ 100 Bottles";
        topIndicatorPanel.GetComponent<Animator>().SetTrigger("Show");
        AddCoins(100);
    }

    public void AddCoins(int coins)
    {
        // The coins are credited, the share is marked and timed, and the button is locked before
        // Save writes everything to disk, so the 24-hour lock survives a restart.
        SaveManager.Instance.SetCoins(SaveManager.Instance.GetCoins() + coins);
        SaveManager.Instance.state.sharedfbforcoins = true;
        SaveManager.Instance.SetCoinsTimefbShare();
        fbshareForCoins.interactable = false;
        CalculateDifTimeForCoinsFb();
        SaveManager.Instance.SetCoinsTimefbShare();
        SaveManager.Instance.Save();
        // The label then counts up one per tick until cookiesToAddFb reaches 0; the saved total is
        // already final.
        InvokeRepeating("ExecuteAddCoins", 0, 0.01f);
    }

    void ExecuteAddCoins()
    {
        cookiesNmbr++;
        cookiesToAddFb--;
        cookiesText.text = cookiesNmbr.ToString();
        if (cookiesToAddFb == 0)
        {
            CancelInvoke("ExecuteAddCoins");
        }
    }

    void CalculateDifTimeForCoinsFb()
    {
        currentTime = DateTime.Now;
        nextShareTime = SaveManager.Instance.GetCoinsTimefbShare().AddHours(24);
        // Only the hours and minutes parts of the remaining span are shown; for example 23 h 5 min
        // left reads "23 Hours and 5 Minutes".
        indicatorTextfbShareForCoins.text = "You can get more bottles after " + nextShareTime.Subtract(currentTime).Hours + " Hours and " + nextShareTime.Subtract(currentTime).Minutes + " Minutes";
    }

    public void ShowRewardVideo()
    {
        RewardVideoManager.Instance.ShowRewardedAd("UICookiesManager");
    }

    public void RewardPlayer()
    {
        topIndicatorPanel.GetComponentInChildren<Text>().fontSize = 93;
        topIndicatorPanel.GetComponentInChildren<Text>().text = "+ 200";
        topIndicatorPanel.GetComponent<Animator>().SetTrigger("Show");
        AddRewardCoins(200);
    }

    public void AddRewardCoins(int coins)
    {
        // These coins go into the in-memory state without Save, so they reach disk on the next
        // Save call.
        SaveManager.Instance.state.coins += coins;
        // The video button stays off until ShowCoinsPanel makes it interactive again.
        rewardForCoins.interactable = false;
        InvokeRepeating("ExecuteAddRewardCoins", 0, 0.01f);
    }

    void ExecuteAddRewardCoins()
    {
        cookiesNmbr++;
        cookiesToAddRV--;
        cookiesText.text = cookiesNmbr.ToString();
        if(cookiesToAddRV == 0)
        {
            CancelInvoke("ExecuteAddRewardCoins");
        }
    }


    /// <summary>
    /// fonts is the text size; the callers shown pass 60 for the two-line error and 93 for short
    /// messages.
    /// </summary>
    public void ShowTopIndicatorPanel(string content, int fonts)
    {
        topIndicatorPanel.GetComponentInChildren<Text>().fontSize = fonts;
        topIndicatorPanel.GetComponentInChildren<Text>().text = content;
        topIndicatorPanel.GetComponent<Animator>().SetTrigger("Show");
    }
}
