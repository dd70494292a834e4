/*
 * Drives act objectives on a built level by moving the player into triggers and calling the
 * objective checks directly. Each test replaces Acts[1].Objetivos with goals made by Level.Goal,
 * then steps frames and reads the counters, Cumplido flags, scores and drawn controls. Pickups,
 * talks, grants, doors and the stats screen are all reached through the same trigger-then-step
 * path.
 */
using UnityEngine;
using Xunit;
using Goal = CAventura.TipoDeObjetivo;

public class ObjectiveTests
{
	/// <summary>
	/// Teleports the player, then runs one frame so the physics triggers at the new spot fire.
	/// </summary>
	static void Walk(Vector3 to)
	{
		Level.Player.transform.position = to;
		Engine.Step();
	}

	static GameObject Pickup(string name, float z)
	{
		// The box spans y 0 to 20, so a player standing at that z overlaps it.
		GameObject g = Level.Trigger(name, new Vector3(0, 10, z), 20);
		EnergyTriggerCS pickup = (EnergyTriggerCS)g.AddComponent(typeof(EnergyTriggerCS));
		pickup.TriggerSoundEN = new AudioClip("thanks", 1f);
		pickup.TriggerSoundSP = new AudioClip("gracias", 1f);
		return g;
	}

	[Fact]
	public void PickupsCountAndApplyByName()
	{
		CAventura game = Level.Enter(() =>
		{
			GameObject energy = Pickup("Energia1", 300);
			GameObject arrow = new GameObject("Arrow");
			((NavigationArrowRelocator)arrow.AddComponent(typeof(NavigationArrowRelocator))).Positions = new[] { Vector3.zero, Vector3.one };
			((AfterHitTrigger)energy.AddComponent(typeof(AfterHitTrigger))).ObjectToTrigger = arrow;
			Pickup("Viento1", 500);
			Pickup("Fuego1", 700);
		});
		CAventura.Objetivo_c energyGoal = Level.Goal(Goal.Obtener, "Energia1", 1);
		energyGoal.ShouldBeRemoved = true;
		CAventura.Objetivo_c windGoal = Level.Goal(Goal.Obtener, "Viento1", 2);
		windGoal.ShouldBeRemoved = true;
		game.Acts[1].Objetivos = new[] { energyGoal, windGoal };

		Walk(new Vector3(0, 0, 300));
		// Energia1 needs one pickup, so this single hit counts it and sets Cumplido.
		// ShouldBeRemoved then removes the object from the scene.
		Assert.Equal(1, energyGoal.Contador);
		Assert.True(energyGoal.Cumplido);
		Assert.Equal(1, game.GlobalScore.totalCollect);
		Assert.Equal(1, game.Acts[1].PlayerScore.totalCollect);
		// The pickup raises energy to 60.
		Assert.Equal(60f, game.PlayerCharacter.Energy);
		// The English clip plays because the language defaults to English.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "thanks" && ((AudioSource)s).isPlaying);
		// AfterHitTrigger moves the arrow to its next position, Vector3.one.
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		Assert.Null(GameObject.Find("Energia1"));

		Walk(new Vector3(0, 0, 500));
		// Viento1 needs 2, so one pickup leaves the goal unmet but still removes the object.
		Assert.Equal(1, windGoal.Contador);
		Assert.Null(GameObject.Find("Viento1"));
		Assert.Equal(10f, game.PlayerCharacter.GetWeaponCharge(0));
		Assert.Equal(0, game.PlayerCharacter.CurrentWeapon);

		Utilidades.PostFadeingText("earlier");
		Walk(new Vector3(0, 0, 700));
		// Fuego1 matches no goal, so it stays in the scene, but the collect total still rises to
		// 2.
		Assert.NotNull(GameObject.Find("Fuego1"));
		Assert.Equal(2, game.GlobalScore.totalCollect);
		// The earlier posted text is expected to be cleared by this pickup.
		Assert.Equal(string.Empty, Utilidades.FadeingText.Caption);
		Assert.Equal(0f, game.PlayerCharacter.GetWeaponCharge(1));
	}

