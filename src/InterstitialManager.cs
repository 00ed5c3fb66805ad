/*
 * Shows an interstitial through the Admob component on the object named AdmobInterstitialManager.
 */
using UnityEngine;

public class InterstitialManager : MonoBehaviour {

  public void ShowInterstitial(){
    GameObject.Find("AdmobInterstitialManager").GetComponent<Admob>().ShowInterstitial();
  }
}
