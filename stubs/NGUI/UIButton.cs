// Small replacement for NGUI (not NGUI): a button that calls its delegates when clicked while enabled.
using UnityEngine;
using System.Collections.Generic;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Sent by the UI camera when the button is clicked
	void OnClick ()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}
