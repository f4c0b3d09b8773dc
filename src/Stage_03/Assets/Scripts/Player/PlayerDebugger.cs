/*
 * Provides debug keyboard shortcuts that work only while a GameManager tagged GM was found and its
 * debugMode is on. Each frame it checks keys to spawn objects in front of the player, destroy all
 * solid and liquid viscosium, drop every crane, step the quality level, and load scenes by name
 * from the keypad. Cranes are collected once in Start, so cranes created later are not included.
 */
using UnityEngine;

/// <summary>
/// Player debugger. 
/// Just a 2nd layer of debug handling.
/// </summary>
public class PlayerDebugger : MonoBehaviour {
	
	//Debug/Level Design
	private GameManager gm;
	public GameObject[] spawnableObjects;
	private GameObject[] cranes;
	
	void Start () 
	{
		try
		{
			gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
		}
		catch //The game manager does not exist in the scene!
		{
			Debug.LogError("There is no game manager in the scene!");	
		}
		cranes = GameObject.FindGameObjectsWithTag("Crane");
	}
	
	void Update () 
	{
		if(gm != null)
		{
			if(gm.debugMode)
			{
				Spawning();
				LevelOfDetail();
				SceneSelect();
			}
		}
	}
	
	private void Spawning() //Debug spawning
	{
		if(Input.GetKeyDown(KeyCode.L))
		{
			// L and O spawn the first and second spawnableObjects two units ahead of this object,
			// so the array needs at least two entries.
			Instantiate(spawnableObjects[0], gameObject.transform.position + gameObject.transform.forward * 2.0f, Quaternion.identity);
		}
		if(Input.GetKeyDown(KeyCode.O))
		{
			Instantiate(spawnableObjects[1], gameObject.transform.position + gameObject.transform.forward * 2.0f, Quaternion.identity);	
		}
		if(Input.GetKeyDown(KeyCode.P))
		{
			GameObject[] s = GameObject.FindGameObjectsWithTag("v_solid");
			GameObject[] l = GameObject.FindGameObjectsWithTag("v_liquid");
			foreach(GameObject i in s)
			{
				if(i != null) Destroy(i);
			}
			foreach(GameObject i in l)
			{
				if(i != null) Destroy(i);	
			}
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			// Logs how many cranes were found before asking each to drop; a crane that is already
			// running or locked only logs a message.
			Debug.Log(cranes.Length.ToString());
			foreach(GameObject c in cranes)
			{
				c.GetComponent<Crane>().Drop();	
			}
		}
	}
	
	private void LevelOfDetail()
	{
		if(Input.GetKeyDown(KeyCode.Equals))
		{
			QualitySettings.IncreaseLevel();
		}
		if(Input.GetKeyDown(KeyCode.Minus))
		{
			QualitySettings.DecreaseLevel();
		}
	}
	
	private void SceneSelect()
	{
		if(Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			Application.LoadLevel("Title");
		}
		if(Input.GetKeyDown(KeyCode.Keypad0))
		{
			Application.LoadLevel("PROTOTYPE");
		}
		if(Input.GetKeyDown(KeyCode.Keypad1))
		{
			Application.LoadLevel("Stage_01");
		}
		if(Input.GetKeyDown(KeyCode.Keypad2))
		{
			Application.LoadLevel("Stage_02");
		}
		if(Input.GetKeyDown(KeyCode.Keypad3))
		{
			Application.LoadLevel("Stage_03");
		}
		if(Input.GetKeyDown(KeyCode.Keypad4))
		{
			Application.LoadLevel("Stage_04");
		}
	}
	
}
