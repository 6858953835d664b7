// Stand-in for the Unity engine: the built-in components and assets that the scripts in src/ use.
// Nothing is drawn and no clip is played; what they would show is kept for the host's scene print.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;

		internal bool Holds(Vector2 point)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 centre = transform.position + Vector3.Scale(offset, scale);
			return System.Math.Abs(point.x - centre.x) <= System.Math.Abs(size.x * scale.x) / 2
				&& System.Math.Abs(point.y - centre.y) <= System.Math.Abs(size.y * scale.y) / 2;
		}
	}

	public static class Physics2D
	{
		// The enabled box of an active object on a layer in the mask that holds the point; the lowest
		// world z wins, and on a tie the one created last.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			BoxCollider2D found = null;
			foreach (BoxCollider2D box in Engine.SceneComponents().OfType<BoxCollider2D>())
			{
				if (!box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0 || !box.Holds(point))
					continue;
				if (found is null || box.transform.position.z <= found.transform.position.z)
					found = box;
			}
			return found;
		}
	}

	public class Animator : Behaviour
	{
		private class AnimationEvent
		{
			public string Parameter;
			public float Delay;
			public string Method;
		}

		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private List<AnimationEvent> events = new List<AnimationEvent>();
		private List<KeyValuePair<float, string>> due = new List<KeyValuePair<float, string>>();
		private bool started;

		internal override void Cloned()
		{
			bools = new Dictionary<string, bool>(bools);
			due = new List<KeyValuePair<float, string>>();
			started = false;
		}

		// For the host, in place of a clip's animation event: when the bool turns true (or when the
		// object starts, for an empty parameter), the method is called on the object's components
		// after the delay.
		public void AddEvent(string parameter, float delay, string method)
		{
			events.Add(new AnimationEvent { Parameter = parameter, Delay = delay, Method = method });
		}

		public bool GetBool(string parameter)
		{
			bool value;
			return bools.TryGetValue(parameter, out value) && value;
		}

		public void SetBool(string parameter, bool value)
		{
			bool turnsTrue = value && !GetBool(parameter);
			bools[parameter] = value;
			if (turnsTrue)
				Schedule(parameter);
		}

		internal IEnumerable<string> TrueBools { get { return bools.Where(b => b.Value).Select(b => b.Key); } }

		private void Schedule(string parameter)
		{
			foreach (AnimationEvent e in events.Where(e => e.Parameter == parameter))
				due.Add(new KeyValuePair<float, string>(Time.time + e.Delay, e.Method));
		}

		internal void Tick()
		{
			if (!started)
			{
				started = true;
				Schedule("");
			}
			foreach (KeyValuePair<float, string> e in due.Where(e => Time.time >= e.Key).ToList())
			{
				due.Remove(e);
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
					Engine.Call(behaviour, e.Value);
			}
		}
	}

	public class Animation : Behaviour
	{
		internal bool isPlaying;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (!AudioListener.pause)
				Engine.Print("sound: " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material
	{
		internal Vector2 offset;
		internal Vector2 scale = new Vector2(1f, 1f);

		public void SetTextureOffset(string property, Vector2 value) { offset = value; }

		public void SetTextureScale(string property, Vector2 value) { scale = value; }
	}

	public class Renderer : Component
	{
		private Material instance;

		public Material material { get { return instance ?? (instance = new Material()); } }

		internal bool HasMaterial { get { return instance != null; } }

		internal override void Cloned() { instance = null; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public TextAlignment alignment;
	}

	public class Camera : Behaviour
	{
		// A plain orthographic camera at the origin: screen points are world points.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
