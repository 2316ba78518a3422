// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no network and no ads.
// A load completes half a second (30 frames) later; what is loaded, shown, hidden or destroyed is printed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top = 0 }

	public class AdSize
	{
		readonly int width, height;
		AdSize(int width, int height) { this.width = width; this.height = height; }
		public int Width { get { return width < 0 ? Screen.width : width; } }
		public int Height { get { return height; } }
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public static readonly AdSize IABBanner = new AdSize(468, 60);
		public static readonly AdSize Leaderboard = new AdSize(728, 90);
		public static readonly AdSize SmartBanner = new AdSize(-1, 50);
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		public event EventHandler<EventArgs> AdLoaded;

		/// <summary>
		/// The size and position are ignored here, while the plug-in places a banner of that size
		/// at that position. Loading uses no network either: AdLoaded fires 30 frames later.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Engine.AtFrame(30, () =>
			{
				Host.Log("ad: banner " + adUnitId + " loaded");
				if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show() { Host.Log("ad: banner " + adUnitId + " shown"); }
		public void Hide() { Host.Log("ad: banner " + adUnitId + " hidden"); }
		public void Destroy() { Host.Log("ad: banner " + adUnitId + " destroyed"); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Engine.AtFrame(30, () => { loaded = true; Host.Log("ad: interstitial " + adUnitId + " loaded"); });
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Host.Log("ad: interstitial " + adUnitId + " shown");
		}

		public void Destroy() { Host.Log("ad: interstitial " + adUnitId + " destroyed"); }
	}
}
