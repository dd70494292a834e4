using System.IO;
using UnityEngine;

// Drives the game as the player does: starts it from the host's startup scene, clicks drawn
// controls, holds buttons, runs frames.
static class Play
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

	// A fresh start of the host; keepPrefs keeps what an earlier start saved.
	public static CAventura Start(bool keepPrefs = false)
	{
		Engine.Reset();
		Utilidades.SetMenuActiveWhenLoadEndsPosted = false;
		Utilidades.FadeingText = new Utilidades.FadeingText_t();
		PlayerPrefs.path = Prefs;
		if (!keepPrefs)
		{
			File.Delete(Prefs);
		}
		Scenes.Register();
		Engine.LoadLevel("GameStartup");
		Engine.Step(2);
		return Utilidades.GetAventura();
	}

	public static GuiControl Control(string textOrStyle)
	{
		return Engine.Controls.Find(c => c.text == textOrStyle || (string.IsNullOrEmpty(c.text) && c.style == textOrStyle));
	}

	// Presses the mouse on the control drawn with that text (or style), at a fraction of its width.
	public static void Click(string textOrStyle, float across = 0.5f)
	{
		Rect r = Control(textOrStyle).rect;
		Input.mousePosition = new Vector3(r.x + r.width * across, Screen.height - (r.y + r.height / 2), 0f);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	public static bool Drawn(string textOrStyle)
	{
		return Control(textOrStyle) != null;
	}
}
