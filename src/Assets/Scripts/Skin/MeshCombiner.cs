using System.Collections.Generic;
using UnityEngine;

// The objects a LanrinixMeshBaker draws, and their meshes put together into one.
public class MeshCombiner
{
    public List<MeshCombineItem> list = new List<MeshCombineItem>();

    public MeshCombineItem Find(GameObject obj)
    {
        foreach (MeshCombineItem item in list)
        {
            if (item.bakedObject == obj)
            {
                return item;
            }
        }
        return null;
    }

    // Takes over an object's mesh or skinned mesh renderer (switched off while it is baked).
    public void Add(GameObject obj)
    {
        if (obj == null || Find(obj) != null)
        {
            return;
        }
        MeshCombineItem item = new MeshCombineItem(obj);
        if (item.renderer != null)
        {
            item.renderer.enabled = false;
            list.Add(item);
        }
    }

    public void Remove(GameObject obj)
    {
        MeshCombineItem item = Find(obj);
        if (item != null)
        {
            item.renderer.enabled = true;
            list.Remove(item);
        }
    }

    // The meshes of the objects still there, as they stand in the world, into target in space's local frame.
    public void Combine(Mesh target, Transform space)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Color> colors = new List<Color>();
        List<int> triangles = new List<int>();
        Matrix4x4 toSpace = space.localToWorldMatrix.inverse;
        foreach (MeshCombineItem item in list)
        {
            Mesh mesh = item.GetMesh();
            if (mesh == null)
            {
                continue;
            }
            Matrix4x4 m = toSpace * item.bakedObject.transform.localToWorldMatrix;
            Vector3[] vs = mesh.vertices;
            Vector2[] uv = mesh.uv;
            Color[] cs = item.colors ?? mesh.colors;
            int offset = vertices.Count;
            for (int i = 0; i < vs.Length; i++)
            {
                vertices.Add(m.MultiplyPoint3x4(vs[i]));
                uvs.Add(i < uv.Length ? uv[i] : Vector2.zero);
                colors.Add(cs.Length == vs.Length ? cs[i] : cs.Length > 0 ? cs[0] : Color.white);
            }
            foreach (int t in mesh.triangles)
            {
                triangles.Add(t + offset);
            }
        }
        target.triangles = new int[0];
        target.vertices = vertices.ToArray();
        target.uv = uvs.ToArray();
        target.colors = colors.ToArray();
        target.triangles = triangles.ToArray();
        target.RecalculateNormals();
    }
}
