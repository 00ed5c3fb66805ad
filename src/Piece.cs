using UnityEngine;

/// <summary>
/// A track piece. length is its size along the track, 1 unit by default.
/// </summary>
public class Piece : MonoBehaviour {

    //Data
    public float length = 1f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
