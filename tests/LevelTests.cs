public class LevelTests : GameTest
{
	static TitleScreen Title()
	{
		Load(0);
		Frame();
		return GameObject.Find("Title Screen").GetComponent<TitleScreen>();
	}

	[Fact]
	public void J1_TitleScreenSwapsToTheMenu()
	{
		TitleScreen title = Title();
		Assert.False(title.continueButton.isEnabled);
		Frame(152);
		Assert.True(!title.titleCam.enabled && title.sceneCam.enabled && !title.uiCharms[0].activeSelf);
		Assert.True(title.titleUI.gameObject.activeSelf && title.audio.volume == 1);
		Frame(75);
		Assert.True(!title.titleUI.gameObject.activeSelf && title.functionalUI.alpha == 1);
		title.SendMessage("OnApplicationPause", true);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void J2_NewGameFadesIntoLevel1()
	{
		TitleScreen title = Title();
		Frame(50);
		title.UINewGame();
		Frame();
		Assert.True(title.audio.volume < 1 && Application.loadedLevel == 0);
		Frame(12);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J3_LevelSavesAndTitleContinues()
	{
		Load(1);
		Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("_SAVE"));
		PlayerPrefs.SetInt("_SAVE", 2);
		TitleScreen title = Title();
		Assert.True(title.continueButton.isEnabled);
		title.UIContinue();
		Frame(15);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void J4_TransitionFadesInLoadsTheNextLevelOrTheTitleAndShowsTheCursorAtLevel5()
	{
		Load(1, 4);
		Frame();
		GUITexture fade = Find<GUITexture>("Transition");
		Assert.InRange(fade.color.a, 0.9f, 1);
		Frame(15);
		Assert.Equal(0, fade.color.a);
		Find<Transition>("Transition").LoadNextSceneOnCompletion();
		Frame();
		Assert.True(Find<GameManager>("GM").fadeAudio);
		Frame(15);
		Assert.Equal(2, Application.loadedLevel);
		Find<Transition>("Transition").LoadNextSceneOnCompletion();
		Frame(15);
		Assert.Equal(0, Application.loadedLevel);
		Load(5, 6);
		Screen.showCursor = false;
		Frame();
		Assert.True(Screen.showCursor && !Screen.lockCursor);
	}

	[Fact]
	public void J5_PauseMenuPausesResumesRestartsAndLeaves()
	{
		Load(1);
		GameObject pause = GameObject.FindGameObjectWithTag("Pause"), tips = GameObject.FindGameObjectWithTag("Tooltips");
		GameObject crosshair = GameObject.Find("Crosshair");
		Frame();
		Press(KeyCode.Escape);
		Frame();
		Assert.True(Time.timeScale == 0 && pause.activeSelf && !tips.activeSelf && !crosshair.activeSelf);
		Assert.True(Find<Player>("Player").pausePlayer && Find<MouseRotation>("MainCamera").lockMouse && AudioListener.pause && Screen.showCursor);
		Press(KeyCode.Return);
		Frame();
		Assert.True(Time.timeScale == 1 && !pause.activeSelf && tips.activeSelf && crosshair.activeSelf);
		Assert.False(Find<Player>("Player").pausePlayer || AudioListener.pause || Screen.showCursor);
		GameManager gm = Find<GameManager>("GM");
		gm.UIRestart();
		Frame(15);
		Assert.True(gm == null && Application.loadedLevel == 1);
		Frame();
		Find<GameManager>("GM").UIMainMenu();
		Frame(15);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void J6_QuitRestoresLightsAndButtons()
	{
		Load(1);
		LightFX fx = Add<LightFX>("Light FX");
		fx.selfIllumMats = new[] { new Material { color = Color.black } };
		fx.mirrorMat = new Material();
		fx.mirrorMat.SetColor("_ReflectColor", Color.red);
		Renderer button = Add<Renderer>("Button");
		button.gameObject.AddComponent<FootButton>();
		Frame();
		fx.mirrorMat.SetColor("_ReflectColor", Color.black);
		Find<GameManager>("GM").UIQuit();
		Assert.True(Engine.quit && fx.selfIllumMats[0].color == Color.white && button.material.color == Color.white);
		Assert.Equal(Color.red, fx.mirrorMat.GetColor("_ReflectColor"));
		Engine.quit = false;
		Find<Transition>("Transition").ForceQuit();
		Assert.True(Engine.quit);
		Engine.quit = false;
		Title().UIQuit();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void J7_EndLevelTriggerAndGameManagerMoveOn()
	{
		Load(1, 4);
		EndLevelTrigger end = Add<EndLevelTrigger>("End");
		Frame();
		end.SendMessage("OnTriggerEnter", Find<Collider>("Player"));
		Frame(15);
		Assert.Equal(2, Application.loadedLevel);
		Load(1, 2);
		Frame();
		GameManager gm = Find<GameManager>("GM");
		gm.LoadNextLevel();
		Frame();
		Assert.True(gm == null && Application.loadedLevel == 1);
	}

	[Fact]
	public void J8_DebugModeShowsTheDebugPanel()
	{
		Load(1);
		DebugUI debug = Find<DebugUI>("DBUI");
		Frame();
		for(int i = 0; i < 4; i++)
		{
			Press(KeyCode.Home);
			Frame();
		}
		Assert.Equal(0, debug.GetComponent<UIPanel>().alpha);
		Press(KeyCode.Home);
		Frame(2);
		Assert.Equal(1, debug.GetComponent<UIPanel>().alpha);
		Assert.Equal("Floor Slope: 0.0000 Degrees", debug.slope.text);
		Assert.Equal("Player Sees: Solid Viscosium", debug.lookAt.text);
		Assert.Equal("Quality Level: 3", debug.quality.text);
	}

	[Fact]
	public void J9_DebugKeysSpawnRemoveDropAndLoad()
	{
		Load(1);
		Crane crane = Crane();
		Frame();
		foreach(KeyCode key in new[] { KeyCode.L, KeyCode.None, KeyCode.L, KeyCode.O, KeyCode.Equals })
		{
			Find<GameManager>("GM").debugMode |= key == KeyCode.None;
			Press(key);
			Frame();
		}
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("v_solid").Length);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		foreach(KeyCode key in new[] { KeyCode.C, KeyCode.Minus, KeyCode.P })
		{
			Press(key);
			Frame();
		}
		Assert.Empty(GameObject.FindGameObjectsWithTag("v_solid"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("v_liquid"));
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.True(crane.transform.root.GetComponent<Animator>().GetBool("Open_Tube"));
		Press(KeyCode.Keypad2);
		Frame();
		Assert.Equal(2, Application.loadedLevel);
	}
}
