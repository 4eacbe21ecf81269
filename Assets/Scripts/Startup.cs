/*
 * Seeds default preferences on first launch, counts launches in GameOpen, then loads scene index 1
 * after about three seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Startup : MonoBehaviour {

	void Start () {
		StartCoroutine (GoToGame ());
	}

	IEnumerator GoToGame() {
		yield return new WaitForSeconds (0.1f);

		// A missing GameOpen key reads 0, so defaults are written only before the first increment
		// below.
		if (PlayerPrefs.GetInt ("GameOpen") == 0) {
			PlayerPrefs.SetFloat ("GameVolume", 1f);
			PlayerPrefs.SetInt ("Car_1", 1);
			PlayerPrefs.SetInt ("CarSelect", 0);
			PlayerPrefs.SetInt ("Driver_1", 1);
			PlayerPrefs.SetInt ("DriverSelect", 0);
		}

		PlayerPrefs.SetInt ("GameOpen", PlayerPrefs.GetInt ("GameOpen") + 1);

		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene (1);
	}
}
