// Stand-in for the Unity player's scenes: the startup scenes built in code, with the inspector data
// of their objects in its plainest working form. Missing art is a blank placeholder.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	// Objectives per act, as many as CAventura.SetLanguage writes texts for.
	static readonly int[] ObjectivesPerAct = { 1, 1, 2, 2, 2, 2, 3, 4, 5, 7, 1, 0, 0, 1 };

	// The high-score service the game talks to (the host's setting).
	public static string HighScoresAddress = "http://127.0.0.1:5080";

	public static void Register()
	{
		Engine.RegisterLevel("GameStartup", GameStartup);
		Engine.RegisterLevel("MainMenu", MainMenu);
	}

	// The "Game" object (kept across levels) and the object that opens the main menu.
	public static void GameStartup()
	{
		GameObject game = new GameObject("Game");
		CharacterInfo player = (CharacterInfo)game.AddComponent(typeof(CharacterInfo));
		CAventura aventura = (CAventura)game.AddComponent(typeof(CAventura));
		HighScores highScores = (HighScores)game.AddComponent(typeof(HighScores));
		AudioSource music = (AudioSource)game.AddComponent(typeof(AudioSource));
		music.clip = new AudioClip("MenuMusic", 60f);
		music.loop = true;
		highScores.GetHighScoresUrl = HighScoresAddress + "/wc_ghs.aspx";
		highScores.PostHighScoresUrl = HighScoresAddress + "/wc_shs.aspx";
		aventura.PlayerCharacter = player;
		aventura.highScores = highScores;
		aventura.MenuMusic = music;
		aventura.EndingMusic = new AudioClip("EndingMusic", 60f);
		aventura.PlayerName = string.Empty;
		aventura.GlobalScore = new CAventura.PlayerScore_c();
		aventura.LocalizationTexs = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization.ini")));
		aventura.TexRepository = new Texture2D[] { Blank("ObjectiveIcon") };
		aventura.VientoIcon = Animated("VientoIcon");
		aventura.FuegoIcon = Animated("FuegoIcon");
		aventura.TruenoIcon = Animated("TruenoIcon");
		aventura.Acts = new CAventura.Acto_c[ObjectivesPerAct.Length];
		for (int a = 0; a < ObjectivesPerAct.Length; a++)
		{
			aventura.Acts[a] = new CAventura.Acto_c { Ordinal = a, Denominacion = string.Empty, Descripcion = string.Empty, Objetivos = new CAventura.Objetivo_c[ObjectivesPerAct[a]], PlayerScore = new CAventura.PlayerScore_c() };
			for (int o = 0; o < ObjectivesPerAct[a]; o++)
			{
				aventura.Acts[a].Objetivos[o] = Objective();
			}
		}
		foreach (int a in new int[] { 6, 9 })
		{
			CAventura.Objetivo_c talk = aventura.Acts[a].Objetivos[1];
			talk.Tipo = CAventura.TipoDeObjetivo.HablarCon;
			talk.Cosa = "Sacerdote";
			talk.Cantidad = 1;
			talk.HablarConData.Texto = new string[4];
			talk.HablarConData.Audio = new string[4];
		}
		Templates(aventura);
		new GameObject("GameStartup").AddComponent(typeof(GameStartup));
	}

	// The prefabs the Game object instantiates in every level: bullets, their endings, the coin and
	// the node labels.
	static void Templates(CAventura game)
	{
		game.VientoBulletTemplate = Bullet("VientoBullet");
		game.FuegoBulletTemplate = Bullet("FuegoBullet");
		game.TruenoBulletTemplate = Bullet("TruenoBullet");
		GameObject coin = Prefab("Coin", typeof(Rigidbody), typeof(SphereCollider), typeof(CoinAI));
		coin.rigidbody.useGravity = false;
		coin.collider.isTrigger = true;
		GameObject spin = new GameObject("CoinMesh");
		spin.transform.parent = coin.transform;
		((Animation)spin.AddComponent(typeof(Animation))).clip = new AnimationClip("spin", 1f) { wrapMode = WrapMode.Loop };
		game.CoinTemplate = coin;
		game.CoinEndingTemplate = Prefab("CoinEnding", typeof(AudioSource));
		game.CoinEndingTemplate.audio.clip = new AudioClip("coin", 1f);
		game.FireLineEndingTemplate = Prefab("FireLineEnding");
		GameObject wave = Prefab("WaveBullet", typeof(BulletWaveCollisionMonitorCS));
		GameObject ring = new GameObject("WaveMesh");
		ring.transform.parent = wave.transform;
		((MeshFilter)ring.AddComponent(typeof(MeshFilter))).sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(200, 10, 200)) };
		((BulletWaveCollisionMonitorCS)wave.GetComponent(typeof(BulletWaveCollisionMonitorCS))).WaveMesh = ring;
		game.WaveBulletTemplate = wave;
		game.AirBombBulletTemplate = Prefab("AirBomb", typeof(Rigidbody), typeof(SphereCollider), typeof(BulletAirBombCollisionMonitorCS));
		game.AirBombBulletTemplate.collider.isTrigger = true;
		game.FireLineBulletTemplate = Bullet("FireLineBullet");
		UnityEngine.Object.DestroyImmediate(game.FireLineBulletTemplate.GetComponent(typeof(BulletCollisionMonitorCS)));
		game.FireLineBulletTemplate.AddComponent(typeof(BulletFireLineCollisionMonitorCS));
		game.WaveEndingTemplate = Prefab("WaveEnding");
		game.AirBombEndingTemplate = Prefab("AirBombEnding");
		game.VientoEndingTemplate = Prefab("VientoEnding");
		game.FuegoEndingTemplate = Prefab("FuegoEnding");
		game.TruenoEndingTemplate = Prefab("TruenoEnding");
		game.TDTextTemplate = Prefab("TDText", typeof(TextMesh));
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject g = Engine.Prefab(name);
		foreach (Type t in components)
		{
			g.AddComponent(t);
		}
		return g;
	}

	static GameObject Bullet(string name)
	{
		GameObject g = Prefab(name, typeof(Rigidbody), typeof(SphereCollider), typeof(BulletCollisionMonitorCS));
		g.rigidbody.useGravity = false;
		g.collider.isTrigger = true;
		return g;
	}

	public static CAventura.Objetivo_c Objective()
	{
		CAventura.Objetivo_c.ObjetivoHablarCon_c talk = new CAventura.Objetivo_c.ObjetivoHablarCon_c { Texto = new string[0], Audio = new string[0], TextoPostMortem = string.Empty, AudioPostMortem = string.Empty, InvokeAfter = string.Empty };
		return new CAventura.Objetivo_c { Descripcion = string.Empty, Cosa = string.Empty, MensajePuzzleIncompleto = string.Empty, HablarConData = talk };
	}

	// The menu's GUI and the two cameras Utilidades switches.
	public static void MainMenu()
	{
		Gui();
		new GameObject("Menu_Camera").AddComponent(typeof(Camera));
		GameObject main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		main.AddComponent(typeof(Camera));
	}

	// The in-game GUI with blank art for its items.
	public static InGameGUIcs Gui()
	{
		GameObject g = new GameObject("InGameGUI");
		InGameGUIcs gui = (InGameGUIcs)g.AddComponent(typeof(InGameGUIcs));
		gui.mainmenuSkin = new GUISkin();
		foreach (System.Reflection.FieldInfo f in typeof(InGameGUIcs).GetFields())
		{
			if (f.FieldType == typeof(Texture2D))
			{
				f.SetValue(gui, Blank(f.Name));
			}
			else if (f.FieldType == typeof(GUIAnimatedItem))
			{
				f.SetValue(gui, Animated(f.Name));
			}
			else if (f.FieldType == typeof(GUITimedTextureMorph))
			{
				GUITimedTextureMorph morph = (GUITimedTextureMorph)g.AddComponent(typeof(GUITimedTextureMorph));
				morph.SourceTexture = Blank(f.Name);
				morph.Icono = Animated(f.Name + "Icon");
				morph.Keyframes = new GUITimedTextureMorphKeyFrame[] { new GUITimedTextureMorphKeyFrame { FadeInDuration = 0.5f, StandDuration = 2f, StartValue = Vector2.one, EndValue = Vector2.one } };
				f.SetValue(gui, morph);
			}
		}
		gui.iconRepository = new GUIAnimatedItem[] { Animated("RunIcon"), Animated("ShieldIcon") };
		return gui;
	}

	public static Texture2D Blank(string name)
	{
		return new Texture2D(64, 64) { name = name };
	}

	public static GUIAnimatedItem Animated(string name)
	{
		return new GUIAnimatedItem { texture = new CGUIAnimatedTexture { texture = Blank(name), frames = 1, frames_per_row = 1, duration = 1f }, animationPosition = new Rect(0, 0, 58, 58), padding = new RectOffset() };
	}
}
