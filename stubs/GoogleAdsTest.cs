// Stand-in for the Google Mobile Ads wrapper script: no ad service is reached. Requesting loads an
// interstitial, and showing one, when loaded, uses it up and counts it.
using UnityEngine;

public class GoogleAdsTest : MonoBehaviour
{
    public bool loaded;
    public int shown;

    public void RequestInterstitial()
    {
        loaded = true;
    }

    public void ShowInterstitial()
    {
        if (loaded)
        {
            loaded = false;
            shown++;
        }
    }
}
