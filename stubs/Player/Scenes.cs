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
		new GameObject("GameStartup").AddComponent(typeof(GameStartup));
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
