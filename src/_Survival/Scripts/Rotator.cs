/*
 * While isActivated is set, turns the object by rot degrees per second around its own local axes.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	
	public Vector3 rot;
	
	public bool isActivated = true;
	
	
	
	void Update () {
		
		if(isActivated)
			gameObject.transform.Rotate(rot * Time.deltaTime);
		
	
	}
}
