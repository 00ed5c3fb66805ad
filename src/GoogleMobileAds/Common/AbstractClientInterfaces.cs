/*
 * Declares the client interfaces that each ad format sits behind: an ad loader for custom native
 * templates, plus banners, interstitials and native express views. The three view formats report
 * load results and user actions through events rather than return values, with failures carrying
 * AdFailedToLoadEventArgs. Banner and native express clients each offer two Create overloads, one
 * anchored to an AdPosition and one placed at x/y coordinates, alongside LoadAd, show, hide and
 * destroy. Loaded custom-template ads arrive through CustomNativeEventArgs, and
 * ICustomNativeTemplateClient then reads their assets by key.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
	// Defines the client interface for AdLoader.
	public interface IAdLoaderClient
	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		void LoadAd(AdRequest request);
	}

	// Defines the client interface for BannerView.
	public interface IBannerClient {

		event EventHandler<EventArgs> OnAdLoaded;

		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event EventHandler<EventArgs> OnAdOpening;

		event EventHandler<EventArgs> OnAdClosed;

		event EventHandler<EventArgs> OnAdLeavingApplication;

		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

		void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

		void LoadAd(AdRequest request);

		void ShowBannerView();

		void HideBannerView();

		void DestroyBannerView();
	}

	// Defines the client interface for custom native templates.
	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId();

		/// <summary>
		/// Image assets come back as raw bytes rather than as a texture.
		/// </summary>
		byte[] GetImageByteArray(string key);

		/// <summary>
		/// Lists the keys that can be passed to GetText, GetImageByteArray and PerformClick.
		/// </summary>
		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}

	// Defines the client interface for InterstitialAd.
	public interface IInterstitialClient {

		event EventHandler<EventArgs> OnAdLoaded;

		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event EventHandler<EventArgs> OnAdOpening;

		event EventHandler<EventArgs> OnAdClosed;

		event EventHandler<EventArgs> OnAdLeavingApplication;

		void CreateInterstitialAd(string adUnitId);

		void LoadAd(AdRequest request);

		/// <summary>
		/// Lets callers check readiness before ShowInterstitial, as an alternative to waiting for
		/// OnAdLoaded.
		/// </summary>
		bool IsLoaded();

		void ShowInterstitial();

		void DestroyInterstitial();
	}

	// Defines the client interface for NativeExpressAdView.
	public interface INativeExpressAdClient {

		event EventHandler<EventArgs> OnAdLoaded;

		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event EventHandler<EventArgs> OnAdOpening;

		event EventHandler<EventArgs> OnAdClosed;

		event EventHandler<EventArgs> OnAdLeavingApplication;

		void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
			AdPosition position);

		void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
			int x, int y);

		void LoadAd(AdRequest request);

		void ShowNativeExpressAdView();

		void HideNativeExpressAdView();

		void DestroyNativeExpressAdView();
	}
}
