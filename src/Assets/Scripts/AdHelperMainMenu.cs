/*
 * Runs the menu-scene ads: a top banner with an on-screen toggle button, and an interstitial that
 * is recreated and reloaded every 45 seconds. Awake picks the banner size, starts loading the
 * banner, and then sizes and places the button from the banner's pixel rectangle, so SetCurrentAd
 * has to run before GetAdSize. FixedUpdate drives everything after that. It counts down the
 * 15-second hide timer, shows the banner once it has loaded, shows the interstitial whenever one
 * is ready, and finally lets the active menu panel force the banner on or off.
 */
using UnityEngine;
using GoogleMobileAds.Api;

[System.Serializable]
public class AdHelperMainMenu : MonoBehaviour {
private BannerView bannerView;
public string adUnitIDSmall;//small banner ID
public string adUnitIDIntersatial;//intersatial ID
public SizeOfAd sizeOfAd;// size og small banner
private InterstitialAd interstitial;
private AdSize currentAd;
private GUITexture button;//small banner show/hide button
private float timer;// time of small banner disable
/// <summary>
/// Counts down in FixedUpdate; once it drops below zero, StartInterstatial resets it to 45 and
/// requests a fresh interstitial.
/// </summary>
private float interstatialTimer = 45;// time to run intersatial

private bool isShown =false;
private bool isLoaded = false;

public GameObject mainMenu;
public GameObject options;
public GameObject zoneList;
public GameObject zone1;
public GameObject zone2;
public GameObject zone3;
public GameObject zone4;
public GameObject credits;

public void Awake () {
SetCurrentAd();
bannerView = new BannerView(adUnitIDSmall, currentAd, AdPosition.Top);	
    AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // LoadComplete marks the banner as loaded and reveals the button; until then neither
        // FixedUpdate nor ShownOnDifferentMenus will show the banner.
        bannerView.AdLoaded += (sender, args) => LoadComplete();

				button = gameObject.GetComponentInChildren<GUITexture>();
				button.enabled = false;
	SetButtonScale();
	SetButtonPosition();
	}
	public void FixedUpdate () {
				if (timer > 0)timer -= Time.deltaTime;// small banner show/hide timer
				if (timer <= 0 && isShown ==false && isLoaded == true)
				{
				Show();//displays small banner after timer
				}
				if (interstatialTimer >=0) interstatialTimer -= Time.deltaTime;// run interstatial timer
				if (interstatialTimer < 0) StartInterstatial();//run intersatial
				if (interstitial != null && interstitial.IsLoaded())// displya intersatial
				{
				interstitial.Show();
				}
				ShownOnDifferentMenus();// on what menu is small banner to be shown
					}
	
	public Rect GetAdSize()
	{
	float xPos = 0;
	float yPos = 0;
	// Ad sizes are in density-independent units and are converted to pixels against a 160 dpi
	// baseline. For example, a 320x50 size on a screen bucketed at 480 dpi becomes 960x150, is
	// then clamped to the screen, and is centred horizontally at the top (y = 0).
	float adWidth = currentAd.Width;
	float adHeight = currentAd.Height;
	float dpi = GetDPI();
	// GetDPI returns 0 for screens under 80 dpi; treating that as 160 keeps the scale factor at 1
	// instead of collapsing the rectangle to zero.
	if (dpi == 0) dpi = 160;
	adWidth = adWidth * (dpi / 160);
	adHeight = adHeight *( dpi / 160) ;
	if (adWidth > Screen.width) adWidth = Screen.width;
	if (adHeight > Screen.height) adHeight = Screen.height;
	xPos = (Screen.width / 2f) - (adWidth / 2);
	yPos = 0;
	Rect adRect = new Rect(xPos, yPos, adWidth, adHeight);
	return adRect;

	}
	public void Hide()
	{
	// Hiding starts a 15-second wait before FixedUpdate or ShownOnDifferentMenus may show the
	// banner again.
	timer = 15;
	bannerView.Hide();
	button.enabled = false;
	isShown = false;
	}
	
	public void Show()
	{
	bannerView.Show();
	button.enabled = true;
	isShown = true;
	}
	
