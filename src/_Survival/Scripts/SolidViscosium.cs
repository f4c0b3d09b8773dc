/*
 * Controls the solid viscosium block. Each frame it raycasts down for ground, tints the dust
 * particles from the ground's colour, spawns a landing dust burst, drives a scrape sound from its
 * speed and fades its tint back to originalColor. It is destroyed, and cranes are told to Drop,
 * when it falls below y = -20 or is crushed by a fast "CRUSH" body or an "I_Crush" object.
 * Standing on a HIGH energy surface swaps it for liquidVersion. phaseLock blocks this for the
 * first 0.1 s and while on a LOW surface.
 */
using UnityEngine;

public class SolidViscosium : MonoBehaviour {

	
	public GameObject[] dustParticles;
	public GameObject poofParticles;
	bool grounded;	
	
	public Color hotColor;
	public GameObject crushModel;
	public GameObject liquidVersion;
	
	public AudioClip scrapeSound;
	public AudioClip smashSound;
	public AudioClip changeSound;
	
	GameManager gm;
	
	public float crushPressure = 5;
	
	Color groundColor = Color.white;
	
	public Light vLight;
	public Color originalColor;
	
	/// <summary>
	/// phaseLock starts set so a freshly spawned block cannot change phase at once. UnlockPhase
	/// clears it 0.1 s after Start.
	/// </summary>
	public bool phaseLock = true;
	
	bool playScrape;
	bool prepareParticles;
	bool spawnedAudio;
	
	/// <summary>
	/// Makes ChangePhase act once even if OnTriggerStay calls it again before the destroy takes
	/// effect.
	/// </summary>
	bool spawning;
	
	void Start(){
		gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
	
		if(gm.useViscosiumLight)
			vLight.enabled = true;  
		
		Invoke("UnlockPhase", 0.1f);
	}
	
	
	void UnlockPhase(){
		phaseLock = false;
	}
	
	
	void Update () {
		
		DetectGround();
		DetectMovement();
		
		
		
		// A block that has fallen to y = -20 or below is treated as lost and respawned.
		if(gameObject.transform.position.y <= -20) {
			DestroyRespawn();
		}
		
		if(renderer.material.color != originalColor) {
			// Lerping by deltaTime eases a heated tint from OnParticleCollision back toward
			// originalColor over about a second.
			renderer.material.color = Color.Lerp(renderer.material.color, originalColor, Time.deltaTime);
		}
		
		// Only the z speed is divided by 10. For example, velocity x = 2, z = 5 gives 2 + 0.5 =
		// 2.5, which is clamped to 1.3.
		float volPitch = Mathf.Abs(rigidbody.velocity.x) + Mathf.Abs(rigidbody.velocity.z) / 10;
		volPitch = Mathf.Clamp(volPitch, 0.8f, 1.3f);
		if(playScrape) {	
			audio.pitch = Mathf.Lerp(audio.pitch, volPitch, Time.deltaTime * 10);
			audio.volume = Mathf.MoveTowards(audio.volume, 1, Time.deltaTime);
		}else {
			// When not scraping, the pitch drifts toward 10 while the volume fades out at twice
			// the fade-in rate.
			audio.pitch = Mathf.MoveTowards(audio.pitch, 10, Time.deltaTime );
			audio.volume = Mathf.MoveTowards(audio.volume, 0, Time.deltaTime * 2);
		}
	}
	
	void DetectGround(){
		Ray groundRay = new Ray(gameObject.transform.position, Vector3.down);
		RaycastHit hit;
		
		Debug.DrawRay(gameObject.transform.position, Vector3.down * 1.25f);
		
		// Ground counts only within 1.25 units below the block's pivot.
		grounded = Physics.Raycast(groundRay, out hit, 1.25f);
		
		if(grounded){
			
			#region MOTES OF DUST
			
			try {
				
				Renderer render;
				
				// Hitting something without a Renderer returns from DetectGround entirely. That
				// skips the landing-burst and scrape updates below for this frame.
				if(hit.transform.GetComponent<Renderer>() != null) {
					render = hit.transform.GetComponent<Renderer>();

				}else {
					return;
				}
				
				
				if(render != null || render.sharedMaterial != null || render.sharedMaterial.mainTexture != null || hit.collider != null || render.material.mainTexture != null) {
					if(hit.transform.renderer.material.mainTexture != null) {
						Texture2D tex = hit.transform.renderer.material.mainTexture as Texture2D;
						
						// textureCoord is a 0 to 1 UV and is filled in only for mesh colliders. It
						// is scaled to pixels, e.g. (0.5, 0.25) on a 256x256 texture samples pixel
						// (128, 64).
						Vector2 tUV = hit.textureCoord;
						
						tUV.x *= tex.width;
						tUV.y *= tex.height;
						
						groundColor = new Color(tex.GetPixel((int)tUV.x, (int)tUV.y).r, tex.GetPixel((int)tUV.x, (int)tUV.y).g, tex.GetPixel((int)tUV.x, (int)tUV.y).b);
					}else {
						groundColor = hit.transform.renderer.material.color;
					}
					// Adds a third of grey so the dust is lighter than the ground it comes from.
					groundColor += Color.grey / 3;
					
					foreach(GameObject g in dustParticles) {
						ParticleSystem ps = g.GetComponent<ParticleSystem>();
						ps.startColor = groundColor;
					}                          
				}
			}catch {
				Debug.Log("No renderer or texture is not read/write enabled. Ignoring.");
			}
            #endregion
		}
		

	// Moving vertically at 1 or more while airborne arms a dust burst for the first grounded
	// frame, i.e. the landing.
	if(Mathf.Abs(rigidbody.velocity.y) >= 1 && !grounded) {
			prepareParticles = true;
		}
	
	
	
		if(Mathf.Abs(rigidbody.velocity.x) >= 1 || Mathf.Abs(rigidbody.velocity.z) >= 1){
			if(grounded)
				playScrape = true;
			else
				playScrape = false;
		}else {
			playScrape = false;
		}
		
		if(prepareParticles && grounded){
			prepareParticles = false;
			
			// The landing burst spawns one unit below the block along its up axis and is removed
			// after 10 s.
			GameObject go = Instantiate(dustParticles[0], gameObject.transform.position - gameObject.transform.up, Quaternion.identity) as GameObject;
			Destroy(go, 10);
		}
		
		
	}
	
