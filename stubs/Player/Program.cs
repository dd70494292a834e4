// Stand-in for the Unity player: starts the game from its startup scene, runs frames and reads one
// command a line from standard input; after each it prints what the GUI drew and what the game said
// to the web page.
//   click X Y     a mouse click at GUI point (X, Y), top-left origin
//   press NAME    a key (KeyCode name) or named button held for one frame
//   axis NAME V   sets an input axis until changed
//   type TEXT     text typed in the next frame
//   step N        runs N frames (a bare number does the same)
//   send OBJECT METHOD VALUE   the web page's reply: a SendMessage to the named object
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string address = Environment.GetEnvironmentVariable("HIGHSCORES_URL");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--highscores")
			{
				address = args[i + 1];
			}
		}
		if (!string.IsNullOrEmpty(address))
		{
			Scenes.HighScoresAddress = address.TrimEnd('/');
		}
		Scenes.Register();
		Engine.LoadLevel("GameStartup");
		Engine.Step();
		int said = 0;
		Print(ref said);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			switch (words[0])
			{
				case "click":
					Input.mousePosition = new Vector3(float.Parse(words[1]), Screen.height - float.Parse(words[2]), 0f);
					Input.SetMouseButton(0, true);
					Engine.Step();
					Input.SetMouseButton(0, false);
					break;
				case "press":
					Hold(words[1], true);
					Engine.Step();
					Hold(words[1], false);
					break;
				case "axis":
					Input.SetAxis(words[1], float.Parse(words[2]));
					break;
				case "type":
					Input.inputString = words.Length > 1 ? line.Trim().Substring(5) : string.Empty;
					Engine.Step();
					break;
				case "send":
					string[] reply = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
					GameObject target = GameObject.Find(reply[1]);
					if (target == null)
					{
						Console.WriteLine("send: no object " + reply[1]);
						continue;
					}
					target.SendMessage(reply[2], reply.Length > 3 ? reply[3] : string.Empty);
					Engine.Step();
					break;
				case "step":
					Engine.Step(int.Parse(words[1]));
					break;
				default:
					Engine.Step(int.Parse(words[0]));
					break;
			}
			Print(ref said);
		}
	}

	static void Hold(string name, bool held)
	{
		if (Enum.TryParse(name, out KeyCode key))
		{
			Input.SetKey(key, held);
		}
		else
		{
			Input.SetButton(name, held);
		}
	}

	static void Print(ref int said)
	{
		Console.WriteLine("-- frame " + Time.frameCount + ", level " + Application.loadedLevelName);
		foreach (GuiControl c in Engine.Controls)
		{
			if (c.kind != "Texture")
			{
				Console.WriteLine(c);
			}
		}
		for (; said < Engine.PageCalls.Count; said++)
		{
			Console.WriteLine("page: " + Engine.PageCalls[said]);
		}
	}
}
