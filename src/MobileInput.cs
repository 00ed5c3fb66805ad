using UnityEngine;

/// <summary>
/// Reads this frame's gesture. The engine reports a touch as the left mouse button.
/// </summary>
public class MobileInput : MonoBehaviour {

  /// <summary>
  /// How far in pixels the pointer must move from where it was pressed before a swipe counts.
  /// </summary>
  private const float DEADZONE = 100.0f;

  public static MobileInput Instance { set; get; }

  private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown;
  private Vector3 startTouch;
  private bool swiping;

  public bool Tap { get { return tap; } }
  public bool SwipeLeft { get { return swipeLeft; } }
  public bool SwipeRight { get { return swipeRight; } }
  public bool SwipeUp { get { return swipeUp; } }
  public bool SwipeDown { get { return swipeDown; } }

  void Awake(){
    Instance = this;
  }

  void Update(){
    tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

    if(Input.GetMouseButtonDown(0)){
      tap = true;
      swiping = true;
      startTouch = Input.mousePosition;
    } else if(Input.GetMouseButtonUp(0)){
      swiping = false;
    }

    // One swipe per gesture, along the axis it moved most.
    if(swiping && Input.GetMouseButton(0)){
      Vector3 delta = Input.mousePosition - startTouch;
      if(delta.magnitude > DEADZONE){
        if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y)){
          if(delta.x < 0)
            swipeLeft = true;
          else
            swipeRight = true;
        } else {
          if(delta.y < 0)
            swipeDown = true;
          else
            swipeUp = true;
        }
        swiping = false;
      }
    }
  }
}
