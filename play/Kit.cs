// Helpers for the scene builders: objects, scripts, prefabs, and blank placeholders for every
// inspector reference that a scene leaves empty (missing art is a blank placeholder).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	public static class Kit
	{
		/// <summary>An active scene object, under parent when given, with the components named.</summary>
		public static GameObject Obj(string name, Transform parent = null, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>A scene object carrying one script.</summary>
		public static T Script<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>A prefab (outside the scene) with a tag and components.</summary>
		public static GameObject Prefab(string name, string tag, params Type[] components)
		{
			GameObject go = new GameObject(name);
			Engine.Prefab(go);
			if (tag != null) go.tag = tag;
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>A prefab carrying one script, set as given; its references then get placeholders.</summary>
		public static GameObject Prefab<T>(string name, string tag, Action<T> set = null) where T : Component
		{
			GameObject go = Prefab(name, tag, typeof(T));
			set?.Invoke(go.GetComponent<T>());
			Fill(go);
			return go;
		}

		/// <summary>An inactive panel object (opened by the scripts with SetActive).</summary>
		public static GameObject Panel(string name, Transform parent = null)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}

		/// <summary>An active child object carrying one widget (label, sprite, slider, grid, bar).</summary>
		public static T Widget<T>(string name, Transform parent) where T : Component
		{
			return Obj(name, parent, typeof(T)).GetComponent<T>();
		}

		/// <summary>An effect prefab that removes itself (EffectsInstantiate) once shown.</summary>
		public static GameObject Effect(string name)
		{
			return Prefab(name, null, typeof(EffectsInstantiate), typeof(MeshRenderer), typeof(tk2dSprite));
		}

		public static GameObject[] Many(int count, Func<int, GameObject> make)
		{
			return Enumerable.Range(1, count).Select(make).ToArray();
		}

		/// <summary>Blank placeholders, as children of the script's object, for each null inspector field
		/// (public or [SerializeField]) of type GameObject, a stand-in component or AudioClip, of every game script under root.
		/// A placeholder GameObject starts inactive (panels, popups); a placeholder component active.</summary>
		public static void Fill(GameObject root)
		{
			Transform[] children = root.transform.Cast<Transform>().ToArray();
			foreach (Component c in root.GetComponents<Component>())
			{
				for (Type type = c.GetType(); type != null && type.Assembly == typeof(NavigationManager).Assembly; type = type.BaseType)
				{
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (f.GetValue(c) is UnityEngine.Object existing && existing != null) continue;
						object placeholder = Placeholder(f.FieldType, f.Name, root.transform);
						if (placeholder != null) f.SetValue(c, placeholder);
					}
				}
			}
			foreach (Transform child in children) Fill(child.gameObject);
		}

		static object Placeholder(Type type, string name, Transform parent)
		{
			if (type == typeof(GameObject))
			{
				GameObject go = Obj(name, parent);
				go.SetActive(false);
				return go;
			}
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Transform)) return Obj(name, parent).transform;
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract)
				return Obj(name, parent, type).GetComponent(type);
			return null;
		}
	}
}
