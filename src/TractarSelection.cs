/*
 * Runs the tractor selection screen, where the x position of this object alone decides which
 * tractor is shown. Update maps x 0, 25 and 50 to hp, acceleration and brake values, and OnGUI
 * draws the matching select or buy button. Arrow buttons start MoveObject, which sets
 * ChangeVehicleDisable while sliding so the arrows and stats are hidden. Purchases and the points
 * balance live in PlayerPrefs, and the chosen tractor is kept in static flags across the scene
 * load.
 */
using UnityEngine;
using System.Collections;

public class TractarSelection : MonoBehaviour
{
    /// <summary>
    /// MOVEMENT_TIME is the seconds one slide takes; MOVEMENT_DISTANCE is the x offset per arrow
    /// press, added for right and subtracted for left.
    /// </summary>
    public float MOVEMENT_TIME, MOVEMENT_DISTANCE;
    public GUISkin menu;
    public static int points;
    bool ChangeVehicleDisable;
    public static bool tractor1, tractor2, tractor3;
	static bool t1purchased,t2purchased,t3purchased;
	/// <summary>
	/// Captured once in Start (the engine refuses the screen size in a field initializer), so the
	/// layout does not follow later resolution changes.
	/// </summary>
	float sw,sh;
	bool MainMenu;
    public static int Liked;
	public static int hp;
	int acc, brake;
    // Use this for initialization
    void Start()
    {
		t1purchased = true;
        sw = Screen.width;
        sh = Screen.height;
        // MoveObject advances by Time.deltaTime, so at a time scale of zero a slide would never
        // finish.
        Time.timeScale = 1;
        ChangeVehicleDisable = false;
        StartScene.totalScore = PlayerPrefs.GetInt("TotalScore");
    }

    // Update is called once per frame
    void Update()
    {
        // Reloaded every frame so the score and the points balance track whatever is stored in
        // PlayerPrefs.
        StartScene.totalScore = PlayerPrefs.GetInt("TotalScore");
        points = PlayerPrefs.GetInt("points");

        if (Input.GetKeyDown("escape")) {
            Application.LoadLevel ("StartScene");

		}
		// Exact float equality, so these branches fire only when x sits precisely on a stop;
		// mid-slide the last values stay in place.
		if (transform.position.x == 0) {
			hp = 1;
            PlayerPrefs.SetInt("HP", 1);

			acc = 30;
			brake = 25;
		}

		if (transform.position.x == 25) {
            PlayerPrefs.SetInt("HP", 2);

            hp = 2;
			acc = 35;
			brake = 30;
        }

		

        if (transform.position.x == 50) {
            PlayerPrefs.SetInt("HP", 3);

            hp = 3;
			acc = 45;
			brake = 35;
		}

	}
  

    /// <summary>
    /// Each frame sets factor = elapsed / MOVEMENT_TIME and lerps between start and target, e.g.
    /// 0.25 s into a 0.5 s slide puts the object halfway.
    /// </summary>
    IEnumerator MoveObject(float distance)
    {
        Vector3 currentPosition = transform.position;
        Vector3 targetPosition = new Vector3(transform.position.x + distance, transform.position.y, transform.position.z);

        float currentTime = 0f;

        while (currentTime <= MOVEMENT_TIME)

        {
            ChangeVehicleDisable = true;
            float movementFactor = currentTime / MOVEMENT_TIME;

            // From 98% on the factor snaps to 1 and the lock is released, so the arrows reappear
            // as the object lands.
            if (movementFactor >= 0.98)
            {
                movementFactor = 1f;

                ChangeVehicleDisable = false;

            }
            else { ChangeVehicleDisable = true; }

            transform.position = Vector3.Lerp(currentPosition, targetPosition, movementFactor);

            currentTime += Time.deltaTime;
            yield return null;

        }

        // The loop can end with a factor just under 1, and Update and OnGUI compare x to exact
        // stop values, so the exact target is assigned here.
        transform.position = targetPosition;
        ChangeVehicleDisable = false;
    }

