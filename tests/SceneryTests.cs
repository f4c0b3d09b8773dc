/// <summary>
/// Tests for the scenery components of a level, each building a small scene with the GameTest
/// helpers, calling Frame between actions and asserting on the resulting component state. Blackout
/// loads level 1 and wires a LightFX with the mirror material, spark prefab, conveyor and kill
/// volume that J26 and J27 both depend on. Point places bare transforms on the ground plane to
/// serve as fly-through path points.
/// </summary>
public class SceneryTests : GameTest
{
	static LightFX Blackout()
	{
		Load(1);
		LightFX fx = Add<LightFX>("Light FX");
		fx.mirrorMat = new Material();
		fx.sparks = Prefab("Sparks");
		fx.conveyor = Add<Renderer>("Conveyor").gameObject.AddComponent<Conveyor>();
		Add<Collider>("KillVolume");
		return fx;
	}

	[Fact]
	public void J26_RamShattersTheWallAndSetsOffTheBlackout()
	{
		LightFX fx = Blackout();
		RamControl ram = Add<Rigidbody>("Ram", "WallRam").gameObject.AddComponent<RamControl>();
		ram.lFX = fx;
		ram.joints = new[] { ram.gameObject.AddComponent<SpringJoint>() };
		Rigidbody wire = Add<Rigidbody>("Wire", "Untagged", ram.transform);
		wire.isKinematic = true;
		ram.wires = new[] { wire.gameObject };
		ParticleEmitter sparks = Add<ParticleEmitter>("Wire Sparks");
		sparks.emit = false;
		ram.wireSparks = new[] { sparks.gameObject };
		WallShatter wall = Add<WallShatter>("Wall");
		wall.shatteredModel = Prefab("Shattered Wall");
		wall.dust = Prefab("Dust");
		wall.transform.position = new Vector3(0, 0, 10);
		// One frame runs before gravity is turned off, so the later assertion can only pass if
		// StartSequence itself switched gravity back on.
		Frame();
		ram.rigidbody.useGravity = false;
		ram.StartSequence();
		Assert.True(ram.rigidbody.useGravity);
		// The wall sits at z = 10, so the check that follows that the shattered model also sits at
		// z = 10 shows it replaced the wall in place.
		wall.SendMessage("OnTriggerEnter", ram.gameObject.AddComponent<Collider>());
		Frame();
		Assert.True(wall == null && GameObject.Find("Dust") && GameObject.Find("Shattered Wall").transform.position.z == 10);
		Assert.True(ram.joints[0].breakForce == 0 && wire.transform.parent == null && !wire.isKinematic && sparks.emit && Find<GameManager>("GM").useViscosiumLight);
	}

	[Fact]
	public void J27_BlackoutPutsTheLabOutOnce()
	{
		LightFX fx = Blackout();
		fx.vaccums = new[] { Add<Vacuum>("Vacuum") };
		Light lamp = Add<Light>("Lamp"), night = Add<Light>("Night Light", "N_Light"), flash = Add<Animation>("Flash Light").gameObject.AddComponent<Light>();
		night.enabled = false;
		fx.flashLights = new[] { flash };
		Renderer tube = Add<Renderer>("Tube", "Light");
		fx.gears = new[] { Add<Rotator>("Gear") };
		fx.energySurfaces = new[] { Surface(State.HIGH) };
		fx.footButtons = new[] { Add<Renderer>("Button").gameObject.AddComponent<FootButton>() };
		Frame();
		fx.FlickerOff();
		Frame();
		Assert.True(fx.vaccums[0].lockVacuum && !fx.vaccums[0].activated && !lamp.enabled && night.enabled && flash.enabled && flash.animation.isPlaying);
		Assert.True(tube.material.color == Color.black && GameObject.Find("Sparks") && fx.energySurfaces[0].renderer.materials[1].color == Color.black);
		Assert.False(fx.gears[0].isActivated || fx.energySurfaces[0].isActive || fx.footButtons[0].isActive || fx.conveyor.activated);
		Assert.False(fx.mirrorMat.GetColor("_ReflectColor") != Color.black || GameObject.Find("KillVolume").collider.enabled);
		GameObject liquid = Spawn(1, Vector3.zero);
		Frame();
		Assert.True(liquid.GetComponent<LiquidViscosium>().vLight.enabled);
		// The lamp is switched back on before a second FlickerOff, so its staying on shows the
		// blackout does not repeat.
		lamp.enabled = true;
		fx.FlickerOff();
		Assert.True(lamp.enabled);
	}

