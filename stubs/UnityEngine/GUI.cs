// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is rendered: each control of the
// frame's OnGUI passes is recorded (kind, screen rect, text, style name) in Engine.Controls, and a
// mouse press of the frame makes the first control under it act.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GuiControl
	{
		public string kind;
		public Rect rect;
		public string text;
		public string style;
		public Matrix4x4 matrix;

		public override string ToString()
		{
			return kind + " \"" + (string.IsNullOrEmpty(text) ? style : text).Replace("\n", "\\n") + "\" [" + rect.x + "," + rect.y + "," + rect.width + "," + rect.height + "]";
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public bool stretchWidth;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal.textColor = other.normal.textColor;
			alignment = other.alignment;
			stretchWidth = other.stretchWidth;
		}
	}

	public class GUISkin : ScriptableObject
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		// Every name gives a style of that name.
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle style))
			{
				style = new GUIStyle { name = styleName };
				styles[styleName] = style;
			}
			return style;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		internal static List<Vector2> offsets = new List<Vector2>();
		static bool clickPending;
		static Vector2 clickPoint;
		static string nextName;
		static string focused;

		public static GUISkin skin = defaultSkin;
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		internal static void BeginFrame()
		{
			Engine.Controls.Clear();
			clickPending = Input.MouseClicked;
			clickPoint = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		// Each OnGUI call starts with the default skin, colour and matrix.
		internal static void BeginPass()
		{
			skin = defaultSkin;
			color = Color.white;
			matrix = Matrix4x4.identity;
			offsets.Clear();
			GUILayout.groups.Clear();
			nextName = null;
		}

		internal static void Reset()
		{
			BeginPass();
			clickPending = false;
			focused = null;
			Engine.Controls.Clear();
		}

		static Vector2 Offset
		{
			get { return offsets.Count == 0 ? Vector2.zero : offsets[offsets.Count - 1]; }
		}

		// Records a control; true when the frame's mouse press falls on it and it takes the press.
		internal static bool Record(string kind, Rect rect, string text, GUIStyle style, bool clickable, out string controlName)
		{
			Vector2 o = Offset;
			Rect screen = new Rect(rect.x + o.x, rect.y + o.y, rect.width, rect.height);
			Engine.Controls.Add(new GuiControl { kind = kind, rect = screen, text = text, style = style == null ? kind.ToLowerInvariant() : style.name, matrix = matrix });
			controlName = nextName;
			nextName = null;
			// The press is tested against the group-shifted rect only: the matrix is stored on the
			// record but never applied. Unity maps the mouse through GUI.matrix, so here a rotated
			// or scaled control takes clicks where it would sit untransformed.
			if (clickable && clickPending && screen.Contains(clickPoint))
			{
				clickPending = false;
				return true;
			}
			return false;
		}

		internal static float ClickX(Rect rect)
		{
			return (clickPoint.x - Offset.x - rect.x) / rect.width;
		}

		internal static string TypeInto(string text, int maxLength, string controlName, bool clicked)
		{
			string name = controlName ?? string.Empty;
			if (clicked)
			{
				focused = name;
			}
			if (focused == name)
			{
				foreach (char ch in Input.inputString)
				{
					text = ch == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + ch;
				}
			}
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style, false, out _);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text, style, false, out _);
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Record("Button", position, text, style, true, out _);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, image == null ? string.Empty : image.name, null, false, out _);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			// scaleMode, alphaBlend and imageAspect are ignored here, while Unity uses them to fit
			// and blend the image inside the rect.
			DrawTexture(position, image);
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 o = Offset;
			offsets.Add(new Vector2(o.x + position.x, o.y + position.y));
		}

		public static void EndGroup()
		{
			offsets.RemoveAt(offsets.Count - 1);
		}

		public static void SetNextControlName(string name)
		{
			nextName = name;
		}

		public static void FocusControl(string name)
		{
			focused = name;
		}

		public static string GetNameOfFocusedControl()
		{
			return focused ?? string.Empty;
		}
	}

	// Layout: an area stacks its controls downwards at full width; a horizontal group puts them
	// side by side, each as wide as its text.
	public static class GUILayout
	{
		internal class Group
		{
			public bool horizontal;
			public float x;
			public float y;
			public float width;
			public float height;
		}

		internal static List<Group> groups = new List<Group>();
		const float Spacing = 2f;

		static Group Top
		{
			get
			{
				if (groups.Count == 0)
				{
					groups.Add(new Group { width = Screen.width });
				}
				return groups[groups.Count - 1];
			}
		}

		static Rect Next(float width, float height)
		{
			Group g = Top;
			Rect r;
			if (g.horizontal)
			{
				r = new Rect(g.x, g.y, width, height);
				g.x += width + Spacing;
				g.height = Mathf.Max(g.height, height);
			}
			else
			{
				r = new Rect(g.x, g.y, g.width, height);
				g.y += height + Spacing;
			}
			return r;
		}

		static float TextWidth(string text)
		{
			int longest = 0;
			foreach (string line in text.Split('\n'))
			{
				longest = Math.Max(longest, line.Length);
			}
			// Sizes come from character counts, not from the style's font as in Unity: each
			// character is 8 wide, plus 12, with a minimum of 24, and each line is 20 high. For
			// example, "Play" gives 4 * 8 + 12 = 44 wide by 20 high.
			return Mathf.Max(24f, longest * 8f + 12f);
		}

		static float TextHeight(string text)
		{
			return 20f * text.Split('\n').Length;
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.BeginGroup(screenRect);
			groups.Add(new Group { width = screenRect.width });
		}

		public static void EndArea()
		{
			groups.RemoveAt(groups.Count - 1);
			GUI.EndGroup();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			Group parent = Top;
			// Layout options such as widths are ignored here and in every other GUILayout call,
			// whereas Unity applies them to the control's size.
			groups.Add(new Group { horizontal = true, x = parent.x, y = parent.y });
		}

		public static void EndHorizontal()
		{
			Group g = Top;
			groups.RemoveAt(groups.Count - 1);
			Next(g.x - Top.x, g.height);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(Next(TextWidth(text), TextHeight(text)), text, style);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(Next(TextWidth(text), TextHeight(text)), text, style);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Record(value ? "Toggle(on)" : "Toggle(off)", Next(TextWidth(text) + 12f, 20f), text, null, true, out _) ? !value : value;
		}

		public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
		{
			float width = 0f;
			foreach (string text in texts)
			{
				width += TextWidth(text);
			}
			Rect r = Next(width, 20f);
			if (GUI.Record("Toolbar", r, string.Join("|", texts), style, true, out _))
			{
				selected = Mathf.Clamp((int)(GUI.ClickX(r) * texts.Length), 0, texts.Length - 1);
			}
			return selected;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			Rect r = Next(100f, 20f);
			if (GUI.Record("Slider", r, value.ToString(System.Globalization.CultureInfo.InvariantCulture), slider, true, out _))
			{
				value = Mathf.Lerp(leftValue, rightValue, GUI.ClickX(r));
			}
			return value;
		}

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			bool clicked = GUI.Record("TextField", Next(Mathf.Max(100f, TextWidth(text)), 20f), text, style, true, out string name);
			return GUI.TypeInto(text, maxLength, name, clicked);
		}
	}
}
