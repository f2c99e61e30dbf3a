using UnityEngine;

namespace CShatterSpace
{
    // The editor's part of the tool: Unity's editor numbered the points, found the polygons that the edges cut the
    // border into (AdvanceFloodGood, the inner loop borderLink first) and worked out every piece's mesh, and kept them
    // in the prefab. A description holds only the points, edges and settings, so the tool does that when it wakes.
    public partial class CShatterTool
    {
        void Awake()
        {
            if (precalculateBreaksMesh != null && precalculateBreaksMesh.Count > 0)
            {
                return;
            }
            CheckUvDefault();
            GetIgnoreList();
            int border = editorBorderPoint.Count;
            for (int i = 0; i < border + editorInnerPoint.Count; i++)
            {
                FindEditorPoint(i).index = i;
            }
            if (polyData.Count == 0)
            {
                EnsureEdgeObject();
                arith.AdvanceFloodGood(editorBorderPoint, editorInnerPoint, editorAllEdgesObject, ref polyData, borderLink);
            }
            Init();
            CaculatePresetMesh();
            if (isBreakGroup)
            {
                CaculateBigPresetMesh();
            }
        }
    }
}
