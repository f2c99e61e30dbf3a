// Stand-in for NGUI's UIWidget: the common base of labels, sprites and textures, with its colour and alpha; its final alpha includes the panel's. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public float finalAlpha
	{
		get
		{
			UIPanel panel = GetComponentInParent<UIPanel>();
			return panel != null ? color.a * panel.alpha : color.a;
		}
	}
}
