/*
 * Passes trigger and particle events from a child collider to the LiquidViscosium on its root, by
 * location. OUTER colliders react to energy surfaces, and PTC colliders forward particle hits.
 */
using UnityEngine;

public class LiquidCollision : MonoBehaviour 
{
	private LiquidViscosium lv;
	public Location location;
	
	private void Start () 
	{
		lv = transform.root.GetComponent<LiquidViscosium>();
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (location == Location.OUTER)
		{
			if (other.gameObject.tag == "e_surface")
			{
				// A low surface converts the liquid unless it is phase-locked; a high surface sets
				// the lock, and leaving the high surface clears it.
				if (other.gameObject.GetComponent<EnergySurface>().state == State.LOW && !lv.phaseLock)
					lv.ChangePhase ();
				if (other.gameObject.GetComponent<EnergySurface>().state == State.HIGH)
					lv.phaseLock = true;
			}
		}
	}
	
	private void OnTriggerStay (Collider other)
	{
		if (location == Location.OUTER)
		{
			if (other.gameObject.tag == "e_surface")
			{
				// Repeated in Stay so that liquid resting on a low surface still converts once the
				// lock clears.
				if (other.gameObject.GetComponent<EnergySurface>().state == State.LOW && !lv.phaseLock)
					lv.ChangePhase ();
				if (other.gameObject.GetComponent<EnergySurface>().state == State.HIGH)
					lv.phaseLock = true;
			}
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (location == Location.OUTER)
		{
			if (other.gameObject.tag == "e_surface")
			{
				if (other.gameObject.GetComponent<EnergySurface>().state == State.HIGH)
					lv.phaseLock = false;
			}
		}
	}
	
	private void OnParticleCollision (GameObject other)
	{
		if (location == Location.PTC)
			lv.ExternalPtcCollison (other);
	}
}
