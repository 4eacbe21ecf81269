/*
 * Drives the player's car. Each frame it forces a constant forward speed, spins the tire sprites
 * and handles tap jumps, spending a stored MyJump charge for a second jump. Hitting anything whose
 * collider isn't tagged Tire kills the car: the driver's parts turn into a physical ragdoll and
 * GameManager is told the mission is lost, while an End trigger reports a win. ResetCar puts
 * everything back using driver poses recorded in Start, and enableCar clears the death flag after
 * a short delay.
 */
using UnityEngine;
using System.Collections;

public class CarPlayer : MonoBehaviour 
{
	[Header("Settings")]
	[SerializeField]
	private float Force=10,JumpForce=500;

	[Header("Others")]
	[SerializeField]
	private GameManager gameManager;
	[SerializeField]
	private Vector2 CenterMass;

	[SerializeField]
	private Transform[] Tires;

	[SerializeField]
	private CarTire[] _carTires;

	[SerializeField]
	private GameObject Driver;

	[SerializeField]
	private Collider2D[] DriverColliders;
	[SerializeField]
	private Rigidbody2D[] DriverRigidbody;

	//Particle System GameObject
	[SerializeField]
	private ParticleSystem DoubleJumpFx;

	[SerializeField]
	private GameObject CarHitEffect;

	[SerializeField]
	private AudioClip ImpactSnd,DieSnd,JumpSnd,DoubleJumpSnd;

	/// <summary>
	/// One selectable driver look; sp holds one sprite per driver part, in the same order as
	/// DriverRigidbody.
	/// </summary>
	[System.Serializable]
	public struct DriverSpriteItem
	{
		public string name;
		public Sprite[] sp;
	}

	public DriverSpriteItem[] DriverSprite;

   [HideInInspector]
	public bool canJump=true;

	[HideInInspector]
	public bool DoubleJump;

	Rigidbody2D Body;

	[HideInInspector]
	public bool isDead;
	bool isWin,Stop;

	AudioSource _audio;

	/// <summary>
	/// Jumps left before landing: CarTire sets it back to 1 on contact while canJump is true, and
	/// JumpOff sets it to 0 once no double jump remains.
	/// </summary>
	[HideInInspector]
	public int JumpNumber = 1;

	void Start()
	{
		_audio = GetComponent<AudioSource> ();
	
		Body = GetComponent<Rigidbody2D> ();

		Body.centerOfMass = CenterMass;

		//Save All local Localposition of Drriver(for reset Level)
		Transform[] arr = Driver.GetComponentsInChildren<Transform>();
		// Both arrays are filled in GetComponentsInChildren order, with Driver itself at index 0,
		// and ResetCar relies on that order to restore each child.
		DriverPos = new Vector3[arr.Length];
		DriverRot = new Vector3[arr.Length];
	
		for (int i = 0; i < arr.Length; i++) 
		{
			DriverPos [i] = arr [i].localPosition;
			DriverRot [i] = arr [i].localEulerAngles;
		}
	
	}

	private Vector3[] DriverPos,DriverRot;

	void Update()
	{
		//My Conditions:
		if (isDead || Stop) 
		{
			return;
		}

		//Stop Problem
		if (Time.timeScale == 0)
		return;
		
		Body.velocity = new Vector2 (Force, Body.velocity.y);
		// Tire sprites turn by velocity.x/1.5 degrees per frame, about 6.7 degrees at Force 10.
		Tires [0].localEulerAngles += new Vector3 (0, 0, Body.velocity.x/1.5f);

		Tires [1].localEulerAngles += new Vector3 (0, 0, Body.velocity.x/1.5f);



		//Player JUMP
		if (Input.GetButtonDown ("Fire1") && JumpNumber >0) 
		{

			//Don't jump when player presses the pause button
			if(Input.mousePosition.y<Screen.height / 1.1f)
			{
				
			// Taps in the top tenth of the screen are ignored; at 1080 px height only y below
			// about 982 counts.
			if (isWin)return;


			//New version(if player has Double Jump):
			if (DoubleJump) 
			{

				PlayerPrefs.SetInt ("MyJump", (PlayerPrefs.GetInt ("MyJump") - 1));

				gameManager.DoubleJumpIconEffect ();
				DoubleJumpFx.Play ();
				_audio.PlayOneShot (JumpSnd, 0.8f);
				_audio.PlayOneShot (DoubleJumpSnd, 0.4f);
			} 
			else 
			{
				_audio.PlayOneShot (JumpSnd, 0.8f);
			}

			// canJump stays false for 0.1 s, so tire contacts right after take-off don't reset
			// JumpNumber. JumpOff then either arms the double jump or zeroes JumpNumber.
			canJump = false;
			Invoke ("JumpOff", 0.1f);
			// JumpForce replaces the vertical speed outright rather than adding to it.
			Body.velocity = new Vector2 (Body.velocity.x, JumpForce);
			}
		}
	}

