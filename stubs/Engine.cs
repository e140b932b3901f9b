// Stand-in for the engine: the scene, the frame loop, messages, coroutines, Instantiate and Destroy.
// The start (play/) and the tests drive it: Frame runs one frame, Click and Key press for the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static bool loaded;
		public static float step = 0.02f;
		public static int frame;
		public static float time;
		public static bool quit;

		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			loaded = quit = false;
			frame = 0;
			time = 0;
			Input.click = false;
			Input.key = null;
		}

		public static void Asset(GameObject go)
		{
			foreach (GameObject g in Tree(go, false))
			{
				g.inScene = false;
				objects.Remove(g);
			}
		}

		public static void Click() => Input.click = true;
		public static void Key(string name) => Input.key = name;

		public static void Run(float seconds)
		{
			for (float end = time + seconds - step * 0.5f; time < end && !quit;) Frame();
		}

		/// <summary>
		/// The loop itself calls only OnValidate, Awake, Start, Update and LateUpdate. OnEnable,
		/// FixedUpdate and physics or rendering messages never run, unlike in Unity.
		/// </summary>
		public static void Frame()
		{
			if (!loaded)
			{
				loaded = true;
				// OnValidate, which Unity calls only in the editor, runs here once for every
				// behaviour, whether its object is active or not, on the first frame.
				foreach (MonoBehaviour b in Behaviours(false)) Call(b, "OnValidate");
				foreach (GameObject go in objects.ToList()) if (go.activeInHierarchy) Wake(go);
			}
			frame++;
			time = frame * step;
			foreach (MonoBehaviour b in Behaviours(true).Where(b => b.awoken && !b.started))
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
			}
			foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started)) Call(b, "Update");
			foreach (Coroutine r in routines.ToList())
			{
				if (r.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.done = true;
				else if (r.frame < frame && time >= r.resumeAt - 1e-4f) Step(r);
			}
			routines.RemoveAll(r => r.done);
			foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToList())
				foreach (Animation a in go.components.OfType<Animation>()) a.Tick(step);
			foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started)) Call(b, "LateUpdate");
			foreach (var d in doomed.Where(d => d.at <= time + 1e-4f).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			Input.click = false;
			Input.key = null;
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool live) => objects.ToList()
			.Where(g => !live || g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
			.Where(b => !live || (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy));

		static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				if (!activeOnly || child.gameObject.activeSelf)
					foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
		}

		static void Wake(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		internal static void Added(Component c)
		{
			if (loaded && c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(c.gameObject);
		}

		internal static void Activated(GameObject go, bool on)
		{
			foreach (GameObject g in Tree(go, false))
			{
				if (on && loaded && g.inScene && g.activeInHierarchy) Wake(g);
				if (!on) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) StopRoutines(b);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> events = new Dictionary<(Type, string), MethodInfo>();

		static object Call(MonoBehaviour b, string method)
		{
			if (!events.TryGetValue((b.GetType(), method), out MethodInfo m))
				events[(b.GetType(), method)] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m == null ? null : Invoke(b, m, null);
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Coroutine { owner = owner, routine = routine };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			bool more;
			try
			{
				more = r.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more) r.done = true;
			if (r.done) return;
			r.frame = frame;
			// Only WaitForSeconds delays a coroutine. Any other yielded value, including another
			// coroutine, resumes it on the next frame, unlike Unity, which waits for a yielded
			// coroutine to finish.
			r.resumeAt = r.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine r in routines.Where(r => r.owner == owner)) r.done = true;
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			bool received = false;
			foreach (GameObject g in broadcast ? Tree(go, true).ToList() : new List<GameObject> { go })
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList())
				{
					MethodInfo m = Receiver(b.GetType(), method, value, hasValue);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = hasValue ? value : ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
					if (Invoke(b, m, ps.Length == 0 ? null : new[] { arg }) is IEnumerator e) b.StartCoroutine(e);
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static MethodInfo Receiver(Type type, string method, object value, bool hasValue)
		{
			MethodInfo[] ms = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
			MethodInfo one = ms.FirstOrDefault(m => m.GetParameters().Length == 1
				&& (value == null ? !hasValue || !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			MethodInfo none = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			return hasValue ? one ?? none : none ?? one;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!(obj is null)) doomed.Add((obj, time + delay));
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go, false).Reverse())
				{
					foreach (Component c in g.components.ToList()) Kill(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.parent = null;
				return;
			}
			obj.destroyed = true;
			if (obj is MonoBehaviour b) StopRoutines(b);
			if (obj is Component comp && !(obj is Transform)) comp.gameObject.components.Remove(comp);
		}

		internal static Object Clone(Object original)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				CopyFields(pair.Key, pair.Value, map);
			if (loaded)
				foreach (GameObject g in Tree(copy, false).Where(g => g.activeInHierarchy)) Wake(g);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || t.Assembly == typeof(Object).Assembly)
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object n)) return n;
			if (!(value is Array a)) return value;
			var copy = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
			return copy;
		}
	}
}
