// Stand-in for the Unity player loop: a plain, headless replacement. The host (the example or a
// test) registers scenes, loads one, feeds input and runs frames of 1/60 s; each frame calls the
// scripts' messages in Unity's order, runs coroutines, invokes, tweens and physics, and destroys
// what was destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal const float FrameTime = 1f / 60f;

		internal static bool buildingAsset;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> deferredAwake;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Action> nextFrameActions = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> sceneRequests = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;

		public static bool QuitRequested { get; internal set; }
		public static string CurrentScene { get; private set; } = string.Empty;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		// ---- host API ----

		/// <summary>
		/// Starts from nothing: every object, coroutine, tween and input goes, time starts at 0, the
		/// random seed is fixed again and PlayerPrefs are read from dataPath.
		/// </summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			nextFrameActions.Clear();
			sceneRequests.Clear();
			deferredAwake = null;
			fixedAccumulator = 0f;
			QuitRequested = false;
			CurrentScene = string.Empty;
			Time.Reset();
			Input.Reset();
			Random.InitState(1);
			Physics.Reset();
			GUI.Reset();
			RenderTexture.active = null;
			AudioListener.volume = 1f;
			Screen.width = 720;
			Screen.height = 1280;
			Application.SetDataPath(dataPath);
			AndroidActivity.Reset();
			DG.Tweening.DOTween.Clear(false);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Loads a registered scene at once: what was not kept with DontDestroyOnLoad goes, the
		/// scene is built, then its scripts get Awake and OnEnable, as Unity does on loading.
		/// </summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isAsset)
				{
					DestroyNow(go);
				}
			}
			CurrentScene = name;
			BeginLoad();
			try
			{
				build();
			}
			finally
			{
				EndLoad();
			}
		}

		/// <summary>
		/// Marks a built hierarchy as an asset (a prefab): it is not part of the scene, gets no
		/// messages and is only copied by Instantiate.
		/// </summary>
		public static T MakePrefab<T>(T root) where T : Object
		{
			GameObject go = root as GameObject ?? (root as Component).gameObject;
			MarkAsset(go);
			return root;
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour mb)
				{
					behaviours.Remove(mb);
					deferredAwake?.Remove(mb);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				MarkAsset(child.gameObject);
			}
		}

		static void BeginLoad()
		{
			deferredAwake = new List<MonoBehaviour>();
		}

		static void EndLoad()
		{
			List<MonoBehaviour> list = deferredAwake;
			deferredAwake = null;
			if (list == null)
			{
				return;
			}
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					Wake(mb);
				}
			}
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
			{
				Frame();
			}
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames(Mathf.RoundToInt(seconds * 60f));
		}

		/// <summary>
		/// Runs frames until the condition holds or maxFrames have run; true when it held.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Frame();
			}
			return condition();
		}

		/// <summary>
		/// Runs the action at the start of the next frame, before any script.
		/// </summary>
		static void NextFrame(Action action)
		{
			nextFrameActions.Add(action);
		}

		/// <summary>
		/// What UnitySendMessage does: on the next frame, calls that method on the scripts of the
		/// active object with that name.
		/// </summary>
		public static void UnitySendMessage(string objectName, string methodName, params object[] args)
		{
			NextFrame(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
				{
					Debug.LogWarning("SendMessage: no object named " + objectName);
					return;
				}
				SendMessage(go, methodName, args);
			});
		}

		// ---- the frame ----

		public static void Frame()
		{
			// Each frame is a fixed 1/60 s step counted by the host, not measured from the clock.
			// Unity takes each frame's time from real time.
			Time.BeginFrame();
			Input.BeginFrame();
			Action[] actions = nextFrameActions.ToArray();
			nextFrameActions.Clear();
			foreach (Action a in actions)
			{
				Guard(a);
			}
			RunStarts();

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			CallAll("Update");
			RunCoroutines(false);
			RunInvokes();
			Guard(() => DG.Tweening.DOTween.EngineTick(Time.deltaTime, Time.unscaledDeltaTime));
			CallAll("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here. Unity calls it once for each GUI event, which
			// is usually several times a frame (layout, repaint and input events).
			CallAll("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			RunDestroys();
			RunSceneRequests();
			Input.EndFrame();
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					{
						mb.started = true;
						any = true;
						object result = Call(mb, "Start");
						if (result is IEnumerator routine)
						{
							StartCoroutine(mb, routine);
						}
					}
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					Call(mb, message);
				}
			}
		}

		/// <summary>
		/// Calls a message on one script if its type has it, as Unity does by name (private too);
		/// an exception is logged and the frame goes on.
		/// </summary>
		internal static object Call(Object target, string message, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), message, args.Length);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : Convert(m, args));
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static object[] Convert(MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] result = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				object a = i < args.Length ? args[i] : null;
				Type t = ps[i].ParameterType;
				if (a is string s && t != typeof(string) && t.IsPrimitive)
				{
					a = System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
				}
				result[i] = a ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
			}
			return result;
		}

		/// <summary>
		/// Finds an instance method by name on a type or its bases, private ones included. With
		/// argCount it prefers a method taking that many arguments, else one taking none.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == argCount && found == null)
					{
						found = m;
					}
					else if (count == 0 && none == null)
					{
						none = m;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			found = found ?? none;
			methodCache[key] = found;
			return found;
		}

		internal static void SendMessage(GameObject go, string methodName, object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.destroyed && !(c is Transform))
				{
					Call(c, methodName, args);
				}
			}
		}

		/// <summary>
		/// Sends a physics message to the scripts of an object, disabled ones too, as Unity does.
		/// </summary>
		internal static void SendPhysicsMessage(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
				{
					Call(mb, message, arg);
				}
			}
		}

		/// <summary>
		/// Sends a message to every script of the scene (OnApplicationPause, OnApplicationFocus,
		/// OnApplicationQuit).
		/// </summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					Call(mb, message, args);
				}
			}
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
			{
				objects.Add(go);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.ToArray().Where(go => !go.destroyed);
		}

		public static IEnumerable<GameObject> AllSceneObjects
		{
			get { return SceneObjects(); }
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isAsset)
			{
				return;
			}
			behaviours.Add(mb);
			if (deferredAwake != null)
			{
				deferredAwake.Add(mb);
			}
			else if (mb.gameObject.activeInHierarchy)
			{
				Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Instantiated(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(root, list, false);
			foreach (MonoBehaviour mb in list)
			{
				behaviours.Add(mb);
			}
			foreach (MonoBehaviour mb in list)
			{
				if (deferredAwake != null)
				{
					deferredAwake.Add(mb);
				}
				else if (!mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					Wake(mb);
				}
			}
		}

		/// <summary>
		/// The scripts of an object and its children; with activeOnly, inactive children are left
		/// out.
		/// </summary>
		static void CollectBehaviours(GameObject go, List<MonoBehaviour> list, bool activeOnly)
		{
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour mb)
				{
					list.Add(mb);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				if (!activeOnly || child.gameObject.activeSelf)
				{
					CollectBehaviours(child.gameObject, list, activeOnly);
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive || go.isAsset || deferredAwake != null)
			{
				return;
			}
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go, list, true);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.destroyed)
				{
					continue;
				}
				if (now)
				{
					Wake(mb);
				}
				else
				{
					if (mb.enabledCalled)
					{
						mb.enabledCalled = false;
						Call(mb, "OnDisable");
					}
					StopAllCoroutines(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled && !mb.enabledCalled)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null))
			{
				return;
			}
			if (!pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		static void RunDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform))
					{
						DestroyComponent(c);
					}
				}
				go.destroyed = true;
				go.transform.destroyed = true;
				Transform parent = go.transform.parent;
				if (parent != null)
				{
					parent.children.Remove(go.transform);
				}
				objects.Remove(go);
			}
			else if (obj is Transform t)
			{
				DestroyNow(t.gameObject);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledCalled)
				{
					mb.enabledCalled = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken)
				{
					Call(mb, "OnDestroy");
				}
				StopAllCoroutines(mb);
				CancelInvoke(mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- scenes ----

		internal static AsyncOperation RequestScene(string name)
		{
			AsyncOperation op = new AsyncOperation();
			sceneRequests.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void RunSceneRequests()
		{
			while (sceneRequests.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> request = sceneRequests[0];
				sceneRequests.RemoveAt(0);
				// A scene requested during a frame is loaded and its operation marked done at the
				// end of that same frame. Unity's asynchronous scene load runs on over later
				// frames.
				LoadScene(request.Key);
				request.Value.Complete();
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			Step(co);
			if (!co.done)
			{
				coroutines.Add(co);
			}
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			object wait = co.routine.Current;
			co.wait = wait;
			co.readyFrame = Time.frameCount + 1;
			if (wait is WaitForSeconds ws)
			{
				co.readyTime = Time.time + ws.seconds;
			}
			else if (wait is IEnumerator nested)
			{
				co.wait = StartCoroutine(co.owner, nested);
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object wait = co.wait;
			if (wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.frameCount >= co.readyFrame && Time.time >= co.readyTime;
			}
			if (wait is Coroutine other)
			{
				return other.done;
			}
			if (wait is WWW www)
			{
				// A yielded WWW blocks here until its download is done, and the coroutine resumes
				// within this frame. In Unity the coroutine waits across frames while the download
				// runs in the background.
				www.WaitUntilDone();
				return true;
			}
			if (wait is AsyncOperation op)
			{
				return op.isDone;
			}
			return Time.frameCount >= co.readyFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (co.owner.destroyed)
				{
					co.done = true;
					continue;
				}
				if (Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (ReferenceEquals(co.owner, owner))
				{
					co.done = true;
				}
			}
		}

		// ---- invokes ----

		internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + delay, repeat = repeat });
		}

		static void CancelInvoke(MonoBehaviour target)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.target.destroyed)
				{
					invokes.Remove(entry);
					continue;
				}
				if (Time.time < entry.due)
				{
					continue;
				}
				if (entry.repeat > 0f)
				{
					entry.due += entry.repeat;
				}
				else
				{
					invokes.Remove(entry);
				}
				Call(entry.target, entry.method);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// This stub keeps only isDone, which turns true in one step. Unity's AsyncOperation also has
	/// progress, allowSceneActivation, priority and a completed event, and none of these exist
	/// here.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }

		internal void Complete()
		{
			isDone = true;
		}
	}
}
