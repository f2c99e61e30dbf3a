/*
 * Builds a smooth path through a list of nodes and samples it with one parameter t from 0 to 1.
 * After the nodes, connection flags, isLoop or isSegmentBreak change, UpdateList must run. It
 * stores two handle points per node in _assistList via CalculatePoint, and bakes timeCurve and
 * indexCurve so each connected segment gets a share of t in proportion to its straight length.
 * EvaluateFromList reads both curves to pick a segment and a local parameter, then calls
 * BezierEvaluate with that segment's ends and handles. BezieEvaluateAdvance instead derives one
 * segment's handles from four points and caches them in static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomBezier
{
    /// <summary>
    /// Serves as the squared-length cutoff in CalculatePoint, the floor for the total length, and
    /// the gap before each segment's end key.
    /// </summary>
    private const float MIN = 0.0001f;
    /// <summary>
    /// 长度在minLength到maxLength之间
    /// </summary>
    public float minLength;
    public float maxLength;
    /// <summary>
    /// 长度=线段长度*lengthPercent ,但是限定在minLength到maxLength之间
    /// </summary>
    public float lengthPercent = 0.3f;
    [HideInInspector]
    public List<Vector3> _list;

    /// <summary>//所有连接点的连接状态   true:连接;false:不连接、会有相应的缓动处理
    /// 
    /// </summary>
    public List<bool> _connectionStatus = new List<bool>();
    /// <summary>
    /// 辅助数组，保存的是点，只作为中转用
    /// </summary>
    private List<Vector3> _assistList;
    /// <summary>
    /// 测试百分比，通过update来测试贝塞尔
    /// </summary>
    private float DebugPercent;

    /// <summary>
    /// Baked by UpdateList; maps t to the 0..1 parameter inside the current segment.
    /// </summary>
    public AnimationCurve timeCurve;

    /// <summary>
    /// Baked by UpdateList; holds each segment's start node index across that segment's span of t.
    /// </summary>
    public AnimationCurve indexCurve;

    public bool isLoop;//是否回路

    public bool isSegmentBreak;//是否分段cuttings

    /// <summary>
    /// Called from EvaluateFromList with the chosen segment index on every evaluation.
    /// </summary>
    public Action<int> SetIndexAction;//index索引到了那个Action

    private static List<float> speed;

    private float Totallength;

    public CustomBezier(float minLen, float maxLen, float lengthPercent)
    {
        minLength = minLen;
        maxLength = maxLen;
        this.lengthPercent = lengthPercent;
    }

    public List<Vector3> positionlist
    {
        get
        {
            return _list;
        }
        set
        {
            _list = value;
        }
    }

    public List<bool> connectionStatus
    {
        get
        {
            return _connectionStatus;
        }
        set
        {
            _connectionStatus = value;
        }
    }
    //test方法
    void Start()
    {
        positionlist.Add(new Vector3(10, 0, 0));
        positionlist.Add(new Vector3(40, 20, 0));
        positionlist.Add(new Vector3(10, 80, 0));
        positionlist.Add(new Vector3(-20, 20, 0));
        positionlist.Add(new Vector3(-50, 0, 10));

        UpdateList();
    }

    void Update()
    {
        DebugPercent += Time.deltaTime / 2;
        if (DebugPercent >= 1)
        {
            DebugPercent = DebugPercent - 1;
        }
    }

    public void DoDebug()
    {
        // Two nodes 100 apart on x with one connected segment. Both handles sit on the nodes, so
        // EvaluateFromList(t) gives about (100·t, 0, 0).
        List<Vector3> positionlist = new List<Vector3>();
        positionlist.Add(new Vector3(0, 0, 0));
        positionlist.Add(new Vector3(100, 0, 0));
        this.positionlist = positionlist;
        List<bool> connectionStatus = new List<bool>();
        connectionStatus.Add(true);
        this.connectionStatus = connectionStatus;
        UpdateList();
    }

    /// <summary>
    /// 专利特殊处理过的方法：时间匀速，但是起始和终止不是匀速的
    /// </summary>
    public Vector3 EvaluateFromList(float t)
    {
        t = Mathf.Clamp01(t);
        float index = indexCurve.Evaluate(t);
        int lastIndex = 0;
        // Near a boundary the curve passes between two indices, so the value is rounded to the
        // nearest segment.
        float floor = Mathf.Floor(index);
        if (index - floor < 0.5f)
        {
            lastIndex = (int)floor;
        }
        else
        {
            lastIndex = (int)floor + 1;
        }
        if (SetIndexAction != null)
        {
            SetIndexAction(lastIndex);
        }
        // Example: open path (0,0,0),(30,0,0),(30,10,0). Segment 0 owns t below 0.75, so t = 0.5
        // gives index 0 and a local value near 0.5/0.75 ≈ 0.67.
        float evalTime = timeCurve.Evaluate(t);
        int nextIndex = (lastIndex + 1) % _list.Count;
        // Handles are stored per node as pairs, incoming at 2k and outgoing at 2k+1. This takes
        // the start node's outgoing handle and the end node's incoming handle, wrapping to node
        // 0's pair on a loop.
        return BezierEvaluate(_list[lastIndex], _assistList[2 * lastIndex + 1], _assistList[2 * (lastIndex + 1) % _assistList.Count], _list[nextIndex], evalTime);
    }

    /// <summary>
    /// 点的连接情况
    /// </summary>
    bool IsPointConnected(int index)
    {
        // Flag k covers the segment from node k to k+1. With breaks off, or with no flag at k, the
        // segment counts as connected.
        if (!isSegmentBreak) return true;
        if (index < _connectionStatus.Count)
        {
            return _connectionStatus[index];
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// With fewer than two nodes it logs an error, leaves _assistList empty and leaves the curves
    /// untouched.
    /// </summary>
    public void UpdateList()
    {
        if (_list != null)
        {
            _assistList = new List<Vector3>();
            int numPoints = _list.Count;
            if (numPoints >= 2)
            {
                //==============处理辅助数组=================
                if (isLoop)
                {
                    // In a loop the neighbours wrap. A node gets real handles only if both
                    // segments touching it are connected; otherwise both handles sit on the node
                    // and form a corner.
                    for (int i = 0; i < numPoints; i++)
                    {
                        int preIndex = (i + numPoints - 1) % numPoints;
                        Vector3 preNode = _list[preIndex];
                        Vector3 currentNode = _list[i];
                        Vector3 nextNode = _list[(i + 1) % numPoints];
                        bool isConnected = false;
                        if (IsPointConnected(preIndex) && IsPointConnected(i))
                        {
                            isConnected = true;
                        }
                        if (isConnected)
                        {
                            Vector3 p0 = currentNode;
                            Vector3 p1 = currentNode;
                            CalculatePoint(preNode, currentNode, nextNode, ref p0, ref p1, minLength, maxLength, lengthPercent);
                            _assistList.Add(p0);
                            _assistList.Add(p1);
                        }
                        else
                        {
                            _assistList.Add(currentNode);
                            _assistList.Add(currentNode);
                        }
                    }
                }
                else
                {
                    // On an open path each end node stands in for its missing neighbour, so
                    // CalculatePoint leaves that node's handles on the node.
                    for (int i = 0; i < numPoints; i++)
                    {
                        Vector3 preNode, nextNode;
                        Vector3 currentNode = _list[i];
                        if (i == 0)
                        {
                            preNode = currentNode;
                        }
                        else
                        {
                            preNode = _list[i - 1];
                        }
                        if (i == numPoints - 1)
                        {
                            nextNode = currentNode;
                        }
                        else
                        {
                            nextNode = _list[i + 1];
                        }
                        //判断是否连接
                        bool isConnected = false;
                        // The first node has no incoming segment. For the last node,
                        // IsPointConnected(i) finds no flag when the list has the expected n−1
                        // entries, so only its incoming segment decides.
                        if (i == 0)
                        {
                            isConnected = true;
                        }
                        else if (IsPointConnected(i - 1) && IsPointConnected(i))
                        {
                            isConnected = true;
                        }
                        if (isConnected)
                        {
                            Vector3 p0 = currentNode;
                            Vector3 p1 = currentNode;
                            CalculatePoint(preNode, currentNode, nextNode, ref p0, ref p1, minLength, maxLength, lengthPercent);
                            _assistList.Add(p0);
                            _assistList.Add(p1);
                        }
                        else
                        {
                            _assistList.Add(currentNode);
                            _assistList.Add(currentNode);
                        }
                    }
                }
                //======================================
                //==========处理时间轴上的匀速信息===========
                // 首先获取总长度
                int totalNum = numPoints - 1;
                if (isLoop) totalNum = totalNum + 1;
                float totalTime = 0;
                int actualNum = 0;

                List<float> lengthList = new List<float>();
                List<float> positionList = new List<float>();
                List<int> indexList = new List<int>();
                for (int i = 0; i < totalNum; i++)
                {
                    int next = (i + 1) % numPoints;
                    // Disconnected segments get no span of t, so evaluation jumps straight to the
                    // next connected segment.
                    if (IsPointConnected(i))
                    {
                        float length = Vector3.Distance(_list[i], _list[next]);
                        lengthList.Add(length);
                        positionList.Add(totalTime);
                        totalTime = totalTime + length;
                        actualNum++;
                        indexList.Add(i);
                    }
                }
                // Avoids dividing by zero when no connected segment has length.
                totalTime = Mathf.Max(MIN, totalTime);
                for (int i = 0; i < actualNum; i++)
                {
                    lengthList[i] = lengthList[i] / totalTime;
                    positionList[i] = positionList[i] / totalTime;
                }
                timeCurve = new AnimationCurve();
                indexCurve = new AnimationCurve();
                // End keys sit MIN before the span ends so they never share a time with the next
                // segment's start key.
                float yushu = MIN;
                for (int i = 0; i < actualNum; i++)
                {
                    float beginTime = positionList[i];
                    float ratioTime = lengthList[i];
                    // Inside its span timeCurve rises linearly from 0 to 1 with slope 1/ratioTime.
                    // The −100 outer tangents drop it back to 0 at the boundary.
                    Keyframe k1 = new Keyframe(beginTime, 0, -100, 1 / ratioTime);
                    Keyframe k2 = new Keyframe(beginTime + ratioTime - yushu, 1, 1 / ratioTime, -100);
                    timeCurve.AddKey(k1);
                    timeCurve.AddKey(k2);
                    // Flat inner tangents keep the index constant across the span; the ±100 outer
                    // tangents make it jump at each boundary.
                    Keyframe k3 = new Keyframe(beginTime, indexList[i], 100, 0);
                    Keyframe k4 = new Keyframe(beginTime + ratioTime - yushu, indexList[i], 0, 100);
                    indexCurve.AddKey(k3);
                    indexCurve.AddKey(k4);
                }
                //===============================================
            }
            else
            {
                Debug.LogError("NUM<2");
            }
        }
        // A loop needs one flag per node and an open path one per segment; a mismatch is only
        // logged.
        if (isSegmentBreak)
        {
            if (isLoop)
            {
                if (connectionStatus.Count != _list.Count)
                {
                    Debug.LogError("ConnectionStatus number error:" + connectionStatus.Count + "!=" + _list.Count);
                }
            }
            else
            {
                if (connectionStatus.Count != _list.Count - 1)
                {
                    Debug.LogError("ConnectionStatus number error:" + connectionStatus.Count + "!=" + (_list.Count - 1));
                }
            }
        }
    }

    /// <summary>
    /// 按照time [0,1]计算
    /// </summary>
    public Vector3 Evaluate(float t)
    {
        if (_list == null || _list.Count <= 1)
        {
            Debug.LogError("Set Data First");
        }
        else
        {

        }
        return Vector3.zero;
    }
    //计算控制点：传入参数为上一个节点，当前节点，下一个节点之外额外传入：允许控制点的大小范围 最小minLength，最大maxLength，距离为Math.Min(preNode, nextNode) * lengthPercent
    //传出参数别为控制点1，控制点2 ，p0：控制点1 p1:控制点2
    /// <param name="preNode">目标点的上一个点</param>
    /// <param name="currentNode">目标点</param>
    /// <param name="nextNode">目标点的下一个点</param>
    /// <param name="p0">控制点1(out)</param>
    /// <param name="p1">控制点2(out)</param>
    /// <param name="fminLength">控制点距离目标点最小距离</param>
    /// <param name="fmaxLength"> 控制点距离目标点最大距离</param>
    /// <param name="flengthPercent">  控制点距离目标点的距离：较近的前面或则后面节点的距离*flengthPercent，范围问题超过fminLength,fmaxLength范围的修正为fminLength,fmaxLength</param>
    private static void CalculatePoint(Vector3 preNode, Vector3 currentNode, Vector3 nextNode, ref Vector3 p0, ref Vector3 p1,
    float fminLength = 0, float fmaxLength = 1000, float flengthPercent = 0.3f)
    {
        Vector3 fromPre = (currentNode - preNode);
        Vector3 toNext = (nextNode - currentNode);
        Vector3 P0P2 = Vector3.zero;
        Vector3 P1P3 = Vector3.zero;
        // If a neighbour (nearly) coincides with the node, no tangent is computed and p0, p1 keep
        // the values passed in. They are set to the node only when both neighbours coincide.
        if (fromPre.sqrMagnitude <= MIN)
        {
            if (toNext.sqrMagnitude >= MIN)
            {
                P0P2 = toNext;
            }
            else
            {
                p0 = currentNode;
                p1 = currentNode;
            }
        }
        else if (toNext.sqrMagnitude <= MIN)
        {
            P0P2 = fromPre;
        }
        else
        {
            float d12 = fromPre.magnitude;
            float d23 = toNext.magnitude;
            if (d12 > MIN && d23 > MIN)
            {
                fromPre.Normalize();
                toNext.Normalize();
                // T1 bisects the directions back to the previous node and on to the next; T2 is
                // the normal of their plane.
                Vector3 T1 = (-fromPre + toNext) / 2;
                Vector3 T2 = Vector3.Cross(toNext, -fromPre);
                // Collinear neighbours give no usable normal, so both handles go on the node.
                if (T2.sqrMagnitude >= MIN)
                {
                    // P3 is perpendicular to the bisector within that plane and serves as the
                    // tangent. Example: previous (−1,0,0), node at origin, next (0,1,0) give T1 =
                    // (−0.5,0.5,0), T2 = (0,0,1) and P3 ≈ (0.71,0.71,0), pointing along the path.
                    Vector3 P3 = Vector3.Cross(T1, T2);
                    P3.Normalize();

                    // Handle length is the shorter neighbour distance times the percentage, then
                    // clamped; distances 1 and 2 with 0.3 give 0.3. p0 lies behind the node and p1
                    // ahead.
                    float distance = Mathf.Clamp(Mathf.Min(d12, d23) * flengthPercent, fminLength, fmaxLength);
                    p0 = currentNode - P3 * distance;
                    p1 = currentNode + P3 * distance;
                }
                else
                {
                    p0 = currentNode;
                    p1 = currentNode;
                }
            }
            else
            {
                p0 = currentNode;
                p1 = currentNode;
            }
        }
    }
    /// <summary>
    /// 传入参数：point0 :起始点，control0，control1:两个控制点，point1:终点,计算t时刻点的位置
    /// </summary>
    public static Vector3 BezierEvaluate(Vector3 point0, Vector3 control0, Vector3 control1, Vector3 point1, float t)
    {
        // Quadratic Bézier whose middle control is the average of control0 and control1, since
        // (1−t)t(c0+c1) = 2(1−t)t·(c0+c1)/2. At t = 0.5, point0, point1 and c0+c1 each weigh 0.25.
        float oneMinusT = 1 - t;
        float Time = t * t;
        float oneMinusTS = oneMinusT * oneMinusT;
        return point0 * oneMinusTS + oneMinusT * t * (control0 + control1) + point1 * Time;
    }
    /// <summary>
    /// Static cache shared by all callers: the last inputs of BezieEvaluateAdvance and the two
    /// handles built from them. The handles are recomputed only when an input differs exactly.
    /// </summary>
    private static Vector3 lastPoint0;
    private static Vector3 lastPoint1;
    private static Vector3 lastPoint2;
    private static Vector3 lastPoint3;
    private static Vector3 caculatedPoint1;
    private static Vector3 caculatedPoint2;
    /// <param name="fpoint0">开始节点</param>
    /// <param name="fpoint1">起点</param>
    /// <param name="fpoint2">终点</param>
    /// <param name="point3">结束节点</param>
    public static Vector3 BezieEvaluateAdvance(Vector3 fpoint0, Vector3 fpoint1, Vector3 fpoint2, Vector3 point3, float t, float fminLength = 0, float fmaxLength = 100, float flengthPercent = 0.3f)
    {
        if (!(lastPoint0.Equals(fpoint0) && lastPoint1.Equals(fpoint1) && lastPoint2.Equals(fpoint2) && lastPoint3.Equals(point3)))
        {
            // Keeps the outgoing handle at fpoint1 and the incoming handle at fpoint2; the curve
            // runs from fpoint1 to fpoint2.
            Vector3 point0 = fpoint1, point1 = fpoint1, point2 = point3, point3_ = point3;
            CalculatePoint(fpoint0, fpoint1, fpoint2, ref point0, ref point1, fminLength, fmaxLength, flengthPercent);
            CalculatePoint(fpoint1, fpoint2, point3, ref point2, ref point3_, fminLength, fmaxLength, flengthPercent);
            caculatedPoint1 = point1;
            caculatedPoint2 = point2;
            lastPoint0 = fpoint0;
            lastPoint1 = fpoint1;
            lastPoint2 = fpoint2;
            lastPoint3 = point3;
        }
        return BezierEvaluate(fpoint1, caculatedPoint1, caculatedPoint2, fpoint2, t);
    }
}
