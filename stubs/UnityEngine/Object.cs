// Stand-in for the Unity engine: objects, game objects, components and transforms, with only the
// members that the scripts in src/ call. Not the engine; a plain replacement that lets them run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Alive { get { return !destroyed; } }

		// Unity's equality: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive;
			bool bNull = b is null || !b.Alive;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Passing a component throws InvalidCastException here, while Unity copies that
		/// component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject is destroyed; a component passed here is ignored, while Unity
			// removes that component from its object.
			if (obj is GameObject go)
				Engine.PendingDestroy.Add(go);
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.SceneComponents().OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		private bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			Engine.Objects.Add(this);
			Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (Type type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
		}

		internal GameObject(GameObject original)
		{
			name = original.name;
			tag = original.tag;
			layer = original.layer;
			active = original.active;
			Engine.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value)
				Engine.Awaken(this);
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			component.createdFrame = Engine.Frame;
			components.Add(component);
			Engine.Components.Add(component);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		private Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			// As the engine's serializer does, a public list or array field starts empty, never null.
			foreach (System.Reflection.FieldInfo field in type.GetFields())
				if (field.GetValue(component) == null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					field.SetValue(component, Activator.CreateInstance(field.FieldType, 0));
			Attach(component);
			if (component is MonoBehaviour behaviour && !isAsset && activeInHierarchy && !Engine.Building)
				Engine.AwakeOnce(behaviour);
			return component;
		}

		public static GameObject Find(string name)
		{
			// The whole name is compared here, while Unity's Find reads a name that holds '/' as a
			// path from parent to child.
			return Engine.SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal int createdFrame;

		internal override bool Alive { get { return !(gameObject is null) && gameObject.Alive; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		// Called on the copy that Instantiate makes, before references are pointed at the copy.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override void Cloned()
		{
			awoken = false;
			started = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		internal override void Cloned() { children = new List<Transform>(); }

		public Transform parent { get { return parentTransform; } }

		// Rotation is kept but moves nothing.
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		internal Vector3 lossyScale
		{
			get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform is null)
					return localPosition;
				return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform is null)
					localPosition = value;
				else
					localPosition = Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale);
			}
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			if (!(parentTransform is null))
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!(newParent is null))
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				localScale = newParent is null ? scale : Vector3.Divide(scale, newParent.lossyScale);
				position = world;
			}
		}

		/// <summary>
		/// Only direct children are searched, by exact name, while Unity also follows a path such
		/// as a/b.
		/// </summary>
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		// Set by the host, as a scene file would.
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
	}

	public class YieldInstruction { }

	public class WaitForFixedUpdate : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float resumeTime;
		private int lastFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		/// <summary>
		/// Deactivating the owner's object does not stop the coroutine here, though Unity stops it.
		/// </summary>
		internal bool Finished { get { return stack.Count == 0 || !owner.Alive; } }

		internal bool Due { get { return lastFrame < Engine.Frame && Time.time >= resumeTime; } }

		// Runs the routine up to its next yield; a nested IEnumerator runs inside it.
		internal void Step()
		{
			lastFrame = Engine.Frame;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				WaitForSeconds wait = top.Current as WaitForSeconds;
				// Any other yield, including null, WaitForFixedUpdate or a started Coroutine,
				// resumes in the next frame's coroutine pass after Update, while Unity resumes
				// WaitForFixedUpdate after FixedUpdate and waits for a yielded Coroutine to end.
				resumeTime = wait == null ? 0f : Time.time + wait.seconds;
				return;
			}
		}
	}
}
