/*
 * Builds a level with a test boss and steps the engine frame by frame to check the boss fight. The
 * boss sits on an active object with a character info record, attack payloads at half their clips
 * and an end-of-level trigger aimed at level 2. The tests check which attack each energy brings,
 * how far and at what height a wave strikes, when a hit lowers the boss's energy, how its death
 * ends the level, and what a falling dead boss sounds. Every frame loop has a cap, so a step that
 * never comes fails an assertion instead of hanging.
 */
using UnityEngine;
using Xunit;

public class BossTests
{
	// The boss as its level holds it, facing the player, idle by default, its attack payloads half
	// way through their clips.
	static EnemyBossAI Boss(float energy)
	{
		GameObject g = new GameObject("Jefe");
		Level.Body(g, "Boss", new Vector3(0, 0, 300), 180, 20, "wave", "rain", "fireline", "death", "hurt");
		g.animation.clip = g.animation.GetClip("idle");
		CharacterInfo info = (CharacterInfo)g.AddComponent(typeof(CharacterInfo));
		info.Energy = energy;
		info.TotalEnergy = 100;
		info.WeaponPosition = new Vector3(0, 10, 15);
		EnemyBossAI boss = (EnemyBossAI)g.AddComponent(typeof(EnemyBossAI));
		boss.characterInfo = info;
		boss.WavePayloadNormalizedTime = boss.RainPayloadNormalizedTime = boss.FirelinePayloadNormalizedTime = 0.5f;
		((EndOfLevelTrigger)g.AddComponent(typeof(EndOfLevelTrigger))).TargetLevel = 2;
		g.active = true;
		return boss;
	}

	/// <summary>
	/// Steps until the player's energy changes, at most 1000 frames, and returns how many passed;
	/// if it has already changed, no frame is stepped.
	/// </summary>
	static int StepUntilHit(CAventura game)
	{
		float energy = game.PlayerCharacter.Energy;
		int frames = 0;
		while (game.PlayerCharacter.Energy == energy && frames++ < 1000)
		{
			Engine.Step();
		}
		return frames;
	}

	[Fact]
	public void BossAttacksByItsEnergyWithAClearShot()
	{
		CAventura game = Level.Enter();
		game.PlayerCharacter.Energy = 200;
		// The wall stands between the player and the boss at z 300, so for 50 frames the boss is
		// expected to stay idle; once the wall is destroyed the first wave reaches the player.
		GameObject wall = Level.Box("Wall", new Vector3(0, 10, 200), new Vector3(40, 20, 2));
		EnemyBossAI boss = Boss(100);

		Engine.Step(50);
		Assert.True(boss.animation.IsPlaying("idle"));
		// A hit of 10 takes the boss from 100 to 90, and at 90 the attack is the wave: the player
		// goes from 200 to 175, 25 per wave.
		boss.SendMessage("OnHit", new BulletHitInfo(Level.Player.gameObject, 0, 10, new Ray()));
		Assert.Equal(90f, boss.characterInfo.Energy);
		Object.Destroy(wall);
		StepUntilHit(game);
		Assert.Equal(175f, game.PlayerCharacter.Energy);
		Assert.Equal(0f, boss.transform.position.y, 1);
		Assert.NotNull(Object.FindObjectOfType(typeof(BulletWaveCollisionMonitorCS)));

		// At 60 the attack becomes a rain of air bombs, with up to 6 alive in one frame, taking
		// the player from 175 to 150.
		boss.characterInfo.SetEnergy(60);
		boss.Recomenzar();
		int bombs = 0;
		int frames = 0;
		while (game.PlayerCharacter.Energy == 175 && frames++ < 1000)
		{
			Engine.Step();
			bombs = Mathf.Max(bombs, Object.FindObjectsOfType(typeof(BulletAirBombCollisionMonitorCS)).Length);
		}
		Assert.Equal(150f, game.PlayerCharacter.Energy);
		Assert.Equal(6, bombs);

		// At 30 the attack is the fire line, a hit of 30, from 150 to 120.
		boss.characterInfo.SetEnergy(30);
		boss.Recomenzar();
		StepUntilHit(game);
		Assert.Equal(120f, game.PlayerCharacter.Energy);
		Assert.NotNull(GameObject.Find("FireLineBullet(Clone)"));
	}

	[Fact]
	public void WaveHitsOnlyAPlayerStandingInItsRing()
	{
		CAventura game = Level.Enter();
		Transform player = Level.Player.transform;
		EnemyBossAI boss = Boss(100);
		boss.enabled = false;

		BulletWaveCollisionMonitorCS Wave(Vector3 at)
		{
			BulletWaveCollisionMonitorCS wave = (BulletWaveCollisionMonitorCS)((GameObject)Object.Instantiate(game.WaveBulletTemplate, at, Quaternion.identity)).GetComponent(typeof(BulletWaveCollisionMonitorCS));
			wave.shooter = boss.gameObject;
			wave.damageQty = 25;
			return wave;
		}

		// The wave spawned on the player strikes it, leaving 50 energy after 300 frames.
		Wave(player.position);
		Engine.Step(300);
		Assert.Equal(50f, game.PlayerCharacter.Energy);

		// The ledge's top is at the player's height plus 10; the player, put 11 up, settles on it
		// at 10, and a wave 10 below the ledge top passes under it and leaves the energy at 50.
		Level.Box("Ledge", player.position + new Vector3(0, 5, 0), new Vector3(40, 10, 40));
		player.position += new Vector3(0, 11, 0);
		Wave(player.position + new Vector3(0, -10, 150));
		Engine.Step(300);
		Assert.Equal(10f, player.position.y, 1);
		Assert.Equal(50f, game.PlayerCharacter.Energy);

		// On open ground a wave spawned 150 away still reaches the player within 300 frames: 50
		// becomes 25.
		player.position = new Vector3(100, 0, 100);
		Wave(new Vector3(100, 0, 250));
		Engine.Step(300);
		Assert.Equal(25f, game.PlayerCharacter.Energy);
	}

