// Stand-in for the Unity engine's player loop, the host's part (Unity engine, not available here): resets the world, registers scenes and
// resources, runs frames (Start, FixedUpdate + physics, Update, LateUpdate, Invoke, coroutines, Frame, destroys, loads) and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float FrameDelta = 1f / 60f;
		public static event Action Frame;
		public static event Action Resetting;
		public static bool quitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> resources = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
		static readonly List<Load> loads = new List<Load>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int assetDepth, deferDepth;
		static long invokeSeq;

		class Load {
			public string name;
			public bool additive;
			public AsyncOperation op;
			public int frames;
		}

		class Invocation {
			public MonoBehaviour owner;
			public MethodInfo method;
			public float due;
			public long seq;
		}

		public static void Reset() {
			foreach (GameObject g in objects.Concat(assets).ToArray()) Kill(g);
			objects.Clear();
			comps.Clear();
			assets.Clear();
			cache.Clear();
			toDestroy.Clear();
			loads.Clear();
			invokes.Clear();
			routines.Clear();
			assetDepth = deferDepth = 0;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Random.Reseed();
			Application.loadedLevelName = "";
			Physics.Reset();
			if (Resetting != null) Resetting();
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static void RegisterResource(string path, Func<GameObject> build) {
			resources[path] = build;
		}

		public static void UsePrefsFile(string path) {
			PlayerPrefs.UseFile(path);
		}

		public static GameObject[] SceneObjects() {
			return objects.Where(g => !g.destroyed).ToArray();
		}

		// Input
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetTilt(Vector3 acceleration) { Input.tilt = acceleration; }
		public static void SetMouse(Vector3 position, bool buttonDown) { Input.SetMouse(position, buttonDown); }

		// Frames
		public static void Run(float seconds) {
			// Frames here always last 1/60 s, unlike Unity's varying frame time; the seconds round
			// up to whole frames, so 0.5 s runs 30 steps.
			int n = (int)Math.Ceiling(seconds / FrameDelta - 0.001);
			for (int i = 0; i < n; i++) Step(FrameDelta);
		}

		public static void Step(float dt) {
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour b && !b.started && b.awoken && b.on && Alive(b)) {
					b.started = true;
					Send(b, "Start");
				}
			float delta = Time.deltaTime, now = Time.time;
			// Fixed steps catch up with no cap, unlike Unity, which limits them through
			// Time.maximumDeltaTime.
			while (Time.fixedTime + Time.fixedDeltaTime <= now + 1E-05f) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.time = now;
			Time.deltaTime = delta;
			Run("Update");
			Run("LateUpdate");
			RunInvokes();
			// Coroutines resume here after LateUpdate and invokes, whereas Unity resumes yields of
			// null and WaitForSeconds after Update and before LateUpdate.
			RunRoutines();
			if (Frame != null)
				foreach (Action a in Frame.GetInvocationList()) {
					try {
						a();
					} catch (Exception e) {
						Console.WriteLine("Exception in a frame handler: " + e);
					}
				}
			DestroyPending();
			Input.EndFrame();
			RunLoads();
		}

		static void Run(string message) {
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour b && b.started && b.on && Alive(b)) Send(b, message);
		}

		// Live scene component on an active object, not being destroyed.
		internal static bool Alive(Component c) {
			return !c.destroyed && !c.destroying && !c.go.destroying && c.go.scene && c.go.activeInHierarchy;
		}

		// Objects and their Unity messages
		internal static void Created(GameObject g) {
			g.scene = assetDepth == 0;
			if (g.scene) objects.Add(g);
			else assets.Add(g);
		}

		internal static void Added(Component c) {
			if (c.go.scene && deferDepth == 0 && c.go.activeInHierarchy) Wake(c);
		}

		internal static void Activated(GameObject g) {
			if (g.scene && deferDepth == 0) WakeTree(g, true);
		}

		internal static void Instantiated(GameObject g) {
			if (g.scene && deferDepth == 0 && g.activeInHierarchy) WakeTree(g, false);
		}

		internal static void Enabled(Behaviour b) {
			if (b.awoken && b.go.scene && deferDepth == 0 && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable");
		}

		static void Wake(Component c) {
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Send(c, "Awake");
			if ((!(c is Behaviour b) || b.on) && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
		}

		static void WakeTree(GameObject g, bool enableAwoken) {
			if (!g.self || g.destroyed) return;
			foreach (Component c in g.components.ToArray()) {
				if (!g.activeInHierarchy) return;
				if (!c.awoken) Wake(c);
				else if (enableAwoken && (!(c is Behaviour b) || b.on)) Send(c, "OnEnable");
			}
			foreach (Transform t in g.transform.children.ToArray()) WakeTree(t.gameObject, enableAwoken);
		}

		static void WakeAll() {
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parentT == null && g.activeInHierarchy) WakeTree(g, false);
		}

		// Calls a Unity message (any visibility, found on the type or a base) if the component's type has it.
		internal static void Send(Component c, string message, object arg = null) {
			MethodInfo m = Method(c.GetType(), message, arg != null);
			if (m != null) Call(c, m, arg);
		}

		static void Call(Component c, MethodInfo m, object arg) {
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Console.WriteLine("Exception in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException);
			}
		}

		static MethodInfo Method(Type type, string name, bool withArg) {
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 || (withArg && n == 1)) {
						found = m;
						if (n == (withArg ? 1 : 0)) break;
					}
				}
			methods[(type, name)] = found;
			return found;
		}

		// Sends a message to every component of an active scene object (physics messages reach disabled behaviours too).
		internal static void SendToObject(GameObject g, string message, object arg) {
			foreach (Component c in g.components.ToArray())
				if (!c.destroyed && g.activeInHierarchy && !g.destroyed) Send(c, message, arg);
		}

		// Invoke and coroutines
		internal static void AddInvoke(MonoBehaviour owner, string name, float time) {
			MethodInfo m = Method(owner.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) {
				Console.WriteLine("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new Invocation { owner = owner, method = m, due = Time.time + time, seq = invokeSeq++ });
		}

		static void RunInvokes() {
			List<Invocation> due = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
			invokes.RemoveAll(i => i.due <= Time.time);
			foreach (Invocation i in due)
				if (i.owner != null) Call(i.owner, i.method, null);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Console.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) routines.Add(co);
			return co;
		}

		static void Advance(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				Console.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				co.done = true;
				return;
			}
			WaitForSeconds w = co.routine.Current as WaitForSeconds;
			co.frame = Time.frameCount + 1;
			// Only WaitForSeconds delays. Any other yielded value, such as a nested coroutine,
			// waits one frame here, while Unity waits until that coroutine finishes.
			co.time = w == null ? float.MinValue : Time.time + w.seconds;
		}

		static void RunRoutines() {
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done) continue;
				if (co.owner == null || !co.owner.go.activeInHierarchy) co.done = true;
				else if (Time.frameCount >= co.frame && Time.time >= co.time) Advance(co);
			}
			routines.RemoveAll(co => co.done);
		}

		// Destroy
		internal static void MarkDestroy(Object o) {
			// Destroying a Transform is silently ignored here; Unity logs an error.
			if (Object.Dead(o) || o is Transform) return;
			if (o is GameObject g) MarkTree(g);
			else o.destroying = true;
			toDestroy.Add(o);
		}

		static void MarkTree(GameObject g) {
			g.destroying = true;
			foreach (Transform t in g.transform.children) MarkTree(t.gameObject);
		}

		static void DestroyPending() {
			while (toDestroy.Count > 0) {
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Compact();
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				g.transform.SetParentRaw(null);
				Kill(g);
			} else if (o is Component c) {
				c.go.components.Remove(c);
				c.destroyed = true;
			} else {
				o.destroyed = true;
			}
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children) Kill(t.gameObject);
		}

		static void Compact() {
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
		}

		// Scenes and resources
		public static void LoadScene(string name) {
			LoadNow(name, false);
		}

		internal static AsyncOperation QueueLoad(string name, bool additive, bool async) {
			Load l = new Load { name = name, additive = additive, op = async ? new AsyncOperation() : null };
			loads.Add(l);
			return l.op;
		}

		static void RunLoads() {
			foreach (Load l in loads.ToArray()) {
				if (l.op != null) {
					l.frames++;
					l.op.progress = Math.Min(0.9f, l.frames * 0.3f);
					// An async load finishes on its third frame, after progress 0.3 and 0.6,
					// unlike Unity, where the time depends on the load.
					if (l.frames < 3) continue;
				}
				loads.Remove(l);
				LoadNow(l.name, l.additive);
				if (l.op != null) {
					l.op.progress = 1f;
					l.op.isDone = true;
				}
			}
		}

		static void LoadNow(string name, bool additive) {
			if (!additive) {
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.transform.parentT == null && !g.keep) Kill(g);
				Compact();
				Application.loadedLevelName = name;
			}
			Action build;
			// An unregistered name has already cleared the scene and set loadedLevelName here,
			// unlike Unity, which refuses a level missing from the build.
			if (!scenes.TryGetValue(name, out build)) {
				Console.WriteLine("Scene '" + name + "' is not registered: loading an empty scene.");
				return;
			}
			deferDepth++;
			try {
				build();
			} finally {
				deferDepth--;
			}
			WakeAll();
		}

		internal static Object LoadResource(string path) {
			GameObject g;
			if (cache.TryGetValue(path, out g) && g != null) return g;
			Func<GameObject> build;
			if (!resources.TryGetValue(path, out build)) return null;
			assetDepth++;
			try {
				g = build();
			} finally {
				assetDepth--;
			}
			cache[path] = g;
			return g;
		}
	}
}
