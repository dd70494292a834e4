/*
 * Drives the game's visual, sound, GUI and lifetime components inside the test engine and checks
 * their state at chosen frame counts. Each test builds a level through Play or Level, adds
 * components with the fields a scene would give them, advances time with Engine.Step and asserts
 * on positions, materials, sounds or drawn controls. Steps add up within a test, so changing one
 * count shifts every later check. Intro builds the objects the intro test looks up by name, and it
 * runs only once it is registered and loaded as the "Intro" level.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	// Creates the object inactive and wakes it once its fields are set, as a scene does.
	static T Make<T>(string name, System.Action<T> set) where T : Component
	{
		GameObject g = new GameObject(name);
		g.active = false;
		T c = (T)g.AddComponent(typeof(T));
		set(c);
		g.active = true;
		return c;
	}

	/// <summary>
	/// Builds every object the intro test later looks up by name, so renaming one here makes the
	/// matching Find return null and its assertion fail.
	/// </summary>
	static void Intro()
	{
		GameObject camera = new GameObject("IntroCamera");
		camera.AddComponent(typeof(Camera));
		((GUITexture)camera.AddComponent(typeof(GUITexture))).texture = Scenes.Blank("IntroImage");
		AnimationClip clip = Level.Clip((Animation)camera.AddComponent(typeof(Animation)), "CameraIntroNivel1", 5f);
		string[] steps = { "PlayPiano", "StartCorpse", "SpawnEnergy", "RemoveShoot", "DeleteBossBullets", "ShowName", "LoadMenu" };
		for (int i = 0; i < steps.Length; i++)
		{
			// Each step name becomes an event on the clip at 0.5 seconds times its one-based
			// position, so PlayPiano fires at 0.5 and LoadMenu, the seventh, at 3.5; each calls
			// OnCameraClipEnd with the name as its string parameter.
			clip.AddEvent(new AnimationEvent { time = 0.5f * (i + 1), functionName = "OnCameraClipEnd", stringParameter = steps[i] });
		}
		Level.Sound(new GameObject("BackgroundMusic"), "piano");
		Level.Sound(new GameObject("BackgroundChoir"), "choir");
		// Three sets with suffixes 1 to 3; the test checks pieces from each set, such as Smoke1,
		// Corpse2 and CorpseMesh3.
		for (int i = 1; i < 4; i++)
		{
			new GameObject("FireLineBullet" + i);
			foreach (string body in new[] { "Corpse", "CorpseHead" })
			{
				GameObject corpse = new GameObject(body + i);
				corpse.AddComponent(typeof(Rigidbody));
				// Corpses start kinematic and without gravity, so the test can see them released:
				// it later expects Corpse2 to be non-kinematic and moving toward negative z.
				corpse.rigidbody.isKinematic = true;
				corpse.rigidbody.useGravity = false;
			}
			new GameObject("CorpseMesh" + i).AddComponent(typeof(SkinnedMeshRenderer));
			foreach (string effect in new[] { "Flame", "SparksDone", "Smoke" })
			{
				GameObject fx = new GameObject(effect + i);
				fx.AddComponent(typeof(ParticleEmitter));
				fx.AddComponent(typeof(ParticleRenderer));
			}
			// Every set has a child named Glow, so the test reaches a given one through its
			// Energia parent; each glow starts with its renderer disabled, and the one under
			// Energia3 is expected to be enabled by the last stage.
			GameObject glow = new GameObject("Glow");
			glow.transform.parent = new GameObject("Energia" + i).transform;
			((Renderer)glow.AddComponent(typeof(ParticleRenderer))).enabled = false;
		}
		((Light)new GameObject("BossLight").AddComponent(typeof(Light))).enabled = false;
		// The material with the Transparent shader set here is the one CorpseMesh3 is later
		// expected to carry.
		MovieBands bands = (MovieBands)camera.AddComponent(typeof(MovieBands));
		bands.mainmenuSkin = new GUISkin();
		bands.CorpseMaterial = new Material(Shader.Find("Transparent"));
	}

	[Fact]
	public void IntroPlaysItsEventsAndAKeySkipsToTheMenu()
	{
		// Play.Start returns the game whose Game flags the test reads before and after the skip.
		CAventura game = Play.Start();
		Engine.RegisterLevel("Intro", Intro);
		Application.LoadLevel("Intro");
		// Checks run after 2, then 54, then 155 frames in total, as each Step adds to the last.
		Engine.Step(2);
		Assert.True(game.Game.SequenceActive);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("IntroCamera").animation.isPlaying);
		Assert.Equal(2, Engine.Controls.FindAll(c => c.style == "BlackBackground").Count);
		Assert.True(Play.Drawn("IntroImage"));

		Engine.Step(52);
		Assert.True(GameObject.Find("BackgroundChoir").audio.isPlaying);
		Assert.True(GameObject.Find("BackgroundMusic").audio.isPlaying);
		Assert.False(GameObject.Find("Corpse2").rigidbody.isKinematic);
		Assert.True(GameObject.Find("Corpse2").rigidbody.velocity.z < 0);
		Assert.False(GameObject.Find("CorpseHead2").rigidbody.isKinematic);
		Assert.Equal("Transparent", GameObject.Find("CorpseMesh3").renderer.material.name);

		Engine.Step(101);
		Assert.Equal(0f, GameObject.Find("Smoke1").particleEmitter.maxEmission);
		Assert.False(GameObject.Find("Flame2").renderer.enabled);
		// The pattern fails the assertion both when no ParticleRenderer is found under Energia3
		// and when the one found is disabled.
		Assert.True(GameObject.Find("Energia3").GetComponentInChildren(typeof(ParticleRenderer)) is Renderer glow && glow.enabled);
		// GameObject.Find does not return destroyed objects, so null here means FireLineBullet1
		// was removed during the sequence.
		Assert.Null(GameObject.Find("FireLineBullet1"));
		Assert.True(GameObject.Find("BossLight").light.enabled);
		Assert.True(Play.Drawn("Wizzard 7"));

		// Return is held for exactly one step and then released, so a single press is expected to
		// skip the rest of the intro; the two later steps give the MainMenu level time to load.
		Input.SetKey(KeyCode.Return, true);
		Engine.Step();
		Input.SetKey(KeyCode.Return, false);
		Engine.Step(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(game.Game.MenuActive);
		Assert.False(game.Game.SequenceActive);
	}

	[Fact]
	public void MiniMapTakesItsPictureAndDrawsTheMobilesAndThePlayer()
	{
		CAventura game = Level.Enter();
		Camera main = Camera.main;
		InGameGUIcs gui = (InGameGUIcs)Object.FindObjectOfType(typeof(InGameGUIcs));
		Camera mapCamera = (Camera)new GameObject("MapCamera").AddComponent(typeof(Camera));
		// The map camera starts disabled and must be disabled again after the creator has run, as
		// checked below.
		mapCamera.enabled = false;
		((MiniMapCreator)new GameObject("MiniMapCreator").AddComponent(typeof(MiniMapCreator))).MapCamera = mapCamera;
		RenderSettings.fog = true;

		Assert.True(Play.Drawn("ButtonPause"));
		// After two steps the pause button is no longer drawn, yet the main camera, the GUI and
		// fog are all on and the map camera is off, so anything the creator switches while taking
		// its picture must be back as it was within those steps.
		Engine.Step(2);
		Assert.False(Play.Drawn("ButtonPause"));
		Assert.True(main.enabled && gui.enabled && RenderSettings.fog);
		Assert.False(mapCamera.enabled);
		Engine.Step();
		// The control has no name to search by, so it is found as the texture drawn at y 10: a 100
		// square whose left edge is at 490.
		Assert.Equal(new Rect(490, 10, 100, 100), Engine.Controls.Find(c => c.kind == "Texture" && c.rect.y == 10).rect);

		Transform orc = new GameObject("Orco").transform;
		orc.position = new Vector3(20, 0, 140);
		orc.eulerAngles = new Vector3(0, 90, 0);
		MiniMapMobileElements mobiles = (MiniMapMobileElements)new GameObject("Mobiles").AddComponent(typeof(MiniMapMobileElements));
		mobiles.MobileObjects = new[] { orc };
		mobiles.imgMiniMap = new[] { Scenes.Blank("OrcIcon") };
		MiniMap map = (MiniMap)new GameObject("MiniMap").AddComponent(typeof(MiniMap));
		map.imgMiniMapBack = Scenes.Blank("MapBack");
		map.imgMiniMap = Scenes.Blank("Map");
		map.imgMiniPlayer = Scenes.Blank("MapPlayer");
		map.MiniMapCamPos = new GameObject("MapCenter").transform;
		map.MiniMapCamPos.position = new Vector3(0, 0, 100);
		map.MiniMapMobiles = mobiles;
		// The player's heading is given through its move direction, and the player icon's rotation
		// is checked against it.
		Level.Player.JakAndDexterData.moveDirection = Quaternion.Euler(0, 30, 0) * Vector3.forward;
		Engine.Step(2);

		Assert.Equal(new Rect(490, 4, 106, 106), Play.Control("Map").rect);
		Assert.True(Play.Drawn("MapBack"));
		GuiControl icon = Play.Control("OrcIcon");
		// The map is drawn at (490, 4) and is 106 wide, so its centre is (543, 57); the orc stands
		// 20 along x and 40 along z from MapCenter, which the test expects at one pixel per unit,
		// x to the right and z upward on screen, giving (563, 17).
		Vector2 pivot = new Vector2(543 + 20, 57 - 40);
		Assert.Equal(new Rect(pivot.x - 5, pivot.y - 5, 10, 10), icon.rect);
		// The icon's matrix must leave the pivot where it is, so the icon rotates about its own
		// centre, and it must turn the x axis to (0, -1) for the orc's yaw of 90 degrees.
		Assert.True(Vector3.Distance(new Vector3(pivot.x, pivot.y, 0), icon.matrix.MultiplyPoint(new Vector3(pivot.x, pivot.y, 0))) < 1e-3f);
		Assert.True(Vector3.Distance(new Vector3(0, -1, 0), icon.matrix.MultiplyVector(Vector3.right)) < 1e-4f);
		GuiControl player = Play.Control("MapPlayer");
		// The player icon's rect starts at the map centre rather than being centred on it, and its
		// matrix turns the x axis to (cos 30°, sin 30°) for the 30 degree move direction set
		// above.
		Assert.Equal(new Rect(543, 57, 10, 10), player.rect);
		Assert.True(Vector3.Distance(new Vector3(Mathf.Cos(30 * Mathf.Deg2Rad), Mathf.Sin(30 * Mathf.Deg2Rad), 0), player.matrix.MultiplyVector(Vector3.right)) < 1e-4f);
	}

	[Fact]
	public void TimedLightsMaterialsAndIdleClipsRunByTheirSettings()
	{
		Level.Enter();
		Light lamp = (Light)new GameObject("Lamp").AddComponent(typeof(Light));
		TimedLighting lighting = (TimedLighting)new GameObject("Lighting").AddComponent(typeof(TimedLighting));
		lighting.LuzResaltadora = lamp;
		lighting.TargetPosition = new Vector3(10, 0, 0);
		lighting.ChangeInterval2 = 0.5f;
		Material red = new Material(Shader.Find("Red"));
		Material blue = new Material(Shader.Find("Blue"));
		GameObject sign = new GameObject("Sign");
		((Renderer)sign.AddComponent(typeof(MeshRenderer))).material = red;
		TimedMaterial timed = (TimedMaterial)sign.AddComponent(typeof(TimedMaterial));
		timed.Material1 = red;
		timed.Material2 = blue;
		Light flash = (Light)new GameObject("Flash").AddComponent(typeof(Light));
		flash.gameObject.AddComponent(typeof(FlashingLight));
		GameObject statue = new GameObject("Statue");
		Level.Clip((Animation)statue.AddComponent(typeof(Animation)), "idle", 1f);
		statue.AddComponent(typeof(AutoPlayAnimationCS));
		GameObject sleeper = new GameObject("Sleeper");
		Level.Clip((Animation)sleeper.AddComponent(typeof(Animation)), "idle", 1f);
		sleeper.AddComponent(typeof(PlayerSlowDown));
		GameObject leaf = new GameObject("Leaf");
		leaf.AddComponent(typeof(CBillboard));

		Engine.Step(26);
		// With precision 0 the values are compared after rounding to whole numbers, so any x that
		// rounds to 5 passes: halfway to the TargetPosition x of 10 after 26 steps.
		Assert.Equal(5f, lamp.transform.localPosition.x, 0);
		Assert.Same(blue, sign.renderer.sharedMaterial);
		// By step 52 the lamp is on and back at x 0, by 54 the sign is on Material1 again, and by
		// 78 the lamp is off.
		Engine.Step(26);
		Assert.True(lamp.enabled);
		Assert.Equal(0f, lamp.transform.localPosition.x, 0);
		Engine.Step(2);
		Assert.Same(red, sign.renderer.sharedMaterial);
		Engine.Step(24);
		Assert.False(lamp.enabled);

		// Counts the steps on which Flash changes its enabled state; 3 to 17 changes out of 20
		// accepts a flicker that neither stays still nor toggles on every step.
		int flips = 0;
		for (int i = 0; i < 20; i++)
		{
			bool was = flash.enabled;
			Engine.Step();
			flips += was != flash.enabled ? 1 : 0;
		}
		Assert.InRange(flips, 3, 17);
		// Both objects carry the same one-second idle clip, so the different speeds checked here
		// come from AutoPlayAnimationCS and PlayerSlowDown.
		Assert.True(statue.animation.IsPlaying("idle"));
		Assert.Equal(0.15f, statue.animation["idle"].speed);
		Assert.Equal(WrapMode.Loop, statue.animation["idle"].wrapMode);
		Assert.Equal(0.06f, sleeper.animation["idle"].speed);
		// The leaf's up axis is expected to point at the main camera, within a whole degree after
		// rounding.
		Assert.Equal(0f, Vector3.Angle(leaf.transform.up, Camera.main.transform.position - leaf.transform.position), 0);
	}

	[Fact]
	public void MotionScriptsMoveTheirObjects()
	{
		Level.Enter();
		Rotator spin = Make<Rotator>("Spinner", r =>
		{
			r.Speed = 100;
			r.AutoStart = true;
			r.timeOut = 1;
		});
		Marea tide = (Marea)new GameObject("Tide").AddComponent(typeof(Marea));
		tide.TargetPosition = new Vector3(0, 10, 0);
		tide.ChangeInterval = 2;
		Transform pivot = new GameObject("Pivot").transform;
		CameraOrbit orbit = (CameraOrbit)new GameObject("Orbit").AddComponent(typeof(CameraOrbit));
		orbit.TargetTransform = pivot;
		GameObject probe = Level.Trigger("Probe", new Vector3(0, 100, 300), 2);
		probe.AddComponent(typeof(Rigidbody));
		probe.rigidbody.useGravity = false;
		probe.rigidbody.velocity = new Vector3(40, 0, 0);
		probe.AddComponent(typeof(MinSpaceForCamera));
		Level.Box("Rock", new Vector3(12, 100, 300), new Vector3(10, 10, 10)).tag = "WorldSpawn";

		Engine.Step(26);
		// 26 steps at Speed 100 give 52 degrees, two per step; the tide is halfway to its
		// TargetPosition y of 10.
		Assert.Equal(52f, spin.transform.eulerAngles.y, 0);
		Assert.Equal(5f, tide.transform.localPosition.y, 0);
		// The probe moves at 40 along x toward the WorldSpawn rock, whose near face is at x 7, and
		// is expected to be slowed to 20.
		Assert.Equal(new Vector3(20, 0, 0), probe.rigidbody.velocity);
		Vector3 raised = new Vector3(0, 16, 0);
		// The square root of 19² + 50² is about 53.49; the orbit camera must sit that far from a
		// point 16 above the pivot, to two decimals.
		Assert.Equal(new Vector2(-19, -50).magnitude, Vector3.Distance(orbit.transform.position, raised), 2);
		float yaw = orbit.transform.eulerAngles.y;
		Engine.Step(10);
		// Mathf.Repeat keeps the expected yaw in 0 to 360, as eulerAngles reports it, so 359.5
		// plus 1 is compared as 0.5; ten steps are expected to turn the orbit by one degree.
		Assert.Equal(Mathf.Repeat(yaw + 1, 360), orbit.transform.eulerAngles.y, 2);

		Engine.Step(40);
		// By step 76 the Rotator's timeout of 1 has removed the component, and ten more steps must
		// leave the yaw unchanged, so nothing else turns the spinner.
		Assert.Null(spin.GetComponent(typeof(Rotator)));
		float stopped = spin.transform.eulerAngles.y;
		Assert.InRange(tide.transform.localPosition.y, 7f, 9f);
		Engine.Step(10);
		Assert.Equal(stopped, spin.transform.eulerAngles.y);
	}

	[Fact]
	public void SoundsPlayOnTheirTriggersAndFadeOut()
	{
		Level.Enter();
		GameObject alarm = Level.Trigger("Alarm", new Vector3(0, 10, 300), 20);
		TriggerSound sound = (TriggerSound)alarm.AddComponent(typeof(TriggerSound));
		sound.TheSoundToTrigger = Level.Sound(alarm, "alarm");
		sound.TagFilter = "Player";
		GameObject drum = Level.Box("Drum", new Vector3(0, 10, 500), Vector3.one * 20);
		((TriggerSound)drum.AddComponent(typeof(TriggerSound))).TheSoundToTrigger = Level.Sound(drum, "drum");
		GameObject rock = Level.Box("Rock", new Vector3(0, 10, 700), Vector3.one);
		rock.layer = 8;
		rock.AddComponent(typeof(Rigidbody));
		AudioSource hum = Level.Sound(new GameObject("Hum"), "hum");
		hum.gameObject.AddComponent(typeof(FadeoutAudioSourceCS));
		// Matches sources that are playing the named clip on an object named "One shot audio", the
		// name AudioSource.PlayClipAtPoint gives the sources it creates, so a source on the Alarm
		// or Drum object itself does not match.
		System.Predicate<Object> Playing(string clip)
		{
			return s => ((AudioSource)s).clip.name == clip && ((AudioSource)s).isPlaying && s.name == "One shot audio";
		}

		// Only the player moves into the alarm's trigger and nothing touches the drum yet, so the
		// drum is expected to stay silent after one step.
		Level.Player.transform.position = new Vector3(0, 0, 300);
		Engine.Step();
		AudioSource shot = (AudioSource)System.Array.Find(Object.FindObjectsOfType(typeof(AudioSource)), Playing("alarm"));
		Assert.InRange(shot.volume, 0f, 1f);
		Assert.InRange(shot.pitch, 0f, 2f);
		Assert.InRange(hum.volume, 0.98f, 1f);
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)), Playing("drum"));
		// The drum's top face is at y 20, so the unit rock placed at 22 falls onto it and rests at
		// 20.5; the drum's TriggerSound has no TagFilter, and the rock's landing is expected to
		// play it.
		rock.transform.position = new Vector3(0, 22, 500);
		Engine.Step(30);
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), Playing("drum"));
		Assert.Equal(20.5f, rock.transform.position.y, 1);

		Engine.Step(72);
		// At 103 steps in total the hum has faded to about half; by 213 the fade component has
		// removed itself.
		Assert.Equal(0.5f, hum.volume, 1);
		Engine.Step(110);
		Assert.Null(hum.GetComponent(typeof(FadeoutAudioSourceCS)));
	}

	[Fact]
	public void LifetimesEndOnTimeAndTheImmortalOutlivesLevels()
	{
		CAventura game = Level.Enter();
		// detachChildren is set before the object wakes, so the Ember child is expected to outlive
		// the smoke, unparented.
		TimedObjectDestructorCS smoke = Make<TimedObjectDestructorCS>("Smoke", d =>
		{
			d.timeOut = 0.5f;
			d.detachChildren = true;
		});
		Transform ember = new GameObject("Ember").transform;
		ember.parent = smoke.transform;
		TimedObjectDestructor2 spark = (TimedObjectDestructor2)new GameObject("Spark").AddComponent(typeof(TimedObjectDestructor2));
		// Spark gets its timeout through SetTimeout after waking, while Dust gets its timeout from
		// fields set before waking, with AutoStart.
		spark.SetTimeout(0.3f);
		TimedObjectDestructor2 dust = Make<TimedObjectDestructor2>("Dust", d =>
		{
			d.AutoStart = true;
			d.timeOut = 1;
		});
		new GameObject("Ghost").AddComponent(typeof(Inmortalizer));

		Engine.Step(20);
		// Unity objects convert to false once destroyed: at 20 steps the 0.3 timeout has run out
		// but the 0.5 one has not; by 30 it has, and Dust's timeout of 1 ends by 55.
		Assert.False(spark);
		Assert.True(smoke);
		Engine.Step(10);
		Assert.False(smoke);
		Assert.True(ember);
		Assert.Null(ember.parent);
		Assert.True(dust);
		Engine.Step(25);
		Assert.False(dust);

		// Loading another level is expected to destroy the detached Ember but not the Ghost that
		// carries Inmortalizer.
		Application.LoadLevel("Empty");
		Engine.Step();
		Assert.NotNull(GameObject.Find("Ghost"));
		Assert.Null(GameObject.Find("Ember"));
	}

	[Fact]
	public void SpritesFollowTheirTransformsAndAnimationsEnd()
	{
		Level.Enter();
		LinkedSpriteManager manager = (LinkedSpriteManager)new GameObject("Sprites").AddComponent(typeof(LinkedSpriteManager));
		// Eight slots: the block writes indices 0 to 3 through mv1 to mv4 and the billboard writes
		// 4 to 7, so the two never share a vertex.
		manager.vertices = new Vector3[8];
		manager.UVs = new Vector2[8];
		Transform crate = new GameObject("Crate").transform;
		crate.position = new Vector3(5, 0, 0);
		crate.eulerAngles = new Vector3(0, 90, 0);
		Transform flare = new GameObject("Flare").transform;
		flare.position = new Vector3(0, 10, 0);
		Sprite block = new Sprite { manager = manager, clientTransform = crate, v1 = new Vector3(-1, 1, 0), v2 = new Vector3(-1, -1, 0), v3 = new Vector3(1, -1, 0), v4 = new Vector3(1, 1, 0), mv1 = 0, mv2 = 1, mv3 = 2, mv4 = 3 };
		block.frameCount = 3;
		block.frameRate = 10;
		block.uvSize = new Vector2(0.25f, 1);
		Sprite billboard = new Sprite { manager = manager, clientTransform = flare, v1 = new Vector3(-1, 1, 0), v2 = new Vector3(-1, -1, 0), v3 = new Vector3(1, -1, 0), v4 = new Vector3(1, 1, 0), mv1 = 4, mv2 = 5, mv3 = 6, mv4 = 7 };
		manager.activeBlocks.Add(block);
		manager.activeBillboards.Add(billboard);
		manager.playingAnimations.Add(block);

		Engine.Step(6);
		// The block's corners take the crate's full transform, its 90 degree yaw included, while
		// the billboard's corners are camera-space offsets added to the flare's position, so the
		// billboard faces the camera.
		Assert.Equal(crate.TransformPoint(block.v1), manager.vertices[0]);
		Transform camera = Camera.main.transform;
		Assert.Equal(flare.position + camera.TransformDirection(billboard.v3), manager.vertices[6]);
		Assert.Equal(manager.vertices, manager.mesh.vertices);
		// With uvSize (0.25, 1), the block's second corner is expected at u 0.25 after six steps.
		Assert.Equal(new Vector2(0.25f, 0), manager.UVs[1]);
		Engine.Step(10);
		// Three frames at 10 per second end within 16 steps; the block leaves playingAnimations
		// but stays in activeBlocks, so moving the crate still moves vertex 0.
		Assert.Empty(manager.playingAnimations);
		crate.position = new Vector3(50, 0, 0);
		Engine.Step();
		Assert.Equal(crate.TransformPoint(block.v1), manager.vertices[0]);
	}

	[Fact]
	public void AnimatedGuiPiecesStepAndMorphInTime()
	{
		CAventura game = Level.Enter();
		GUIAnimatedTexture piece = (GUIAnimatedTexture)new GameObject("Piece").AddComponent(typeof(GUIAnimatedTexture));
		piece.tex = Scenes.Animated("Torch");
		piece.tex.animationPosition = new Rect(10, 20, 58, 58);
		piece.button = Scenes.Animated("TorchButton");
		piece.button.padding = new RectOffset(2, 2, 2, 2);
		Engine.Step();
		// The torch is expected as a 64 square at its position rather than the 58 set; the
		// button's 62 is that 58 plus the padding of 2 on each side, and -2 is the padding left of
		// and above 0.
		Assert.Equal(new Rect(10, 20, 64, 64), Play.Control("Torch").rect);
		Assert.Equal(new Rect(-2, -2, 62, 62), Engine.Controls.Find(c => c.kind == "Button" && c.rect.x == -2).rect);

		CGUIAnimatedTexture flame = new CGUIAnimatedTexture { frames = 4, duration = 0.4f };
		CGUIAnimatedTexture once = new CGUIAnimatedTexture { frames = 4, duration = 0.4f, Autoreverse = false };
		flame.Init(0);
		once.Init(0);
		// Collects flame's frame after each of 26 steps: each of the four frames is expected to
		// last five steps, and flame to go from 3 back to 0, while once, with Autoreverse off,
		// still shows 3 at the last step.
		string shown = string.Empty;
		for (int i = 0; i < 26; i++)
		{
			Engine.Step();
			shown += flame.curFrame;
			int last = once.curFrame;
			if (i == 25)
			{
				Assert.Equal(3, last);
			}
		}
		Assert.Equal("00000111112222233333000001", shown);

		GUITimedTextureMorph tile = ((InGameGUIcs)Object.FindObjectOfType(typeof(InGameGUIcs))).imgStats2;
		tile.Keyframes = new[]
		{
			new GUITimedTextureMorphKeyFrame { FadeInDuration = 0.5f, StandDuration = 0.5f, StartValue = Vector2.zero, EndValue = Vector2.one },
			new GUITimedTextureMorphKeyFrame { FadeInDuration = 0.5f, StartValue = Vector2.one, EndValue = new Vector2(0.5f, 0.5f) },
		};
		game.SetStatsActive(true);
		Engine.Step(13);
		// 0.52 is 13 of the 25 steps the first 0.5 second fade is expected to take, so the 106
		// wide control is about 55 wide; at 38 steps it stands at full size, and at 58 it is
		// shrinking toward half, 53.
		Assert.Equal(106 * 0.52f, Play.Control("imgStats2").rect.width, 0);
		Engine.Step(25);
		Assert.Equal(106f, Play.Control("imgStats2").rect.width, 0);
		Engine.Step(20);
		Assert.InRange(Play.Control("imgStats2").rect.width, 55f, 105f);
	}
}
