using UnityEngine;

// One object a LanrinixMeshBaker draws: its renderer, and the colours given to its part of the combined mesh.
public class MeshCombineItem
{
    public GameObject bakedObject;
    public Renderer renderer;
    public Color[] colors;
    private Mesh skinnedMesh;

    public MeshCombineItem(GameObject obj)
    {
        bakedObject = obj;
        renderer = obj.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            renderer = obj.GetComponent<SkinnedMeshRenderer>();
        }
    }

    // Its mesh as it stands now (a skinned one baked in its pose); null once the object is gone.
    public Mesh GetMesh()
    {
        if (bakedObject == null)
        {
            return null;
        }
        SkinnedMeshRenderer skin = renderer as SkinnedMeshRenderer;
        if (skin != null)
        {
            if (skinnedMesh == null)
            {
                skinnedMesh = new Mesh();
            }
            skin.BakeMesh(skinnedMesh);
            return skinnedMesh;
        }
        MeshFilter filter = bakedObject.GetComponent<MeshFilter>();
        return filter == null ? null : filter.sharedMesh;
    }
}
