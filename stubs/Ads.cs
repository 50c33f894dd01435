// Stand-ins for the four ad SDKs that src/ calls: Unity Ads (UnityEngine.Advertisements), AdMob
// (admob), Heyzap (Heyzap) and AppLovin (global namespace). No ad service is reached: a network has
// an ad ready only after the code asked it to load one, a show uses it up, and every show and every
// banner shown or removed is printed and kept in Engine.Log with its network and placement.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The ads the stand-in networks hold ready, as "network placement".</summary>
public static class AdNetworks
{
	public static readonly HashSet<string> Ready = new HashSet<string> ();

	internal static bool Show (string ad)
	{
		if (!Ready.Remove (ad))
			return false;
		Engine.Print ("ad shown: " + ad);
		return true;
	}
}

public static class AppLovin
{
	static string listener;

	/// <summary>
	/// This stub drops the key, whereas the AppLovin plugin stores it for its SDK.
	/// </summary>
	public static void SetSdkKey (string key)
	{
	}

	public static void InitializeSdk () => Engine.Print ("AppLovin initialised");

	public static void SetUnityAdListener (string gameObjectName) => listener = gameObjectName;

	public static void PreloadInterstitial () => AdNetworks.Ready.Add ("AppLovin interstitial");

	public static bool HasPreloadedInterstitial () => AdNetworks.Ready.Contains ("AppLovin interstitial");

	public static void ShowInterstitial () => AdNetworks.Show ("AppLovin interstitial");

	public static void LoadRewardedInterstitial ()
	{
		AdNetworks.Ready.Add ("AppLovin rewarded");
		Send ("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady () => AdNetworks.Ready.Contains ("AppLovin rewarded");

	public static void ShowRewardedInterstitial ()
	{
		if (AdNetworks.Show ("AppLovin rewarded")) {
			Send ("REWARDAPPROVEDINFO");
			Send ("HIDDENREWARDED");
		}
	}

	static void Send (string ev) => GameObject.Find (listener)?.SendMessage ("onAppLovinEventReceived", ev);
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>
		/// Both placements become ready at once and nothing else here adds them back, so each is
		/// used up by one show. In Unity Ads an ad becomes ready only after the SDK has loaded it.
		/// </summary>
		public static void Initialize (string gameId)
		{
			Engine.Print ("UnityAds initialised");
			AdNetworks.Ready.Add ("UnityAds video");
			AdNetworks.Ready.Add ("UnityAds rewardedVideo");
		}

		public static bool IsReady () => IsReady ("video");

		public static bool IsReady (string placementId) => AdNetworks.Ready.Contains ("UnityAds " + placementId);

		public static void Show () => Show ("video", null);

		public static void Show (string placementId, ShowOptions options)
		{
			if (AdNetworks.Show ("UnityAds " + placementId))
				options?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start (string publisherId, int options) => Engine.Print ("Heyzap initialised");
	}

	public static class HZInterstitialAd
	{
		public static void Fetch () => AdNetworks.Ready.Add ("Heyzap interstitial");

		public static bool IsAvailable () => AdNetworks.Ready.Contains ("Heyzap interstitial");

		public static void Show () => AdNetworks.Show ("Heyzap interstitial");
	}

	public static class HZIncentivizedAd
	{
		public static void Fetch () => AdNetworks.Ready.Add ("Heyzap incentivized");

		public static bool IsAvailable () => AdNetworks.Ready.Contains ("Heyzap incentivized");

		public static void Show () => AdNetworks.Show ("Heyzap incentivized");
	}
}

namespace admob
{
	public static class AdPosition
	{
		public const int TOP_CENTER = 1;
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize (320, 50);
		readonly int width, height;

		public AdSize (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public override string ToString () => width + "x" + height;
	}

	public class Admob
	{
		static readonly Admob instance = new Admob ();

		public static Admob Instance () => instance;

		public void initAdmob (string bannerID, string fullID) => Engine.Print ("AdMob initialised");

		public void loadInterstitial () => AdNetworks.Ready.Add ("AdMob interstitial");

		public bool isInterstitialReady () => AdNetworks.Ready.Contains ("AdMob interstitial");

		public void showInterstitial () => AdNetworks.Show ("AdMob interstitial");

		public void showBannerRelative (AdSize size, int position, int marginY, string instanceName) =>
			Engine.Print ($"ad shown: AdMob banner {instanceName} {size} at {position}");

		public void removeBanner (string instanceName) => Engine.Print ("ad removed: AdMob banner " + instanceName);

		public void showNativeBannerRelative (AdSize size, int position, int marginY, string nativeID, string instanceName) =>
			Engine.Print ($"ad shown: AdMob native banner {instanceName} {size} at {position}");

		public void removeNativeBanner (string instanceName) => Engine.Print ("ad removed: AdMob native banner " + instanceName);
	}
}
