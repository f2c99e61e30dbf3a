// Stand-in for NGUI's UIPanel: the alpha that every widget under it is drawn with, and the clipping range of its contents. Nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
