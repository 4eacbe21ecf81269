/*
 * Moves and zooms the orthographic camera each physics step from GameManager's static flags.
 * Nothing happens until gameStart is set. During a mission it trails the car and widens the view
 * as the car climbs; in the menu it closes in on the driver. Either way, position is clamped to x
 * 0..160 and y -2.5..10.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

	[SerializeField]
	private float smoothDampTime = 0.2f,smoothDampTime_Y=0.2f,FirstOrthographicSize=7.5f,smoothZoom=0.2f;


	public Transform target,targetDriver;

	[SerializeField]
	private Vector3 cameraOffset;


	[HideInInspector]
	public float YVelocity;

	private Vector3 _smoothDampVelocity;
	private float Zpos,PlayerHeight;
	private Camera Cam;

	void Start()
	{
		Zpos=transform.position.z;
		Cam = GetComponent<Camera> ();

	}

	void FixedUpdate ()
	{
		if(!GameManager.gameStart)return;
		if (GameManager.inGame) 
		{
				// With the default 0.02 s step the blend factor is 0.004, so a car held at y 5
				// drives this toward 5*0.004/(0.1+0.004), about 0.19; dividing by 1.1 keeps the
				// target well below the car.
				YVelocity = Mathf.Lerp (YVelocity, target.position.y, smoothDampTime_Y * Time.fixedDeltaTime)/1.1f;

			transform.position = Vector3.SmoothDamp (transform.position, new Vector3 (target.position.x, YVelocity, Zpos) - cameraOffset, ref _smoothDampVelocity, smoothDampTime * Time.fixedDeltaTime);

			//Clamp position
			transform.position=new Vector3(Mathf.Clamp(transform.position.x,0,160),Mathf.Clamp(transform.position.y,-2.5f,10),-10);

			//Follow to player hight
			if (target.position.y>1) 
			{
				// Zoom adds a third of the height once the car is above 1: at y 6 the target size
				// is 7.5+2 = 9.5, and sizes above 12 are cut back below.
				PlayerHeight = target.position.y/3;
			} 
			else 
			{
				PlayerHeight=0;
			}
			Cam.orthographicSize=Mathf.Lerp(Cam.orthographicSize,FirstOrthographicSize+PlayerHeight,smoothZoom*Time.fixedDeltaTime);

			//Max orthographic
			if(Cam.orthographicSize>12)
			{
				Cam.orthographicSize=12;
			}
		} 
		else if(GameManager.inMenu)
		{
			//Camera in Menu
			transform.position = Vector3.SmoothDamp (transform.position, new Vector3 (targetDriver.position.x, targetDriver.position.y, Zpos), ref _smoothDampVelocity, smoothDampTime*50 * Time.fixedDeltaTime);

			//clamp position
			transform.position=new Vector3(Mathf.Clamp(transform.position.x,0,160),Mathf.Clamp(transform.position.y,-2.5f,10),-10);

			Cam.orthographicSize=Mathf.Lerp(Cam.orthographicSize,1.5f,smoothZoom*1.5f*Time.fixedDeltaTime);
		}


	}

}
