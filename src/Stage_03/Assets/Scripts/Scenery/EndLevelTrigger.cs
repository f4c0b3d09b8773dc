/*
 * Starts loading the next scene through the Transition object when an object tagged Player enters
 * this trigger.
 */
using UnityEngine;

public class EndLevelTrigger : MonoBehaviour {
	
	Transition t;
	
	void Start()
	{
		t = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			t.LoadNextSceneOnCompletion();
		}
	}
}
