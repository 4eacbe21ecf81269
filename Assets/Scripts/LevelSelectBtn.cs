using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectBtn : MonoBehaviour {
	[SerializeField]
	private int LevelNumber;
	private Button LevelBtn;

	// Use this for initialization
	void Awake () {
		LevelBtn = GetComponent<Button> ();
	}

	void OnEnable() {
		// A missing key reads as 0, so level 1 stays playable; level N unlocks once the
		// stored value reaches N-1.
		LevelBtn.interactable = PlayerPrefs.GetInt ("LevelNumber") + 1 >= LevelNumber;

		// Highlights the level right after the last beaten one.
		if (PlayerPrefs.GetInt ("LevelNumber") == LevelNumber - 1) {
			GetComponent<Image> ().color = new Color (1, 1, 0.4f, 1);
		} else {
			GetComponent<Image> ().color = Color.white;
		}
	}
}
