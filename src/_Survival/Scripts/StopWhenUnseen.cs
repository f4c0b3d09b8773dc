/*
 * Pauses work on objects no camera can see. When its renderer leaves view, it either disables the
 * object's other MonoBehaviours or pauses its particle system, depending on otype, and restores
 * them when the object is seen again. Both callbacks depend on a Renderer on the same object.
 */
using UnityEngine;

public class StopWhenUnseen : MonoBehaviour {

	public ObjectType otype;
	
	void OnBecameVisible(){
		switch(otype){
			
			case ObjectType.GAMEOBJECT:
				// This re-enables every MonoBehaviour, including ones switched off for other
				// reasons.
				foreach(MonoBehaviour b in GetComponents<MonoBehaviour>())
					b.enabled = true;
				break;
			case ObjectType.PARTICLE:
				Debug.Log("Visible!");
				particleSystem.Play();
				break;
			
		}
		
		gameObject.SetActive(true);
	}
	
	void OnBecameInvisible(){
		switch(otype){
			
			case ObjectType.GAMEOBJECT:
				//stops its scripts but stays active, else its renderer is never seen again
				foreach(MonoBehaviour b in GetComponents<MonoBehaviour>())
					if(b != this)
						b.enabled = false;
				break;
			case ObjectType.PARTICLE:
				particleSystem.Pause();
				break;
					
		}
	}
	
}
