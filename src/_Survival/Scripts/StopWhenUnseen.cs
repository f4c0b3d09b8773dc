using UnityEngine;

public class StopWhenUnseen : MonoBehaviour {

	public ObjectType otype;
	
	void OnBecameVisible(){
		switch(otype){
			
			case ObjectType.GAMEOBJECT:
				gameObject.SetActive(true);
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
				gameObject.SetActive(false);
				break;
			case ObjectType.PARTICLE:
				particleSystem.Pause();
				break;
					
		}
	}
	
}