	[Fact]
	public void J28_PistonCrushesOnlyOnTheWayOut()
	{
		PistonCrusher crusher = Add<AudioSource>("Crusher").gameObject.AddComponent<PistonCrusher>();
		crusher.piston = Make("Piston", "Untagged", crusher.transform);
		Transform head = Make("Head", "Untagged", crusher.piston.transform).transform;
		crusher.pistonSound = new[] { new AudioClip(), new AudioClip() };
		crusher.puffLocation = crusher.transform;
		crusher.puffPtc = Prefab("Puff");
		// The piston is run for 155 frames before sampling, and each of the next 120 frames is
		// compared with the one before it to catch outward motion while tagged I_Crush and inward
		// motion while Untagged.
		Frame(155);
		bool wentOut = false, cameBack = false, puffed = false;
		for(int i = 0; i < 120; i++)
		{
			float z = head.position.z;
			Frame();
			wentOut |= head.position.z > z && head.tag == "I_Crush";
			cameBack |= head.position.z < z && head.tag == "Untagged";
			puffed |= GameObject.Find("Puff");
		}
		Assert.True(wentOut && cameBack && puffed && crusher.audio.lastPlayed != null);
		crusher.StopPiston();
		// After StopPiston, 150 frames are allowed for the head to settle at z = 0 with its
		// crushing tag removed.
		Frame(150);
		Assert.True(head.position.z == 0 && head.tag == "Untagged");
	}

	[Fact]
	public void J29_CrusherSpawnerSpawnsEveryDelayUnlessPaused()
	{
		CrusherSpawner spawner = Add<CrusherSpawner>("Spawner");
		spawner.delay = 1;
		spawner.crushingGO = Prefab("Crusher");
		spawner.crushingGO.tag = "I_Crush";
		string counts = "";
		foreach(int frames in new[] { 1, 60, 50, 1000 })
		{
			Frame(frames);
			// Pause is set only after each batch has run, so it covers just the final 1000 frames;
			// the counts 1, 1, 2 and 0 are joined into the string "1120".
			spawner.pause = frames == 50;
			counts += GameObject.FindGameObjectsWithTag("I_Crush").Length;
		}
		Assert.Equal("1120", counts);
	}

	[Fact]
	public void J30_DebrisSpinsFadesAndGoes()
	{
		DestroyRandomTime debris = Add<Renderer>("Debris").gameObject.AddComponent<DestroyRandomTime>();
		debris.gameObject.AddComponent<Rigidbody>();
		// Equal minimum and maximum pin both the lifetime and the force, so the spin and the fade
		// timing are the same on every run.
		debris.minDestroyTime = debris.maxDestroyTime = 1;
		debris.addRandomForce = true;
		debris.forceMin = debris.forceMax = 10;
		Frame();
		Assert.Equal(new Vector3(0.2f, 0.2f, 0.2f), debris.rigidbody.angularVelocity);
		Frame(55);
		Assert.InRange(debris.renderer.material.color.a, 0.01f, 0.99f);
		Frame(30);
		Assert.True(debris == null);
	}

