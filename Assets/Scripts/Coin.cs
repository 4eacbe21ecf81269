using UnityEngine;

public class Coin : MonoBehaviour 
{
	[SerializeField]
	private GameObject CoinFx;

	bool isCollected;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!isCollected&&(other.gameObject.tag == "Player"||other.gameObject.tag=="Tire"))
		{
			isCollected = true;
			// Each coin adds 1 to the saved total; the car body and the tires can both trigger it.
			PlayerPrefs.SetInt ("MyCoin", PlayerPrefs.GetInt ("MyCoin") + 1);
			//Coin Fx

			Instantiate(CoinFx,transform.position,Quaternion.identity);

			//Audio
			GameObject.FindWithTag ("Audio").GetComponent<AudioManager> ().GetMoney ();
			// Destroy waits for the frame's end, so isCollected stops a second collider from counting it again.
			Destroy (this.gameObject);
		}

	}
}
