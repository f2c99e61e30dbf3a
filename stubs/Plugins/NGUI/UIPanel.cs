// Stand-in for NGUI's UIPanel: the alpha that every widget under it is shown with, and the clipping range of its contents (centre x, y and size z, w in the panel's space). Nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange = Vector4.zero;
}
