// Stand-in for NGUI's UIRoot: the top of the UI, with the virtual screen height that the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}
