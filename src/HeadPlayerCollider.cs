using UnityEngine;

/// <summary>
/// No behaviour; it only carries the component on the head object.
/// </summary>
public class HeadPlayerCollider : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

}
