/*
 * Launches the game on a tap or left click, but only before it has started.
 */
using UnityEngine;

public class TapPanel : MonoBehaviour 
{
	void Start () 
	{
		
	}

	void Update () 
	{
		if (MobileInput.Instance.Tap || Input.GetMouseButtonDown (0)) 
		{
			if (!GameManager.Instance.isGameStarted) 
			{
				GameManager.Instance.LaunchGame ();
			} 
		}
	}
}
