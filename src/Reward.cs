/*
 * EditorReward holds inspector-editable values and produces a Reward from them. Reward stores
 * gold, vip and exp. Its + and * operators and the empty property each return a new instance, so
 * the operands are never changed.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorReward
{
	public int gold = 0;
	public int vip = 0;
	public int exp = 0;

	public Reward GetCurrent()
	{
		return new Reward(gold, vip, exp);
	}
}

[Serializable]
public class Reward
{
	[SerializeField]
	int gold;
	public int Gold{get {return gold;} }
	
	[SerializeField]
	int vip;
	public int Vip{get {return vip;}}
	
	[SerializeField]
	int exp;
	public int Exp{get {return exp;}}
	
	public Reward()
	{
		gold = 0;
		vip = 0;
		exp = 0;
	}
	
	public Reward(int gold, int vip, int exp)
	{
		this.gold = gold;
		this.vip = vip;
		this.exp = exp;
	}

	public bool IsEmpty()
	{
		return Gold == 0 && Vip == 0 && Exp == 0;
	}

	public static Reward empty{get {return new Reward(0, 0, 0);}}



	public Reward Copy()
	{
		return new Reward(Gold, Vip, Exp);
	}

	public static Reward operator +(Reward reward1, Reward reward2)
	{
		return new Reward(reward1.Gold + reward2.Gold, reward1.Vip + reward2.Vip, reward1.Exp + reward2.Exp);
	}

	public static Reward operator*(Reward reward1, float mult)
	{
		// Each component is rounded up separately. Example: 15 gold times 0.5 gives 7.5, which
		// becomes 8.
		return new Reward(Mathf.CeilToInt(reward1.Gold * mult), Mathf.CeilToInt(reward1.Vip * mult), Mathf.CeilToInt(reward1.Exp * mult));
	}
}
