/*
 * Runs one level's countdown and its end states. Each frame, Update lowers timeLeft and rebuilds
 * failed and successed from the static flags hit_ground.box_on_ground, the timeout and
 * Parked.parked_spot_hit, then shows or hides the matching panel. Start must run first: it clears
 * those flags, loads the stored totals used as the reward base, and finds the panels. The first
 * end state after a load freezes the player, stops the timer, hides the GUI and asks ADManager for
 * an ad, once. Buttons pause, resume, replay or load other scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseState : MonoBehaviour
{
	private AudioSource al;
	private GameObject BG;
	/// <summary>
	/// Reset to zero in Start. Failure and success share it, so one end-state ad shows per scene
	/// load.
	/// </summary>
	private int adCounter;
	/// <summary>
	/// Counts down in Update. Awake copies its starting value into timer for the reward thresholds.
	/// </summary>
	public float timeLeft = 60f;
	private bool playTimer = true;

	private bool successed = false;
	private bool failed = false;
	/// <summary>
	/// Static, but Start refills all three panel references on each load.
	/// </summary>
	private static GameObject pausedWin = null;
	private static GameObject failedWin = null;
	private static GameObject successedWin= null;

	public static bool Paused_sound = false;
	private Text coins;
	private Text currentScore;
	private Text timerTxt;
	private float timer;
	private GameObject player;
	GameObject[] guiContents;

	private void Awake()
	{
		// With the default 60, the success thresholds in Update become 30, 20 and 15 seconds left.
		timer=timeLeft;
		coins=GameObject.Find("Coins").GetComponent<Text>();
		currentScore=GameObject.Find("CurrentScore").GetComponent<Text>();
		timerTxt=GameObject.Find("TimerTxt").GetComponent<Text>();
		player=GameObject.FindWithTag("Player");
		BG=GameObject.Find("BG");
		// BG stays hidden during play. GUIHandler shows it whenever the GUI contents are hidden.
		BG.gameObject.SetActive(false);
	}

	public void _1 () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gameone");
	}

	public void _2 () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gametwo");
	}

	public void _3() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gamethree");
	}

	public void _4() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gamefour");
	}

	void Start ()
	{
		Time.timeScale=1f;
		adCounter = 0;
		// These statics survive LoadLevel, so a replay would fail or succeed at once if they were
		// not cleared here.
		hit_ground.box_on_ground = false;
		Parked.parked_spot_hit = false;

		successed = false;
		failed = false;
		// The stored totals are the base that a success adds its score and coins to.
		StartScene.totalScore = PlayerPrefs.GetInt ("TotalScore");
		TractarSelection.points = PlayerPrefs.GetInt ("points");

		pausedWin = GameObject.Find ("Paused");
		failedWin = GameObject.Find ("Failed");
		successedWin = GameObject.Find ("Successed");

		// GameObject.Find only finds active objects, so the panels must be active in the scene
		// when Start looks them up, and are hidden after.
		pausedWin.gameObject.SetActive (false);
		failedWin.gameObject.SetActive (false);
		successedWin.gameObject.SetActive (false);

		AudioListener.pause = false;

		// Collected once, so GUIContents objects created later are not toggled by GUIHandler.
		guiContents=GameObject.FindGameObjectsWithTag("GUIContents");



	}


	/// <summary>
	/// Images and Buttons are only toggled, Shadow and other objects are activated or deactivated,
	/// and BG takes the opposite state.
	/// </summary>
	void GUIHandler(bool value) {
		foreach(GameObject gc in guiContents) {
			if(gc.GetComponent<UnityEngine.UI.Image>() != null) {
				gc.GetComponent<UnityEngine.UI.Image> ().enabled = value;
			}else if(gc.GetComponent<UnityEngine.UI.Button>() != null) {
				gc.GetComponent<UnityEngine.UI.Button> ().enabled = value;
			}else if(gc.GetComponent<UnityEngine.UI.Shadow>() != null) {
				gc.gameObject.SetActive(value);
			}else{
				gc.gameObject.SetActive(value);

			}

		}
		BG.gameObject.SetActive(!value);
			
	}


	public void next()
	{
		Time.timeScale = 1f;
		// next and levels both load scene index 3.
		Application.LoadLevel (3);
	}

	public void levels()
	{
		Time.timeScale = 1f;
		Application.LoadLevel (3);
	}

	public void home()
	{
		Time.timeScale = 1f;
		// The persistent ADManager's Update shows an AdMob interstitial once one is ready.
		ADManager.showInterstitial = true;
		Application.LoadLevel (0);
	}

	public void replay()
	{
		print ("replay");
		Time.timeScale = 1f;
		// Reloading the scene runs Start again, which resets the timer, flags and adCounter.
		Application.LoadLevel (Application.loadedLevel);

	}




	public void resume()
	{
		playTimer = true;
		GUIHandler(true);
		pausedWin.gameObject.SetActive (false);
		player.GetComponent <Rigidbody> ().isKinematic = false;

		Time.timeScale = 1f;
	}

	public void Rview()
	{
		ADManager.RateUS ();
	}

	public void Pause()
	{
		// Ignored once the level has ended. Time keeps running: the pause comes from a kinematic
		// player and a stopped countdown.
		if (!failed && !successed) {
			playTimer = false;
			GUIHandler(false);
			player.GetComponent <Rigidbody> ().isKinematic = true;
			pausedWin.gameObject.SetActive (true);
		}

	}


	public void Update () {

		if (playTimer == true) {
			timeLeft -= Time.deltaTime;
			// Shown truncated, so 59.7 displays as 59.
			timerTxt.text = ((int)timeLeft).ToString();
		}
		// Both results are rebuilt every frame from the static flags, so a panel stays shown only
		// while its flag stays set.
		if(hit_ground.box_on_ground == true || timeLeft<=0f)
		{

			print ("failed");
			failed=true;
		}else
		{

			failed=false;
		}

		if(Parked.parked_spot_hit == true)
		{
			// Marks the current level as completed, keyed by its scene name.
			PlayerPrefs.SetInt(Application.loadedLevelName, 1);

			successed=true;
		}else
		{
			successed=false;
		}

		if(failed==true)
		{
			if (adCounter < 1) {
				player.GetComponent <Rigidbody> ().isKinematic = true;
				playTimer = false;
				GUIHandler (false);
				ADManager.Failed ();
				adCounter++;
			}
			failedWin.gameObject.SetActive(true);
		}else{
			failedWin.gameObject.SetActive(false);
		}
		if(successed==true)
			{

			// With timer 60: 30 or more seconds left gives 3000 score and 1500 coins, 20 or more
			// gives 2000/1000, 15 or more gives 1000/500, and anything less gives 500/250.
			if (timeLeft >= (timer/2)) {
				// Sets the stored totals from a base plus the bonus instead of adding to the stored
				// values, so writing them every frame does not stack.
				PlayerPrefs.SetInt ("TotalScore", StartScene.totalScore + 3000);
				PlayerPrefs.SetInt ("points", TractarSelection.points + 1500);
				coins.text = "1500";
				currentScore.text = "3000";
				
			} else if ((timer/3) <= timeLeft) {
				PlayerPrefs.SetInt ("TotalScore", StartScene.totalScore + 2000);
				PlayerPrefs.SetInt ("points", TractarSelection.points + 1000);
				coins.text = "1000";
				currentScore.text = "2000";

			} else if ((timer/4) <= timeLeft) {
				PlayerPrefs.SetInt ("TotalScore", StartScene.totalScore + 1000);
				PlayerPrefs.SetInt ("points", TractarSelection.points + 500);
				coins.text = "500";
				currentScore.text = "1000";
			} else {
				PlayerPrefs.SetInt ("TotalScore", StartScene.totalScore + 500);
				PlayerPrefs.SetInt ("points", TractarSelection.points + 250);
				coins.text = "250";
				currentScore.text = "500";
			}

			// Guarded like the failure branch, so the freeze, GUI hiding and ad call happen once,
			// while the panel is re-enabled every frame.
			if (adCounter < 1) {
				player.GetComponent <Rigidbody> ().isKinematic = true;
				playTimer = false;
				GUIHandler (false);
				ADManager.Cleared ();
				adCounter++;
			}

			successedWin.gameObject.SetActive(true);
		}else{
			successedWin.gameObject.SetActive(false);
		}
		
	}
	
}
