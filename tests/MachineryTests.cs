using UnityEngine;
using Xunit;

public class MachineryTests : GameTest
{
	static Vacuum Vacuum ()
	{
		Vacuum vacuum = Scenes.Add<Vacuum> ("Vacuum");
		vacuum.ptcs = new[] { Scenes.Add<ParticleSystem> ("Suction") };
		vacuum.lights = new[] { Scenes.Add<Light> ("Siren").gameObject.AddComponent<ChangeSirenLightColor> () };
		vacuum.sounds = new[] { new AudioClip (), new AudioClip (), new AudioClip () };
		vacuum.soundSources = new[] { Scenes.Add<AudioSource> ("Speaker") };
		vacuum.releasePoint = Scenes.Make ("Release").transform;
		vacuum.releasePoint.position = new Vector3 (0, 5, -8);
		vacuum.transportMaterial = Find<PlayerDebugger> ("Player").spawnableObjects[1];
		vacuum.transform.position = new Vector3 (-5, 0, -5);
		return vacuum;
	}

	static OpenDoor_01 Door ()
	{
		OpenDoor_01 door = Scenes.Add<Animator> ("Door").gameObject.AddComponent<OpenDoor_01> ();
		door.gameObject.AddComponent<AudioSource> ();
		return door;
	}

	[Fact]
	public void J19_CraneDropsASolidAndRetracts ()
	{
		Load (1);
		Crane crane = Crane ();
		Engine.Frame ();
		crane.Drop ();
		Engine.Frame ();
		SolidViscosium held = crane.spawn.GetComponentInChildren<SolidViscosium> ();
		Assert.True (held.phaseLock && held.rigidbody.isKinematic);
		Engine.Frame (85);
		Assert.True (held.transform.parent == null && !held.phaseLock && !held.rigidbody.isKinematic);
		Assert.Equal (8, crane.spring.maxDistance, 3);
		Animator claw = crane.GetComponent<Animator> ();
		Assert.True (claw.GetBool ("Cycle_Open"));
		Engine.Frame (60);
		Assert.True (claw.GetBool ("Close") && crane.spring.maxDistance == 0);
		Engine.Frame (180);
		Assert.True (crane.transform.root.GetComponent<Animator> ().GetBool ("Close_Tube"));
	}

	[Fact]
	public void CraneHonoursItsLockCancelsAndWarnsWithNoGround ()
	{
		Load (1);
		Crane crane = Crane ();
		Engine.Frame ();
		crane.LockCrane ();
		crane.Drop ();
		Engine.Frame ();
		Assert.Equal (0, crane.spawn.childCount);
		crane.UnlockCrane ();
		crane.Drop ();
		Engine.Frame (300);
		crane.Drop ();
		Engine.Frame ();
		Object.Destroy (crane.spawn.GetChild (0).gameObject);
		Engine.Frame (2);
		Assert.Equal (0, crane.spring.maxDistance);
		var log = new System.IO.StringWriter ();
		System.Console.SetOut (log);
		Crane ().transform.root.position = new Vector3 (50, 10, 50);
		Engine.Frame ();
		Assert.Contains ("too high up", log.ToString ());
	}

