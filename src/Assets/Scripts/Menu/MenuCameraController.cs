using UnityEngine;

// The menu's cameras: cam looks at the 3D scene; the gun cameras show the weapons of the arsenal and upgrade
// screens (2), the equip box (3), the daily offer (4) and the unlocked texture box (5).
public class MenuCameraController : MonoBehaviour
{
	public GameObject cam;
	public GameObject gunCamera2;
	public GameObject gunCamera3;
	public GameObject gunCamera4;
	public GameObject gunCamera5;

	public CameraShakeEffect cam2Shake;

	public void ShowCameraScene()
	{
		cam.SetActive(true);
		gunCamera2.SetActive(false);
	}

	public void ShowCameraGun2()
	{
		gunCamera2.SetActive(true);
		cam.SetActive(false);
	}

	public void HideCameraGun3()
	{
		gunCamera3.SetActive(false);
	}
}
