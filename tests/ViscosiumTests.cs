/// <summary>
/// Tests for the viscosium phases: solid and liquid blobs reacting to fire, ground, energy
/// surfaces, crushers, phase-locking volumes and falling out of the level. Solid loads level 1,
/// runs ten frames and returns the level's v_solid, and most tests then Spawn extra blobs by index,
/// 0 for a solid and 1 for a liquid. After a phase change the tests count v_solid tags, where 2
/// means the level's original plus the new one.
/// </summary>
public class ViscosiumTests : GameTest
{
	static SolidViscosium Solid()
	{
		Load(1);
		Frame(10);
		return Find<SolidViscosium>("v_solid");
	}

	[Fact]
	public void J14_SolidChangesOnSurfacesHeatsAndTakesTheGroundsColour()
	{
		SolidViscosium solid = Solid();
		GameObject.Find("Floor").renderer.material.color = Color.grey;
		solid.hotColor = Color.red;
		solid.SendMessage("OnParticleCollision", Make("Fire", "Fire"));
		// Fire lowers the green channel, so a green value below 1 shows the heat tint has started.
		Assert.True(solid.renderer.material.color.g < 1);
		solid.rigidbody.velocity = new Vector3(-3, 0, 0);
		Frame(10);
		// Color.grey is (0.5, 0.5, 0.5, 1) and Unity colour addition does not clamp, so the
		// expected dust colour is about (0.67, 0.67, 0.67, 1.33).
		Assert.Equal(Color.grey + Color.grey / 3, solid.dustParticles[0].particleSystem.startColor);
		Assert.True(solid.audio.volume > 0 && solid.dustParticles[1].particleSystem.enableEmission);
		int dust = Object.FindObjectsOfType(typeof(ParticleSystem)).Length;
		// Lifting the solid to y = 5 and dropping it to y = 0 with downward velocity should spawn
		// exactly one more particle system.
		solid.transform.position = new Vector3(0, 5, 4);
		solid.rigidbody.velocity = new Vector3(0, -3, 0);
		Frame();
		solid.transform.position = new Vector3(0, 0, 4);
		Frame();
		Assert.Equal(dust + 1, Object.FindObjectsOfType(typeof(ParticleSystem)).Length);
		EnergySurface es = Surface(State.LOW);
		solid.SendMessage("OnTriggerStay", es.collider);
		Assert.True(solid.phaseLock);
		solid.SendMessage("OnTriggerExit", es.collider);
		Assert.False(solid.phaseLock);
		// A LOW surface only phase-locks the solid, while a HIGH surface turns it into a liquid.
		es.state = State.HIGH;
		solid.SendMessage("OnTriggerStay", es.collider);
		Frame();
		Assert.True(solid == null && GameObject.FindGameObjectWithTag("v_liquid") != null);
	}

	[Fact]
	public void SolidCrushesOrFallsAndCranesDropANewOne()
	{
		SolidViscosium solid = Solid();
		Animator tube = Crane().transform.root.GetComponent<Animator>();
		GameObject ram = Add<Rigidbody>("Ram", "CRUSH").gameObject;
		// The threshold lies between the two speeds, so the solid survives -4 and is crushed at
		// -6, which also opens the crane tube.
		foreach(float speed in new[] { -4f, -6f })
		{
			ram.rigidbody.velocity = new Vector3(0, speed, 0);
			solid.SendMessage("OnCollisionEnter", new Collision(ram));
			Frame();
			Assert.Equal(speed < -5, solid == null && tube.GetBool("Open_Tube"));
		}
		Assert.True(GameObject.Find("Crushed Viscosium") && AudioSource.lastPlayedAtPoint == solid.smashSound);
		solid = Spawn(0, new Vector3(0, 0, -5)).GetComponent<SolidViscosium>();
		solid.SendMessage("OnTriggerEnter", Add<Collider>("Piston", "I_Crush"));
		// A blob spawned at y = -21 is removed along with the solid hit by the I_Crush piston.
		GameObject fallen = Spawn(0, new Vector3(0, -21, 0));
		Frame(2);
		Assert.True(solid == null && fallen == null);
	}

