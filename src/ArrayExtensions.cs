/// <summary>
/// Picks a random element; an empty array throws IndexOutOfRangeException.
/// </summary>
public static class ArrayExtensions
{
	public static T GetRandom<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
}