	void JumpOff()
	{
		canJump = true;

		//For one Double Jump
		if (PlayerPrefs.GetInt ("MyJump") > 0&&!DoubleJump) 
		{
			DoubleJump = true;
		} else 
		{
			JumpNumber = 0;

		}
	}
		

	//Die on Impact
	void OnCollisionEnter2D(Collision2D other)
	{
		if (isWin) 
		{
			return;
		}

		if (isDead)
		{
			return;
		}

		if(other.collider.tag!="Tire")
		{
			Die ();
			Instantiate (CarHitEffect, new Vector3 (other.contacts [0].point.x, other.contacts [0].point.y, -5), Quaternion.identity);
		}
	}


	void OnTriggerEnter2D(Collider2D other)

	{
		//for CameraSettings
		if (other.gameObject.tag == "Stop")
		{
			Stop = true;
		}
		
		if (isWin)return;
		
		if (isDead)
		{
			return;
		}

		if (other.gameObject.tag == "End") 
		{
			Finish ();
		}
	}


	void Die()
	{
		if (isDead)
		return;
		isDead = true;

		_audio.PlayOneShot (DieSnd, 0.8f);

		Body.velocity = new Vector2 (0, 0);

		//Wated msg
		GameObject.FindWithTag ("Audio").GetComponent<AudioManager> ().Wasted ();

		gameManager.MissionLose();

		StartCoroutine (VolumeFade ());

		//Enable Driver
		for (int i = 0; i < DriverColliders.Length; i++) 
		{
			// Enabling colliders, dynamic bodies and hinge joints lets the driver fall as a loose
			// ragdoll; ResetCar undoes each of these steps.
			DriverColliders [i].enabled = true;
		}
		//Enable Driver
		for (int i = 0; i < DriverRigidbody.Length; i++) 
		{
			DriverRigidbody [i].bodyType = RigidbodyType2D.Dynamic;
			DriverRigidbody [i].velocity = Vector2.zero;
		}

		//Enable HingeJoint
		HingeJoint2D[] hJoints = Driver.GetComponents<HingeJoint2D> ();

		for (int j = 0; j < hJoints.Length; j++) 
		{
			hJoints [j].enabled = true;
		}

		_carTires [0].StopEffect ();
		_carTires [1].StopEffect ();

	}
	IEnumerator VolumeFade()
	{
		yield return new WaitForSeconds (0.5f);
		// Volume drops by 0.05 per frame, so from ResetCar's 0.8 it reaches 0 in about 16 frames
		// after the half-second wait.
		while (_audio.volume>0) 
		{
			_audio.volume -= 0.05f;
			yield return null;
		}
	}

	void Finish()
	{
		if (isWin)
		return;
		
		isWin = true;

		gameManager.MissionWin();


	}


	public void ResetCar()
	{
		_audio.volume = 0.8f;

		Body.velocity=new Vector2(0,0);

		transform.position=new Vector3 (-21f, 0.5f, -1f);
		transform.rotation=Quaternion.identity;
		Body.velocity=new Vector2(0,0);

		isWin = false;

		// isDead and Stop stay as they are until enableCar runs, so Update doesn't push the car
		// while the driver is being reset.
		Invoke ("enableCar", 0.2f);



		//Disable Driver
		for (int i = 0; i < DriverColliders.Length; i++) {
			DriverColliders [i].enabled = false;
		}
		//Disable Driver
		for (int i = 0; i < DriverRigidbody.Length; i++) {
			DriverRigidbody [i].bodyType = RigidbodyType2D.Kinematic;
			DriverRigidbody [i].velocity = Vector2.zero;
		}

		//Disable HingeJoint
		HingeJoint2D[] hJoints = Driver.GetComponents<HingeJoint2D> ();

		for (int j = 0; j < hJoints.Length; j++) {
			hJoints [j].enabled = false;
		}

		//Reset Driver
		Transform[] arr = Driver.GetComponentsInChildren<Transform>();
		for (int i = 0; i < arr.Length; i++) 
		{
			// Indices match the arrays recorded in Start only while the driver's child hierarchy
			// is unchanged.
			arr [i].localPosition = DriverPos [i];
			arr [i].localEulerAngles = DriverRot [i];
		}

	}
	void enableCar()
	{
		Body.velocity=new Vector2(0,0);

		transform.position=new Vector3 (-21f, 0.5f, -1f);
		transform.rotation=Quaternion.identity;

		isDead = false;
		Stop = false;
	}

	public void Impact()
	{
		_audio.PlayOneShot (ImpactSnd, 0.4f);
	}

	public void SetupDriver()
	{
		// The count of six is fixed, so DriverRigidbody and every sp array need at least six
		// entries; DriverSelect picks the DriverSprite entry.
		for (int i = 0; i < 6; i++)
		{
			DriverRigidbody [i].gameObject.GetComponent<SpriteRenderer> ().sprite = 
				DriverSprite [PlayerPrefs.GetInt ("DriverSelect")].sp [i];
		}
	}
}
