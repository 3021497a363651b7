// Part of the stand-in for the Unity 4 engine: the player loop (scene objects, script messages, invokes, coroutines, destroys, level loads).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		// Live scene objects (destroyed ones are dropped at the end of each frame).
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A script method by name, of any visibility, declared on the script's own classes; of two
		// overloads the one without a parameter (the one Invoke can call).
		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= (found == null ? 1 : 0))
						found = m;
			return methods[(type, name)] = found;
		}

		// Calls a script method if the script has it; a returned IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is System.Collections.IEnumerator routine)
					b.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		internal static void Activate(GameObject root)
		{
			Register(root);
			root.Propagate();
		}

		static void Register(GameObject go)
		{
			go.dormant = false;
			objects.Add(go);
			foreach (Transform child in go.transform.children)
				Register(child.gameObject);
		}

		// Every enabled script on an active object, checked again just before each call.
		internal static void ForEach(Action<MonoBehaviour> action)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && b.m_Running)
							action(b);
		}

		static void StartPending()
		{
			ForEach(b =>
			{
				if (!b.m_Started)
				{
					b.m_Started = true;
					Call(b, "Start");
				}
			});
		}

		static void Message(string name)
		{
			ForEach(b =>
			{
				if (b.m_Started)
					Call(b, name);
			});
		}

		internal static void Frame()
		{
			Time.Advance();
			Input.Advance();
			StartPending();
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Message("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			StartPending();
			Message("Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.m_Destroyed)
					invokes.Remove(i);
				if (i.due > Time.now + 1e-6 || !invokes.Contains(i))
					continue;
				if (i.repeat >= 0)
					i.due += i.repeat;
				else
					invokes.Remove(i);
				if (!Call(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready)
					c.Step();
			coroutines.RemoveAll(c => c.done);
			Message("LateUpdate");
			foreach (GameObject go in objects.ToArray())
				foreach (Animator a in go.GetComponents<Animator>())
					a.Tick(Time.deltaTime);
			foreach (var d in destroys.ToArray())
				if (d.due <= Time.now + 1e-6)
				{
					destroys.Remove(d);
					if (d.obj)
						d.obj.Kill();
				}
			objects.RemoveAll(go => go.m_Destroyed);
			if (pendingLevel != null)
				LoadLevel();
		}

		// Replaces every root object not kept by DontDestroyOnLoad with the scene's objects.
		static void LoadLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentTf == null && !go.keepOnLoad)
					go.Kill();
			objects.RemoveAll(go => go.m_Destroyed);
			List<GameObject> roots = Assets.LoadScene(name);
			// All of the scene is there before the first Awake.
			roots.ForEach(Register);
			foreach (GameObject root in roots)
				root.Propagate();
			if (pendingLoad != null)
			{
				pendingLoad.progress = 1f;
				pendingLoad = null;
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.components)
					c.m_Destroyed = true;
			}
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = null;
			pendingLoad = null;
		}
	}
}
