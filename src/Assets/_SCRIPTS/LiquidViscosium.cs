/*
 * Drives a cloth-simulated blob of liquid. It keeps its sphere colliders on the blob's centre,
 * plays squelch sounds while it moves, follows the camera when grabbed, and can turn into a solid
 * or pop. Other scripts set phaseLock and call ChangePhase, Grab and ExternalPtcCollison. A Fire
 * particle hit sets isDestroyed, after which Update runs the pop sequence each frame. Falling
 * below y -20 destroys it at once and makes every crane drop. phaseLock starts true and clears 0.1
 * s after Awake.
 */
using UnityEngine;

[RequireComponent (typeof(InteractiveCloth))]
public class LiquidViscosium : MonoBehaviour 
{
	private InteractiveCloth liquidCloth;
	public Mesh[] clothLOD;
	public SphereCollider[] collisionMatrix;
	public SphereCollider grabCollider;
	public bool grabbed;
	public bool isDestroyed;
	
	public Cubemap[] levelBasedCubemaps;
	public GameObject poofParticles;
	
	public Light vLight;
	private GameManager gm;
	
	public GameObject solidViscosium;
	/// <summary>
	/// While true, LiquidCollision does not call ChangePhase; PhaseLockingVolume and high energy
	/// surfaces also set it.
	/// </summary>
	public bool phaseLock = true;
	private RealtimeCubemap rtcm;
	
	[HideInInspector]
	public Vector3 truePosition = Vector3.zero;
	
	public AudioClip[] goopSounds;
	public AudioClip changeSound, gooPopSound;
	private float soundTime = 0.3f;
	private bool setZero;
	
		//GRAB VARIABLES
	private float maxAccel = 15.0f, currentAccel = 15.0f;
	private bool spawning, popped;
	private Vector3 pinglocation = Vector3.zero;
	
	private void Awake ()
	{
		// DestroySequence turns off collision for this layer pair globally, so each new blob turns
		// it back on.
		Physics.IgnoreLayerCollision (2, 0, false);
		liquidCloth = GetComponent<InteractiveCloth>();
		AdjustLevelOfDetail();
		// Keeps the cloth simulating while off-screen.
		liquidCloth.GetComponent<ClothRenderer>().pauseWhenNotVisible = false;
		rtcm = GetComponent<RealtimeCubemap>();
		Invoke ("UnlockPhase", 0.1f);
	}
	
	private void Start ()
	{
		gm = GameObject.FindGameObjectWithTag ("GM").GetComponent<GameManager>();
		UpdateCubemap();
		InvokeRepeating ("UpdateCollision", 0, 0.01f);
		if (gm.useViscosiumLight)
			vLight.enabled = true;
	}
	
	private void Update ()
	{	
		// Moving at least 0.01 units since the last frame counts as motion; while moving, a random
		// goop clip plays every 0.3 s at pitch 0.5 to 0.75.
		if (Vector3.Distance (liquidCloth.renderer.bounds.center, truePosition) >= 0.01f)
		{
			if (!isDestroyed)
			{
				soundTime -= Time.deltaTime;
				if (soundTime <= 0)
				{
					soundTime = 0.3f;
					audio.pitch = Random.Range (0.5f, 0.75f);
					audio.PlayOneShot (goopSounds [Random.Range (0, goopSounds.Length)]);
				}
			}
		}
		truePosition = liquidCloth.renderer.bounds.center;
		
		// Runs every frame once destroyed; DestroySequence pops only after inflation finishes.
		if (isDestroyed)
		{
			RemoveCollision ();
			DestroySequence ();
		}
		
		if (liquidCloth.renderer.bounds.center.y <= -20.0f)
		{
			if (!isDestroyed)
				DestroyRespawn ();
		}
	}
	
