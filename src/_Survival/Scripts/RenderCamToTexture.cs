/*
 * Keeps this object's world rotation equal to the rotation of the object tagged "Player", which is
 * looked up once in Start.
 */
using UnityEngine;

public class RenderCamToTexture : MonoBehaviour {
	
	Transform pTransform;
	
	void Start(){
		pTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void Update () {
	
		gameObject.transform.eulerAngles = pTransform.eulerAngles;
	
	}
}