	[Fact]
	public void J20_VacuumPullsSwallowsRespawnsAndStops ()
	{
		Load (1);
		Vacuum vacuum = Vacuum ();
		Engine.Frame (10);
		Assert.True (vacuum.ptcs[0].isPlaying && vacuum.soundSources[0].isPlaying);
		Assert.Equal (Color.green, vacuum.lights[0].light.color);
		GameObject liquid = Spawn (1, new Vector3 (-5, 4, -5));
		Collider outer = liquid.transform.Find ("Outer").collider;
		vacuum.SendMessage ("OnTriggerStay", outer);
		Assert.Equal (new Vector3 (0, -15, 0), liquid.GetComponent<InteractiveCloth> ().externalAcceleration);
		liquid.transform.position = new Vector3 (-5, 2, -5);
		vacuum.SendMessage ("OnTriggerStay", outer);
		Engine.Frame ();
		Assert.True (liquid == null);
		Engine.Frame (155);
		InteractiveCloth sample = Find<InteractiveCloth> ("v_liquid");
		Assert.InRange (sample.transform.position.x, -0.3f, 0.3f);
		vacuum.StopVacuum ();
		vacuum.lockVacuum = true;
		vacuum.StartVacuum ();
		Assert.False (vacuum.activated || vacuum.ptcs[0].isPlaying);
		Assert.Equal (Color.red, vacuum.lights[0].light.color);
		sample.externalAcceleration = Vector3.up;
		vacuum.SendMessage ("OnTriggerStay", sample.transform.Find ("Outer").collider);
		Assert.Equal (Vector3.zero, sample.externalAcceleration);
	}

	[Fact]
	public void J21_FootButtonsDriveTheirTargetsAndThePuzzle ()
	{
		Load (1);
		Vacuum vacuum = Vacuum ();
		EnergySurface surface = Surface (State.LOW);
		ButtonPuzzle puzzle = Scenes.Add<ButtonPuzzle> ("Puzzle");
		puzzle.buttonCount = 2;
		OpenDoor_01 door = Door ();
		puzzle.callOnCompleted.Add (new EventDelegate (door, "OpenDoor"));
		FootButton[] buttons = new FootButton[2];
		for (int i = 0; i < 2; i++)
		{
			buttons[i] = Scenes.Add<Renderer> ("Button").gameObject.AddComponent<FootButton> ();
			buttons[i].vacuumTarget = vacuum;
			buttons[i].energySurfaceTarget = surface;
			buttons[i].finalPuzzle = puzzle;
		}
		Collider player = Find<Collider> ("Player");
		Engine.Frame ();
		buttons[0].SendMessage ("OnTriggerEnter", player);
		Engine.Frame (20);
		Assert.Equal (Color.green, buttons[0].renderer.material.color);
		Assert.True (buttons[0].transform.position.y < -0.1f && vacuum.activated && surface.state == State.HIGH);
		buttons[0].SendMessage ("OnTriggerExit", player);
		buttons[0].SendMessage ("OnTriggerEnter", player);
		buttons[0].SendMessage ("OnTriggerExit", player);
		Engine.Frame (100);
		Assert.Equal (Color.white, buttons[0].renderer.material.color);
		Assert.True (buttons[0].transform.position.y > -0.01f && !vacuum.activated && surface.state == State.LOW);
		Assert.False (door.GetComponent<Animator> ().GetBool ("Open"));
		buttons[1].SendMessage ("OnTriggerEnter", player);
		Assert.True (door.GetComponent<Animator> ().GetBool ("Open"));
		buttons[1].deactivatedColor = Color.red;
		buttons[1].isActive = false;
		Engine.Frame ();
		Assert.Equal (Color.red, buttons[1].renderer.material.color);
	}

	[Fact]
	public void ToggleModeButtonStaysDown ()
	{
		FootButton button = Scenes.Add<Renderer> ("Button").gameObject.AddComponent<FootButton> ();
		button.toggleMode = true;
		Engine.Frame ();
		Collider player = Scenes.Add<Collider> ("Player", "Player");
		button.SendMessage ("OnTriggerEnter", player);
		button.SendMessage ("OnTriggerExit", player);
		Engine.Frame (20);
		Assert.Equal (Color.green, button.renderer.material.color);
		Assert.True (button.transform.position.y < -0.1f);
	}

	[Fact]
	public void J22_EnergySurfacePlaysItsColourByState ()
	{
		EnergySurface surface = Surface (State.HIGH);
		Engine.Frame ();
		Assert.Equal ("eSurfaceHotColor", surface.animation.playing);
		surface.state = State.LOW;
		Engine.Frame ();
		Assert.Equal ("eSurfaceColdColor", surface.animation.playing);
		surface.isActive = false;
		Engine.Frame ();
		Assert.False (surface.animation.isPlaying);
	}

