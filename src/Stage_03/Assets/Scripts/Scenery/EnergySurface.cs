/*
 * Each frame while isActive, sets the second material's colour to modColor and plays the hot or
 * cold animation depending on state; otherwise it stops the animation.
 */
using UnityEngine;


public class EnergySurface : MonoBehaviour {
	
	Material mat;
	
	public Color modColor = Color.black;
	public Texture[] diffuseMap = new Texture[2];
	
	public State state = State.HIGH;
	
	public bool isActive = true;
	
	void Awake()
	{
		mat = gameObject.renderer.materials[1];
	}
	
	void Update()
	{
		if(isActive)
		{
			if(state == State.HIGH)
			{
				mat.color = modColor;
				animation.Play("eSurfaceHotColor");
			}
			else
			{
				mat.color = modColor;
				animation.Play("eSurfaceColdColor");
			}
		}
		else
		{
			animation.Stop();
		}
	}	
}
