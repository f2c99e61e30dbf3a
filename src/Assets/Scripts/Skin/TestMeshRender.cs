/*
 * At start, initialises the baker with every GameObject that holds a MeshRenderer under this
 * object, then puts mat on its combinedRender. The four buttons pass partObject or fullObject to
 * the baker: in the first array for the Add buttons and in the second array for the remove
 * buttons.
 */
using UnityEngine;

public class TestMeshRender : MonoBehaviour {
    public LanrinixMeshBaker baker;
    public Material mat;

    public GameObject fullObject;
    public GameObject partObject;
	// Use this for initialization
	void Start()
    {
        // Renderers on inactive children are included, because GetComponents searches inactive
        // objects too.
        MeshRenderer[] cs=MeshBakerUtil.GetComponents<MeshRenderer>(this.gameObject);
        GameObject [] objs=new GameObject[cs.Length];
        for(int i=0;i<cs.Length;i++)
        {
            objs[i]=cs[i].gameObject;
        }
        baker.Init();
        baker.AddDeleteObject(objs, null);
		baker.combinedRender.sharedMaterial=mat;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
        if(GUILayout.Button("AddPart"))
        {
            baker.AddDeleteObject(new GameObject[] { partObject }, null);
        }
        if (GUILayout.Button("removePart"))
        {
            baker.AddDeleteObject(null, new GameObject[] { partObject});
        }
        if(GUILayout.Button("AddFull"))
        {
            baker.AddDeleteObjectIncludeChildren(new GameObject[] { fullObject }, null);
        }
        if (GUILayout.Button("removeFull"))
        {
            baker.AddDeleteObjectIncludeChildren(null, new GameObject[] { fullObject });
        }
    }
}
