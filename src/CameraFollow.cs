using UnityEngine;

/// <summary>
/// Follows the runner at the offset the camera starts with.
/// </summary>
public class CameraFollow : MonoBehaviour {

  public static CameraFollow Instance { get; set; }
  public Transform lookAt;
  public float smoothSpeed = 10f;
  private Vector3 offset;

  void Awake(){
    Instance = this;
  }

  void Start(){
    offset = transform.position - lookAt.position;
  }

  void Update(){
    // Eases toward its place, so lane changes and jumps are smoothed.
    transform.position = Vector3.Lerp(transform.position, lookAt.position + offset, smoothSpeed * Time.deltaTime);
  }

  public void ResetCamera(){
    transform.position = lookAt.position + offset;
  }
}
