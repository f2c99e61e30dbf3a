/*
 * Turns an editor-authored layout of points, edges and polygons on the XZ plane into a breakable
 * wall mesh, and spawns physics fragments when its polygons are removed. Init copies the
 * serialized editor data into runtime points, edges, polygons, a symmetric edge lookup matrix and
 * a border-polygon subset. CaculatePresetMesh and CaculateBigPresetMesh must then have baked
 * per-polygon and per-group fragment meshes, indexed by polygon or group id, before CreateBreak or
 * CreateBigBreak read them. At runtime Hit and RemovePoly knock out single polygons and rebuild
 * the wall, while RemoveAllPoly shatters everything at once. Each fragment reports back through
 * RemoveCountNumber so DoDestroy runs after the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CShatterSpace
{
    public partial class CShatterTool : MonoBehaviour
    {
        /// <summary>
        /// Scale given in RemoveAllPoly to the single fragments that are parented under a group
        /// fragment. It shrinks them to nearly nothing rather than to zero.
        /// </summary>
        public const float MIN_SCALE = 0.0001f;
        static public Vector3 MIN_SCALE_V3 = new Vector3(MIN_SCALE, MIN_SCALE, MIN_SCALE);

        /// <summary>
        /// When true, CreateMeshFromStruct fills every vertex with vertexColor, and the same pair
        /// is passed to every arith.CreateMesh call.
        /// </summary>
        public bool haveVertexColor = true;
        public Color vertexColor = new Color(1, 1, 1, 1);
        /// <summary>
        /// When false, every polygon that touches a border point stays part of the wall. Such
        /// polygons are skipped by Hit, RemovePoly and RemoveAllPoly, and the wall falls back to
        /// the precomputed border mesh.
        /// </summary>
        public bool canBorderBreak;
        public static CShatterTool EDITOR_OBJ;
        /// <summary>
        /// True gives fragments and the wall a convex MeshCollider; false gives them a BoxCollider
        /// fitted to the mesh bounds.
        /// </summary>
        public bool meshColliderOrBoxCollider;
        /// <summary>
        /// Filled by CaculatePresetMesh only when canBorderBreak is false, and set to null
        /// otherwise. CreateMainMeshWithPreCalculateData needs it non-null.
        /// </summary>
        public MeshStruct precalculateBorderMesh;
        /// <summary>
        /// One entry per runtime polygon, in polygon id order. The entry is null for border
        /// polygons that cannot break, so the ids still index the list directly.
        /// </summary>
        public List<MeshStructArray> precalculateBreaksMesh;
        public List<MeshStruct> precalculateBigBreaksMesh;
        /// <summary>
        /// Built by GetIgnoreList: for each accepted pair of neighbouring border points, it holds
        /// the index of the point the side starts from.
        /// </summary>
        public List<int> ignoredSideoList;
        public bool isEnableBaker;
        public Material breaksMat;

        /// <summary>
        /// Holds the border points first, then the inner points, so a point's position in this list
        /// equals the combined index used by edges and by runTimeConnection.
        /// </summary>
        private List<CShatterPoint> runTimePointData;
        private List<CShatterEdge> runTimeEdge;
        public List<CShatterPoly> runTimePoly;
        public List<CShatterPoly> borderPoly;
        public List<CShatterPoly> runTimeGroupPoly;
        /// <summary>
        /// Square matrix over combined point indices; both [a,b] and [b,a] hold the same edge, so
        /// lookups work in either direction.
        /// </summary>
        private CShatterEdge[,] runTimeConnection;

        private CShatterArith _arith;

        /***********EXPORT START**********/
        public Material mat;
        public PolyStruct borderLink;
        /// <summary>
        /// Border points take combined indices 0 to count-1; inner points follow them, as
        /// FindEditorPoint resolves.
        /// </summary>
        public List<CShatterPoint> editorBorderPoint = new List<CShatterPoint>();
        public List<CShatterPoint> editorInnerPoint = new List<CShatterPoint>();
        /// <summary>
        /// Each entry names its two endpoints by combined point index.
        /// </summary>
        public List<EdgeStruct> editorAllEdgesStruct = new List<EdgeStruct>();
        /// <summary>
        /// Each polygon's edgeIndex is a cyclic list of point indices. Each entry and the next one
        /// (the last wraps to the first) name one edge in runTimeConnection.
        /// </summary>
        public List<PolyStruct> polyData = new List<PolyStruct>();
        /// <summary>
        /// Four corner points in editor units, 0 to 100. SetUvSettings divides them by 100 and uses
        /// corners 0, 1 and 3; CheckUvDefault resets a list that does not have exactly four.
        /// </summary>
        public List<CShatterPoint> editorUv = new List<CShatterPoint>();
        public List<CShatterPoint> editorsideUv = new List<CShatterPoint>();
        /***********EXPORT END************/
        public List<CShatterEdge> editorAllEdgesObject = new List<CShatterEdge>();
        /// <summary>
        /// Colon-separated list of "a,b" border point pairs, parsed by GetIgnoreList.
        /// </summary>
        public string ignoredSide;
        public float explosionForceMin;
        public float explosionForceMax;
        public float forceAngle;
        public bool isSameWeight;
        public float explosionTorqMin;
        public float explosionTorqMax;
        public bool isMultiLayer;
        public RigidbodyInterpolation interPolation;
        public CollisionDetectionMode collisionDetectionMode;

        private LanrinixMeshBaker baker;
        public bool isDebug = true;
        public bool isRemainOuterSideExist = true;
        public bool isRemainInnerSideExist = true;
        public bool isRemainDoubleFace = true;
        public bool isBreaksOuterSideExist = true;
        public bool isBreaksDoubleFace = true;
        /// <summary>
        /// Only the sign of its local y component matters: it picks the direction that fragments
        /// are pushed, in RemoveAllPoly and RemovePoly.
        /// </summary>
        public Vector3 forcePosition = Vector3.forward;
        /// <summary>
        /// Largest value from CShatterEdge.NormalizCross at which AlignBorderPoints still snaps a
        /// border point onto the line through its neighbours.
        /// </summary>
        public float alignThreshhold = .1f;
        /// <summary>
        /// The wall thickness is split into layersCount slabs when isMultiLayer is set;
        /// CaculatePresetMesh stacks one fragment per slab.
        /// </summary>
        public int layersCount = 1;
        public float thick = 1;

        private Transform _cachedTransform;
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRender;

        public Vector3 uvCenter;
        public Vector3 uvX;
        public Vector3 uvY;
        public Vector3 vertexCenter;
        public Vector3 vertexX;
        public float xlength;
        public Vector3 vertexZ;
        public float zlength;
        public Vector3 sideUvCenter;
        public Vector3 sideUvX;
        public Vector3 sideUvY;
        /// <summary>
        /// Work matrix sized to the current point count; it is reallocated only when that count
        /// changes.
        /// </summary>
        private CShatterEdge[,] connectionUtil;

        /// <summary>
        /// Each polyBreakGroup entry's edgeIndex holds polygon ids, not point indices. GroupNumber
        /// must equal the list's count for InitBigGroup to build any group.
        /// </summary>
        public bool isBreakGroup;
        public int GroupNumber = 1;
        public List<PolyStruct> polyBreakGroup;

        /// <summary>
        /// Created on first access, so arith can be used before Init.
        /// </summary>
        public CShatterArith arith
        {
            get
            {
                if (_arith == null)
                {
                    _arith = new CShatterArith();
                }
                return _arith;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                {
                    _cachedTransform = transform;
                }
                return _cachedTransform;
            }
        }

        /// <summary>
        /// Runtime start: Init must run before the wall mesh is built, because
        /// CreateMainMeshInRuntime reads the runtime lists that Init fills.
        /// </summary>
        void Start()
        {
            Init();
            CreateMainMeshInRuntime();
        }

        void Update()
        {
        }

        /// <summary>
        /// Rebuilds all runtime topology from the serialized editor data; every earlier runtime
        /// polygon and edge is discarded. Also clears isAllRemoved, so RemoveAllPoly can run again.
        /// </summary>
        public void Init()
        {
            isAllRemoved = false;
            gameObject.layer = LayerMask.NameToLayer("BreaksRemain");
            arith.thick = thick;
            runTimeEdge = new List<CShatterEdge>();
            runTimePoly = new List<CShatterPoly>();
            borderPoly = new List<CShatterPoly>();
            runTimePointData = new List<CShatterPoint>();
            // Copies each point instead of sharing it, so runtime changes never touch the
            // serialized editor points. Border points are added before inner points to keep
            // combined indices valid.
            int count = editorBorderPoint.Count;
            for (int i = 0; i < count; i++)
            {
                CShatterPoint p = new CShatterPoint();
                p.index = editorBorderPoint[i].index;
                p.position = editorBorderPoint[i].position;
                runTimePointData.Add(p);
            }
            count = editorInnerPoint.Count;
            for (int i = 0; i < count; i++)
            {
                CShatterPoint p = new CShatterPoint();
                p.index = editorInnerPoint[i].index;
                p.position = editorInnerPoint[i].position;
                runTimePointData.Add(p);
            }
            // The matrix is sized by point count; every edge index must lie in that range or the
            // assignments below throw.
            runTimeConnection = new CShatterEdge[runTimePointData.Count, runTimePointData.Count];
            count = editorAllEdgesStruct.Count;
            for (int i = 0; i < count; i++)
            {
                EdgeStruct edgeStruct = editorAllEdgesStruct[i];
                CShatterEdge edge = new CShatterEdge(runTimePointData[edgeStruct.p0Index], runTimePointData[edgeStruct.p1Index]);
                runTimeEdge.Add(edge);
                runTimeConnection[edgeStruct.p0Index, edgeStruct.p1Index] = edge;
                runTimeConnection[edgeStruct.p1Index, edgeStruct.p0Index] = edge;
            }

            count = polyData.Count;
            int borderCount = editorBorderPoint.Count;
            for (int i = 0; i < count; i++)
            {
                PolyStruct ps = polyData[i];
                int pointl = ps.edgeIndex.Count;
                List<CShatterEdge> edges = new List<CShatterEdge>();
                bool isBorder = false;
                for (int x = 0; x < pointl; x++)
                {
                    int start = ps.edgeIndex[x];
                    // The modulo closes the loop. For a polygon with points [3,7,9], the edges
                    // looked up are 3-7, 7-9 and 9-3.
                    int end = ps.edgeIndex[(x + 1) % pointl];
                    edges.Add(runTimeConnection[start, end]);
                    if (isBorder == false && start < borderCount || end < borderCount)
                    {
                        isBorder = true;
                    }
                }
                CShatterPoly poly = new CShatterPoly();
                poly.AddRange(edges);
                // The id is the polygon's position in polyData, and it is later used to index
                // precalculateBreaksMesh and the group lists.
                poly.id = i;
                runTimePoly.Add(poly);
                if (isBorder)
                {
                    borderPoly.Add(poly);
                }
            }
            // arith keeps a reference to the same point list, so it sees the same point objects as
            // the runtime edges.
            arith.allPoints = runTimePointData;
            InitBigGroup();
        }

        /// <summary>
        /// Bakes every fragment mesh into serializable structs. It needs Init to have run, because
        /// it reads runTimePoly and borderPoly.
        /// </summary>
        public void CaculatePresetMesh()
        {
            arith.isDirSet = true;
            SetUvSettings();

            if (canBorderBreak == false)
            {
                // When border polygons cannot break, their combined mesh is baked once. RemovePoly
                // and RemoveAllPoly swap to it instead of rebuilding.
                Mesh borderMesh = arith.CreateMesh(borderPoly, runTimePointData,
                    runTimeEdge, runTimePointData.Count,
                    isRemainDoubleFace, isRemainOuterSideExist, isRemainInnerSideExist,
                    haveVertexColor, vertexColor);
                borderMesh.RecalculateNormals();
                if (precalculateBorderMesh == null)
                {
                    precalculateBorderMesh = new MeshStruct();
                }
                precalculateBorderMesh.centerPoint = Vector3.zero;
                precalculateBorderMesh.vertex = borderMesh.vertices;
                precalculateBorderMesh.triangle = borderMesh.triangles;
                precalculateBorderMesh.uv = borderMesh.uv;
                precalculateBorderMesh.weight = 1;
            }
            else
            {
                precalculateBorderMesh = null;
            }
            if (precalculateBreaksMesh == null)
            {
                precalculateBreaksMesh = new List<MeshStructArray>();
            }
            // Cleared and refilled with exactly one entry per polygon, in order, so
            // precalculateBreaksMesh[poly.id] always lines up.
            precalculateBreaksMesh.Clear();
            int polyCount = runTimePoly.Count;
            for (int i = 0; i < polyCount; i++)
            {
                CShatterPoly poly = runTimePoly[i];
                bool collectFlag = true;
                if (borderPoly.Contains(poly) && canBorderBreak == false)
                {
                    collectFlag = false;
                }
                if (collectFlag)
                {
                    Vector3 cp = poly.centerPoint;
                    List<Mesh> meshList = arith.CreateMesh(poly, cp,
                        isBreaksDoubleFace, isBreaksOuterSideExist, haveVertexColor, vertexColor, isMultiLayer, layersCount);
                    int c = meshList.Count;
                    MeshStructArray arr = new MeshStructArray();
                    // Each layer gets a slab centre on y. With thick=1 and layersCount=2,
                    // deltaThick=0.5, so j=0 gives y=-0.25 and j=1 gives y=0.25; the slab centres
                    // lie between -thick/2 and thick/2.
                    float deltaThick = thick / (float)layersCount;
                    for (int j = 0; j < c; j++)
                    {
                        Mesh m = meshList[j];
                        MeshStruct ms = new MeshStruct();
                        ms.vertex = m.vertices;
                        ms.triangle = m.triangles; ;
                        ms.uv = m.uv; ;
                        cp.y = (j + .5f) * deltaThick - thick / 2f;
                        ms.centerPoint = cp;
                        // The absolute DotProduct becomes the fragment's mass, unless isSameWeight
                        // forces a mass of 1.
                        ms.weight = Mathf.Abs(poly.DotProduct);
                        arr.arry.Add(ms);
                    }
                    precalculateBreaksMesh.Add(arr);
                }
                else
                {
                    // A null placeholder keeps later polygons at their id index.
                    precalculateBreaksMesh.Add(null);
                }
            }
        }

        /// <summary>
        /// Builds one outline polygon per break group by merging its member polygons. It does
        /// nothing unless grouping is enabled and polyBreakGroup has exactly GroupNumber entries.
        /// </summary>
        void InitBigGroup()
        {
            runTimeGroupPoly = new List<CShatterPoly>();
            if (isBreakGroup && GroupNumber > 0 && polyBreakGroup != null && polyBreakGroup.Count == GroupNumber)
            {
                for (int i = 0; i < GroupNumber; i++)
                {
                    PolyStruct ps = polyBreakGroup[i];
                    List<int> pIndex = ps.edgeIndex;
                    int c = pIndex.Count;
                    List<CShatterPoly> polys = new List<CShatterPoly>();
                    for (int j = 0; j < c; j++)
                    {
                        polys.Add(runTimePoly[pIndex[j]]);
                    }

                    // Collects each distinct edge of the member polygons once, and registers it
                    // both ways in a fresh matrix sized to all points, for FindLoops.
                    List<CShatterEdge> ls = new List<CShatterEdge>();
                    List<List<CShatterEdge>> lists = new List<List<CShatterEdge>>();
                    int sum = editorBorderPoint.Count + editorInnerPoint.Count;
                    CShatterEdge[,] connect = new CShatterEdge[sum, sum];
                    for (int j = 0; j < c; j++)
                    {
                        List<CShatterEdge> edges = polys[j].edges;
                        for (int k = 0, l = edges.Count; k < l; k++)
                        {
                            CShatterEdge tmp = edges[k];
                            if (ls.Contains(tmp) == false)
                            {
                                ls.Add(tmp);
                                connect[tmp.point0.index, tmp.point1.index] = tmp;
                                connect[tmp.point1.index, tmp.point0.index] = tmp;
                            }
                        }
                    }
                    // Only the first loop FindLoops returns becomes the group outline. A group
                    // that yields no loop adds nothing.
                    arith.FindLoops(polys, ls, ref lists, ref connect);
                    if (lists.Count > 0)
                    {
                        CShatterPoly poly = new CShatterPoly();
                        poly.AddRange(lists[0]);
                        // The id is the group index; CreateBigBreak uses it to index
                        // precalculateBigBreaksMesh.
                        poly.id = i;
                        runTimeGroupPoly.Add(poly);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the groups, then bakes one single-layer mesh per group outline, in the order of
        /// runTimeGroupPoly.
        /// </summary>
        public void CaculateBigPresetMesh()
        {
            InitBigGroup();
            int count = runTimeGroupPoly.Count;
            precalculateBigBreaksMesh = new List<MeshStruct>();
            for (int i = 0; i < count; i++)
            {
                CShatterPoly poly = runTimeGroupPoly[i];
                Vector3 cp = poly.centerPoint;
                List<Mesh> meshList = arith.CreateMesh(poly, poly.centerPoint,
                    isBreaksDoubleFace, isBreaksOuterSideExist, haveVertexColor, vertexColor, false, 1);
                int c = meshList.Count;
                float up = thick;
                Mesh m = meshList[0];
                MeshStruct ms = new MeshStruct();
                ms.vertex = m.vertices;
                ms.triangle = m.triangles;
                ms.uv = m.uv; ;
                // With a single layer the centre sits at mid-thickness: 0.5*thick - thick/2 = 0
                // for any thick.
                cp.y = .5f * up - thick / 2f;
                ms.centerPoint = cp;
                ms.weight = Mathf.Abs(poly.DotProduct);
                precalculateBigBreaksMesh.Add(ms);
            }
        }

        /// <summary>
        /// Reuses a collider of the wanted kind on obj, or destroys any other collider and adds the
        /// right one. The same method serves both the wall and its fragments.
        /// </summary>
        public Collider AddCollider(GameObject obj, Mesh m)
        {
            if (meshColliderOrBoxCollider)
            {
                Collider c = obj.GetComponent<Collider>();
                MeshCollider col = null;
                if (c is MeshCollider)
                {
                    col = c as MeshCollider;
                }
                else
                {
                    if (c != null)
                    {
                        DestroyImmediate(c);
                    }
                    col = obj.AddComponent<MeshCollider>();
                }
                // Unity needs a convex MeshCollider for a MeshCollider on a non-kinematic
                // Rigidbody, and fragments get one in BreaksAddPhysics.
                col.convex = true;
                col.sharedMesh = m;
                return col;
            }
            else
            {
                Collider c = obj.GetComponent<Collider>();
                BoxCollider col = null;
                if (c is BoxCollider)
                {
                    col = c as BoxCollider;
                }
                else
                {
                    if (c != null)
                    {
                        DestroyImmediate(c);
                    }
                    col = obj.AddComponent<BoxCollider>();
                }
                m.RecalculateBounds();
                Bounds bs = m.bounds;
                col.center = bs.center;
                Vector3 v = bs.size;
                // A flat mesh would give a box of almost no height. For bounds y=0.02 with
                // thick=1, the box is made 1 tall.
                v.y = Mathf.Max(thick, v.y);
                col.size = v;
                return col;
            }
        }

        /// <summary>
        /// Editor entry point: runs the same steps as Start, so the serialized data can be
        /// previewed outside play mode.
        /// </summary>
        public void CreateMainMeshInEditor()
        {
            Init();
            CreateMainMeshInRuntime();
        }

        /// <summary>
        /// Builds the wall mesh from the polygons still in runTimePoly and assigns the shared
        /// material.
        /// </summary>
        public void CreateMainMeshInRuntime()
        {
            meshRender.castShadows = false;
            meshRender.receiveShadows = false;
            meshRender.useLightProbes = false;
            meshRender.sharedMaterial = mat;
            arith.isDirSet = true;
            SetUvSettings();
            Mesh finalMesh = arith.CreateMesh(runTimePoly, runTimePointData,
                runTimeEdge, runTimePointData.Count,
                isRemainDoubleFace, isRemainOuterSideExist, isRemainInnerSideExist,
                haveVertexColor, vertexColor);
            finalMesh.RecalculateNormals();
            meshFilter.sharedMesh = finalMesh;
            // A collider is added only while no polygon has been removed, that is, while
            // runTimePoly still matches polyData in count.
            if (runTimePoly.Count == polyData.Count)
            {
                AddCollider(gameObject, finalMesh);
            }
        }

        /// <summary>
        /// Shows only the baked border ring; it needs CaculatePresetMesh to have run with
        /// canBorderBreak false.
        /// </summary>
        public void CreateMainMeshWithPreCalculateData()
        {
            Mesh m = CreateMeshFromStruct(precalculateBorderMesh);
            m.RecalculateNormals();
            meshFilter.sharedMesh = m;
        }

        /// <summary>
        /// Treats the border points as a closed ring, so neighbours wrap: for i=0 with c=5, p=4 and
        /// n=1.
        /// </summary>
        public void AlignBorderPoints()
        {
            int c = editorBorderPoint.Count;
            for (int i = 0; i < c; i++)
            {
                int p = (i - 1 + c) % c;
                int n = (i + 1) % c;

                Vector3 vp = editorBorderPoint[p].position;
                Vector3 vo = editorBorderPoint[i].position;
                Vector3 vn = editorBorderPoint[n].position;
                // When the point is nearly in line with its neighbours, it is projected onto the
                // line from vp to vn. Points are moved in place, so later points measure against
                // neighbours that were already moved.
                float dis = Mathf.Abs(CShatterEdge.NormalizCross(vp - vo, vn - vo));
                if (dis < alignThreshhold)
                {
                    Vector3 projectDir = (vn - vp).normalized;
                    vo = vp + Vector3.Project(vo - vp, projectDir);
                    editorBorderPoint[i].position = vo;
                }
            }
        }

        /// <summary>
        /// Accepts a new editor edge only if it is longer than 0.001 and no existing edge object
        /// reports Intersect, PointOnEdge or SuperPosition with it.
        /// </summary>
        public bool EditorEdgeValide(CShatterEdge edge)
        {
            int c = editorAllEdgesObject.Count;
            if (Vector3.Distance(edge.point0.position, edge.point1.position) <= .001f)
            {
                return false;
            }
            for (int i = 0; i < c; i++)
            {
                CShatterEdge edge1 = editorAllEdgesObject[i];
                EdgeCrossType t = edge1.Cross(edge, false);
                if (t == EdgeCrossType.Intersect || t == EdgeCrossType.PointOnEdge || t == EdgeCrossType.SuperPosition)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Cached on first use; adds a MeshFilter when the object has none, so callers never get
        /// null.
        /// </summary>
        public MeshFilter meshFilter
        {
            get
            {
                if (_meshFilter == null)
                {
                    _meshFilter = GetComponent<MeshFilter>();
                    if (_meshFilter == null)
                    {
                        _meshFilter = gameObject.AddComponent<MeshFilter>();
                    }
                }
                return _meshFilter;
            }
        }

        public MeshRenderer meshRender
        {
            get
            {
                if (_meshRender == null)
                {
                    _meshRender = GetComponent<MeshRenderer>();
                    if (_meshRender == null)
                    {
                        _meshRender = gameObject.AddComponent<MeshRenderer>();
                    }
                }
                return _meshRender;
            }
        }

        /// <summary>
        /// Derives the top and side UV frames and the vertex bounds, then passes them to arith.
        /// editorUv and editorsideUv need at least four points; CheckUvDefault ensures that.
        /// </summary>
        public void SetUvSettings()
        {
            // Corner 0 is the origin, corner 1 sets the U axis and corner 3 the V axis, all scaled
            // by 1/100. The default square gives uvCenter=(0,0,0), uvX=(1,0,0) and uvY=(0,0,1).
            uvCenter = editorUv[0].position / 100f;
            uvX = (editorUv[1].position - editorUv[0].position) / 100f;
            uvY = (editorUv[3].position - editorUv[0].position) / 100f;

            float xMax = float.MinValue;
            float xMin = float.MaxValue;
            float zMax = float.MinValue;
            float zMin = float.MaxValue;

            int c = editorBorderPoint.Count;
            for (int i = 0; i < c; i++)
            {
                Vector3 v = editorBorderPoint[i].position;
                xMax = Mathf.Max(xMax, v.x);
                xMin = Mathf.Min(xMin, v.x);

                zMax = Mathf.Max(zMax, v.z);
                zMin = Mathf.Min(zMin, v.z);
            }
            // The vertex frame starts at the minimum XZ corner of the border points. Zero extents
            // (a degenerate border) are replaced by 1, so the lengths stay positive.
            vertexCenter.Set(xMin, 0, zMin);
            vertexX.Set(1, 0, 0);
            xlength = xMax - xMin;
            vertexZ.Set(0, 0, 1);
            zlength = zMax - zMin;
            if (xlength <= 0)
            {
                xlength = 1;
            }
            if (zlength <= 0)
            {
                zlength = 1;
            }
            if (uvX.magnitude <= 0)
            {
                uvX.Set(1, 0, 0);
            }
            if (uvY.magnitude <= 0)
            {
                uvY.Set(0, 0, 1);
            }

            sideUvCenter = editorsideUv[0].position / 100f;
            // Unlike the top frame, corner 1 sets sideUvY and corner 3 sets sideUvX. With the
            // defaults, sideUvCenter=(0.25,0,0.25), sideUvY=(0.5,0,0) and sideUvX=(0,0,0.5).
            sideUvY = (editorsideUv[1].position - editorsideUv[0].position) / 100f;
            sideUvX = (editorsideUv[3].position - editorsideUv[0].position) / 100f;

            // Runs last because arith reads all the fields set above from this component.
            arith.SetUVData(this);
        }

        /// <summary>
        /// Rebuilds editorAllEdgesObject from editorAllEdgesStruct unless both lists have the same
        /// non-zero count and the first edge's first point matches by hash code. Only the first
        /// edge is checked.
        /// </summary>
        public void EnsureEdgeObject()
        {
            int srcCount = editorAllEdgesStruct.Count;
            int dstCount = editorAllEdgesObject.Count;

            bool needChange = true;

            if (srcCount == dstCount && srcCount > 0)
            {
                EdgeStruct edgeStruct = editorAllEdgesStruct[0];
                CShatterEdge edge = editorAllEdgesObject[0];
                if (FindEditorPoint(edgeStruct.p0Index).GetHashCode() == edge.point0.GetHashCode())
                {
                    needChange = false;
                }
            }

            if (needChange)
            {
                editorAllEdgesObject.Clear();
                for (int i = 0; i < srcCount; i++)
                {
                    EdgeStruct edgeStruct = editorAllEdgesStruct[i];
                    CShatterEdge edge = new CShatterEdge(FindEditorPoint(edgeStruct.p0Index), FindEditorPoint(edgeStruct.p1Index));
                    editorAllEdgesObject.Add(edge);
                }
            }
        }

        /// <summary>
        /// Rebuilds ignoredSideoList from ignoredSide. Each "a,b" pair of neighbouring border
        /// points stores the index the side starts from; non-neighbouring pairs and single numbers
        /// are skipped.
        /// </summary>
        public void GetIgnoreList()
        {
            ignoredSideoList = new List<int>();
            string[] spl = new string[] { };
            if (ignoredSide != null)
            {
                spl = ignoredSide.Split(':');
            }

            int c = spl.Length;
            int mod = editorBorderPoint.Count;

            try
            {
                for (int i = 0; i < c; i++)
                {
                    string[] spl2 = spl[i].Split(',');
                    if (spl2.Length == 2)
                    {
                        int a = int.Parse(spl2[0]);
                        int b = int.Parse(spl2[1]);

                        int min = Mathf.Min(a, b);
                        int max = Mathf.Max(a, b);
                        bool editorFlag = true;
                        if (max - min != 1)
                        {
                            // Accepts the wrap-around side from the last border point to point 0.
                            // With 6 border points, "5,0" gives min=0 and max=5; (5+1)%6==0, so
                            // the values are swapped and 5 is stored.
                            if ((max + 1) % mod != min)
                            {
                                editorFlag = false;
                            }
                            else {
                                //交换
                                min += max;
                                // Swaps without a temporary. With min=0 and max=5: min becomes 5,
                                // max becomes 5-5=0, and min becomes 5-0=5.
                                max = min - max;
                                min = min - max;
                            }
                        }
                        if (editorFlag)
                        {
                            ignoredSideoList.Add(min);
                        }
                    }
                    else if (spl2.Length == 1)
                    {
                    }
                }
            }
            catch (Exception)
            {
                // One bad number discards every side parsed so far, so the list ends empty rather
                // than partial.
                Debug.LogError("parse ignore failed!!");
                ignoredSideoList = new List<int>();
            }
        }

        /// <summary>
        /// Replaces either UV list with a default square unless it has exactly four points. The top
        /// square spans 0 to 100; the side square spans 25 to 75.
        /// </summary>
        public void CheckUvDefault()
        {
            if (editorUv == null || editorUv.Count != 4)
            {
                editorUv = new List<CShatterPoint>();
                CShatterPoint p0 = new CShatterPoint();
                CShatterPoint p1 = new CShatterPoint();
                CShatterPoint p2 = new CShatterPoint();
                CShatterPoint p3 = new CShatterPoint();
                p0.index = 0;
                p1.index = 1;
                p2.index = 2;
                p3.index = 3;
                p0.position = new Vector3(0, 0, 0);
                p1.position = new Vector3(100, 0, 0);
                p2.position = new Vector3(100, 0, 100);
                p3.position = new Vector3(0, 0, 100);
                editorUv.Add(p0);
                editorUv.Add(p1);
                editorUv.Add(p2);
                editorUv.Add(p3);
            }

            if (editorsideUv == null || editorsideUv.Count != 4)
            {
                editorsideUv = new List<CShatterPoint>();
                CShatterPoint p0 = new CShatterPoint();
                CShatterPoint p1 = new CShatterPoint();
                CShatterPoint p2 = new CShatterPoint();
                CShatterPoint p3 = new CShatterPoint();
                p0.index = 0;
                p1.index = 1;
                p2.index = 2;
                p3.index = 3;
                p0.position = new Vector3(25, 0, 25);
                p1.position = new Vector3(75, 0, 25);
                p2.position = new Vector3(75, 0, 75);
                p3.position = new Vector3(25, 0, 75);
                editorsideUv.Add(p0);
                editorsideUv.Add(p1);
                editorsideUv.Add(p2);
                editorsideUv.Add(p3);
            }
        }

        /// <summary>
        /// Resolves a combined index: below the border count it selects a border point, otherwise
        /// it selects an inner point at index minus the border count. Out of range, it logs an
        /// error and returns null.
        /// </summary>
        public CShatterPoint FindEditorPoint(int index)
        {
            if (index >= 0)
            {
                int a = editorBorderPoint.Count;
                int b = editorInnerPoint.Count;
                if (index < a)
                {
                    return editorBorderPoint[index];
                }
                else if (index < a + b)
                {
                    return editorInnerPoint[index - a];
                }
                else
                {
                    Debug.LogError("FUCK");
                    return null;
                }

            }
            else
            {
                Debug.LogError("FUCK");
                return null;
            }
        }

        /// <summary>
        /// Set by RemoveAllPoly so it runs only once per Init. RemoveCountNumber also needs it set
        /// before it calls DoDestroy.
        /// </summary>
        public bool isAllRemoved { get; set; }
        /// <summary>
        /// Shatters every removable polygon at once into fragments. In group mode the single
        /// fragments stay inactive under one big fragment per group, and all spawned objects go
        /// into objectList for counting and cleanup.
        /// </summary>
        public void RemoveAllPoly()
        {
            if (isAllRemoved)
            {
                return;
            }
            isAllRemoved = true;
            //先清理掉空的，再处理残骸
            int count = runTimePoly.Count;
            int borderCount = borderPoly.Count;
            bool isRemoved = false;
            Vector3 dir = Vector3.up;
            // The explosion is centred at position plus dir, so pieces are pushed away from dir. A
            // negative local y in forcePosition keeps dir up, which pushes pieces toward negative
            // y. The default forward vector has a dot of 0, so dir becomes down and pieces are
            // pushed up.
            if (Vector3.Dot(forcePosition, dir) < 0)
            {
            }
            else
            {
                dir = -dir;
            }
            dir = base.transform.TransformDirection(dir);
            int layer = LayerMask.NameToLayer("Breaks");
            int layerRemain = LayerMask.NameToLayer("BreaksRemain");
            List<WallBreak> walls = new List<WallBreak>();

            List<List<WallBreak>> wallbreaks = null;
            bool bigFlag = false;
            // One bucket per group, filled below with the fragments of the polygons listed in that
            // group.
            if (isBreakGroup && GroupNumber >= 1 && polyBreakGroup != null)
            {
                wallbreaks = new List<List<WallBreak>>();
                bigFlag = true;
                int c = polyBreakGroup.Count;
                for (int i = 0; i < c; i++)
                {
                    wallbreaks.Add(new List<WallBreak>());
                }
            }

            for (int i = count - 1; i >= 0; i--)
            {
                CShatterPoly poly = runTimePoly[i];
                if (canBorderBreak == false)
                {
                    if (borderPoly.Contains(poly))
                    {
                        continue;
                    }
                }
                // In group mode, fragments are created without physics and are deactivated, so
                // only the group fragment moves at first.
                List<WallBreak> wall = CreateBreak(poly, layer, dir, !bigFlag);
                walls.AddRange(wall);
                isRemoved = true;
                if (bigFlag)
                {
                    // Polygons that belong to no group (index -1) still become fragments, but go
                    // into no bucket.
                    int c = CheckPolyIndex(poly.id);
                    if (c >= 0)
                    {
                        wallbreaks[c].AddRange(wall);
                    }
                }
            }
            int wallCount = walls.Count;
            for (int i = 0; i < wallCount; i++)
            {
                objectList.Add(walls[i].gameObject);
            }
            if (isRemoved)
            {
                // The border stays as the baked ring; otherwise the wall is hidden, its collider
                // is disabled and its mesh filter is removed.
                if (canBorderBreak == false)
                {
                    CreateMainMeshWithPreCalculateData();
                }
                else
                {
                    gameObject.renderer.enabled = false;
                    collider.enabled = false;
                    Destroy(meshFilter);
                }

                if (bigFlag)
                {
                    count = polyBreakGroup.Count;
                    for (int i = 0; i < count; i++)
                    {
                        List<WallBreak> ls = wallbreaks[i];
                        borderCount = ls.Count;
                        if (borderCount > 0)
                        {
                            Vector3 cp = Vector3.zero;
                            // The group's polygon count is passed as breaksNumber, which scales
                            // that fragment's explosion force.
                            WallBreaks wallBigs = CreateBigBreak(runTimeGroupPoly[i], layer, dir, polyBreakGroup[i].edgeIndex.Count);
                            wallBigs.name = "BreakGroup";
                            wallBigs.items.AddRange(ls);
                            for (int j = 0; j < borderCount; j++)
                            {
                                WallBreak small = ls[j];
                                small.transform.parent = wallBigs.transform;
                                // The single fragments ride along under the group fragment at
                                // MIN_SCALE, rather than being removed.
                                small.transform.localScale = MIN_SCALE_V3;
                            }
                            objectList.Add(wallBigs.gameObject);
                        }
                    }
                }

                if (isEnableBaker)
                {
                    baker = gameObject.AddComponent<LanrinixMeshBaker>();
                    baker.Init();
                    // Hands every spawned object to the baker, so the fragments render through the
                    // combined renderer with breaksMat.
                    baker.AddDeleteObject(objectList.ToArray(), null);
                    baker.combinedRender.sharedMaterial = breaksMat;
                    baker.combinedRender.useLightProbes = true;
                }
                // DoDestroy waits until the fragments' callbacks have counted this many down.
                removeAllBreaksCount = objectList.Count;
            }
        }

        int removeAllBreaksCount;

        /// <summary>
        /// Returns the first group whose edgeIndex lists the polygon id, or -1 if none does.
        /// </summary>
        public int CheckPolyIndex(int index1)
        {
            if (polyBreakGroup != null)
            {
                int c = polyBreakGroup.Count;
                for (int i = 0; i < c; i++)
                {
                    if (polyBreakGroup[i].edgeIndex.Contains(index1))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Copies the stored arrays into new ones, so editing the mesh never changes the baked
        /// struct. The uv array is sized by vertex count.
        /// </summary>
        Mesh CreateMeshFromStruct(MeshStruct meshStruct)
        {
            Mesh m = new Mesh();
            int c = meshStruct.vertex.Length;
            Vector3[] vs = new Vector3[c];
            int[] trians = new int[meshStruct.triangle.Length];
            Vector2[] uvs = new Vector2[c];
            meshStruct.vertex.CopyTo(vs, 0);
            meshStruct.triangle.CopyTo(trians, 0);
            meshStruct.uv.CopyTo(uvs, 0);
            m.vertices = vs;
            m.triangles = trians;
            m.uv = uvs;
            if (haveVertexColor)
            {
                Color[] cs = new Color[c];
                for (int i = 0; i < c; i++)
                {
                    cs[i] = vertexColor;
                }
                m.colors = cs;
            }
            return m;
        }

        /// <summary>
        /// Converts the world hit into wall-local space and removes at most one polygon: the first,
        /// scanning from the end, that contains the point.
        /// </summary>
        public void Hit(Vector3 p)
        {
            Vector3 v = cachedTransform.InverseTransformPoint(p);
            int count = runTimePoly.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                CShatterPoly poly = runTimePoly[i];
                if (canBorderBreak == false)
                {
                    if (borderPoly.Contains(poly))
                    {
                        continue;
                    }
                }
                if (poly.ContainPoint(v, false))
                {
                    RemovePoly(poly);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes one polygon, plus any polygons left unconnected, and turns them all into physics
        /// fragments. When canBorderBreak is false, a polygon with any point in the border index
        /// range is left untouched.
        /// </summary>
        public void RemovePoly(CShatterPoly poly)
        {
            int count = poly.edges.Count;
            bool editorflag = true;
            if (canBorderBreak == false)
            {
                for (int i = 0; i < count; i++)
                {
                    if (poly.GetPoint0(i).index < editorBorderPoint.Count)
                    {
                        editorflag = false;
                        break;
                    }
                }
            }

            if (editorflag)
            {
                int len = runTimePointData.Count;
                if (connectionUtil == null || connectionUtil.Length != len * len)
                {
                    connectionUtil = new CShatterEdge[len, len];
                }

                runTimePoly.Remove(poly);
                List<CShatterPoly> others = new List<CShatterPoly>();
                // Collects polygons that lose their connection once this one is gone; they are
                // taken out of the wall and fall with it.
                arith.SearchEdgeNoConnect(runTimePoly, ref others, editorBorderPoint.Count);
                int otherCount = others.Count;
                for (int i = 0; i < otherCount; i++)
                {
                    runTimePoly.Remove(others[i]);
                }
                // others now lists every polygon that becomes a fragment, including the one that
                // was hit.
                others.Add(poly);
                // Picks how to redraw the wall: with only border polygons left it uses the baked
                // ring (or a rebuild if borders can break); with none left it drops the rendering
                // components; otherwise it rebuilds from what remains.
                if (runTimePoly.Count == borderPoly.Count)
                {
                    if (canBorderBreak)
                    {
                        CreateMainMeshInRuntime();
                    }
                    else
                    {
                        CreateMainMeshWithPreCalculateData();
                    }
                }
                else if (runTimePoly.Count <= 0)
                {
                    Destroy(renderer);
                    Destroy(collider);
                    Destroy(meshFilter);
                }
                else
                {
                    CreateMainMeshInRuntime();
                }

                otherCount = others.Count;
                Vector3 dir = Vector3.up;
                if (Vector3.Dot(forcePosition, dir) < 0)
                {
                }
                else
                {
                    dir = -dir;
                }
                dir = cachedTransform.TransformDirection(dir);
                int layer = LayerMask.NameToLayer("Breaks");
                for (int i = 0; i < otherCount; i++)
                {
                    CreateBreak(others[i], layer, dir, true);
                }
            }
        }

        /// <summary>
        /// Spawns one fragment object per baked layer of the polygon.
        /// precalculateBreaksMesh[poly.id] must be non-null, so CaculatePresetMesh must have run.
        /// </summary>
        List<WallBreak> CreateBreak(CShatterPoly poly, int layer, Vector3 dir, bool addPhysics)
        {
            MeshStructArray meshStructArr = precalculateBreaksMesh[poly.id];

            int meshCount = meshStructArr.arry.Count;
            List<WallBreak> walls = new List<WallBreak>();
            for (int i = 0; i < meshCount; i++)
            {
                MeshStruct ms = meshStructArr.arry[i];
                Mesh m = CreateMeshFromStruct(ms);
                GameObject obj = new GameObject();
                // The local position is set while parented to the wall, then the parent is
                // cleared; Unity keeps the world pose, so the fragment appears where its polygon
                // was.
                obj.transform.parent = transform;
                obj.layer = layer;
                MeshRenderer mr = obj.AddComponent<MeshRenderer>();
                // With the baker on, fragments use breaksMat to match the combined renderer.
                if (!isEnableBaker)
                {
                    mr.material = mat;
                }
                else
                {
                    mr.material = breaksMat;
                }
                mr.castShadows = false;
                mr.receiveShadows = false;
                mr.useLightProbes = false;
                m.RecalculateNormals();
                obj.AddComponent<MeshFilter>().mesh = m;
                obj.transform.localPosition = ms.centerPoint;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                obj.transform.parent = null;
                WallBreak wb = obj.AddComponent<WallBreak>();
                wb.mass = ms.weight;
                wb.mesh = m;
                wb.dir = dir;
                if (addPhysics)
                {
                    BreaksAddPhysics(wb);
                }
                else
                {
                    // Inactive fragments wait for their group fragment, as RemoveAllPoly parents
                    // them under it.
                    wb.gameObject.SetActive(false);
                }
                walls.Add(wb);
            }

            return walls;
        }

        /// <summary>
        /// Spawns the single mesh baked for a group outline, using the same placement as
        /// CreateBreak. It always gets physics, with its force multiplied by breaksNumber.
        /// </summary>
        WallBreaks CreateBigBreak(CShatterPoly poly, int layer, Vector3 dir, int breaksNumber)
        {
            MeshStruct ms = precalculateBigBreaksMesh[poly.id];
            Mesh m = CreateMeshFromStruct(ms);
            GameObject obj = new GameObject();
            obj.transform.parent = transform;
            obj.layer = layer;
            MeshRenderer mr = obj.AddComponent<MeshRenderer>();
            if (!isEnableBaker)
            {
                mr.material = mat;
            }
            else
            {
                mr.material = breaksMat;
            }
            mr.castShadows = false;
            mr.receiveShadows = false;
            mr.useLightProbes = false;
            m.RecalculateNormals();
            obj.AddComponent<MeshFilter>().mesh = m;
            obj.transform.localPosition = ms.centerPoint;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.transform.parent = null;
            WallBreaks wb = obj.AddComponent<WallBreaks>();

            // The group fragment keeps a reference back to this tool.
            wb.tools = this;
            wb.mass = ms.weight;
            wb.mesh = m;
            wb.dir = dir;
            BreaksAddPhysics(wb, breaksNumber);
            return wb;
        }

        /// <summary>
        /// Adds a collider and a Rigidbody and applies a random spin and push. The tilt is
        /// forceAngle+angleAdd clamped to 0..90 degrees, and the force is forceAdded times a random
        /// value in the min..max range, plus forceAddBase.
        /// </summary>
        public void BreaksAddPhysics(WallBreak newObj, float forceAdded = 1, float angleAdd = 0, float forceAddBase = 0)
        {
            float force = forceAngle + angleAdd;
            force = Mathf.Clamp(force, 0, 90);

            Collider collider = AddCollider(newObj.gameObject, newObj.mesh);
            newObj.mcollider = collider;
            newObj.isBaked = isEnableBaker;
            // Each fragment calls RemoveCountNumber back through this action.
            newObj.callAction = RemoveCountNumber;

            // The collider starts disabled.
            collider.enabled = false;
            Rigidbody rigidbody = newObj.gameObject.AddComponent<Rigidbody>();
            if (isSameWeight)
            {
                rigidbody.mass = 1;
            }
            else
            {
                rigidbody.mass = newObj.mass;
            }
            rigidbody.interpolation = interPolation;
            rigidbody.collisionDetectionMode = collisionDetectionMode;
            Vector3 rotv = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

            // Falls back to the x axis when the three random components sum to zero; otherwise the
            // axis is normalized, then scaled by a random torque in the min..max range.
            if (Mathf.Abs(rotv.x + rotv.y + rotv.z) <= 0)
            {
                rotv.Set(1, 0, 0);
            }
            else
            {
                rotv.Normalize();
            }
            rotv = rotv * Random.Range(explosionTorqMin, explosionTorqMax);
            rigidbody.AddTorque(rotv, ForceMode.Impulse);
            // Tilts dir by random angles within plus or minus the clamped tilt around x and z.
            // With forceAngle=30, the centre can swing up to 30 degrees off dir in both
            // directions.
            Quaternion q = Quaternion.Euler(new Vector3(Random.Range(-force, force), 0, Random.Range(-force, force)));
            float forceUse = forceAdded * Random.Range(explosionForceMin, explosionForceMax) + forceAddBase;
            // The radius of 1000 keeps the fragment well inside the explosion's reach wherever the
            // centre lands.
            rigidbody.AddExplosionForce(forceUse, newObj.transform.position + q * newObj.dir, 1000);
        }

        /// <summary>
        /// Counts down one finished fragment; once RemoveAllPoly has run and the count reaches
        /// zero, cleanup starts.
        /// </summary>
        void RemoveCountNumber()
        {
            removeAllBreaksCount--;
            if (isAllRemoved && removeAllBreaksCount <= 0)
            {
                DoDestroy();
            }
        }

        /// <summary>
        /// Destroys the "Bake" child, every baked object and the baker itself, or else every object
        /// in objectList. The wall itself is destroyed only when borders can break; otherwise the
        /// border ring stays.
        /// </summary>
        public void DoDestroy()
        {
            if (baker != null)
            {
                Transform trans = base.transform.FindChild("Bake");
                Destroy(trans.gameObject);
                int count = baker.combiner.list.Count;
                for (int i = 0; i < count; i++)
                {
                    Destroy(baker.combiner.list[i].bakedObject);
                }
                Destroy(baker);
            }
            else if (objectList != null)
            {
                foreach (GameObject obj in objectList)
                {
                    Destroy(obj);
                }
                objectList.Clear();
            }
            if (canBorderBreak)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Holds only the fragments and group fragments from RemoveAllPoly; fragments spawned by
        /// RemovePoly are not tracked here.
        /// </summary>
        private List<GameObject> objectList = new List<GameObject>();
    }
}
