/*
 * Starting swaps the level menu for the in-game bar; a win or loss swaps the bar for its result
 * panel and asks the AdManager object for a video ad; next and retry only hide that panel again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the menu's panels as a mission starts, is won or lost.
/// </summary>
public class MenuManager : MonoBehaviour
{
	[SerializeField]
	private GameObject LevelMenu,InGameBar,WinPanel,LosePanel;

	[SerializeField]
	private Text DoubleJumpText;

	public void MissionStart()
	{
		LevelMenu.SetActive (false);
		InGameBar.SetActive (true);
		DoubleJumpIconEffect ();

		GameObject.FindWithTag ("Audio").GetComponent<AudioManager> ().MissionStart ();
	}

	public void MissionWin()
	{
		InGameBar.SetActive (false);
		WinPanel.SetActive (true);
		GameObject.Find ("AdManager").GetComponent<AdManager> ().ShowVideoAd ();
	}

	public void MissionLose()
	{
		InGameBar.SetActive (false);
		LosePanel.SetActive (true);
		GameObject.Find ("AdManager").GetComponent<AdManager> ().ShowVideoAd ();
	}

	public void NextLevel()
	{
		WinPanel.SetActive (false);
	}

	public void ResetLevel()
	{
		LosePanel.SetActive (false);
	}

	public void DoubleJumpIconEffect()
	{
		// A missing MyJump key reads as 0, so a first run shows "0".
		DoubleJumpText.text = PlayerPrefs.GetInt ("MyJump").ToString ();
	}
}
