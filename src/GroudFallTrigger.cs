using UnityEngine;

/// <summary>
/// Turns on gravity for the parent body once the player enters, making the ground fall.
/// </summary>
public class GroudFallTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other) {
	  if(other.tag == "Player"){
	    // Requires a Rigidbody on this object or a parent.
	    GetComponentInParent<Rigidbody>().useGravity = true;
	  }
	}

}
