/*
 * Spawns and coordinates a flock of birds that fly around the path registered under "birdpath" and
 * perch on its stay nodes. SetUp, run from Start, looks up the path and finds the three
 * destination nodes. It precomputes the three legs of the loop between them and builds a slot
 * table for each stay node. It then instantiates perched and flying SingleBird objects up to
 * birdNumber and hands them to a mesh baker. Birds share state through this controller: GetPath
 * gives the next leg, GetLandingPoint claims a free perch slot, and NotifyBird, reached through
 * INSTANCE, scares perched neighbours into the air.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdsController : MonoBehaviour 
{
    private const int PointType_NOMARL = 0;
    private const int PointType_DEST1 = 1;
    private const int PointType_DEST2 = 2;
    private const int PointTYPE_DEST3 = 3;
    private const int PointTYPE_STAY = 3;
    public const string typeString = "birdpath";
    /// <summary>
    /// Labels for the path point types, listed in index order.
    /// </summary>
    public static List<string> infoStrings = new List<string>()
    {
        "NOMARL",
        "DEST1",
        "DEST2",
        "DEST3",
        "STAY"
    };
    /// <summary>
    /// Half-width of the random offset box each bird adds to node positions, so birds spread around
    /// the path instead of following one line.
    /// </summary>
    public float pathRadius = 5f;
    /// <summary>
    /// Total number of birds created by SetUp, perched ones included.
    /// </summary>
    public int birdNumber = 20;
    public float minFlapTime = 4f;
    public float maxFlapTime = 10f;
    public float minSoarTime = 4f;
    public float maxSoarTime = 10f;
    public float minTurnK = 0.01f;
    public float maxTurnK = 0.1f;
    /// <summary>
    /// Range for the length in seconds of one pass over curve; each bird picks its own value.
    /// </summary>
    public float minSpeedCycle = 20f;
    public float maxSpeedCycle = 30f;
    /// <summary>
    /// Range from which each bird picks its peak speed; curve scales it between 70% and 100% of
    /// that value.
    /// </summary>
    public float maxSpeedMin = 4f;
    public float maxSpeedMax = 15f;
    /// <summary>
    /// Range in seconds for how long a bird flies before it tries to land.
    /// </summary>
    public float birdMinFlyTime = 15f;
    public float birdMaxFlyTime = 60f;
    public SingleBird birdPrefab;
    public bool createStandBird;
    [HideInInspector]
    public int node1Index;
    [HideInInspector]
    public int node2Index;
    [HideInInspector]
    public int node3Index;
    private List<ZOMBIE_PATH.PathNode> node0List;
    public List<ZOMBIE_PATH.PathNode> nodeStayList;
    /// <summary>
    /// Keyed by stay node runTimeIndex, with one entry per subPosition of that node; an entry is
    /// null when the slot is free and otherwise holds the bird sitting on it or heading to it.
    /// </summary>
    public Dictionary<int, List<SingleBird>> ocupyState;
    private int currentBirdNumber;
    private float createTimeCount;
    private List<int> pathFrom1To2;
    private List<int> pathFrom2To3;
    private List<int> pathFrom3To1;
    [HideInInspector]
    public ZOMBIE_PATH.ZombiePath path;
    [HideInInspector]
    public AnimationCurve curve;
    /// <summary>
    /// Set in Awake; SingleBird.Hit reaches the controller through it, so a later controller's
    /// Awake replaces it.
    /// </summary>
    public static BirdsController INSTANCE;

    private void Awake()
    {
        BirdsController.INSTANCE = this;
        // Speed multiplier over one normalized cycle: flat-tangent keys alternate between 0.7 and
        // 1, giving two surges per cycle. It is built in Awake so it exists before any bird's Fly
        // evaluates it.
        this.curve = new AnimationCurve();
        this.curve.AddKey(new Keyframe(0.0f, 0.7f, 0.0f, 0.0f));
        this.curve.AddKey(new Keyframe(0.25f, 1f, 0.0f, 0.0f));
        this.curve.AddKey(new Keyframe(0.5f, 0.7f, 0.0f, 0.0f));
        this.curve.AddKey(new Keyframe(0.75f, 1f, 0.0f, 0.0f));
        this.curve.AddKey(new Keyframe(1f, 0.7f, 0.0f, 0.0f));
    }

    private void Start()
    {
        this.SetUp();
    }

    /// <summary>
    /// Scans stay nodes from last to first and each node's slots from first to last. It claims the
    /// first null slot by storing bird in it at once, so no other bird can take that slot. When
    /// every slot is taken it returns false and leaves the refs untouched.
    /// </summary>
    public bool GetLandingPoint(ref int landingPoint, ref int landingSubPoint, SingleBird bird)
    {
        int count = this.nodeStayList.Count;
        bool flag = false;
        for (int index = count - 1; index >= 0; --index)
        {
            ZOMBIE_PATH.PathNode local = this.nodeStayList[index];
            List<SingleBird> singleBirdList = this.ocupyState[local.runTimeIndex];
            int count2 = singleBirdList.Count;
            for (int index2 = 0; index2 < count2; ++index2)
            {
                if (singleBirdList[index2] == null)
                {
                    singleBirdList[index2] = bird;
                    landingPoint = local.runTimeIndex;
                    landingSubPoint = index2;
                    flag = true;
                    break;
                }
            }
            if (flag)
                break;
        }
        return flag;
    }

    /// <summary>
    /// Maps a leg number to a precomputed route: 0 is node1 to node2, 1 is node2 to node3, and any
    /// other value is node3 back to node1. SingleBird advances the number modulo 3 to loop.
    /// </summary>
    public List<int> GetPath(int index)
    {
        if (index == 0)
            return this.pathFrom1To2;
        if (index == 1)
            return this.pathFrom2To3;
        return this.pathFrom3To1;
    }

    private void SetUp()
    {
        // The dictionary indexer throws if no path was registered under typeString, so the path
        // must be loaded before this Start runs.
        this.path = ZOMBIE_PATH.ZombiePath.allDict[BirdsController.typeString];
        this.ocupyState = new Dictionary<int, List<SingleBird>>();
        this.nodeStayList = new List<ZOMBIE_PATH.PathNode>();
        this.node0List = new List<ZOMBIE_PATH.PathNode>();
        this.path.GetNodeByType(BirdsController.PointType_NOMARL, ref this.node0List);
        List<ZOMBIE_PATH.PathNode> outList = new List<ZOMBIE_PATH.PathNode>();
        // Only the first node returned for each destination type is used.
        if (this.path.GetNodeByType(1, ref outList))
        {
            this.node1Index = outList[0].runTimeIndex;
        }
        else
        {
            Debug.LogError("failed");
        }
        if (this.path.GetNodeByType(2, ref outList))
        {
            this.node2Index = outList[0].runTimeIndex;
        }
        else
        {
            Debug.LogError("failed");
        }
        if (this.path.GetNodeByType(3, ref outList))
        {
            this.node3Index = outList[0].runTimeIndex;
        }
        else
        {
            Debug.LogError("failed");
        }
        // Every slot starts null, meaning free. The list length equals the node's subPositions
        // count, so a slot index doubles as a subPosition index.
        if (this.path.GetNodeByType(3, ref this.nodeStayList))
        {
            foreach (ZOMBIE_PATH.PathNode pathNode in this.nodeStayList)
            {
                int count = pathNode.subPositions.Count;
                List<SingleBird> singleBirdList = new List<SingleBird>();
                for (int index = 0; index < count; ++index)
                    singleBirdList.Add(null);
                this.ocupyState.Add(pathNode.runTimeIndex, singleBirdList);
            }
        }
        else
        {
            Debug.LogError("failed");
        }
        // The three legs form a closed loop, node1 to node2 to node3 and back to node1, which
        // flying birds repeat.
        this.path.SearchPath(this.node1Index, this.node2Index, out this.pathFrom1To2, false, true);
        this.path.SearchPath(this.node2Index, this.node3Index, out this.pathFrom2To3, false, true);
        this.path.SearchPath(this.node3Index, this.node1Index, out this.pathFrom3To1, false, true);
        List<GameObject> gameObjectList = new List<GameObject>();
        this.currentBirdNumber = 0;
        // Perched birds fill stay slots in node order until birdNumber is reached. Each is written
        // into its slot so GetLandingPoint sees the slot as taken.
        if (this.createStandBird)
        {
            foreach (ZOMBIE_PATH.PathNode pathNode in this.nodeStayList)
            {
                int count = pathNode.subPositions.Count;
                List<SingleBird> singleBirdList = this.ocupyState[pathNode.runTimeIndex];
                for (int i = 0; i < count; ++i)
                {
                    SingleBird singleBird = UnityEngine.Object.Instantiate(this.birdPrefab) as SingleBird;
                    singleBird.transform.position = pathNode.subPositions[i];
                    singleBird.transform.parent = this.transform;
                    singleBird.InitForStay(this, pathNode.runTimeIndex);
                    singleBirdList[i] = singleBird;
                    ++this.currentBirdNumber;
                    if (this.currentBirdNumber >= this.birdNumber)
                        break;
                    gameObjectList.Add(singleBird.gameObject);
                }
                this.ocupyState[pathNode.runTimeIndex] = singleBirdList;
                if (this.currentBirdNumber >= this.birdNumber)
                    break;
            }
        }
        // The remaining birds start in flight at a random normal node; for example, birdNumber 20
        // with 12 perched gives 8 fliers. Init runs before the position is set, but
        // SingleBird.Start copies the transform on its first frame, so it picks up the jittered
        // spawn point.
        for (; this.currentBirdNumber < this.birdNumber; ++this.currentBirdNumber)
        {
            ZOMBIE_PATH.PathNode pathNode = this.node0List[UnityEngine.Random.Range(0, this.node0List.Count)];
            SingleBird singleBird = UnityEngine.Object.Instantiate(this.birdPrefab) as SingleBird;
            singleBird.InitForFly(this, pathNode.runTimeIndex);
            // Integer Random.Range excludes the max, so each axis offset is a whole number from -4
            // to 3.
            singleBird.transform.position = pathNode.position + new Vector3((float)UnityEngine.Random.Range(-4, 4), (float)UnityEngine.Random.Range(-4, 4), (float)UnityEngine.Random.Range(-4, 4));
            singleBird.transform.parent = this.transform;
            gameObjectList.Add(singleBird.gameObject);
        }
        // Birds are combined into one renderer whose material comes from the first collected bird,
        // so the list must hold at least one object.
        LanrinixMeshBaker crkMeshBaker = this.gameObject.AddComponent<LanrinixMeshBaker>();
        crkMeshBaker.Init();
        Material material = MeshBakerUtil.GetComponent<SkinnedMeshRenderer>(gameObjectList[0]).material;
        crkMeshBaker.combinedRender.material = material;
        crkMeshBaker.AddDeleteObjectIncludeChildren(gameObjectList.ToArray(), null);
     }

     /// <summary>
     /// Scares each stay node within 10 units of position whose first slot is occupied. Every
     /// seated bird there is freed from its slot, and its takeoff coroutine runs on this
     /// controller.
     /// </summary>
     public void NotifyBird(Vector3 position)
     {
        List<SingleBird> singleBirdList;
        for (int index1 = this.nodeStayList.Count, index2 = 0; index2 < index1; ++index2)
        {
           ZOMBIE_PATH.PathNode pathNode = this.nodeStayList[index2];
           if (this.ocupyState[pathNode.runTimeIndex][0] != null && Vector3.Distance(pathNode.position, position) < 10f)
           {
              singleBirdList = this.ocupyState[pathNode.runTimeIndex];
              int count = singleBirdList.Count;
              for (int index3 = 0; index3 < count; ++index3)
              {
                 if (singleBirdList[index3] != null)
                 {
                    this.StartCoroutine(singleBirdList[index3].StartFromStayPoint());
                    singleBirdList[index3] = null;
                 }
              }
           }
        }
     }

     /// <summary>
     /// Logs path indices separated by commas; for example, [4, 7, 9] logs "4,7,9,".
     /// </summary>
     public static void DoDebug(List<int> path)
     {
        string str = string.Empty;
        foreach (int num in path)
           str = str + num + ",";
        Debug.Log(str);
     }

     private void Update()
     {
     }
}