	[Fact]
	public void J23_LiquidSwitchOpensTheDoorOnce ()
	{
		LiquidSwitch button = Scenes.Add<LiquidSwitch> ("Switch");
		ParticleEmitter sparks = Scenes.Add<ParticleEmitter> ("Sparks", "Untagged", button.transform);
		OpenDoor_01 door = Door ();
		button.callOnActivated.Add (new EventDelegate (door, "OpenDoor"));
		Engine.Frame ();
		Collider inner = Scenes.Add<Collider> ("Inner", "INNER_LIQUID_COL");
		button.SendMessage ("OnTriggerEnter", inner);
		Assert.True (door.GetComponent<Animator> ().GetBool ("Open") && door.audio.isPlaying);
		Assert.False (sparks.emit);
		door.audio.Stop ();
		button.SendMessage ("OnTriggerExit", inner);
		Assert.True (sparks.emit);
		button.SendMessage ("OnTriggerEnter", inner);
		Assert.False (door.audio.isPlaying);
	}

	[Fact]
	public void J24_Stage3SwitchPutsTheFireOut ()
	{
		LiquidSwitchSpecialStage3 button = Scenes.Add<LiquidSwitchSpecialStage3> ("Fire Switch");
		ParticleEmitter sparks = Scenes.Add<ParticleEmitter> ("Sparks", "Untagged", button.transform);
		button.fire = Scenes.Add<ToggleFire> ("Fire");
		button.fire.fire = new[] { Scenes.Add<ParticleSystem> ("Flames") };
		button.fireSound = new[] { Scenes.Add<AudioSource> ("Roar") };
		Engine.Frame ();
		Collider inner = Scenes.Add<Collider> ("Inner", "INNER_LIQUID_COL"), solid = Scenes.Add<Collider> ("Solid", "v_solid");
		foreach (string message in new[] { "OnTriggerExit", "OnTriggerEnter" })
		{
			button.SendMessage ("OnTriggerEnter", inner);
			Assert.False (button.fire.fire[0].isPlaying || button.fireSound[0].isPlaying || sparks.emit);
			button.SendMessage (message, message == "OnTriggerExit" ? inner : solid);
			Assert.True (button.fire.fire[0].isPlaying && button.fireSound[0].isPlaying && sparks.emit);
		}
	}

	[Fact]
	public void J25_ConveyorCarriesAndScrollsWhileActivated ()
	{
		Conveyor conveyor = Scenes.Add<Renderer> ("Conveyor").gameObject.AddComponent<Conveyor> ();
		conveyor.rotors = new[] { Scenes.Make ("Rotor") };
		conveyor.transform.rotation = Quaternion.Euler (0, 90, 0);
		Rigidbody box = Scenes.Add<Rigidbody> ("Box");
		InteractiveCloth liquid = Scenes.Add<InteractiveCloth> ("Liquid");
		Collider outer = Scenes.Add<Collider> ("Outer", "OUTTER_LIQUID_COL", liquid.transform);
		for (int i = 0; i < 2; i++)
		{
			Vector2 offset = conveyor.renderer.material.GetTextureOffset ("_MainTex");
			Quaternion turn = conveyor.rotors[0].transform.rotation;
			float x = box.transform.position.x;
			Engine.Frame ();
			conveyor.SendMessage ("OnCollisionStay", new Collision (box.gameObject));
			conveyor.SendMessage ("OnTriggerStay", outer);
			bool on = conveyor.activated;
			Assert.Equal (on, conveyor.renderer.material.GetTextureOffset ("_MainTex").y > offset.y);
			Assert.Equal (on, !conveyor.rotors[0].transform.rotation.Equals (turn));
			Assert.Equal (on, box.transform.position.x > x);
			Assert.Equal (on ? new Vector3 (8, 0, 0) : Vector3.zero, liquid.externalAcceleration);
			conveyor.activated = false;
		}
	}
}
