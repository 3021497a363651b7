/*
 * Horizontal roller that lays out elements in columns. Each slot transform acts as a row cursor: a
 * new element goes to the next slot in turn, and that slot then moves one column to the right.
 * Init must run before Clear, which restores the slots to the starting positions Init saved. The
 * roller bounds come from the column count through RefreshEnd or FitBoundsToLength.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalScrollList : HorizontalRoller
{
	public Transform[] slots;
	private Vector3[] initialSlotPositions;
	public float elementLength;
	public float offset;
	protected int elementCount;
	protected List<Transform> items = new List<Transform>();
	private int ColumnCount
	{
		get
		{
			// Ceiling division: with 3 slots, 7 elements give 6/3+1 = 3 columns, and 0 elements
			// give 1 column, because -1/3 truncates to 0.
			return (elementCount - 1) / slots.Length + 1;
		}
	}
	public override void Init()
	{
		base.Init();
		initialSlotPositions = new Vector3[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			initialSlotPositions[i] = slots[i].localPosition;
		}
	}
	public virtual void AddElement(Transform elementTF)
	{
		elementTF.parent = tf;
		// Element n goes to slot n mod slots.Length, so with 2 slots the elements alternate rows
		// and fill columns from left to right.
		Transform slot = slots[elementCount % slots.Length];
		Vector3 localPosition = slot.localPosition;
		elementTF.localPosition = localPosition;
		slot.localPosition = ChangedPos(localPosition);
		items.Add(elementTF);
		elementCount++;
	}
	protected virtual Vector3 ChangedPos(Vector3 pos)
	{
		pos.x += elementLength + offset;
		return pos;
	}
	public void FitBoundsToLength()
	{
		float length = GetLength();
		// Content narrower than two UI ranges gets start equal to end, so it cannot scroll; wider
		// content puts start below end by the overflow.
		if (length < Device.UIRange * 2f)
		{
			end = -length / 2f + elementLength / 2f + offset;
			start = end;
		}
		else
		{
			end = -Device.UIRange + elementLength / 2f + offset;
			start = end - (length - 2f * Device.UIRange);
		}
		MoveToEnd();
	}
	public void RefreshEnd()
	{
		end = ColumnCount * (elementLength + offset) + offset;
	}
	public float GetLength()
	{
		return ColumnCount * (elementLength + offset) + offset;
	}
	public void FocusElement(int index)
	{
		// With column pitch p, index 3 targets end - 2p, one column before the element; the clamp
		// keeps the target inside the scroll range.
		currentCoord = Mathf.Clamp(end - Mathf.Max(index - 1, 0) * (elementLength + offset), start, end);
		ApplyMove();
	}
	public void Clear()
	{
		elementCount = 0;
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].localPosition = initialSlotPositions[i];
		}
		foreach (Transform item in items)
		{
			Object.Destroy(item.gameObject);
		}
		items.Clear();
		MoveToStart();
	}
}
