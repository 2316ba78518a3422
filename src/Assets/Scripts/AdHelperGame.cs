using UnityEngine;
using GoogleMobileAds.Api;

[System.Serializable]
public class AdHelperGame : MonoBehaviour {
public string adUnitIDIntersatial;
private InterstitialAd interstitial;
/// <summary>
/// True means the interstitial has not been shown yet; it is cleared after the single show.
/// </summary>
private bool isShown = true;

public void Awake()
{
     // Create an interstitial.
        interstitial = new InterstitialAd(adUnitIDIntersatial);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        // count each level's start, so that every second level shows its interstitial
        Options.InterstatialUpdate();
}

public void Update()
{
// Update runs every frame, so clearing isShown limits this object to one interstitial in its
// lifetime.
if (interstitial != null && interstitial.IsLoaded() && isShown == true && Options.InterstatialShow())
{
interstitial.Show();
isShown = false;
}
}

public void OnDestroy()
{
interstitial.Destroy();
}
}