	[Fact]
	public void BossHurtWhileIdleAndItsDeathEndsTheLevel()
	{
		// The setup adds a disabled door camera with a 3-second clip, for the ending to switch on.
		CAventura game = Level.Enter(() =>
		{
			GameObject doorCamera = new GameObject("DoorCamera");
			((Camera)doorCamera.AddComponent(typeof(Camera))).enabled = false;
			((Animation)doorCamera.AddComponent(typeof(Animation))).clip = new AnimationClip("DoorCameraMove", 3f);
		});
		Engine.RegisterLevel("Nivel2", () => Level.Build(game));
		game.Acts[1].Objetivos = new[] { Level.Goal(CAventura.TipoDeObjetivo.Matar, "Jefe", 1), Level.Goal(CAventura.TipoDeObjetivo.IrA, "Salida", 1) };
		game.PlayerCharacter.Energy = 1000;
		// At 50 energy the boss opens with the fire line, whose clip is cut to 2 seconds to
		// shorten the loops below.
		EnemyBossAI boss = Boss(50);
		boss.animation.GetClip("fireline").length = 2;
		GameObject player = Level.Player.gameObject;
		Engine.Step(5);
		Assert.True(boss.animation.IsPlaying("fireline"));
		// A hit before the fire line passes the middle of its clip leaves the energy at 50; the
		// same player's hit of 10 after that point brings it to 40.
		boss.SendMessage("OnHit", new BulletHitInfo(player, 0, 30, new Ray()));
		Assert.Equal(50f, boss.characterInfo.Energy);
		int frames = 0;
		while (boss.animation["fireline"].normalizedTime <= 0.5f && frames++ < 500)
		{
			Engine.Step();
		}
		boss.SendMessage("OnHit", new BulletHitInfo(player, 0, 10, new Ray()));
		Assert.Equal(40f, boss.characterInfo.Energy);

		while (!boss.animation.IsPlaying("idle") && frames++ < 500)
		{
			Engine.Step();
		}
		// While idle a hit of 30 brings 40 to 10 and plays the hurt clip; the boss bar of width
		// 147 shrinks to the tenth left, 14.7.
		boss.SendMessage("OnHit", new BulletHitInfo(player, 0, 30, new Ray()));
		Engine.Step();
		Assert.Equal(10f, game.BossEnergy.Energy);
		Assert.True(boss.animation.IsPlaying("hurt"));
		InGameGUIcs gui = (InGameGUIcs)Object.FindObjectOfType(typeof(InGameGUIcs));
		Assert.Equal(147 * 0.1f, gui.imgBossEnergy.animationPosition.width, 3);
		Assert.True(Play.Drawn("imgBossEnergyBackBack"));

		while (!boss.animation.IsPlaying("idle") && frames++ < 1000)
		{
			Engine.Step();
		}
		// The last 10 brings the boss to 0: it dies, counts a kill, fulfils the kill goal of act 1
		// and starts the fade.
		boss.SendMessage("OnHit", new BulletHitInfo(player, 0, 10, new Ray()));
		Assert.True(boss.animation.IsPlaying("death"));
		Assert.Equal(0f, game.BossEnergy.Energy);
		Assert.Equal(1, game.GlobalScore.totalKills);
		Assert.True(game.Acts[1].Objetivos[0].Cumplido);
		Assert.True(GameObject.Find("FadeoutContainer").animation.IsPlaying("FadeoutTrick"));
		// After 60 frames the door camera is on and no main camera is found.
		Engine.Step(60);
		Assert.True(GameObject.Find("DoorCamera").camera.enabled);
		Assert.Null(Camera.main);

		// After 150 more frames level Nivel2 is loaded and the act number is 2, as the trigger's
		// target level.
		Engine.Step(150);
		Assert.Equal("Nivel2", Application.loadedLevelName);
		Assert.Equal(2, game.NumeroActo);
	}

	[Fact]
	public void DeadBossSoundsByWhatItTouches()
	{
		CAventura game = Level.Enter();
		GameObject body = new GameObject("JefeMuerto");
		// The dead body falls from 30 with a trigger box, so it passes into what is below instead
		// of resting on it.
		body.transform.position = new Vector3(0, 30, 300);
		((BoxCollider)body.AddComponent(typeof(BoxCollider))).isTrigger = true;
		body.AddComponent(typeof(Rigidbody));
		EnemyBossMuertoAI dead = (EnemyBossMuertoAI)body.AddComponent(typeof(EnemyBossMuertoAI));
		dead.AlSueloAudio = Level.Sound(body, "thud");
		dead.HuesosQuebrados = Level.Sound(body, "bones");

		int frames = 0;
		while (GameObject.Find("FireLineEnding(Clone)") == null && frames++ < 500)
		{
			Engine.Step();
		}
		// Two thud sources are expected to be playing by the time the fire line ending appears,
		// and the ending lies at height 0.
		Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "thud" && ((AudioSource)s).isPlaying).Length);
		Assert.Equal(0f, GameObject.Find("FireLineEnding(Clone)").transform.position.y, 3);

		// A box placed inside the body is expected to start the bones sound on the next frame.
		Level.Box("Bone", body.transform.position, Vector3.one);
		Engine.Step();
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "bones" && ((AudioSource)s).isPlaying);
	}
}
