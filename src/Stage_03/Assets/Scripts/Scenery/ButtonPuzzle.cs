using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button puzzle. Counts the foot buttons pressed, and once all are, carries out its actions.
/// </summary>
public class ButtonPuzzle : MonoBehaviour {
	
	public int buttonCount;
	public List<EventDelegate> callOnCompleted = new List<EventDelegate>();
	private int pressedButtons;
	private bool callLock;
	
	public void AddButton()
	{
		pressedButtons++;
		if(pressedButtons >= buttonCount && !callLock)
		{
			callLock = true;
			EventDelegate.Execute(callOnCompleted);
		}
	}
}
