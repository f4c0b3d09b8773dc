public class PlayerTests : GameTest
{
	/// <summary>
	/// Loads level 1 and waits ten frames before looking up the player.
	/// </summary>
	static Player Player()
	{
		Load(1);
		Frame(10);
		return Find<Player>("Player");
	}

	[Fact]
	public void J10_MotorWalksJumpsAndMouseLooks()
	{
		Transform body = Player().transform;
		// MouseX 9 must turn the body to 45° in this one frame. A pitch of 300 is the 0–360 form
		// of −60.
		Axis("MouseX", 9);
		Axis("MouseY", 100);
		Frame();
		Assert.Equal(45, body.eulerAngles.y, 3);
		Assert.Equal(300, Camera.main.transform.localEulerAngles.x, 3);
		Axis("MouseX", 0);
		Axis("Vertical", 1);
		// A 30° tilt must be corrected to 0 in one frame. Walking forward at a 45° yaw moves x and
		// z by the same amount.
		body.rotation = Quaternion.Euler(30, 45, 0);
		Press(KeyCode.Space);
		Frame();
		Assert.Equal(0, body.eulerAngles.x, 3);
		Assert.True(body.position.z > 0 && body.rigidbody.velocity.y > 0);
		Assert.Equal(body.position.x, body.position.z, 3);
	}

	[Fact]
	public void MotorAndMouseHonourTheirSwitchesAndTheGround()
	{
		Player player = Player();
		FirstPersonMotor motor = player.GetComponent<FirstPersonMotor>();
		// The floor tilted 30° must read back as a 30° slope.
		GameObject.Find("Floor").transform.rotation = Quaternion.Euler(30, 0, 0);
		Assert.Equal(30, motor.CalculateSurfaceSlope(), 3);
		// At height 5 the player is off the ground, so Space must give no upward speed.
		player.transform.position = new Vector3(0, 5, 0);
		Press(KeyCode.Space);
		Frame();
		Assert.Equal(0, player.rigidbody.velocity.y);
		// With all three switches set, neither input nor tilt may move or turn the player.
		motor.disableMovement = motor.disablePostureCorrecting = player.GetComponent<MouseRotation>().lockMouse = true;
		player.transform.rotation = Quaternion.Euler(30, 0, 0);
		Axis("Vertical", 1);
		Axis("MouseX", 9);
		Frame();
		Assert.Equal(new Vector3(0, 5, 0), player.transform.position);
		Assert.Equal(new Vector3(30, 0, 0), player.transform.eulerAngles);
	}

	[Fact]
	public void J11_InteractionChangesPhaseAndGrabs()
	{
		// The crosshair spins while something is targeted.
		Assert.Equal("Solid Viscosium", Player().Interaction(true));
		Assert.NotEqual(Quaternion.identity, GameObject.Find("Crosshair").transform.rotation);
		Press(KeyCode.E);
		Frame(10);
		InteractiveCloth liquid = Find<InteractiveCloth>("v_liquid");
		Assert.Null(GameObject.FindGameObjectWithTag("v_solid"));
		Hold(KeyCode.Mouse1, true);
		Frame();
		Assert.Equal(new Vector3(0, 6, -15), liquid.externalAcceleration);
		Hold(KeyCode.Mouse1, false);
		Frame();
		Assert.Equal(Vector3.zero, liquid.externalAcceleration);
		Press(KeyCode.Mouse0);
		Frame();
		Assert.NotNull(GameObject.FindGameObjectWithTag("v_solid"));
	}

	[Fact]
	public void InteractionHonoursLocksBooksAndTheCrosshair()
	{
		Player player = Player();
		UITexture crosshair = GameObject.Find("Crosshair").GetComponent<UITexture>();
		// A phase-locked solid ignores E, so no liquid appears.
		Find<SolidViscosium>("v_solid").phaseLock = true;
		Press(KeyCode.E);
		Frame();
		Assert.Null(GameObject.FindGameObjectWithTag("v_liquid"));
		// A locked liquid must also ignore E; it has to still be a liquid afterwards.
		Spawn(1, new Vector3(0, 0.8f, 2)).GetComponent<LiquidViscosium>().phaseLock = true;
		Press(KeyCode.E);
		Frame();
		Assert.NotNull(GameObject.FindGameObjectWithTag("v_liquid"));
		GameObject books = Add<BookEasterEgg>("Books", "Book_EE").gameObject;
		books.AddComponent<Collider>();
		books.transform.position = new Vector3(0, 0.8f, 1.5f);
		Rigidbody book = Add<Rigidbody>("Book", "Untagged", books.transform);
		book.transform.localPosition = Vector3.up;
		Press(KeyCode.Mouse0);
		Frame();
		Assert.True(book.velocity.y > 0);
		// Facing away, nothing is targeted. Hiding the crosshair must take its alpha to 0.
		player.transform.Rotate(0, 180, 0);
		player.showCrosshair = false;
		Frame();
		Assert.Equal("Nothing", player.Interaction(true));
		Assert.Equal(0, crosshair.alpha);
	}

	[Fact]
	public void J12_FireHurtsAndDeathReloads()
	{
		Player player = Player();
		UITexture overlay = GameObject.Find("Damage_Overlay").GetComponent<UITexture>();
		GameObject fire = Make("Fire", "Fire");
		// The first hit leaves health at 100. The second costs 50, knocks the player back along −z
		// and plays the overlay. Two more hits must kill.
		player.SendMessage("OnParticleCollision", fire);
		Assert.Equal(100, player.health);
		player.SendMessage("OnParticleCollision", fire);
		Assert.True(player.health == 50 && player.rigidbody.velocity.z < 0 && overlay.animation.isPlaying);
		player.SendMessage("OnParticleCollision", fire);
		player.SendMessage("OnParticleCollision", fire);
		Frame(10);
		FirstPersonMotor motor = player.GetComponent<FirstPersonMotor>();
		Assert.True(player.isDead && motor.disableMovement && motor.disablePostureCorrecting && overlay.alpha > 0.5f);
		Assert.True(player.rigidbody.constraints == RigidbodyConstraints.None && player.rigidbody.angularVelocity.z > 0);
		// Death reloads level 1, which destroys this player.
		Frame(115);
		Assert.True(player == null && Application.loadedLevel == 1);
	}

	[Fact]
	public void J13_TutorialsShowEachTipInTurn()
	{
		Player();
		Tutorials tips = Find<Tutorials>("Tooltips");
		string shown = "";
		// Each action dismisses the current tip. The last tip is left to time out over 300 frames.
		System.Action[] actions = { () => Axis("Vertical", 1), () => Press(KeyCode.Space), () => Press(KeyCode.E),
			() => Press(KeyCode.Mouse1), () => Frame(300) };
		foreach(System.Action action in actions)
		{
			Frame(160);
			shown += tips.txt.text;
			Assert.True(tips.txt.alpha > 0 && tips.tooltipBacking.transform.localScale.x > 0);
			action();
			Frame();
			// Forward input is reset after each pass so walking does not carry into the next tip.
			Axis("Vertical", 0);
		}
		Frame(100);
		Assert.True(tips.tooltipBacking.transform.localScale.x == 0 && tips.txt.alpha == 0);
		Assert.Matches("^Move.*W A S D.Jump.*SPACE.*Left Mouse.*Right Mouse.*crosshair will spin", shown);
	}
}
