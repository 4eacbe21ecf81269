using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public partial class LevelSelectBtn : MonoBehaviour {
	
	public virtual void Start () {
		LevelBtn = this.GetComponent<Button>();
		
		// Saved progress counts levels cleared; LevelNumber is one-based, so level 3 unlocks once
		// "LevelNumber" is 2. Missing key reads 0.
		if (PlayerPrefs.GetInt("LevelNumber") < LevelNumber - 1)
			LevelBtn.interactable = false;
	}
	
		
	
	public virtual void OnEnable () {
		
		// OnEnable runs on each menu reopen, resetting to white so only the last-played level
		// stays yellow.
		if (PlayerPrefs.GetInt("LastLevel") == LevelNumber - 1)
			this.GetComponent<Image>().color = new Color(1, 1, 0.4f, 1);
		else
			this.GetComponent<Image>().color = Color.white;
		
	}
}
