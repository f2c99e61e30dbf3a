using System;
using System.Collections.Generic;

namespace CShatterSpace
{
    // A polygon as the indices of its points in order; for a break group, the indices of the polygons it holds.
    [Serializable]
    public class PolyStruct
    {
        public List<int> edgeIndex = new List<int>();
    }
}
