/*
 * When the component is reset, multiplies the intensity of every child Light, inactive ones
 * included, by 0.9.
 */
using UnityEngine;

public class ResetLightStrength : MonoBehaviour 
{
	// 重置光线效果
	void Reset()
	{
		Light[] lights=gameObject.GetComponentsInChildren<Light>(true);
		for (int i=0; i<lights.Length; i++) {
			lights[i].intensity*=0.9f;
		}
	}
}
