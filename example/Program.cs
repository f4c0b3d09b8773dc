// The start. Unity is the host that loads the game's scenes and runs its frame loop; here this program
// does the host's part and no more: it builds the title and the first level as their scenes hold them,
// then plays them as a player would, feeding keys and clicks, and prints what happens.
using UnityEngine;

// The order of these two adds sets the level indices: LoadLevel (0) below starts the title, and
// the wait for loadedLevel 1 watches for Stage_01.
Engine.levels.Add (("Title", Scenes.Title));
Engine.levels.Add (("Stage_01", Scenes.Level1));
Application.LoadLevel (0);
Engine.Frame (2);
// Find matches only objects active in the hierarchy, so this needs the Title Screen object to
// still be active after the frames just run; otherwise GetComponent is called on null.
TitleScreen title = GameObject.Find ("Title Screen").GetComponent<TitleScreen> ();
System.Console.WriteLine ("Title: title panel shown " + title.titleUI.gameObject.activeSelf + ", Continue enabled " + title.continueButton.isEnabled);

Engine.Frame (50);
Engine.Press (KeyCode.Return);
Engine.Frame ();
System.Console.WriteLine ("Return pressed: title panel shown " + title.titleUI.gameObject.activeSelf + ", menu alpha " + title.functionalUI.alpha);

// The button's object was built as UINewGame and renamed New Game, so it is found by its new name;
// SendMessage calls OnClick on each behaviour on it, and the button's onClick delegate names the
// title's UINewGame method.
GameObject.Find ("New Game").SendMessage ("OnClick");
int frames = 0;
// The loop has no frame limit: it ends only once loadedLevel reads 1, and frames then holds how
// many frames the fade and load took.
while (Application.loadedLevel != 1)
{
	Engine.Frame ();
	frames++;
}
System.Console.WriteLine ("New Game clicked: faded to black and loaded level " + Application.loadedLevel + " after " + frames + " frames");

Engine.Frame (20);
// The Player tag and the Player component come from Level1's player object, so this lookup depends
// on level 1 having been built.
Player player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player> ();
System.Console.WriteLine ("Level 1: the player sees " + player.Interaction (true) + ", scene fade alpha " + GameObject.FindGameObjectWithTag ("Transition").GetComponent<GUITexture> ().color.a);

Engine.Press (KeyCode.Mouse0);
Engine.Frame (2);
// The tag searches skip inactive objects, so the two templates that Solid and Liquid return
// inactive never count here; the solid placed in view at z 4 is active from the start, so a liquid
// found here is some other, active object.
System.Console.WriteLine ("Clicked: solid viscosium " + (GameObject.FindGameObjectWithTag ("v_solid") != null) + ", liquid viscosium " + (GameObject.FindGameObjectWithTag ("v_liquid") != null));

Engine.Press (KeyCode.Escape);
Engine.Frame ();
System.Console.WriteLine ("Escape: paused, time scale " + Time.timeScale + ", pause menu shown " + (GameObject.FindGameObjectWithTag ("Pause") != null));

Engine.Press (KeyCode.Escape);
Engine.Frame ();
System.Console.WriteLine ("Escape again: resumed, time scale " + Time.timeScale + ", pause menu shown " + (GameObject.FindGameObjectWithTag ("Pause") != null));

