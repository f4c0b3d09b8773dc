using UnityEngine;
using Xunit;

public class ViscosiumTests : GameTest
{
	static SolidViscosium Solid ()
	{
		Load (1);
		Engine.Frame (10);
		return Find<SolidViscosium> ("v_solid");
	}

	[Fact]
	public void J14_SolidOnEnergySurfaces ()
	{
		SolidViscosium solid = Solid ();
		EnergySurface es = Surface (State.LOW);
		solid.SendMessage ("OnTriggerStay", es.collider);
		Assert.True (solid.phaseLock);
		solid.SendMessage ("OnTriggerExit", es.collider);
		Assert.False (solid.phaseLock);
		es.state = State.HIGH;
		solid.SendMessage ("OnTriggerStay", es.collider);
		Engine.Frame ();
		Assert.True (solid == null);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("v_liquid"));
	}

	[Fact]
	public void SolidCrushesOrFallsAndCranesDropANewOne ()
	{
		SolidViscosium solid = Solid ();
		Animator tube = Crane ().transform.root.GetComponent<Animator> ();
		GameObject ram = Scenes.Add<Rigidbody> ("Ram", "CRUSH").gameObject;
		ram.rigidbody.velocity = new Vector3 (0, -4, 0);
		solid.SendMessage ("OnCollisionEnter", new Collision (ram));
		Engine.Frame ();
		Assert.False (solid == null || tube.GetBool ("Open_Tube"));
		ram.rigidbody.velocity = new Vector3 (0, -6, 0);
		solid.SendMessage ("OnCollisionEnter", new Collision (ram));
		Engine.Frame ();
		Assert.True (solid == null && tube.GetBool ("Open_Tube"));
		Assert.NotNull (GameObject.Find ("Crushed Viscosium"));
		Assert.Same (solid.smashSound, AudioSource.lastPlayedAtPoint);
		solid = Spawn (0, new Vector3 (0, 0, -5)).GetComponent<SolidViscosium> ();
		solid.SendMessage ("OnTriggerEnter", Scenes.Add<Collider> ("Piston", "I_Crush"));
		Engine.Frame ();
		Assert.True (solid == null);
		solid = Spawn (0, new Vector3 (0, -21, 0)).GetComponent<SolidViscosium> ();
		Engine.Frame (2);
		Assert.True (solid == null);
	}

	[Fact]
	public void SolidHeatsAndTakesTheGroundsColour ()
	{
		SolidViscosium solid = Solid ();
		GameObject.Find ("Floor").renderer.material.color = new Color (0.3f, 0.3f, 0.3f);
		solid.hotColor = Color.red;
		solid.SendMessage ("OnParticleCollision", Scenes.Make ("Fire", "Fire"));
		Assert.True (solid.renderer.material.color.g < 1);
		solid.rigidbody.velocity = new Vector3 (3, 0, 0);
		Engine.Frame (10);
		Assert.Equal (new Color (0.3f, 0.3f, 0.3f) + Color.grey / 3, solid.dustParticles[0].particleSystem.startColor);
		Assert.True (solid.audio.volume > 0 && solid.dustParticles[1].particleSystem.enableEmission);
		solid.transform.position = new Vector3 (0, 5, 4);
		solid.rigidbody.velocity = new Vector3 (0, -3, 0);
		Engine.Frame ();
		solid.transform.position = new Vector3 (0, 0, 4);
		Engine.Frame ();
		Assert.Contains ((ParticleSystem[])Object.FindObjectsOfType (typeof (ParticleSystem)), p => p.name == "Dust" && p.transform.parent == null);
	}

	[Fact]
	public void J15_LiquidPicksItsMeshFollowsGurglesAndSolidifies ()
	{
		Solid ();
		QualitySettings.SetQualityLevel (5);
		GameObject g = Spawn (1, new Vector3 (3, 0, 0));
		LiquidViscosium liquid = g.GetComponent<LiquidViscosium> ();
		Assert.Same (liquid.clothLOD[0], g.GetComponent<InteractiveCloth> ().mesh);
		Engine.Frame ();
		liquid.collisionMatrix[0].transform.localPosition = Vector3.down;
		for (int i = 0; i < 20; i++)
		{
			g.transform.position = g.transform.position + Vector3.up * 0.1f;
			Engine.Frame ();
		}
		Assert.Equal (g.transform.position, liquid.collisionMatrix[0].transform.position);
		Assert.Same (liquid.goopSounds[0], liquid.audio.lastPlayed);
		Assert.NotNull (GameObject.Find ("CM_MOUNT_REALTIME"));
		liquid.ChangePhase ();
		Engine.Frame ();
		Assert.True (g == null && GameObject.Find ("CM_MOUNT_REALTIME") == null);
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("v_solid").Length);
		QualitySettings.SetQualityLevel (4);
		Assert.Same (liquid.clothLOD[1], Spawn (1, Vector3.zero).GetComponent<InteractiveCloth> ().mesh);
	}

	[Fact]
	public void LiquidPopsInFireOrFallsAndCranesDropANewOne ()
	{
		Solid ();
		Animator tube = Crane ().transform.root.GetComponent<Animator> ();
		GameObject g = Spawn (1, new Vector3 (3, 0, 0));
		InteractiveCloth cloth = g.GetComponent<InteractiveCloth> ();
		Engine.Frame (2);
		g.transform.Find ("Particles").SendMessage ("OnParticleCollision", Scenes.Make ("Fire", "Fire"));
		Engine.Frame (50);
		Assert.InRange (cloth.pressure, 1, 2.9f);
		Engine.Frame (30);
		Assert.Equal (2, cloth.tearFactor);
		Assert.True (tube.GetBool ("Open_Tube"));
		Assert.False (g.GetComponent<RealtimeCubemap> ().updateRealtime);
		Assert.True (g.GetComponent<LiquidViscosium> ().collisionMatrix[0] == null);
		Engine.Frame (130);
		Assert.True (g == null);
		g = Spawn (1, new Vector3 (0, -21, 0));
		Engine.Frame ();
		Assert.True (g == null);
	}

	[Fact]
	public void J16_LiquidOnEnergySurfaces ()
	{
		Solid ();
		GameObject g = Spawn (1, new Vector3 (3, 0, 0));
		Engine.Frame (10);
		LiquidViscosium liquid = g.GetComponent<LiquidViscosium> ();
		Transform outer = g.transform.Find ("Outer");
		EnergySurface es = Surface (State.HIGH);
		outer.SendMessage ("OnTriggerEnter", es.collider);
		Assert.True (liquid.phaseLock);
		outer.SendMessage ("OnTriggerExit", es.collider);
		Assert.False (liquid.phaseLock);
		es.state = State.LOW;
		outer.SendMessage ("OnTriggerStay", es.collider);
		Engine.Frame ();
		Assert.True (g == null);
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("v_solid").Length);
	}

	[Fact]
	public void J17_PhaseLockingVolumeLocksAndPushes ()
	{
		SolidViscosium solid = Solid ();
		GameObject g = Spawn (1, new Vector3 (3, 0, 0));
		Engine.Frame (10);
		Collider outer = g.transform.Find ("Outer").collider;
		PhaseLockingVolume volume = Scenes.Add<PhaseLockingVolume> ("Volume");
		volume.addForce = Vector3.up;
		foreach (string message in new[] { "OnTriggerEnter", "OnTriggerStay" })
		{
			volume.SendMessage (message, outer);
			volume.SendMessage (message, solid.collider);
		}
		Assert.True (g.GetComponent<LiquidViscosium> ().phaseLock && solid.phaseLock);
		Assert.Equal (Vector3.up, g.GetComponent<InteractiveCloth> ().externalAcceleration);
		volume.SendMessage ("OnTriggerExit", outer);
		volume.SendMessage ("OnTriggerExit", solid.collider);
		Assert.False (g.GetComponent<LiquidViscosium> ().phaseLock || solid.phaseLock);
		Assert.Equal (Vector3.zero, g.GetComponent<InteractiveCloth> ().externalAcceleration);
	}

	[Fact]
	public void J18_RealtimeCubemapRendersThenRefreshesByQuality ()
	{
		Solid ();
		GameObject g = Spawn (1, new Vector3 (3, 0, 0));
		Engine.Frame ();
		RenderTexture rt = (RenderTexture)g.renderer.sharedMaterial.GetTexture ("_Cube");
		Assert.True (rt.isCubemap);
		Assert.Equal (new[] { 63, 1, 2, 4, 8, 16, 32 }, rt.facesRendered);
		Engine.Frame (505);
		Assert.Equal (13, rt.facesRendered.Count);
		g.GetComponent<RealtimeCubemap> ().updateRealtime = false;
		Engine.Frame (505);
		Assert.Equal (13, rt.facesRendered.Count);
	}
}
