/*
 * Singleton that writes in-game HUD values into their Text fields and drives the HUD's short-lived
 * widgets: a fading indicator message, the score-modifier countdown bar and two menu canvas
 * groups. Other scripts reach it through Instance, which is set in Awake. The modifier bar works
 * together with ScoreManager. ShowModifierTimeBar fills the slider, and each DecreaseModifierTimer
 * call drains it by 0.1. Once the slider is empty, the next call resets the multiplier to 1 in
 * both the HUD and ScoreManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameManager : MonoBehaviour
{
	public Text tutamText;
	public GameObject modifier;
	public Text modifierText;
	public Text scoreText;
	public Text coinsText;
	public Text highScoreText;

	public GameObject indicatorPanel;

	public GameObject modifierTimeBar;
	public GameObject scorePanel;
	public Color yellowColor;
	public Color blackColor;

	public CanvasGroup menuGroup;
	public CanvasGroup gameMenuGroup;

	public Button modifierButton;

	public static UIGameManager Instance{ get; set;}

	void Awake ()
	{
		Instance = this;
	}

	public void UpdateTatum(int tatum)
	{
		// Shows progress out of a fixed 30, so 12 becomes "12/30".
		tutamText.text = tatum.ToString() + "/30";
	}

	public void UpdateModifier(int modifier)
	{
		modifierText.text = "x" + modifier.ToString ();
	}

	public void UpdateScore(int score)
	{
		scoreText.text = score.ToString ();
	}

	public void UpdateCoins(int coins)
	{
		coinsText.text = coins.ToString ();
	}

	public void UpdateHighScore(int score)
	{
		highScoreText.text = score.ToString ();
	}

	public void ShowInIndicatorPanel(string text, int fontSize)
	{
		// Toggling the panel off and on and moving it back to its start position restarts it from
		// a known state before the new text and the FadeIn trigger are applied.
		indicatorPanel.SetActive (false);
		indicatorPanel.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (883, -779);
		indicatorPanel.SetActive (true);
		indicatorPanel.GetComponentInChildren<Text> ().text = text;
		indicatorPanel.GetComponentInChildren<Text> ().fontSize = fontSize;
		indicatorPanel.GetComponent<Animator> ().SetTrigger ("FadeIn");
		// Cancelling any pending hide first means each new message stays up for a full 3 seconds
		// after the latest call, even when calls come in quick succession.
		CancelInvoke ("HideIndicatorPanel");
		Invoke ("HideIndicatorPanel", 3f);
	}

	void HideIndicatorPanel()
	{
		indicatorPanel.GetComponent<Animator> ().SetTrigger ("FadeOut");
	}

	public void ShowModifierTimeBar()
	{
		// Locks the button while a modifier runs, so it can't be restarted until
		// DecreaseModifierTimer empties the bar.
		modifierButton.interactable = false;
		modifier.GetComponent<Animator>().enabled = true;
		modifierTimeBar.GetComponent<Slider> ().value = modifierTimeBar.GetComponent<Slider> ().maxValue;
		modifierTimeBar.SetActive (true);
		scorePanel.GetComponent <Image>().color = yellowColor;
	}

	public void DecreaseModifierTimer()
	{
		// With maxValue 1, about ten calls reach zero, and the call after that takes the reset
		// branch.
		if (modifierTimeBar.GetComponent<Slider> ().value > 0) 
		{
			modifierTimeBar.GetComponent<Slider> ().value -= 0.1f;
		} 
		else 
		{
			// Unlocks the button and sets both the label and ScoreManager back to x1 so the two
			// stay in step.
			modifierButton.interactable = true;
			HideModifierTimer ();
			UpdateModifier (1);
			ScoreManager.Instance.UpdateModifier (1);
			modifier.GetComponent<Animator> ().enabled = false;
		}
	}

	public void HideModifierButton()
	{
		modifierButton.gameObject.SetActive (false);
	}

	public void ShowModifierButton()
	{
		modifierButton.gameObject.SetActive (true);
	}

	public void HideModifierTimer()
	{
		scorePanel.GetComponent <Image>().color = blackColor;
		modifierTimeBar.SetActive (false);
	}

	public void TurnOnMenu()
	{
		menuGroup.alpha = 1;
		menuGroup.interactable = true;
		menuGroup.blocksRaycasts = true;
	}

	public void TurnOffMenu()
	{
		// Alpha only hides the group, so interactable and blocksRaycasts are cleared as well to
		// keep a hidden menu from taking clicks.
		menuGroup.alpha = 0;
		menuGroup.interactable = false;
		menuGroup.blocksRaycasts = false;
	}

	public void TurnOnGameMenu()
	{
		gameMenuGroup.alpha = 1;
		gameMenuGroup.interactable = true;
		gameMenuGroup.blocksRaycasts = true;
	}

	public void TurnOffGameMenu()
	{
		gameMenuGroup.alpha = 0;
		gameMenuGroup.interactable = false;
		gameMenuGroup.blocksRaycasts = false;
	}

	public void EnterPause()
	{
		UIPauseManager.Instance.ShowPausePanel ();
		GameManager.Instance.PauseGame ();
	}

	public void LaunchGameButton()
	{
		// One button both starts a fresh game and resumes a paused one along with its music; a
		// running, unpaused game ignores the press.
		if (!GameManager.Instance.isGameStarted) 
		{
			GameManager.Instance.LaunchGame ();
		} 
		else if (GameManager.Instance.gamePaused) 
		{
			MusicManager.Instance.Unpause ();
			GameManager.Instance.ResumeGame ();
		}
	}
}
