using UnityEngine;

public class MusicController : MonoBehaviour {

	GameObject[] music;

	void Awake(){

		music = GameObject.FindGameObjectsWithTag ("SM");
		DontDestroyOnLoad (this.gameObject);
		// A second match means an earlier copy persists, so this newer one is destroyed.
		if (music.Length > 1) {
			Destroy (this.gameObject);
		}
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
