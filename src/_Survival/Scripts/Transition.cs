/*
 * Fades a full-screen GUITexture. It starts black and fades to clear. Once fadeOut is set, it
 * fades back to opaque and tells the GameManager to fade audio. LoadSceneOnCompletion sets fadeOut
 * and loads the chosen scene on the first frame alpha reaches 1. With transitionSpeed 4, a full
 * fade takes 0.25 s.
 */
using UnityEngine;

public class Transition : MonoBehaviour {

	public bool fadeOut;
	public float transitionSpeed = 4;
	
	GUITexture gt;
	
	int loadScene;
	bool loadSceneOnComplete;
	
	private GameManager gm;
	
	void Start(){
		gt = GetComponent<GUITexture>();
		gt.color = Color.black;
		

		// Scenes 0 and 5 skip the GameManager lookup, so gm stays null there and the audio fade is
		// skipped.
		if(Application.loadedLevel != 0 && Application.loadedLevel != 5)
			gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
		
		if(Application.loadedLevel == 5){
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
	}
	
	void Update () {
		
		if(!fadeOut){// FADE THE IMAGE IN
			if(gt.color.a != 0)
				gt.color = new Color(gt.color.r, gt.color.g, gt.color.b, Mathf.MoveTowards(gt.color.a, 0, Time.deltaTime * transitionSpeed));
		} else {//FADE IT OUT
			if(gt.color.a != 1){
				gt.color = new Color(gt.color.r, gt.color.g, gt.color.b, Mathf.MoveTowards(gt.color.a, 1, Time.deltaTime * transitionSpeed));
				if(gm != null)
					gm.fadeAudio = true;
			}
		}
		
		
		if(loadSceneOnComplete){
			if(gt.color.a >= 1)
				Application.LoadLevel(loadScene);
		}
		
	}
	
	public void LoadSceneOnCompletion(int Scenenumber){
		fadeOut = true;
		loadSceneOnComplete = true;
		loadScene = Scenenumber;
	}
	
	public void LoadNextSceneOnCompletion(){
		// The last build index is never chosen. With levelCount 6, level 3 goes to 4, but level 4
		// fails 5 < 5 and returns to scene 0.
		if(Application.loadedLevel + 1 < Application.levelCount - 1)
			LoadSceneOnCompletion(Application.loadedLevel + 1);
		else
			LoadSceneOnCompletion(0);
	}
	
	public void ForceQuit(){
		Application.Quit();
	}
}
