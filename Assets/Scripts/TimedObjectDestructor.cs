/*
 * Destroys its GameObject timeOut seconds after waking, optionally detaching the children first so
 * they outlive it.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour 
{
  [SerializeField]
  bool detachChildren=false;

  [SerializeField]
  float timeOut=1.0f;
	
    void Awake ()
	{
	  if(detachChildren)
	  {
		transform.DetachChildren();
	  }

	  DestroyObject (gameObject, timeOut);
	
	}
}
