/*
 * Builds a playable act in code instead of a scene file, and exposes the built player and camera
 * through static fields for tests to drive. Enter starts the game, registers Build (plus any extra
 * setup) as the loader for "Nivel1", and clicks Play. The Box, Trigger, Body, Clip and Sound
 * helpers give each test the same colliders, animations and audio the game scripts look up by name
 * or tag.
 */
using System;
using UnityEngine;

// Act 1's level as its scene would hold it: root, ground, spawn point, player, camera and the
// in-game GUI. Entered from the main menu as a player does.
static class Level
{
	/// <summary>
	/// Set by Build on every level load, so after a reload these point at the new player and
	/// camera.
	/// </summary>
	public static TPSPlayerCharacterCS Player;
	public static TPSCameraControllerCS Camera;

	/// <summary>
	/// The extra setup runs after Build, so it can use Level.Player. The 110 frames cover the delay
	/// before the in-game GUI turns on, which MenuTests places between 95 and 105 frames.
	/// </summary>
	public static CAventura Enter(Action extra = null)
	{
		CAventura game = Play.Start();
		Engine.RegisterLevel("Nivel1", () =>
		{
			Build(game);
			if (extra != null)
			{
				extra();
			}
		});
		Play.Click("ButtonPlay");
		Engine.Step(110);
		return game;
	}

	public static CAventura.Objetivo_c Goal(CAventura.TipoDeObjetivo type, string thing, int count)
	{
		CAventura.Objetivo_c goal = Scenes.Objective();
		goal.Tipo = type;
		goal.Cosa = thing;
		goal.Cantidad = count;
		return goal;
	}

	/// <summary>
	/// A cube of side size whose collider only reports overlaps. For example, centered at y 10 with
	/// size 20 it spans y 0 to 20 and overlaps a player standing on the ground.
	/// </summary>
	public static GameObject Trigger(string name, Vector3 position, float size)
	{
		GameObject g = Box(name, position, Vector3.one * size);
		g.collider.isTrigger = true;
		return g;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		((BoxCollider)g.AddComponent(typeof(BoxCollider))).size = size;
		return g;
	}

	/// <summary>
	/// Clips default to playing once. Callers pass WrapMode.Loop for idle and movement clips.
	/// </summary>
	public static AnimationClip Clip(Animation animation, string name, float length, WrapMode wrap = WrapMode.Once)
	{
		AnimationClip clip = new AnimationClip(name, length) { wrapMode = wrap };
		animation.AddClip(clip, name);
		return clip;
	}

	// A character's body as a level holds it, left inactive for its scripts: tag, place, a box on its
	// feet, a rigidbody and its clips (idle and walk loop; hurt is short).
	public static void Body(GameObject g, string tag, Vector3 position, float yaw, float width, params string[] clips)
	{
		// Kept inactive so the character's scripts do not start before they are set up.
		g.active = false;
		g.tag = tag;
		g.transform.position = position;
		g.transform.eulerAngles = new Vector3(0, yaw, 0);
		BoxCollider body = (BoxCollider)g.AddComponent(typeof(BoxCollider));
		// Centering the 50-high box at 25 puts its bottom at the object's origin, from y 0 to 50.
		body.center = new Vector3(0, 25, 0);
		body.size = new Vector3(width, 50, width);
		g.AddComponent(typeof(Rigidbody));
		Animation animation = (Animation)g.AddComponent(typeof(Animation));
		Clip(animation, "idle", 1f, WrapMode.Loop);
		Clip(animation, "walk", 1f, WrapMode.Loop);
		foreach (string clip in clips)
		{
			Clip(animation, clip, clip == "hurt" ? 0.5f : 1f);
		}
	}

	public static AudioSource Sound(GameObject g, string clip)
	{
		AudioSource source = (AudioSource)g.AddComponent(typeof(AudioSource));
		source.clip = new AudioClip(clip, 1f);
		return source;
	}

	public static void Build(CAventura game)
	{
		// The level root is named after the current act, for example "Nivel2" when NumeroActo is
		// 2.
		new GameObject("Nivel" + game.NumeroActo);
		// The ground is 10 thick and centered at y -5, so its top is y 0. Tests expect a landed
		// player to sit at y 0.
		GameObject ground = Box("Ground", new Vector3(0, -5, 0), new Vector3(4000, 10, 4000));
		ground.tag = "WorldSpawn";
		ground.layer = 8;
		GameObject spawn = new GameObject("PlayerSpawn");
		spawn.tag = "PlayerSpawn";
		// Tests expect the player to appear at (0, 0, 100).
		spawn.transform.position = new Vector3(0, 0, 100);
		spawn.AddComponent(typeof(PlayerLocator));

		GameObject p = new GameObject("Player");
		p.tag = "Player";
		CharacterController body = (CharacterController)p.AddComponent(typeof(CharacterController));
		// With a center of 10 and a height of 20, the controller spans y 0 to 20 above the
		// player's origin.
		body.center = new Vector3(0, 10, 0);
		body.radius = 5;
		body.height = 20;
		Animation animation = (Animation)p.AddComponent(typeof(Animation));
		foreach (string loop in new[] { "wcidle", "wcwalk", "wctrote", "wcrun" })
		{
			Clip(animation, loop, 1f, WrapMode.Loop);
		}
		Clip(animation, "wcjump", 1.1f);
		Clip(animation, "wcfire1", 1.4f);
		Clip(animation, "wcpick", 1.4f);
		GameObject shield = new GameObject("Shield");
		shield.transform.parent = p.transform;
		shield.active = false;
		GameObject hand = new GameObject("LeftHand");
		hand.tag = "PlayerLeftHand";
		hand.transform.parent = p.transform;
		GameObject legs = new GameObject("Legs");
		legs.tag = "PlayerLegs";
		legs.transform.parent = p.transform;
		((Renderer)legs.AddComponent(typeof(SkinnedMeshRenderer))).materials = new Material[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		GameObject attach = new GameObject("CameraAttach");
		attach.tag = "CameraAttach";
		attach.transform.parent = p.transform;
		// The camera target and line-of-sight target sit 15 above the player's feet.
		attach.transform.localPosition = new Vector3(0, 15, 0);
		Player = (TPSPlayerCharacterCS)p.AddComponent(typeof(TPSPlayerCharacterCS));
		Player.StepsAudio = Sound(p, "steps");
		Player.StepsAudio.loop = true;
		// Walking reuses the steps clip, and RunClip is a separate clip named "run", so tests can
		// see which one is playing.
		Player.WalkClip = Player.StepsAudio.clip;
		Player.RunClip = new AudioClip("run", 1f);
		Player.Icon = Scenes.Blank("PlayerIcon");
		Player.SelfProtectShield = shield;

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 40, 20);
		cam.AddComponent(typeof(UnityEngine.Camera));
		Camera = (TPSCameraControllerCS)cam.AddComponent(typeof(TPSCameraControllerCS));
		((FadeoutLineOfSightCS)cam.AddComponent(typeof(FadeoutLineOfSightCS))).target = attach.transform;

		Scenes.Gui().PlayerInstance = Player;
		GameObject fade = new GameObject("FadeoutContainer");
		fade.AddComponent(typeof(GUITexture));
		Clip((Animation)fade.AddComponent(typeof(Animation)), "FadeoutTrick", 1f);
		Clip(fade.animation, "FadeinTrick", 1f);
		Sound(new GameObject("BackgroundMusic"), "music").loop = true;
	}
}
