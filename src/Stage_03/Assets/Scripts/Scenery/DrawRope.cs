using UnityEngine;

/// <summary>
/// Draws a line rope between two transforms. ** Attached To Canvases of Tube Connection and Rope Crane
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class DrawRope : MonoBehaviour {

	private LineRenderer lr;
	
	public Color ropeColor;

	public Transform[] positions = new Transform[2]; //Up Fixed At First Two Indicies Currently
	
	void Start()
	{
		lr = GetComponent<LineRenderer>();
		// World space is used because the endpoints come from other transforms.
		lr.useWorldSpace = true;
		renderer.material.color = ropeColor;
		
	}
	
	void Update()
	{
		// Only the first two positions are drawn, in reverse: positions[1] becomes vertex 0.
		lr.SetPosition(1, positions[0].position);
		lr.SetPosition(0, positions[1].position);
	}
}
