/*
 * Game-over screen that shows the final score and high score. It offers a continue through a
 * rewarded video, and restarts by saving the score, unpausing music and reloading scene 0.
 * RewardPlayer counts each reward and hides the panel, and the continue button is removed from the
 * fifth reward on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIGameOverManager : MonoBehaviour
{
	public GameObject gameOverPanel;
	public Text highScoreText;
	public Text scoreText;
	public Button continueButton;

	/// <summary>
	/// Counts rewards since Awake, which is the only place it resets.
	/// </summary>
	private int rewarded;

	public static UIGameOverManager Instance{ get; set;}

	void Awake ()
	{
		rewarded = 0;
		Instance = this;
	}

	public void ShowPanel()
	{
		scoreText.text = "Score: " + ScoreManager.Instance.GetScore ().ToString ();
		highScoreText.text = "High Score: " + ScoreManager.Instance.GetHighScore().ToString ();
		gameOverPanel.SetActive (true);
	}

	public void HidePanel()
	{
		gameOverPanel.SetActive (false);
		// Clears the CanvasGroup too, so the panel is invisible and non-interactive when it is
		// next activated, until something restores it.
		gameOverPanel.GetComponent<CanvasGroup> ().alpha = 0;
		gameOverPanel.GetComponent<CanvasGroup> ().interactable = false;
		gameOverPanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	public void Continue()
	{
		RewardVideoManager.Instance.ShowRewardedAd ("UIGameOverManager");
	}

	public void RewardPlayer()
	{
		rewarded++;
		if (rewarded >= 5) 
		{
			continueButton.gameObject.SetActive (false);
		}
		HidePanel ();
	}

	public void HideContinueButton()
	{
		continueButton.gameObject.SetActive (false);
	}

	public void ShowContinueButton()
	{
		continueButton.gameObject.SetActive (true);
	}

	public void Restart()
	{
		// Saves and unpauses before LoadScene, because LoadScene(0) replaces the current scene.
		ScoreManager.Instance.SaveScore ();
        MusicManager.Instance.Unpause();
        SceneManager.LoadScene (0);
	}

	public void RateUs()
	{
		UISettingManager.Instance.Rate ();
	}

	public void Share()
	{
		UISettingManager.Instance.Share ();
	}
}
