using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Invoke and coroutine calls that take the method itself instead of its name. They go through the
/// engine's calls by name, so the method must belong to the behaviour they are called on.
/// </summary>
public static class MonoBehExtensions
{
	public delegate void Task();

	public static void Invoke(this MonoBehaviour behaviour, Task task, float time)
	{
		behaviour.Invoke(task.Method.Name, time);
	}

	/// <summary>
	/// Cancels a pending call of the same method first, so only the latest one runs.
	/// </summary>
	public static void Reinvoke(this MonoBehaviour behaviour, Task task, float time)
	{
		behaviour.CancelInvoke(task.Method.Name);
		behaviour.Invoke(task.Method.Name, time);
	}

	public static void InvokeRepeating(this MonoBehaviour behaviour, Task task, float time, float repeatRate)
	{
		behaviour.InvokeRepeating(task.Method.Name, time, repeatRate);
	}

	public static void ReinvokeRepeating(this MonoBehaviour behaviour, Task task, float time, float repeatRate)
	{
		behaviour.CancelInvoke(task.Method.Name);
		behaviour.InvokeRepeating(task.Method.Name, time, repeatRate);
	}

	public static void CancelInvoke(this MonoBehaviour behaviour, Task task)
	{
		behaviour.CancelInvoke(task.Method.Name);
	}

	public static void StartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
	{
		behaviour.StartCoroutine(routine.Method.Name);
	}

	/// <summary>
	/// Stops a running copy of the coroutine first, so only one runs.
	/// </summary>
	public static void RestartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
	{
		behaviour.StopCoroutine(routine.Method.Name);
		behaviour.StartCoroutine(routine.Method.Name);
	}
}
