// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and SerializeField: the object tree,
// its components, activation with Awake/OnEnable/OnDisable, SendMessage, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		/// <summary>
		/// A destroyed object equals null, as does a missing one.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, position, rotation);

		/// <summary>
		/// Destroys the object at the end of this frame, or once delay seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float delay = 0f)
		{
			if (obj != null)
				EngineHost.ScheduleDestroy(obj, delay);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
				EngineHost.DestroyNow(obj);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool notifiedActive;
		[NonSerialized] int activeStamp = -1;
		[NonSerialized] bool activeCache;
		bool active = true;
		Transform ownTransform;

		/// <summary>
		/// Any string can be stored as a tag in this stub; Unity throws when a tag is set that is
		/// not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			EngineHost.gameObjects.Add(this);
			notifiedActive = true;
		}

		/// <summary>
		/// An object for a clone tree: messages wait until the whole tree is built.
		/// </summary>
		internal GameObject(string name, bool active) : this(name)
		{
			this.active = active;
			notifiedActive = false;
		}

		public Transform transform => ownTransform;
		public GameObject gameObject => this;
		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				if (activeStamp != EngineHost.activeVersion)
				{
					Transform parent = ownTransform.parentTransform;
					activeCache = !destroyed && active && (parent == null || parent.gameObject.activeInHierarchy);
					activeStamp = EngineHost.activeVersion;
				}
				return activeCache;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			active = value;
			EngineHost.activeVersion++;
			EngineHost.RefreshActivation(ownTransform);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			EngineHost.Register(component);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (notifiedActive && component is MonoBehaviour behaviour)
				EngineHost.Awaken(behaviour);
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (!component.destroyed && type.IsInstanceOfType(component))
					return component;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
				if (!component.destroyed && component is T match)
					found.Add(match);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// This object's and its descendants' components of type T, depth first; inactive objects only on request.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(ownTransform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform node, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !node.gameObject.activeInHierarchy)
				return;
			found.AddRange(node.gameObject.GetComponents<T>());
			foreach (Transform child in node.children)
				Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>
		/// Calls the method of that name, public or not, on every script of this active object that has one.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool received = EngineHost.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that is not defined matches nothing and gives null in this stub, unlike Unity,
		/// which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject candidate in EngineHost.gameObjects)
				if (candidate.tag == tag && candidate.activeInHierarchy)
					return candidate;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject candidate in EngineHost.gameObjects)
				if (candidate.tag == tag && candidate.activeInHierarchy)
					found.Add(candidate);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;

		public string tag
		{
			get => owner.tag;
			set => owner.tag = value;
		}

		public override string name
		{
			get => owner.name;
			set => owner.name = value;
		}

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>
		/// A change sends OnEnable or OnDisable while the object is active.
		/// </summary>
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour behaviour && !destroyed && owner.notifiedActive && behaviour.awoken)
					EngineHost.SendTo(behaviour, value ? "OnEnable" : "OnDisable", null);
			}
		}

		public bool isActiveAndEnabled => isEnabled && !destroyed && owner.activeInHierarchy;
	}

	/// <summary>
	/// Instantiate's copying: a new tree of objects and components, then the serialized fields.
	/// </summary>
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only GameObjects and Components can be copied in this stub; Unity's Instantiate also
			// copies other objects, such as ScriptableObjects.
			if (source == null)
				throw new ArgumentException("Instantiate copies a GameObject or a Component", nameof(original));
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Transform copy = CopyTree(source.transform, null, map);
			copy.gameObject.name = source.name + "(Clone)";
			copy.localPosition = position ?? source.transform.position;
			copy.localRotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component component && !(component is Transform))
					CopyFields(component, pair.Value, component.GetType(), map);
			EngineHost.activeVersion++;
			EngineHost.RefreshActivation(copy);
			return (T)map[original];
		}

		static Transform CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name, from.activeSelf) { tag = from.tag, layer = from.layer };
			map[from] = to;
			map[source] = to.transform;
			to.transform.localPosition = source.localPosition;
			to.transform.localRotation = source.localRotation;
			to.transform.localScale = source.localScale;
			if (parent != null)
			{
				to.transform.parentTransform = parent;
				parent.children.Add(to.transform);
			}
			foreach (Component component in from.components.ToArray())
			{
				if (component is Transform || component.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				to.Attach(made);
				map[component] = made;
			}
			foreach (Transform child in source.children.ToArray())
				CopyTree(child, to.transform, map);
			return to.transform;
		}

		/// <summary>
		/// The fields a copy takes: the engine's own state, and a script's public or [SerializeField] fields.
		/// </summary>
		static FieldInfo[] FieldsOf(Type type)
		{
			if (fieldsByType.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			bool engineType = type.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || !Copyable(field.FieldType))
					continue;
				if (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField)))
					list.Add(field);
			}
			fields = list.ToArray();
			fieldsByType[type] = fields;
			return fields;
		}

		static bool Copyable(Type type)
		{
			// Every value type passes this check here, including structs without [Serializable];
			// Unity's serializer copies only primitives, enums, its own structs and serializable
			// structs, so such a field keeps its default in a Unity clone but is copied by this
			// stub.
			if (type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return Copyable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Copyable(type.GetGenericArguments()[0]);
			return IsPlainSerializable(type);
		}

		static bool IsPlainSerializable(Type type) => type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType
			&& !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			for (; type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in FieldsOf(type))
					field.SetValue(target, CopyValue(field.GetValue(source), map));
		}

		/// <summary>
		/// Objects inside the copied tree become their copies; lists, arrays and plain serializable classes are copied deeply.
		/// </summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object reference:
					return map.TryGetValue(reference, out Object copy) ? copy : reference;
				case string _:
				case ValueType _:
					return value;
				case Array array:
					Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						newArray.SetValue(CopyValue(array.GetValue(i), map), i);
					return newArray;
				case IList list:
					IList newList = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list)
						newList.Add(CopyValue(item, map));
					return newList;
			}
			Type type = value.GetType();
			object made = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, made, type, map);
			return made;
		}
	}
}
