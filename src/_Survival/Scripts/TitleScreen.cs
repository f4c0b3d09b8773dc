/*
 * Runs the title screen. After swapDelay it switches to the scene camera and hides the charm
 * objects, and 1.5 s later it hides the title panel and shows the menu. Return, keypad Enter or
 * Space does both at once. The buttons start scene 1, continue at the scene index saved under
 * "_SAVE", or quit. fadeOut fades the menu and music while the Transition object fades out and
 * loads.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	
	public UIPanel titleUI;
	public UIPanel functionalUI;
	public UIButton continueButton;
	
	public Camera titleCam;
	public Camera sceneCam;
	
	public float swapDelay;
	
	public GameObject[] uiCharms;
	
	//Vars
	bool swapped;
	bool fadeOut;
	
	void Start () {
		
		Invoke("SwapUI", swapDelay + 1.5f);
		Invoke("SwapCam", swapDelay);
		
		// Continue is enabled only when a "_SAVE" key exists.
		continueButton.isEnabled = CheckForSave();
		
	}
	
	
	void Update () {
		
		TitleAudio(fadeOut);
		
		//Universal key
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space) && !swapped){
			swapped = true;
			SwapCam();
			
			SwapUI();
		}
		
		if(fadeOut){
			functionalUI.alpha = Mathf.MoveTowards(functionalUI.alpha, 0, Time.deltaTime * 2);
		}
		
	}
	
	void TitleAudio(bool fade){
		
		if(!fade){
			
			if(audio.volume != 1)
				audio.volume = Mathf.MoveTowards(audio.volume, 1, Time.deltaTime);
			
		}else {
			audio.volume = Mathf.MoveTowards(audio.volume, 0, Time.deltaTime * 2);
		}
			
	}
	
	void SwapUI(){
		
		titleUI.gameObject.SetActive(false);
		functionalUI.alpha = 1;
		
	}
	
	void SwapCam(){
		titleCam.enabled = false;
		sceneCam.enabled = true;
		
		foreach(GameObject go in uiCharms){
			go.SetActive(false);
		}
		
		swapped = true;
	}
	
	public void UINewGame(){
		
		fadeOut = true;
		
		GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>().LoadSceneOnCompletion(1);
		
	}
	
	public void UIContinue(){
		
		Debug.Log("Continuing a saved game");
		
		fadeOut = true;
		
		// GetInt returns 0 if the key is absent, which would load scene 0.
		int LastLevel = PlayerPrefs.GetInt("_SAVE");
		GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>().LoadSceneOnCompletion(LastLevel);
		
	}
	
	public void UIQuit(){
		
		Application.Quit();
		
	}
	
	void OnApplicationPause(bool paused){
		
		if(paused){
			// A timeScale of 0 freezes all scaled-time motion while the application is paused.
			Time.timeScale = 0;
		}else {
			Time.timeScale = 1;
		}
		
	}
	
	//SEARCH PLAYERPREFS FOR _SAVE
	bool CheckForSave(){
		return PlayerPrefs.HasKey("_SAVE");
	}
	
}
