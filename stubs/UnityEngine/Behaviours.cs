// Part of the stand-in for the Unity 4 engine: Behaviour, MonoBehaviour (lifecycle, Invoke, coroutines), yield instructions, script attributes.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool m_Awoken, m_Running;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Refresh();
			}
		}

		internal override void Refresh()
		{
			bool live = gameObject.activeInHierarchy && !m_Dying;
			if (live && !m_Awoken)
			{
				m_Awoken = true;
				Awake();
				live = gameObject.activeInHierarchy && !m_Dying;
			}
			bool now = live && m_Enabled;
			if (now != m_Running)
			{
				m_Running = now;
				Switched(now);
			}
		}

		internal virtual void Awake() { }
		internal virtual void Switched(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void Awake() { Engine.Call(this, "Awake"); }

		internal override void Switched(bool on)
		{
			if (on)
				Engine.Call(this, "OnEnable");
			else
			{
				// Deactivating the object (not disabling the script) ends its coroutines.
				if (!gameObject.activeInHierarchy)
					StopAllCoroutines();
				Engine.Call(this, "OnDisable");
			}
		}

		internal override void Kill()
		{
			m_Dying = true;
			Refresh();
			StopAllCoroutines();
			if (m_Awoken)
				Engine.Call(this, "OnDestroy");
			base.Kill();
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, repeat = repeatRate });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Exists(i => i.owner == this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Run((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName); }

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) { Stop(methodName); }
		public void StopAllCoroutines() { Stop(null); }

		void Stop(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && (methodName == null || c.methodName == methodName))
					c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Here it carries only progress; Unity's AsyncOperation also has isDone, priority and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
	}

	// A running coroutine and when it goes on: after its WaitForSeconds, else the next frame.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal double until;
		internal int frame;
		internal bool done;

		/// <summary>
		/// Only WaitForSeconds delays a coroutine here; anything else yielded resumes it the next
		/// frame. Unity instead waits for a yielded Coroutine or AsyncOperation to finish.
		/// </summary>
		internal bool Ready { get { return routine.Current is WaitForSeconds ? Time.now >= until - 1e-6 : frame < Time.frameCount; } }

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
				frame = Time.frameCount;
				if (routine.Current is WaitForSeconds w)
					until = Time.now + w.seconds;
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
