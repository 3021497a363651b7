/*
 * Each setter changes one axis of a Transform's world or local position, or its local Euler z. It
 * reads the whole Vector3, changes one component and writes it back. A struct returned by a
 * property can't be changed in place.
 */
using UnityEngine;

public static class TransformExtensions
{
	public static void SetPositionX(this Transform tf, float x)
	{
		Vector3 position = tf.position;
		position.x = x;
		tf.position = position;
	}

	public static void SetPositionY(this Transform tf, float y)
	{
		Vector3 position = tf.position;
		position.y = y;
		tf.position = position;
	}

	public static void SetLocalPositionX(this Transform tf, float x)
	{
		Vector3 position = tf.localPosition;
		position.x = x;
		tf.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform tf, float y)
	{
		Vector3 position = tf.localPosition;
		position.y = y;
		tf.localPosition = position;
	}

	public static void SetLocalEulerZ(this Transform tf, float z)
	{
		Vector3 euler = tf.localEulerAngles;
		euler.z = z;
		tf.localEulerAngles = euler;
	}

	/// <summary>
	/// Copies world position and rotation only; scale and parent stay as they are.
	/// </summary>
	public static void CopyPosRotFrom(this Transform tf, Transform source)
	{
		tf.position = source.position;
		tf.rotation = source.rotation;
	}
}
