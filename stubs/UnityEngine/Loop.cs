// Stand-in for the Unity engine (not Unity): the scene list and frame loop. EngineLoop.Step runs
// one frame: Start where due, FixedUpdate and physics at the fixed step, Update, coroutines,
// LateUpdate, one OnGUI pass (recorded as text), then the due Destroy calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // IsSerializable/IsNotSerialized: the [Serializable]/[NonSerialized] marks decide what Instantiate copies

namespace UnityEngine
{
	/// <summary>
	/// Drives the imitation engine. Each Step advances Time, sends the MonoBehaviour messages
	/// through Scene's cached reflection lookups, and then runs coroutines and delayed destroys.
	/// All of this works on static state, which Reset clears between tests. Unlike Unity, the
	/// fixed-step loop has no cap on steps per frame, so one large dt runs as many FixedUpdate and
	/// physics steps as it covers.
	/// </summary>
	public static class EngineLoop
	{
		public static int frameCount { get; private set; }

		// One frame of dt seconds (unscaled).
		public static void Step(float dt)
		{
			frameCount++;
			Input.BeginFrame();
			Time.unscaled += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			float frameDelta = Time.deltaTime;

			RunStarts();
			Time.fixedAccumulator += frameDelta;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Scene.CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Scene.CallAll("Update");
			Scene.RunCoroutines();
			Scene.CallAll("LateUpdate");
			GUI.BeginPass();
			Scene.CallAll("OnGUI");
			GUI.EndPass();
			Scene.RunDestroys();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Scene.Behaviours())
			{
				if (mb.started || !mb.awoken) continue;
				mb.started = true;
				Scene.Call(mb, "Start", null, false);
			}
		}

		// What the last OnGUI pass drew, one element a line (see GUI).
		public static List<string> GUIRecord { get { return GUI.lastPass; } }
		public static string ScreenText { get { return string.Join("\n", GUI.lastPass) + "\n"; } }

		// Clears the scene and the engine's static state (for tests); keeps the paths, the screen
		// size and the prefab table.
		public static void Reset()
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Scene.objects.Clear();
			Scene.coroutines.Clear();
			Scene.pendingDestroys.Clear();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			Physics.Reset();
			Input.Reset();
			GUI.Reset();
			Time.Reset();
			Application.quitRequested = false;
			AudioListener.volume = 1f;
			Debug.history.Clear();
			frameCount = 0;
		}
	}

	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static int building;
		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go || !go.active) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb && mb.enabled && go.active) yield return mb;
			}
		}

		internal static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started) Call(mb, method, null, false);
		}

		static MethodInfo[] Methods(Type t, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((t, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			methodCache[(t, name)] = found;
			return found;
		}

		// Calls the named method on one component (with the value if the method takes one); a
		// returned IEnumerator runs as a coroutine. False when the component has no such method.
		internal static bool Call(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
				if (ps.Length == 0 && pick == null) pick = m;
			}
			if (pick == null) return false;
			object result;
			try
			{
				result = pick.Invoke(c, pick.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		internal static bool Send(GameObject go, string name, object value, bool hasValue)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c && Call(c, name, value, hasValue)) any = true;
			return any;
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
		}

		// Awake for every not yet awoken behaviour of an active object (and its active children
		// when the whole hierarchy is new).
		internal static void AwakeAll(GameObject go, bool children)
		{
			if (!go.active) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Awake(mb);
			if (children)
				foreach (Transform t in go.transform.children.ToArray()) AwakeAll(t.gameObject, true);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a))
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("No component type named " + name);
		}
		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
		}

		// ---- coroutines ----
		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				// Only a destroyed owner stops a coroutine here; Unity also stops it when the
				// owner's GameObject is deactivated.
				if (!co.owner) { co.done = true; continue; }
				if (!Ready(co)) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitingFor;
			if (w is WaitForSeconds) return Time.time >= co.resumeTime;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine inner) return inner.done;
			// Any other yielded value resumes on the next frame's coroutine pass. So
			// WaitForEndOfFrame and WaitForFixedUpdate do not wait for their own points in the
			// frame, as they do in Unity.
			return true;
		}

		// Runs the coroutine until its next yield that has to wait.
		internal static void Advance(Coroutine co)
		{
			co.waitingFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingFor = y;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		// ---- destroy ----
		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
				if (p.Value <= Time.time)
				{
					pendingDestroys.Remove(p);
					DestroyNow(p.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.SetParentRaw(null);
				objects.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			// OnDisable is never sent before OnDestroy here, unlike Unity.
			if (c is MonoBehaviour mb && mb.awoken && c.gameObject.InScene) Call(mb, "OnDestroy", null, false);
			c.destroyed = true;
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				if (original is Texture t && t.placeholderFor != null) Debug.Log("Instantiate: no prefab " + t.placeholderFor + " in Resources.prefabTable");
				return original.CloneAsset();
			}
			GameObject clone = CloneHierarchy(srcGo);
			clone.name = srcGo.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (clone.InScene) AwakeAll(clone, true);
			if (original is Component comp) return clone.components[srcGo.components.IndexOf(comp)];
			return clone;
		}

		internal static GameObject CloneHierarchy(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, null, map, pairs);
			foreach (Component s in pairs) CopyFields(s, map[s], s.GetType(), map);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			if (parent != null) go.transform.SetParentRaw(parent);
			go.active = src.active;
			Transform st = src.transform, dt = go.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			map[src] = go;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, dt, map, pairs);
			return go;
		}

		// Copies serialized fields as Unity does: values, assets by reference, references into the
		// copied hierarchy remapped, arrays/lists and [Serializable] classes copied deep; other
		// objects are not serialized, so the new instance keeps its own initial value.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields without [SerializeField] are copied too, unlike Unity, whose
					// clone gets such fields at their initial values.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = f.GetValue(src);
					if (CloneValue(v, map, out object copy)) f.SetValue(dst, copy);
				}
		}

		static bool CloneValue(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (map.TryGetValue(v, out object done)) { copy = done; return true; }
			if (v is Object) return true;
			Type t = v.GetType();
			if (t.IsArray)
			{
				System.Array a = (System.Array)v;
				System.Array n = System.Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++)
					if (CloneValue(a.GetValue(i), map, out object e)) n.SetValue(e, i);
				copy = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object o in (IList)v)
					n.Add(CloneValue(o, map, out object e) ? e : null);
				copy = n;
				return true;
			}
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				copy = n;
				return true;
			}
			return false;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		/// <summary>
		/// This is the sum of the dt values passed to EngineLoop.Step, not wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static int frameCount { get { return EngineLoop.frameCount; } }
		internal static float unscaled, fixedAccumulator;

		internal static void Reset()
		{
			deltaTime = time = fixedTime = unscaled = fixedAccumulator = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Debug
	{
		// The last lines logged, for tests.
		public static readonly List<string> history = new List<string>();

		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			history.Add(line);
			if (history.Count > 1000) history.RemoveAt(0);
			Console.WriteLine(line);
		}
		/// <summary>
		/// Logged as an ordinary line prefixed "Error: ", where Unity logs the message with the
		/// error log type.
		/// </summary>
		public static void LogError(object message) { Log("Error: " + message); }
		// One line: the exception and the frame it was thrown in.
		public static void LogException(Exception e)
		{
			string trace = e.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + (nl < 0 ? trace : trace.Substring(0, nl)).Trim());
		}
	}
}
