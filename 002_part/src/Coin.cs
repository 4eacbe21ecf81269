using UnityEngine;

public class Coin : MonoBehaviour 
{
	[SerializeField]
	private GameObject CoinFx;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player"||other.gameObject.tag=="Tire")
		{
			// Each coin adds 1 to the saved total; the car body and the tires can both trigger it.
			PlayerPrefs.SetInt ("MyCoin", PlayerPrefs.GetInt ("MyCoin") + 1);
			//Coin Fx

			Instantiate(CoinFx,transform.position,Quaternion.identity);

			//Audio
			GameObject.FindWithTag ("Audio").GetComponent<AudioManager> ().GetMoney ();
			// Destroying the coin at once stops a second collider from counting it again.
			Destroy (this.gameObject);
		}

	}
}
