/*
 * Sets only a material's colour alpha, keeping its RGB.
 */
using UnityEngine;

public static class MaterialExtensions
{
	public static void SetAlpha(this Material mat, float alpha)
	{
		Color color = mat.color;
		color.a = alpha;
		mat.color = color;
	}
}