	[Fact]
	public void TalkingOpensTheDialogAndItsLastLineCountsTheObjective()
	{
		CAventura game = Level.Enter(() =>
		{
			Level.Trigger("Sacerdote", new Vector3(0, 10, 300), 20).AddComponent(typeof(TalkTriggerCS));
			Level.Sound(new GameObject("Voz1"), "hello");
			Level.Sound(new GameObject("Voz2"), "go");
			CustomizableItemsCallbacks items = (CustomizableItemsCallbacks)new GameObject("Items").AddComponent(typeof(CustomizableItemsCallbacks));
			items.BlueShieldTemplate = Scenes.Prefab("BlueShield", typeof(BoxCollider));
		});
		CAventura.Objetivo_c talk = Level.Goal(Goal.HablarCon, "Sacerdote", 1);
		talk.HablarConData.Texto = new[] { "Hello, wizard.", "Go now." };
		talk.HablarConData.Audio = new[] { "Voz1", "Voz2" };
		talk.HablarConData.InvokeAfter = "GiveItem_BlueShield";
		game.Acts[1].Objetivos = new[] { talk, Level.Goal(Goal.IrA, "Door", 1) };
		AudioSource first = GameObject.Find("Voz1").audio;
		AudioSource second = GameObject.Find("Voz2").audio;

		Walk(new Vector3(0, 0, 300));
		// The dialog opens one frame after the trigger fires.
		Engine.Step();
		Assert.True(game.Game.DialogActive);
		Assert.False(Level.Player.enabled);
		Assert.True(first.isPlaying);
		Assert.True(Play.Drawn("-Sacerdote:"));
		Assert.True(Play.Drawn("Hello, wizard."));

		// ButtonPlay stops the current voice and moves to the next line and its audio.
		Play.Click("ButtonPlay");
		Assert.False(first.isPlaying);
		Assert.True(second.isPlaying);
		Assert.True(Play.Drawn("Go now."));

		// Clicking on the last line counts the objective, closes the dialog, gives control back,
		// and runs InvokeAfter, which sets CanProtect.
		Play.Click("ButtonPlay");
		Assert.True(talk.Cumplido);
		Assert.Equal(1, game.Acts[1].ObjetivosCumplidos);
		Assert.False(game.Game.DialogActive);
		Assert.True(Level.Player.enabled);
		Assert.True(Level.Player.JakAndDexterData.CanProtect);
		Engine.Step(10);
		// After control returns, the player is still on the ground top at y 0.
		Assert.Equal(0f, Level.Player.transform.position.y, 1);
	}

	[Fact]
	public void GrantsAreKeptForTheNextLevel()
	{
		Material boots = new Material(Shader.Find("Diffuse"));
		CustomizableItemsCallbacks items = null;
		CAventura game = Level.Enter(() =>
		{
			items = (CustomizableItemsCallbacks)new GameObject("Items").AddComponent(typeof(CustomizableItemsCallbacks));
			items.BlueShieldTemplate = Scenes.Prefab("BlueShield", typeof(BoxCollider));
			items.BlueShieldPosition = new Vector3(1, 2, 3);
			items.RunningBootsTemplate = boots;
		});

		items.GiveItem_BlueShield();
		items.GiveItem_RunningBoots();
		Engine.Step();
		Transform shield = GameObject.FindWithTag("PlayerLeftHand").transform.GetChild(0);
		// The shield copy hangs under the left hand at BlueShieldPosition, and its collider is
		// removed.
		Assert.Equal("BlueShield(Clone)", shield.name);
		Assert.Equal(new Vector3(1, 2, 3), shield.localPosition);
		Assert.Null(shield.collider);
		Assert.Same(boots, GameObject.FindWithTag("PlayerLegs").renderer.materials[1]);
		Assert.Same(Level.Player.RunClip, Level.Player.StepsAudio.clip);

		game.NumeroActo = 2;
		Engine.RegisterLevel("Nivel2", () => Level.Build(game));
		// Loading Nivel2 rebuilds the player, so the asserts below read the new Level.Player. The
		// grants must carry over as a protect limit of 19 and a run speed of 105.
		Application.LoadLevel("Nivel2");
		Engine.Step(2);
		Assert.True(Level.Player.JakAndDexterData.CanProtect);
		Assert.Equal(19f, Level.Player.JakAndDexterData.ProtectLimit);
		Assert.True(Level.Player.JakAndDexterData.CanRun);
		Assert.Equal(105f, Level.Player.JakAndDexterData.runSpeed);
		Assert.Equal("run", Level.Player.StepsAudio.clip.name);
	}

