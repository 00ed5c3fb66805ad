/*
 * Keeps a trigger volume just ahead of and above the player every frame and collects what it
 * touches: coins and tatums each play their sound, update the score manager and are destroyed.
 */
using UnityEngine;

public class CollectorTrigger : MonoBehaviour {

	public Transform player;
	private Vector3 pos;

	void Start () {
		pos = new Vector3(transform.position.x, transform.position.y, player.position.z);
	}

	void Update () {
		pos = player.position;
		pos.z += 0.2f;
		pos.y = player.position.y + 0.5f;
		transform.position = pos;
	}

	private void OnTriggerEnter(Collider other) {
	    if(other.tag == "Coin"){
	    	EffectAudioManager.Instance.PlayCoinSound();
	        ScoreManager.Instance.UpdateCoin();
	        Destroy(other.gameObject);   
	    } else if(other.tag == "Tatum"){
    		EffectAudioManager.Instance.PlayTatumSound();
	      	Destroy(other.gameObject);
	      	ScoreManager.Instance.UpdateTatum();
    	}
	}

}
