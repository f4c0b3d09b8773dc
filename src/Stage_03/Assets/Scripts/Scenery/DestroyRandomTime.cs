/*
 * Removes this object after a random time between minDestroyTime and maxDestroyTime, either
 * directly or, when fade is on, by first fading the material alpha to zero. It can also spin the
 * rigidbody with a random torque at Start.
 */
using UnityEngine;

/// <summary>
/// Destroys object at a random time after Start is called within specified limits.
/// </summary>
public class DestroyRandomTime : MonoBehaviour {

	public float minDestroyTime;
	public float maxDestroyTime;
	
	public bool addRandomForce;
	public float forceMax, forceMin;
	
	//Specials
	private bool fadeOut;
	public bool fade = true;
	public float fadeSpeed = 2.0f;
	
	void Start()
	{
		if(fade)
		{
			Invoke("StartFade", Random.Range(minDestroyTime, maxDestroyTime));
		}
		else
		{
			Destroy(gameObject, Random.Range(minDestroyTime, maxDestroyTime));
		}
		
		if(addRandomForce && rigidbody != null)
		{
			rigidbody.AddTorque(new Vector3(Random.Range(forceMin, forceMax),Random.Range(forceMin, forceMax),Random.Range(forceMin, forceMax)));
		}
	}
	
	void Update()
	{
		if(fadeOut)
		{
			Color c = renderer.material.color;
			renderer.material.color = new Color(c.r, c.g, c.b, Mathf.MoveTowards(c.a, 0.0f, Time.deltaTime * fadeSpeed));
			// The check uses the alpha read before this frame's change, so destruction comes the
			// frame after alpha reaches zero; at fadeSpeed 2, starting from alpha 1, the fade
			// takes half a second.
			if(c.a <= 0.0f)
			{
				Destroy(gameObject);	
			}
		}
	}
	
	private void StartFade() //Just an invoked method
	{
		fadeOut = true;
	}
}
