using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void J5_PauseMenuPausesAndResumes ()
	{
		Load (1);
		GameObject pause = GameObject.FindGameObjectWithTag ("Pause");
		Engine.Frame ();
		Engine.Press (KeyCode.Escape);
		Engine.Frame ();
		Assert.Equal (0, Time.timeScale);
		Assert.True (pause.activeSelf);
		Assert.True (Find<Player> ("Player").pausePlayer);
		Assert.True (Find<MouseRotation> ("MainCamera").lockMouse);
		Assert.True (AudioListener.pause && Screen.showCursor);
		Assert.False (Find<UIPanel> ("UI").transform.Find ("Crosshair").gameObject.activeSelf);
		Engine.Press (KeyCode.Return);
		Engine.Frame ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (pause.activeSelf || AudioListener.pause || Screen.showCursor);
		Assert.False (Find<Player> ("Player").pausePlayer);
	}
}
