using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts on an empty engine; Scenes (the example's) builds the objects as a scene would
public abstract class GameTest
{
	protected GameTest () { Engine.Reset (); }

	// Loads a level of the build list (the title, level 1, then bare levels): its scene is built, not started
	protected static void Load (int level, int levelCount = 3)
	{
		Engine.levels.Add (("Title", Scenes.Title));
		Engine.levels.Add (("Stage_01", Scenes.Level1));
		while (Engine.levels.Count < levelCount)
			Engine.levels.Add (("Stage_0" + Engine.levels.Count, null));
		Application.LoadLevel (level);
		Engine.Frame ();
	}

	protected static T Find<T> (string tag) where T : Component { return GameObject.FindGameObjectWithTag (tag).GetComponent<T> (); }
}