	void DetectMovement(){
		
		// dustParticles[1] is a trail that emits only while grounded and moving at least 0.1 on x
		// or z.
		if(grounded){
			if(Mathf.Abs(rigidbody.velocity.x) >= 0.1f || Mathf.Abs(rigidbody.velocity.z) >= 0.1f){
				dustParticles[1].particleSystem.enableEmission = true;
			}else {
				dustParticles[1].particleSystem.enableEmission = false;
			}
		}else {
			dustParticles[1].particleSystem.enableEmission = false;
		}
		
	}
	
	void OnCollisionEnter(Collision other){
	
		if(other.gameObject.rigidbody != null && other.gameObject.tag == "CRUSH") {
			// Any one axis of the other body's speed reaching crushPressure is enough. With the
			// default of 5, a body falling at y = -6 crushes the block.
			if(Mathf.Abs(other.gameObject.rigidbody.velocity.x) >= crushPressure || Mathf.Abs(other.gameObject.rigidbody.velocity.y) >= crushPressure || Mathf.Abs(other.gameObject.rigidbody.velocity.z) >= crushPressure) {
				Crush();
			}
		}
		
		if(other.gameObject.tag == "I_Crush") {
			Crush();
		}
	
	}
	
	
	void Crush(){
		
		GameObject go = Instantiate(crushModel, gameObject.transform.position, gameObject.transform.localRotation) as GameObject;
		
		// spawnedAudio keeps the smash sound to one play if Crush runs from both a collision and a
		// trigger.
		if(!spawnedAudio){
			spawnedAudio = true;
			AudioSource.PlayClipAtPoint(smashSound, gameObject.transform.position, 0.25f);
		}
		
		Destroy(go, 15.0f);
		DestroyRespawn();
	}
	
	
	public void ChangePhase(){
		
		if(!spawning){
			AudioSource.PlayClipAtPoint(changeSound, gameObject.transform.position);
			
			// The liquid spawns half a unit up, and the root is destroyed so the whole hierarchy
			// goes with the solid.
			Instantiate(liquidVersion, gameObject.transform.position + Vector3.up / 2, Quaternion.identity);
			
			
			GameObject go = Instantiate (poofParticles, gameObject.transform.position , Quaternion.identity) as GameObject;
			Destroy(go , 10.0f);
			
			Destroy(transform.root.gameObject);
		}
		spawning = true;
		
	}
	
	
	void OnTriggerStay(Collider other){
	
		if(other.gameObject.tag == "e_surface") {
			
			// HIGH converts unless locked. Staying on LOW locks, and leaving a LOW surface
			// unlocks.
			if(other.gameObject.GetComponent<EnergySurface>().state == State.HIGH && !phaseLock) {
				ChangePhase();
			}
			
			if(other.gameObject.GetComponent<EnergySurface>().state == State.LOW){
				phaseLock = true;
			}
			
		}
	
	}
	
	void OnTriggerExit(Collider other){
	
		if(other.gameObject.tag == "e_surface") {
			
	
			if(other.gameObject.GetComponent<EnergySurface>().state == State.LOW){
				phaseLock = false;
			}
			
		}
	
	}
	
	void DestroyRespawn(){
		
		// Every object tagged "Crane" gets Drop called before this block's root is destroyed.
		GameObject[] cranes = GameObject.FindGameObjectsWithTag("Crane");
		
		foreach(GameObject g in cranes){
			if(g != null)
				g.GetComponent<Crane>().Drop();
		}
		
		Destroy(gameObject.transform.root.gameObject);
		
	}
	
	void OnParticleCollision(GameObject other) {
		
		if(other.tag == "Fire"){
			// Each particle hit pulls the tint a little toward hotColor, and Update then eases it
			// back.
			renderer.material.color = Color.Lerp(renderer.material.color, hotColor, Time.deltaTime * 3);
		}
	
	}
	
	void OnTriggerEnter(Collider other){
	
		if(other.gameObject.tag == "I_Crush"){
			Crush();
		}
	
	}
	
	
}
