/*
 * Starts or stops every particle system in fire together through its two public methods.
 */
using UnityEngine;

public class ToggleFire : MonoBehaviour {
	
	public ParticleSystem[] fire;
	
	public void ActivateFire(){
		foreach(ParticleSystem ps in fire){
			ps.Play();
		}
	}
	
	public void DeactivateFire(){
		
		foreach(ParticleSystem ps in fire){
			ps.Stop();
		}
		
	}
	
	
}
