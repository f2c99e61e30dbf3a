/*
 * Plain serializable data with no behaviour: CNode holds one grid point's indices, position,
 * texture coordinates, height state, colour and normal, and CTriangle links three such nodes.
 */
using UnityEngine;
using C_SCREEN_EFFECT;

namespace C_SCREEN_EFFECT
{
  [System.Serializable]
  public class CNode
  {
    /// <summary>
    /// Both types default this flag to true.
    /// </summary>
    public bool isUsefull = true;

    public int x;
    public int y;
    public int index;

    public Vector3 position;
    public Vector2 uv;
    public Vector2 uvReal;


    public float height;
    public float speed;
    public float desireHeight;
    public Color color;

    public float deltaChange;
    public bool isCaptured;

    public Vector3 normal = Vector3.zero;
  }
  [System.Serializable]
  public class CTriangle
  {
    public bool isUsefull = true;
    public CNode v1;
    public CNode v2;
    public CNode v3;
  }
}
