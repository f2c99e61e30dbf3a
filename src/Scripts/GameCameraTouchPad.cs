using System;
using UnityEngine;

// An area of the HUD that the player drags on (its collider takes NGUI's drag): it hands each drag's delta, in
// screen pixels, to whoever listens (the camera's aim, a sniper scope's zoom regulator).
public class GameCameraTouchPad : MonoBehaviour
{
	public Action<Vector2> onDrag;

	private void OnDrag(Vector2 delta)
	{
		if (onDrag != null)
		{
			onDrag(delta);
		}
	}
}
