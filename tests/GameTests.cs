/*
 * Drives the example host as a player would, through Host.Do command lines, then checks the record
 * the stub engine keeps: active objects, Text values, prefs, Log lines and the last OnGUI drawing.
 * xUnit makes a new instance per test, so the constructor's Host.Boot gives each test a fresh
 * start, because Engine.Start clears objects, prefs, log and ready ads. All tests share that
 * static engine state, which is why parallel runs are turned off. Times are game seconds counted
 * as 0.02 s frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The game as the example host starts and drives it: scene 0 first, then a player's input.</summary>
public class GameTests
{
	const string Store = "OpenURL https://play.google.com/store/apps/";

	public GameTests () => Host.Boot ();

	static void Run (params string[] lines)
	{
		foreach (var line in lines)
			Host.Do (line);
	}

	static void ToScene (int level)
	{
		// LoadLevel only sets Engine.pending. The first frame applies it at its end, building the
		// scene and running Awake. The second frame runs Start, Update and OnGUI for the new
		// components, so Drawn then holds the new scene.
		Application.LoadLevel (level);
		Run ("wait 0.04");
	}

	static bool Active (string name) => GameObject.Find (name) != null;

	static string Text (string name) => GameObject.Find (name).GetComponent<Text> ().text;

	static bool Kinematic () => GameObject.Find ("Player").GetComponent<Rigidbody> ().isKinematic;

	/// <summary>
	/// Drawn entries end with the style name, a space and the text, so "style6 1" means a style6
	/// entry with text 1, and "style1 " means style1 drew empty text.
	/// </summary>
	static bool Drew (string end) => Engine.Drawn.Any (d => d.EndsWith (end));

	static float TractorX () => GameObject.Find ("Tractor").transform.position.x;

	/// <summary>The ads shown since log line <paramref name="from"/>.</summary>
	static string[] AdsSince (int from) => Engine.Log.Skip (from).Where (l => l.StartsWith ("ad shown: ")).ToArray ();

	[Fact]
	public void SplashOpensTheMainMenuAfterSixSeconds ()
	{
		// 5.9 s is 295 frames and the further 0.2 s makes 305, so the switch must fall between
		// them.
		Run ("wait 5.9");
		Assert.Equal (0, Application.loadedLevel);
		Run ("wait 0.2");
		Assert.Equal ("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void AdManagerStartsTheNetworksAndShowsAFlaggedInterstitialOnce ()
	{
		Run ("wait 0.02");
		foreach (var network in new[] { "AdMob", "UnityAds", "Heyzap", "AppLovin" })
			Assert.Contains (network + " initialised", Engine.Log);
		// AdsSince(0) covers the whole Log, since Boot cleared it. These two startup ads are the
		// ones later tests drop with Skip(2).
		Assert.Equal (new[] { "ad shown: AdMob banner defaultBanner 320x50 at 1", "ad shown: AdMob interstitial" }, AdsSince (0));
		var manager = UnityEngine.Object.FindObjectsOfType<ADManager> ().Single ();

		int n = Engine.Log.Count;
		ADManager.showInterstitial = true;
		Run ("wait 0.1");
		Assert.Equal (new[] { "ad shown: AdMob interstitial" }, AdsSince (n));
		// Assert.Single still counts from n, so it holds only if no ad follows the one shown at
		// 876.
		PlayerPrefs.SetInt ("RemoveAD", 1);
		ADManager.showInterstitial = true;
		Run ("wait 0.1");
		Assert.Single (AdsSince (n));

		// Scene 0's builder makes a second ADManager, so this checks that the first one survives
		// and is the only active one.
		ToScene (0);
		Assert.Same (manager, UnityEngine.Object.FindObjectsOfType<ADManager> ().Single ());
	}

	[Fact]
	public void MusicStaysSingleAcrossSceneLoads ()
	{
		// Taken before any frame. "wait 6.1" passes to StartScene, and ToScene(0) then builds a
		// second Music object.
		var music = GameObject.FindWithTag ("SM");
		Run ("wait 6.1");
		ToScene (0);
		Assert.Equal (new[] { music }, GameObject.FindGameObjectsWithTag ("SM"));
	}

	[Fact]
	public void MainMenuExitPromptStoreLinksPlayAndQuit ()
	{
		Run ("wait 6.1", "key escape");
		Assert.True (Active ("exitWin"));
		Assert.False (Active ("buttons"));
		Assert.Equal (new[] { "ad shown: UnityAds video" }, AdsSince (0).Skip (2));
		Run ("call StartScene.No");
		Assert.False (Active ("exitWin"));
		Assert.True (Active ("buttons"));

		Run ("call StartScene.RateUs", "call StartScene.More", "call StartScene._1", "call StartScene._2", "call StartScene._3", "call StartScene._4");
		Assert.Equal (6, Engine.Log.Count (l => l.StartsWith (Store)));
		Assert.Contains (Store + "details?id=com.example.game.tractor", Engine.Log);

		Run ("call StartScene.Yes");
		Assert.True (Engine.quit);
		// Do's wait loop runs no frame while Engine.quit is set, so without this reset the Play
		// load would never be applied.
		Engine.quit = false;
		Run ("call StartScene.Play", "wait 0.02");
		Assert.Equal ("TractorSelection", Application.loadedLevelName);
	}

	[Fact]
	public void GarageShowsStatsSlidesBetweenSlotsAndGoesBack ()
	{
		ToScene (2);
		Assert.True (Drew ("style6 1") && Drew ("style6 30") && Drew ("style6 25") && Drew ("style3 0"));
		// The tap runs one frame and the wait five more. At 0.12 s into the 0.5 s slide, the
		// style1 item and the "H P : " text must be hidden.
		Run ("tap 1150 350", "wait 0.1");
		Assert.False (Drew ("style1 ") || Drew ("style6 H P : "));
		// 0.6 s in all passes MOVEMENT_TIME 0.5, so the tractor rests at MOVEMENT_DISTANCE 25.
		Run ("wait 0.5");
		Assert.Equal (25, TractorX ());
		Assert.Equal (2, PlayerPrefs.GetInt ("HP"));
		Assert.True (Drew ("style6 35") && Drew ("style9 5,000$") && Drew ("style1 "));

		// The tap's own frame applies the load, so no wait is needed before the assert.
		Run ("tap 100 680");
		Assert.Equal ("StartScene", Application.loadedLevelName);
		ToScene (2);
		Run ("key escape");
		Assert.Equal ("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void GaragePurchaseNeedsThePriceThenUnlocksTheTractor ()
	{
		ToScene (2);
		Run ("tap 1150 350", "wait 0.6");
		// This is one short of the 5000 price the test expects, so nothing may be spent or
		// unlocked.
		PlayerPrefs.SetInt ("points", 4999);
		Run ("tap 1100 680");
		Assert.Equal (4999, PlayerPrefs.GetInt ("points"));
		Assert.Equal (0, PlayerPrefs.GetInt ("t2purchased"));

		PlayerPrefs.SetInt ("points", 5200);
		Run ("tap 1100 680");
		Assert.Equal (200, PlayerPrefs.GetInt ("points"));
		Assert.Equal (1, PlayerPrefs.GetInt ("t2purchased"));
		Run ("wait 0.02", "tap 1100 680");
		Assert.Equal ("LevelsManager", Application.loadedLevelName);
		Assert.True (TractarSelection.tractor2);
	}

	[Fact]
	public void GarageArrowsStopAtTheEndSlots ()
	{
		ToScene (2);
		Assert.False (Drew ("style0 "));
		// A left tap at the first slot must not move the tractor. Two right slides then bring x to
		// 2 × 25 = 50 and HP to 3, and the next right tap leaves x at 50.
		Run ("tap 150 350", "wait 0.6", "tap 1150 350", "wait 0.6", "tap 1150 350", "wait 0.6");
		Assert.Equal (50, TractorX ());
		Assert.Equal (3, PlayerPrefs.GetInt ("HP"));
		Assert.False (Drew ("style1 "));
		Run ("tap 1150 350", "wait 0.6");
		Assert.Equal (50, TractorX ());
	}

	[Fact]
	public void LevelButtonShowsLoadingThenOpensItsLevel ()
	{
		ToScene (3);
		// click runs no frame, so these asserts see only what the button handler did at once.
		Run ("click 1");
		Assert.True (Active ("Loading"));
		Assert.True (ADManager.showInterstitial);
		Assert.Contains ("activity indicator started", Engine.Log);
		// Level1 is scene 4: it must not be loaded after 1.9 s and must be loaded after 2.1 s.
		Run ("wait 1.9");
		Assert.Equal (3, Application.loadedLevel);
		Run ("wait 0.2");
		Assert.Equal ("level1", Application.loadedLevelName);
	}

	[Fact]
	public void LevelMenuBackAndEscapeReturnToTheGarageWithAnAd ()
	{
		ToScene (3);
		Run ("call LevelController.Back", "wait 0.02");
		Assert.Equal (2, Application.loadedLevel);
		ToScene (3);
		Run ("key escape");
		Assert.Equal (2, Application.loadedLevel);
		// BackPress tries UnityAds video first. The stub readies that placement only in
		// Initialize, so the first back press uses it up and the escape falls to the AppLovin
		// interstitial.
		Assert.Equal (new[] { "ad shown: UnityAds video", "ad shown: AppLovin interstitial" }, AdsSince (0).Skip (2));
	}

	[Fact]
	public void ClearingALevelUnlocksOnlyTheNextButton ()
	{
		ToScene (3);
		// Button 2 starts locked, so the click is ignored and scene 3 is still loaded after 2.1 s.
		Run ("click 2", "wait 2.1");
		Assert.Equal (3, Application.loadedLevel);
		for (int n = 1; n <= 14; n++) {
			PlayerPrefs.SetInt ("level" + n, 1);
			Run ("wait 0.02");
			Assert.True (GameObject.Find ("" + (n + 1)).GetComponent<Button> ().interactable);
			// n < 14 short-circuits before Find("16"), which would return null.
			Assert.False (n < 14 && GameObject.Find ("" + (n + 2)).GetComponent<Button> ().interactable);
		}
	}

	[Fact]
	public void ParkingClearsTheLevelReachedFromTheGarage ()
	{
		// After Play's load frame, the garage's Start has not run yet. The tap's frame runs Start
		// and then OnGUI, where the tap reaches the button at 1100 680, which per 951 leads to
		// LevelsManager.
		Run ("wait 6.1", "call StartScene.Play", "wait 0.02", "tap 1100 680");
		Assert.True (TractarSelection.tractor1);
		Run ("click 1", "wait 2.1", "wait 10");
		Assert.Equal ("49", Text ("TimerTxt"));
		int n = Engine.Log.Count;
		Run ("hit Parked", "wait 0.1");
		Assert.Contains ("Parked plays parked", Engine.Log);
		Assert.Equal (("1500", "3000"), (Text ("Coins"), Text ("CurrentScore")));
		Assert.Equal ((3000, 1500, 1), (PlayerPrefs.GetInt ("TotalScore"), PlayerPrefs.GetInt ("points"), PlayerPrefs.GetInt ("level1")));
		Assert.True (Kinematic () && Active ("Successed") && Active ("BG"));
		Assert.False (GameObject.Find ("Pause").GetComponent<Button> ().enabled);
		// Counting from n leaves out the startup ads, keeping only the ad shown for the cleared
		// level.
		Assert.Equal (new[] { "ad shown: UnityAds video" }, AdsSince (n));
	}

	/// <summary>
	/// Each row waits that many seconds in level2 (scene 5) before parking. Coins are half the
	/// score in every row, and the stored 100 and 200 must be raised only once during the 50 frames
	/// that follow.
	/// </summary>
	[Theory]
	[InlineData ("10", 3000, 1500)]
	[InlineData ("35", 2000, 1000)]
	[InlineData ("42", 1000, 500)]
	[InlineData ("50", 500, 250)]
	public void ScoreAndCoinsByTimeLeftAreCreditedOnceOnTheStoredBase (string seconds, int score, int coins)
	{
		PlayerPrefs.SetInt ("TotalScore", 100);
		PlayerPrefs.SetInt ("points", 200);
		ToScene (5);
		Run ("wait " + seconds, "hit Parked", "wait 1");
		Assert.Equal ("" + coins, Text ("Coins"));
		Assert.Equal (100 + score, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal (200 + coins, PlayerPrefs.GetInt ("points"));
		Assert.Equal (1, PlayerPrefs.GetInt ("level2"));
	}

	[Fact]
	public void BoxOnGroundOrTimeOutFailsTheLevelWithOneAd ()
	{
		ToScene (4);
		// Skip(2) drops the startup ads, leaving the single failure ad.
		Run ("hit Box", "wait 1");
		Assert.True (Active ("Failed") && Kinematic () && Active ("BG"));
		Assert.Equal (new[] { "ad shown: Heyzap interstitial" }, AdsSince (0).Skip (2));

		Run ("call PauseState.replay", "wait 0.04");
		Assert.False (Active ("Failed") || Kinematic ());
		int n = Engine.Log.Count;
		// Replay's two frames plus 59.9 s stay under the time limit, and one more second goes past
		// it.
		Run ("wait 59.9");
		Assert.False (Active ("Failed"));
		Run ("wait 1");
		Assert.True (Active ("Failed") && Kinematic ());
		Assert.Equal (new[] { "ad shown: UnityAds video" }, AdsSince (n));
	}

	[Fact]
	public void PauseStopsTheLevelAndResumeGivesItBack ()
	{
		ToScene (4);
		// The timer reads 58 after 1 s played and 2 s paused, and 57 a second after resume, so
		// paused time must not count.
		Run ("wait 1", "click Pause", "wait 2");
		Assert.Equal ("58", Text ("TimerTxt"));
		Assert.True (Kinematic () && Active ("Paused") && Active ("BG"));
		Assert.False (Active ("Shadow") || GameObject.Find ("Frame").GetComponent<Image> ().enabled);

		Run ("call PauseState.resume", "wait 1");
		Assert.Equal ("57", Text ("TimerTxt"));
		Assert.False (Kinematic () || Active ("Paused") || Active ("BG"));
		Assert.True (Active ("Shadow"));

		Run ("call PauseState.Rview", "call PauseState._1", "call PauseState._2", "call PauseState._3", "call PauseState._4");
		Assert.Equal (5, Engine.Log.Count (l => l.StartsWith (Store)));
		Run ("call PauseState.next", "wait 0.02");
		Assert.Equal ("LevelsManager", Application.loadedLevelName);
		ToScene (4);
		int n = Engine.Log.Count;
		Run ("call PauseState.home", "wait 0.04");
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (new[] { "ad shown: AdMob interstitial" }, AdsSince (n));
	}

	[Fact]
	public void PauseIsIgnoredOnceTheLevelHasEnded ()
	{
		ToScene (4);
		Run ("hit Box", "wait 0.1", "call PauseState.Pause", "wait 0.1");
		Assert.False (Active ("Paused"));
	}

	[Fact]
	public void EachPlacementShowsTheFirstReadyNetworkInItsOrderUnlessAdsAreRemoved ()
	{
		// As at 867, one frame initialises the networks.
		Run ("wait 0.02");
		string[] cleared = { "UnityAds video", "AppLovin interstitial", "Heyzap interstitial", "AdMob interstitial" };
		var orders = new List<(Action, string[])> {
			(ADManager.BackPress, cleared.Take (3).ToArray ()),
			(ADManager.Failed, new[] { "Heyzap interstitial", "UnityAds video", "AppLovin interstitial", "AdMob interstitial" }),
			(ADManager.Cleared, cleared),
			(ADManager.Paused, cleared),
		};
		// For each i, only order[i] onwards is ready, so order[i] is the ad that must show. For
		// example, Failed with i = 2 leaves the AppLovin and AdMob interstitials ready, and
		// AppLovin's is expected.
		foreach (var (placement, order) in orders)
			for (int i = 0; i < order.Length; i++) {
				AdNetworks.Ready.Clear ();
				AdNetworks.Ready.UnionWith (order.Skip (i));
				int n = Engine.Log.Count;
				placement ();
				Assert.Equal (new[] { "ad shown: " + order [i] }, AdsSince (n));
			}

		PlayerPrefs.SetInt ("RemoveAD", 1);
		AdNetworks.Ready.UnionWith (cleared);
		int before = Engine.Log.Count;
		foreach (var (placement, _) in orders)
			placement ();
		ADManager.ShowBanner (1);
		// With RemoveAD set, no placement and no banner may write any Log line at all.
		Assert.Equal (before, Engine.Log.Count);
	}

	[Fact]
	public void BannersShowAndRemoveAdMobBanners ()
	{
		int n = Engine.Log.Count;
		ADManager.ShowNativeBannerSmallLeft (2);
		ADManager.ShowNativeBannerSmallRight (3);
		ADManager.ShowNativeBannerMedium (4);
		ADManager.ShowNativeBannerLarge (5);
		ADManager.HideNativeBanner ("M");
		ADManager.HideBanner ();
		ADManager.HideAllADS ();
		// The test pins SmallLeft to instance SR and SmallRight to SL. HideAllADS removes the
		// default banner a second time.
		Assert.Equal (new[] {
			"ad shown: AdMob native banner SR 280x80 at 2", "ad shown: AdMob native banner SL 280x80 at 3",
			"ad shown: AdMob native banner M 280x132 at 4", "ad shown: AdMob native banner L 280x250 at 5",
			"ad removed: AdMob native banner M", "ad removed: AdMob banner defaultBanner", "ad removed: AdMob banner defaultBanner",
		}, Engine.Log.Skip (n));
	}

	[Fact]
	public void RewardedVideoComesFromTheFirstReadyNetworkAndRewards ()
	{
		Run ("wait 0.02", "call ADManager.ShowRewardedAd");
		Assert.Equal (new[] { "ad shown: UnityAds rewardedVideo", "Give Reward" }, Engine.Log.TakeLast (2));
		Run ("call ADManager.ShowRewardedAd");
		// AppLovin's show sends two events to the listener, so the reward line is third from last.
		// The next assert expects a rewarded AppLovin ad to be ready again afterwards.
		Assert.Equal (new[] { "ad shown: AppLovin rewarded", "give reward" }, Engine.Log.SkipLast (2).TakeLast (2));
		Assert.True (AppLovin.IsIncentInterstitialReady ());
		AdNetworks.Ready.Remove ("AppLovin rewarded");
		Run ("call ADManager.ShowRewardedAd");
		Assert.Equal ("ad shown: Heyzap incentivized", Engine.Log.Last ());
	}

	[Fact]
	public void ShareHandsTheNameAndStoreLinkToThePlugin ()
	{
		ADManager.ShareURL ();
		// The stub prints each bridge call as class.method(args), so the last line is ShareOnClick
		// with the name and link joined by a newline.
		Assert.Equal ("com.myplugin.test.ShareClass.ShareOnClick(Tractor Parking\nhttps://play.google.com/store/apps/details?id=com.example.game.tractor)", Engine.Log.Last ());
	}

	[Fact]
	public void StoreLinksOpenTheRatingAndDeveloperPages ()
	{
		ADManager.RateUS ();
		ADManager.MoreGameFHGFF ();
		ADManager.MoreGameSGInc ();
		ADManager.MoreGameGSS ();
		ADManager.MoreGameOBG ();
		// Five calls write five lines: the rating link is fifth from last, and the four developer
		// links must all differ.
		Assert.Equal (Store + "details?id=com.example.game.tractor", Engine.Log [^5]);
		Assert.Equal (4, Engine.Log.TakeLast (4).Distinct ().Count (l => l.StartsWith (Store + "developer?id=")));
	}
}
