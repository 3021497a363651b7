/*
 * EditorPrice holds inspector-editable gold and vip values and produces a Price from them. Price
 * keeps its amounts in serialized private fields exposed through read-only properties, so a Price
 * cannot be changed after it is built.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorPrice
{
	public int gold;
	public int vip;

	public Price GetCurrent()
	{
		return new Price(gold, vip);
	}
}

[Serializable]
public class Price
{
	[SerializeField]
	int gold;
	public int Gold{get {return gold;} }
	
	[SerializeField]
	int vip;
	public int Vip{get {return vip;} }
	
	public Price()
	{
		gold = 0;
		vip = 0;
	}
	
	public Price(int gold, int vip)
	{
		this.gold = gold;
		this.vip = vip;
	}

	public static Price WithGold(int gold)
	{
		return new Price(gold, 0);
	}
	public static Price WithVip(int vip)
	{
		return new Price(0, vip);
	}

	public bool HasGoldPrice()
	{
		// Only a positive amount counts as a price. HasNoPrices needs both amounts to be exactly
		// zero.
		return gold > 0;
	}
	
	public bool HasVipPrice()
	{
		return vip > 0;
	}
	
	public bool HasBothPrices()
	{
		return gold > 0 && vip > 0;
	}
	
	public bool HasNoPrices()
	{
		return gold == 0 && vip == 0;
	}

	public override string ToString ()
	{
		return string.Format ("[Price: Gold={0}, Vip={1}]", Gold, Vip);
	}
}
