// Stand-in for the ShadowProjector plugin's component: holds the size of the blob shadow under a character; nothing is drawn.
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{
	public float ShadowSize = 1f;
}
