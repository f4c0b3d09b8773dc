public class MachineryTests : GameTest
{
	/// <summary>
	/// Builds a vacuum with one of each part it drives and three sounds. Entry 1 of the player's
	/// spawnable objects is the same index Spawn(1, ...) uses for the liquid in these tests.
	/// </summary>
	static Vacuum Vacuum()
	{
		Vacuum vacuum = Add<Vacuum>("Vacuum");
		vacuum.ptcs = new[] { Add<ParticleSystem>("Suction") };
		vacuum.lights = new[] { Add<Light>("Siren").gameObject.AddComponent<ChangeSirenLightColor>() };
		vacuum.sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		vacuum.soundSources = new[] { Add<AudioSource>("Speaker") };
		vacuum.releasePoint = Make("Release").transform;
		vacuum.transportMaterial = Find<PlayerDebugger>("Player").spawnableObjects[1];
		vacuum.transform.position = new Vector3(-5, 0, -5);
		return vacuum;
	}

	/// <summary>
	/// The AudioSource is added first so that door.audio exists for the checks on its sound. "open"
	/// calls OpenDoor on the door component and is meant to be added to a completion or activation
	/// list.
	/// </summary>
	static Animator Door(out EventDelegate open)
	{
		OpenDoor_01 door = Add<AudioSource>("Door").gameObject.AddComponent<OpenDoor_01>();
		open = new EventDelegate(door, "OpenDoor");
		return door.gameObject.AddComponent<Animator>();
	}

	[Fact]
	public void J19_CraneDropsASolidAndRetracts()
	{
		Load(1);
		Crane crane = Crane();
		Animator claw = crane.GetComponent<Animator>();
		// One frame runs before Drop so the crane is set up before it is told to drop.
		Frame();
		crane.Drop();
		Frame();
		SolidViscosium held = crane.spawn.GetComponentInChildren<SolidViscosium>();
		Assert.True(held.phaseLock && held.rigidbody.isKinematic);
		// After 85 frames the solid has been let go: unparented, unlocked, non-kinematic, with the
		// claw cycling open.
		Frame(85);
		Assert.True(held.transform.parent == null && !held.phaseLock && !held.rigidbody.isKinematic && claw.GetBool("Cycle_Open"));
		// The third argument is decimal places, so the spring must read 8 to three places.
		Assert.Equal(8, crane.spring.maxDistance, 3);
		Frame(60);
		Assert.True(claw.GetBool("Close") && crane.spring.maxDistance == 0);
		Frame(180);
		Assert.True(crane.transform.root.GetComponent<Animator>().GetBool("Close_Tube"));
	}

	[Fact]
	public void CraneHonoursItsLockCancelsAndWarnsWithNoGround()
	{
		Load(1);
		Crane crane = Crane();
		Frame();
		crane.LockCrane();
		// A locked crane must ignore Drop, so nothing may appear under the spawn point.
		crane.Drop();
		Frame();
		Assert.Equal(0, crane.spawn.childCount);
		crane.UnlockCrane();
		crane.Drop();
		Frame();
		// Destroying the held solid before release cancels the drop, and the spring goes back to
		// 0.
		Object.Destroy(crane.spawn.GetChild(0).gameObject);
		Frame(2);
		Assert.Equal(0, crane.spring.maxDistance);
		var log = Log();
		// A second crane at height 10 over (50, 50) has nothing below it and must log the "too
		// high up" warning.
		Crane().transform.root.position = new Vector3(50, 10, 50);
		Frame();
		Assert.Contains("too high up", log.ToString());
	}

	[Fact]
	public void J20_VacuumPullsSwallowsRespawnsAndStops()
	{
		Load(1);
		Vacuum vacuum = Vacuum();
		Frame(10);
		Assert.True(vacuum.ptcs[0].isPlaying && vacuum.soundSources[0].isPlaying && vacuum.lights[0].light.color == Color.green);
		GameObject liquid = Spawn(1, new Vector3(-5, 4, -5));
		// OnTriggerStay is sent by hand rather than through physics. At height 4 the liquid is
		// pulled down at 15. At height 2 it is swallowed by the next frame.
		vacuum.SendMessage("OnTriggerStay", liquid.transform.Find("Outer").collider);
		Assert.Equal(new Vector3(0, -15, 0), liquid.GetComponent<InteractiveCloth>().externalAcceleration);
		liquid.transform.position = new Vector3(-5, 2, -5);
		vacuum.SendMessage("OnTriggerStay", liquid.transform.Find("Outer").collider);
		Frame();
		Assert.True(liquid == null);
		// After 155 frames the swallowed liquid has been respawned near x = 0, within 0.3.
		Frame(155);
		InteractiveCloth sample = Find<InteractiveCloth>("v_liquid");
		Assert.InRange(sample.transform.position.x, -0.3f, 0.3f);
		// Stop, lock, then Start: a locked vacuum must stay off with its light red.
		vacuum.StopVacuum();
		vacuum.lockVacuum = true;
		vacuum.StartVacuum();
		Assert.False(vacuum.activated || vacuum.ptcs[0].isPlaying || vacuum.lights[0].light.color != Color.red);
		// Acceleration is seeded with a nonzero value so the check proves a stopped vacuum clears
		// it to zero.
		sample.externalAcceleration = Vector3.up;
		vacuum.SendMessage("OnTriggerStay", sample.transform.Find("Outer").collider);
		Assert.Equal(Vector3.zero, sample.externalAcceleration);
	}

	[Fact]
	public void J21_FootButtonsDriveTheirTargetsAndThePuzzleOrToggle()
	{
		Vacuum vacuum = Add<Vacuum>("Vacuum");
		EnergySurface surface = Surface(State.LOW);
		ButtonPuzzle puzzle = Add<ButtonPuzzle>("Puzzle");
		// With two buttons required, one pressed button must not open the door.
		puzzle.buttonCount = 2;
		Animator door = Door(out EventDelegate open);
		puzzle.callOnCompleted.Add(open);
		FootButton[] buttons = { Add<Renderer>("Button").gameObject.AddComponent<FootButton>(), Add<Renderer>("Button").gameObject.AddComponent<FootButton>() };
		foreach(FootButton button in buttons)
		{
			button.vacuumTarget = vacuum;
			button.energySurfaceTarget = surface;
			button.finalPuzzle = puzzle;
		}
		Collider player = Add<Collider>("Player", "Player");
		Frame();
		// Enter, exit, enter: a held button follows the latest contact and ends pressed.
		foreach(string message in new[] { "OnTriggerEnter", "OnTriggerExit", "OnTriggerEnter" })
			buttons[0].SendMessage(message, player);
		Frame(20);
		Assert.True(buttons[0].renderer.material.color == Color.green && buttons[0].transform.position.y < -0.1f);
		Assert.True(vacuum.activated && surface.state == State.HIGH && !door.GetBool("Open"));
		buttons[0].SendMessage("OnTriggerExit", player);
		Frame(100);
		Assert.True(buttons[0].renderer.material.color == Color.white && buttons[0].transform.position.y > -0.01f);
		Assert.True(!vacuum.activated && surface.state == State.LOW);
		// In toggle mode a single step on and off leaves the button on. The door is expected to
		// open here even though button 0 has since been released.
		buttons[1].toggleMode = true;
		buttons[1].SendMessage("OnTriggerEnter", player);
		buttons[1].SendMessage("OnTriggerExit", player);
		Assert.True(door.GetBool("Open") && buttons[1].renderer.material.color == Color.green && vacuum.activated);
		// Clearing isActive must switch to deactivatedColor within one frame.
		buttons[1].deactivatedColor = Color.red;
		buttons[1].isActive = false;
		Frame();
		Assert.Equal(Color.red, buttons[1].renderer.material.color);
	}

	[Fact]
	public void J22_EnergySurfacePlaysItsColourByState()
	{
		EnergySurface surface = Surface(State.HIGH);
		Frame();
		Assert.Equal("eSurfaceHotColor", surface.animation.playing);
		surface.state = State.LOW;
		Frame();
		Assert.Equal("eSurfaceColdColor", surface.animation.playing);
		surface.isActive = false;
		Frame();
		Assert.False(surface.animation.isPlaying);
	}

	[Fact]
	public void J23_LiquidSwitchOpensTheDoorOnce()
	{
		LiquidSwitch button = Add<LiquidSwitch>("Switch");
		ParticleEmitter sparks = Add<ParticleEmitter>("Sparks", "Untagged", button.transform);
		Animator door = Door(out EventDelegate open);
		button.callOnActivated.Add(open);
		Frame();
		Collider inner = Add<Collider>("Inner", "INNER_LIQUID_COL");
		// Only a collider tagged INNER_LIQUID_COL counts as liquid on the switch.
		button.SendMessage("OnTriggerEnter", inner);
		Assert.True(door.GetBool("Open") && door.audio.isPlaying && !sparks.emit);
		door.audio.Stop();
		button.SendMessage("OnTriggerExit", inner);
		Assert.True(sparks.emit);
		// A second entry must not open the door again, so its sound stays stopped.
		button.SendMessage("OnTriggerEnter", inner);
		Assert.False(door.audio.isPlaying);
	}

	[Fact]
	public void J24_Stage3SwitchPutsTheFireOut()
	{
		LiquidSwitchSpecialStage3 button = Add<LiquidSwitchSpecialStage3>("Fire Switch");
		ParticleEmitter sparks = Add<ParticleEmitter>("Sparks", "Untagged", button.transform);
		button.fire = Add<ToggleFire>("Fire");
		ParticleSystem flames = Add<ParticleSystem>("Flames");
		button.fire.fire = new[] { flames };
		button.fireSound = new[] { Add<AudioSource>("Roar") };
		Frame();
		Collider inner = Add<Collider>("Inner", "INNER_LIQUID_COL");
		// Pass one relights the fire when the liquid leaves. Pass two keeps the liquid on and
		// relights it when a solid enters.
		foreach(Collider other in new[] { inner, Add<Collider>("Solid", "v_solid") })
		{
			// The liquid goes in again on both passes, so each pass starts from a put-out fire.
			button.SendMessage("OnTriggerEnter", inner);
			Assert.False(flames.isPlaying || button.fireSound[0].isPlaying || sparks.emit);
			button.SendMessage(other == inner ? "OnTriggerExit" : "OnTriggerEnter", other);
			Assert.True(flames.isPlaying && button.fireSound[0].isPlaying && sparks.emit);
		}
	}

	[Fact]
	public void J25_ConveyorCarriesAndScrollsWhileActivated()
	{
		Conveyor conveyor = Add<Renderer>("Conveyor").gameObject.AddComponent<Conveyor>();
		Transform rotor = Make("Rotor").transform;
		conveyor.rotors = new[] { rotor.gameObject };
		conveyor.transform.rotation = Quaternion.Euler(0, 90, 0);
		Rigidbody box = Add<Rigidbody>("Box");
		InteractiveCloth liquid = Add<InteractiveCloth>("Liquid");
		Collider outer = Add<Collider>("Outer", "OUTTER_LIQUID_COL", liquid.transform);
		// One pass with the belt on and one with it off. Offset, rotor angle and box position are
		// sampled before the frame so any change shows.
		foreach(bool on in new[] { true, false })
		{
			conveyor.activated = on;
			Vector2 offset = conveyor.renderer.material.GetTextureOffset("_MainTex");
			Vector3 turn = rotor.eulerAngles, position = box.transform.position;
			Frame();
			conveyor.SendMessage("OnCollisionStay", new Collision(box.gameObject));
			conveyor.SendMessage("OnTriggerStay", outer);
			Assert.Equal(on, conveyor.renderer.material.GetTextureOffset("_MainTex").y > offset.y);
			Assert.Equal(on, rotor.eulerAngles != turn);
			// The belt is turned 90° about y, so its push lands on +x: 0.06 per frame for a
			// rigidbody, and an acceleration of 8 for liquid.
			Assert.Equal(on ? new Vector3(0.06f, 0, 0) : Vector3.zero, box.transform.position - position);
			Assert.Equal(on ? new Vector3(8, 0, 0) : Vector3.zero, liquid.externalAcceleration);
		}
	}
}
