using UnityEngine;

public class Trees : MonoBehaviour {
	Transform myTransform,Cam;
	

	// Use this for initialization
	void Awake ()
	{
		myTransform = this.GetComponent<Transform>();
		Cam = Camera.main.GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{

		// The trees follow one third of the camera x, giving a parallax layer pinned at y 0.
		this.transform.position = new Vector3 (Cam.position.x/3, 0, 0);

	}
}