// The title and the first level, built as their scenes hold them
public static class Scenes
{
	/// <summary>
	/// The tag is set before the parent; assigning transform.parent keeps the new object's world
	/// position and rotation (the origin, no turn), so under a moved parent its local position
	/// becomes the inverse offset rather than zero.
	/// </summary>
	public static GameObject Make (string name, string tag = "Untagged", Transform parent = null)
	{
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Returns the added component, not the object; callers reach the object through its
	/// gameObject.
	/// </summary>
	public static T Add<T> (string name, string tag = "Untagged", Transform parent = null) where T : Component
	{
		return Make (name, tag, parent).AddComponent<T> ();
	}

	// A prefab: an inactive object that is only copied
	public static GameObject Prefab (string name)
	{
		GameObject g = Make (name);
		// Inactive objects are skipped by Find and the tag searches; Instantiate turns its copy
		// active.
		g.SetActive (false);
		return g;
	}

	// An NGUI button wired to a public UI method
	static UIButton Button (string name, MonoBehaviour target, Transform parent)
	{
		UIButton b = Add<UIButton> (name, "Untagged", parent);
		// The object's name doubles as the method name the delegate calls on target, so callers
		// that want a display name rename the object only after this.
		b.onClick.Add (new EventDelegate (target, name));
		return b;
	}

	public static void Title ()
	{
		Add<Transition> ("Transition", "Transition").gameObject.AddComponent<GUITexture> ();
		TitleScreen title = Add<TitleScreen> ("Title Screen");
		title.gameObject.AddComponent<AudioSource> ().volume = 0;
		title.swapDelay = 3;
		title.titleUI = Add<UIPanel> ("Title UI");
		title.functionalUI = Add<UIPanel> ("Menu");
		// The menu panel starts fully transparent; the print after Return reads this alpha to show
		// whether the title changed it.
		title.functionalUI.alpha = 0;
		title.continueButton = Button ("UIContinue", title, title.functionalUI.transform);
		// Renamed after wiring, so the delegate still calls UIContinue while the object answers to
		// Continue.
		title.continueButton.name = "Continue";
		Button ("UINewGame", title, title.functionalUI.transform).name = "New Game";
		Button ("UIQuit", title, title.functionalUI.transform).name = "Quit";
		title.titleCam = Add<Camera> ("Title Camera");
		title.sceneCam = Add<Camera> ("Scene Camera", "MainCamera");
		// Camera.main looks only for an enabled camera tagged MainCamera, so while this one is
		// disabled the title has no main camera.
		title.sceneCam.enabled = false;
		title.uiCharms = new[] { Make ("Charm") };
	}

	public static void Level1 ()
	{
		Add<Transition> ("Transition", "Transition").gameObject.AddComponent<GUITexture> ();
		GameManager gm = Add<GameManager> ("Game Manager", "GM");
		gm.level = 1;
		gm.gameObject.AddComponent<AudioSource> ();

		DebugUI debug = Add<UIPanel> ("Debug UI", "DBUI").gameObject.AddComponent<DebugUI> ();
		debug.slope = Add<UILabel> ("Slope", "Untagged", debug.transform);
		debug.lookAt = Add<UILabel> ("Look At", "Untagged", debug.transform);
		debug.quality = Add<UILabel> ("Quality", "Untagged", debug.transform);
		Transform pause = Add<UIPanel> ("Pause Menu", "Pause").transform;
		// Each pause button keeps the method's name as its object name and calls that method on
		// the game manager.
		foreach (string method in new[] { "UIResume", "UIRestart", "UIMainMenu", "UIQuit" })
			Button (method, gm, pause);
		Transform ui = Add<UIPanel> ("UI", "UI").transform;
		Add<UITexture> ("Crosshair", "Untagged", ui);
		GameObject overlay = Add<UITexture> ("Damage_Overlay", "Untagged", ui).gameObject;
		overlay.AddComponent<UIDamageHook> ();
		overlay.AddComponent<Animation> ();
		Tutorials tips = Add<Tutorials> ("Tooltips", "Tooltips");
		tips.txt = Add<UILabel> ("Tip", "Untagged", tips.transform);
		tips.tooltipBacking = Make ("Backing", "Untagged", tips.transform);

		GameObject player = Make ("Player", "Player");
		player.AddComponent<SphereCollider> ().radius = 1;
		// FirstPersonMotor requires a Rigidbody, so AddComponent adds one first and rigidbody is
		// not null when its constraints are set here.
		player.AddComponent<FirstPersonMotor> ().rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		player.AddComponent<Player> ();
		player.AddComponent<MouseRotation> ();
		// The body and this camera child each get a MouseRotation; only the child's axis is set
		// here, to Y.
		MouseRotation look = Add<MouseRotation> ("Main Camera", "MainCamera", player.transform);
		look.axis = MouseAxis.Y;
		look.gameObject.AddComponent<Camera> ();
		// Set after parenting, so the offset is taken from the player: the camera sits 0.8 above
		// the body's centre.
		look.transform.localPosition = new Vector3 (0, 0.8f, 0);

		GameObject floor = Make ("Floor");
		floor.AddComponent<Renderer> ();
		floor.AddComponent<Collider> ();
		// A plain Collider is a box of the object's scale, so the floor spans y -2 to -1 and its
		// top lies 1.0 below the player's centre at the origin, inside FirstPersonMotor's
		// groundDistance of 1.1.
		floor.transform.position = new Vector3 (0, -1.5f, 0);
		floor.transform.localScale = new Vector3 (20, 1, 20);

		// The liquid is built first so the solid can take it as its liquidVersion; the next line
		// closes the link the other way.
		GameObject liquid = Liquid (), solid = Solid (liquid);
		liquid.GetComponent<LiquidViscosium> ().solidViscosium = solid;
		// Both templates stay inactive; the debugger holds them as the objects it can spawn.
		player.AddComponent<PlayerDebugger> ().spawnableObjects = new[] { solid, liquid };
		// A third solid from the same builder shares the liquid template; activated and placed 4
		// along z, it lies straight ahead of the camera, whose forward at no rotation is +z.
		GameObject inView = Solid (liquid);
		inView.SetActive (true);
		inView.transform.position = new Vector3 (0, 0, 4);
	}

	public static GameObject Solid (GameObject liquid)
	{
		SolidViscosium s = Add<SolidViscosium> ("Solid Viscosium", "v_solid");
		s.gameObject.AddComponent<Rigidbody> ();
		s.gameObject.AddComponent<Collider> ();
		s.gameObject.AddComponent<Renderer> ();
		s.gameObject.AddComponent<AudioSource> ();
		// With a scale of 2 the box collider is 2 wide, so the solid placed at z 4 has its near
		// face at z 3.
		s.transform.localScale = new Vector3 (2, 2, 2);
		s.originalColor = Color.white;
		s.smashSound = new AudioClip ();
		s.dustParticles = new[] { Add<ParticleSystem> ("Dust", "Untagged", s.transform).gameObject, Add<ParticleSystem> ("Dust Trail", "Untagged", s.transform).gameObject };
		// Each call builds its own Poof and Crushed Viscosium templates, so the two solids in
		// Level1 do not share them.
		s.poofParticles = Prefab ("Poof");
		s.crushModel = Prefab ("Crushed Viscosium");
		s.liquidVersion = liquid;
		s.vLight = Add<Light> ("Viscosium Light", "V_Light", s.transform);
		s.vLight.enabled = false;
		s.gameObject.SetActive (false);
		return s.gameObject;
	}

	public static GameObject Liquid ()
	{
		LiquidViscosium l = Add<LiquidViscosium> ("Liquid Viscosium", "v_liquid");
		l.gameObject.AddComponent<RealtimeCubemap> ();
		l.gameObject.AddComponent<AudioSource> ();
		l.clothLOD = new[] { new Mesh (), new Mesh () };
		l.goopSounds = new[] { new AudioClip () };
		// The Detect child carries its own Rigidbody, apart from the liquid's other colliders.
		Add<SphereCollider> ("Detect", "r_Detect", l.transform).gameObject.AddComponent<Rigidbody> ();
		l.grabCollider = Add<SphereCollider> ("Grab", "Untagged", l.transform);
		// Slot 0 is the outer collider and slot 1 the inner, matching their tags; only the outer
		// one gets a LiquidCollision.
		l.collisionMatrix = new[] { Add<SphereCollider> ("Outer", "OUTTER_LIQUID_COL", l.transform), Add<SphereCollider> ("Inner", "INNER_LIQUID_COL", l.transform) };
		l.collisionMatrix[0].gameObject.AddComponent<LiquidCollision> ().location = Location.OUTER;
		// This LiquidCollision sits on a child with no collider of its own.
		Add<LiquidCollision> ("Particles", "Untagged", l.transform).location = Location.PTC;
		// The chained assignment puts the grab, outer and inner colliders all on layer 2, Unity's
		// built-in Ignore Raycast layer.
		l.grabCollider.gameObject.layer = l.collisionMatrix[0].gameObject.layer = l.collisionMatrix[1].gameObject.layer = 2;
		l.poofParticles = Prefab ("Poof");
		l.vLight = Add<Light> ("Viscosium Light", "V_Light", l.transform);
		l.vLight.enabled = false;
		l.gameObject.SetActive (false);
		return l.gameObject;
	}
}
