// Stand-in for the AdMob plug-in's interstitial component: shows no ad, it logs that one was shown.
using UnityEngine;

public class Admob : MonoBehaviour
{
    public void ShowInterstitial()
    {
        Debug.Log("Interstitial ad shown (stand-in)");
    }
}
