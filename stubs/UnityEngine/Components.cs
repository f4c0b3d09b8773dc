// Stand-in for the Unity 4 engine (not Unity): the components the scripts use. Nothing is rendered, heard
// or simulated: a setter stores, an action records its effect.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// A box of the transform's scale, turned with it
		internal virtual bool Intersect (Ray ray, out float distance, out Vector3 normal)
		{
			// Any plain Collider is a box of the transform's lossy scale here; in Unity Collider
			// is a base class whose shape comes from subclasses.
			Quaternion inv = Quaternion.Inverse (transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction, half = transform.lossyScale / 2;
			float near = float.MinValue, far = float.MaxValue;
			int axis = 0;
			distance = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs (half[i]);
				if (Math.Abs (d[i]) < 1e-6f)
				{
					if (Math.Abs (o[i]) > h) return false;
					continue;
				}
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (Math.Min (t1, t2) > near) { near = Math.Min (t1, t2); axis = i; }
				far = Math.Min (far, Math.Max (t1, t2));
			}
			if (near > far || near < 0)
				return false;
			Vector3 n = Vector3.zero;
			n[axis] = -Math.Sign (d[axis]);
			distance = near;
			normal = transform.rotation * n;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Intersect (Ray ray, out float distance, out Vector3 normal)
		{
			// The radius is not scaled by the transform here, while Unity scales a sphere
			// collider's radius by the object's largest scale axis.
			Vector3 o = ray.origin - transform.position;
			float b = Vector3.Dot (o, ray.direction), c = Vector3.Dot (o, o) - radius * radius, disc = b * b - c;
			distance = -b - (float)Math.Sqrt (Math.Max (disc, 0));
			normal = (ray.origin + ray.direction * distance - transform.position).normalized;
			return disc >= 0 && c > 0 && distance >= 0;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collision (GameObject other) { gameObject = other; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		public void AddForce (Vector3 force) { velocity = velocity + force / mass * Engine.step; }
		public void AddTorque (Vector3 torque) { angularVelocity = angularVelocity + torque / mass * Engine.step; }
		public void AddExplosionForce (float force, Vector3 position, float radius)
		{
			// Any body within the radius gets the full force and any outside none, while Unity's
			// explosion force falls off with distance.
			Vector3 away = transform.position - position;
			if (away.magnitude <= radius)
				AddForce (away.normalized * force);
		}
		public void MovePosition (Vector3 position) { transform.position = position; }
	}

	public class SpringJoint : Component
	{
		public float maxDistance, breakForce = float.PositiveInfinity;
		public Rigidbody connectedBody;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, object> properties = new Dictionary<string, object> ();
		public Material () { }
		public Material (Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object> (source.properties); }
		public void SetColor (string propertyName, Color value) { properties[propertyName] = value; }
		public Color GetColor (string propertyName) { return Get<Color> (propertyName); }
		public void SetTexture (string propertyName, Texture value) { properties[propertyName] = value; }
		public Texture GetTexture (string propertyName) { return Get<Texture> (propertyName); }
		public void SetTextureOffset (string propertyName, Vector2 offset) { properties[propertyName + "_Offset"] = offset; }
		public Vector2 GetTextureOffset (string propertyName) { return Get<Vector2> (propertyName + "_Offset"); }
		T Get<T> (string key) { return properties.TryGetValue (key, out object v) ? (T)v : default (T); }
	}

	public class Renderer : Component
	{
		public bool castShadows = true;
		public Material[] materials = { new Material () };
		/// <summary>
		/// material and sharedMaterial return the same object, while in Unity reading material
		/// gives the renderer its own copy.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
		public Bounds bounds { get { return new Bounds { center = transform.position }; } }
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace;
		readonly Vector3[] points = new Vector3[2];
		public void SetPosition (int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition (int index) { return points[index]; }
	}

	public class ClothRenderer : Renderer
	{
		public bool pauseWhenNotVisible = true;
	}

	public class Cloth : Behaviour
	{
		public Vector3 externalAcceleration, randomAcceleration;
	}

	public class InteractiveCloth : Cloth
	{
		public Mesh mesh;
		public float pressure, tearFactor, collisionResponse = 0.5f;
	}

	public class Texture : Object { }
	public class Mesh : Object { }
	public class Cubemap : Texture { }

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		public int width, height;
		readonly Color[] pixels;
		public Texture2D (int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Color GetPixel (int x, int y) { return pixels[Math.Clamp (y, 0, height - 1) * width + Math.Clamp (x, 0, width - 1)]; }
	}

	public enum HideFlags { HideAndDontSave = 13 }

	public class RenderTexture : Texture
	{
		public bool isCubemap;
		public HideFlags hideFlags;
		// Each RenderToCubemap's face mask, in order
		public List<int> facesRendered = new List<int> ();
		public RenderTexture (int width, int height, int depth) { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000, depth;
		public int cullingMask = -1;
		public static Camera main { get { return Object.FindObjectsOfType (typeof (Camera)).Cast<Camera> ().FirstOrDefault (c => c.enabled && c.tag == "MainCamera"); } }
		/// <summary>
		/// Both ignore the point passed in: the ray runs along the camera's forward and the world
		/// point is the camera's position, unlike Unity, which maps the point through the view.
		/// </summary>
		public Ray ViewportPointToRay (Vector3 position) { return new Ray (transform.position, transform.forward); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return transform.position; }
		public bool RenderToCubemap (RenderTexture cubemap, int faceMask)
		{
			cubemap.facesRendered.Add (faceMask);
			return true;
		}
	}

	public class GUILayer : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Color color = Color.grey;
		public Texture texture;
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, isPlaying;
		// The last clip played, by Play, PlayOneShot or PlayClipAtPoint
		public AudioClip lastPlayed;
		public static AudioClip lastPlayedAtPoint;
		public void Play () { isPlaying = true; lastPlayed = clip; }
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity.
		/// </summary>
		public void PlayDelayed (float delay) { Play (); }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale = 1) { lastPlayed = clip; }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1) { lastPlayedAtPoint = clip; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { parameters[name] = value; }
		public void SetTrigger (string name) { parameters[name] = true; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out bool v) && v; }
	}

	public class Animation : Behaviour
	{
		public string playing;
		public bool isPlaying { get { return playing != null; } }
		public bool Play () { return Play (""); }
		public bool Play (string animation) { playing = animation; return true; }
		public void Stop () { playing = null; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying, isPaused, enableEmission = true;
		public Color startColor = Color.white;
		public void Play () { isPlaying = true; isPaused = false; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPaused = true; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
