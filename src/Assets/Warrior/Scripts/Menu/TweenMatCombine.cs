using UnityEngine;

public class TweenMatCombine : UITweener
{
	public float from = 0f;
	public float to = 1f;

	private Material mMaterial;

	// the material whose combine value goes from the old texture (0) to the new one (1)
	public void SetMaterial(Material material)
	{
		mMaterial = material;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		mMaterial.SetFloat("_CombValue", from + (to - from) * factor);
	}
}
