/*
 * Animates a conveyor belt and pushes whatever rests on it while activated. Each frame the texture
 * scrolls and the rotors spin at a rate tied to beltForce. Rigidbodies touching the belt are moved
 * along its forward axis. Liquid cloth inside its trigger gets an external acceleration, which is
 * cleared after the cloth leaves or when the belt is off.
 */
using UnityEngine;

/// <summary>
/// Conveyor.
/// Attached to the conveyor prefab.
/// </summary>
public class Conveyor : MonoBehaviour {
	
	public float textureSpeed = 0.2f;
	public float beltForce = 3.0f;
	public float beltLiquidForce = 8.0f;
	
	public GameObject[] rotors;
	
	private Vector2 offset = Vector2.zero;
	private Texture2D tex;
	
	private InteractiveCloth ic;
	public bool activated = true;
	
	void Update()
	{
		if(activated)
		{
			AnimateTexture();
		}
	}
	
	void AnimateTexture()
	{
		offset += new Vector2 (0, Time.deltaTime * textureSpeed);
		renderer.material.SetTextureOffset ("_MainTex", offset);
		
		foreach(GameObject r in rotors)
		{
			// Rotor speed is beltForce times 50 degrees per second, for example 150 at the default
			// 3.
			r.transform.Rotate( new Vector3(0.0f, -1.0f, 0.0f) * Time.deltaTime * (beltForce * 50.0f));
		}
	}
	
	void OnCollisionStay(Collision other)
	{
		if(activated)
		{
			if(other.rigidbody != null)
			{	
				other.rigidbody.MovePosition(other.transform.position + gameObject.transform.forward * Time.deltaTime * beltForce);
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "OUTTER_LIQUID_COL" && activated)
		{
			other.transform.root.GetComponent<InteractiveCloth>().externalAcceleration = gameObject.transform.forward * beltLiquidForce;
		}
		else if (other.gameObject.tag == "OUTTER_LIQUID_COL")
		{
			other.transform.root.GetComponent<InteractiveCloth>().externalAcceleration = Vector3.zero;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "OUTTER_LIQUID_COL" && activated)
		{
			ic = other.transform.root.GetComponent<InteractiveCloth>();
			// Clearing is delayed by a quarter second; ic holds only the last cloth to exit, so a
			// second exit within that time replaces it.
			Invoke("UnhookCloth", 0.25f);
		}
	}
	
	void UnhookCloth()
	{
		if(ic != null)
		{
			ic.externalAcceleration = Vector3.zero;
			ic = null;
		}
	}
	
}
