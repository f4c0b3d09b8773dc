/*
 * Turns this object from mouse input each frame unless lockMouse is set: the X axis yaws freely,
 * and the Y axis builds up pitch in rotateY, clamped between minYAngle and maxYAngle.
 */
using UnityEngine;

public class MouseRotation : MonoBehaviour {
	
	public MouseAxis axis;
	public bool lockMouse = false;
	
	public float sensitivity = 5.0f;
	public float maxYAngle = 60.0f, minYAngle = -60.0f;
	
	private float rotateY = 0.0f;
	

	// Update is called once per frame
	void Update () 
	{
		if(!lockMouse)
		{
			switch( axis )
			{		
				case MouseAxis.X:
					gameObject.transform.Rotate(0, Input.GetAxis("MouseX") * sensitivity, 0);	
					break;
				case MouseAxis.Y:
					// Keeping a running total instead of reading localEulerAngles back avoids the
					// 0 to 360 wrap, so the clamp works on signed angles; for example, -70 becomes
					// -60.
					rotateY += Input.GetAxis("MouseY") * sensitivity;
					rotateY = Mathf.Clamp(rotateY, minYAngle, maxYAngle);
					transform.localEulerAngles = new Vector3(-rotateY, transform.localEulerAngles.y, 0);
					break;
			}
		}
	}
}
