/*
 * Shop panel for spending saved coins on score multipliers at 300 coins each. ShowPanel must run
 * before BuyMultiplier, because it sets the price and copies the saved coins and multipliers into
 * the local fields used for display. A purchase updates SaveManager's state at once, while the
 * coin label counts down over several frames through DecreaseCoins. Closing the shop mid-game
 * refreshes GameManager's shop item and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIShopManager : MonoBehaviour 
{
	public GameObject shopPanel;
	public Text cookiesText;
	public GameObject topIndicatorPanel;
	public Text multipliersText;

	private int coinsNbr;
	private int multipliers;
	//to buy multiplier cost 300 cookies
	private int toBuyMultiplier;

	public static UIShopManager Instance{ get; set; }

	void Awake ()
	{
		Instance = this;
	}

	public void ShowPanel()
	{
		toBuyMultiplier = 300;
		coinsNbr = SaveManager.Instance.state.coins;
		cookiesText.text = coinsNbr.ToString ();
		multipliers = SaveManager.Instance.state.multipliers;
		multipliersText.text = multipliers.ToString();
		shopPanel.SetActive (true);
	}

	public void HidePanel()
	{
		shopPanel.SetActive (false);
		if (GameManager.Instance.InGame ()) 
		{
			GameManager.Instance.UpdateShopItem ();
			GameManager.Instance.ResumeGame ();
		}
	}

	public void BuyMultiplier()
	{
		if (SaveManager.Instance.state.coins >= toBuyMultiplier) 
		{
			SaveManager.Instance.state.multipliers ++;
			SaveManager.Instance.state.coins -= toBuyMultiplier;
			topIndicatorPanel.GetComponentInChildren<Text> ().fontSize = 93;
			topIndicatorPanel.GetComponentInChildren<Text> ().text = "+1 Multiplier";
			topIndicatorPanel.GetComponent<Animator> ().SetTrigger ("Show");
			// Overwrites the increment above with the local count plus one, so the saved value
			// matches what the label shows.
			multipliers++;
			SaveManager.Instance.state.multipliers = multipliers;
			multipliersText.text = multipliers.ToString();
			StartCoroutine (DecreaseCoins(toBuyMultiplier, 10));
		} 
		else 
		{
			// Not enough coins: opens the more-coins panel, tagged "Multiplier".
			MoreCoinsManager.Instance.ShowPanel ("Multiplier");
		}
	}

	IEnumerator DecreaseCoins(int coinsToDecrease, int decreaseBy)
	{
		// Lowers the display by decreaseBy each frame; 300 in steps of 10 takes 30 frames and ends
		// exactly 300 lower.
		for (int i = 0; i < coinsToDecrease; i+= decreaseBy) 
		{
			coinsNbr -= decreaseBy;
			cookiesText.text = coinsNbr.ToString ();
			yield return null;
		}
	}
}
