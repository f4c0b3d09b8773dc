using UnityEngine;

/// <summary>
/// First person motor.
/// Moves the player's rigidbody. Attatched to player game object.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class FirstPersonMotor : MonoBehaviour {
	
	public float walkSpeed = 5.0f;
	public float jumpForce = 300.0f;
	public float groundDistance = 1.1f; //From the center of the player to its feet
	
	[HideInInspector]
	public bool disableMovement, disablePostureCorrecting;
	
	void Update() 
	{
		if(!disablePostureCorrecting)
		{
			transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0); //Keep upright
		}
		
		if(!disableMovement)
		{
			Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
			rigidbody.MovePosition(transform.position + move * walkSpeed * Time.deltaTime);
			
			if(Input.GetKeyDown(KeyCode.Space) && CalculateSurfaceSlope() >= 0.0f)
			{
				rigidbody.AddForce(Vector3.up * jumpForce);
			}
		}
	}
	
	/// <summary>
	/// Slope of the floor under the player.
	/// </summary>
	/// <returns>The slope in degrees, or -1 when not grounded.</returns>
	public float CalculateSurfaceSlope()
	{
		RaycastHit hit;
		if(Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, groundDistance))
		{
			return Vector3.Angle(hit.normal, Vector3.up);
		}
		return -1.0f;
	}
}
