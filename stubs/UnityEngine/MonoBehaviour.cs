// Stand-in for UnityEngine's MonoBehaviour and coroutines: Coroutine, WaitForSeconds, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal Func<object, object, object> update, fixedUpdate, lateUpdate;

		/// <summary>
		/// Runs the routine at once up to its first yield, then on from the loop until it ends.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

		/// <summary>
		/// Starts the named method's routine (public or not) with the argument; StopCoroutine(name) stops it.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			Func<object, object, object> method = EngineHost.FindMethod(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Begin((IEnumerator)method(this, value), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = this, routine = routine, methodName = methodName };
			EngineHost.coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in EngineHost.coroutines)
				if (coroutine.owner == this && coroutine.methodName == methodName)
					coroutine.finished = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in EngineHost.coroutines)
				if (coroutine.owner == this)
					coroutine.finished = true;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A background operation; here it is done on the frame after it starts.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		int doneFrame = Time.frameCount + 1;

		public bool isDone => Time.frameCount >= doneFrame;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool finished;
		int resumeFrame;
		double resumeTime;
		Coroutine waitFor;
		AsyncOperation operation;

		/// <summary>
		/// True once what it yielded is over: a later frame, the seconds passed, the nested routine ended.
		/// </summary>
		internal bool Due => Time.frameCount >= resumeFrame && Time.timeValue >= resumeTime - 1e-6
			&& (waitFor == null || waitFor.finished) && (operation == null || operation.isDone);

		internal void Advance()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception exception)
			{
				Debug.LogError(exception);
				more = false;
			}
			if (!more || finished)
			{
				finished = true;
				return;
			}
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0;
			waitFor = null;
			operation = null;
			switch (routine.Current)
			{
				case WaitForSeconds wait:
					resumeTime = Time.timeValue + wait.seconds;
					break;
				case Coroutine nested:
					waitFor = nested;
					break;
				case AsyncOperation pending:
					operation = pending;
					break;
				case IEnumerator nestedRoutine:
					waitFor = owner.StartCoroutine(nestedRoutine);
					break;
			}
		}
	}
}
