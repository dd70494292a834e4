// Stand-in for the Unity engine: Application, Time, Input, Screen, PlayerPrefs, WWW, TextAsset,
// Debug and the editor-only Gizmos. Input is set by the host or a test for the next frame step.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum SystemLanguage { English, Spanish, Unknown }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isLoadingLevel
		{
			get { return Engine.LevelPending; }
		}

		// Follows the current UI culture: Spanish for "es", English otherwise.
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es" ? SystemLanguage.Spanish : SystemLanguage.English; }
		}

		// Every level counts as part of the build and fully streamed.
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return true;
		}

		public static float GetStreamProgressForLevel(string levelName)
		{
			return 1f;
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		/// <summary>
		/// Does nothing, so the program runs on, where Unity's player would exit.
		/// </summary>
		public static void Quit()
		{
		}

		// The web page is not here: what the game says to it is recorded.
		public static void ExternalEval(string script)
		{
			Engine.PageCalls.Add("ExternalEval: " + script);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.PageCalls.Add("ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
		public static int frameCount;
		static float levelLoadTime;

		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}

		internal static void BeginFrame()
		{
			frameCount++;
			// Each frame lasts exactly fixedDeltaTime times timeScale, 0.02 s at scale 1, and
			// realtimeSinceStartup gains 0.02 s whatever the wall clock does; Unity measures both
			// from real frame time.
			deltaTime = fixedDeltaTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += fixedDeltaTime;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool cleared;
		static string typed = string.Empty;
		static string typedNext = string.Empty;

		public static Vector3 mousePosition;

		// Characters typed for the next frame, given to the focused text field.
		public static string inputString
		{
			get { return cleared ? string.Empty : typed; }
			set { typedNext = value; }
		}

		// Host and tests: hold or release a named button ("Jump", "Fire", ...).
		public static void SetButton(string buttonName, bool isHeld)
		{
			Set("button:" + buttonName, isHeld);
		}

		public static void SetKey(KeyCode key, bool isHeld)
		{
			Set("key:" + key, isHeld);
		}

		public static void SetMouseButton(int button, bool isHeld)
		{
			Set("mouse:" + button, isHeld);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		static void Set(string name, bool isHeld)
		{
			if (isHeld)
			{
				if (held.Add(name))
				{
					pressed.Add(name);
				}
			}
			else
			{
				held.Remove(name);
			}
		}

		internal static void BeginFrame()
		{
			down = pressed;
			pressed = new HashSet<string>();
			typed = typedNext;
			typedNext = string.Empty;
			cleared = false;
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			down.Clear();
			axes.Clear();
			typed = typedNext = string.Empty;
			cleared = false;
			mousePosition = Vector3.zero;
		}

		static bool Held(string name)
		{
			return !cleared && held.Contains(name);
		}

		static bool Down(string name)
		{
			return !cleared && down.Contains(name);
		}

		public static float GetAxis(string axisName)
		{
			// An axis never set reads 0 here, where Unity throws for an axis missing from its
			// input settings; a set value also holds at once with no smoothing, so GetAxisRaw
			// below gives the same.
			return !cleared && axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		/// <summary>
		/// A button never set reads false here, where Unity throws for a button not defined in its
		/// input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return Held("button:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down("button:" + buttonName); }
		public static bool GetKey(KeyCode key) { return Held("key:" + key); }
		public static bool GetKeyDown(KeyCode key) { return Down("key:" + key); }
		public static bool GetMouseButton(int button) { return Held("mouse:" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse:" + button); }

		internal static bool MouseClicked
		{
			get { return down.Contains("mouse:0"); }
		}

		// Everything reads as released for the rest of this frame.
		public static void ResetInputAxes()
		{
			cleared = true;
		}
	}

	public static class Screen
	{
		public static int width = 600;
		public static int height = 450;
		public static bool lockCursor;
		public static bool showCursor = true;
	}

	// Kept in a small text file (one "key<TAB>kind<TAB>value" line each), so values survive a restart.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Load()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 3)
					{
						values[parts[0]] = parts[2];
					}
				}
			}
			return values;
		}

		public static bool HasKey(string key)
		{
			return Load().ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return Load().TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> values = Load();
			values[key] = value.ToString(CultureInfo.InvariantCulture);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "\tint\t" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	// A real HTTP GET; a coroutine that yields it resumes once the reply (or the error) is in.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;
		string failure;

		public WWW(string url)
		{
			request = Task.Run(async () =>
			{
				HttpResponseMessage reply = await client.GetAsync(url);
				reply.EnsureSuccessStatusCode();
				return await reply.Content.ReadAsStringAsync();
			});
		}

		internal void Wait()
		{
			try
			{
				request.Wait();
			}
			catch (AggregateException e)
			{
				failure = e.InnerException.Message;
			}
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string text
		{
			get { return request.IsCompletedSuccessfully ? request.Result : string.Empty; }
		}

		public string error
		{
			get
			{
				if (request.IsFaulted && failure == null)
				{
					Wait();
				}
				return failure;
			}
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Drops the message, where Unity writes it to the console and the player log.
		/// </summary>
		public static void Log(object message)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	// Editor drawing: nothing is drawn here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
