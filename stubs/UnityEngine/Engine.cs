// Stand-in for the Unity engine's player loop: the lifecycle calls (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy), Invoke, coroutines, scene loading and Instantiate. host/ drives
// it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static bool building;

		private class Call { public MonoBehaviour owner; public string method; public float due, repeat; }
		private class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public int frame; }

		private static readonly List<Call> calls = new List<Call>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		private static (int index, AsyncOperation op)? pendingLoad;
		private static int frame;
		internal static int activeScene = -1;

		public static void AddScene(int buildIndex, string sceneName, Action build) => scenes[buildIndex] = (sceneName, build);

		/// <summary>Builds an object tree that stays out of the world, as a prefab asset.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = building;
			building = true;
			var asset = build();
			building = was;
			roots.Remove(asset);
			asset.asset = true;
			return asset;
		}

		/// <summary>Destroys every object and clears the engine's state, as a new start of the player.</summary>
		public static void Reset()
		{
			while (roots.Count > 0)
				Destroy(roots[roots.Count - 1]);
			calls.Clear();
			routines.Clear();
			pendingLoad = null;
			activeScene = -1;
			Time.Reset();
			Input.deviceOrientation = DeviceOrientation.Unknown;
			GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
			ChartboostSDK.Chartboost.Reset();
			AppLovin.Reset();
			Advertisements.Advertisement.Reset();
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			var op = new AsyncOperation();
			pendingLoad = (index, op);
			return op;
		}

		internal static int SceneIndex(string sceneName) => scenes.First(s => s.Value.name == sceneName).Key;

		public static void Frame(float dt)
		{
			frame++;
			Time.Advance(dt);
			Input.NextFrame();
			if (pendingLoad is (int index, AsyncOperation op))
			{
				pendingLoad = null;
				Load(index);
				op.isDone = true;
			}
			var all = roots.ToArray().SelectMany(r => r.Tree()).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			foreach (var mb in all)
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (var mb in all)
				if (mb.started && mb.isActiveAndEnabled)
					Send(mb, "Update");
			RunCalls();
			RunRoutines();
		}

		private static void Load(int index)
		{
			foreach (var root in roots.ToArray())
				if (!root.kept)
					Destroy(root);
			activeScene = index;
			var before = roots.ToList();
			building = true;
			scenes[index].build();
			building = false;
			foreach (var root in roots.Except(before).ToArray())
				if (root.activeInHierarchy)
					Enable(root);
		}

		/// <summary>Awake (once) and OnEnable for the scripts of an object tree that became active.</summary>
		internal static void Enable(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (mb.destroyed)
					continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
				Refresh(mb);
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Enable(child.gameObject);
		}

		internal static void Disable(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.live)
				{
					mb.live = false;
					Send(mb, "OnDisable");
				}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Disable(child.gameObject);
		}

		/// <summary>Calls OnEnable or OnDisable when a script's enabled state in the hierarchy changed.</summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			bool on = mb.awoken && mb.isActiveAndEnabled;
			if (on == mb.live)
				return;
			mb.live = on;
			Send(mb, on ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy)
					Disable(go);
				foreach (var g in go.Tree().ToArray())
				{
					foreach (var c in g.components.ToArray())
						DestroyComponent(c);
					g.destroyed = true;
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (o is Component c)
			{
				DestroyComponent(c);
				c.owner.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.live)
				{
					mb.live = false;
					Send(mb, "OnDisable");
				}
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Calls a parameterless (or one-argument) method by name, public or not, if the type has it.</summary>
		internal static object Send(object target, string methodName, params object[] args)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
				if (m != null)
					return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return null;
		}

		internal static void AddCall(MonoBehaviour owner, string method, float delay, float repeat) =>
			calls.Add(new Call { owner = owner, method = method, due = Time.time + delay, repeat = repeat });

		internal static void CancelCalls(MonoBehaviour owner, string method) =>
			calls.RemoveAll(c => c.owner == owner && c.method == method);

		private static void RunCalls()
		{
			foreach (var c in calls.ToArray())
			{
				if (c.owner == null)
					calls.Remove(c);
				else if (Time.time >= c.due && calls.Contains(c))
				{
					if (c.repeat < 0f)
						calls.Remove(c);
					else
						c.due += c.repeat;
					Send(c.owner, c.method);
				}
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			if (Step(r))
				routines.Add(r);
		}

		/// <summary>Runs a coroutine up to its next wait; false once it has ended.</summary>
		private static bool Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				var top = r.stack.Peek();
				if (!top.MoveNext())
				{
					r.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					r.stack.Push(nested);
					continue;
				}
				r.wait = top.Current;
				r.until = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
				r.frame = frame;
				return true;
			}
			return false;
		}

		private static void RunRoutines()
		{
			foreach (var r in routines.ToArray())
			{
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
					continue;
				}
				bool ready = frame > r.frame && (r.wait switch
				{
					WaitForSeconds _ => Time.time >= r.until,
					AsyncOperation op => op.isDone,
					WWW www => www.isDone,
					_ => true
				});
				if (ready && !Step(r))
					routines.Remove(r);
			}
		}

		/// <summary>Copies an object tree with its components' fields; references into the tree point into the copy.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			bool was = building;
			building = true;
			var copy = CopyTree(original, map);
			building = was;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			copy.transform.SetParent(parent);
			if (!building && copy.activeInHierarchy)
				Enable(copy);
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's exact name, whereas Unity's Instantiate names it with
			// "(Clone)" appended.
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(target, Remap(f.GetValue(source), map));
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case Object[] array:
					var copy = (Object[])array.Clone();
					for (int i = 0; i < copy.Length; i++)
						copy[i] = (Object)Remap(copy[i], map);
					return copy;
				case UnityEvent e:
					var n = new UnityEvent();
					foreach (var d in e.calls)
						n.calls.Add(d.Target is Object target && map.TryGetValue(target, out var to)
							? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, d.Method) : d);
					return n;
				default:
					return value;
			}
		}
	}
}
