using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static TitleScreen Title ()
	{
		Load (0);
		Engine.Frame ();
		return GameObject.Find ("Title Screen").GetComponent<TitleScreen> ();
	}

	[Fact]
	public void J1_TitleScreenSwapsToTheMenu ()
	{
		TitleScreen title = Title ();
		Assert.False (title.continueButton.isEnabled);
		Engine.Frame (152);
		Assert.False (title.titleCam.enabled);
		Assert.True (title.sceneCam.enabled);
		Assert.False (title.uiCharms[0].activeSelf);
		Assert.True (title.titleUI.gameObject.activeSelf);
		Assert.Equal (1, title.audio.volume);
		Engine.Frame (75);
		Assert.False (title.titleUI.gameObject.activeSelf);
		Assert.Equal (1, title.functionalUI.alpha);
		title.SendMessage ("OnApplicationPause", true);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void TitleKeysSwapAtOnce ()
	{
		foreach (KeyCode key in new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space })
		{
			TitleScreen title = Title ();
			Engine.Press (key);
			Engine.Frame ();
			Assert.True (title.sceneCam.enabled && !title.titleCam.enabled);
			Assert.False (title.titleUI.gameObject.activeSelf);
			Assert.Equal (1, title.functionalUI.alpha);
		}
	}

	[Fact]
	public void J2_NewGameFadesIntoLevel1 ()
	{
		TitleScreen title = Title ();
		Engine.Frame (50);
		title.UINewGame ();
		Engine.Frame ();
		Assert.True (title.audio.volume < 1);
		Assert.Equal (0, Application.loadedLevel);
		Engine.Frame (12);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void J3_LevelSavesAndTitleContinues ()
	{
		Load (1);
		Engine.Frame ();
		Assert.Equal (1, PlayerPrefs.GetInt ("_SAVE"));
		PlayerPrefs.SetInt ("_SAVE", 2);
		TitleScreen title = Title ();
		Assert.True (title.continueButton.isEnabled);
		title.UIContinue ();
		Engine.Frame (15);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void J4_TransitionFadesInAndLoadsTheNextLevel ()
	{
		Load (1, 4);
		Engine.Frame ();
		GUITexture fade = Find<GUITexture> ("Transition");
		Assert.InRange (fade.color.a, 0.9f, 1);
		Engine.Frame (15);
		Assert.Equal (0, fade.color.a);
		Find<Transition> ("Transition").LoadNextSceneOnCompletion ();
		Engine.Frame ();
		Assert.True (Find<GameManager> ("GM").fadeAudio);
		Engine.Frame (15);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void TransitionWrapsToTheTitleAndShowsTheCursorAtLevel5 ()
	{
		Load (1);
		Find<Transition> ("Transition").LoadNextSceneOnCompletion ();
		Engine.Frame (15);
		Assert.Equal (0, Application.loadedLevel);
		Load (5, 6);
		Screen.showCursor = false;
		Engine.Frame ();
		Assert.True (Screen.showCursor && !Screen.lockCursor);
	}

	[Fact]
	public void J5_PauseMenuPausesAndResumes ()
	{
		Load (1);
		GameObject pause = GameObject.FindGameObjectWithTag ("Pause"), tips = GameObject.FindGameObjectWithTag ("Tooltips");
		Engine.Frame ();
		Engine.Press (KeyCode.Escape);
		Engine.Frame ();
		Assert.Equal (0, Time.timeScale);
		Assert.True (pause.activeSelf);
		Assert.False (tips.activeSelf);
		Assert.True (Find<Player> ("Player").pausePlayer);
		Assert.True (Find<MouseRotation> ("MainCamera").lockMouse);
		Assert.True (AudioListener.pause && Screen.showCursor);
		Assert.False (Find<UIPanel> ("UI").transform.Find ("Crosshair").gameObject.activeSelf);
		Engine.Press (KeyCode.Return);
		Engine.Frame ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (pause.activeSelf || AudioListener.pause || Screen.showCursor);
		Assert.True (tips.activeSelf);
		Assert.False (Find<Player> ("Player").pausePlayer);
	}

	[Fact]
	public void PauseMenuRestartsOrGoesToTheTitle ()
	{
		Load (1);
		Engine.Frame ();
		GameManager gm = Find<GameManager> ("GM");
		gm.UIRestart ();
		Engine.Frame (15);
		Assert.True (gm == null && Application.loadedLevel == 1);
		Engine.Frame ();
		Find<GameManager> ("GM").UIMainMenu ();
		Engine.Frame (15);
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void J6_QuitRestoresLightsAndButtons ()
	{
		Load (1);
		LightFX fx = Scenes.Add<LightFX> ("Light FX");
		fx.selfIllumMats = new[] { new Material { color = Color.black } };
		fx.mirrorMat = new Material ();
		fx.mirrorMat.SetColor ("_ReflectColor", Color.red);
		FootButton button = Scenes.Add<Renderer> ("Button").gameObject.AddComponent<FootButton> ();
		Engine.Frame ();
		fx.mirrorMat.SetColor ("_ReflectColor", Color.black);
		button.renderer.material.color = Color.green;
		Find<GameManager> ("GM").UIQuit ();
		Assert.True (Engine.quit);
		Assert.Equal (Color.white, fx.selfIllumMats[0].color);
		Assert.Equal (Color.red, fx.mirrorMat.GetColor ("_ReflectColor"));
		Assert.Equal (Color.white, button.renderer.material.color);
		Engine.quit = false;
		Find<Transition> ("Transition").ForceQuit ();
		Assert.True (Engine.quit);
		Engine.quit = false;
		Title ().UIQuit ();
		Assert.True (Engine.quit);
	}

	[Fact]
	public void J7_EndLevelTriggerMovesOn ()
	{
		Load (1, 4);
		EndLevelTrigger end = Scenes.Add<EndLevelTrigger> ("End");
		Engine.Frame ();
		end.SendMessage ("OnTriggerEnter", Find<Collider> ("Player"));
		Engine.Frame (15);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void GameManagerLoadsTheNextLevelOrThisOneAfterTheLast ()
	{
		Load (1);
		Engine.Frame ();
		Find<GameManager> ("GM").LoadNextLevel ();
		Engine.Frame ();
		Assert.Equal (2, Application.loadedLevel);
		Load (1, 2);
		Engine.Frame ();
		GameManager gm = Find<GameManager> ("GM");
		gm.LoadNextLevel ();
		Engine.Frame ();
		Assert.True (gm == null && Application.loadedLevel == 1);
	}

	[Fact]
	public void J8_DebugModeShowsTheDebugPanel ()
	{
		Load (1);
		DebugUI debug = Find<DebugUI> ("DBUI");
		Engine.Frame ();
		for (int i = 0; i < 4; i++)
		{
			Engine.Press (KeyCode.Home);
			Engine.Frame ();
		}
		Assert.Equal (0, debug.GetComponent<UIPanel> ().alpha);
		Engine.Press (KeyCode.Home);
		Engine.Frame (2);
		Assert.Equal (1, debug.GetComponent<UIPanel> ().alpha);
		Assert.Equal ("Floor Slope: 0.0000 Degrees", debug.slope.text);
		Assert.Equal ("Player Sees: Solid Viscosium", debug.lookAt.text);
		Assert.Equal ("Quality Level: 3", debug.quality.text);
	}

	[Fact]
	public void J9_DebugKeysSpawnRemoveDropAndLoad ()
	{
		Load (1);
		Crane crane = Crane ();
		Engine.Frame ();
		Engine.Press (KeyCode.L);
		Engine.Frame ();
		Assert.Single (GameObject.FindGameObjectsWithTag ("v_solid"));
		Find<GameManager> ("GM").debugMode = true;
		foreach (KeyCode key in new[] { KeyCode.L, KeyCode.O, KeyCode.Equals })
		{
			Engine.Press (key);
			Engine.Frame ();
		}
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("v_solid").Length);
		Assert.Equal (new Vector3 (0, 0, 2), GameObject.FindGameObjectWithTag ("v_liquid").transform.position);
		Assert.Equal (4, QualitySettings.GetQualityLevel ());
		foreach (KeyCode key in new[] { KeyCode.C, KeyCode.Minus, KeyCode.P })
		{
			Engine.Press (key);
			Engine.Frame ();
		}
		Assert.Empty (GameObject.FindGameObjectsWithTag ("v_solid"));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("v_liquid"));
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
		Assert.True (crane.transform.root.GetComponent<Animator> ().GetBool ("Open_Tube"));
		Engine.Press (KeyCode.Keypad2);
		Engine.Frame ();
		Assert.Equal (2, Application.loadedLevel);
	}
}
