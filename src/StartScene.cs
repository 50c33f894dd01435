/*
 * Drives the start menu. Play loads the scene after this one in build order, several buttons open
 * store pages in the browser, and Escape swaps the button panel for an exit window whose Yes quits
 * and No restores the panel. totalScore is a static value that TractarSelection reloads from
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class StartScene : MonoBehaviour
{
    public  GameObject exitWin;
    public GameObject buttons;
	bool escapePress;

    public static int totalScore = 0;

    // Use this for initialization
    void Start()
    {

        
    }
    void Awake()
    {
        // Resets the time scale on entering the menu, so a timeScale of zero left by an earlier
        // scene does not carry over.
        Time.timeScale = 1;
    }
    // Update is called once per frame
    void Update()
    {
	 	if (Input.GetKeyDown ("escape")  ){

            exitWin.SetActive(true);
            buttons.gameObject.SetActive(false);

            // Escape also calls ADManager.BackPress after showing the exit window.
            ADManager.BackPress();


        }

		
	}
    public void _1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.one");
    }
    public void _2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.two");
    }
    public void _3()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.three");
    }
    public void _4()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.four");
    }
    public void Play()
    {
		

        Application.LoadLevel (Application.loadedLevel + 1);
       
    }
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.tractor");
    }
    public void Yes()
    {

        Application.Quit();
    }
    public void No()
    {
        exitWin.SetActive(false);
        buttons.gameObject.SetActive(true);
    }
}
