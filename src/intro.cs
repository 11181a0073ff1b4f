using UnityEngine;
using System.Collections;

public class intro : MonoBehaviour {

	// Use this for initialization

	void Start () {
		StartCoroutine (LoadGame());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator LoadGame() {
		// Waits a fixed 15 seconds before "Level" loads.
		yield return new WaitForSeconds (15);

		Application.LoadLevel ("Level");
	}
}
