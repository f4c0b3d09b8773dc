/*
 * Moves a crushing piston back and forth along its local z axis between 0 and 2 while activated.
 * Its first child is tagged "I_Crush" only during the +z stroke, so only that stroke crushes. Each
 * piston starts after a random delay. Sounds and a puff mark each stroke change. When deactivated,
 * the piston eases back to the origin and the tag is cleared.
 */
using UnityEngine;

public class PistonCrusher : MonoBehaviour {

	public GameObject piston;
	public float speed = 2;
	
	public bool activated;
	
	
	public AudioClip[] pistonSound;
	
	public Transform puffLocation;
	public GameObject puffPtc;
	
	
	private bool movingDown;
	private bool soundLock;
	
	void Start () {
		// A delay between 0 and 3 seconds puts pistons placed together out of phase from the
		// start.
		Invoke("StartPiston", Random.Range(0f, 3f));
	}


	void Update () {
	
		if(activated)
			AnimatePiston();
		else {
			piston.transform.localPosition = Vector3.MoveTowards(piston.transform.localPosition, Vector3.zero, Time.deltaTime);
			piston.transform.GetChild(0).tag = "Untagged";
		}
	
	}
	
	
	void AnimatePiston(){
		
		Vector3 posVector = piston.transform.localPosition;
		
		
		// Direction only flips at the ends. At z <= 0 it starts the +z (down) stroke, and at z >=
		// 2 it reverses, so the stroke is 2 units long.
		if(posVector.z <= 0 && !movingDown)
			movingDown = true;
		
		if(posVector.z >= 2 && movingDown)
			movingDown = false;
			
		
		
		
		if(movingDown){
			posVector = Vector3.MoveTowards(posVector, posVector + new Vector3(0, 0, 1), Time.deltaTime * speed);
			
			// soundLock lets the start sound play once per down stroke. The first up frame
			// releases it, which plays the impact sound and spawns a puff exactly once per cycle.
			if(!soundLock){
				audio.PlayOneShot(pistonSound[0], 0.4f);
				soundLock = true;
			}
			
			piston.transform.GetChild(0).tag = "I_Crush";
		}else {
			
			if(soundLock){
				soundLock = false;
				audio.PlayOneShot(pistonSound[1], 0.6f);
				
				// The puff particle object is removed after 1.2 seconds.
				GameObject go = Instantiate(puffPtc, puffLocation.position, Quaternion.identity) as GameObject;
				Destroy(go, 1.2f);
				
				audio.PlayOneShot(pistonSound[0], 0.4f);
			}
			
			posVector = Vector3.MoveTowards(posVector, posVector + new Vector3(0, 0, -1), Time.deltaTime * speed);
			piston.transform.GetChild(0).tag = "Untagged";
		}
		
		piston.transform.localPosition = posVector;
		
	}
	
	public void StartPiston(){
		activated = true;
	}
	
	public void StopPiston(){
		activated = false;
	}
}
