// Stand-in for ProFlares' ProFlareBatch: holds the camera its lens flares are drawn for; nothing is drawn.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
	public Camera GameCamera;

	public void SwitchCamera(Camera newCamera)
	{
		GameCamera = newCamera;
	}
}