	[Fact]
	public void ObjectivesAreMetByTheirRules()
	{
		CAventura game = Level.Enter();
		CAventura.Objetivo_c collect = Level.Goal(Goal.Obtener, "Gema", 2);
		CAventura.Objetivo_c kill = Level.Goal(Goal.Matar, "Orco", 2);
		CAventura.Objetivo_c reach = Level.Goal(Goal.IrA, "Torre", 1);
		CAventura.Objetivo_c exit = Level.Goal(Goal.IrA, "Salida", 1);
		exit.Puzzle = true;
		exit.MensajePuzzleIncompleto = "Not yet";
		game.Acts[1].Objetivos = new[] { collect, kill, reach, exit };
		string answer = string.Empty;
		bool remove = false;

		// Only contact by the Player counts, so the same thing touched by "Enemigo" does not
		// count.
		Assert.False(game.ChequearObjetivosDeContacto("Enemigo", "Gema", ref answer, ref remove));
		Assert.True(game.ChequearObjetivosDeContacto("Player", "Gema", ref answer, ref remove));
		Assert.False(collect.Cumplido);
		Assert.True(game.ChequearObjetivosDeContacto("Player", "Gema", ref answer, ref remove));
		Assert.True(collect.Cumplido);
		// Touching Gema after it is met still returns true, but ObjetivosCumplidos stays at 1.
		Assert.True(game.ChequearObjetivosDeContacto("Player", "Gema", ref answer, ref remove));
		Assert.Equal(1, game.Acts[1].ObjetivosCumplidos);

		// A Puzzle goal refuses while other goals are unmet and returns its message through
		// answer.
		Assert.False(game.ChequearObjetivosDeContacto("Player", "Salida", ref answer, ref remove));
		Assert.Equal("Not yet", answer);
		Assert.False(exit.Cumplido);

		// A clone named "Orco1(Clone)" and "Orco2" both count toward the "Orco" goal, while
		// "Lobo1" does not.
		Assert.True(game.ChequearObjetivosDeAccion("Player", "Orco1(Clone)", ref answer, ref remove));
		Assert.False(game.ChequearObjetivosDeAccion("Player", "Lobo1", ref answer, ref remove));
		Assert.True(game.ChequearObjetivosDeAccion("Player", "Orco2", ref answer, ref remove));
		Assert.True(kill.Cumplido);
		Assert.True(game.ChequearObjetivosDeContacto("Player", "Torre", ref answer, ref remove));
		Assert.True(reach.Cumplido);
		Assert.False(game.Game.SequenceActive);

		// Once the other three goals are met the puzzle exit counts and starts the end sequence,
		// which draws two BlackBackground controls on the next frame.
		Assert.True(game.ChequearObjetivosDeContacto("Player", "Salida", ref answer, ref remove));
		Assert.True(exit.Cumplido);
		Assert.True(game.Game.SequenceActive);
		Engine.Step();
		Assert.Equal(2, Engine.Controls.FindAll(c => c.style == "BlackBackground").Count);
	}

	/// <summary>
	/// Steps until done is true, capped at 500 frames so an unmet wait still returns. It returns
	/// the number of frames stepped.
	/// </summary>
	static int StepUntil(System.Func<bool> done)
	{
		int frames = 0;
		while (!done() && frames < 500)
		{
			Engine.Step();
			frames++;
		}
		return frames;
	}

