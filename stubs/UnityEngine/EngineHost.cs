// Stand-in for the engine's player loop (EngineHost, driven by the host), Time and Application: frames on
// game time, script messages found by name and cached per type, pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;

		/// <summary>
		/// Time.time keeps the frame's time during the fixed steps in this stub, whereas Unity
		/// returns Time.fixedTime when it is read inside FixedUpdate.
		/// </summary>
		public static float time => (float)timeValue;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// Runs OnApplicationQuit on every active script, saves PlayerPrefs and ends the host's loop.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour behaviour in EngineHost.behaviours.ToArray())
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					EngineHost.SendTo(behaviour, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	public static class EngineHost
	{
		struct PendingDestroy
		{
			public Object target;
			public double time;
		}

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int activeVersion, bodyVersion;
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		static readonly Dictionary<(Type, string), Func<object, object, object>> methods = new Dictionary<(Type, string), Func<object, object, object>>();
		static double fixedTimeLeft;
		static bool anyDestroyed;

		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Every live object in creation order.
		/// </summary>
		public static IEnumerable<GameObject> AllGameObjects => gameObjects.FindAll(gameObject => !gameObject.destroyed);

		/// <summary>
		/// One frame: Start, fixed steps (FixedUpdate, physics), Update, coroutines, LateUpdate, destroys that are due.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Input.BeginFrame();
			Time.deltaTime = deltaTime;
			Time.timeValue += deltaTime;
			Time.frameCount++;
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					if (SendTo(behaviour, "Start", null) is IEnumerator routine)
						behaviour.StartCoroutine(routine);
				}
			}
			fixedTimeLeft += deltaTime;
			// This stub has no Time.maximumDeltaTime cap, unlike Unity. A long frame runs every
			// fixed step that fits: a deltaTime of 1 second with the default fixedDeltaTime of
			// 0.02 gives 50 rounds of FixedUpdate and physics in one Step.
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				RunAll(behaviour => behaviour.fixedUpdate);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = deltaTime;
			RunAll(behaviour => behaviour.update);
			int count = coroutines.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine coroutine = coroutines[i];
				if (!coroutine.finished && coroutine.Due)
					coroutine.Advance();
			}
			coroutines.RemoveAll(coroutine => coroutine.finished);
			RunAll(behaviour => behaviour.lateUpdate);
			for (int i = 0; i < pendingDestroys.Count; i++)
			{
				if (pendingDestroys[i].time <= Time.timeValue + 1e-6)
				{
					Object target = pendingDestroys[i].target;
					pendingDestroys.RemoveAt(i--);
					DestroyNow(target);
				}
			}
			Purge();
		}

		static void RunAll(Func<MonoBehaviour, Func<object, object, object>> pick)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				Func<object, object, object> method = pick(behaviour);
				if (method != null && behaviour.started && behaviour.isActiveAndEnabled)
					Call(method, behaviour, null);
			}
		}

		/// <summary>
		/// Destroys every object at once, without messages, and starts time, input and the screen afresh.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in gameObjects)
			{
				gameObject.destroyed = true;
				foreach (Component component in gameObject.components)
					component.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			bodies.Clear();
			colliders.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Physics.Clear();
			Resources.Clear();
			activeVersion++;
			Time.timeValue = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			fixedTimeLeft = 0;
			Input.Clear();
			QuitRequested = false;
			Screen.ResetOrientation();
		}

		internal static void Register(Component component)
		{
			switch (component)
			{
				case MonoBehaviour behaviour:
					Type type = behaviour.GetType();
					behaviour.update = FindMethod(type, "Update");
					behaviour.fixedUpdate = FindMethod(type, "FixedUpdate");
					behaviour.lateUpdate = FindMethod(type, "LateUpdate");
					behaviours.Add(behaviour);
					break;
				case Rigidbody body:
					bodies.Add(body);
					bodyVersion++;
					break;
				case Collider collider:
					colliders.Add(collider);
					break;
			}
		}

		/// <summary>
		/// Sends Awake (once) and OnEnable (if enabled) to a script whose object is active.
		/// </summary>
		internal static void Awaken(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				SendTo(behaviour, "Awake", null);
			}
			if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.notifiedActive)
				SendTo(behaviour, "OnEnable", null);
		}

		/// <summary>
		/// Brings the messages of a subtree in line with its activity: Awake/OnEnable when it became active,
		/// OnDisable and stopped coroutines when it became inactive.
		/// </summary>
		internal static void RefreshActivation(Transform node)
		{
			GameObject gameObject = node.gameObject;
			bool active = gameObject.activeInHierarchy;
			if (active != gameObject.notifiedActive)
			{
				gameObject.notifiedActive = active;
				foreach (Component component in gameObject.components.ToArray())
				{
					if (gameObject.notifiedActive != active)
						break;
					if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
						continue;
					if (active)
					{
						Awaken(behaviour);
					}
					else
					{
						if (behaviour.awoken && behaviour.enabled)
							SendTo(behaviour, "OnDisable", null);
						behaviour.StopAllCoroutines();
					}
				}
			}
			foreach (Transform child in node.children.ToArray())
				RefreshActivation(child);
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			pendingDestroys.Add(new PendingDestroy { target = target, time = Time.timeValue + delay });
		}

		/// <summary>
		/// Destroys an object with its children, or one component: OnDisable, OnDestroy, then it equals null.
		/// </summary>
		internal static void DestroyNow(Object target)
		{
			if (target.destroyed)
				return;
			switch (target)
			{
				case GameObject gameObject:
					Transform parent = gameObject.transform.parentTransform;
					DestroyTree(gameObject.transform);
					parent?.children.Remove(gameObject.transform);
					break;
				// Destroying a Transform here destroys its whole GameObject. Unity instead refuses
				// to destroy a Transform component and logs an error.
				case Transform _:
					DestroyNow(((Component)target).gameObject);
					return;
				case Component component:
					DestroyComponent(component);
					component.gameObject.components.Remove(component);
					break;
				default:
					target.destroyed = true;
					return;
			}
			activeVersion++;
			anyDestroyed = true;
		}

		static void DestroyTree(Transform node)
		{
			GameObject gameObject = node.gameObject;
			foreach (Component component in gameObject.components.ToArray())
				DestroyComponent(component);
			foreach (Transform child in node.children.ToArray())
				DestroyTree(child);
			gameObject.destroyed = true;
		}

		static void DestroyComponent(Component component)
		{
			if (component.destroyed)
				return;
			if (component is MonoBehaviour behaviour && behaviour.awoken)
			{
				if (behaviour.enabled && behaviour.gameObject.notifiedActive)
					SendTo(behaviour, "OnDisable", null);
				behaviour.StopAllCoroutines();
				SendTo(behaviour, "OnDestroy", null);
			}
			if (component is Rigidbody)
				bodyVersion++;
			component.destroyed = true;
		}

		static void Purge()
		{
			if (!anyDestroyed)
				return;
			anyDestroyed = false;
			gameObjects.RemoveAll(gameObject => gameObject.destroyed);
			behaviours.RemoveAll(behaviour => behaviour.destroyed);
			bodies.RemoveAll(body => body.destroyed);
			colliders.RemoveAll(collider => collider.destroyed);
		}

		/// <summary>
		/// The named method of a type or its bases, public or not, with at most one parameter, as a cached
		/// call taking (target, argument); null when there is none.
		/// </summary>
		internal static Func<object, object, object> FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out Func<object, object, object> call))
				return call;
			for (Type declaring = type; declaring != null && call == null; declaring = declaring.BaseType)
			{
				foreach (MethodInfo method in declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsGenericMethod)
					{
						call = Compile(method);
						break;
					}
				}
			}
			methods[(type, name)] = call;
			return call;
		}

		static Func<object, object, object> Compile(MethodInfo method)
		{
			ParameterExpression target = Expression.Parameter(typeof(object), "target");
			ParameterExpression value = Expression.Parameter(typeof(object), "value");
			List<Expression> arguments = new List<Expression>();
			foreach (ParameterInfo parameter in method.GetParameters())
			{
				Type type = parameter.ParameterType;
				arguments.Add(Expression.Condition(Expression.Equal(value, Expression.Constant(null)), Expression.Default(type), Expression.Convert(value, type)));
			}
			Expression body = Expression.Call(Expression.Convert(target, method.DeclaringType), method, arguments);
			body = method.ReturnType == typeof(void) ? Expression.Block(body, Expression.Constant(null)) : Expression.Convert(body, typeof(object));
			return Expression.Lambda<Func<object, object, object>>(body, target, value).Compile();
		}

		/// <summary>
		/// Calls a script's method; an exception is logged, as the engine does, and the loop goes on.
		/// </summary>
		static object Call(Func<object, object, object> method, MonoBehaviour behaviour, object value)
		{
			try
			{
				return method(behaviour, value);
			}
			catch (Exception exception)
			{
				Debug.LogError(exception);
				return null;
			}
		}

		internal static object SendTo(MonoBehaviour behaviour, string name, object value)
		{
			Func<object, object, object> method = FindMethod(behaviour.GetType(), name);
			return method == null ? null : Call(method, behaviour, value);
		}

		/// <summary>
		/// Sends a message to every script of an object; true if one had the method.
		/// </summary>
		internal static bool Send(GameObject gameObject, string name, object value)
		{
			bool received = false;
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && !behaviour.destroyed)
				{
					Func<object, object, object> method = FindMethod(behaviour.GetType(), name);
					if (method != null)
					{
						received = true;
						Call(method, behaviour, value);
					}
				}
			}
			return received;
		}
	}
}
