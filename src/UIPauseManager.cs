/*
 * Pause screen that copies the current in-game HUD texts into its own labels when shown, so it
 * displays a snapshot taken at pause time rather than live values. Resume hides the panel and
 * resumes GameManager, while returning to the menu saves the score first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseManager : MonoBehaviour 
{
	public GameObject pausePanel;
    public Text highScoreText;
    public Text scoreText;
    public Text coinsText;
    public Text tatumText;

    public Text inGameScoreText;
    public Text inGameHighScoreText;
    public Text inGameCoinsText;
    public Text inGameTatumText;

    public static UIPauseManager Instance { get; set; }

	void Awake ()
	{
		Instance = this;
	}

	public void ShowPausePanel()
	{
        // Copies the label text rather than querying ScoreManager, so the panel matches exactly
        // what the HUD showed.
        highScoreText.text = inGameHighScoreText.text;
        scoreText.text = inGameScoreText.text;
        coinsText.text = inGameCoinsText.text;
        tatumText.text = inGameTatumText.text;

		pausePanel.SetActive (true);
	}

	public void ResumeButton()
	{
		pausePanel.SetActive (false);
		GameManager.Instance.ResumeGame ();
	}

	public void GoBackToMenu()
	{
		ScoreManager.Instance.SaveScore ();
		GameManager.Instance.GoBackToMenu ();
	}

	public void SettingButton()
	{
		UISettingManager.Instance.ShowSettingsPanel ();
	}
}
