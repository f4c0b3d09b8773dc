/*
 * Runs the player's per-frame interaction and death handling. Awake finds the UI panel, crosshair
 * and damage overlay, then hides and locks the cursor. Update runs only while the UI was found and
 * pausePlayer is false: it polls Interaction, syncs crosshair visibility, and sets isDead from
 * health, from falling below killOnY, from crushing contacts, or from fire damage. Once the player
 * is dead, the overlay fades in, the motor is disabled, the body tumbles freely, and Dead reloads
 * the current level through the Transition object. Interaction casts a ray from the screen centre,
 * acts on tagged targets and drives the grab state of the last liquid looked at.
 */
using UnityEngine;

/// <summary>
/// General player system.
/// Attatched to player game object.
/// </summary>
public class Player : MonoBehaviour {
	
	private FirstPersonMotor fpm;
	private UIPanel ui;
	private UITexture crosshair, dmgOverlay;
	
	public bool showCrosshair = true;
	public float interactDistance = 10.0f;
	
	public float killOnY = -20.0f;
	public int health = 100;
	public bool isDead, pausePlayer;
	
	//Place to add all visious mesh models to rotate/dynamically switch
	public GameObject[] viscosium;
	
	[HideInInspector]
	public GameObject thickSmokePtc = null; //Actual smoke collision detector [used by smoke source to easily find what it should warp with to next frame]
	
	public AudioClip changeSound;
	/// <summary>
	/// Last LiquidViscosium reached through an r_Detect collider; kept between frames so
	/// Interaction can release its grab once the player looks away or lets go of the right mouse
	/// button.
	/// </summary>
	private LiquidViscosium Ltemp;
	/// <summary>
	/// Counts fire particle hits; damage lands on every second hit, and the count then resets.
	/// </summary>
	private int ptcCount = 0;
	
	void Awake()
	{
		try
		{
			ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIPanel>();
			crosshair = ui.transform.Find("Crosshair").GetComponent<UITexture>();
			dmgOverlay = ui.transform.Find("Damage_Overlay").GetComponent<UITexture>();
		}
		catch
		{
			Debug.LogError("Error locating User Interface or GameManager object! Did you forget to drag in the prefab?");
		}
		fpm = GetComponent<FirstPersonMotor>();
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		// Without the UI, the crosshair and overlay fields stay unset, so the whole update is
		// skipped.
		if(ui != null && !pausePlayer)
		{
			Interaction(false);
			
			CrosshairToggle();
			
			if(health <= 0)
			{
				isDead = true;
			}
			
			if(isDead)
			{
				dmgOverlay.animation.enabled = false;
				dmgOverlay.GetComponent<UIDamageHook>().activated = false;
				dmgOverlay.alpha = Mathf.Lerp(dmgOverlay.alpha, 0.8f, Time.deltaTime * 5.0f);
				fpm.disableMovement = true;
				fpm.disablePostureCorrecting = true;
				rigidbody.AddTorque(Vector3.forward * 3.0f);
				rigidbody.constraints = RigidbodyConstraints.None;
				
				// This block runs every frame while dead, so Dead is queued again each frame; the
				// reload begins two seconds after death.
				Invoke("Dead", 2.0f);
			}
			
			// This check comes after the death block, so a fall takes effect on the following
			// frame.
			if(gameObject.transform.position.y <= killOnY)
			{
				isDead = true;
			}
		}
	}
	
	/// <summary>
	/// Polls what object the player is looking at.
	/// </summary>
	/// <returns>The name of what the player is looking at.</returns>
	public string Interaction(bool readOnly) //If we want to poll as read-only and not interact with objects.
	{
		Camera cam = Camera.main;
		RaycastHit hit;
		Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f)); //Center Screen
		Debug.DrawRay(cam.ScreenToWorldPoint( new Vector3(0.5f, 0.5f, 0.0f)), cam.transform.forward * interactDistance, Color.green);
		if(Physics.Raycast(ray, out hit, interactDistance))
		{
			// Each recognised tag spins the crosshair as a hover cue; actions fire on E or left
			// click only when readOnly is false.
			switch(hit.transform.tag)
			{
			case "Book_EE":
				crosshair.transform.Rotate(Vector3.forward * Time.deltaTime * 1000.0f);
				if(Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Mouse0))
				{
					if(!readOnly)
					{
						hit.transform.GetComponent<BookEasterEgg>().BlowUpBooks();
					}
				}
				break;
			case "v_solid":
				crosshair.transform.Rotate(Vector3.forward * Time.deltaTime * 1000.0f);
				if(Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Mouse0))
				{
					if(!readOnly && !hit.transform.GetComponent<SolidViscosium>().phaseLock)
					{
						hit.transform.GetComponent<SolidViscosium>().ChangePhase();
					}
				}
				break;
			case "r_Detect":
				crosshair.transform.Rotate(Vector3.forward * Time.deltaTime * 1000.0f);
				// The LiquidViscosium sits on the root of the hit collider's hierarchy, not on the
				// collider itself.
				Ltemp = hit.transform.root.GetComponent<LiquidViscosium>();
				if(Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Mouse0))
				{
					if(!readOnly && !hit.transform.root.GetComponent<LiquidViscosium>().phaseLock)
					{
						hit.transform.root.GetComponent<LiquidViscosium>().ChangePhase();
					}
				}
				// Grab follows whether the right mouse button is held, and is re-evaluated each
				// frame while the liquid stays under the crosshair.
				if(Input.GetKey(KeyCode.Mouse1))
				{
					Ltemp.Grab(true);
				}
				else
				{
					Ltemp.Grab(false);
				}
				break;
			}		
			
			// Any other hit object releases the previously grabbed liquid.
			if(hit.transform.tag != "r_Detect" && Ltemp != null)
			{
				Ltemp.Grab(false);
			}
				return hit.transform.gameObject.name;
		}
		else //Nothing selected
		{
			if(Ltemp != null)
			{
				Ltemp.Grab(false);
			}
		}
		if(!Input.GetKey(KeyCode.Mouse1) && Ltemp != null)
		{
			Ltemp.Grab(false);
		}
		// Reached only when the ray hits nothing, because a hit returns earlier; this clears any
		// crosshair spin.
		crosshair.transform.rotation = Quaternion.identity;
		return "Nothing";
	}
	
	private void CrosshairToggle()
	{
		if(showCrosshair && crosshair.alpha != 1.0f)
		{
			crosshair.alpha = 1.0f;
		}
		else if(!showCrosshair && crosshair.alpha != 0.0f)
		{
			crosshair.alpha = 0.0f;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "I_Crush")
		{
			isDead = true;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "I_Crush")
		{
			isDead = true;
		}
	}
	
	void OnParticleCollision(GameObject other)
	{
		if(other.tag == "Fire")
		{
			ptcCount += 1;
		}
		
		// With two hits per damage step, the first fire hit sets the count to 1 and the second
		// deals 50 damage and a backward push; two such rounds take the default 100 health to 0.
		if(other.tag == "Fire" && !isDead && ptcCount >= 2)
		{
			rigidbody.AddForce(-gameObject.transform.forward * 300.0f);
			health -= 50;
			dmgOverlay.animation.Play();
			ptcCount = 0;
		}
	}
	
	/// <summary>
	/// Reloads the current level index once the transition finishes.
	/// </summary>
	private void Dead()
	{
		GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>().LoadSceneOnCompletion(Application.loadedLevel);
	}
}
