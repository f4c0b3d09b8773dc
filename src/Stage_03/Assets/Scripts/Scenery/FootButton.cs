/*
 * A pressure plate driven by the player's trigger contact. Entering turns it green, starts the
 * linked vacuum, sets the energy surface to HIGH and adds one press to finalPuzzle. Leaving undoes
 * all of these except the puzzle step, unless toggleMode keeps the plate down. Update eases the
 * plate 0.2 units down while pressed or back up otherwise, and shows deactivatedColor when
 * inactive.
 */
using UnityEngine;

public class FootButton : MonoBehaviour {
	
	public Color StartColor, deactivatedColor;
	private Vector3 originalPostion, lerpTo;
	
	public Vacuum vacuumTarget;
	public EnergySurface energySurfaceTarget;
	public ButtonPuzzle finalPuzzle;
	
	public bool toggleMode = false;
	
	private bool pressed = false, lockButton = false;
	
	public bool isActive = true;
	
	void Start()
	{
		renderer.material.color = StartColor;
		originalPostion = gameObject.transform.position;
		lerpTo = new Vector3(originalPostion.x, originalPostion.y - 0.2f, originalPostion.z);
	}
	
	void Update()
	{
		if(pressed && isActive)
		{
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, lerpTo, Time.deltaTime * 2.0f);
		}
		else if (isActive)
		{
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, originalPostion, Time.deltaTime * 2.0f);
		}
		else
		{
			renderer.material.color = deactivatedColor;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			pressed = true;
			renderer.material.color = Color.green;
			
			if(vacuumTarget != null)
			{
				vacuumTarget.StartVacuum();
			}
			
			if(energySurfaceTarget != null)
			{
				energySurfaceTarget.state = State.HIGH;
			}
			
			// lockButton is never cleared here, so each button counts toward the puzzle at most
			// once.
			if (finalPuzzle != null && !lockButton)
			{
				lockButton = true;
				finalPuzzle.AddButton();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player" && !toggleMode)
		{
			pressed = false;
			renderer.material.color = Color.white;
			
			if(vacuumTarget != null)
			{
				vacuumTarget.StopVacuum();
			}
			
			if(energySurfaceTarget != null)
			{
				energySurfaceTarget.state = State.LOW;
			}
		}
	}
	
	void OnApplicationQuit()
	{
		renderer.material.color = Color.white;
	}
}
