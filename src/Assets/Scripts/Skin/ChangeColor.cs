/*
 * Builds an all-white color for each vertex color of TGameObject's shared mesh. Each "ChangeColor"
 * click passes that object and array to the LanrinixMeshBaker on this same GameObject.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public MeshFilter filter;
	public Mesh m;
	public GameObject TGameObject;
	Color[] color;
	void Start () {
		filter = TGameObject.GetComponent<MeshFilter>();
		m = filter.sharedMesh;
		int temp = m.colors.Length;
		color = new Color[temp];
		for(int i=0;i<temp;i++)
		{
			color[i]=Color.white;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void  OnGUI()
	{
		if(GUILayout.Button("ChangeColor"))
		{
			GetComponent<LanrinixMeshBaker>().ChangeMeshColor(TGameObject,color);
		}
	}
	public void SetColor()
	{
		
	}
}
