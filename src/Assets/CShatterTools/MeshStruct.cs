using System;
using UnityEngine;

namespace CShatterSpace
{
    // A mesh worked out ahead (in the editor): a piece's vertices, triangles and uv around its centre, and its weight.
    [Serializable]
    public class MeshStruct
    {
        public Vector3 centerPoint;
        public Vector3[] vertex;
        public int[] triangle;
        public Vector2[] uv;
        public float weight;
    }
}
