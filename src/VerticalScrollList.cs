using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Roller listing its elements top down along local y, each as tall as it says; dragging up shows
/// the lower ones.
/// </summary>
public class VerticalScrollList : Roller
{
	/// <summary>
	/// Height of the part of the list on screen, in world units.
	/// </summary>
	public float visibleLength = 2f;

	private float length;
	private List<Transform> items = new List<Transform>();

	/// <summary>
	/// The object's place at Init is the top of the list.
	/// </summary>
	public override void Init()
	{
		base.Init();
		start = end = currentCoord = tf.localPosition.y;
	}

	/// <summary>
	/// Places the element, centred, below the ones already added.
	/// </summary>
	public void AddElement(Transform element, float height)
	{
		element.parent = tf;
		element.localPosition = new Vector3(0f, -(length + height / 2f), 0f);
		items.Add(element);
		length += height;
	}

	/// <summary>
	/// Lets the list scroll until its last element is on screen.
	/// </summary>
	public void RefreshEnd()
	{
		end = start + Mathf.Max(0f, length - visibleLength);
	}

	public void Clear()
	{
		foreach (Transform item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		length = 0f;
		RefreshEnd();
		MoveToStart();
	}

	protected override float Along(Vector2 move)
	{
		return move.y;
	}

	protected override void ApplyMove()
	{
		tf.SetLocalPositionY(currentCoord);
	}
}
