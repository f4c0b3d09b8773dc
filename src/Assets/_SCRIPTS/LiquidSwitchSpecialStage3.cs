/*
 * Works as a reversible fire switch: inner liquid entering puts out the fire, its sounds and its
 * sparks. Liquid leaving, or a solid viscosium entering, turns them all back on.
 */
using UnityEngine;

/// <summary>
/// THIS IS A SPECIALLY DESIGNED SWITCH.
/// PLEASE USE STRATEGICALLY.
/// </summary>

public class LiquidSwitchSpecialStage3 : MonoBehaviour 
{
	public ToggleFire fire;
	private ParticleEmitter sparks;
	public AudioSource[] fireSound;
	
	private void Start ()
	{
		sparks = GetComponentInChildren<ParticleEmitter>();
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "INNER_LIQUID_COL")
		{
			fire.DeactivateFire ();
			sparks.emit = false;
			foreach (AudioSource a in fireSound)
				a.Stop ();
		}
		// Checked apart from the liquid case, so an arriving solid relights the fire even while
		// liquid is still inside.
		if (other.gameObject.tag == "v_solid")
		{
			fire.ActivateFire ();
			sparks.emit = true;
			foreach (AudioSource a in fireSound)
				a.Play ();
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "INNER_LIQUID_COL")
		{
			fire.ActivateFire ();
			sparks.emit = true;
			foreach (AudioSource a in fireSound)
				a.Play ();
		}
	}
}
