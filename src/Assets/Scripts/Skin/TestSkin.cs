/*
 * At start, initialises the assigned baker and passes it, as the first argument, the GameObject of
 * every SkinnedMeshRenderer under this object, inactive ones included.
 */
using UnityEngine;

public class TestSkin : MonoBehaviour {
    public LanrinixMeshBaker mesh;
    public SkinnedMeshRenderer skin;
    private bool isAdd = true;
	void Start()
    {
        SkinnedMeshRenderer[] arr= MeshBakerUtil.GetComponents<SkinnedMeshRenderer>(gameObject);
        GameObject[] gobjs = new GameObject[arr.Length];
        for(int i=0;i<arr.Length;i++)
        {
            gobjs[i]=arr[i].gameObject;
        }
        mesh.Init();
        mesh.AddDeleteObject(gobjs, null);
    }
	
	// Update is called once per frame
	void Update () 
	{
	}
}
