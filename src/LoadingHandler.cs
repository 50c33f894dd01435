/*
 * Restores normal game speed, waits six seconds, then loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class LoadingHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// WaitForSeconds uses scaled time, so a zero time scale would stall the wait.
		Time.timeScale = 1.0f;
		StartCoroutine(Wait());
	}
	
		IEnumerator Wait () {
		yield return new WaitForSeconds(6);
		Application.LoadLevel(1);
	}
}
