/*
 * Performs a one-time blackout: FlickerOff turns off scene lights, puzzle machinery and the kill
 * volume, then turns on flash and night lights. It also tells the GameManager to use the viscosium
 * light, which liquid spawned afterward reads in its Start. OnApplicationQuit puts back the shared
 * materials it alters.
 */
using UnityEngine;

public class LightFX : MonoBehaviour 
{
	private bool called;
	private Light[] lights;
	public Light[] flashLights;
	private GameObject[] tubes;
	public GameObject sparks;
	private GameManager gm;
	public Material[] selfIllumMats;
	public Material mirrorMat;
	private Color mirrorOriginalColor;
	public Color dark;
	public Vacuum[] vaccums;
	private GameObject[] nightLights;
	public Rotator[] gears;
	public Conveyor conveyor;
	public EnergySurface[] energySurfaces;
	public FootButton[] footButtons;
	
	private void Start ()
	{
		// Captured once at Start, so lights created later are not affected by FlickerOff.
		lights = FindObjectsOfType (typeof (Light)) as Light[];
		tubes = GameObject.FindGameObjectsWithTag ("Light");
		nightLights = GameObject.FindGameObjectsWithTag ("N_Light");
		gm = GameObject.FindGameObjectWithTag ("GM").GetComponent<GameManager>();
		mirrorOriginalColor = mirrorMat.GetColor ("_ReflectColor");
	}
	
	public void FlickerOff ()
	{
		// called makes the blackout happen only once per instance.
		if (!called)
		{
			called = true;
			gm.useViscosiumLight = true;
			RenderSettings.ambientLight = Color.black;
			GameObject[] vLights = GameObject.FindGameObjectsWithTag ("V_Light");
			foreach (Vacuum vr in vaccums)
			{
				vr.StopVacuum ();
				vr.lockVacuum = true;
			}
			foreach (GameObject vl in vLights)
				vl.light.enabled = true;
			foreach (Light l in lights)
			{
				// Skips lights destroyed since Start.
				if (l != null)
					l.enabled = false;
			}
			foreach (GameObject g in tubes)
			{
				g.renderer.material.color = Color.black;
				GameObject spr = Instantiate (sparks, g.transform.position, Quaternion.identity) as GameObject;
				Destroy (spr, 5.0f);
			}
			// Flash and night lights are enabled after the blanket disable above, so they stay on.
			foreach (Light ls in flashLights)
			{
				ls.enabled = true;
				ls.animation.Play();
			}
			foreach (GameObject ls in nightLights)
			{
				ls.light.enabled = true;
			}	
			foreach (Rotator rr in gears)
				rr.isActivated = false;
			foreach (EnergySurface es in energySurfaces)
			{
				es.isActive = false;
				es.transform.renderer.materials[1].color = Color.black;
			}
			foreach (FootButton fb in footButtons)
			{
				fb.isActive = false;
			}
			conveyor.activated = false;
			mirrorMat.SetColor ("_ReflectColor", Color.black);
			GameObject.Find ("KillVolume").collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Material assets changed at runtime keep the change in the editor, so the reflect colour
	/// saved in Start is restored here.
	/// </summary>
	private void OnApplicationQuit ()
	{
		foreach (Material m in selfIllumMats)
			m.color = Color.white;
		mirrorMat.SetColor ("_ReflectColor", mirrorOriginalColor);
	}
}
