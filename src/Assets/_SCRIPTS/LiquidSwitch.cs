/*
 * Fires callOnActivated the first time inner liquid enters. Sparks stop while the liquid is inside
 * and resume when it leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiquidSwitch : MonoBehaviour 
{
	public List<EventDelegate> callOnActivated = new List<EventDelegate>();
	private ParticleEmitter sparks;
	/// <summary>
	/// Never reset, so activation happens only once.
	/// </summary>
	private bool callLock;
	
	private void Start ()
	{
		sparks = GetComponentInChildren<ParticleEmitter>();
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "INNER_LIQUID_COL")
		{
			sparks.emit = false;
			if (!callLock)
			{
				callLock = true;
				EventDelegate.Execute (callOnActivated);
			}
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "INNER_LIQUID_COL")
		{
			sparks.emit = true;
		}
	}
}
