// Part of the stand-in for Unity's UnityEngine assembly: the base of every engine object, with
// Unity's null rule (a destroyed object equals null), Destroy, Instantiate and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives engine objects Unity's null rule, in which a destroyed object equals null and converts
	/// to false. Destruction and cloning are handed to Engine. The Find calls return arrays whose
	/// element type is the requested type, so that casts to T[] succeed.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName ?? ""; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == other as Object && (other is Object || other == null);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.DestroyNow(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).Cast<Object>().FirstOrDefault();
		}

		// The array is of the element type, so that callers may cast it with "as T[]".
		public static Object[] FindObjectsOfType(Type type)
		{
			return ToTypedArray(type, Engine.SceneObjects(type, false));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		internal static Object[] ToTypedArray(Type type, IEnumerable<Object> objects)
		{
			List<Object> list = objects.ToList();
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array array = Array.CreateInstance(elementType, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				array.SetValue(list[i], i);
			}
			return (Object[])array;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public class MissingComponentException : Exception
	{
		public MissingComponentException(string message) : base(message)
		{
		}
	}
}