	[Fact]
	public void DoorEndsTheLevelOnlyWhenItsObjectiveIsMet()
	{
		CAventura game = Level.Enter(() =>
		{
			GameObject door = Level.Trigger("Puerta", new Vector3(0, 10, 300), 20);
			((DoorTriggerCS)door.AddComponent(typeof(DoorTriggerCS))).TriggerSoundFX = new AudioClip("creak", 1f);
			Level.Clip((Animation)door.AddComponent(typeof(Animation)), "hekAnimation", 2f);
			((EndOfLevelTrigger)door.AddComponent(typeof(EndOfLevelTrigger))).TargetLevel = 2;
			GameObject arrow = new GameObject("Arrow");
			((NavigationArrowRelocator)arrow.AddComponent(typeof(NavigationArrowRelocator))).Positions = new[] { Vector3.zero, Vector3.one };
			((AfterHitTrigger)door.AddComponent(typeof(AfterHitTrigger))).ObjectToTrigger = arrow;
		});
		Engine.RegisterLevel("Nivel2", () => Level.Build(game));
		CAventura.Objetivo_c key = Level.Goal(Goal.IrA, "Llave", 1);
		CAventura.Objetivo_c exit = Level.Goal(Goal.IrA, "Puerta", 1);
		exit.Puzzle = true;
		game.Acts[1].Objetivos = new[] { key, exit };
		GameObject fade = GameObject.Find("FadeoutContainer");
		AudioSource music = GameObject.Find("BackgroundMusic").audio;

		Walk(new Vector3(0, 0, 300));
		// With the key goal unmet the door only posts a refusal and starts no fade.
		Assert.Equal("can't do that...", Utilidades.FadeingText.Caption);
		Assert.False(fade.animation.isPlaying);

		// Stepping back out of the trigger lets the next walk enter it again.
		Walk(new Vector3(0, 0, 100));
		key.Cumplido = true;
		game.Acts[1].ObjetivosCumplidos = 1;
		Walk(new Vector3(0, 0, 300));
		Assert.True(game.Game.SequenceActive);
		Assert.True(fade.animation.IsPlaying("FadeoutTrick"));
		Assert.True(GameObject.Find("Puerta").animation.IsPlaying("hekAnimation"));
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "creak");
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		Assert.NotNull(music.GetComponent(typeof(FadeoutAudioSourceCS)));

