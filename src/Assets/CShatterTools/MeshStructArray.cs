using System;
using System.Collections.Generic;

namespace CShatterSpace
{
    // The meshes of one polygon's piece, one for each layer.
    [Serializable]
    public class MeshStructArray
    {
        public List<MeshStruct> arry = new List<MeshStruct>();
    }
}
