// Stand-in for the Unity 4 player loop, written from what the scripts rely on (README, Stand-ins in stubs/):
// life cycle by method name, coroutines, Invoke, SendMessage, Instantiate, Destroy, scene loads and 2-D contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly List<KeyValuePair<int, Action>> frameActions = new List<KeyValuePair<int, Action>>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
		internal static int suspend;
		static bool tearingDown;
		internal static int frame;
		internal static string pendingLevel;
		internal static string[] buildOrder = new string[0];
		internal static Action<string> builder;

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isPrefab) behaviours.Add(mb);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (suspend == 0 && !go.isPrefab && go.activeInHierarchy) Wake(c);
			return c;
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			behaviours.RemoveAll(b => b.owner == go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		// ---- life cycle ----
		static bool Alive(Component c) { return !c.destroyed && c.awoken && c.owner.activeInHierarchy; }

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				c.EngineAwake();
				Call(c, "Awake", null, false);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledValue && !b.enableCalled && !c.destroyed && c.owner.activeInHierarchy)
			{
				b.enableCalled = true;
				Call(b, "OnEnable", null, false);
			}
		}

		static void Activate(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList())
			{
				if (!go.activeInHierarchy) return;
				if (!c.destroyed) Wake(c);
			}
			foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null, false); }
			}
			foreach (Coroutine co in coroutines) if (co.owner.owner == go) co.done = true;
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfValue = value;
			if (suspend > 0 || go.isPrefab || go.destroyed) return;
			if (!was && go.activeInHierarchy) Activate(go);
			else if (was && !value) Deactivate(go);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledValue == value) return;
			b.enabledValue = value;
			if (suspend > 0 || !b.awoken || b.destroyed || !b.owner.activeInHierarchy) return;
			if (value && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable", null, false); }
			else if (!value && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null, false); }
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name + withArgument);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
				m = found.FirstOrDefault(x => x.GetParameters().Length == (withArgument ? 1 : 0)) ?? found.FirstOrDefault();
			}
			methods[key] = m;
			return m;
		}

		// Calls a script's method by name, as Unity does; an IEnumerator result runs as a coroutine.
		internal static bool Call(Component c, string name, object argument, bool withArgument)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return false;
			MethodInfo m = Find(c.GetType(), name, withArgument);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { argument } : null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException, c, name); }
			catch (ArgumentException e) { Report(e, c, name); }
			return true;
		}

		static void Report(Exception e, Component c, string where)
		{
			string frameLine = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Host.Log("exception in " + c.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message + " " + frameLine);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool upwards)
		{
			if (!go.activeInHierarchy) return;
			bool found = false;
			for (Transform t = go.transform; t != null; t = upwards ? t.parent : null)
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					found |= Call(mb, name, value, value != null);
			if (!found) Host.Log("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and timers ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		// Runs to the next yield: null waits a frame, WaitForSeconds that long in scaled time.
		static void Step(Coroutine co)
		{
			co.lastFrame = frame;
			try { co.done = !co.routine.MoveNext(); }
			catch (Exception e) { Report(e, co.owner, "coroutine"); co.done = true; return; }
			WaitForSeconds wait = co.done ? null : co.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, including another coroutine, resumes on
			// the next frame. In Unity, yielding a coroutine waits until it finishes.
			co.waitUntil = wait == null ? 0 : (float)(Time.timeValue + wait.seconds);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
				if (co.lastFrame == frame || co.waitUntil - Time.timeValue > 1e-4) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void Invoke(MonoBehaviour mb, string name, float delay)
		{
			After(delay, () => { if (mb) Call(mb, name, null, false); });
		}

		static void After(float delay, Action action) { timers.Add(new KeyValuePair<float, Action>((float)(Time.timeValue + delay), action)); }
		internal static void AtFrame(int frames, Action action) { frameActions.Add(new KeyValuePair<int, Action>(frame + frames, action)); }

		static void RunDue<T>(List<KeyValuePair<T, Action>> list, Func<T, bool> due)
		{
			List<KeyValuePair<T, Action>> now = list.Where(p => due(p.Key)).ToList();
			list.RemoveAll(now.Contains);
			foreach (KeyValuePair<T, Action> p in now) p.Value();
		}

		// ---- creation and destruction ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			suspend++;
			try
			{
				clone = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			finally { suspend--; }
			clone.objectName = source.objectName + "(Clone)";
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			if (!tearingDown) Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.objectName) { tag = source.tag, activeSelfValue = source.activeSelfValue };
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.parent = go.transform;
			return go;
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!obj) return;
			if (delay > 0) After(delay, () => Destroy(obj, 0));
			else { obj.dying = true; pendingDestroy.Add(obj); }
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				// every OnDestroy runs while the hierarchy still stands, as in Unity
				List<GameObject> tree = Tree(go).ToList();
				foreach (GameObject part in tree)
					foreach (Component component in part.components.ToList()) Disappear(component, part.activeInHierarchy);
				foreach (GameObject part in tree)
				{
					foreach (Component component in part.components) component.destroyed = true;
					part.destroyed = true;
				}
				go.transform.parent = null;
			}
			else if (c != null && !(c is Transform))
			{
				Disappear(c, c.owner.activeInHierarchy);
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else if (c == null) obj.destroyed = true;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));
		}

		static void Disappear(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (active && b != null && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null, false); }
			if (c.awoken) Call(c, "OnDestroy", null, false);
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				List<Object> now = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		internal static void Reset()
		{
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); frameActions.Clear(); pendingDestroy.Clear();
			contacts.Clear();
			pendingLevel = null;
			frame = 0;
		}

		internal static void LoadNow(string level)
		{
			tearingDown = true;
			for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
			{
				foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
				objects.RemoveAll(o => o.destroyed);
			}
			tearingDown = false;
			Reset();
			Application.loadedLevelNameValue = level;
			Host.Log("scene: " + level + " loaded");
			suspend++;
			try { builder(level); }
			finally { suspend--; }
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Activate(go);
		}

		// ---- the frame ----
		internal static void Frame()
		{
			frame++;
			Time.Advance();
			Input.BeginFrame();
			behaviours.RemoveAll(b => b.destroyed);
			RunDue(frameActions, f => f <= frame);
			foreach (MonoBehaviour b in behaviours.ToList())
				if (Alive(b) && b.enabledValue && !b.started) { b.started = true; Call(b, "Start", null, false); }
			// FixedUpdate and physics run once per frame with that frame's scaled deltaTime. Unity
			// instead runs FixedUpdate at a fixed timestep, zero or more times per frame.
			if (Time.timeScale > 0)
			{
				ForEnabled("FixedUpdate");
				Physics();
			}
			ForEnabled("Update");
			RunCoroutines();
			RunDue(timers, t => t - Time.timeValue <= 1e-4);
			GUI.drawn.Clear();
			ForEnabled("OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		static void ForEnabled(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (Alive(b) && b.enabledValue && b.started) Call(b, name, null, false);
		}

		internal static void ToAll(string name, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (Alive(b)) Call(b, name, value, true);
		}

		static bool Dying(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.dying) return true;
			return false;
		}

		// 2-D physics: bodies move by their velocity, then overlapping collider pairs get their messages.
		static void Physics()
		{
			// Contacts are axis-aligned box overlaps with no collision response, so bodies pass
			// through one another, whereas Unity separates solid colliders.
			List<GameObject> active = objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
			foreach (Rigidbody2D body in active.SelectMany(o => o.components.OfType<Rigidbody2D>()))
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
			List<Collider2D> colliders = active.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabledValue && !c.destroyed).ToList();
			Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
			Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Colliders on the same object or the same rigidbody never touch each other.
					if (a.owner == b.owner || (bodies[i] != null && bodies[i] == bodies[j]) || !bounds[i].Intersects2D(bounds[j])) continue;
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now.Add(pair);
					if (Dying(a.owner) || Dying(b.owner)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Only Enter and TriggerStay2D messages are sent. Unity also sends
					// OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
					if (!contacts.Contains(pair))
					{
						if (trigger) { Notify(a, "OnTriggerEnter2D", b); Notify(b, "OnTriggerEnter2D", a); }
						else { Notify(a, "OnCollisionEnter2D", new Collision2D(b)); Notify(b, "OnCollisionEnter2D", new Collision2D(a)); }
					}
					else if (trigger) { Notify(a, "OnTriggerStay2D", b); Notify(b, "OnTriggerStay2D", a); }
				}
			contacts = now;
		}

		static void Notify(Collider2D c, string name, object other)
		{
			Rigidbody2D body = c.attachedRigidbody;
			foreach (GameObject go in new[] { c.owner, body != null && body.owner != c.owner ? body.owner : null })
				if (go != null && !go.destroyed && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, name, other, true);
		}
	}
}
