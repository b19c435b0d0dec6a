// The typed commands of the start: what a player does on the device, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Play
{
	public static class Commands
	{
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			try
			{
				switch (words[0])
				{
					case "show": return Show(words.Length > 1 ? words[1] : null);
					case "press": return Press(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
					case "tap": return Tap(Find(words[1]));
					case "drag": return Drag(Find(words[1]), Num(words[2]), Num(words[3]));
					case "type": Find(words[1]).GetComponent<UIInput>().value = words.Length > 2 ? string.Join(" ", words.Skip(2)) : ""; return "";
					case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Step(); return "";
					case "wait": Engine.Run(Num(words[1])); return "";
					default: return "unknown command: " + words[0] + "\n";
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException || e is FormatException)
			{
				return "error: " + e.Message + "\n";
			}
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>PATH as GameObject.Find takes it; NAME#N is the Nth active object of that name.</summary>
		public static GameObject Find(string path)
		{
			GameObject go;
			int hash = path.LastIndexOf('#');
			if (hash < 0) go = GameObject.Find(path);
			else
			{
				string name = path.Substring(0, hash);
				int n = int.Parse(path.Substring(hash + 1));
				go = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
			}
			if (go == null) throw new ArgumentException("no active object " + path);
			return go;
		}

		/// <summary>A tap on a button: METHOD called on the object's scripts (NGUI onClick), then a frame.</summary>
		public static string Press(GameObject go, string method, string arg)
		{
			object value = arg == null ? null : int.TryParse(arg, out int i) ? (object)i : arg;
			if (!Engine.Receives(go, method, value != null)) return "no method " + method + " on " + go.name + "\n";
			Engine.StartPending();
			go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			return "";
		}

		/// <summary>A tap on a world object: OnMouseDown and OnMouseUp, or NGUI's OnClick.</summary>
		public static string Tap(GameObject go)
		{
			Engine.StartPending();
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			if (Engine.Receives(go, "OnMouseDown", false) || Engine.Receives(go, "OnMouseUp", false))
			{
				go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
			else go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			return "";
		}

		public static string Drag(GameObject go, float x, float y)
		{
			Engine.StartPending();
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
			go.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			return "";
		}

		/// <summary>The scene name, then each active object under PATH (or every root) with its label text, sprite name or value.</summary>
		public static string Show(string path)
		{
			StringBuilder sb = new StringBuilder("scene " + Engine.ActiveScene + "\n");
			if (path != null) Describe(Find(path).transform, 0, sb);
			else foreach (GameObject root in Engine.Roots()) Describe(root.transform, 0, sb);
			return sb.ToString();
		}

		static void Describe(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.name);
			GameObject go = t.gameObject;
			if (go.tag != "Untagged") sb.Append(" [").Append(go.tag).Append(']');
			if (go.GetComponent<UILabel>() is UILabel label) sb.Append(" \"").Append(label.text).Append('"');
			if (go.GetComponent<UISprite>() is UISprite sprite) sb.Append(" (").Append(sprite.spriteName).Append(')');
			if (go.GetComponent<tk2dSprite>() is tk2dSprite tk) sb.Append(" (").Append(tk.spriteName).Append(')');
			if (go.GetComponent<UISlider>() is UISlider slider) sb.Append(" slider=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			if (go.GetComponent<tk2dUIProgressBar>() is tk2dUIProgressBar bar) sb.Append(" bar=").Append(bar.Value.ToString("0.##", CultureInfo.InvariantCulture));
			if (go.GetComponent<Collider2D>() != null) sb.Append(" at ").Append(t.position.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(',').Append(t.position.y.ToString("0.##", CultureInfo.InvariantCulture));
			if (go.GetComponent<UIInput>() is UIInput input) sb.Append(" input=\"").Append(input.value).Append('"');
			sb.Append('\n');
			foreach (Transform child in t) Describe(child, depth + 1, sb);
		}
	}
}
