// Part of the stand-in for Unity's UnityEngine assembly: the engine's own player loop, which
// Unity keeps inside the player and which this stand-in opens to the host program (host/).
// It keeps the loaded objects, calls their messages in Unity's order (Awake, OnEnable, Start
// before the first Update, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded), runs
// Invoke timers and coroutines, destroys at the end of the frame and loads the scenes that the
// host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Keeps one world in static lists shared by every caller: the scene objects, their
	/// MonoBehaviours and the prefab assets. Creating a component registers it through
	/// ComponentAdded, and inside Build its Awake and OnEnable wait in pendingAwake until the
	/// outermost Build returns, so fields set by the builder are in place first. Destroy, timed
	/// destroys and scene loads are only queued while a frame runs; Step applies the destroys and
	/// then the loads at the end of the frame, in the order they were asked for.
	/// </summary>
	public static class Engine
	{
		internal sealed class Invocation
		{
			public readonly string MethodName;
			public float Time;
			public readonly float RepeatRate;

			public Invocation(string methodName, float time, float repeatRate)
			{
				MethodName = methodName;
				Time = time;
				RepeatRate = repeatRate;
			}
		}

		sealed class SceneLoad
		{
			public string Name;
			public bool Additive;
			public AsyncOperation Operation;
		}

		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly HashSet<string> tags = new HashSet<string>();
		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> assets = new List<Object>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static int deferDepth;
		internal static bool creatingAsset;

		// The log that Debug writes to; the host prints it.
		public static TextWriter Log = Console.Out;

		// The scenes loaded so far, in order.
		public static readonly List<string> LoadedScenes = new List<string>();

		public static bool QuitRequested { get; private set; }

		static Engine()
		{
			AddTags("Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController");
		}

		// The host's part: the scenes, as the build settings list them, and the tag manager's tags.
		public static void RegisterScene(string name, Action build)
		{
			if (!sceneBuilders.ContainsKey(name))
			{
				sceneNames.Add(name);
			}
			sceneBuilders[name] = build;
		}

		public static void AddTags(params string[] names)
		{
			tags.UnionWith(names);
		}

		internal static void CheckTag(string tag)
		{
			if (!tags.Contains(tag))
			{
				throw new UnityException("Tag: " + tag + " is not defined.");
			}
		}

		// Creates objects as a loaded scene or prefab holds them: their fields are set before Awake.
		public static void Build(Action build)
		{
			deferDepth++;
			try
			{
				build();
			}
			finally
			{
				deferDepth--;
			}
			if (deferDepth == 0)
			{
				List<MonoBehaviour> waiting = pendingAwake.ToList();
				pendingAwake.Clear();
				foreach (MonoBehaviour behaviour in waiting)
				{
					AwakeAndEnable(behaviour);
				}
			}
		}

		// Objects created inside are assets (prefabs): never awoken, not found in the scene.
		public static T Asset<T>(Func<T> create)
		{
			bool was = creatingAsset;
			creatingAsset = true;
			try
			{
				return create();
			}
			finally
			{
				creatingAsset = was;
			}
		}

		internal static void Register(GameObject go)
		{
			if (go.isAsset)
			{
				assets.Add(go);
			}
			else
			{
				gameObjects.Add(go);
			}
		}

		internal static void RegisterAsset(Object asset)
		{
			assets.Add(asset);
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			return gameObjects.Where(go => !go.destroyed).ToList();
		}

		internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in LiveGameObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component component in go.LiveComponents().Where(type.IsInstanceOfType).ToList())
				{
					yield return component;
				}
			}
			foreach (Object asset in assets.Where(a => !a.destroyed && !(a is GameObject) && type.IsInstanceOfType(a)).ToList())
			{
				yield return asset;
			}
		}

		internal static IEnumerable<Object> AllObjects(Type type)
		{
			IEnumerable<Object> prefabParts = assets.OfType<GameObject>().Where(a => !a.destroyed).SelectMany(go => go.LiveComponents().Cast<Object>().Prepend(go));
			return SceneObjects(type, true).Concat(prefabParts.Where(type.IsInstanceOfType)).ToList();
		}

		internal static Type FindType(string name)
		{
			if (!typeCache.TryGetValue(name, out Type found))
			{
				// As in Unity, every script assembly counts as loaded, even one no code has touched yet.
				foreach (AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
				{
					try
					{
						Assembly.Load(reference);
					}
					catch (Exception)
					{
					}
				}
				found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).FirstOrDefault(t => t.Name == name || t.FullName == name);
				typeCache[name] = found;
			}
			return found;
		}

		static IEnumerable<Type> SafeTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		// Messages, called by name on any method the class or its bases declare.
		static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
			if (methodCache.TryGetValue(key, out MethodInfo cached))
			{
				return cached;
			}
			MethodInfo found = null;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
					?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
					?? candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg == null && !m.GetParameters()[0].ParameterType.IsValueType);
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(object target, string name)
		{
			return FindMethod(target.GetType(), name, null) != null;
		}

		// Calls a message; an exception is logged and the loop goes on, as in Unity.
		internal static object Call(object target, string name, object arg, bool logMissing = false)
		{
			MethodInfo method = FindMethod(target.GetType(), name, arg);
			if (method == null)
			{
				if (logMissing)
				{
					Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
				}
				return null;
			}
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in go.LiveComponents().OfType<MonoBehaviour>().ToList())
			{
				if (FindMethod(behaviour.GetType(), name, value) != null)
				{
					received = true;
					Call(behaviour, name, value);
				}
			}
			return received;
		}

		// Lifecycle.
		internal static void ComponentAdded(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || component.owner.isAsset)
			{
				return;
			}
			behaviours.Add(behaviour);
			if (component.owner.activeInHierarchy)
			{
				if (deferDepth > 0)
				{
					pendingAwake.Add(behaviour);
				}
				else
				{
					AwakeAndEnable(behaviour);
				}
			}
		}

		static void AwakeAndEnable(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake", null);
			}
			if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				Call(behaviour, "OnEnable", null);
			}
		}

		internal static void Activated(GameObject go)
		{
			if (go.isAsset)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in go.SelfAndDescendants(false).SelectMany(g => g.LiveComponents().OfType<MonoBehaviour>()).ToList())
			{
				if (deferDepth > 0)
				{
					pendingAwake.Add(behaviour);
				}
				else
				{
					AwakeAndEnable(behaviour);
				}
			}
		}

		internal static void Deactivating(GameObject go)
		{
			if (go.isAsset)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in go.SelfAndDescendants(false).SelectMany(g => g.LiveComponents().OfType<MonoBehaviour>()).ToList())
			{
				behaviour.StopAllCoroutines();
				if (behaviour.awoken && behaviour.enabled)
				{
					Call(behaviour, "OnDisable", null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				Call(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable", null);
			}
		}

		// Destruction.
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
			{
				timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
			}
			else if (!pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.SelfAndDescendants(true).ToList();
				bool active = go.activeInHierarchy;
				foreach (MonoBehaviour behaviour in tree.SelectMany(g => g.LiveComponents().OfType<MonoBehaviour>()).ToList())
				{
					if (active && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					{
						Call(behaviour, "OnDisable", null);
					}
				}
				foreach (MonoBehaviour behaviour in tree.SelectMany(g => g.LiveComponents().OfType<MonoBehaviour>()).ToList())
				{
					if (behaviour.awoken)
					{
						Call(behaviour, "OnDestroy", null);
					}
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				foreach (GameObject part in tree)
				{
					foreach (Component component in part.components)
					{
						Forget(component);
					}
					part.destroyed = true;
					gameObjects.Remove(part);
					assets.Remove(part);
				}
			}
			else if (obj is Component component)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.awoken)
				{
					if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					{
						Call(behaviour, "OnDisable", null);
					}
					Call(behaviour, "OnDestroy", null);
				}
				component.owner.components.Remove(component);
				Forget(component);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					Call(obj, "OnDisable", null);
					Call(obj, "OnDestroy", null);
				}
				obj.destroyed = true;
				assets.Remove(obj);
			}
		}

		static void Forget(Component component)
		{
			component.destroyed = true;
			if (component is MonoBehaviour behaviour)
			{
				behaviour.coroutines.Clear();
				behaviour.invocations.Clear();
				behaviours.Remove(behaviour);
			}
		}

		// Instantiate: a deep copy of the hierarchy and of the serialized fields, references inside
		// the copied hierarchy pointing at their copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject go)
			{
				GameObject copy = null;
				Build(() =>
				{
					Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
					copy = CopyHierarchy(go, null, map);
					foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
					{
						CopyFields(pair.Key, pair.Value, map);
					}
					copy.name = go.name + "(Clone)";
					if (position.HasValue)
					{
						copy.transform.position = position.Value;
					}
					if (rotation.HasValue)
					{
						copy.transform.rotation = rotation.Value;
					}
				});
				return copy;
			}
			if (original is Component component)
			{
				GameObject copy = (GameObject)Clone(component.gameObject, position, rotation);
				return copy.components[component.gameObject.components.IndexOf(component)];
			}
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			clone.name = original.name + "(Clone)";
			RegisterAsset(clone);
			return clone;
		}

		static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			map[original] = copy;
			copy.layer = original.layer;
			copy.tag = original.tag;
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			map[original.transform] = copy.transform;
			foreach (Component component in original.LiveComponents().Skip(1))
			{
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				added.owner = copy;
				copy.components.Add(added);
				map[component] = added;
				if (component is Behaviour behaviour)
				{
					((Behaviour)added).enabled = behaviour.enabled;
				}
			}
			if (!original.activeSelf)
			{
				copy.SetActive(false);
			}
			foreach (Component component in copy.components.Skip(1))
			{
				ComponentAdded(component);
			}
			foreach (Transform child in original.transform.children.ToList())
			{
				CopyHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		internal static bool IsSerialized(FieldInfo field)
		{
			return !field.IsStatic && !field.IsInitOnly && !field.IsNotSerialized
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerialized))
				{
					field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 10)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object copy) ? copy : o;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
			{
				return value;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, IsSerialized(field) ? CopyValue(field.GetValue(value), map, depth + 1) : field.GetValue(value));
					}
				}
				return copy;
			}
			return value;
		}

		// Scenes.
		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			SceneLoad load = new SceneLoad { Name = name, Additive = additive, Operation = new AsyncOperation() };
			pendingLoads.Add(load);
			return load.Operation;
		}

		static void LoadScene(SceneLoad load)
		{
			load.Operation.isDone = true;
			if (load.Name == null || !sceneBuilders.TryGetValue(load.Name, out Action build))
			{
				Debug.LogError("Level '" + load.Name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!load.Additive)
			{
				foreach (GameObject go in LiveGameObjects().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
				{
					DestroyNow(go);
				}
				Application.loadedLevelName = load.Name;
				Application.loadedLevel = sceneNames.IndexOf(load.Name);
			}
			LoadedScenes.Add(load.Name);
			Log.WriteLine("[scene] " + load.Name);
			Build(build);
			if (!load.Additive)
			{
				foreach (MonoBehaviour behaviour in behaviours.ToList())
				{
					if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					{
						Call(behaviour, "OnLevelWasLoaded", Application.loadedLevel);
					}
				}
			}
		}

		// Starts the game: loads the first scene at once.
		public static void Start(string firstScene)
		{
			RequestLoad(firstScene, false);
			ProcessLoads();
		}

		static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				SceneLoad load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadScene(load);
			}
		}

		// One frame of the player loop.
		public static void Step()
		{
			Time.Advance();
			Input.NextFrame();
			foreach (MonoBehaviour behaviour in behaviours.ToList())
			{
				if (!behaviour.started && behaviour.awoken && Runs(behaviour))
				{
					behaviour.started = true;
					if (Call(behaviour, "Start", null) is IEnumerator routine)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}
			// FixedUpdate is called exactly once per frame here, before Update, with no fixed
			// timestep of its own; Unity runs it zero or more times per frame, depending on how
			// much time has passed.
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (MonoBehaviour behaviour in behaviours.ToList())
			{
				RunInvocations(behaviour);
			}
			RunCoroutines(false);
			foreach (Animation animation in SceneObjects(typeof(Animation), false).Cast<Animation>().Where(a => a.enabled))
			{
				animation.ApplyRootMotion(Time.deltaTime);
			}
			CallAll("LateUpdate");
			// OnGUI is called once per frame here; Unity calls it once for each GUI event, so
			// several times per frame, for layout, repaint and input.
			CallAll("OnGUI");
			RunCoroutines(true);
			foreach (KeyValuePair<float, Object> due in timedDestroy.Where(p => p.Key <= Time.time).ToList())
			{
				timedDestroy.Remove(due);
				ScheduleDestroy(due.Value, 0f);
			}
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			ProcessLoads();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
			{
				Step();
			}
		}

		static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToList())
			{
				if (behaviour.started && Runs(behaviour) && FindMethod(behaviour.GetType(), message, null) != null)
				{
					Call(behaviour, message, null);
				}
			}
		}

		static void RunInvocations(MonoBehaviour behaviour)
		{
			foreach (Invocation invocation in behaviour.invocations.ToList())
			{
				if (behaviour.destroyed || invocation.Time > Time.time || !behaviour.invocations.Contains(invocation))
				{
					continue;
				}
				if (invocation.RepeatRate < 0f)
				{
					behaviour.invocations.Remove(invocation);
				}
				else
				{
					invocation.Time += Math.Max(invocation.RepeatRate, 0.0001f);
				}
				Call(behaviour, invocation.MethodName, null, true);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToList())
			{
				foreach (Coroutine coroutine in behaviour.coroutines.ToList())
				{
					if (!behaviour.destroyed && coroutine.Ready(endOfFrame))
					{
						coroutine.Step();
					}
				}
			}
		}

		// Sent to every object when the application is paused, resumed or quits.
		public static void SendToAll(string message, object arg = null)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToList())
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				{
					Call(behaviour, message, arg);
				}
			}
		}

		// As Unity quits: OnApplicationQuit to all, then every object still alive is disabled and destroyed,
		// the scene's before those kept on load.
		public static void Quit()
		{
			if (QuitRequested)
			{
				return;
			}
			QuitRequested = true;
			Log.WriteLine("[quit]");
			SendToAll("OnApplicationQuit");
			foreach (GameObject go in LiveGameObjects().Where(g => g.transform.parent == null).OrderBy(g => g.keptOnLoad).ToList())
			{
				DestroyNow(go);
			}
			PlayerPrefs.Save();
		}

		// Input, as the host feeds it: one entry a frame.
		public static void Tap(Vector2 position)
		{
			Input.Queue(new Touch(0, position, Vector2.zero, TouchPhase.Began));
			Input.Queue(new Touch(0, position, Vector2.zero, TouchPhase.Ended));
		}

		public static void Swipe(Vector2 from, Vector2 to, int frames)
		{
			Input.Queue(new Touch(0, from, Vector2.zero, TouchPhase.Began));
			Vector2 last = from;
			for (int i = 1; i <= frames; i++)
			{
				Vector2 next = Vector2.Lerp(from, to, (float)i / frames);
				Input.Queue(new Touch(0, next, next - last, TouchPhase.Moved));
				last = next;
			}
			Input.Queue(new Touch(0, to, Vector2.zero, TouchPhase.Ended));
		}

		public static void Hold(Vector2 position, float seconds)
		{
			Input.Queue(new Touch(0, position, Vector2.zero, TouchPhase.Began));
			for (float t = 0f; t < seconds; t += Time.frameTime)
			{
				Input.Queue(new Touch(0, position, Vector2.zero, TouchPhase.Stationary));
			}
			Input.Queue(new Touch(0, position, Vector2.zero, TouchPhase.Ended));
		}

		public static int QueuedInputFrames
		{
			get { return Input.QueuedFrames; }
		}
	}
}