    void OnGUI()
    {
		GUI.Box (new Rect (0f, 0f, sw, sh * 0.15f), string.Empty,menu.customStyles[24]);

		

		GUI.Box (new Rect (0f, sh * 0.85f, sw, sh * 0.15f), string.Empty,menu.customStyles[21]);

        if ( PlayerPrefs.GetInt("LIkeTerm") != 1) {
           
           
        }

		if (GUI.Button (new Rect (sw * 0.02f, sh * 0.89f, sw * 0.15f, sh * 0.1f), string.Empty,menu.customStyles[22])) {
			// Back goes to the previous build index, while Escape in Update loads StartScene by
			// name.
			Application.LoadLevel (Application.loadedLevel - 1);

		}

        GUI.Box (new Rect (sw * 0.45f, sh * 0.9f, sw * 0.04f, sh * 0.06f), string.Empty,menu.customStyles[2]);
        GUI.Box (new Rect (sw * 0.5f, sh * 0.9f, sw * 0.04f, sh * 0.06f), string.Empty+points,menu.customStyles[3]);


        // The cast truncates, so mid-slide an x such as 12.4 becomes 12, matches no case, and
        // hides the select and buy buttons.
        switch ((int)transform.position.x)
        {

            case 0:
			
			if (GUI.Button(new Rect(sw*0.8f, sh*0.89f,sw*0.15f,sh*0.1f), string.Empty,menu.customStyles[14]))
                {
					Application.LoadLevel (Application.loadedLevel + 1);
					tractor2 = tractor3 = false;
					tractor1 = true;

                }
                break;

            case 25:
			
			// Ownership comes from PlayerPrefs, so once the key is 1 the buy button turns into a
			// select button in later sessions too.
			if (PlayerPrefs.GetInt ("t2purchased") != 1) {
					
				GUI.Box(new Rect(sw*0.825f, sh*0.625f,sw*0.155f,sh*0.2f), "5,000$",menu.customStyles[9]);
					
				if (GUI.Button(new Rect(sw*0.8f, sh*0.89f,sw*0.18f,sh*0.1f), string.Empty,menu.customStyles[26]))
					{
                    // The price is checked against the static points field, which Update reloads
                    // from the balance written here.
                    if (points >= 5000)
                    {
                        t2purchased = true;
                        // With 7200 points this stores 2200; with fewer than 5000 the press does
                        // nothing.
                        PlayerPrefs.SetInt("points", points - 5000);
                        PlayerPrefs.SetInt("t2purchased", 1);
                    }
					}
				} 

            else
            {
				if (GUI.Button(new Rect(sw*0.8f, sh*0.89f, sw*0.18f, sh*0.1f), string.Empty, menu.customStyles[14]))
                {
						Application.LoadLevel ("LevelsManager");
					tractor1 = tractor3 = false;
					tractor2 = true;
                }
            }
                break;

            case 50:
			
			
			
			if (PlayerPrefs.GetInt ("t3purchased") != 1) {
					
				GUI.Box(new Rect(sw*0.825f, sh*0.625f,sw*0.155f,sh*0.2f), "10,000",menu.customStyles[9]);
					
				if (GUI.Button(new Rect(sw*0.8f, sh*0.89f,sw*0.18f,sh*0.1f), string.Empty,menu.customStyles[26]))
					{
                    if (points >= 10000)
                    {
                        t3purchased = true;
                        PlayerPrefs.SetInt("points", points - 10000);
                        PlayerPrefs.SetInt("t3purchased", 1);
                    }
					}
				} 

            else
            {
				if (GUI.Button(new Rect(sw*0.8f, sh*0.89f, sw*0.18f, sh*0.1f), string.Empty, menu.customStyles[14]))
                {
							Application.LoadLevel ("LevelsManager");
					tractor1 = tractor2 = false;
					tractor3 = true;
                }
            }
                break;
            

        }
       
            


        if (!ChangeVehicleDisable)
        {
           

            // The right arrow shows only below x 50 and the left only above 0, keeping slides
            // between the first and last stops.
            if (transform.position.x < 50 &&GUI.Button(new Rect(sw*0.85f, sh*0.4f,sw*0.1f,sh*0.2f), string.Empty,menu.customStyles[1]))
			{

				// Stopping by name only affects coroutines started by name, which is why both
				// calls use the string form.
				this.StopCoroutine("MoveObject");
				this.StartCoroutine("MoveObject", MOVEMENT_DISTANCE);

				
			}

            if (transform.position.x > 0 &&GUI.Button(new Rect(sw*0.05f, sh*0.4f,sw*0.1f,sh*0.2f), string.Empty,menu.customStyles[0]))
			{
				this.StopCoroutine("MoveObject");
				this.StartCoroutine("MoveObject", -MOVEMENT_DISTANCE);
			
            }
				
			GUI.Label(new Rect(sw*0.1f, sh*0.17f,sw*0.05f,sh*0.02f), "H P : ",menu.customStyles[6]);
			GUI.Label(new Rect(sw*0.1f, sh*0.21f,sw*0.05f,sh*0.02f), "A C C : ",menu.customStyles[6]);
			GUI.Label(new Rect(sw*0.1f, sh*0.25f,sw*0.05f,sh*0.02f), "B R A K E : ",menu.customStyles[6]);

			GUI.Label(new Rect(sw*0.35f, sh*0.17f,sw*0.05f,sh*0.02f), string.Empty+hp,menu.customStyles[6]);
			GUI.Label(new Rect(sw*0.35f, sh*0.21f,sw*0.05f,sh*0.02f), string.Empty+acc,menu.customStyles[6]);
			GUI.Label(new Rect(sw*0.35f, sh*0.25f,sw*0.05f,sh*0.02f), string.Empty+brake,menu.customStyles[6]);


			float hppos = transform.position.x;

			// At x 0 the bars are drawn as if x were 5, so the HP bar width is 0.19·sw·10/55.
			if (hppos == 0) {hppos = 5;}


			GUI.Box(new Rect(sw*0.16f, sh*0.17f,sw*0.2f,sh*0.02f), string.Empty,menu.customStyles[7]);
			// The HP bar is full at x 50, since (50+5)/55 = 1, and about 55% full at x 25.
			GUI.Box(new Rect(sw*0.16f, sh*0.17f,sw*0.19f*(hppos + 5f) /55f,sh*0.02f), string.Empty,menu.customStyles[8]);
			GUI.Box(new Rect(sw*0.16f, sh*0.21f,sw*0.2f,sh*0.02f), string.Empty,menu.customStyles[7]);
			// The acceleration and brake bars divide by 65 and 60, so at x 50 they fill about 85%
			// and 92%.
			GUI.Box(new Rect(sw*0.16f, sh*0.21f,sw*0.19f*(hppos + 5f) /65f,sh*0.02f), string.Empty,menu.customStyles[8]);
			GUI.Box(new Rect(sw*0.16f, sh*0.25f,sw*0.2f,sh*0.02f), string.Empty,menu.customStyles[7]);
			GUI.Box(new Rect(sw*0.16f, sh*0.25f,sw*0.19f*(hppos + 5f) /60f,sh*0.02f), string.Empty,menu.customStyles[8]);
		
        }
    }
}
