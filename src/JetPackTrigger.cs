/*
 * Jetpack pickup: on player contact it plays its sound, starts flight through GameManager and
 * destroys itself.
 */
using UnityEngine;

public class JetPackTrigger : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
    if(other.tag == "Player"){

    	EffectAudioManager.Instance.PlayJetpack();

      	GameManager.Instance.ActivateJetpack();
    	Destroy(gameObject);
    }
  }

}
