// Stand-in for the Unity 4 engine (not Unity): objects, game objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString () { return name; }

		static bool Dead (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) { return Dead (a) ? Dead (b) : !Dead (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !Dead (o); }
		public override bool Equals (object o) { return o is Object u ? this == u : o == null && Dead (this); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj, float t = 0) { Engine.Destroy (obj, t); }

		public static Object[] FindObjectsOfType (Type type)
		{
			var found = Engine.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.Cast<object> ().Prepend (g)).Where (type.IsInstanceOfType).ToArray ();
			Array result = Array.CreateInstance (type, found.Length);
			Array.Copy (found, result, found.Length);
			return (Object[])result;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object> ();
			GameObject copy = Copy (source, null, map);
			// Only fields holding an Object or an Object array are redirected into the copy; a
			// List or other reference stays shared by original and copy, where Unity's serialized
			// copy gets its own.
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (c, Remap (f.GetValue (c), map));
			// The root copy is always made active, even from an inactive template, while Unity's
			// clone keeps the original's active state.
			copy.SetActive (true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awake (map.Values.OfType<MonoBehaviour> ());
			return (Object)map[original];
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<object, object> map)
		{
			// The copy keeps the source's name; Unity adds (Clone) to the root copy's name.
			var copy = new GameObject (source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive (source.activeSelf);
			copy.transform.SetParent (parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where (c => !(c is Transform)))
			{
				Component cc = (Component)c.MemberwiseClone ();
				cc.gameObject = copy;
				cc.awoken = cc.started = false;
				copy.components.Add (cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray ())
				Copy (child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap (object v, Dictionary<object, object> map)
		{
			// Every Material field, and each element of a materials array, becomes a new Material,
			// so copies never share materials, while Unity's clones keep the original's shared
			// materials.
			if (v is Material m)
				return new Material (m);
			if (v is Object[] a)
			{
				Array r = (Array)a.Clone ();
				for (int i = 0; i < r.Length; i++)
					r.SetValue (Remap (r.GetValue (i), map), i);
				return r;
			}
			return v != null && map.TryGetValue (v, out object mapped) ? mapped : v;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable runs, as Unity would call.
		/// </summary>
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (req.type) == null)
					AddComponent (req.type);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			// Unity serializes a public array left unset as an empty one
			foreach (FieldInfo f in type.GetFields ().Where (f => f.FieldType.IsArray && f.GetValue (c) == null))
				f.SetValue (c, Array.CreateInstance (f.FieldType.GetElementType (), 0));
			components.Add (c);
			return c;
		}

		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c)); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }
		public T GetComponentInChildren<T> () where T : Component
		{
			// Inactive children are searched too, while Unity's GetComponentInChildren skips
			// inactive objects.
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T> ();
			return found;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter> (); } }

		/// <summary>
		/// A plain name match, with none of the slash path lookup that Unity's Find has.
		/// </summary>
		public static GameObject Find (string name) { return Engine.scene.FirstOrDefault (g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.scene.Where (g => g.activeInHierarchy && g.tag == tag).ToArray (); }

		// Calls the named method, private too, on each behaviour that has it
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Send (b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponents<T> () where T : Component { return gameObject.components.OfType<T> ().ToArray (); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Light light { get { return gameObject.light; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.invokes.Add (new Engine.Call (this, methodName, Time.time + time, repeatRate)); }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public class HideInInspector : Attribute { }

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		// Keeps the world position and rotation, as Unity does
		public void SetParent (Transform value)
		{
			// localScale is kept as it was, so under a scaled parent the world scale changes,
			// while Unity adjusts it to keep the world scale.
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
			position = p;
			rotation = r;
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public Transform Find (string name) { return children.FirstOrDefault (c => c.name == name); }
		public Transform FindChild (string name) { return Find (name); }
		public void DetachChildren () { foreach (Transform c in children.ToArray ()) c.parent = null; }

		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale (parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
					localPosition = value;
				else
				{
					Vector3 s = parent.lossyScale, l = Quaternion.Inverse (parent.rotation) * (value - parent.position);
					localPosition = new Vector3 (l.x / s.x, l.y / s.y, l.z / s.z);
				}
			}
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		public void LookAt (Transform target) { if (target != null) rotation = Quaternion.LookRotation (target.position - position, Vector3.up); }
	}
}
