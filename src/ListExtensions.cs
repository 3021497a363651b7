using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// Removes a random element and returns it, so repeated calls never return the same element twice.
	/// </summary>
	public static T PopRandom<T>(this List<T> list)
	{
		int index = UnityEngine.Random.Range(0, list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
