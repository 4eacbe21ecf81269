/*
 * Runs the mission flow and holds the static inGame, inMenu and gameStart flags that CameraFollow
 * reads. MissionStart replaces the level prefab, enables the selected car, points the camera at it
 * and sets the flags. Wins and losses hand off to MenuManager, while NextLevel and ResetLevel
 * reset the camera and car before starting again. LevelSelect is stored zero-based, while
 * MissionStart takes a one-based type.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	[SerializeField]
	private MenuManager  menuManager;

	[SerializeField]
	private GameObject[] PlayerCar,PlayerDriver,Missions,FirstBackTrees;
	
	[HideInInspector]
	public static bool inGame;
	[HideInInspector]
	public static bool inMenu=true;
	[HideInInspector]
	public static bool gameStart;
	

	Camera cam;
	GameObject MissionObject;
	
	void Awake()
	{
		for (int i = 0; i < FirstBackTrees.Length; i++)
		{
			FirstBackTrees [i].SetActive (false);
		}

		// Leaves one randomly chosen tree set active; the integer Random.Range excludes its upper
		// bound, so every index can be picked.
		FirstBackTrees [Random.Range (0, FirstBackTrees.Length)].SetActive (true);

	}
	void Start()
	{
		cam = Camera.main;
		gameStart=false;
	}

	public void MissionStart(int type)
	{
		
			if (MissionObject != null) 
			{
				Destroy (MissionObject);
			}
			// type is one-based: type 3 stores LevelSelect 2 and loads Missions[2].
			PlayerPrefs.SetInt ("LevelSelect", (type - 1));

			menuManager.MissionStart ();


			MissionObject = Instantiate (Missions [type - 1], new Vector3 (0, 0, 0), Quaternion.identity)as GameObject;

			PlayerCar [PlayerPrefs.GetInt ("CarSelect")].SetActive (true);
			PlayerCar [PlayerPrefs.GetInt ("CarSelect")].GetComponent<CarPlayer> ().SetupDriver ();
			
			cam.GetComponent<CameraFollow> ().target = PlayerCar [PlayerPrefs.GetInt ("CarSelect")].transform;
			cam.GetComponent<CameraFollow> ().targetDriver = PlayerDriver [PlayerPrefs.GetInt ("CarSelect")].transform;

			inGame = true;
			inMenu = false;

			gameStart = true;
			
			//Game Played (for ADs)
			PlayerPrefs.SetInt ("GamePlayed", (PlayerPrefs.GetInt ("GamePlayed") + 1));
		
		
	}

	public void MissionWin()
	{
		// LevelNumber only grows: winning index 2 raises it to 3, and replaying an earlier level
		// leaves it as it is.
		if (PlayerPrefs.GetInt ("LevelSelect") + 1 > PlayerPrefs.GetInt ("LevelNumber"))
		{
			PlayerPrefs.SetInt ("LevelNumber", (PlayerPrefs.GetInt ("LevelSelect") + 1));
		}
		
		menuManager.MissionWin ();
		
		inGame = false;
		inMenu = true;
		gameStart=false;

		GameObject.Find ("MyAnalytics").GetComponent<MyAnalytics> ().SendLevelNumber(PlayerPrefs.GetInt("LevelNumber")+1);
	}

	public void MissionLose()
	{
		//Mute sound
		cam.GetComponent<AudioSource> ().volume = 0;
		menuManager.MissionLose ();

		inGame = false;
		inMenu = true;
	}

	public void NextLevel()
	{
		cam.transform.position=new Vector3(0,1.5f,-10);
		cam.orthographicSize = 7.5f;

		cam.gameObject.GetComponent<CameraFollow> ().YVelocity=0;

		PlayerCar [PlayerPrefs.GetInt ("CarSelect")].GetComponent<CarPlayer> ().ResetCar ();

		menuManager.NextLevel ();

		// LevelSelect+2 is the next one-based type: from index 2 it starts type 4, which loads
		// Missions[3].
		MissionStart(PlayerPrefs.GetInt("LevelSelect")+2);
	}


	public void ResetLevel()
	{
		cam.GetComponent<AudioSource> ().volume = 0.3f;
		cam.transform.position=new Vector3(0,1.5f,-10);
		cam.orthographicSize = 8.5f;

		PlayerCar [PlayerPrefs.GetInt ("CarSelect")].GetComponent<CarPlayer> ().ResetCar ();

		menuManager.ResetLevel ();

		// LevelSelect+1 restarts the same mission.
		MissionStart(PlayerPrefs.GetInt("LevelSelect")+1);
	}

	public void DoubleJumpIconEffect()
	{
		menuManager.DoubleJumpIconEffect ();
	}
}