	[Fact]
	public void J31_GearTurnsWhileActivated()
	{
		Rotator gear = Add<Rotator>("Gear");
		gear.rot = new Vector3(0, 90, 0);
		Frame(50);
		gear.isActivated = false;
		Frame(10);
		// After deactivation the gear may not turn past 90 degrees; the last argument compares to
		// one decimal place.
		Assert.Equal(90, gear.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void J32_RopeFollowsItsEnds()
	{
		DrawRope rope = Add<DrawRope>("Rope");
		rope.ropeColor = Color.red;
		rope.positions = new[] { Make("Crane").transform, Make("Hook").transform };
		rope.positions[1].position = Vector3.down;
		Frame();
		rope.positions[0].position = Vector3.up;
		Frame();
		LineRenderer line = rope.GetComponent<LineRenderer>();
		// Crane is moved to up and Hook stays at down, yet line point 0 is down and point 1 is up,
		// so the line is expected in reverse order of the positions array.
		Assert.True(line.GetPosition(1) == Vector3.up && line.GetPosition(0) == Vector3.down && line.material.color == Color.red);
	}

	[Fact]
	public void J33_MirrorCameraTurnsAsThePlayer()
	{
		Transform player = Make("Player", "Player").transform, mirror = Add<RenderCamToTexture>("Mirror Camera").transform;
		player.Rotate(10, 30, 0);
		Frame();
		Assert.Equal(player.eulerAngles, mirror.eulerAngles);
	}

	[Fact]
	public void J34_UnseenObjectsStopAndComeBack()
	{
		Rotator prop = Add<StopWhenUnseen>("Prop").gameObject.AddComponent<Rotator>();
		ParticleSystem smoke = Add<ParticleSystem>("Smoke");
		// The prop keeps the default object type, while the smoke is marked PARTICLE, so the two
		// go down different stop paths.
		smoke.gameObject.AddComponent<StopWhenUnseen>().otype = ObjectType.PARTICLE;
		prop.SendMessage("OnBecameInvisible");
		smoke.SendMessage("OnBecameInvisible");
		// A hidden prop has its Rotator disabled, but hidden smoke stays active and is only
		// paused.
		Assert.True(!prop.enabled && smoke.gameObject.activeSelf && smoke.isPaused);
		prop.SendMessage("OnBecameVisible");
		smoke.SendMessage("OnBecameVisible");
		Assert.True(prop.enabled && smoke.isPlaying && !smoke.isPaused);
	}

	static Transform Point(float x, float z)
	{
		Transform point = Make("Point").transform;
		point.position = new Vector3(x, 0, z);
		return point;
	}

	[Fact]
	public void J35_FlyThroughFliesEachPathInTurn()
	{
		FlyThroughCamera fly = Add<FlyThroughCamera>("Fly Camera");
		fly.movementSpeed = 50;
		Transform focus = Point(0, 50);
		fly.paths.Add(new FlyThroughTargets { pathPoints = new[] { Point(0, 0), Point(0, 100) }, focusPoint = focus });
		fly.paths.Add(new FlyThroughTargets { pathPoints = new[] { Point(100, 0), Point(100, 100) }, focusPoint = focus });
		// At speed 50 along 100-unit paths, frame 45 must still be on the first path at x = 0 with
		// the fade fully clear.
		Frame(45);
		GUITexture fade = GameObject.Find("TRANSITON").GetComponent<GUITexture>();
		Assert.True(fly.transform.position.x == 0 && fade.color.a == 0);
		Assert.InRange(Vector3.Angle(focus.position - fly.transform.position, fly.transform.forward), 0, 1);
		// By frame 100 the camera is on the second path at x = 100 with the fade partly opaque; by
		// frame 200 it has wrapped back to x = 0.
		Frame(55);
		Assert.True(fly.transform.position.x == 100 && fade.color.a > 0);
		Frame(100);
		Assert.Equal(0, fly.transform.position.x);
	}

	[Fact]
	public void FlyThroughReportsBrokenPaths()
	{
		var log = Log();
		// Four broken setups are tried in turn: no path, a path with no points, a null point, and
		// one point with no focus.
		foreach(Transform[] points in new[] { null, new Transform[0], new Transform[] { null }, new[] { Point(0, 0) } })
		{
			FlyThroughCamera fly = Add<FlyThroughCamera>("Fly Camera");
			if(points != null)
				fly.paths.Add(new FlyThroughTargets { pathPoints = points });
			Frame();
		}
		// (?s) lets the dot cross lines, and the lookahead rejects any log containing Exception;
		// the four messages must appear in setup order.
		Assert.Matches("(?s)(?!.*Exception)no paths.*any transforms.*null transform.*focus", log.ToString());
	}
}
