/*
 * Logs the relativeSize of this object's UILabel once at start, if it has one.
 */
using UnityEngine;

public class TestRelativeSize : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            Debug.Log(uiLabel.relativeSize);
        }
	}
}
