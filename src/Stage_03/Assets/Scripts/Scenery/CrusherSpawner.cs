/*
 * Spawns crushingGO at this position once in Start and again every delay seconds while not paused.
 * The first copy is destroyed after delay seconds, and later copies after deleteTime.
 */
using UnityEngine;

/// <summary>
/// Crusher spawner. Attatched to game object(s) that spawn the large crushers.
/// </summary>
public class CrusherSpawner : MonoBehaviour {
	
	public float delay = 5.0f;
	
	public bool pause = false;
	
	public GameObject crushingGO;
	
	private float timer = 0.0f;
	/// <summary>
	/// Lifetime of crushers spawned from Update; with delay 5, about four are alive at once.
	/// </summary>
	private float deleteTime = 20.0f;
	
	void Start () 
	{
		GameObject temp = Instantiate(crushingGO, gameObject.transform.position, Quaternion.identity) as GameObject;
		Destroy(temp, delay);
	}
	
	void Update () 
	{
		if (!pause)
		{
			timer += Time.deltaTime;
		}
		
		if(timer >= delay)
		{
			timer = 0;
			GameObject temp = Instantiate(crushingGO, gameObject.transform.position, Quaternion.identity) as GameObject;

            Destroy(temp, deleteTime);
		}
	}
}
