using UnityEngine;

// The node at the world's origin that holds the fog pieces of the MeshFogControls simulated in world space.
public class MeshFogWorldNode : MonoBehaviour
{
    public static MeshFogWorldNode INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    public void INIT()
    {
        gameObject.name = "MeshFogWorldNode";
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    void OnDestroy()
    {
        if (INSTANCE == this)
        {
            INSTANCE = null;
        }
    }
}
