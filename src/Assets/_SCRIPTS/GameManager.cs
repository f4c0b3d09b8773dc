/*
 * Runs per-scene game state: saves the scene index on start, toggles pause on Escape or Return,
 * unlocks a debug mode after five Home presses, and fades the music on its own AudioSource. Update
 * polls input, then calls PauseGame and GameMusic every frame. Both act only on a change of state
 * or by gradual steps, so the repeated calls do no harm. The UI* methods serve as button handlers.
 * Restart and MainMenu undo the pause's time scale and audio pause themselves before asking the
 * tagged Transition object to load a scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public int level;
	private DebugUI debugUI;
	private UIPanel mainUI;
	private GameObject pauseMenu, player;
	[HideInInspector]
	public bool debugMode;
	private bool paused;
	public bool fadeAudio;
	public bool useViscosiumLight;
	public float musicFadeSpeed = 0.2f, maxMusicVolume = 1.0f;
	private GameObject tooltips;
	/// <summary>
	/// Counts Home presses and is never reset, so debug mode stays on once reached.
	/// </summary>
	private int debugCounter;
	private bool pauseLock;
	
	private void Start () 
	{
		SaveOnAwake ();
		debugUI = GameObject.FindGameObjectWithTag ("DBUI").GetComponent<DebugUI>();
		pauseMenu = GameObject.FindGameObjectWithTag ("Pause");
			pauseMenu.SetActive (false);
		player = GameObject.FindGameObjectWithTag ("Player");
		mainUI = GameObject.FindGameObjectWithTag ("UI").GetComponent<UIPanel>();
		// The tooltips object is looked up only in scene 1, and every later use checks the same
		// index.
		if (Application.loadedLevel == 1)
			tooltips = GameObject.FindGameObjectWithTag("Tooltips");
	}
	
	private void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Return))
			paused = !paused;
		if (Input.GetKeyDown (KeyCode.Alpha1))
			Screen.lockCursor = false;
		Debugger ();
		if (debugMode)
			debugUI.activated = true;
		else
			debugUI.activated = false;
		PauseGame (paused);
		GameMusic (fadeAudio);
	}
	
	private void Debugger ()
	{
		if (Input.GetKeyDown (KeyCode.Home))
			debugCounter++;
		if (debugCounter >= 5)
			debugMode = true;
	}
	
	public void LoadNextLevel ()
	{
		// Example: with 4 scenes, scene 3 has no next scene, so it reloads itself.
		if (Application.loadedLevel + 1 < Application.levelCount)
			Application.LoadLevel (Application.loadedLevel + 1);
		else
			Application.LoadLevel (Application.loadedLevel);
	}
	
	/// <summary>
	/// Pauses the game.
	/// </summary>
	/// <param name="p">If set to <c>true</c> p.</param>
	private void PauseGame (bool p)
	{
		if (!p)
		{
			if (Application.loadedLevel == 1)
				tooltips.SetActive(true);
			// Only the pause branch sets timeScale away from 1, so this branch runs once per
			// resume, not every frame.
			if (Time.timeScale != 1.0f)
			{
				Time.timeScale = 1.0f;
				GameObject[] liquids = GameObject.FindGameObjectsWithTag ("v_liquid");
				foreach (GameObject liquid in liquids)
				{
					liquid.GetComponent<InteractiveCloth>().enabled = true;
					liquid.GetComponent<InteractiveCloth>().randomAcceleration = Vector3.one;
					// Leaves randomAcceleration at zero after the cloth is re-enabled.
					liquid.GetComponent<InteractiveCloth>().randomAcceleration = Vector3.zero;
				}
				pauseLock = false;
				Screen.showCursor = false;
				Screen.lockCursor = true;
				player.GetComponent<Player>().pausePlayer = false;
				pauseMenu.SetActive (false);
				mainUI.transform.FindChild("Crosshair").gameObject.SetActive(true);
				player.GetComponent<MouseRotation>().lockMouse = false;
				Camera.main.GetComponent<MouseRotation>().lockMouse = false;
				AudioListener.pause = false;
			}
		}else
		{
			// pauseLock makes the pause setup run once per pause; the resume branch clears it.
			if (!pauseLock)
			{
				GameObject[] liquids = GameObject.FindGameObjectsWithTag ("v_liquid");
				foreach (GameObject liquid in liquids)
				{
					liquid.GetComponent<InteractiveCloth>().enabled = false;
				}
				pauseLock = true;
				pauseMenu.SetActive (true);
				Screen.showCursor = true;
				Screen.lockCursor = false;
				player.GetComponent<Player>().pausePlayer = true;
				mainUI.transform.FindChild("Crosshair").gameObject.SetActive(false);
				player.GetComponent<MouseRotation>().lockMouse = true;
				Camera.main.GetComponent<MouseRotation>().lockMouse = true;
				// A zero timeScale also makes Time.deltaTime 0, which halts GameMusic's fades
				// while paused.
				Time.timeScale = 0;
				AudioListener.pause = true;
				if (Application.loadedLevel == 1)
					tooltips.SetActive(false);
			}
		}
	}
	
	public void UIResume ()
	{		
		paused = false;
	}
	
	public void UIRestart ()
	{
		AudioListener.pause = false;
		paused = false;
		mainUI.alpha = 0;
		// Pause leaves timeScale at 0 and audio paused, so both are reset here before the scene
		// load is handed off.
		Time.timeScale = 1.0f;
		GameObject.FindGameObjectWithTag ("Transition").GetComponent<Transition>().LoadSceneOnCompletion(Application.loadedLevel);
	}
	
	public void UIMainMenu ()
	{
		paused = false;
		Time.timeScale = 1.0f;
		mainUI.alpha = 0;
		AudioListener.pause = false;
		GameObject.FindGameObjectWithTag ("Transition").GetComponent<Transition>().LoadSceneOnCompletion(0);
	}
	
	public void UIQuit ()
	{
		Debug.Log ("Quitting Game");
		Application.Quit();
	}
	
	/// <summary>
	/// Controls the games music.
	/// </summary>
	/// <param name="fade">If set to <c>true</c> fade.</param>
	private void GameMusic (bool fade)
	{
		if (!fade)
		{
			// At the default speed of 0.2 per second, rising from 0 to 1 takes 5 s; fading out
			// runs at 1 per second.
			if (audio.volume != 1)
				audio.volume = Mathf.MoveTowards (audio.volume, maxMusicVolume, Time.deltaTime * musicFadeSpeed);
		}else
		{
			audio.volume = Mathf.MoveTowards (audio.volume, 0, Time.deltaTime * 1.0f);
		}
	}
	
	private void SaveOnAwake ()
	{
		Debug.Log ("Saved game...");
		// Stores the current scene index under _SAVE each time a scene with this manager starts.
		PlayerPrefs.SetInt ("_SAVE", Application.loadedLevel);
	}
}