	public void Grab (bool grab)
	{
		if (grab)
		{
			setZero = true;
			grabCollider.transform.position = Camera.main.transform.forward * 3f + Camera.main.transform.position;
			// Pull is 20 times the offset to a point 3 units in front of the camera, clamped per
			// axis. Example: an offset of (0, 1, 0.5) gives (0, 20, 10), clamped to (0, 15, 10) at
			// full strength.
			Vector3 phyDistance = (grabCollider.transform.position - liquidCloth.renderer.bounds.center) * 20f;
			phyDistance = new Vector3 (Mathf.Clamp (phyDistance.x, -currentAccel, currentAccel), Mathf.Clamp (phyDistance.y, -currentAccel, currentAccel), Mathf.Clamp (phyDistance.z, -currentAccel, currentAccel));
			liquidCloth.externalAcceleration = phyDistance;
			if (Mathf.Abs (phyDistance.y) >= 1.5f)
			{
				// Lifting hard weakens the pull by 0.5 per second, down to 7.5 after 15 s; release
				// restores 15.
				currentAccel -= Time.deltaTime/2.0f;
			}
			currentAccel = Mathf.Clamp (currentAccel, 7.5f, maxAccel);
		}else
		{
			grabCollider.transform.position = liquidCloth.renderer.bounds.center;
			// setZero makes the release reset run once per grab, leaving external acceleration at
			// zero.
			if (setZero)
			{
				currentAccel = maxAccel;
				setZero = false;
				liquidCloth.externalAcceleration = -liquidCloth.transform.GetComponentInChildren<Rigidbody>().velocity * 2.0f;
				liquidCloth.externalAcceleration = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Updates the collision.
	/// </summary>
	private void UpdateCollision ()
	{
		if (!isDestroyed)
		{
			foreach (SphereCollider s in collisionMatrix)
			{
				if (s != null)
				s.transform.position = liquidCloth.renderer.bounds.center;
			}
		}
	}
	
	/// <summary>
	/// Updates the cubemap.
	/// </summary>
	private void UpdateCubemap ()
	{
		if (gm.level < levelBasedCubemaps.Length && gm.level >= 0)
		{
		}
	}
	
	private void AdjustLevelOfDetail ()
	{
		// Quality levels 0 to 4 use clothLOD[1] and level 5 uses clothLOD[0]; other levels keep
		// the current mesh.
		switch (QualitySettings.GetQualityLevel ())
		{
		case (0):
			//Very Low
			liquidCloth.mesh = clothLOD[1];
			break;
		
		case (1):
			//Low
			liquidCloth.mesh = clothLOD[1];
			break;
				
		case (2):
			//Medium
			liquidCloth.mesh = clothLOD[1];
			break;
						
		case (3):
			//High
			liquidCloth.mesh = clothLOD[1];
			break;
							
		case (4):
			//Very High
			liquidCloth.mesh = clothLOD[1];
			break;
								
		case (5):
			//Ultra
			liquidCloth.mesh = clothLOD[0];
			break;
		}
	}
	
	public void ChangePhase ()
	{
		if (!spawning)
		{
			AudioSource.PlayClipAtPoint (changeSound, renderer.bounds.center);
			Instantiate (solidViscosium, renderer.bounds.center, Quaternion.identity);
			GameObject ps = Instantiate(poofParticles, renderer.bounds.center, Quaternion.identity) as GameObject;
			Destroy (ps, 10.0f);
			Destroy (transform.root.gameObject);
		}
		// Set even on repeat calls. Destroy takes effect at frame end, so this flag stops trigger
		// callbacks in the same frame from spawning more solids.
		spawning = true;
	}
	
	/// <summary>
	/// Respawns
	/// </summary>
	private void DestroyRespawn ()
	{
		GameObject[] cranes = GameObject.FindGameObjectsWithTag ("Crane");
		foreach (GameObject g in cranes)
		{
			if (g != null)
				g.GetComponent<Crane>().Drop ();
		}
		Destroy (gameObject.transform.root.gameObject);
	}
	
	private void DestroyRespawnDelay (float delay)
	{
		GameObject[] cranes = GameObject.FindGameObjectsWithTag ("Crane");
		foreach (GameObject g in cranes)
		{
			if (g != null)
				g.GetComponent<Crane>().Drop ();
		}
		Destroy (gameObject.transform.root.gameObject, delay);
	}
	
	private void OnDestroy ()
	{
		// Restores collision for the layer pair that DestroySequence ignored.
		Physics.IgnoreLayerCollision (2, 0, false);
		rtcm.DestroyCam ();
	}
	
	public void ExternalPtcCollison (GameObject ptc)
	{
		if (ptc.tag == "Fire")
		{
			isDestroyed = true;
		}
	}
	
	/// <summary>
	/// Removes the collision.
	/// </summary>
	private void RemoveCollision ()
	{
		foreach (SphereCollider s in collisionMatrix)
		{
			if (s != null)
			{
					Destroy (s.gameObject);
			}
		}
	}
	
	/// <summary>
	/// DO NOT CHANGE DO NOT CHANGE
	/// </summary>
	private void DestroySequence ()
	{
		phaseLock = true;
		// Inflates pressure to 3 at 2 per second, for example from 1 in one second. Then it pops
		// once: tearing on, collision response off, shadows and realtime cubemap off, a pop sound,
		// and the root destroyed 2.5 s later.
		if (liquidCloth.pressure < 3.0f)
		{
			liquidCloth.pressure = Mathf.MoveTowards (liquidCloth.pressure, 3.0f, Time.deltaTime * 2.0f);
		}else
		{
			if (!popped)
			{
				pinglocation = truePosition;
				popped = true;
				gameObject.transform.position = pinglocation;
				liquidCloth.pressure = 3f;
					//Tear
				liquidCloth.tearFactor = 2.0f;
					//Collision
					liquidCloth.collisionResponse = 0f;
				Physics.IgnoreLayerCollision (2, 0, true);
				liquidCloth.GetComponent<ClothRenderer>().castShadows = false;
				rtcm.updateRealtime = false;
				AudioSource.PlayClipAtPoint (gooPopSound, pinglocation);
				DestroyRespawnDelay (2.5f);
			}
		}
	}
	
	private void UnlockPhase ()
	{
		phaseLock = false;
	}
}
