/*
 * Drives the hero along a fixed route: it reads the "customHeroMove" path, places the hero on a
 * start node and walks a NavMeshAgent from node to node, turning the camera and setting run or
 * walk on each leg. It also plays a timed fall on the camera shake node using curves picked by
 * where the boss stands. The file also holds the path data types (connections, nodes, run-time
 * links) and the curve helpers. PositionCurve turns point lists into x/y/z AnimationCurves over a
 * 0..1 parameter, and RotationCurve slerps between time-sorted rotation keys. CustomHeroMove works
 * through singletons (HeroController, GameCameraController, GameMenu), so they must exist before
 * its Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZOMBIE_PATH;

public class CustomHeroMove:MonoBehaviour
{
        /// <summary>
        /// Same key that Start uses to look the route up in ZombiePath.allDict.
        /// </summary>
        public const string typeString = "customHeroMove";

        /// <summary>
        /// Update switches on this: HeroMove polls for arrival, HeroFall advances the fall curves,
        /// and HeroArrived does nothing.
        /// </summary>
        public enum STATE
        {
            HeroMove,
            HeroArrived,
            HeroFall
        }


        /// <summary>
        /// Node type values: Start picks its first node from the START type and routes toward the
        /// END type, passing the literals 1 and 2.
        /// </summary>
        private const int START = 1;
        private const int END = 2;
        /// <summary>
        /// Horizontal distance at which Update treats the hero as arrived; Update compares against
        /// the literal 0.5f.
        /// </summary>
        private const float ArriveDistance = 0.5f;
        /// <summary>
        /// Filled by the static constructor with three labels, in the same order as the values 0, 1
        /// and 2.
        /// </summary>
        public static List<string> infoStrings;
        private CustomHeroMove.STATE state;
        private ZombiePath path;
        /// <summary>
        /// The forward and back curve pairs are chosen by isFallForward through fallPositionCurve
        /// and fallRotationCurve.
        /// </summary>
        public PositionCurve fallBackPositionCurve;
        public RotationCurve fallBackRotationCurve;
        public PositionCurve fallForwardPositionCurve;
        public RotationCurve fallForwardRotationCurve;
        /// <summary>
        /// Set in DoFall from which side of the camera shake node the boss is on.
        /// </summary>
        private bool isFallForward;
        /// <summary>
        /// Length of the fall in seconds; the fall's progress is elapsed time divided by this.
        /// </summary>
        private float fallTotalTime;
        [HideInInspector]
        public Transform cameraShakeNode;
        private float fallCurrentTime;
        private bool isFall;
        [HideInInspector]
        public Transform boss;
        private Vector3 tmpPos;
        private Vector3 tmpNormal;
        public static CustomHeroMove INSTANCE;
        private CustomHeroMove.STATE stateBeforeFall;
        [HideInInspector]
        public Vector3 position;
        [HideInInspector]
        public bool HeroMoveIsChangeRot;
        [HideInInspector]
        public bool HeroMoveIsBack;
        [HideInInspector]
        public bool HeroMoveIsRun;
        [HideInInspector]
        public float HeroMoveSpeed;
        /// <summary>
        /// One-shot callback run by Arrive and then cleared.
        /// </summary>
        public System.Action moveEndAction;

        static CustomHeroMove()
        {
            List<string> stringList = new List<string>();
            stringList.Add("Normal");
            stringList.Add("Start");
            stringList.Add("Dest");
            CustomHeroMove.infoStrings = stringList;
        }

        /// <summary>
        /// Returns the forward or back position curve, depending on the side chosen in DoFall.
        /// </summary>
        public PositionCurve fallPositionCurve
        {
            get
            {
                if (this.isFallForward)
                    return this.fallForwardPositionCurve;
                else
                    return this.fallBackPositionCurve;
            }
        }

        public RotationCurve fallRotationCurve
        {
            get
            {
                if (this.isFallForward)
                    return this.fallForwardRotationCurve;
                else
                    return this.fallBackRotationCurve;
            }
        }

        /// <summary>
        /// Registers the singleton in Awake, so other scripts can reach it from their Start.
        /// </summary>
        private void Awake()
        {
            CustomHeroMove.INSTANCE = this;
        }

        /// <summary>
        /// Takes the first type-1 node, lets the path route toward type 2, places the hero at the
        /// first connection's start, waits one second and then sends it to that connection's end.
        /// It throws if the path has no type-1 node. fallTotalTime and cameraShakeNode are set only
        /// after the wait, so DoFall depends on Start having reached that point.
        /// </summary>
        private IEnumerator Start()
        {
            this.path = ZOMBIE_PATH.ZombiePath.allDict["customHeroMove"];
            List<PathNode> nodeList = new List<PathNode>();
            this.path.GetNodeByType(1, ref nodeList);
            this.path.currentPathNode = nodeList[0];
            this.path.RePath(2, true, null, null);
        
            PathNode node = this.path.currentConnection.from;
            this.InitPosition(node);
            yield return new WaitForSeconds(1f);
            this.MoveTo(this.path.currentConnection.to, false);
            this.fallTotalTime = 1.3f;
            this.cameraShakeNode = GameCameraController.INSTANCE.mainCameraTrans;
        }

        /// <summary>
        /// Snaps the hero onto the NavMesh near the node. It samples within 20 units on all areas
        /// (-1) and lifts the point by the agent's baseOffset. If no point is found, the raw node
        /// position is used. The agent is turned off while the transform is set directly and turned
        /// on again afterwards. It also sets the speed to 10 and leaves the state at HeroArrived.
        /// </summary>
        public void InitPosition(PathNode node)
        {
            this.HeroMoveSpeed = 10f;
            this.position = node.position;
            this.state = CustomHeroMove.STATE.HeroArrived;
                HeroController.INSTANCE.agent.enabled = false;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(this.position, out hit, 20f, -1))
            {
                this.position = hit.position;
                this.position.y += HeroController.INSTANCE.agent.baseOffset;
            }
            HeroController.INSTANCE.transform.position = this.position;
                HeroController.INSTANCE.agent.enabled = true;
        }

        /// <summary>
        /// Starts a leg toward toNode. With isMoveToSubIndex the hero walks at 4 without turning
        /// the camera, facing back when the boss lies behind it. Otherwise it moves at 10 toward
        /// the node's main position, with back and run read from the node tag. It then sets the
        /// agent destination and speed, clears slow motion, blocks item control until Arrive and
        /// enters HeroMove.
        /// </summary>
        public void MoveTo(PathNode toNode, bool isMoveToSubIndex)
        {
            if (isMoveToSubIndex)
            {
                this.HeroMoveIsChangeRot = false;
                this.HeroMoveIsRun = false;
                this.HeroMoveSpeed = 4f;
                // The boss's world position is transformed as a direction into hero space, and a z
                // of -0.01 or less counts as behind.
                Vector3 localPosition = HeroController.INSTANCE.transform.InverseTransformDirection(this.boss.transform.position);
                this.HeroMoveIsBack = localPosition.z <= -0.01f;
                int count = toNode.subPositions.Count;
                // Random.Range with int bounds excludes the maximum, so the pick is 1..count-1 and
                // sub-position 0 is never chosen; with count 3 the index is 1 or 2.
                if (count >= 2)
                {
                    this.position = toNode.subPositions[1 + UnityEngine.Random.Range(0, count - 1)];
                }
                else
                {
                    this.position = toNode.position;
                }
            }
            else
            {
                this.HeroMoveIsChangeRot = true;
                this.HeroMoveSpeed = 10f;
                // The tag is read as "back:run" with "1" meaning true, so "1:0" gives back=true
                // and run=false; a null tag or one with no colon gives forward and running.
                if (toNode.tag != null)
                {
                    string[] strArray = toNode.tag.Split(':');
                    if (strArray.Length >= 2)
                    {
                        this.HeroMoveIsBack = strArray[0].Equals("1");
                        this.HeroMoveIsRun = strArray[1].Equals("1");
                    }
                    else
                    {
                        this.HeroMoveIsBack = false;
                        this.HeroMoveIsRun = true;
                    }
                }
                else
                {
                    this.HeroMoveIsBack = false;
                    this.HeroMoveIsRun = true;
                }
                this.position = toNode.position;
            }
            // Only node-to-node moves turn the camera, either by 180 degrees when backing or by
            // the plain exchange.
            if (this.HeroMoveIsChangeRot)
            {
                if (this.HeroMoveIsBack)
                {
                    GameCameraController.INSTANCE.ExchangeCameraAngleY180();
                }
                else
                {
                    GameCameraController.INSTANCE.ExchangeCameraAngleY();
                }
            }
            // Any aim is released before moving; SendMessage with DontRequireReceiver does not
            // fail if no component handles ReleaseAim.
            if (HeroController.INSTANCE.weaponController.nowWeapon != null)
            {
                HeroController.INSTANCE.weaponController.nowWeapon.SendMessage("ReleaseAim", SendMessageOptions.DontRequireReceiver);
            }
            HeroController.INSTANCE.agent.SetDestination(this.position);
            // Both branches set the same speed; running adds the weapon run pose and a camera
            // shake that Arrive stops.
            if (this.HeroMoveIsRun)
            {
                  HeroController.INSTANCE.agent.speed = this.HeroMoveSpeed;
                if (HeroController.INSTANCE.weaponController.nowWeapon != null)
                {
                    UnityEngine.Debug.Log("A");
                    HeroController.INSTANCE.weaponController.nowWeapon.SetRun();
                }
                GameCameraController.INSTANCE.cameraShake.StartShake(0.0f, 0.05f, 0.0f, 0.45f);
            }
            else
            {
                HeroController.INSTANCE.agent.speed = this.HeroMoveSpeed;
            }
            GameSlowMotion.INSTANCE.Clear();
            GameMenu.INSTANCE.gameController.canControlItem = false;
            this.ChangeState(CustomHeroMove.STATE.HeroMove);
        }

        /// <summary>
        /// Switches to HeroFall and restarts the fall clock. It moves the shake node's local yaw
        /// onto the hero and zeroes it on the node, so the fall curves start from zero yaw. It
        /// falls forward when the boss is at or behind the node (local z of 0 or less) and stops
        /// the agent. Update then plays the fall.
        /// </summary>
        public void DoFall()
        {
            this.ChangeState(CustomHeroMove.STATE.HeroFall);
            this.fallCurrentTime = 0.0f;
                Vector3 localEulerAngles1 = HeroController.INSTANCE.transform.localEulerAngles;
            Vector3 localEulerAngles2 = this.cameraShakeNode.localEulerAngles;
            localEulerAngles1.y += localEulerAngles2.y;
            localEulerAngles2.y = 0.0f;
                HeroController.INSTANCE.transform.localEulerAngles = localEulerAngles1;
            this.cameraShakeNode.localEulerAngles = localEulerAngles2;
            Vector3 localPosition = this.cameraShakeNode.InverseTransformPoint(this.boss.transform.position);
            this.isFallForward = localPosition.z <= 0f;
                HeroController.INSTANCE.agent.Stop();
        }

        private void Update()
        {
            switch (this.state)
            {
                case CustomHeroMove.STATE.HeroArrived:
                    break;
                // Arrival is checked every frame; at a horizontal distance of 0.5 or less Arrive
                // runs once, because it leaves HeroMove.
                case CustomHeroMove.STATE.HeroMove:
                    if (this.Distance > 0.5f)
                        break;
                    this.Arrive();
                    break;
                // Progress is elapsed over total time, clamped to 0..1; with 1.3 s total, 0.65 s
                // gives 0.5. When progress reaches 1 the state changes, but this frame still
                // applies the final pose. The rotation is slerped 10% toward the curve value each
                // frame, so it trails the curve.
                case CustomHeroMove.STATE.HeroFall:
                    this.fallCurrentTime += Time.deltaTime;
                    float percent = this.fallCurrentTime / this.fallTotalTime;
                    percent = Mathf.Clamp01(percent);
                    if (percent >= 1f)
                        this.ChangeState(CustomHeroMove.STATE.HeroArrived);
                    this.fallPositionCurve.Evaluate(percent, ref this.tmpPos, ref this.tmpNormal);
                    this.cameraShakeNode.localPosition = this.tmpPos;
                    this.cameraShakeNode.localRotation = AbsTween.SLerp(this.cameraShakeNode.localRotation, this.fallRotationCurve.Evaluate(percent), 0.1f, false);
                    break;
            }
        }

        private void ChangeState(CustomHeroMove.STATE newState)
        {
            this.state = newState;
        }

        /// <summary>
        /// Ends a leg. It runs and clears moveEndAction, stops the agent, drops the run pose and
        /// both camera shakes, re-enables item control and advances currentConnection to the next
        /// link so the following MoveTo uses it. Because the callback is cleared after it returns,
        /// an action assigned inside the callback is cleared too.
        /// </summary>
        private void Arrive()
        {
            this.ChangeState(CustomHeroMove.STATE.HeroArrived);
            if (this.moveEndAction != null)
            {
                this.moveEndAction();
                this.moveEndAction =null;
            }
                UnityEngine.Debug.Log("Arrived");
                HeroController.INSTANCE.agent.Stop();
            if (HeroController.INSTANCE.weaponController.nowWeapon != null)
                HeroController.INSTANCE.weaponController.nowWeapon.ReleaseRun();
            GameCameraController.INSTANCE.cameraShake.StopShake();
            GameCameraController.INSTANCE.gunShake.StopShake();
            GameMenu.INSTANCE.gameController.canControlItem = true;
            this.path.currentConnection = this.path.currentConnection.next;
        }

        /// <summary>
        /// After ten seconds, sends the hero along the current connection.
        /// </summary>
        private IEnumerator Run()
        {
            yield return new WaitForSeconds(10f);
            this.MoveTo(this.path.currentConnection.to, false);
        }

        /// <summary>
        /// Compares positions at the target's height, so only horizontal separation counts toward
        /// arrival.
        /// </summary>
        private float Distance
        {
            get
            {
                Vector3 vector3 = HeroController.INSTANCE.transform.position;
                vector3.y = this.position.y;
                return Vector3.Distance(vector3, this.position);
            }
        }
}

namespace ZOMBIE_PATH
{
    /// <summary>
    /// Serialized link between two nodes, kept by uid rather than by reference.
    /// </summary>
    [System.Serializable]
    public class PathConnection
    {
        public string fromNodeId;
        public string toNodeId;
        public float length;
        public bool isJump;
        public bool isPathNormalUp;
        public bool haveObstacle;

        public PathConnection(PathNode fromNode, PathNode toNode)
        {
            this.fromNodeId = fromNode.uid;
            this.toNodeId = toNode.uid;
        }

        /// <summary>
        /// Looks both nodes up in the path's nodeDict (a missing uid throws) and truncates the
        /// distance to one decimal: 3.47 becomes 34 tenths, then 3.4.
        /// </summary>
        public void UpdateLength(ZombiePath path)
        {
            this.length = Vector3.Distance(path.nodeDict[this.fromNodeId].position, path.nodeDict[this.toNodeId].position);
            int num = (int)((double)this.length * 10.0);
            this.length = num / 10f;
        }
    }
}

namespace ZOMBIE_PATH
{
    /// <summary>
    /// A path node with several candidate positions and normals; currentPositionIndex selects the
    /// active one. It also holds per-search scratch values.
    /// </summary>
    [System.Serializable]
    public class PathNode
    {
        public string uid;
        public int type;
        public string tag;
        public float SORT_TAG;

        public bool isVertical = true;
        public List<Vector3> subPositions = new List<Vector3>();
        public List<Vector3> subNormals = new List<Vector3>();
        public float minPathLength;
        public List<int> searchedIndex;
        public int runTimeIndex;
        public float score;
        public int currentPositionIndex;

        /// <summary>
        /// Out-of-range indexes fall back to sub-position 0, which throws if the list is empty.
        /// </summary>
        public Vector3 GetPosition(int index)
        {
            if (index < this.subPositions.Count)
                return this.subPositions[index];
            else
                return this.subPositions[0];
        }

        public Vector3 position
        {
            // Logs the count and index when the index is out of range, then reads the list anyway,
            // which throws in that case.
            get
            {
                if (this.currentPositionIndex >= this.subPositions.Count)
                    Debug.Log((object)(this.subPositions.Count.ToString() + "," + (object)this.currentPositionIndex));
                return this.subPositions[this.currentPositionIndex];
            }
            set
            {
                this.subPositions[this.currentPositionIndex] = value;
            }
        }

        public Vector3 normal
        {
            get
            {
                return this.subNormals[this.currentPositionIndex];
            }
            set
            {
                this.subNormals[this.currentPositionIndex] = value;
            }
        }

        /// <summary>
        /// The int Random.Range excludes its maximum, so the pick is 0..count-2 and the last
        /// sub-position is never chosen; with one position, Range(0,0) returns 0.
        /// </summary>
        public void UpdateIndex()
        {
            this.currentPositionIndex = UnityEngine.Random.Range(0, this.subPositions.Count - 1);
        }

        /// <summary>
        /// Builds the uid from the tick count followed by one random digit from 0 to 9.
        /// </summary>
        public void SetID()
        {
            this.uid = System.Environment.TickCount.ToString() + string.Empty + (object)UnityEngine.Random.Range(0, 10);
        }

        /// <summary>
        /// Resets the search scratch values: the best length starts at float.MaxValue and the
        /// visited index list starts empty.
        /// </summary>
        public void ClearForSearch()
        {
            this.minPathLength = float.MaxValue;
            this.searchedIndex = new List<int>();
        }

        /// <summary>
        /// The option delegate decides whether the node matches. A match scores its minPathLength
        /// and anything else scores 1e9, so with lower-is-better ordering, matches rank first.
        /// </summary>
        public void CalculateScore(PathSearchOption option, bool isType, int intValue)
        {
            this.score = float.MaxValue;
            bool flag = option(this, isType, intValue);
            if (flag)
                this.score = this.minPathLength;
            else
                this.score = 10.0E+8f;
        }
    }
}

/// <summary>
/// Position, and optionally normal, along a path, stored as per-axis AnimationCurves over a
/// parameter from 0 to 1. indexCurve and percentCurve report which segment is active and how far
/// along it.
/// </summary>
[System.Serializable]
public class PositionCurve
{
    public AnimationCurve xCurve;
    public AnimationCurve yCurve;
    public AnimationCurve zCurve;
    public AnimationCurve indexCurve;
    public AnimationCurve normalXCurve;
    public AnimationCurve normalYCurve;
    public AnimationCurve normalZCurve;
    public AnimationCurve percentCurve;
    public List<Vector3> posKeyFrame;
    public List<Vector3> normalKeyFrame;
    public bool isSmoothStartEnd;
    private List<bool> connectStatus;
    public System.Action<int> SetIndexAction;

    public PositionCurve()
    {
        this.xCurve = new AnimationCurve();
        this.yCurve = new AnimationCurve();
        this.zCurve = new AnimationCurve();
        this.normalXCurve = new AnimationCurve();
        this.normalYCurve = new AnimationCurve();
        this.normalZCurve = new AnimationCurve();
        this.indexCurve = new AnimationCurve();
        this.percentCurve = new AnimationCurve();
        this.posKeyFrame = new List<Vector3>();
        this.normalKeyFrame = new List<Vector3>();
    }

    /// <summary>
    /// Samples position at p. When SetIndexAction is set, it reports the segment index from
    /// indexCurve, rounding up only when the fraction is 0.99 or more, so 2.995 gives 3 and 2.5
    /// gives 2. Without normal keys the normal is straight up.
    /// </summary>
    public void Evaluate(float p, ref Vector3 postion, ref Vector3 normal)
    {
        postion.Set(this.xCurve.Evaluate(p), this.yCurve.Evaluate(p), this.zCurve.Evaluate(p));
        if (this.SetIndexAction != null)
        {
            float curveIndex = this.indexCurve.Evaluate(p);
            int index = 0;
            float floor = Mathf.Floor(curveIndex);
            if ((double)curveIndex - (double)floor < 0.99000000953674316)
                index = (int)floor;
            else
                index = (int)floor + 1;
            this.SetIndexAction(index);
        }
        if (this.normalXCurve.length > 0)
            normal.Set(this.normalXCurve.Evaluate(p), this.normalYCurve.Evaluate(p), this.normalZCurve.Evaluate(p));
        else
            normal.Set(0.0f, 1f, 0.0f);
    }

    /// <summary>
    /// Each loop removes key 0 as many times as the curve had keys, which empties it.
    /// </summary>
    public void Clear()
    {
        this.posKeyFrame.Clear();
        this.normalKeyFrame.Clear();
        int length1 = this.xCurve.length;
        for (int index = 0; index < length1; ++index)
            this.xCurve.RemoveKey(0);
        int length2 = this.yCurve.length;
        for (int index = 0; index < length2; ++index)
            this.yCurve.RemoveKey(0);
        int length3 = this.zCurve.length;
        for (int index = 0; index < length3; ++index)
            this.zCurve.RemoveKey(0);
        int length4 = this.normalXCurve.length;
        for (int index = 0; index < length4; ++index)
            this.normalXCurve.RemoveKey(0);
        int length5 = this.normalYCurve.length;
        for (int index = 0; index < length5; ++index)
            this.normalYCurve.RemoveKey(0);
        int length6 = this.normalZCurve.length;
        for (int index = 0; index < length6; ++index)
            this.normalZCurve.RemoveKey(0);
        int length7 = this.indexCurve.length;
        for (int index = 0; index < length7; ++index)
            this.indexCurve.RemoveKey(0);
        int length8 = this.percentCurve.length;
        for (int index = 0; index < length8; ++index)
            this.percentCurve.RemoveKey(0);
    }

    /// <summary>
    /// Segments without an entry, including every segment when no status list is set, count as
    /// connected.
    /// </summary>
    public bool IsConnect(int index)
    {
        if (this.connectStatus != null && this.connectStatus.Count > index)
            return this.connectStatus[index];
        else
            return true;
    }

    /// <summary>
    /// Rebuilds the curves from pos, skipping segments whose status is false, and returns the total
    /// connected length. Each segment gets a share of 0..1 in proportion to its length, with a
    /// floor of 0.01. For lengths 2 and 6, the shares are 0.25 and 0.75. Fewer than two points
    /// gives empty curves and 0.
    /// </summary>
    public float AddKeyOfConnection(List<Vector3> pos, List<bool> fconnectStatus, bool isflat = false)
    {
        this.Clear();
        if (pos.Count <= 1)
            return 0.0f;
        this.connectStatus = fconnectStatus;
        int count1 = pos.Count;
        List<float> numList = new List<float>();
        List<int> intList = new List<int>();
        float num1 = 0.0f;
        for (int index = 0; index < count1 - 1; ++index)
        {
            if (this.IsConnect(index))
            {
                intList.Add(index);
                float num2 = Vector3.Distance(pos[index], pos[index + 1]);
                if (num2 < 0.01f)
                    num2 = 0.01f;
                numList.Add(num2);
                num1 += num2;
            }
        }
        int count2 = numList.Count;
        Vector3 a = Vector3.zero;
        float num3 = 0.0f;
        for (int index1 = 0; index1 < count2; ++index1)
        {
            int index2 = intList[index1];
            float num2 = numList[index1] / num1;
            Vector3 vector1 = pos[index2];
            Vector3 vector2 = pos[index2 + 1];
            Keyframe keyframe1 = new Keyframe();
            Keyframe keyframe2 = new Keyframe();
            keyframe1.time = num3;
            // indexCurve holds the segment number flat across the segment. The steep tangent of
            // 100 at the edges makes it jump between segments, and the end key sits 0.001 before
            // the next start.
            keyframe1.value = index2;
            keyframe1.inTangent = 100f;
            keyframe1.outTangent = 0.0f;
            keyframe2.time = num3 + num2 - 0.001f;
            keyframe2.value = index2;
            keyframe2.inTangent = 0.0f;
            keyframe2.outTangent = 100f;
            this.indexCurve.AddKey(keyframe1);
            this.indexCurve.AddKey(keyframe2);
            // A segment that is the last one, or that is followed by a gap, gets keys at both ends
            // with a zero out-tangent at its end. The incoming slope is reset so the next run
            // starts fresh. Smooth start/end also zeroes the slopes at those ends.
            if (index1 == count2 - 1 || intList[index1 + 1] != index2 + 1)
            {
                // The slope is in units per unit of the 0..1 parameter: the displacement divided
                // by the segment's share.
                Vector3 vector3 = (vector2 - vector1) / num2;
                Keyframe keyframe3 = new Keyframe();
                Keyframe keyframe4 = new Keyframe();
                Keyframe keyframe5 = new Keyframe();
                keyframe3.time = num3;
                keyframe4.time = num3;
                keyframe5.time = num3;
                keyframe3.value = vector1.x;
                keyframe4.value = vector1.y;
                keyframe5.value = vector1.z;
                keyframe3.inTangent = a.x;
                keyframe4.inTangent = a.y;
                keyframe5.inTangent = a.z;
                if (this.isSmoothStartEnd)
                {
                    keyframe3.outTangent = 0.0f;
                    keyframe4.outTangent = 0.0f;
                    keyframe5.outTangent = 0.0f;
                }
                else
                {
                    keyframe3.outTangent = vector3.x;
                    keyframe4.outTangent = vector3.y;
                    keyframe5.outTangent = vector3.z;
                }
                a = vector3;
                Keyframe keyframe6 = new Keyframe();
                Keyframe keyframe7 = new Keyframe();
                Keyframe keyframe8 = new Keyframe();
                keyframe6.time = num3 + num2 - 0.001f;
                keyframe7.time = num3 + num2 - 0.001f;
                keyframe8.time = num3 + num2 - 0.001f;
                keyframe6.value = vector2.x;
                keyframe7.value = vector2.y;
                keyframe8.value = vector2.z;
                if (this.isSmoothStartEnd)
                {
                    keyframe6.inTangent = 0.0f;
                    keyframe7.inTangent = 0.0f;
                    keyframe8.inTangent = 0.0f;
                }
                else
                {
                    keyframe6.inTangent = a.x;
                    keyframe7.inTangent = a.y;
                    keyframe8.inTangent = a.z;
                }
                keyframe6.outTangent = 0.0f;
                keyframe7.outTangent = 0.0f;
                keyframe8.outTangent = 0.0f;
                this.xCurve.AddKey(keyframe3);
                this.xCurve.AddKey(keyframe6);
                this.yCurve.AddKey(keyframe4);
                this.yCurve.AddKey(keyframe7);
                this.zCurve.AddKey(keyframe5);
                this.zCurve.AddKey(keyframe8);
                a.Set(0.0f, 0.0f, 0.0f);
            }
            else
            {
                Vector3 vector3 = (vector2 - vector1) / num2;
                Keyframe keyframe3 = new Keyframe();
                Keyframe keyframe4 = new Keyframe();
                Keyframe keyframe5 = new Keyframe();
                keyframe3.time = num3;
                keyframe4.time = num3;
                keyframe5.time = num3;
                keyframe3.value = vector1.x;
                keyframe4.value = vector1.y;
                keyframe5.value = vector1.z;
                keyframe3.inTangent = a.x;
                keyframe4.inTangent = a.y;
                keyframe5.inTangent = a.z;
                keyframe3.outTangent = vector3.x;
                keyframe4.outTangent = vector3.y;
                keyframe5.outTangent = vector3.z;
                this.xCurve.AddKey(keyframe3);
                this.yCurve.AddKey(keyframe4);
                this.zCurve.AddKey(keyframe5);
                a = vector3;
            }
            // percentCurve ramps from 0 to 1 within each segment with slope 1/share; a share of
            // 0.25 gives slope 4.
            float num4 = 1f / num2;
            Keyframe keyframe9 = new Keyframe(num3, 0.0f, 0.0f, num4);
            Keyframe keyframe10 = new Keyframe(num3 + num2 - 0.0001f, 1f, num4, 0.0f);
            this.percentCurve.AddKey(keyframe9);
            this.percentCurve.AddKey(keyframe10);
            num3 += num2;
        }
        return num1;
    }

    /// <summary>
    /// Keys the points at even spacing, 1/(count-1); five points fall at 0, 0.25, 0.5, 0.75 and 1.
    /// Each out-tangent is the forward difference to the next point and each in-tangent the
    /// previous out-tangent, and the last point gets slope 0. Normals, when given, are keyed the
    /// same way and need at least as many entries as pos.
    /// </summary>
    public void AddKey(List<Vector3> pos, List<Vector3> normal)
    {
        this.posKeyFrame.AddRange((IEnumerable<Vector3>)pos);
        if (normal != null)
            this.normalKeyFrame.AddRange((IEnumerable<Vector3>)normal);
        int count = pos.Count;
        float num = 1f / (count - 1f);
        Vector3 a = Vector3.zero;
        for (int index = 0; index < count; ++index)
        {
            Vector3 vector3_1 = pos[index];
            Vector3 vector3_2 = index == count - 1 ? vector3_1 : pos[index + 1];
            Keyframe keyframe1 = new Keyframe();
            Keyframe keyframe2 = new Keyframe();
            Keyframe keyframe3 = new Keyframe();
            float num1 = index * num;
            keyframe1.time = num1;
            keyframe2.time = num1;
            keyframe3.time = num1;
            keyframe1.value = vector3_1.x;
            keyframe2.value = vector3_1.y;
            keyframe3.value = vector3_1.z;
            keyframe1.inTangent = a.x;
            keyframe2.inTangent = a.y;
            keyframe3.inTangent = a.z;
            Vector3 vector3_3 = (vector3_2 - vector3_1) / num;
            keyframe1.outTangent = vector3_3.x;
            keyframe2.outTangent = vector3_3.y;
            keyframe3.outTangent = vector3_3.z;
            a = vector3_3;
            this.xCurve.AddKey(keyframe1);
            this.yCurve.AddKey(keyframe2);
            this.zCurve.AddKey(keyframe3);
        }
        if (normal == null)
            return;
        a = Vector3.zero;
        for (int index = 0; index < count; ++index)
        {
            Vector3 vector3_1 = normal[index];
            Vector3 vector3_2 = index == count - 1 ? vector3_1 : normal[index + 1];
            Keyframe keyframe1 = new Keyframe();
            Keyframe keyframe2 = new Keyframe();
            Keyframe keyframe3 = new Keyframe();
            float num1 = index * num;
            keyframe1.time = num1;
            keyframe2.time = num1;
            keyframe3.time = num1;
            keyframe1.value = vector3_1.x;
            keyframe2.value = vector3_1.y;
            keyframe3.value = vector3_1.z;
            keyframe1.inTangent = a.x;
            keyframe2.inTangent = a.y;
            keyframe3.inTangent = a.z;
            Vector3 vector3_3 = (vector3_2 - vector3_1) / num;
            keyframe1.outTangent = vector3_3.x;
            keyframe2.outTangent = vector3_3.y;
            keyframe3.outTangent = vector3_3.z;
            a = vector3_3;
            this.normalXCurve.AddKey(keyframe1);
            this.normalYCurve.AddKey(keyframe2);
            this.normalZCurve.AddKey(keyframe3);
        }
    }
}

/// <summary>
/// Keyed rotations; letter mirrors the key times for searching.
/// </summary>
[System.Serializable]
public class RotationCurve
{
    public List<RotationKey> keyList = new List<RotationKey>();
    public List<float> letter = new List<float>();
    public void AddKey(RotationKey key)
    {
        this.keyList.Add(key);
    }

    /// <summary>
    /// Sorts keys by time and rebuilds letter; Evaluate only searches letter, so this must run
    /// after keys are added.
    /// </summary>
    public void SortKey()
    {
        this.keyList.Sort((System.Comparison<RotationKey>)((k1, k2) =>
        {
            if (k1.time < k2.time)
                return -1;
            if (k1.time == k2.time)
                return 0;
            else
                return 1;
        })
        );
        this.letter.Clear();
        foreach (RotationKey key in this.keyList)
            this.letter.Add(key.time);
    }

    /// <summary>
    /// Finds the segment containing p and slerps its two keys by the local fraction. At or past the
    /// last time, it uses the final segment at fraction 1. It needs at least two keys.
    /// </summary>
    public Quaternion Evaluate(float p)
    {
        float percent = 0.0f;
        int index = RotationCurve.SearchPoint(this.letter, p, 0, this.letter.Count - 1, 30, ref percent);
        if (index == this.letter.Count - 1)
        {
            index = this.letter.Count - 2;
            percent = 1f;
        }
        int num = index + 1;
        return AbsTween.SLerp(this.keyList[index].rotation, this.keyList[num].rotation, percent, false);
    }

    /// <summary>
    /// Runs SearchPoint on a fixed list for 8.8: halving narrows to 8 and 9, and it returns index 7
    /// with a fraction of 0.8.
    /// </summary>
    public static void Debug1()
    {
        List<float> numList = new List<float>();
        numList.Add(1f);
        numList.Add(2f);
        numList.Add(3f);
        numList.Add(3.3f);
        numList.Add(5f);
        numList.Add(6f);
        numList.Add(7f);
        numList.Add(8f);
        numList.Add(9f);
        List<float> list = numList;
        float percent = 0.0f;
        int num = RotationCurve.SearchPoint(list, 8.8f, 0, list.Count - 1, 20, ref percent);
    }

    /// <summary>
    /// Recursive bisection over sorted times. It returns the lower index of the bracketing pair and
    /// writes the fraction within it. A target below the first time gives start with 0, and a
    /// target at or above the last time gives end with 1. An exact midpoint hit gives that index
    /// with 0. Widths under 0.01 are treated as 0.01. It returns -1 when num runs out before the
    /// pair is isolated.
    /// </summary>
    public static int SearchPoint(List<float> list, float target, int start, int end, int num, ref float percent)
    {
        float num1 = list[start];
        float num2 = list[end];
        if (target < num1)
        {
            percent = 0.0f;
            return start;
        }
        else if (target >= num2)
        {
            percent = 1f;
            return end;
        }
        else if (num - 1 >= 0)
        {
            if (end - start <= 1)
            {
                float b = list[end] - list[start];
                float num3 = Mathf.Max(b, 0.01f);
                percent = (target - list[start]) / num3;
                return start;
            }
            else
            {
                int index = (start + end) / 2;
                float num3 = list[index];
                if (num3 > target)
                    return RotationCurve.SearchPoint(list, target, start, index, num - 1, ref percent);
                else if (num3 < target)
                    return RotationCurve.SearchPoint(list, target, index, end, num - 1, ref percent);
                else
                {
                    percent = 0.0f;
                    return index;
                }
            }
        }
        else
            return -1;
    }
}

[System.Serializable]
public class RotationKey
{
    public float time;
    public Quaternion rotation;
}
namespace ZOMBIE_PATH
{
    /// <summary>
    /// Live path link with next/pre pointers that the hero walks through.
    /// </summary>
    public class RunTimePathConnection
    {
        public bool isJump;
        public bool isPathNormalUp;
        public bool haveObstacle;
        public float distance;
        public PathNode from;
        public PathNode to;
        public bool searchIsDisabled;
        public float realDistance;
        public RunTimePathConnection next;
        public RunTimePathConnection pre;
        public bool isStopOnEnd;

        /// <summary>
        /// Copies pconn with its ends swapped. isPathNormalUp, next and pre are not copied and keep
        /// their current values.
        /// </summary>
        public void ReverseClone(RunTimePathConnection pconn)
        {
            this.isJump = pconn.isJump;
            this.distance = pconn.distance;
            this.from = pconn.to;
            this.to = pconn.from;
            this.searchIsDisabled = pconn.searchIsDisabled;
            this.haveObstacle = pconn.haveObstacle;
            this.isStopOnEnd = pconn.isStopOnEnd;
            this.realDistance = pconn.realDistance;
        }
    }
}
