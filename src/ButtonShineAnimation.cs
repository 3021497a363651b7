using UnityEngine;

public class ButtonShineAnimation : MonoBehaviour
{
	public SpriteRenderer display;

	float animTime = 0.5f;
	Shader shaderBefore;
	float currentTime;
	Material mat;
	Material matBefore;
	bool endNextFrame;

	public void Shine()
	{
		if(!gameObject.activeInHierarchy)
			return;

		// The shared material is stored so the sprite goes back to it after the shine; a shine still
		// running keeps the one stored before it.
		if(display.sharedMaterial != mat)
			matBefore = display.sharedMaterial;
		// A material of its own, made once, keeps the effect from changing other sprites.
		if(mat == null)
			mat = new Material(ProjectMaterials.spriteShine);

		display.material = mat;

		mat.SetFloat("_Progress", 1.4f);
		
		currentTime = 0;
		endNextFrame = false;
		enabled = true;
	}
	
	void Update()
	{
		// Time is clamped so the last frame draws the end value, then the next frame restores the
		// material.
		if(!endNextFrame)
		{
			currentTime += Time.deltaTime;
			if(currentTime > animTime)
			{
				endNextFrame = true;
				currentTime = animTime;
			}
			// Progress goes from 1.4 down to -0.4 over animTime.
			mat.SetFloat("_Progress", 1.8f - currentTime / animTime * 1.8f - 0.4f);
		}
		else
		{
			Finished();
		}
	}

	void Finished()
	{
		enabled = false;

		display.material = matBefore;
	}
}