	[Fact]
	public void J15_LiquidPicksItsMeshFollowsGurglesSolidifiesPopsAndFalls()
	{
		Solid();
		// At quality level 5 the cloth must use the first mesh in clothLOD.
		QualitySettings.SetQualityLevel(5);
		GameObject g = Spawn(1, new Vector3(3, 0, 0));
		LiquidViscosium liquid = g.GetComponent<LiquidViscosium>();
		Assert.Same(liquid.clothLOD[0], g.GetComponent<InteractiveCloth>().mesh);
		Frame();
		liquid.collisionMatrix[0].transform.localPosition = Vector3.down;
		// Twenty 0.1 lifts move the blob 2 units, and the collision matrix, offset by one unit
		// below, must end up at the blob's own position.
		for(int i = 0; i < 20; i++)
		{
			g.transform.position = g.transform.position + Vector3.up * 0.1f;
			Frame();
		}
		Assert.Equal(g.transform.position, liquid.collisionMatrix[0].transform.position);
		Assert.Same(liquid.goopSounds[0], liquid.audio.lastPlayed);
		liquid.ChangePhase();
		Frame();
		Assert.True(g == null && GameObject.Find("CM_MOUNT_REALTIME") == null);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("v_solid").Length);
		g = Spawn(1, new Vector3(3, 0, 0));
		InteractiveCloth cloth = g.GetComponent<InteractiveCloth>();
		Frame(2);
		g.transform.Find("Particles").SendMessage("OnParticleCollision", Make("Fire", "Fire"));
		Frame(50);
		// Fifty frames after the fire hit, the pressure is expected between 1 and 2.9; thirty
		// frames later the cloth tears and stops refreshing its reflections.
		Assert.InRange(cloth.pressure, 1, 2.9f);
		Frame(30);
		Assert.True(cloth.tearFactor == 2 && !g.GetComponent<RealtimeCubemap>().updateRealtime && g.GetComponent<LiquidViscosium>().collisionMatrix[0] == null);
		Frame(130);
		GameObject fallen = Spawn(1, new Vector3(0, -21, 0));
		Frame();
		Assert.True(g == null && fallen == null);
	}

	[Fact]
	public void J16_LiquidOnEnergySurfaces()
	{
		Solid();
		GameObject g = Spawn(1, new Vector3(3, 0, 0));
		Frame(10);
		Transform outer = g.transform.Find("Outer");
		EnergySurface es = Surface(State.HIGH);
		outer.SendMessage("OnTriggerEnter", es.collider);
		Assert.True(g.GetComponent<LiquidViscosium>().phaseLock);
		outer.SendMessage("OnTriggerExit", es.collider);
		Assert.False(g.GetComponent<LiquidViscosium>().phaseLock);
		// A HIGH surface locks the liquid, while a LOW one turns it back into a solid.
		es.state = State.LOW;
		outer.SendMessage("OnTriggerStay", es.collider);
		Frame();
		Assert.True(g == null && GameObject.FindGameObjectsWithTag("v_solid").Length == 2);
	}

	[Fact]
	public void J17_PhaseLockingVolumeLocksAndPushes()
	{
		SolidViscosium solid = Solid();
		GameObject g = Spawn(1, new Vector3(3, 0, 0));
		Frame(10);
		LiquidViscosium liquid = g.GetComponent<LiquidViscosium>();
		Collider outer = g.transform.Find("Outer").collider;
		PhaseLockingVolume volume = Add<PhaseLockingVolume>("Volume");
		volume.addForce = Vector3.up;
		// Each collider gets both Enter and Stay, so the lock and the push are checked under both
		// messages.
		foreach(string message in new[] { "OnTriggerEnter", "OnTriggerStay" })
		{
			volume.SendMessage(message, outer);
			volume.SendMessage(message, solid.collider);
		}
		Assert.True(liquid.phaseLock && solid.phaseLock && g.GetComponent<InteractiveCloth>().externalAcceleration == Vector3.up);
		volume.SendMessage("OnTriggerExit", outer);
		volume.SendMessage("OnTriggerExit", solid.collider);
		// On exit both locks are cleared and the cloth acceleration returns to zero.
		Assert.False(liquid.phaseLock || solid.phaseLock || g.GetComponent<InteractiveCloth>().externalAcceleration != Vector3.zero);
	}

	[Fact]
	public void J18_RealtimeCubemapRendersThenRefreshesByQuality()
	{
		Solid();
		GameObject g = Spawn(1, new Vector3(3, 0, 0));
		Frame();
		RenderTexture cube = (RenderTexture)g.renderer.sharedMaterial.GetTexture("_Cube");
		Assert.True(cube.isCubemap);
		// 63 is the sum of the six single-face bits 1 to 32 that follow, so all six faces are
		// rendered at once before the one-by-one refresh begins.
		Assert.Equal(new[] { 63, 1, 2, 4, 8, 16, 32 }, cube.facesRendered);
		Frame(505);
		Assert.Equal(13, cube.facesRendered.Count);
		g.GetComponent<RealtimeCubemap>().updateRealtime = false;
		// With realtime updates off, a further 505 frames must add no faces to the 13 already
		// recorded.
		Frame(505);
		Assert.Equal(13, cube.facesRendered.Count);
	}
}
