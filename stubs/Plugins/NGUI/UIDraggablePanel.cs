// Stand-in for NGUI's UIDraggablePanel: while pressed, drags (and the scroll wheel) move the panel's contents along its scale axes, its clipping range staying where it is on the screen.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float scrollWheelFactor = 0f;

	private bool mPressed = false;

	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	public void Drag(Vector2 delta)
	{
		if (mPressed)
		{
			MoveContents(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
		}
	}

	public void Scroll(float delta)
	{
		MoveContents(scale * (delta * scrollWheelFactor));
	}

	private void MoveContents(Vector3 offset)
	{
		transform.localPosition += offset;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			panel.clipRange = new Vector4(clip.x - offset.x, clip.y - offset.y, clip.z, clip.w);
		}
	}
}
