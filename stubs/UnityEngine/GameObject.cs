// Part of the stand-in for Unity's UnityEngine assembly: GameObject, its components, activation,
// tags, messages and the static Find calls over the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isAsset;
		bool selfActive = true;
		string objectTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Type.EmptyTypes)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.creatingAsset;
			Engine.Register(this);
			AddComponent(typeof(Transform));
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public string tag
		{
			get { return objectTag; }
			set
			{
				Engine.CheckTag(value);
				objectTag = value;
			}
		}

		/// <summary>
		/// An undefined tag simply gives false in this stub, since no tag check is made here, while
		/// Unity reports a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return objectTag == tag;
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return selfActive && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			if (wasActive)
			{
				Engine.Deactivating(this);
			}
			selfActive = value;
			if (activeInHierarchy)
			{
				Engine.Activated(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.SetActiveRecursively(state);
			}
			SetActive(state);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && components.Count > 0)
			{
				return transform;
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.owner = this;
			components.Add(component);
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Engine.ComponentAdded(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = Engine.FindType(className);
			return type == null ? null : AddComponent(type);
		}

		internal IEnumerable<Component> LiveComponents()
		{
			return components.Where(c => !c.destroyed);
		}

		public Component GetComponent(Type type)
		{
			return LiveComponents().FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T>()
		{
			return LiveComponents().OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type)
		{
			return LiveComponents().FirstOrDefault(c => c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return LiveComponents().OfType<T>().ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				yield break;
			}
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
				{
					yield return go;
				}
			}
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in SelfAndDescendants(false).ToList())
			{
				received |= Engine.SendMessage(go, methodName, parameter);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		// Shortcuts to the built-in components, as Unity 4 has them.
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Engine.LiveGameObjects().FirstOrDefault(go => go.transform.parent == null && go.name == path[0] && go.activeInHierarchy);
				Transform found = root == null ? null : root.transform.Find(path[1]);
				return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
			}
			return Engine.LiveGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			Engine.CheckTag(tag);
			return Engine.LiveGameObjects().Where(go => go.objectTag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
