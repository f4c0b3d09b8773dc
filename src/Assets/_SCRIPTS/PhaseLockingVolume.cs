/*
 * Holds liquid and solid viscosium in their current phase while they are inside this trigger and
 * releases them on exit. Liquid inside is also pushed by addForce when it is non-zero, and the
 * push is cleared on exit.
 */
using UnityEngine;

public class PhaseLockingVolume : MonoBehaviour 
{
	public Vector3 addForce;
	
	private void OnTriggerEnter (Collider other)
	{
		switch (other.gameObject.tag)
		{
		case "OUTTER_LIQUID_COL":	//LLS THIS
			// Liquid components are found on the collider's root, while solid components sit on
			// the collider's own object.
			other.transform.root.GetComponent<LiquidViscosium>().phaseLock = true;
			break;
			
		case "v_solid":				//SLS THIS
			other.transform.GetComponent<SolidViscosium>().phaseLock = true;
			break;
		}
	}
	
	private void OnTriggerStay (Collider other)
	{
		if (other.gameObject.tag == "OUTTER_LIQUID_COL" && addForce != Vector3.zero)
		{
			other.transform.root.GetComponent<InteractiveCloth>().externalAcceleration = addForce;
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		switch (other.gameObject.tag)
		{
		case "OUTTER_LIQUID_COL":	//LLS THIS
			other.transform.root.GetComponent<LiquidViscosium>().phaseLock = false;
			other.transform.root.GetComponent<InteractiveCloth>().externalAcceleration = Vector3.zero;
			break;
			
		case "v_solid":				//SLS THIS
			other.transform.GetComponent<SolidViscosium>().phaseLock = false;
			break;
		}
	}
}
