// Plain stand-ins for what Unity hands to its renderer, physics engine, audio, particles and UI:
// they hold what the game sets, and playing a sound or an effect prints one line.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			Engine.Print ("sound " + clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake;

		public void Play ()
		{
			Engine.Print ("effect " + gameObject.name + " plays");
		}

		public void Stop ()
		{
			Engine.Print ("effect " + gameObject.name + " stops");
		}
	}

	// Physics: a body keeps its velocity and moves its object by it each fixed step; no gravity and
	// no collision detection.
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity, centerOfMass;
		public RigidbodyType2D bodyType;
	}

	public class Collider2D : Behaviour { }

	public class HingeJoint2D : Behaviour { }

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

// Stand-in for Unity's ad network: ready once initialised; a video is watched to the end unless
// the caller marks it skipped.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool ready;
		public static bool skipped;

		public static void Initialize (string gameId, bool testMode)
		{
			ready = true;
		}

		public static bool IsReady () => ready;

		public static void Show () => Show ("video", null);

		public static void Show (string placementId, ShowOptions options)
		{
			Engine.Print ("ad " + placementId + (skipped ? " skipped" : " watched"));
			options?.resultCallback?.Invoke (skipped ? ShowResult.Skipped : ShowResult.Finished);
		}
	}
}

// Stand-in for Unity's analytics service: an event is printed, not sent.
namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, System.Collections.Generic.IDictionary<string, object> eventData)
		{
			Engine.Print ("analytics " + customEventName + " " + string.Join (" ", eventData.Select (p => p.Key + "=" + p.Value)));
		}
	}
}
