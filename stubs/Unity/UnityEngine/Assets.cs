// Stand-ins for Unity's assets and silent components: TextAsset and Resources (files under the output's
// Resources/), AudioClip, and the silent AudioSource, Animator and Renderer; Collider2D is a box for triggers.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string candidate in new[] { file, file + ".csv", file + ".txt" })
				if (File.Exists(candidate) && typeof(T) == typeof(TextAsset)) return (T)(Object)new TextAsset(File.ReadAllText(candidate)) { name = Path.GetFileNameWithoutExtension(candidate) };
			return null;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
		public void UnPause() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }

	public abstract class Collider2D : Behaviour
	{
		internal abstract bool Overlaps(Collider2D other);
	}

	/// <summary>A trigger box of the given size (a unit box by default) centred on its object.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Overlaps(Collider2D other)
		{
			Vector2 otherSize = other is BoxCollider2D box ? box.size : Vector2.one;
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) < (size.x + otherSize.x) / 2 && Math.Abs(d.y) < (size.y + otherSize.y) / 2;
		}
	}
}
