using System.Collections.Generic;
using UnityEngine;

// Draws many objects as one mesh: each frame the meshes of the objects it was given (skinned ones as they stand)
// are put together, where they stand, into the mesh of its child "Bake"; their own renderers are off meanwhile.
public class LanrinixMeshBaker : MonoBehaviour
{
    public MeshRenderer combinedRender;
    public MeshFilter combinedFilter;
    public MeshCombiner combiner;

    public void Init()
    {
        GameObject bake = new GameObject("Bake");
        bake.layer = gameObject.layer;
        bake.transform.parent = transform;
        bake.transform.localPosition = Vector3.zero;
        bake.transform.localRotation = Quaternion.identity;
        bake.transform.localScale = Vector3.one;
        combinedFilter = bake.AddComponent<MeshFilter>();
        combinedFilter.sharedMesh = new Mesh();
        combinedRender = bake.AddComponent<MeshRenderer>();
        combiner = new MeshCombiner();
    }

    public void AddDeleteObject(GameObject[] adds, GameObject[] deletes)
    {
        if (deletes != null)
        {
            foreach (GameObject obj in deletes)
            {
                combiner.Remove(obj);
            }
        }
        if (adds != null)
        {
            foreach (GameObject obj in adds)
            {
                if (obj != combinedRender.gameObject)
                {
                    combiner.Add(obj);
                }
            }
        }
        Bake();
    }

    public void AddDeleteObjectIncludeChildren(GameObject[] adds, GameObject[] deletes)
    {
        AddDeleteObject(WithChildren(adds), WithChildren(deletes));
    }

    private static GameObject[] WithChildren(GameObject[] objs)
    {
        if (objs == null)
        {
            return null;
        }
        List<GameObject> res = new List<GameObject>();
        foreach (GameObject obj in objs)
        {
            foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
            {
                res.Add(r.gameObject);
            }
        }
        return res.ToArray();
    }

    // Colours that object's part of the combined mesh: one colour a vertex, or the first for all.
    public void ChangeMeshColor(GameObject obj, Color[] colors)
    {
        MeshCombineItem item = combiner.Find(obj);
        if (item != null)
        {
            item.colors = colors;
        }
    }

    void LateUpdate()
    {
        Bake();
    }

    private void Bake()
    {
        if (combiner != null)
        {
            combiner.Combine(combinedFilter.sharedMesh, combinedFilter.transform);
        }
    }
}
