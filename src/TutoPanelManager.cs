/*
 * Shows one swipe-direction hint at a time on the tutorial panel. Each Swipe method hides all four
 * hints through Reset, turns on its own hint and fires the matching animator trigger. ShowText
 * shows a text object and fires its "Fade" trigger two seconds later.
 */
using UnityEngine;

public class TutoPanelManager : MonoBehaviour {

    public Animator anim;
    public GameObject swipeRight;
    public GameObject swipeLeft;
    public GameObject swipeUp;
    public GameObject swipeDown;
    public GameObject fadeText;

    public static TutoPanelManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void SwipeRight()
    {
        Reset();
        swipeRight.SetActive(true);
        anim.SetTrigger("Right");
    }
    public void SwipeLeft()
    {
        Reset();
        swipeLeft.SetActive(true);
        anim.SetTrigger("Left");
    }
    public void SwipeUp()
    {
        Reset();
        swipeUp.SetActive(true);
        anim.SetTrigger("Up");
    }

    public void SwipeDown()
    {
        Reset();
        swipeDown.SetActive(true);
        anim.SetTrigger("Down");
    }

    /// <summary>
    /// Public, so callers can also clear every hint without showing a new one.
    /// </summary>
    public void Reset()
    {
        swipeLeft.SetActive(false);
        swipeRight.SetActive(false);
        swipeUp.SetActive(false);
        swipeDown.SetActive(false);
    }

    public void ShowText()
    {
        fadeText.SetActive(true);
        Invoke("FadeText", 2);
    }

    void FadeText()
    {
        anim.SetTrigger("Fade");
    }

}
