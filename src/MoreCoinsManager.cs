/*
 * Offers the player one extra item for watching a rewarded video, with a limit of three rewards
 * per instance because Awake resets the count. ShowPanel records which item is offered and fills
 * in the panel. GetMoreCoins hands off to RewardVideoManager, whose finished-ad callback calls
 * RewardPlayer on the shared Instance. RewardPlayer credits the in-memory save state, reopens the
 * shop, flashes the top indicator and rechecks the limit, so the watch button turns off after the
 * third reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreCoinsManager : MonoBehaviour
{
    private static MoreCoinsManager instance;
    public static MoreCoinsManager Instance { get { return instance; } set { instance = value; } }

    public GameObject panel;
    public GameObject topIndicatorPanel;
    public GameObject showVidButton;
    public GameObject disablePanel;
    public Sprite multiplierImage;
    public Image itemImage;
    public Text descText;

    private int toGain;
    private string itemtoGain;

    /// <summary>
    /// Counts rewards granted since Awake; CheckShowed compares it against 3.
    /// </summary>
    public int showed;

    // Use this for initialization
    void Awake()
    {
        showed = 0;
        instance = this;
    }

    public void ShowPanel(string witchItem)
    {
        // The amount is reset to 1 every time the panel opens.
        toGain = 1;
        itemtoGain = witchItem;
        CheckShowed();
        // Only "Multiplier" gets its own text and sprite; any other item keeps whatever the panel
        // showed last.
        if (witchItem == "Multiplier")
        {
            descText.text = "Watch reward video and get +" + toGain + "  " + witchItem;
            itemImage.sprite = multiplierImage;
        }
        panel.SetActive(true);
    }

    public void HidePanel()
    {
        panel.SetActive(false);
    }

    void CheckShowed()
    {
        if (showed >= 3)
        {
            showVidButton.SetActive(false);
            disablePanel.SetActive(true);
        }
        else
        {
            disablePanel.SetActive(false);
            showVidButton.SetActive(true);
        }
    }

    public void GetMoreCoins()
    {
        // This string must match a case in RewardVideoManager.HandleShowResult, or a finished ad
        // grants nothing.
        RewardVideoManager.Instance.ShowRewardedAd("UIMoreCoinsManager");
    }

    public void RewardPlayer()
    {
        panel.SetActive(false);
        showed++;
        if (itemtoGain == "Multiplier")
        {
            // Only the "Multiplier" item changes the save state, and it is not written to disk
            // here; with toGain 1 the indicator then reads "+1 Multipliers".
            SaveManager.Instance.state.multipliers += toGain;
        }
        UIShopManager.Instance.ShowPanel();
        topIndicatorPanel.GetComponentInChildren<Text>().text = "+" + toGain + " " + itemtoGain + "s";
        topIndicatorPanel.GetComponent<Animator>().SetTrigger("Show");
        CheckShowed();
    }
}
