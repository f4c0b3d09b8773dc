/*
 * Sets the Animator's Open parameter and plays the attached AudioSource on each call.
 */
using UnityEngine;

public class OpenDoor_01 : MonoBehaviour 
{
	private Animator anim;
	private bool lockCall;
	
	private void Start ()
	{
		anim = GetComponent<Animator>();
	}
	
	public void OpenDoor ()
	{
		if (!lockCall)
		{
			anim.SetBool ("Open", true);
			audio.Play ();
		}
	}
}
