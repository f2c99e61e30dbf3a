// Stand-in for NGUI's UIWidget: the common base of labels, sprites and textures, with its colour, alpha and depth. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth = 0;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// a widget without a known pixel size of its own only snaps to whole pixels
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
