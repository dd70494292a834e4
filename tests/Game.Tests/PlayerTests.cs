/*
 * Drives the built level through the static Input and Engine frame stepping. PlayerTests checks
 * movement modes, running, jumping and menu freezing. CombatTests covers firing and weapon
 * switching, the shield, death and retry, the HUD, pausing, and the camera's follow and fade. Each
 * test enters Act 1 through Level.Enter and reads positions, energy, charges and drawn controls
 * after a set number of frames.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Drops height so angles are compared on the ground plane only.
	/// </summary>
	static Vector3 Flat(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	[Fact]
	public void AxesMoveThePlayerRelativeToTheCameraAndJumpLands()
	{
		CAventura game = Level.Enter();
		Transform player = Level.Player.transform;
		Assert.Equal(new Vector3(0, 0, 100), player.position);
		Vector3 start = player.position;
		// Forward input is expected to move the player along the camera's flattened forward
		// direction.
		Vector3 ahead = Flat(UnityEngine.Camera.main.transform.forward).normalized;

		Input.SetAxis("Vertical", 1);
		Engine.Step(50);
		Vector3 moved = player.position - start;
		// Fifty frames of walking cover about 55 units. With CanRun set and no delay, the same 50
		// frames cover 105.
		Assert.Equal(55f, moved.magnitude, 0);
		Assert.True(Vector3.Angle(moved, ahead) < 10);
		Assert.True(Vector3.Angle(player.forward, moved) < 10);
		Assert.True(Level.Player.StepsAudio.isPlaying);

		Level.Player.JakAndDexterData.CanRun = true;
		Level.Player.JakAndDexterData.runSpeed = 105;
		Level.Player.JakAndDexterData.runAfterSeconds = 0;
		start = player.position;
		Engine.Step(50);
		Assert.Equal(105f, (player.position - start).magnitude, 0);
		Input.SetAxis("Vertical", 0);

		Input.SetButton("Jump", true);
		Engine.Step(5);
		Input.SetButton("Jump", false);
		// Five frames of Jump lift the player above y 5. The following 100 frames bring it back to
		// the ground top at y 0.
		Assert.True(player.position.y > 5);
		Engine.Step(100);
		Assert.Equal(0f, player.position.y, 3);

		// With the menu active, time is stopped, so input must not move the player.
		game.SetMenuActive(true);
		start = player.position;
		Input.SetAxis("Horizontal", 1);
		Engine.Step(20);
		Assert.Equal(start, player.position);
	}

	[Fact]
	public void ModeOneMovesAlongTheFacingAndTurns()
	{
		Level.Enter();
		Level.Player.Mode = 1;
		Transform player = Level.Player.transform;
		Vector3 start = player.position;
		Vector3 facing = player.forward;

		Input.SetAxis("Vertical", -1);
		Engine.Step(10);
		Assert.True(Vector3.Angle(player.position - start, -facing) < 1);

		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 1);
		float yaw = player.eulerAngles.y;
		Engine.Step(10);
		// A full turn input gives 2 degrees per frame, 20 over 10 frames. Mathf.Repeat wraps the
		// expected yaw past 360.
		Assert.Equal(Mathf.Repeat(yaw + 20, 360), player.eulerAngles.y, 1);
	}
}

public class CombatTests
{
	/// <summary>
	/// Holds the button for the given frames, then releases it without stepping again.
	/// </summary>
	static void Press(string button, int frames = 1)
	{
		Input.SetButton(button, true);
		Engine.Step(frames);
		Input.SetButton(button, false);
	}

	static int Bullets()
	{
		return Object.FindObjectsOfType(typeof(BulletCollisionMonitorCS)).Length;
	}

	[Fact]
	public void FireSpendsAChargeAndWeaponsSwitch()
	{
		CAventura game = Level.Enter(() =>
		{
			GameObject pickup = Scenes.Prefab("VientoPickup");
			ParadoxMonitor monitor = (ParadoxMonitor)Level.Player.gameObject.AddComponent(typeof(ParadoxMonitor));
			monitor.paradoxName = "Viento";
			monitor.spawner = (Spawner)new GameObject("PickupSpawner").AddComponent(typeof(Spawner));
			monitor.spawner.TemplateToSpawn = pickup;
		});
		CharacterInfo info = game.PlayerCharacter;
		// Weapon 0 gets one charge, so a single shot empties it. Weapon 2 gets 5, so it is the
		// fallback.
		info.SetWeaponCharge(0, 1);
		info.SetWeaponCharge(2, 5);

		Press("Fire");
		Assert.True(Level.Player.animation.IsPlaying("wcfire1"));
		Engine.Step(40);
		Assert.Equal(0f, info.GetWeaponCharge(0));
		BulletCollisionMonitorCS bullet = (BulletCollisionMonitorCS)Object.FindObjectOfType(typeof(BulletCollisionMonitorCS));
		Assert.Equal("VientoBullet(Clone)", bullet.name);
		Assert.Equal(0, bullet.weaponId);
		Assert.True(Vector3.Angle(bullet.rigidbody.velocity, Level.Player.transform.forward) < 1);
		// Emptying the Viento charge makes ParadoxMonitor's spawner place a new pickup.
		Assert.NotNull(GameObject.Find("VientoPickup(Clone)"));

		Engine.Step(40);
		Press("SelectWeapon2");
		Assert.Equal(1, info.CurrentWeapon);
		Play.Click("ButtonWeapon1");
		Assert.Equal(0, info.CurrentWeapon);
		Assert.False(Level.Player.animation.IsPlaying("wcfire1"));

		int before = Bullets();
		// Firing with weapon 0 empty switches to weapon 2 instead of shooting: its charge stays 5
		// and no new bullet appears.
		Press("Fire");
		Engine.Step(40);
		Assert.Equal(2, info.CurrentWeapon);
		Assert.Equal(5f, info.GetWeaponCharge(2));
		Assert.True(Bullets() <= before);

		Engine.Step(40);
		// A click away from any drawn control counts as a fire.
		Input.mousePosition = new Vector3(300, 150, 0);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Assert.True(Level.Player.animation.IsPlaying("wcfire1"));
	}

	[Fact]
	public void ShieldTakesItsLimitOffEachHit()
	{
		CAventura game = Level.Enter();
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Step();
		// Without CanProtect, holding the key does not raise the shield.
		Assert.False(Level.Player.SelfProtectShield.active);

		Level.Player.JakAndDexterData.CanProtect = true;
		Level.Player.JakAndDexterData.ProtectLimit = 19;
		Engine.Step();
		Assert.True(Level.Player.SelfProtectShield.active);
		Level.Player.SendMessage("OnHit", new BulletHitInfo(null, 0, 25, new Ray()));
		// The shield takes ProtectLimit off each hit, so a 25 hit costs 6 and 50 becomes 44.
		// Without it the full 25 applies and 44 becomes 19.
		Assert.Equal(44f, game.PlayerCharacter.Energy);

		Input.SetKey(KeyCode.LeftShift, false);
		Engine.Step();
		Assert.False(Level.Player.SelfProtectShield.active);
		Level.Player.SendMessage("OnHit", new BulletHitInfo(null, 0, 25, new Ray()));
		Assert.Equal(19f, game.PlayerCharacter.Energy);
	}

	[Fact]
	public void DeathShowsItsScreenAndPlayRetriesTheLevel()
	{
		CAventura game = Level.Enter(() =>
		{
			GameObject cube = Level.Box("DeathCube", new Vector3(0, 5, 300), new Vector3(40, 10, 40));
			cube.collider.isTrigger = true;
			cube.AddComponent(typeof(DeathCubeCS));
		});
		TPSPlayerCharacterCS first = Level.Player;
		first.SendMessage("OnHit", new BulletHitInfo(null, 0, 30, new Ray()));
		Assert.Equal(20f, game.PlayerCharacter.Energy);
		// Two 30 hits take energy from 50 to 20 and then to 0.
		first.SendMessage("OnHit", new BulletHitInfo(null, 0, 30, new Ray()));
		Engine.Step();

		Assert.True(game.Game.PlayerDeadActive);
		Assert.Equal(0f, game.PlayerCharacter.Energy);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.MenuMusic.isPlaying);
		Assert.True(Play.Drawn("You have died.\nPress Play to try again."));

		Play.Click("ButtonPlay");
		Assert.False(game.Game.PlayerDeadActive);
		// Retrying reloads the level with a new player at 100 energy. The old player object is
		// destroyed, which makes it compare as false.
		Assert.Equal(100f, game.PlayerCharacter.Energy);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.MenuMusic.isPlaying);
		Assert.NotSame(first, Level.Player);
		Assert.False(first);

		// The death cube spans y 0 to 10 around z 300, so standing inside it kills again.
		Level.Player.transform.position = new Vector3(0, 0, 300);
		Engine.Step();
		Assert.True(game.Game.PlayerDeadActive);
	}

	[Fact]
	public void HudShowsObjectivesMetersMoneyAndPostedText()
	{
		CAventura game = Level.Enter();
		CAventura.Objetivo_c collect = Scenes.Objective();
		collect.Cantidad = 3;
		collect.Contador = 1;
		CAventura.Objetivo_c kill = Scenes.Objective();
		kill.Tipo = CAventura.TipoDeObjetivo.Matar;
		kill.Cantidad = 2;
		CAventura.Objetivo_c reach = Scenes.Objective();
		reach.Tipo = CAventura.TipoDeObjetivo.IrA;
		CAventura.Objetivo_c done = Scenes.Objective();
		done.Cumplido = true;
		game.Acts[1].Objetivos = new[] { collect, done, kill, reach };
		game.GlobalScore.totalMoney = 30;
		game.PlayerCharacter.SetWeaponCharge(0, 100);
		Engine.Step();

		// The met objective is skipped, so three of the four get a background. Counts are drawn as
		// counter/target.
		Assert.Equal(3, Engine.Controls.FindAll(c => c.text == "imgObjectiveBack").Count);
		Assert.True(Play.Drawn("1/3"));
		Assert.True(Play.Drawn("0/2"));
		Assert.True(Play.Drawn("imgObjectiveGotoArrow"));
		Assert.True(Play.Drawn("30"));
		Assert.True(Play.Drawn("ButtonWeapon1") && Play.Drawn("ButtonWeapon2") && Play.Drawn("ButtonWeapon3"));
		InGameGUIcs gui = (InGameGUIcs)Object.FindObjectOfType(typeof(InGameGUIcs));
		// Both meters are expected at half their full widths of 131 and 162.
		Assert.Equal(131 * 0.5f, gui.imgMetersEnergyHighlight.animationPosition.width);
		Assert.Equal(162 * 0.5f, gui.imgMetersMagicHighlight.animationPosition.width);

		Utilidades.PostFadeingText("Find the key");
		Engine.Step();
		Assert.True(Play.Drawn("Find the key"));
		// Posted text is gone within 110 frames.
		Engine.Step(110);
		Assert.False(Play.Drawn("Find the key"));
	}

	[Fact]
	public void PausePausesTheGameAndPlayResumesIt()
	{
		CAventura game = Level.Enter();
		AudioSource music = GameObject.Find("BackgroundMusic").audio;
		Assert.True(music.isPlaying);
		AudioSource voice = Level.Sound(new GameObject("Sacerdote61"), "voice");

		Press("Pause", 2);
		Assert.True(game.Game.MenuActive);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);

		Play.Click("ButtonPlay");
		Assert.False(game.Game.MenuActive);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		// Resuming restarts the background music but not the "Sacerdote61" voice.
		Assert.False(voice.isPlaying);

		// In the last act, Pause does not open the menu.
		game.NumeroActo = game.TotalActos - 1;
		Press("Pause", 2);
		Assert.False(game.Game.MenuActive);
	}

	[Fact]
	public void CameraFollowsBehindAndFadesWhatBlocksIt()
	{
		Level.Enter();
		Transform player = Level.Player.transform;
		Transform target = Level.Camera.target;
		Transform camera = Level.Camera.transform;
		Assert.Equal(new Vector3(0, 0, 100), player.position);
		Assert.Equal(50f, Vector3.Distance(camera.position, target.position), 1);
		Assert.True(Vector3.Dot(camera.position - target.position, player.forward) < 0);

		// The wall sits 2.5 units behind the target, between it and the camera. The camera pulls
		// in to 5 units and swaps the wall's material for a copy with alpha 0.75.
		GameObject wall = Level.Box("Wall", target.position - player.forward * 2.5f, new Vector3(20, 20, 1));
		wall.layer = 1;
		Material stone = new Material(Shader.Find("Diffuse"));
		((Renderer)wall.AddComponent(typeof(MeshRenderer))).material = stone;
		Engine.Step(20);
		Assert.Equal(5f, Vector3.Distance(camera.position, target.position), 1);
		Assert.NotSame(stone, wall.renderer.sharedMaterial);
		Assert.Equal(0.75f, wall.renderer.sharedMaterial.color.a, 2);

		// Once the wall is moved away, the original material comes back and the camera moves back
		// out past 15 units.
		wall.transform.position += Vector3.up * 500;
		Engine.Step(20);
		Assert.Same(stone, wall.renderer.sharedMaterial);
		Assert.True(Vector3.Distance(camera.position, target.position) > 15);

		Level.Camera.Mode = 2;
		Engine.Step(100);
		Vector3 behind = camera.position - target.position;
		// Mode 2 sits 80 units back and 25 up. Its pitch is atan(25 / 80), about 17.4 degrees.
		Assert.Equal(80f, new Vector2(behind.x, behind.z).magnitude, 0);
		Assert.Equal(25f, behind.y, 0);
		Assert.Equal(17.4f, camera.eulerAngles.x, 0);

		Level.Camera.Mode = 3;
		Engine.Step();
		Assert.Equal(50f, Vector3.Distance(camera.position, target.position), 1);
		Assert.Equal(20f, camera.eulerAngles.x, 1);
	}
}
