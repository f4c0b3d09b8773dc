/*
 * Releases a hanging ram. StartSequence frees its rigidbody rotation and position and turns on
 * gravity. DetatchJoints breaks its spring joints, drops the wires as loose physics bodies, starts
 * their sparks, flickers the light off and pushes the ram with an explosion force centred on
 * itself.
 */
using UnityEngine;

public class RamControl : MonoBehaviour {
	
	public SpringJoint[] joints;
	
	public GameObject[] wires;
	public GameObject[] wireSparks;
	
	public LightFX lFX;
	
	public void StartSequence(){
		
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		gameObject.rigidbody.useGravity = true;
	
	}
	
	public void DetatchJoints(){
		foreach(SpringJoint sj in joints){
			
			// A breakForce of 0 snaps the joint on the next physics step. Null entries, such as
			// joints already broken, are skipped.
			if(sj != null)
				sj.breakForce = 0;
		}
		
		
		foreach(GameObject g in wires){
			g.transform.parent = null;
			g.rigidbody.constraints = RigidbodyConstraints.None;
			g.rigidbody.useGravity = true;
			g.rigidbody.isKinematic = false;
		}
		
		foreach(GameObject g1 in wireSparks){
			g1.particleEmitter.emit = true;
		}
		
		lFX.FlickerOff();
		
		rigidbody.AddExplosionForce(500, gameObject.transform.position, 1000);
	}
	
	
	
}
