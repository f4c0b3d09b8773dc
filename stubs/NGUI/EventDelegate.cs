// Small replacement for NGUI (not NGUI): a call to a named public method of a behaviour.
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute ()
	{
		if (target != null)
			target.GetType().GetMethod(methodName).Invoke(target, null);
	}

	public static void Execute (List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray())
			del.Execute();
	}
}
