/*
 * Lowers a spring-hung head to deliver a SolidViscosium, then retracts. Start measures the drop
 * height once with a downward ray from mount and calls Drop if activateOnAwake is set. Drop sets
 * ExecuteCrane, and Update then runs CraneDropSequence each frame unless the crane is locked or no
 * ground was found. The sequence opens the tube, spawns the payload as a kinematic, phase-locked
 * child of spawn, and lengthens spring.maxDistance toward groundDistance minus dropDistance. On
 * arrival it releases the payload, opens the claw and schedules closing and retraction; if the
 * payload is lost early, it cancels and retracts at once.
 */
using UnityEngine;

/// <summary>
/// Crane System (Bucket allows for movement anywhere).
/// </summary>
public class Crane : MonoBehaviour {
	
	[HideInInspector]
	public Transform mount, head, spawn;
	[HideInInspector]
	public SpringJoint spring;
	private Animator anim;
	private Animator dTubeAnim;
	private float groundDistance;
	private bool ExecuteCrane;
	public bool lockCrane;
	
	public GameObject SolidViscosium;
	public bool activateOnAwake = true;
	public float dropRate = 5.0f;
	public float dropDistance = 3.0f;
	public float retractDelay = 1.0f;
	
	private bool fadeAudio, spawnedChild, dropped;
	
	public AudioClip[] sounds;
	
	public LayerMask ignoreLayers;
	
	private GameObject vInstance;
	
	void Start()
	{
		groundDistance = PollGroundDistance(); //Grabbed once as the crane never moves
		
		anim = GetComponent<Animator>();
		dTubeAnim = transform.root.GetComponent<Animator>();
		
		if(activateOnAwake)
		{
			Drop();
		}
	}
	
	void Update()
	{
		// A value of -1 means the ray found nothing within 200 units, and the warning then repeats
		// every frame.
		if(groundDistance != -1)
		{
			if(ExecuteCrane && !lockCrane)
			{
				CraneDropSequence();
			}
		}
		else
		{
			Debug.LogWarning(name + " is too high up and will refuse to deliver Viscosium. Lower it for functional operation.");
		}
		
		if(fadeAudio)
		{
			audio.volume = Mathf.MoveTowards(audio.volume, 0.0f, Time.deltaTime);
		}
		else
		{
			audio.volume = 0.35f;
		}
	}
	
	private float PollGroundDistance()
	{
		RaycastHit hit;
		Ray ray = new Ray(mount.position, Vector3.down);
		// The mask passed here is the set of layers the ray is allowed to hit.
		if(Physics.Raycast(ray, out hit, 200.0f, ignoreLayers))
		{
			return hit.distance;	
		}
		return -1;
	}
	
	private void CraneDropSequence()
	{
		if(!spawnedChild)
		{
			dTubeAnim.SetTrigger("Open_Tube");
			spawnedChild = true;
			vInstance = Instantiate(SolidViscosium, spawn.position, spawn.rotation) as GameObject;
			vInstance.transform.parent = spawn;
			vInstance.GetComponentInChildren<Rigidbody>().isKinematic = true;
			vInstance.GetComponentInChildren<SolidViscosium>().phaseLock = true;
			audio.clip = sounds[0];
			audio.Play();
		}
		
		// For example, with ground 10 and dropDistance 3, maxDistance climbs 5 per second at the
		// default rate and reaches 7 after 1.4 seconds from 0.
		spring.maxDistance = Mathf.MoveTowards(spring.maxDistance, groundDistance - dropDistance, Time.deltaTime * dropRate);
		if(spring.maxDistance >= (groundDistance - dropDistance) && vInstance != null)
		{
			fadeAudio = true;
			dropped = true;
			
			AudioSource.PlayClipAtPoint(sounds[1], head.transform.position);
			
			spawn.DetachChildren();
			vInstance.GetComponentInChildren<Rigidbody>().isKinematic = false;
			vInstance.GetComponentInChildren<SolidViscosium>().phaseLock = false;
			vInstance = null;
			anim.SetTrigger("Cycle_Open");
			Invoke("CloseCrane", 1.0f);
			Invoke("RetractCrane", retractDelay);
			ExecuteCrane = false;
		}
		
		// A payload destroyed before release leaves vInstance null while the sequence is still
		// executing, which triggers this cancel path.
		if(vInstance == null && ExecuteCrane && spawnedChild) //Cancel
		{			
			dropped = false;
			audio.pitch = 0.35f;
			audio.clip = sounds[0];
			audio.Play();
			anim.SetTrigger("Cycle_Open");
			Invoke("CloseCrane", 1.0f);
			RetractCrane();
			ExecuteCrane = false;
		}
	}
	
	private void RetractCrane()
	{
		spawnedChild = false;
		fadeAudio = false;
		audio.volume = 1.0f;
		audio.Play();
		spring.maxDistance = 0.0f;
		Invoke("CloseTube", 3.5f);
		Invoke("KillVelocity", 4.5f);
	}
	
	/// <summary>
	/// Briefly makes the connected body kinematic while the head is snapped back to its local
	/// origin and rotation.
	/// </summary>
	private void KillVelocity()
	{
		spring.connectedBody.isKinematic = true;
		head.transform.localPosition = Vector3.zero;
		head.transform.localRotation = Quaternion.identity;
		spring.connectedBody.isKinematic = false;
	}
	
	private void CloseTube()
	{
		dTubeAnim.SetTrigger("Close_Tube");
	}
	
	private void CloseCrane()
	{
		anim.SetTrigger("Close");
	}
	
	public void Drop()
	{
		if(!ExecuteCrane && !lockCrane)
		{
			ExecuteCrane = true;
		}
		else
		{
			Debug.Log("Crane is already running or is locked! Wait until this crane has finished before running it again!");
		}
	}
	
	public void LockCrane()
	{
		lockCrane = true;
	}
	
	public void UnlockCrane()
	{
		lockCrane = false;
	}
}
