/*
 * Copies part of a skinned mesh into a new GameObject that has its own bone hierarchy, and drops
 * the bones it no longer needs. CloneBones rebuilds either the subtree under the bone tagged
 * "breakPoint" or the whole skeleton. It leaves null slots for bones outside that subtree.
 * CloneAndSimplyBones turns those nulls into a shorter bone list, remaps every vertex weight and
 * rebinds the mesh. FindParent supplies the root bone to several methods. BuildPartRagDoll then
 * connects the cloned joints to their parents' rigidbodies, because CloneObject copies joint
 * settings but not joint connections.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinMeshClone : MonoBehaviour
{
    public Transform[] bones;
    public SkinnedMeshRenderer render;
    private void OnGUI()
    {
        // The clone is not kept here. The log shows the centre of the source mesh's bounds in
        // world space.
        if(GUILayout.Button("do"))
        {
            GameObject ret=CloneAndSimplyBones(render);
            bones=render.bones;
            Debug.Log("center "+render.transform.TransformPoint(render.sharedMesh.bounds.center));
        }
    }
    /// <summary>
    /// Visits every CharacterJoint under the root bone, inactive ones and any on the root itself
    /// included. Each joint is connected to the Rigidbody on its parent transform, or to null when
    /// that parent has none. Returns the first joint found, or null when there are none.
    /// </summary>
    public static CharacterJoint BuildPartRagDoll(SkinnedMeshRenderer render)
    {
		render.updateWhenOffscreen = true;
        Transform p = FindParent(render.bones);
        CharacterJoint[] joints = MeshBakerUtil.GetComponents<CharacterJoint>(p.gameObject);
        for (int i = 0; i < joints.Length; i++)
        {
            Transform t = joints[i].transform.parent;
           
            if (t != null)
            {
                Rigidbody bodyi = t.GetComponent<Rigidbody>();
				joints[i].connectedBody = bodyi;
            }
        }

      

        if (joints.Length!=0)
        {
            return joints[0];
        }
		
		

        return null;
       

    }
    /// <summary>
    /// Follows the first-child chain down from the root bone and scores each node as the distance
    /// to its first child plus the distance to its parent; the root gets only the first term. The
    /// walk ends at a leaf, or on reaching a non-root node with two or more children, and that node
    /// is not scored. Example: for root→A→B where B branches, only root and A are compared. Because
    /// maxDis starts at -1, the root is always a candidate.
    /// </summary>
    public static GameObject FindLongestBone(SkinnedMeshRenderer render)
    {
        Transform[] bones = render.bones;
        Transform root =FindParent(bones);

        Transform tmpTransform = root;
        float maxDis = -1;
        Transform maxTransform = null;
        while (tmpTransform == root || tmpTransform.childCount <= 1)
        {
            
            float tmpDis = 0;
            if (tmpTransform.childCount != 0)
            {
                tmpDis = Vector3.Distance(tmpTransform.GetChild(0).position, tmpTransform.position);
            }
            if (tmpTransform != root)
            {
                tmpDis += Vector3.Distance(tmpTransform.parent.position, tmpTransform.position); 
            }
            if (tmpDis > maxDis)
            {
                maxTransform = tmpTransform;
                maxDis = tmpDis;
            }
            if (tmpTransform.childCount == 0)
            {
                break;
            }

            tmpTransform = tmpTransform.GetChild(0);
        }
       
        return maxTransform.gameObject;
    }
    public static GameObject CloneAndSimplyBones(SkinnedMeshRenderer render)
    {
        GameObject group = new GameObject(render.name);
       SkinnedMeshRenderer retRender=group.AddComponent<SkinnedMeshRenderer>();
        Mesh nmesh = new Mesh();
        Mesh sourceM = render.sharedMesh;

        // Only vertices, colors, uv, normals and triangles are copied from the source mesh;
        // bindposes and bone weights are rebuilt below.
        nmesh.vertices = sourceM.vertices;
        nmesh.colors = sourceM.colors;
        nmesh.uv = sourceM.uv;
        nmesh.normals = sourceM.normals;
        nmesh.triangles = sourceM.triangles;

       

        // Bones that are not reproduced in the clone come back as null, and their indices form the
        // unused list.
        Transform[] retBones = CloneBones(render.bones,"breakPoint");
        Transform breakBone =GetBreakBone(retBones,"breakPoint");
        List<int> unUsedBones = GetUnUsedBone(retBones);
        List<Matrix4x4> newMatrixs = new List<Matrix4x4>();
        List<Transform> newBones = new List<Transform>();
        Dictionary<int, int> oldToNewBoneIndex = new Dictionary<int, int>();
        // Compacts the bone list: kept bones keep their order and bindpose, and the dictionary
        // records each old index's new index. Example: for bones [Root, Spine, Arm(breakPoint),
        // Hand], slots 0 and 1 are null, so newBones is [Arm', Hand'] and the map is {2→0, 3→1}.
        int index = 0;
        for (int i = 0; i < retBones.Length; i++)
        {
            if (unUsedBones.Contains(i))
            {
                continue;
            }
            newMatrixs.Add(sourceM.bindposes[i]);
            newBones.Add(retBones[i]);
            oldToNewBoneIndex.Add(i, index);
            index++;
        }
        // Stays 0 when there is no break bone or it was not kept.
        int realBreakIndex = 0;
        for(int i=0;i<newBones.Count;i++)
        {
            if(newBones[i]==breakBone)
            {
                realBreakIndex=i;
                break;
            }
        }

        // A slot that points at a dropped bone resets the whole weight to full influence on the
        // break bone; any other slot index is translated to the compacted list. In the example
        // above, a vertex weighted to Spine ends up fully on Arm'. After a reset, the later slots
        // hold index 0 with zero weight, so remapping them changes no deformation.
        BoneWeight[] bws = sourceM.boneWeights;
        for (int i = 0, num = bws.Length; i < num; i++)
        {
            BoneWeight bw = bws[i];

            if (unUsedBones.Contains(bw.boneIndex0))
            {


                SetBoneWeight(ref bw, realBreakIndex);
            }
            else
            {
                bw.boneIndex0 = oldToNewBoneIndex[bw.boneIndex0];

            }
    

            if (unUsedBones.Contains(bw.boneIndex1))
            {
                SetBoneWeight(ref bw, realBreakIndex);
            }
            else
            {
                bw.boneIndex1 = oldToNewBoneIndex[bw.boneIndex1];

            }
            if (unUsedBones.Contains(bw.boneIndex2))
            {
                SetBoneWeight(ref bw, realBreakIndex);
            }
            else
            {
                bw.boneIndex2 = oldToNewBoneIndex[bw.boneIndex2];

            }


            if (unUsedBones.Contains(bw.boneIndex3))
            {
                SetBoneWeight(ref bw, realBreakIndex);
            }
            else
            {
                bw.boneIndex3 = oldToNewBoneIndex[bw.boneIndex3];

            }
           

            bws[i] = bw;
        }
        nmesh.boneWeights = bws;
        int num1 = newBones.Count;
       Transform[] newBoneArray= newBones.ToArray();
       retRender.bones = newBoneArray;
       nmesh.bindposes = newMatrixs.ToArray();
       retRender.sharedMesh = nmesh;
       retRender.sharedMaterial = render.sharedMaterial;
       // Assigning Transform.parent keeps the world position and rotation, so the cloned skeleton
       // stays where it was while group sits at the world origin.
       Transform parent = FindParent(newBoneArray);
        parent.parent = group.transform;

       
       return group;
    }
    
    /// <summary>
    /// Turns the weight into a single full influence on index and clears the other three slots to
    /// index 0 and weight 0.
    /// </summary>
    private static void SetBoneWeight(ref BoneWeight bw,int index)
    {
        bw.boneIndex0 = index;
        bw.weight0 = 1;

        bw.boneIndex1 = 0;
        bw.weight1 = 0;

        bw.boneIndex2 = 0;
        bw.weight2 = 0;

        bw.boneIndex3 = 0;
        bw.weight3 = 0;

    }
    /// <summary>
    /// Returns the first non-null bone whose tag equals ftag, or null when no bone has it. Skipping
    /// nulls lets it search the sparse arrays that CloneBones returns.
    /// </summary>
    public static Transform GetBreakBone(Transform [] bones,string ftag)
    {
        for(int i=0,num=bones.Length;i<num;i++)
        {
            if(bones[i]!=null&&ftag==bones[i].tag)
            {

                Transform parent = bones[i].parent;
               
                return bones[i];
            }

        }
        return null;
    }
        /// <summary>
        /// Lists the indices of null entries, which after CloneBones are the bones left out of the
        /// clone.
        /// </summary>
        public static List<int> GetUnUsedBone(Transform [] bones)
    {
        List<int> ret = new List<int>();

        for(int i=0,num=bones.Length;i<num;i++)
        {
            if(bones[i]==null)
            {
                ret.Add(i);
            }
        }
        return ret;

    }
    /// <summary>
    /// The clone starts at the breakPoint bone when one is tagged, and at the root otherwise. Each
    /// source bone is then matched to its clone by name under the new root. A bone outside the
    /// cloned subtree therefore stays null unless a cloned bone shares its name, and when names
    /// repeat the first match in hierarchy order wins.
    /// </summary>
    public static Transform[] CloneBones(Transform[] bones, string ftag)
    {
        Transform[] retBones = new Transform[bones.Length];
        Transform root =  FindParent(bones);
        Transform breakP = GetBreakBone(bones, ftag);
        GameObject resultRoot = null;
        if (breakP == null)
        {
            resultRoot = CloneObject(root).gameObject;
            CloneProcess(root, bones, resultRoot.transform);
        }
        else
        {
			resultRoot=CloneObject(breakP).gameObject;
            CloneProcess(breakP, bones, resultRoot.transform);
        }
        for (int i = 0; i < bones.Length; i++)
        {
            Transform target = bones[i];
            GameObject cloneO=MeshBakerUtil.GetGameObject(resultRoot, target.name);
            if (cloneO != null)
            {
                retBones[i] = cloneO.transform;
            }
        }
        return retBones;

    }
    /// <summary>
    /// Depth-first copy that only descends through children listed in bones. A child that is not a
    /// bone is skipped together with its whole subtree.
    /// </summary>
    private static void CloneProcess(Transform root, Transform[] bones,Transform resultRoot)
    {
        for (int i = 0, num = root.childCount; i < num; i++)
        {

            Transform child = root.GetChild(i);
            if (IsContain(bones, child))
            {
                Transform nTrans = CloneObject(child);
                nTrans.parent = resultRoot;
                CloneProcess(child, bones, nTrans);
            }
        }

    }
    /// <summary>
    /// Linear search by reference, so CloneProcess scans all of bones for every child it visits.
    /// </summary>
    private static bool IsContain(Transform[] bones, Transform target)
    {
        for (int i = 0, num = bones.Length; i < num; i++)
        {
            if (bones[i] == target)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Creates a bare GameObject with the source's world position and rotation, local scale, layer
    /// and tag. It then copies selected settings of any Rigidbody, CharacterJoint, CapsuleCollider
    /// and SphereCollider on the source. Joint connections are not copied; BuildPartRagDoll sets
    /// them afterwards.
    /// </summary>
    private static Transform CloneObject(Transform obj)
    {
        
        GameObject ret = new GameObject(obj.name);
        ret.transform.position = obj.position;
        ret.transform.rotation = obj.rotation;
        ret.transform.localScale = obj.localScale;
        ret.layer = obj.gameObject.layer;
        ret.tag = obj.tag;
        Rigidbody originalRigid = obj.GetComponent<Rigidbody>();
        if (originalRigid != null)
        {
            Rigidbody tmpRigid = ret.AddComponent<Rigidbody>();
            tmpRigid.mass = originalRigid.mass;
            tmpRigid.drag = originalRigid.drag;
            tmpRigid.angularDrag = originalRigid.angularDrag;
        }
        // The clone of a breakPoint bone gets no joint, so the top bone of the cloned part is not
        // attached to anything.
        if (obj.tag != "breakPoint")
        {
            CharacterJoint originalJoint = obj.GetComponent<CharacterJoint>();
            if (originalJoint != null)
            {
                CharacterJoint tmpJoint = ret.AddComponent<CharacterJoint>();

                tmpJoint.anchor = originalJoint.anchor;
                tmpJoint.axis = originalJoint.axis;
                tmpJoint.connectedAnchor = originalJoint.connectedAnchor;


                tmpJoint.swingAxis = originalJoint.swingAxis;
                tmpJoint.lowTwistLimit = originalJoint.lowTwistLimit;
                tmpJoint.highTwistLimit = originalJoint.highTwistLimit;

                tmpJoint.swing1Limit = originalJoint.swing1Limit;
                tmpJoint.swing2Limit = originalJoint.swing2Limit;
            }
        }
        

        CapsuleCollider originalCol = obj.GetComponent<CapsuleCollider>();
        if (originalCol != null)
        {
            CapsuleCollider ncol = ret.AddComponent<CapsuleCollider>();

            ncol.center = originalCol.center;
            ncol.radius = originalCol.radius;
            ncol.height = originalCol.height;
            ncol.direction = originalCol.direction;

        }
        SphereCollider originalSpherC = obj.GetComponent<SphereCollider>();
        if (originalSpherC != null)
        {
            SphereCollider nScomp = ret.AddComponent<SphereCollider>();
            nScomp.center = originalSpherC.center;
            nScomp.radius = originalSpherC.radius;
        }
        return ret.transform;
    }
    /// <summary>
    /// Returns the first bone that has no parent, or whose parent chain holds no other bone of the
    /// array. Example: for [Hand, Arm, Root] where Root's parent is outside the array, Hand and Arm
    /// each find an ancestor in the set, so Root is returned. An empty array logs an error and
    /// yields null.
    /// </summary>
    public static Transform FindParent(Transform[] bones)
    {
        HashSet<Transform> boneSet = new HashSet<Transform>();
        int len = bones.Length;
        for (int i = 0; i < len; i++)
        {
            boneSet.Add(bones[i]);
        }
        for (int i = 0; i < len; i++)
        {
            Transform threp = bones[i].parent;
            if (threp == null)
            {
                return bones[i];
            }
            Transform tmpTrans = threp;
            bool isCheered = false;
            while (tmpTrans != null)
            {
                if (boneSet.Contains(tmpTrans))
                {
                    isCheered = true;
                    break;
                }
                tmpTrans = tmpTrans.parent;
            }
            if (isCheered == false)
            {
                return bones[i];

            }
        }
        Debug.LogError("Failed root");
        return null;
    }
}
