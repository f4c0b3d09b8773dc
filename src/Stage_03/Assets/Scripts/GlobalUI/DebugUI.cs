/*
 * Shows or hides a debug panel each frame according to activated, and while it is shown fills its
 * labels with the player's floor slope to four decimals, the name returned by a read-only
 * Interaction poll, and the current quality level index. Start hides the panel and finds the
 * player by tag; if that lookup throws, player stays null and Update does nothing.
 */
using UnityEngine;

/// <summary>
/// Debug UI
/// </summary>
public class DebugUI : MonoBehaviour {
	
	private UIPanel uip;
	public UILabel slope, lookAt, quality, fps;
	public bool activated = false;
	public Player player;
	public FirstPersonMotor playerMotor;
	
	void Start () 
	{
		uip = GetComponent<UIPanel>();
		uip.alpha = 0.0f;
		
		try
		{
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
			playerMotor = player.gameObject.GetComponent<FirstPersonMotor>();
		}
		catch
		{
			Debug.LogError("The debugger could not grab the player control script!");	
		}
	}
	
	void Update () 
	{
		if(player != null)
		{	
			if(!activated && uip.alpha != 0.0f)
			{
				uip.alpha = 0.0f;	
			}
			else if(activated && uip.alpha != 1.0f)
			{
				uip.alpha = 1.0f;
			}
			
			if(activated)
			{
				slope.text = "Floor Slope: " + playerMotor.CalculateSurfaceSlope().ToString("F4") + " Degrees";
				// Passing true blocks only the book and phase-change actions; the crosshair spin
				// and the Grab calls inside Interaction still run.
				lookAt.text = "Player Sees: " + player.Interaction(true);
				quality.text = "Quality Level: " + QualitySettings.GetQualityLevel();
			}
		}
	}
}
