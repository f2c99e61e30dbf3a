/*
 * Logs this object's local-to-world matrix once when it starts.
 */
using UnityEngine;

public class TestMatrix : MonoBehaviour 
{
	void Start () 
	{
		Debug.Log(transform.localToWorldMatrix);
	}
}
