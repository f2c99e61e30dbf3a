// Stand-in for Unity's BoneWeight: the four bones (by index into the renderer's bones) that move a vertex, and their weights.
namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
    }
}
