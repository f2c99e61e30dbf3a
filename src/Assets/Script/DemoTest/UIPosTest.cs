/*
 * Each frame, places node in UI space where this object appears through the main camera. It maps
 * centre-based viewport coordinates onto the screen size, which is scaled so that its height
 * equals the UIRoot active height.
 */
using UnityEngine;

public class UIPosTest : MonoBehaviour 
{
	public Transform node;
    public UIRoot mRoot;

	// Update is called once per frame
	void Update () 
	{
        Camera camera = Camera.main;
        Vector3 pos = camera.WorldToViewportPoint(transform.position);
        Vector3 p = pos - new Vector3(0.5f, 0.5f, 0);
        p.z = 0;

        // 全局缩放
        float uRoot = (float)mRoot.activeHeight / Screen.height;
        float width = Screen.width * uRoot;
        float height = Screen.height * uRoot;

        p.x *= width;
        p.y *= height;
        node.localPosition = p;
	}
}
