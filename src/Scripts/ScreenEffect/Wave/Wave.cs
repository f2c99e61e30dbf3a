/*
 * Simulates ripples on a flat grid mesh, and also holds a closed cubic-curve cut line and two
 * shader-driven screen effects. Wave.CreateMesh lays (width+1)×(height+1) nodes over the local XZ
 * rectangle between left/top and right/bottom, pairs them into two triangles per cell and uploads
 * a mesh. AffectOnWorld, random and AffectPoints then write speeds into nodes. Each frame, Update
 * integrates a discrete wave equation and copies node heights into vertex y before reassigning the
 * mesh. CreateMesh must run before the other Wave methods, since they index items and vertexs.
 * CutLine samples its nodes as a looping chain of cubic segments for gizmo drawing, while the
 * AbsEffect subclasses ramp a material's _Amp vector in Update and shrink it during fade-out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// Needs a BoxCollider, which AdjustCollider resizes to the grid, a MeshFilter that receives
    /// the generated mesh, and a MeshRenderer to draw it.
    /// </summary>
    [Serializable]
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class Wave : MonoBehaviour
    {
        /// <summary>
        /// Cell counts along x and z; the node grid is (width+1) by (height+1). Update only moves
        /// nodes whose column is 1..width-1 and whose row is 1..height-1, so values below 2 leave
        /// nothing to animate.
        /// </summary>
        public int width = 1;
        public int height = 1;

        

        /// <summary>
        /// Local-space bounds of the rectangle, with x running from left to right and z from top to
        /// bottom. Either pair may be reversed, because CreateMesh then negates the step.
        /// </summary>
        public float left = 0;
        public float right;
        public float top;
        public float bottom = 0;

        /// <summary>
        /// Signed spacing between neighbouring nodes along x and z, set by CreateMesh.
        /// </summary>
        private float horizonDis;
        private float verticalDis;

        /// <summary>
        /// Wave stiffness: scales the neighbour height difference that Update adds to each node's
        /// speed per second. Zero stops propagation, and larger values give faster waves.
        /// </summary>
        public float k;
        
        /// <summary>
        /// Render copies of node positions and triangle indices, rebuilt by CreateMesh; Update only
        /// rewrites the y of each vertex.
        /// </summary>
        public Vector3[] vertexs;
        public int[] triangles;

        public MeshFilter filter;
        public Vector2[] uvs;

        public Mesh mesh;

        public BoxCollider collider;

        /// <summary>
        /// When set, Update multiplies every interior speed by 0.98 each frame before adding the
        /// wave force, so ripples die out. If isBorderStop is also set, the ring of nodes next to
        /// the edge uses 0.5 instead.
        /// </summary>
        public bool isEnergyLoss;

        public bool isBorderStop = false;

        /// <summary>
        /// Closed curve drawn as a gizmo. CreateMesh replaces it with a rectangle on the bounds
        /// when it is null or has fewer than 4 nodes.
        /// </summary>
        public CutLine line;

        /// <summary>
        /// Position of the cyan gizmo sphere drawn in OnDrawGizmos, used directly without a
        /// transform.
        /// </summary>
        public Vector3 indicator;



        /// <summary>
        /// Two triangles per cell, at indices (row*width+col)*2 and +1, whose corners are the
        /// shared CNode objects in items.
        /// </summary>
        public CTriangle[] ctriangles;

        /// <summary>
        /// Grid nodes in row-major order: the node at (col, row) sits at row*(width+1)+col, and row
        /// 0 lies at z = top.
        /// </summary>
        public CNode[] items;

        /// <summary>
        /// Node count and triangle-index count of the regular grid. The Border counts are added
        /// when sizing the mesh arrays, but this class never sets them.
        /// </summary>
        public int nodeInnerUsed;
        public int nodeBorderUsed;

        public int triangleInnerUsed;
        public int triangleBorderUsed;

       

        /// <summary>
        /// Time.time of the last random burst, which limits random to one burst per second.
        /// </summary>
        private float lastRandom;

        /// <summary>
        /// Last world point passed to AffectOnWorld.
        /// </summary>
        private Vector3 hitPoint;


        /// <summary>
        /// Unity calls this when the component is added or reset in the editor; it gives a 2×2
        /// square centred on the origin.
        /// </summary>
        private void Reset()
        {
            left = -1;
            right = 1;
            top = 1;
            bottom = -1;
        }

        /// <summary>
        /// Fits the BoxCollider to the rectangle with zero thickness in y, so hits land on the
        /// surface. Mathf.Abs keeps the size positive when the bounds are reversed.
        /// </summary>
        public void AdjustCollider()
        {
            collider = GetComponent<BoxCollider>();
            collider.center = new Vector3((left + right) / 2, 0, (top + bottom) / 2);
            collider.size = new Vector3(Mathf.Abs(left - right), 0, Mathf.Abs(top - bottom));
        }

        /// <summary>
        /// Rebuilds all node, triangle and mesh data from width, height and the bounds. Example:
        /// width 2, height 1 and bounds -1..1 give steps of 1 in x and 2 in z, nodes 0-2 at z 1 and
        /// nodes 3-5 at z -1, and triangles (0,1,3), (3,1,4), (1,2,4) and (4,2,5).
        /// </summary>
        public void CreateMesh()
        {

            if(line == null || line.nodes.Count < 4)
            {
                line = new CutLine(left, top, right, bottom);
            }
            
          
            ctriangles = new CTriangle[width * height * 2];
            items = new CNode[(width + 1)  * (height + 1)];

            nodeInnerUsed = (width + 1) *  (height + 1);
            // This is an index count, not a triangle count: six indices per cell.
            triangleInnerUsed = width * height * 6;



            filter = GetComponent<MeshFilter>();
            
            mesh = new Mesh();
            float disx = Mathf.Abs(right - left);
            float disy = Mathf.Abs(top - bottom);

            verticalDis = disy / (1.0f * height);
            horizonDis = disx / (1.0f * width);


            vertexs = new Vector3[(width + 1) * (height + 1)];
            uvs = new Vector2[(width + 1) * (height + 1)];

            // Negating the steps for reversed bounds keeps positions moving from left toward right
            // and from top toward bottom.
            if(left > right)
            {
                horizonDis = -horizonDis;
            }

            if(top < bottom)
            {
                verticalDis = -verticalDis;
            }
            int k = 0;


            for (int i = 0; i < (height + 1); i++)
            {
                for (int j = 0; j < (width + 1); j++)
                {
                    items[k] = new CNode();
                    items[k].position.x = left + j * horizonDis;
                    items[k].position.z = top - i * verticalDis;
                    items[k].position.y = 0;
                    // u grows with column and v with row, so v is 0 on the top row.
                    items[k].uv = new Vector2(j / (1.0f * width), i / (1.0f * height));
                    items[k].x = j;
                    items[k].y = i;

                    uvs[k] = new Vector2(j / (1.0f * width), i / (1.0f * height));

                    k++;
                }
            }
            triangles = new int[width * height * 2 * 3];

            int index = 0;
            k = 0;

            //build triangles for calculate
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    
                    // currentIndex is the cell's first node in row order, and lineIndex is the
                    // node one row below it.
                    int currentIndex = i * (width + 1) + j;
                    int lineIndex = currentIndex + (width + 1);

                    ctriangles[(i* width + j) * 2] = new CTriangle();

                    ctriangles[(i * width + j) * 2].v1 = items[currentIndex];
                    ctriangles[(i * width + j) * 2].v2 = items[currentIndex + 1];
                    ctriangles[(i * width + j) * 2].v3 = items[lineIndex];

                    ctriangles[(i * width + j) * 2 + 1] = new CTriangle();
                    ctriangles[(i * width + j) * 2 + 1].v1 = items[lineIndex];
                    ctriangles[(i * width + j) * 2 + 1].v2 = items[currentIndex + 1];
                    ctriangles[(i * width + j) * 2 + 1].v3 = items[lineIndex  + 1];

                    index += 6;
                    k++;
                }
            }

            // Final arrays are sized to the counts; slots left after the triangles skipped below
            // stay zero.
            triangles = new int[triangleInnerUsed + triangleBorderUsed];
            vertexs = new Vector3[nodeInnerUsed + nodeBorderUsed];

            int h = 0;
            // Only nodes flagged isUsefull are copied, packed densely. Each node records its new
            // slot in index so the triangle pass can refer to it.
            for (int i = 0; i < nodeInnerUsed + nodeBorderUsed; i++)
            {
                if(i < nodeInnerUsed && items[i].isUsefull)
                {
                    vertexs[h] = items[i].position;
                    items[i].index = h;
                    h++;
                }
            }
            

            int a = 0;
            // A triangle is emitted only if all three corners were kept, and it uses their packed
            // indices.
            for (int i = 0; i < ctriangles.Length; i++)
            {
                CTriangle tri = ctriangles[i];

                if(tri.v1.isUsefull && tri.v2.isUsefull && tri.v3.isUsefull)
                {
                    triangles[a] = tri.v1.index;
                    triangles[a + 1] = tri.v2.index;
                    triangles[a + 2] = tri.v3.index;
                    a += 3;
                }
            }
            
            mesh.vertices = vertexs;
            mesh.triangles = triangles;
            mesh.uv = uvs;
            // Normals are computed only here; Update moves vertices without recalculating them.
            mesh.RecalculateNormals();

            filter.sharedMesh = mesh;

            mesh.RecalculateBounds();

            AdjustCollider();

        }

        /// <summary>
        /// Maps a world point into the local rectangle as fractions u (left to right) and v (top to
        /// bottom). If the point lies inside, the cell it falls in gets speed -1. Example: bounds
        /// -1..1 and width 10 turn local x 0.35 into u 0.675 and column 6.
        /// </summary>
        public void AffectOnWorld(Vector3 point)
        {
            hitPoint = point;
            Vector3 temp = transform.InverseTransformPoint(point);

            float u = (temp.x - left) / (right - left);
            float v = (temp.z - top) / (bottom - top);

            if(u >=0 && u <= 1 && v >= 0 && v <=1)
            {
                AffectPoints((int)(u * width), (int)(v *height), -1);
            }
        }

        /// <summary>
        /// Disturbs two random cells with speed -1, at most once per second of Time.time. The
        /// integer Random.Range excludes its upper bound, giving columns 0..width-1 before
        /// AffectPoints clamps them.
        /// </summary>
        public void random()
        {
            if((Time.time - lastRandom) > 1)
            {
                lastRandom = Time.time;

                AffectPoints(UnityEngine.Random.Range(0, width), UnityEngine.Random.Range(0, height), -1);
                AffectPoints(UnityEngine.Random.Range(0, width), UnityEngine.Random.Range(0, height), -1);
            }
        }


        /// <summary>
        /// Sets the node at (x, y) to speed dis and its four neighbours to dis/2. x and y are first
        /// clamped into 1..width-1 and 1..height-1. Example: width 10, x 5 and y 3 give centre 38
        /// and neighbours 37, 39, 27 and 49.
        /// </summary>
        public void AffectPoints(int x, int y, float dis)
        {
            if(x < 1)
            {
                x = 1;
            }else if(x > width - 1)
            {
                x = width - 1;
            }

            if(y <1)
            {
                y = 1;
            }else if(y > height - 1)
            {
                y = height - 1;
            }

            int p = y * (width + 1) + x-1;
            int p1 = p + 2;
            int p2 = (y - 1) * (width + 1) + x;
            int p3 = (y + 1) * (width + 1) + x;
            int p4 = y * (width + 1) + x;

            // On the first or last interior column or row, the neighbour that would fall on the
            // edge is pointed at the centre instead. The centre is assigned last, so it ends at
            // dis.
            if (x == 1)
            {
                p = p4;
            }
            else if(x == width - 1)
            {
                p1 = p4;
            }

            if(y ==1 )
            {
                p2 = p4;
            }else if( y == height - 1)
            {
                p3 = p4;
            }


            items[p].speed = dis /2;
            items[p1].speed = dis / 2;
            items[p2].speed = dis / 2;
            items[p3].speed = dis / 2;
            
            items[p4].speed = dis;
        }

        /// <summary>
        /// Unity draws this in the editor; DrawLine reads line, so a line must exist before gizmos
        /// are shown.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;

            Gizmos.DrawSphere(indicator, 0.01f);

            DrawLine();
        }


        /// <summary>
        /// Approximates the cut line with 999 segments between samples at t = 0, 0.001 … 0.999,
        /// converting each local point to world space.
        /// </summary>
        void DrawLine()
        {
            Vector3 last = transform.TransformPoint(line.GetPoint(0));
            Gizmos.color = Color.red;
            for (int i = 1; i < 1000; i++)
            {
                Vector3 next = transform.TransformPoint(line.GetPoint(i / 1000f));
                Gizmos.DrawLine(last, next);

                last = next;
            }
            Gizmos.color = Color.white;
        }

        /// <summary>
        /// do the calculation
        /// </summary>

        void Update()
        {
            // Skips simulation until CreateMesh has produced the mesh arrays.
            if (mesh != null && vertexs != null && filter != null)
            {
                float delta;

                // First pass over every interior node: optionally damp the speed, then add k times
                // the discrete Laplacian (the four neighbours minus four times the node) scaled by
                // frame time. Edge nodes are never updated and act as fixed boundaries.
                for (int i = 1; i < width; i++)
                {
                    for (int j = 1; j < height; j++)
                    {
                        // These locals shadow the bound fields and hold the indices of the four
                        // neighbours.
                        int left = j * (width + 1) + i - 1;
                        int right = left + 2;
                        int top = (j - 1) * (width + 1) + i;
                        int bottom = (j + 1) * (width + 1) + i;
                        int current = j * (width + 1) + i;

                        if (isEnergyLoss)
                        {
                            if (isBorderStop)
                            {
                                if (i == 1 || j == 1 || i == (width - 1) || j == (height - 1))
                                {
                                    items[current].speed = items[current].speed * 0.5f;
                                }
                                else
                                {

                                    items[current].speed = items[current].speed * 0.98f;
                                }
                            }
                            else
                            {
                                items[current].speed = items[current].speed * 0.98f;

                            }

                        }



                        // Example: k 10, neighbours 0, 0, 0 and 0.1, and centre 0 give delta 1, so
                        // at 60 fps the speed rises by about 0.017.
                        delta = k * (items[left].height + items[right].height + items[top].height + items[bottom].height - 4 * items[current].height);
                        items[current].speed += Time.deltaTime * delta;

                    }
                }

                // Heights change only after all speeds are updated, so each node's force this
                // frame uses last frame's heights whatever the loop order.
                for (int i = 1; i < width; i++)
                {
                    for (int j = 1; j < height; j++)
                    {
                        int current = j * (width + 1) + i;

                        items[current].height += items[current].speed * Time.deltaTime;

                    }
                }

                int len = 0;
                // Copies heights in row-major order, one vertex per node; x and z keep the
                // positions set by CreateMesh.
                for (int i = 0; i < height + 1; i++)
                {
                    for (int j = 0; j < width + 1; j++)
                    {
                        vertexs[len].y = items[i * (width + 1) + j].height;
                        len++;
                    }
                }
                mesh.vertices = vertexs;
                filter.sharedMesh = mesh;
            }
        }
    }

    /// <summary>
    /// Closed loop of nodes joined by cubic Bezier segments, with the last node connecting back to
    /// the first. The parameter t from 0 to 1 spans the whole loop, giving each segment an equal
    /// share.
    /// </summary>
    [Serializable]
    public class CutLine
    {
        public List<CutNode> nodes;


        /// <summary>
        /// Starts as the rectangle corners in the order left-top, left-bottom, right-bottom,
        /// right-top.
        /// </summary>
        public CutLine(float left, float top, float right, float bottom)
        {
            nodes = new List<CutNode>();

            nodes.Add(new CutNode(left, top));
            nodes.Add(new CutNode(left, bottom));
            nodes.Add(new CutNode(right, bottom));
            nodes.Add(new CutNode(right, top));

            ResetAngular();
        }

        /// <summary>
        /// Points each node's handles toward its previous and next neighbours with length 0.2,
        /// wrapping at both ends. With one node or none, nothing changes.
        /// </summary>
        public void ResetAngular()
        {
            int count = nodes.Count;

            if (count > 1)
            {
                for (int i = 0; i < count; i++)
                {
                    int prev = (i - 1 + count) % count;
                    int next = (i + 1 + count) % count;

                    nodes[i].inAngle = (nodes[prev].position - nodes[i].position).normalized * 0.2f;
                    nodes[i].outAngle = (nodes[next].position - nodes[i].position).normalized * 0.2f;
                }
            }
        }

        /// <summary>
        /// Replaces the node list with the four corners, as the constructor does.
        /// </summary>
        public void Reset(float left, float top, float right, float bottom)
        {
            nodes = new List<CutNode>();

            nodes.Add(new CutNode(left, top));
            nodes.Add(new CutNode(left, bottom));
            nodes.Add(new CutNode(right, bottom));
            nodes.Add(new CutNode(right, top));

            ResetAngular();
        }

        /// <summary>
        /// 0 ~ 1
        /// </summary>
        public Vector3 GetPoint(float t)
        {
            int floor = GetFloorIndex(t);
            int ceil = GetCeilIndex(t);

            float delta = t * nodes.Count - floor;
            // delta leaves 0..1 only when the floor index was wrapped, as at t = 1, where 4 - 0 =
            // 4 becomes 0.
            if (delta > 1 || delta < 0)
            {
                delta = mode(delta, 1f);
            }

            CutNode p1 = nodes[floor];
            CutNode p2 = nodes[ceil];

            float tempX = 1 - delta;
            float tempX_Square = tempX * tempX;
            float delta_Square = delta * delta;

            return tempX_Square * tempX * p1.position + 3 * tempX_Square * delta * (p1.position + p1.outAngle) + 3 * tempX * delta_Square * (p2.inAngle + p2.position) + delta_Square * delta * p2.position;
        }

        /// <summary>
        /// Wraps t, then inserts a node at the curve point for t just after the start node of its
        /// segment. The new node keeps CutNode's default handles rather than ones from
        /// ResetAngular. Because t is shared equally by node count, every later segment's share of
        /// t shifts.
        /// </summary>
        public void AddPoint(float t)
        {
            if (t > 1 || t < 0)
            {
                t = mode(t, 1f);
            }

            float s = t * nodes.Count;
            int index = (int)(Mathf.FloorToInt(s));

            Debug.Log("Add " + t);

            nodes.Insert(index + 1, new CutNode(GetPoint(t)));
        }

        /// <summary>
        /// Samples the curve at accuracy evenly spaced t values, from 0 up to but excluding 1, and
        /// returns the t of the sample nearest to position by squared distance. position must be in
        /// the curve's local space, because GetPoint returns local points.
        /// </summary>
        public float GetNearstNode(Vector3 position, float accuracy)
        {
            float minDis = float.MaxValue;
            float selectNode = 0;
            for (int i = 0; i < accuracy; i++)
            {
                Vector3 temp = GetPoint(i / accuracy);
                if ((position - temp).sqrMagnitude < minDis)
                {
                    Debug.Log("nearestPoint " + selectNode);
                    minDis = (position - temp).sqrMagnitude;
                    selectNode = i;
                }
            }
            return selectNode / accuracy;
        }

        /// <summary>
        /// End node of a segment: one past the floor index, wrapped so the last node's segment ends
        /// at node 0.
        /// </summary>
        int GetCeilIndex(float t)
        {
            int index = 0;

            if ( t < 0 || t > 1)
            {
                t = mode(t, 1.0f);
            }
            
            index = (Mathf.FloorToInt(t * nodes.Count) + 1);

            if (index >= nodes.Count || index < 0)
            {
                index = mode(index, nodes.Count);
            }

            return index;
        }

        /// <summary>
        /// Start node of a segment, floor(t*Count) after wrapping t; t = 1 gives Count, which wraps
        /// to 0.
        /// </summary>
        int GetFloorIndex(float t)
        {
            int index = 0;

            if (t < 0 || t > 1)
            {
                t = mode(t, 1.0f);
            }
            
            index = Mathf.FloorToInt(t * nodes.Count);

            if (index >= nodes.Count || index < 0)
            {
                index = mode(index, nodes.Count);
            }

            return index;
        }

        /// <summary>
        /// True modulo that stays in 0..m-1 for negative x, unlike %. Example: mode(-1, 4) = 3.
        /// </summary>
        private int mode(int x, int m)
        {
            return (x % m + m) % m;
        }
        /// <summary>
        /// Float version with results in [0, m). Example: mode(1.25, 1) = 0.25.
        /// </summary>
        private float mode(float x, float m)
        {
            return (x % m + m) % m;
        }
    }

    /// <summary>
    /// Curve node in the local XZ plane, with tangent handles stored as offsets from position; the
    /// defaults apply until ResetAngular sets them.
    /// </summary>
    [Serializable]
    public class CutNode
    {
        public Vector3 position;

        public Vector3 inAngle = Vector3.right * 0.2f;
        public Vector3 outAngle = Vector3.left * 0.2f;

        public CutNode(float x, float z)
        {
            position = new Vector3(x, 0, z);
        }

        public CutNode(Vector3 p)
        {
            position = p;
        }

    }


    /// <summary>
    /// Base for screen effects: subclasses drive the shader parameters of mat from Update and the
    /// fade-out callbacks, and the virtual hooks do nothing by default.
    /// </summary>
    public abstract class AbsEffect
    {
        /// <summary>
        /// the material on the screen surface
        /// </summary>
        public Material mat;


        public float _enterTime = 1;
        public float ratio;

        public CEffect type;



        private float _enterTimeScale = 1;
        /// <summary>
        /// The setter clamps the value to at least 0.01 and stores its reciprocal in
        /// subEnterTimeScale, which subclasses multiply into their ramp rate. Example: 0.5 gives 2,
        /// so the entrance runs twice as fast.
        /// </summary>
        public float enterTimeScale
        {
            get
            {
                return _enterTimeScale;
            }
            set
            {
                _enterTimeScale = value;
                if (_enterTimeScale < 0.01f)
                {
                    _enterTimeScale = 0.01f;
                }
                _subEnterTimeScale = 1 / _enterTimeScale;
            }
        }

        private float _subEnterTimeScale = 1;
        public float subEnterTimeScale
        {
            get
            {
                return _subEnterTimeScale;
            }
        }

        public float enterTime
        {
            get
            {
                return _enterTime;
            }
        }

        /// <summary>
        /// Per-frame step; both subclasses shown return false.
        /// </summary>
        public abstract bool Update(float deltaTime, float timeSinceLoad);
        

        public abstract void OnStart();

        public virtual void OnEnd()
        {
        }

        public virtual void OnGUI()
        {
        }

        public virtual void OnChangeQuality()
        {
        }

        public virtual void OnEnableDisableAirEffect(bool isEnable)
        {
        }

        public virtual void OnFadeOutStart()
        {

        }
        public virtual void OnFadeOutUpdate(float t)
        {

        }
        public virtual void SetFloat(string name, float value)
        {
        }
        public virtual void SetAction(string name, Action act)
        {
        }

        
    }

    
    

    /// <summary>
    /// Ramps _Amp.x from 0 to 1 at three units per second times subEnterTimeScale, then holds;
    /// fade-out scales it down.
    /// </summary>
    public class AimHighEffect1 : AbsEffect
    {

        public float time;

        private Action endLis;

        public Vector4 amp;
        public Vector4 radius;
        public Vector4 caluculateValues;

        /// <summary>
        /// In Update only Showing changes anything; Show, Dismiss and Dismissed leave the material
        /// as it is.
        /// </summary>
        public EffectState state = EffectState.Dismissed;

        



        public AimHighEffect1(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            switch(state)
            {
                case EffectState.Dismiss:
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Show:
                    break;
                case EffectState.Showing:
                    amp.x += 3 * deltaTime * subEnterTimeScale;
                    if (amp.x > 1)
                    {
                        amp.x = 1;
                        state = EffectState.Show;
                    }

                    mat.SetVector("_Amp", amp);

                    break;
            }


            return false;
        }

        public override void OnStart()
        {
            Show(null);
        }

        /// <summary>
        /// Resets the material vectors and enters Showing. amp.y and amp.z take the reciprocals of
        /// ScreenEffect.INSTANCE width and height, so that instance must exist.
        /// </summary>
        public void Show(Action endAction)
        {
            this.endLis = endAction;

            state = EffectState.Showing;

            radius.Set(6, 7f, 0.05f, 1);

            time = 0;

            amp.Set( 0, 1f / ScreenEffect.INSTANCE.width, 1f / ScreenEffect.INSTANCE.height, 1);

            mat.SetVector("_Radius", radius);
            mat.SetVector("_Amp", amp);

            // _Control is read back so that y, z and w keep the material's values while x becomes
            // the screen aspect ratio, e.g. 1920×1080 gives about 1.78. caluculateValues is
            // derived from z and w before both are uploaded.
            Vector4 p = mat.GetVector("_Control");
            p.x = Screen.width / (1.0f * Screen.height);
            caluculateValues.x = (1 + 1.5f * (p.z - p.y)) * p.z;
            caluculateValues.y = (1 - 0.4f * (p.w - p.z)) * p.w;

            mat.SetVector("_Control", p);
            mat.SetVector("_CaluculateValues", caluculateValues);

           

        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            state = EffectState.Dismiss;
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Multiplies the current value, so calls compound: two calls at t 0.5 leave a quarter,
            // not half.
            amp.x = amp.x * (1 - t);

            mat.SetVector("_Amp", amp);
            
        }

        public override void OnGUI()
        {
            base.OnGUI();
        }

    }


    /// <summary>
    /// Variant whose strength and radius come from SetFloat. Show starts amp.x at currentAmp, so
    /// the first Showing update clamps it and switches to Show at once.
    /// </summary>
    public class AimHighEffect : AbsEffect
    {

        public float time;

        private Action endLis;

        public Vector4 amp;
        public Vector4 radius;
        public float currentAmp = 0.2f;
        public float currentRadius = 6;

        private float tmpAmpx;

        

        public EffectState state = EffectState.Dismissed;




        public AimHighEffect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
        }

        /// <summary>
        /// Only _Amp and _Radius are recognised, and they take effect on the next Show; other names
        /// are ignored.
        /// </summary>
        public override void SetFloat(string name, float value)
        {
            if (name.Equals("_Amp"))
            {
                currentAmp = value;
            }else if (name.Equals("_Radius"))
            {
                currentRadius = value;
            }
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Dismiss:
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Show:
                    break;
                case EffectState.Showing:
                    // Rises by deltaTime times subEnterTimeScale per frame, capped at currentAmp.
                    amp.x += deltaTime * subEnterTimeScale;
                    if (amp.x > currentAmp)
                    {
                        amp.x = currentAmp;
                        state = EffectState.Show;
                    }

                    mat.SetVector("_Amp", amp);

                    break;
            }


            return false;
        }

        public override void OnStart()
        {
            Show(null);
        }

        public void Show(Action endAction)
        {
            this.endLis = endAction;

            state = EffectState.Showing;

            radius.Set(currentRadius, 0, 0.05f, 1);

            time = 0;

            amp.Set(currentAmp, 1f / ScreenEffect.INSTANCE.width, 1f / ScreenEffect.INSTANCE.height, 1);

            mat.SetVector("_Radius", radius);
            mat.SetVector("_Amp", amp);

        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            state = EffectState.Dismiss;
            // The amplitude at fade start is stored so OnFadeOutUpdate scales from a fixed base
            // rather than compounding.
            tmpAmpx = amp.x;
            
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Linear in t: t 0.25 leaves 0.75 of the stored amplitude, and t 1 leaves zero.
            amp.x = tmpAmpx * (1 - t);

            mat.SetVector("_Amp", amp);
            
        }

        public override void OnGUI()
        {
            base.OnGUI();
        }

        
    }

   

}
