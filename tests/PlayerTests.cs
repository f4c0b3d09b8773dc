using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	static Player Player ()
	{
		Load (1);
		Engine.Frame (10);
		return Find<Player> ("Player");
	}

	[Fact]
	public void J10_MotorWalksJumpsAndMouseLooks ()
	{
		Player player = Player ();
		Transform body = player.transform, cam = Camera.main.transform;
		Engine.Axis ("MouseX", 9);
		Engine.Axis ("MouseY", 100);
		Engine.Frame ();
		Assert.Equal (45, body.eulerAngles.y, 3);
		Assert.Equal (300, cam.localEulerAngles.x, 3);
		Engine.Axis ("MouseX", 0);
		Engine.Axis ("Vertical", 1);
		body.rotation = Quaternion.Euler (30, 45, 0);
		Engine.Press (KeyCode.Space);
		Engine.Frame ();
		Assert.Equal (0, body.eulerAngles.x, 3);
		Assert.True (body.position.x > 0 && body.position.z > 0);
		Assert.Equal (body.position.x, body.position.z, 3);
		Assert.True (body.rigidbody.velocity.y > 0);
		Assert.Equal (0, player.GetComponent<FirstPersonMotor> ().CalculateSurfaceSlope ());
	}

	[Fact]
	public void MotorAndMouseHonourTheirSwitchesAndTheGround ()
	{
		Player player = Player ();
		FirstPersonMotor motor = player.GetComponent<FirstPersonMotor> ();
		GameObject.Find ("Floor").transform.rotation = Quaternion.Euler (30, 0, 0);
		Assert.Equal (30, motor.CalculateSurfaceSlope (), 3);
		player.transform.position = new Vector3 (0, 5, 0);
		Engine.Press (KeyCode.Space);
		Engine.Frame ();
		Assert.Equal (0, player.rigidbody.velocity.y);
		motor.disableMovement = motor.disablePostureCorrecting = true;
		player.GetComponent<MouseRotation> ().lockMouse = true;
		player.transform.rotation = Quaternion.Euler (30, 0, 0);
		Engine.Axis ("Vertical", 1);
		Engine.Axis ("MouseX", 9);
		Engine.Frame ();
		Assert.Equal (new Vector3 (0, 5, 0), player.transform.position);
		Assert.Equal (new Vector3 (30, 0, 0), player.transform.eulerAngles);
	}

	[Fact]
	public void J11_InteractionChangesPhaseAndGrabs ()
	{
		Player player = Player ();
		Assert.Equal ("Solid Viscosium", player.Interaction (true));
		Transform crosshair = Find<UIPanel> ("UI").transform.Find ("Crosshair");
		Assert.NotEqual (Quaternion.identity, crosshair.rotation);
		Engine.Press (KeyCode.E);
		Engine.Frame (10);
		InteractiveCloth liquid = Find<InteractiveCloth> ("v_liquid");
		Assert.Null (GameObject.FindGameObjectWithTag ("v_solid"));
		Engine.Hold (KeyCode.Mouse1, true);
		Engine.Frame ();
		Assert.Equal (new Vector3 (0, 6, -15), liquid.externalAcceleration);
		Engine.Hold (KeyCode.Mouse1, false);
		Engine.Frame ();
		Assert.Equal (Vector3.zero, liquid.externalAcceleration);
		Engine.Press (KeyCode.Mouse0);
		Engine.Frame ();
		Assert.NotNull (GameObject.FindGameObjectWithTag ("v_solid"));
	}

	[Fact]
	public void InteractionHonoursLocksBooksAndTheCrosshair ()
	{
		Player player = Player ();
		Find<SolidViscosium> ("v_solid").phaseLock = true;
		Engine.Press (KeyCode.E);
		Engine.Frame ();
		Assert.Null (GameObject.FindGameObjectWithTag ("v_liquid"));
		Spawn (1, new Vector3 (0, 0.8f, 2)).GetComponent<LiquidViscosium> ().phaseLock = true;
		Engine.Press (KeyCode.E);
		Engine.Frame ();
		Assert.NotNull (GameObject.FindGameObjectWithTag ("v_liquid"));
		GameObject books = Scenes.Make ("Books", "Book_EE");
		books.AddComponent<Collider> ();
		books.AddComponent<BookEasterEgg> ();
		books.transform.position = new Vector3 (0, 0.8f, 1.5f);
		Rigidbody book = Scenes.Add<Rigidbody> ("Book", "Untagged", books.transform);
		book.transform.localPosition = Vector3.up;
		Engine.Press (KeyCode.Mouse0);
		Engine.Frame ();
		Assert.True (book.velocity.y > 0);
		player.transform.Rotate (0, 180, 0);
		player.showCrosshair = false;
		Engine.Frame ();
		Assert.Equal ("Nothing", player.Interaction (true));
		Assert.Equal (0, Find<UIPanel> ("UI").transform.Find ("Crosshair").GetComponent<UITexture> ().alpha);
	}

	[Fact]
	public void J12_FireHurtsAndDeathReloads ()
	{
		Player player = Player ();
		GameObject fire = Scenes.Make ("Fire", "Fire");
		player.SendMessage ("OnParticleCollision", fire);
		Assert.Equal (100, player.health);
		player.SendMessage ("OnParticleCollision", fire);
		UITexture overlay = GameObject.Find ("Damage_Overlay").GetComponent<UITexture> ();
		Assert.Equal (50, player.health);
		Assert.True (player.rigidbody.velocity.z < 0);
		Assert.True (overlay.animation.isPlaying);
		player.SendMessage ("OnParticleCollision", fire);
		player.SendMessage ("OnParticleCollision", fire);
		Engine.Frame (10);
		FirstPersonMotor motor = player.GetComponent<FirstPersonMotor> ();
		Assert.True (player.isDead && motor.disableMovement && motor.disablePostureCorrecting);
		Assert.True (overlay.alpha > 0.5f);
		Assert.Equal (RigidbodyConstraints.None, player.rigidbody.constraints);
		Assert.True (player.rigidbody.angularVelocity.z > 0);
		Engine.Frame (115);
		Assert.True (player == null && Application.loadedLevel == 1);
	}

	[Fact]
	public void PlayerDiesCrushedOrFallen ()
	{
		Player player = Player ();
		player.SendMessage ("OnCollisionEnter", new Collision (Scenes.Make ("Piston", "I_Crush")));
		Assert.True (player.isDead);
		player = Player ();
		player.SendMessage ("OnTriggerEnter", Scenes.Add<Collider> ("Piston", "I_Crush"));
		Assert.True (player.isDead);
		player = Player ();
		player.transform.position = new Vector3 (0, -21, 0);
		Engine.Frame (2);
		Assert.True (player.isDead);
	}

	[Fact]
	public void J13_TutorialsShowEachTipInTurn ()
	{
		Player ();
		Tutorials tips = Find<Tutorials> ("Tooltips");
		string[] shown = new string[5];
		System.Action[] actions = {
			() => Engine.Axis ("Vertical", 1), () => Engine.Press (KeyCode.Space), () => Engine.Press (KeyCode.E),
			() => Engine.Press (KeyCode.Mouse1), () => Engine.Frame (300) };
		for (int i = 0; i < 5; i++)
		{
			Engine.Frame (160);
			shown[i] = tips.txt.text;
			Assert.True (tips.txt.alpha > 0 && tips.tooltipBacking.transform.localScale.x > 0);
			actions[i] ();
			Engine.Frame ();
			Engine.Axis ("Vertical", 0);
		}
		Engine.Frame (100);
		Assert.Equal (0, tips.tooltipBacking.transform.localScale.x);
		Assert.Equal (0, tips.txt.alpha);
		Assert.Equal (new[] { "Move around using W A S D.", "Jump using the SPACE bar.", "Use the Left Mouse Button to change the Viscosium's phase.",
			"Hold the Right Mouse Button to drag the Liquid Viscosium around.", "Your crosshair will spin when you're in range of interactive objects." }, shown);
	}
}
