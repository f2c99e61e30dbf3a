/*
 * Puts the assigned material back on this object's UITexture and gives it a fixed yellow tint.
 */
using UnityEngine;

public class ResetMaterial : MonoBehaviour {
    //材质
    public Material mat;

    //刷新
    public void Reset()
    {
        var uiTexture = GetComponent<UITexture>();
        uiTexture.material = mat;
        uiTexture.color = new Color(1.0f, 1.0f, 0.4f, 1.0f);
    }
}
