/*
 * Controls the settings screen: shows and hides the settings and multiple-worlds panels, toggles
 * audio, and opens the share, rate and more-apps links. The pair of sound icons mirrors
 * SaveManager's audio value, which is read in Start to set the icons. ToggleAudioButton reads that
 * same value to decide which way to switch, then calls MuteAudio or UnmuteAudio on the
 * MusicManager found in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System;

public class UISettingManager : MonoBehaviour 
{
	public GameObject settingCoverPanel;
	public GameObject soundIconActive;
	public GameObject soundIconInactive;
	public GameObject multipleWorldsPanel;

	private MusicManager musicManager;

	public static UISettingManager Instance{ get; set; }

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		// ToggleAudioButton depends on this lookup, so Start must run before the button is used.
		musicManager = FindObjectOfType<MusicManager> ();

		// Any positive saved value counts as sound on; zero or below shows the muted icon.
		if (SaveManager.Instance.GetAudio () > 0) 
		{
			soundIconActive.SetActive (true);
			soundIconInactive.SetActive (false);
		} 
		else 
		{
			soundIconActive.SetActive (false);
			soundIconInactive.SetActive (true);
		}
	}

	public void ShowSettingsPanel()
	{
		settingCoverPanel.SetActive (true);
	}

	public void HideSettingsPanel()
	{
		settingCoverPanel.SetActive (false);
	}

	public void ToggleAudioButton()
	{
		if (SaveManager.Instance.GetAudio () > 0) 
		{
			musicManager.MuteAudio ();
			soundIconActive.SetActive (false);
			soundIconInactive.SetActive (true);
		} 
		else 
		{
			musicManager.UnmuteAudio ();
			soundIconActive.SetActive (true);
			soundIconInactive.SetActive (false);
		}
	}

	public void Share()
	{
		// Shares a store listing built from this app's own identifier through the Facebook SDK.
		FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier));
	}

	public void Rate()
	{
		// Uses a market: URI, which Android hands to the installed store app.
		Application.OpenURL ("market://details?id=com.vellatra.rushcookie");
	}

	public void MoreApps()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void ShowMultipleWorlds()
	{
		multipleWorldsPanel.SetActive (true);
	}

	public void HideMultipleWorlds()
	{
		multipleWorldsPanel.SetActive (false);
	}
}
