/*
 * Runs a level-select screen. Awake hides the loading overlay and caches the buttons for levels 2
 * to 15. Update unlocks each button once PlayerPrefs marks the level before it as done. loadLevel
 * starts a coroutine that shows the overlay, sets the interstitial flag, waits two seconds and
 * loads the scene; Back and Escape return to the previous build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;



public class LevelController : MonoBehaviour {

	GameObject loading;
	int adCounter;
	Button l2,l3,l4,l5,l6,l7,l8,l9,l10,l11,l12,l13,l14,l15;

	void Awake () {

		loading = GameObject.Find("Loading");
		// The overlay is hidden only after Find, because GameObject.Find cannot locate inactive
		// objects, so it must start active in the scene.
		loading.gameObject.SetActive(false);

		adCounter = 0;
		// Resets timeScale so the scaled two-second wait in Load can elapse even if the previous
		// scene left time paused at 0.
		Time.timeScale = 1f;

		l2 = GameObject.Find ("2").GetComponent<Button> ();
		l3= GameObject.Find ("3").GetComponent<Button> ();
		l4 = GameObject.Find ("4").GetComponent<Button> ();
		l5 = GameObject.Find ("5").GetComponent<Button> ();
		l6 = GameObject.Find ("6").GetComponent<Button> ();
		l7 = GameObject.Find ("7").GetComponent<Button> ();
		l8 = GameObject.Find ("8").GetComponent<Button> ();
		l9 = GameObject.Find ("9").GetComponent<Button> ();
		l10 = GameObject.Find ("10").GetComponent<Button> ();
		l11 = GameObject.Find ("11").GetComponent<Button> ();
		l12 = GameObject.Find ("12").GetComponent<Button> ();
		l13 = GameObject.Find ("13").GetComponent<Button> ();
		l14 = GameObject.Find ("14").GetComponent<Button> ();
		l15= GameObject.Find ("15").GetComponent<Button> ();
	}

	IEnumerator Load(string level)
	{
		loading.gameObject.SetActive(true);
		ADManager.showInterstitial = true;
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(level);
	}

	public void Back()
	{
		ADManager.BackPress ();
		// Relies on build order: a select screen at index 2 returns to index 1.
		Application.LoadLevel (Application.loadedLevel-1);
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ADManager.BackPress();
			Application.LoadLevel (Application.loadedLevel - 1);
		}

		// The flags are re-read every frame, and buttons are only ever enabled here. A key
		// "levelN" equal to 1 unlocks button N+1, so "level1" unlocks button 2.
		if (PlayerPrefs.GetInt ("level1") == 1 ) {
			l2.interactable = true;
			}
		if (PlayerPrefs.GetInt ("level2") == 1) {
			l3.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level3") == 1) {
			l4.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level4") == 1) {
			l5.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level5") == 1) {
			l6.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level6") == 1) {
			l7.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level7") == 1) {
			l8.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level8") == 1) {
			l9.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level9") == 1) {
			l10.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level10") == 1) {
			l11.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level11") == 1) {
			l12.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level12") == 1) {
			l13.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level13") == 1) {
			l14.interactable = true;
		}
		if (PlayerPrefs.GetInt ("level14") == 1) {
			l15.interactable = true;
		}
	}

	public void loadLevel (int LevelToLoad)
	{
		
		if (adCounter < 1)  {
			adCounter ++;
		}

		// For example, loadLevel(3) loads the scene named "level3".
		StartCoroutine (Load ("level"+LevelToLoad));
	}


}