		float before = game.GlobalScore.totalTime;
		// The next level loads 45 to 55 frames after the door opens. During that time the music
		// fades to about half and the act's clock records 3 to 4 seconds.
		Assert.InRange(StepUntil(() => Application.loadedLevelName == "Nivel2"), 45, 55);
		Assert.True(Play.Drawn("Loading..."));
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Assert.Equal(2, game.NumeroActo);
		Assert.InRange(game.Acts[1].PlayerScore.totalTime, 3f, 4f);
		Assert.InRange(game.GlobalScore.totalTime - before, 3f, 4f);
		Assert.False(game.Game.SequenceActive);
	}

	[Fact]
	public void HekDoorPicksItsSwitchAndTheLastActOpensTheFinalMenu()
	{
		CAventura game = Level.Enter(() =>
		{
			GameObject hek = Level.Trigger("hekChest", new Vector3(0, 10, 300), 20);
			hek.transform.parent = new GameObject("Door").transform;
			DoorTriggerCS trigger = (DoorTriggerCS)hek.AddComponent(typeof(DoorTriggerCS));
			trigger.SwitchExactPoint = new GameObject("Switch").transform;
			trigger.SwitchExactPoint.position = new Vector3(50, 0, 320);
			trigger.SwitchExactPoint.rotation = Quaternion.Euler(0, 90, 0);
			((EndOfLevelTrigger)hek.AddComponent(typeof(EndOfLevelTrigger))).TargetLevel = Utilidades.GetAventura().TotalActos - 1;
			GameObject doorCamera = new GameObject("DoorCamera");
			((Camera)doorCamera.AddComponent(typeof(Camera))).enabled = false;
			((Animation)doorCamera.AddComponent(typeof(Animation))).clip = new AnimationClip("DoorCameraMove", 3f);
		});
		game.Acts[1].Objetivos = new[] { Level.Goal(Goal.IrA, "hekChest", 1) };
		Camera main = Camera.main;
		Camera doorCamera = GameObject.Find("DoorCamera").camera;
		GameObject fade = GameObject.Find("FadeoutContainer");

		Walk(new Vector3(0, 0, 300));
		Transform player = Level.Player.transform;
		// The door snaps the player to SwitchExactPoint at (50, 320), facing yaw 90, and plays the
		// pick clip.
		Assert.Equal(50f, player.position.x, 3);
		Assert.Equal(320f, player.position.z, 3);
		Assert.Equal(90f, player.eulerAngles.y, 1);
		Assert.True(Level.Player.animation.IsPlaying("wcpick"));
		Assert.True(doorCamera.animation.isPlaying);
		Assert.False(fade.animation.isPlaying);

		// The fade starts by frame 30. By frame 60 the main camera is off and the door camera is
		// on.
		Engine.Step(30);
		Assert.True(fade.animation.IsPlaying("FadeoutTrick"));
		Engine.Step(30);
		Assert.False(main.enabled);
		Assert.True(doorCamera.enabled);

		// TargetLevel is the last act, so the end goes to the final menu with the ending music
		// instead of loading a level.
		StepUntil(() => game.Game.MenuActive);
		Assert.Equal(game.TotalActos - 1, game.NumeroActo);
		Assert.Same(game.EndingMusic, game.MenuMusic.clip);
		Assert.True(game.MenuMusic.isPlaying);
		Engine.Step();
		Assert.True(Play.Drawn("Scores"));
	}

	[Fact]
	public void StatsScreenShowsTheTotalsAndActsRestoreAsSaved()
	{
		CAventura game = Level.Enter();
		game.GlobalScore.totalKills = 3;
		game.GlobalScore.totalCollect = 4;
		game.GlobalScore.totalMoney = 50;
		// ScoreAct 1 makes the stats screen show act 1, "Tutorial", with 2 seconds drawn as
		// "0:02". NumeroActo 2 is the level that Play then loads.
		game.ScoreAct = 1;
		game.NumeroActo = 2;
		Engine.RegisterLevel("Nivel2", () => Level.Build(game));

		game.SetStatsActive(true);
		Engine.Step();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Drawn("Tutorial"));
		Assert.True(Play.Drawn("0:02"));
		Assert.True(Play.Drawn("3") && Play.Drawn("4") && Play.Drawn("50"));

		Play.Click("ButtonPlay");
		Assert.Equal("Nivel2", Application.loadedLevelName);
		Assert.False(game.Game.StatsActive);

		CAventura.Objetivo_c goal = game.Acts[2].Objetivos[0];
		goal.Contador = 5;
		goal.Cumplido = true;
		game.Acts[2].PlayerScore.totalKills = 9;
		// Without an earlier SaveOldValues, restore resets the counter, Cumplido and score to
		// their starting values.
		game.RestoreOldValues();
		Assert.Equal(0, game.Acts[2].Objetivos[0].Contador);
		Assert.False(game.Acts[2].Objetivos[0].Cumplido);
		Assert.Equal(0, game.Acts[2].PlayerScore.totalKills);
		Assert.Equal("The Highway", game.Acts[2].Denominacion);

		game.Acts[2].Objetivos[0].Contador = 3;
		// SaveOldValues records 3, so the later restore undoes the change to 7.
		game.SaveOldValues();
		game.Acts[2].Objetivos[0].Contador = 7;
		game.RestoreOldValues();
		Assert.Equal(3, game.Acts[2].Objetivos[0].Contador);
	}
}
