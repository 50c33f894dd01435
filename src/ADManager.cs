/*
 * Sets up AdMob, Unity Ads, Heyzap and AppLovin on a single persistent Unity object, and gives
 * scene code static methods to show and hide ads, share the app, and open store pages. Awake
 * removes any extra ADManager, and Start keeps this one across scene loads, so one Update loop
 * handles the AdMob interstitial that the static showInterstitial flag asks for. A nonzero
 * PlayerPrefs "RemoveAD" value stops every ad call here except ShowRewardedAd. BackPress, Failed,
 * Cleared and Paused each try the networks in a fixed order and show at most one ad per call.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using Heyzap;

public class ADManager : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts can request an interstitial without a reference to this object;
	/// Update clears it once an AdMob interstitial has been shown.
	/// </summary>
	public static bool showInterstitial = false;
	
	/// <summary>
	/// Reassigned on each ShareURL call and kept in these shared statics afterwards.
	/// </summary>
	public static AndroidJavaClass pluginClass;
	public static AndroidJavaObject jObject;
	// Use this for initialization
	void Start ()
	{
		Time.timeScale=1f;
		// Keeps this object when a new scene loads; copies arriving with later scenes remove
		// themselves in Awake.
		DontDestroyOnLoad (gameObject);

		//admob
		admob.Admob.Instance ().initAdmob ("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		// Starts loading early so isInterstitialReady can turn true before Update first checks it.
		admob.Admob.Instance ().loadInterstitial ();

		//unity
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

		// Start heyzap SDK
		HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		
		// Request an interstitial ad
		HZInterstitialAd.Fetch ();

		AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk ();
		AppLovin.PreloadInterstitial ();
		// AppLovin event strings, handled by onAppLovinEventReceived below, are sent to the
		// GameObject named here.
		AppLovin.SetUnityAdListener ("ApplovinRewarded");
		AppLovin.LoadRewardedInterstitial ();
	
		// Requests one interstitial as soon as AdMob reports one ready, and shows the top banner
		// unless ads are removed.
		showInterstitial = true;
		ShowBanner (admob.AdPosition.TOP_CENTER);
	}
	
	void Awake ()
	{
		// The count includes this instance, so a value above one means an ADManager already exists
		// and this newer copy is destroyed.
		if (FindObjectsOfType<ADManager> ().Length > 1) {
			Destroy (gameObject);
		} 
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			// Shows once, loads the next ad right away and clears the flag, so only one
			// interstitial appears per request.
			if (showInterstitial && admob.Admob.Instance ().isInterstitialReady ()) {
				//show ad
				admob.Admob.Instance ().showInterstitial ();
				admob.Admob.Instance ().loadInterstitial ();
				showInterstitial = false;
			} else {
				// When no show is pending, or the ad is not ready yet, the load request is
				// repeated every frame.
				admob.Admob.Instance ().loadInterstitial ();
			}
		}
	}
	
	public static void ShareURL ()
	{
		pluginClass = new AndroidJavaClass ("com.myplugin.test.ShareClass");
		jObject = pluginClass.CallStatic<AndroidJavaObject> ("instance");
		// Passes the product name and a store link built from the bundle identifier to the Java
		// share plugin, so this works only where AndroidJavaClass is available.
		jObject.Call ("ShareOnClick", Application.productName + "\n" + "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);

	}
	
	
	public static void HideAllADS ()
	{
		// Hides only the AdMob banner. Native banners must be removed with HideNativeBanner and
		// their instance names.
		HideBanner ();

	}
	
	
	//admob
	public static void ShowBanner (int pos)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			// The banner is named "defaultBanner", the same name that HideBanner removes.
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, pos, 0, "defaultBanner");
		}
	}
	
	public static void HideBanner ()
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			admob.Admob.Instance ().removeBanner ("defaultBanner");
		}
	}
	
	public static void ShowNativeBannerSmallLeft (int pos)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			// The last argument is the instance name that HideNativeBanner expects. The four
			// native variants differ only in height (80, 80, 132, 250) and in that name.
			admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (280, 80), pos, 0, string.Empty, "SR");
		}
	}

	public static void ShowNativeBannerSmallRight (int pos)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (280, 80), pos, 0, string.Empty, "SL");
		}
	}
	
	public static void ShowNativeBannerMedium (int pos)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (280, 132), pos, 0, string.Empty, "M");
		}
	}
	
	public static void ShowNativeBannerLarge (int pos)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			admob.Admob.Instance ().showNativeBannerRelative (new admob.AdSize (280, 250), pos, 0, string.Empty, "L");
		}
	}
	
	public static void HideNativeBanner (string instance)
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			admob.Admob.Instance ().removeNativeBanner (instance);
		}
	}
	
	/// <summary>
	/// Tries Unity Ads, then AppLovin, then Heyzap. AdMob is not tried, and nothing is shown if
	/// none of them is ready.
	/// </summary>
	public static void BackPress ()
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				// Loads the next AppLovin interstitial right after showing one, so a later call
				// can use it.
				AppLovin.PreloadInterstitial ();
			} else if (HZInterstitialAd.IsAvailable ()) {
				HZInterstitialAd.Show ();
			}
		}
	}
	
	public static void RateUS ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
	}
	
	public static void MoreGameFHGFF ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Publisher+One");
	}
	
	public static void MoreGameSGInc ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Publisher+Two");
	}
	
	public static void MoreGameGSS ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Publisher+Three");
	}
	
	public static void MoreGameOBG ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Publisher+Four");
	}
	
	
	/// <summary>
	/// Tries Heyzap first, then Unity Ads, AppLovin and AdMob. Cleared and Paused use Unity Ads,
	/// AppLovin, Heyzap, then AdMob.
	/// </summary>
	public static void Failed ()
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {

			if (HZInterstitialAd.IsAvailable ()) {
				HZInterstitialAd.Show ();
			} else if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			}else if (admob.Admob.Instance ().isInterstitialReady ()) {
				admob.Admob.Instance ().showInterstitial ();
			}
			

		}
	}
	
	public static void Cleared ()
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			}else if (HZInterstitialAd.IsAvailable ()) {
				HZInterstitialAd.Show ();
			}else if (admob.Admob.Instance ().isInterstitialReady ()) {
				admob.Admob.Instance ().showInterstitial ();
			}
		}
		
	}
	
	public static void Paused ()
	{
		if (PlayerPrefs.GetInt("RemoveAD") == 0) {
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else if (HZInterstitialAd.IsAvailable ()) {
				HZInterstitialAd.Show ();
			}else if (admob.Admob.Instance ().isInterstitialReady ()) {
				admob.Admob.Instance ().showInterstitial ();
			}
		}
	}

	/// <summary>
	/// Not gated by RemoveAD. The Heyzap fetch runs on every call, so Heyzap may have an ad for a
	/// later call when Unity Ads and AppLovin have none.
	/// </summary>
	public void ShowRewardedAd ()
	{
		// Request a rewarded ad
		HZIncentivizedAd.Fetch ();
		
		if (Advertisement.IsReady ("rewardedVideo")) {
			// Only this Unity Ads path reports its outcome through HandleShowResult. AppLovin
			// reports through onAppLovinEventReceived.
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else if (AppLovin.IsIncentInterstitialReady()) {
			AppLovin.ShowRewardedInterstitial ();
		} else if (HZIncentivizedAd.IsAvailable ()) {

			
			HZIncentivizedAd.Show ();
		}
	}

	void HandleShowResult (ShowResult result)
	{
		// Only a finished view reaches the reward log. Skipped and failed views do nothing.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("Give Reward");
			break;
		}
	}

	void onAppLovinEventReceived (string ev)
	{
		// Events are matched by substring, and the first match wins.
		if (ev.Contains ("REWARDAPPROVEDINFO")) {
			// A rewarded video was successfully displayed and the user should receive the reward
			Debug.Log ("give reward");
		} else if (ev.Contains ("LOADEDREWARDED")) {
			// A rewarded video was successfully loaded
			Debug.Log ("A rewarded video was successfully loaded.");
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			// A rewarded video failed to load
			Debug.Log ("A rewarded video failed to load.");
		} else if (ev.Contains ("HIDDENREWARDED")) {
			// A rewarded video was closed.  Preload the next rewarded video.
			Debug.Log ("A rewarded video was closed.  Preload the next rewarded video.");
			// Loads the next rewarded video as soon as one closes, so AppLovin can report ready
			// again on the next ShowRewardedAd.
			AppLovin.LoadRewardedInterstitial ();
		}
	}
}