	public void SetButtonPosition()
	{
	Rect adRect = GetAdSize();
	// Pixel insets count up from the bottom of the screen, so y subtracts the banner's bottom edge
	// plus two scaled button heights from Screen.height, placing the button below the banner.
	float xPos = (Screen.width-adRect.x)+(2*guiTexture.texture.width*transform.localScale.x);
	Rect insetX = guiTexture.pixelInset;
	insetX.x = xPos;
	guiTexture.pixelInset = insetX;
	float yPos = Screen.height - (adRect.y + adRect.height + (2*guiTexture.texture.height*transform.localScale.y));
	Rect insetY = guiTexture.pixelInset;
	insetY.y = yPos;
	guiTexture.pixelInset = insetY;
	}
	
	public void SetButtonScale()
	{
	Rect adRect = GetAdSize();// get coordinates and size of ad on display
	SizeControlls baseSizeControll = gameObject.GetComponent<SizeControlls>();// get script to scale button
	// The button is sized to 40% of the banner's pixel height, expressed as a fraction of screen
	// height; a 150 px banner on a 1920 px screen gives 60 / 1920 = 0.03125.
	baseSizeControll.percentOfScreenHeight = (adRect.height * 0.4f) / (Screen.height*1.0f);// make scale 
	baseSizeControll.SetScale();// set new scale
	}

	
	
	public void LoadComplete()
	{
	isLoaded = true;
	button.enabled = true;
	}
	
	public void SetCurrentAd()// set size of small banner
	{
	// An enum value with no case here leaves currentAd unchanged.
	switch (sizeOfAd)
	{
	case SizeOfAd.Banner:
	currentAd = AdSize.Banner;
	break;
	case SizeOfAd.MediumRectangle:
	currentAd = AdSize.MediumRectangle;
	break;
	case SizeOfAd.IABBanner:
	currentAd = AdSize.IABBanner;
	break;
	case SizeOfAd.Leaderboard:
	currentAd = AdSize.Leaderboard;
	break;
	case SizeOfAd.SmartBanner:
	currentAd = AdSize.SmartBanner;
	break;
	}
	}

	public float GetDPI()// calculates screen resolution size (small,medium large )
	{
	float dpi = Screen.dpi;
	float dpiSize;
	// Maps ranges of reported dpi to fixed density values: 300 becomes 320, 250 becomes 240, and
	// anything under 80, including a reported 0, gives 0.
	if (dpi >= 580) dpiSize = 640;
	else if (dpi >= 400) dpiSize = 480;
	else if (dpi >= 290) dpiSize = 320;
	else if(dpi >= 220) dpiSize = 240;
	else if(dpi >= 140) dpiSize = 160;
	else if(dpi >= 80) dpiSize = 120;
	else dpiSize = 0;
	return dpiSize;
	}
	
	public void StartInterstatial()// run intersatial
	{
	interstatialTimer = 45;
	// The previous interstitial is destroyed before it is replaced by a new one.
	if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitIDIntersatial);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
	}
	
	public void ShownOnDifferentMenus()// show on which screen small banner should be visble
	{
	// The checks run in order, and each one reads the isShown value left by the ones before it.
	// The main menu and options panels show the banner only after it has loaded and the timer has
	// expired. Any zone or credits panel hides it, which also restarts the 15-second timer.
	if (isShown == false && mainMenu.activeSelf == true && isLoaded == true && timer <= 0)Show();
	if (isShown == false && options.activeSelf == true && isLoaded == true && timer <= 0)Show();
	if (isShown == true && zoneList.activeSelf == true) Hide();
	if (isShown == true && zone1.activeSelf == true) Hide();
	if (isShown == true && zone2.activeSelf == true) Hide();
	if (isShown == true && zone3.activeSelf == true) Hide();
	if (isShown == true && zone4.activeSelf == true) Hide();
	if (isShown == true && credits.activeSelf == true) Hide();
	}
	
	public void OnDestroy()
	{
	bannerView.Destroy();
	if (interstitial != null) interstitial.Destroy();
	}
}
