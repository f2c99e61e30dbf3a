// Stand-in for NGUI's UITexture: a widget that shows a whole texture; a pixel perfect one is as big as its texture. Nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null && mainTexture.width > 0 && mainTexture.height > 0)
		{
			transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
		}
	}
}
