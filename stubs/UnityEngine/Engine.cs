// Stand-in for the Unity engine: the frame loop, for the host alone. The host registers prefabs and
// scene builders, loads a scene, steps frames with the input of each frame and prints the scene as
// text. Frames are 1/60 s; each calls Start, FixedUpdate, Update, the coroutines, the animators'
// events and LateUpdate, objects in creation order, then destroys what was destroyed in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> Components = new List<Component>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> PendingDestroy = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static int Frame;
		internal static int? PendingScene;
		// While a scene builder runs, Awake waits until it returns, as in a loaded scene.
		internal static bool Building;

		public static TextWriter Out = Console.Out;

		internal static void Print(string line) { Out.WriteLine(line); }

		public static void Reset()
		{
			Objects.Clear();
			Components.Clear();
			Coroutines.Clear();
			PendingDestroy.Clear();
			Prefabs.Clear();
			Scenes.Clear();
			Frame = 0;
			Time.time = 0f;
			PendingScene = null;
			Building = false;
			Input.mousePosition = Vector3.zero;
			Input.pressed = Input.released = false;
			Input.key = KeyCode.None;
			PlayerPrefs.Forget();
			AudioListener.pause = false;
			Application.loadedLevel = 0;
		}

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			MarkAsset(prefab);
			Prefabs[path] = prefab;
		}

		private static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform child in go.transform.children)
				MarkAsset(child.gameObject);
		}

		public static void RegisterScene(int index, Action builder) { Scenes[index] = builder; }

		// Replaces every object of the scene with what the scene's builder makes.
		public static void LoadScene(int index)
		{
			foreach (GameObject root in Roots().ToList())
				DestroyNow(root);
			Coroutines.Clear();
			PendingDestroy.Clear();
			Application.loadedLevel = index;
			Building = true;
			try
			{
				Scenes[index]();
			}
			finally
			{
				Building = false;
			}
			foreach (GameObject root in Roots().ToList())
				Awaken(root);
		}

		// Runs one frame; the pointer moves first, and a press, release or key lasts this frame only.
		public static void Step(Vector3? pointer = null, bool press = false, bool release = false, KeyCode key = KeyCode.None)
		{
			Frame++;
			Time.time = Frame * FrameTime;
			if (pointer.HasValue)
				Input.mousePosition = pointer.Value;
			Input.pressed = press;
			Input.released = release;
			Input.key = key;

			List<Component> live = SceneComponents().Where(c => c.createdFrame < Frame).ToList();
			List<MonoBehaviour> behaviours = live.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => Runs(b) && !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			// FixedUpdate runs exactly once per 1/60 s frame, before Update; Unity runs it on its
			// own fixed timestep, which can be zero or several times in one frame.
			CallAll(behaviours, "FixedUpdate");
			CallAll(behaviours, "Update");
			foreach (Coroutine coroutine in Coroutines.ToList())
			{
				if (coroutine.Finished)
					Coroutines.Remove(coroutine);
				else if (coroutine.Due)
					coroutine.Step();
			}
			foreach (Animator animator in live.OfType<Animator>().Where(Runs))
				animator.Tick();
			CallAll(behaviours, "LateUpdate");

			foreach (GameObject go in PendingDestroy.ToList())
				DestroyNow(go);
			PendingDestroy.Clear();
			if (PendingScene.HasValue)
			{
				int scene = PendingScene.Value;
				PendingScene = null;
				LoadScene(scene);
			}
			Input.pressed = Input.released = false;
			Input.key = KeyCode.None;
		}

		private static bool Runs(Behaviour behaviour)
		{
			return behaviour.Alive && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static void CallAll(List<MonoBehaviour> behaviours, string method)
		{
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.started && Runs(behaviour))
					Call(behaviour, method);
		}

		// Message methods are found by name, private ones too; an exception is printed and the frame
		// goes on, as the engine logs it.
		internal static void Call(MonoBehaviour behaviour, string method)
		{
			Tuple<Type, string> key = Tuple.Create(behaviour.GetType(), method);
			MethodInfo info;
			if (!Methods.TryGetValue(key, out info))
				Methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (info == null)
				return;
			try
			{
				info.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Print("exception: " + e.InnerException);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(o => !o.isAsset && !o.destroyed); }

		internal static IEnumerable<Component> SceneComponents() { return Components.Where(c => !c.gameObject.isAsset && c.Alive); }

		private static IEnumerable<GameObject> Roots() { return SceneObjects().Where(o => o.transform.parent is null); }

		internal static void Awaken(GameObject go)
		{
			if (Building || go.isAsset || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
				AwakeOnce(behaviour);
			foreach (Transform child in go.transform.children.ToList())
				Awaken(child.gameObject);
		}

		internal static void AwakeOnce(MonoBehaviour behaviour)
		{
			if (behaviour.awoken)
				return;
			behaviour.awoken = true;
			// Only Awake is sent here; OnEnable is never called in this stub, and neither is
			// OnDisable, while Unity calls OnEnable right after Awake on an active object and
			// again on each reactivation.
			Call(behaviour, "Awake");
		}

		private static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToList())
				DestroyNow(child.gameObject);
			// Objects go without any message here; OnDestroy, which Unity sends to each script of
			// a destroyed object, is never called.
			go.destroyed = true;
			if (!(go.transform.parent is null))
				go.transform.parent.children.Remove(go.transform);
			Objects.Remove(go);
			Components.RemoveAll(c => ReferenceEquals(c.gameObject, go));
		}

		// Copies the object with its children and components; a reference that points inside the
		// copied hierarchy points at the copy.
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, map);
			foreach (Component component in map.Values.OfType<Component>())
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue(component) as Object;
						Object mapped;
						if (!(value is null) && map.TryGetValue(value, out mapped))
							field.SetValue(component, mapped);
					}
			copy.transform.parentTransform = null;
			copy.name = original.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.localPosition = position.Value;
				copy.transform.localRotation = rotation;
			}
			Awaken(copy);
			return copy;
		}

		private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original);
			map[original] = copy;
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.ShallowCopy();
				clone.Cloned();
				map[component] = clone;
				copy.Attach(clone);
			}
			foreach (Transform child in original.transform.children)
				copy.transform.children.Add(CopyTree(child.gameObject, map).transform);
			return copy;
		}

		// One line per active object: its path, world position and what it shows.
		public static string Describe()
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject root in Roots())
				Describe(root, "", text);
			return text.ToString();
		}

		private static void Describe(GameObject go, string prefix, StringBuilder text)
		{
			if (!go.activeSelf)
				return;
			string path = prefix + go.name;
			text.Append(path).Append(' ').Append(go.transform.position);
			foreach (Component component in go.components)
			{
				if (component is SpriteRenderer sprite)
				{
					text.Append(" sprite=").Append(sprite.sprite is null ? "none" : sprite.sprite.name);
					if (sprite.color != Color.white)
						text.Append(" color=").Append(sprite.color);
				}
				if (component is TextMesh mesh)
					text.Append(" text=\"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
				if (component is Animator animator && animator.TrueBools.Any())
					text.Append(" anim=").Append(string.Join(",", animator.TrueBools));
				if (component is BoxCollider2D box && box.enabled)
				{
					Vector3 scale = go.transform.lossyScale;
					text.Append(string.Format(CultureInfo.InvariantCulture, " box={0:0.###}x{1:0.###}", Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y)));
				}
				if (component is MeshRenderer renderer && renderer.HasMaterial)
					text.Append(" offset=").Append(renderer.material.offset);
			}
			text.AppendLine();
			foreach (Transform child in go.transform.children)
				Describe(child.gameObject, path + "/", text);
		}
	}
}
