/*
 * Initialises the baker, passes the all array as its first argument and sets mat on
 * combinedRender. The buttons then send part or all again: in the first array slot for the add
 * buttons and in the second for the delete buttons.
 */
using UnityEngine;

public class TestSkinAndMeshRender : MonoBehaviour {
    public LanrinixMeshBaker baker;
    public Material mat;
    public GameObject[] all;
    public GameObject part;
	// Use this for initialization
	void Start()
    {
        baker.Init();
        baker.AddDeleteObject(all, null);
		baker.combinedRender.sharedMaterial=mat;
    }
	
	// Update is called once per frame
	void Update () 
	{
	}
    void OnGUI()
    {
        if (GUILayout.Button("add part"))
        {
            baker.AddDeleteObject(new GameObject[] { part }, null);
        }
        if (GUILayout.Button("delete part"))
        {
            baker.AddDeleteObject(null, new GameObject[] { part});
        }
        if (GUILayout.Button("add full"))
        {
            baker.AddDeleteObject(all, null);
        }
        if (GUILayout.Button("delete full"))
        {
            baker.AddDeleteObject(null, all);
        }
    }
}
