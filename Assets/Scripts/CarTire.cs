/*
 * Handles one wheel's contacts. A touch restores the car's single jump unless a jump has just
 * started. It plays an impact sound at most once per 0.3 s, with none in the first second, and
 * starts or stops the grass particles on Ground contact.
 */
using UnityEngine;

public class CarTire : MonoBehaviour
{
	public CarPlayer carPlayer;
	
	[SerializeField]
	private ParticleSystem GrassEffect;
	
	[SerializeField]
	private bool HaveEffect;


	bool canImpact;

	void Start()
	{
		Invoke ("impactOn", 1f);
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		//Return player to jump
		if (carPlayer.canJump) 
		{
			carPlayer.JumpNumber=1;
			carPlayer.DoubleJump = false; 
		}


		//Impact Sound
		if (canImpact) 
		{
			canImpact = false;
			carPlayer.Impact ();
			Invoke ("impactOn", 0.3f);
		}
		//Smoke Effect
		if (HaveEffect&&other.collider.tag=="Ground"&&!carPlayer.isDead)
		{
			GrassEffect.Play ();
		}
	}
	
	void OnCollisionExit2D(Collision2D other)
	{
		if (HaveEffect&&other.collider.tag=="Ground")
		{
			GrassEffect.Stop ();
		}
	}

	void impactOn()
	{
		canImpact = true;
	}


	/// <summary>
	/// If Player Die, Stop smoke effect
	/// </summary>
	public void StopEffect()
	{
		if(HaveEffect)GrassEffect.Stop ();
	}
}
