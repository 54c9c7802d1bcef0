// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour). Unity is not on this machine; Engine.cs
// runs the lifecycle these classes hand on to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null and is false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		/// <summary>
		/// Unity's Destroy waits until after the current Update loop; this stub tears the object
		/// down at once, calling OnDisable and OnDestroy, and it equals null right away.
		/// </summary>
		public static void Destroy(Object o) => Engine.Destroy(o);
		public static void DestroyImmediate(Object o) => Engine.Destroy(o);

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).kept = true;
		}

		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() =>
			Engine.roots.ToArray().SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<T>()).ToArray();

		public static GameObject Instantiate(GameObject original, Transform parent = null) => Engine.Clone(original, parent);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, kept, asset;
		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			// Every object gets a RectTransform here; in Unity only UI objects have one, so a cast
			// to RectTransform that works here would throw there.
			transform = new RectTransform { owner = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy =>
			!destroyed && active && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (destroyed || active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (Engine.building)
				return;
			if (was && !activeInHierarchy)
				Engine.Disable(this);
			else if (!was && activeInHierarchy)
				Engine.Enable(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { owner = this };
			components.Add(c);
			if (!Engine.building && activeInHierarchy)
				Engine.Enable(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found)
					return found;
			return default;
		}

		/// <summary>Calls the named method on every component that has it, as Unity's SendMessage.</summary>
		public void SendMessage(string methodName, object value)
		{
			// With no component that has the method nothing happens; Unity's default logs an error
			// when there is no receiver.
			foreach (var c in components.ToArray())
				Engine.Send(c, methodName, value);
		}

		public static GameObject Find(string name) =>
			Engine.roots.ToArray().SelectMany(r => r.Tree()).FirstOrDefault(g => g.activeInHierarchy && g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) =>
			Engine.roots.ToArray().SelectMany(r => r.Tree()).FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

		/// <summary>This object and its descendants, parents first.</summary>
		internal IEnumerable<GameObject> Tree() =>
			new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
	}

	public class Transform : Component
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] private Transform parentTransform;

		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent => parentTransform;
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children match, by exact name; Unity's Transform.Find also takes a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				Engine.roots.Add(gameObject);
		}

		public void Rotate(Vector3 eulerAngles) => localEulerAngles += eulerAngles;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 pivot { get; set; } = Vector2.one * 0.5f;
		public Vector2 sizeDelta { get; set; }
	}

	public class Behaviour : Component
	{
		private bool isOn = true;

		public bool enabled
		{
			get => isOn;
			set
			{
				if (isOn == value)
					return;
				isOn = value;
				if (this is MonoBehaviour mb)
					Engine.Refresh(mb);
			}
		}

		public bool isActiveAndEnabled => isOn && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;

		public void Invoke(string methodName, float time) => Engine.AddCall(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddCall(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.CancelCalls(this, methodName);
		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}
}
