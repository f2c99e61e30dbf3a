/*
 * Keeps a waypoint graph of PathNode entries and PathConnection links, turns it into a
 * node-by-node matrix of RunTimePathConnection costs, and searches it for a route from a node to a
 * node of a given type or index. Awake must run CheckInit before RebuildMap, because the matrix is
 * addressed by each node's runTimeIndex. RePath searches from currentPathNode and chains the
 * matrix entries it finds through pre and next. CalculateNormalAndPosition then samples
 * currentConnection into the shared curve, snapping each sample to "Scene" layer colliders with
 * raycasts. Editor helpers add and remove nodes and links, and a static registry maps non-blank
 * tags to live instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZOMBIE_PATH
{
	public class ZombiePath : MonoBehaviour
	{
		//大小
		public float HORIZON_SIZE = 3;
		/// <summary>
		/// Height above and below a sample point from which CheckCollision starts its vertical
		/// raycasts.
		/// </summary>
		public float VERTICLE_SIZE = 5;

		//节点,路径。
		public List<PathNode> nodeList = new List<PathNode>();
		/// <summary>
		/// Links are stored by node uid; RebuildMap resolves them through nodeDict, so every uid
		/// here must exist in nodeList.
		/// </summary>
		public List<PathConnection> pathConnectionList = new List<PathConnection>();

		/// <summary>
		/// The tag.
		/// </summary>
		public string tag;
		//开始节点
		public string startPoints;

		/// <summary>
		/// Gets the pre set start position.
		/// </summary>
		/// <returns>The pre set start position.</returns>
		public PathNode GetPreSetStartPosition()
		{
			// startPoints is a comma-separated list of node indices. Out-of-range and repeated
			// entries are dropped, so each distinct valid index is equally likely. A token that
			// fails to parse leaves result at 0, because TryParse writes 0 on failure. Example
			// with four nodes and "2,5,2,x": 2 is kept, 5 is out of range, the second 2 is a
			// duplicate, and "x" becomes 0, giving {2, 0}.
			string[] arr = startPoints.Split(',');
			
			List<int> list = new List<int>();
			
			foreach (string s in arr) {
				int result = -1;
				
				int.TryParse(s, out result);
				
				if (result >= 0 && result < nodeList.Count && !list.Contains(result))
				{
					list.Add(result);
				}
			}
			
			// Random.Range with int arguments excludes the upper bound, so any entry of list can
			// be picked.
			int intvalue = list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : -1;
			
			if (intvalue >= 0 && intvalue < nodeList.Count) 
			{
				return nodeList[intvalue];
			}
			else if (nodeList.Count > 0)
			{
				// With no usable index, falls back to the first node, and returns null only when
				// the graph is empty.
				return nodeList[0];
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Rebuilt by each CalculateNormalAndPosition call from the sampled positions and normals
		/// of the current connection.
		/// </summary>
		public PositionCurve curve = new PositionCurve();
		
		//是否双向
		public bool isDoubleDirection;
		//是否带normal
		public bool pointHaveNormal;
		//得到0点nodeUid
		public PathNode GetStartPosition(int type)
		{
			// Picks uniformly among the nodes of the requested type, and falls back to the preset
			// start list when no node has that type.
			List<PathNode> retArr = nodeList.FindAll(delegate(PathNode node){
				if (node.type == type)
				{
					return true;
				}
				return false;
			});
			
			int count = retArr.Count;
			if (count <= 0)
			{
				PathNode retNode = GetPreSetStartPosition();
				return retNode;
			}
			return retArr[UnityEngine.Random.Range(0, count)];
		}
		
		//寻路当前节点
		public PathNode currentPathNode;
		//寻路当前路径
		public RunTimePathConnection currentConnection;
		
		//一条确定的路
		public List<RunTimePathConnection> pathConnection;
		
		/// <summary>
		/// Scratch buffers reused by CalculateNormalAndPosition so each resample does not allocate
		/// new lists.
		/// </summary>
		private List<Vector3> needPathPosition = new List<Vector3>();
		private List<Vector3> needPathNormal = new List<Vector3>();
		
		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <returns>位置.</returns>
		/// <param name="index">Index.</param>
		public PathNode GetPosition(int index)
		{
			// Returns null instead of throwing when the index is outside nodeList.
			if (index >= 0 && index < positionCount)
			{
				return nodeList[index];
			}
			return null;
		}
		
		/// <summary>
		/// 重构地图。
		/// </summary>
		public RunTimePathConnection[,] connectionMap;
		
		/// <summary>
		/// Gets the position count.
		/// </summary>
		/// <value>The position count.</value>
		public int positionCount
		{
			get
			{
				return nodeList.Count;
			}
		}
		
		/// <summary>
		/// Chance from 0 to 1 that RePath marks a middle connection to stop at its end.
		/// </summary>
		public float stopPercent;
		
		/// <summary>
		/// Cost that AddPathDistance adds to each connection of a route it is given.
		/// </summary>
		public float distanceAddAmount;
		
		/// <summary>
		/// Relative spread applied to each connection's search cost in RebuildMap; 0.2 lets a
		/// 10-unit link cost anywhere from 8 to 12.
		/// </summary>
		public float distanceRandomize;

		/// <summary>
		/// Segment length per curve sample; CalculateNormalAndPosition divides realDistance by it
		/// to get the sample count.
		/// </summary>
		public float detectLength = 8f;

		/// <summary>
		/// Static registry shared by all instances, created on first access by the properties
		/// below.
		/// </summary>
		private static List<ZombiePath> _allList;
		private static Dictionary<string, ZombiePath> _allDict;

		public static List<ZombiePath> allList
		{
			get
			{
				if (_allList == null)
				{
					_allList = new List<ZombiePath>();
				}
				return _allList;
			}
		}

		public static Dictionary<string, ZombiePath> allDict
		{
			get
			{
				if (_allDict == null)
				{
					_allDict = new Dictionary<string, ZombiePath>();
				}
				return _allDict;
			}
		}

		/// <summary>
		/// Only instances with a non-blank tag are registered. A later instance with the same tag
		/// replaces the earlier one in allDict, but both stay in allList.
		/// </summary>
		void Awake()
		{
			if (tag != null && !tag.Trim().Equals(string.Empty))
			{
				allList.Add(this);
				allDict[tag] = this;
			}
			// Clearing the cache makes nodeDict rebuild from the serialized nodeList before the
			// matrix is built.
			_nodeDict = null;
			CheckInit();
			RebuildMap();
		}

		void OnDestroy()
		{
			allList.Remove(this);
			allDict.Remove(tag);
		}

		/// <summary>
		/// Needs connectionMap from RebuildMap. A blocked connection is cleared when the position,
		/// compared on the XZ plane, lies inside the circle whose diameter is the connection; the
		/// reverse entry is cleared too.
		/// </summary>
		public void RemoveObstacle(Vector3 position)
		{
			int count = nodeList.Count;
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < count; j++)
				{
					var connection = connectionMap[i, j];
					if (connection == null) continue;
					
					if (connection.haveObstacle)
					{
						var p1 = connection.from.position;
						var p2 = connection.to.position;
						
						// Heights are flattened so only horizontal distance counts. Example: from
						// (0,0,0) to (10,0,0) gives centre (5,0,0) and radius 5, so (5,3,2)
						// flattens to (5,0,2), lies 2 away, and clears the obstacle.
						p1.y = 0;
						p2.y = 0;

						position.y = 0;

						var midP = (p1 + p2)/2;
						var distance = Vector3.Distance(p1, p2)/2;
						if (Vector3.Distance(midP, position) < distance)
						{
							connection.haveObstacle = false;
							
							var conn = connectionMap[j, i];
							if (conn != null)
							{
								conn.haveObstacle = false;
							}
						}
					}
				}
			}
		}
		
		//map
		public Dictionary<string, PathNode> _nodeDict;
		
		/// <summary>
		/// Rebuilt only when the cache is missing or its size differs from nodeList, so a change
		/// that keeps the count the same is not picked up. A repeated uid makes Add throw.
		/// </summary>
		public Dictionary<string, PathNode> nodeDict
		{
			get
			{
				bool isUpdate = false;
				if (_nodeDict == null)
				{
					isUpdate = true;
				}
				else if (_nodeDict.Count != nodeList.Count)
				{
					isUpdate = true;
				}
				if (isUpdate)
				{
					_nodeDict = new Dictionary<string, PathNode>();
					foreach (var node in nodeList)
					{
						_nodeDict.Add(node.uid, node);
					}
				}
				return _nodeDict;
			}
		}
		//检查初始化
		public void CheckInit()
		{
			// Reading nodeDict here only forces the lookup to be built before indices are
			// assigned.
			if (nodeDict == null)
			{}
			
			// runTimeIndex is the row and column of the node in connectionMap, so it must match
			// the current list order.
			int count = nodeList.Count;
			for (int i = 0; i < count; i++)
			{
				PathNode node = nodeList[i];
				node.runTimeIndex = i;
			}
		}
		
		//重建地图，地图结构吧。
		public void RebuildMap()
		{
			// Replaces the whole matrix. This resets obstacle flags, added distance and the random
			// cost spread to fresh values from pathConnectionList.
			var counts = nodeList.Count;
			connectionMap = new RunTimePathConnection[counts, counts];
			
			foreach (var con in pathConnectionList)
			{
				// The dictionary indexer throws KeyNotFoundException if a link names a uid that is
				// not in nodeList.
				var fromNode = nodeDict[con.fromNodeId];
				var toNode = nodeDict[con.toNodeId];
				
				var fromIndex = fromNode.runTimeIndex;
				var toIndex = toNode.runTimeIndex;
				
				// realDistance keeps the true length for curve sampling. distance is the search
				// cost, scaled by a factor drawn once per link in [1 - distanceRandomize, 1 +
				// distanceRandomize]; both directions of a two-way link share that factor.
				var distance = Vector3.Distance(fromNode.position, toNode.position);
				var readDistance = distance;
				distance = (1 + UnityEngine.Random.Range(-distanceRandomize, distanceRandomize)) * distance;
				
				if (isDoubleDirection)
				{
					var r1 = new RunTimePathConnection();
					
					r1.from = fromNode;
					r1.to = toNode;
					r1.distance = distance;
					r1.realDistance = readDistance;
					
					r1.isJump = con.isJump;
					r1.isPathNormalUp = con.isPathNormalUp;
					r1.haveObstacle = con.haveObstacle;
					
					
					// A later link for the same pair of nodes overwrites this entry.
					connectionMap[fromIndex, toIndex] = r1;
					
					var r2 = new RunTimePathConnection();
					r2.from = toNode;
					r2.to = fromNode;
					
					r2.isJump = con.isJump;
					r2.realDistance = readDistance;
					r2.distance = distance;
					r2.isPathNormalUp = con.isPathNormalUp;
					r2.haveObstacle = con.haveObstacle;
					
					connectionMap[toIndex, fromIndex] = r2;
				}
				else
				{
					var r1 = new RunTimePathConnection();
					
					r1.from = fromNode;
					r1.to = toNode;
					r1.isJump = con.isJump;
					r1.realDistance = readDistance;
					r1.distance = distance;
					r1.isPathNormalUp = con.isPathNormalUp;
					r1.haveObstacle = con.haveObstacle;
					
					connectionMap[fromIndex, toIndex] = r1;
				}
			}
		}
		
		/// <summary>
		/// Rebuilds indices and the matrix before searching, so the logged node indices reflect the
		/// current editor data.
		/// </summary>
		public void TestSearch(int fromIndex, int toTypeOrType, bool isType, bool isIgnoreSelf = true)
		{
			//检查初始化
			CheckInit();
			//重构地图
			RebuildMap();
			
			List<int> pathInfo = new List<int>();
			if (SearchPath(fromIndex, toTypeOrType, out pathInfo,  isType, true))
			{
				foreach (int i in pathInfo)
				{
					Debug.Log(i);
				}
			}
		}
		
		//重寻路
		public bool RePath(int typeOrIndex, bool isType, Action repathStartAction, Action finishPathAction)
		{
			//找到路径，索引。
			List<int> pathInfo;
			// Requires currentPathNode to be set. The search returns node indices starting with
			// the start node, so N nodes give N-1 connections.
			if (SearchPath(currentPathNode.runTimeIndex, typeOrIndex, out pathInfo, isType,false))
			{
				//生成连接路。
				pathConnection = new List<RunTimePathConnection>();
				int count = pathInfo.Count;
				
				// pathList is reset to the nodes of this route, start node first.
				pathList.Clear();
				
				pathList.Add(nodeList[pathInfo[0]]);
				
				for (int i = 0; i < count - 1; i++)
				{
					int fromIndex = pathInfo[i];
					int toIndex = pathInfo[i + 1];
					
					pathList.Add(nodeList[toIndex]);
					
					// These are the shared matrix objects, so pre, next and isStopOnEnd written
					// below persist on them until the next RePath overwrites them.
					var connection = connectionMap[fromIndex, toIndex];
					if (connection != null)
					{
						pathConnection.Add(connection);
					}
					else
					{
						Debug.LogError("Failed");
					}
				}
				
				if (pathConnection.Count > 0)
				{
					pathConnection[0].pre = null;
				}
				
				// The last connection always stops. A middle one stops when the jump flag changes
				// at its end, and otherwise stops with probability stopPercent.
				for (int i = 0; i < count - 1; i++)
				{
					RunTimePathConnection connection = pathConnection[i];
					
					if (i < count - 2)//不是最后一个
					{
						RunTimePathConnection nextConnection = pathConnection[i + 1];
						if (connection.isJump != nextConnection.isJump)
						{
							connection.isStopOnEnd = true;
						}
						else
						{
							connection.isStopOnEnd = UnityEngine.Random.Range(0f, 1f) < stopPercent;
						}
						connection.next = nextConnection;
						nextConnection.pre = connection;
					}
					else
					{
						connection.next = null;
						connection.isStopOnEnd = true;
					}
				}

				// rightPath is false only when the route has no connections and nothing is in
				// motion; in that case finishPathAction runs instead of repathStartAction.
				bool rightPath = true;

				if (pathConnection.Count > 0)
				{
					if (currentConnection != null)
					{
						var newConnection = pathConnection[0];
						// If the new route starts along the link already being followed, the new
						// entry replaces it. If it starts from the same node toward another node,
						// tmpConnection is filled by ReverseClone from the current link and leads
						// into the new route. When the from nodes differ, currentConnection is
						// left unchanged.
						if (newConnection.from.runTimeIndex == currentConnection.from.runTimeIndex)
						{
							if (newConnection.to.runTimeIndex == currentConnection.to.runTimeIndex)
							{
								currentConnection = newConnection;
							}
							else
							{
								tmpConnection.ReverseClone(currentConnection);
								currentConnection = tmpConnection;
								currentConnection.next = newConnection;
							}
						}
					}
					else
					{
						currentConnection = pathConnection[0];
					}
				}
				else if (currentConnection != null)
				{
					//单个点了。
					tmpConnection.ReverseClone(currentConnection);
					// The target is the start node itself, so the mover only gets tmpConnection,
					// filled by ReverseClone from its current link, with no successor.
					currentConnection = tmpConnection;
					currentConnection.next = null;
				}
				else
				{
					rightPath = false;
				}

				if (rightPath)
				{
					if (repathStartAction != null)
					{
						repathStartAction();
					}
				}
				else 
				{
					if (finishPathAction != null)
					{
						finishPathAction();
					}
				}

				// Returns true whenever the search succeeded, even if finishPathAction ran.
				return true;
			}
			else
			{
				Debug.LogError("Failed Go To type " + " from " + currentPathNode.runTimeIndex + " toType " + typeOrIndex);
				return false;
			}
		}
		/// <summary>
		/// 找寻路，路由的出发点，目的地。
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="fromIndex">From index.</param>
		/// <param name="toTypeOrType">To type or type.</param>
		/// <param name="pathInfo">Path info.</param>
		/// <param name="isType">If set to <c>true</c> is type.</param>
		/// <param name="isIgnoreSelf">If set to <c>true</c> is ignore self.</param>
		public bool SearchPath(int fromIndex, int toTypeOrType, out List<int> pathInfo, bool isType, bool isIgnoreSelf = true)
		{
			// Each search first resets every node's search state and re-enables every matrix
			// entry, so searches do not leak state into one another.
			List<PathNode> searchingList = new List<PathNode>();
			List<PathNode> searchedList = new List<PathNode>();
			
			foreach (var node in nodeList)
			{
				node.ClearForSearch();
			}
			
			int count = nodeList.Count;
			
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < count; j++)
				{
					var connection = connectionMap[i, j];
					if (connection != null)
					{
						connection.searchIsDisabled = false;
					}
				}
			}
			
			searchingList.Clear();
			searchingList.Add(nodeList[fromIndex]);
			
			searchedList.Clear();
			
			// The start node begins with a path of just itself and a cost of 0.
			nodeList[fromIndex].searchedIndex.Add(fromIndex);
			nodeList[fromIndex].minPathLength = 0;
			
			pathInfo = null;

			// When isType is true, the target is any node whose type equals the value; otherwise
			// it is the node with that runTimeIndex.
			var pathOption = new PathSearchOption(delegate(PathNode pNode, bool fisType, int intValue) {
				if (fisType)
				{
					if (pNode.type == intValue)
					{
						return true;
					}
				}
				else
				{
					if (pNode.runTimeIndex == intValue)
					{
						return true;
					}
				}
				return false;
			});
			
			PathNode found = Search(ref searchingList, ref searchedList, nodeList, ref connectionMap, count, pathOption, isType, toTypeOrType);
			
			if (found != null)
			{
				// pathInfo is the found node's own searchedIndex list, not a copy.
				pathInfo = found.searchedIndex;
				return true;
			}
			return false;
		}
		
		//find new path;
		public void AddPathDistance(List<RunTimePathConnection> path)
		{
			// Makes a route just used more costly for later searches. Example: cost 10 with
			// distanceAddAmount 3 reaches 16 after two calls. The added cost stays until
			// RebuildMap.
			int count = path.Count;
			for (int i = 0; i < count; i++)
			{
				int fromIndex = path[i].from.runTimeIndex;
				int toIndex = path[i].to.runTimeIndex;
				// In two-way mode both directions are raised so a reversed route is penalised too.
				if (isDoubleDirection)
				{
					var running1 = connectionMap[fromIndex, toIndex];
					if (running1 != null)
					{
						running1.distance += distanceAddAmount;
					}
					var running2 = connectionMap[toIndex, fromIndex];
					if (running2 != null)
					{
						running2.distance += distanceAddAmount;
					}
				}
				else
				{
					var running = connectionMap[fromIndex, toIndex];
					if (running != null)
					{
						running.distance += distanceAddAmount;
					}
				}
			}
		}

		/// <summary>
		/// Expands nodes from the front of searchingList and updates a neighbour when reaching it
		/// through the current node costs less. The neighbour's path becomes the current node's
		/// path plus its own index.
		/// </summary>
		public PathNode Search(
			ref List<PathNode> searchingList, 
			ref List<PathNode> searchedList,
			List<PathNode> allList,
			ref RunTimePathConnection[,] connections, 
			int nodeCount,

			//test act
			PathSearchOption act,
			//test option param
			bool isType,
			int intValue
			)
		{
			if (searchingList.Count <= 0)
			{
				return null;
			}

			// Caps the loop at node count + 2 passes. With 4 nodes testTime starts at 5 and the
			// loop runs for 5, 4, 3, 2, 1 and 0.
			int testTime = allList.Count + 1;


			while (searchingList.Count > 0 && testTime >= 0)
			{
				testTime--;

				PathNode node = searchingList[0];
				searchingList.RemoveAt(0);
		
				searchedList.Add(node);
				
				int nodeIndex = node.runTimeIndex;
			
				for (int i = 0; i < nodeCount; i++)
				{
					RunTimePathConnection connection = connections[nodeIndex, i];
					if (connection != null && !connection.searchIsDisabled && !connection.haveObstacle)
					{
						//给其写下距离。
						if (node.minPathLength + connection.distance < connection.to.minPathLength)
						{
							// The cost and path are updated even for a node already seen, but only
							// a node reached for the first time is queued below.
							connection.to.minPathLength = node.minPathLength + connection.distance;
							
							connection.to.searchedIndex.Clear();
							
							
							connection.to.searchedIndex.AddRange(node.searchedIndex);
							connection.to.searchedIndex.Add(connection.to.runTimeIndex);
							
							
							// A newly reached node that matches the target goes straight to
							// searchedList and is not expanded further. Any other new node is
							// queued.
							if (!searchedList.Contains(connection.to) && !searchingList.Contains(connection.to))
							{
								//act test action for this action
								if (!act(connection.to, isType, intValue))
								{
									searchingList.Add(connection.to);
								}
								else
								{
									searchedList.Add(connection.to);
								}
								
								// Once a link has first reached a node, that link and its reverse
								// are skipped for the rest of this search.
								connection.searchIsDisabled = true;
								
								RunTimePathConnection reverseConnection = connections[i, nodeIndex];
								if (reverseConnection != null)
								{
									reverseConnection.searchIsDisabled = true;
								}
							}
						}
					}
				}
			}

			//计算最短。
			
			//计算评分。
			foreach (var node in searchedList)
			{
				// Every node that was expanded or matched gets a score. The list is then sorted
				// ascending, and the lowest score is returned only if that node satisfies the
				// target test.
				node.CalculateScore(act, isType, intValue);
			}
			
			//分数最低的
			searchedList.Sort(delegate(PathNode node0, PathNode node1) {
				// List.Sort is not stable, so nodes with equal scores may end up in any order.
				if (node0.score < node1.score)
				{
					return -1;
				}
				else if (node0.score > node1.score)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			});

			if (searchedList.Count > 0)
			{
				if (act(searchedList[0], isType, intValue))
				{
					
					return searchedList[0];
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// Nodes of the route built by the last RePath, in travel order.
		/// </summary>
		public List<PathNode> pathList = new List<PathNode>();
		
		//edit
		public RunTimePathConnection tmpConnection = new RunTimePathConnection();
		
		/// <summary>
		/// Fills the static info table from the infoStrings lists of two other classes, keyed by
		/// fixed names.
		/// </summary>
		private static void AddInfo()
		{
			_infoDic.Add("birdpath", BirdsController.infoStrings);
			_infoDic.Add("customHeroMove", CustomHeroMove.infoStrings);
		}
		
		public static Dictionary<string, List<string>> _infoDic;
		public static List<string> _infoTypes;
		/// <summary>
		/// On first access builds the table and records its keys in infoTypes, in dictionary
		/// enumeration order.
		/// </summary>
		public static Dictionary<string, List<string>> infoDic
		{
			get {
				if (_infoDic == null)
				{
					_infoDic = new Dictionary<string, List<string>>();
					_infoTypes = new List<string>();
					AddInfo();
					
					foreach (var key in _infoDic.Keys)
					{
						_infoTypes.Add(key);
					}
				}
				return ZombiePath._infoDic;
			}
		}
		public static List<string> infoTypes
		{
			get {
				if (_infoTypes == null)
				{
					// Called only to trigger the lazy build in infoDic; the ContainsKey result is
					// ignored.
					infoDic.ContainsKey(string.Empty);
					return _infoTypes;
				}
				return ZombiePath._infoTypes;
			}
		}
		
		/// <summary>
		/// Jump flag that Connect writes onto links it creates or updates.
		/// </summary>
		public bool isMarkJumpLine;
		
		public PathNode AddNode(Vector3 position)
		{
			PathNode pathNode = new PathNode();
			pathNode.SetID();
			
			// Each new node starts with two sub-positions, the given point and a point 5 units
			// along +x, both with upward normals.
			pathNode.subPositions.Add(position);
			pathNode.subPositions.Add(position + new Vector3(5f, 0, 0));

			pathNode.subNormals.Add(Vector3.up);
			pathNode.subNormals.Add(Vector3.up);
			
			pathNode.currentPositionIndex = 0;
			
			nodeList.Add(pathNode);
			// The node is registered at once, so nodeDict's count check still matches.
			// runTimeIndex is not set here, so CheckInit is needed before RebuildMap.
			if (_nodeDict == null)
			{
				_nodeDict = new Dictionary<string, PathNode>();
			}
			_nodeDict.Add(pathNode.uid, pathNode);
			return pathNode;
		}
		
		public void RemoveNode(string node)
		{
			// An unknown uid is ignored.
			if (nodeDict.ContainsKey(node))
			{
				RemoveNode(nodeDict[node]);
			}
		}
		
		public void RemoveNode(PathNode node)
		{
			// Removes every link that touches the node. The loop runs backwards so that removals
			// do not shift entries that are still unvisited. Indices stay stale until CheckInit
			// runs.
			nodeList.Remove(node);
			_nodeDict.Remove(node.uid);
			
			var count = pathConnectionList.Count;
			
			for (int i = count - 1; i >= 0; i--)
			{
				PathConnection link = pathConnectionList[i];
				if (link.fromNodeId.Equals(node.uid) || link.toNodeId.Equals(node.uid))
				{
					pathConnectionList.Remove(link);
				}
			}
		}
		
		public void Connect(string nodeFrom, string nodeTo)
		{
			PathNode from = nodeDict[nodeFrom];
			PathNode to = nodeDict[nodeTo];
			
			Connect(from, to);
		}
		
		public void Connect(PathNode nodeFrom, PathNode nodeTo)
		{
			var beforeAdd = false;
			
			List<PathConnection> beforeList = new List<PathConnection>();
			
			// In two-way mode a link in either direction counts as existing; in one-way mode only
			// the exact direction counts.
			if (isDoubleDirection)
			{
				foreach (var conn in pathConnectionList)
				{
					if (conn.fromNodeId.Equals(nodeFrom.uid) && conn.toNodeId.Equals(nodeTo.uid)
						|| conn.fromNodeId.Equals(nodeTo.uid) && conn.toNodeId.Equals(nodeFrom.uid)
					   )
					{
						beforeAdd = true;
						beforeList.Add(conn);
					}
				}
			}
			else
			{
				foreach (var conn in pathConnectionList)
				{
					if (conn.fromNodeId.Equals(nodeFrom.uid) && conn.toNodeId.Equals(nodeTo.uid))
					{
						beforeAdd = true;
						beforeList.Add(conn);
						break;
					}
				}
			}
			
			// Never creates a duplicate link. Connecting an existing pair only rewrites its jump
			// flag to isMarkJumpLine.
			if (!beforeAdd)
			{
				var link = new PathConnection(nodeFrom, nodeTo);
				link.isJump = this.isMarkJumpLine;
				pathConnectionList.Add(link);
			}
			else
			{
				foreach (var pathLink in beforeList)
				{
					pathLink.isJump = this.isMarkJumpLine;
				}
			}
		}
		public void Disconnect(string nodeFrom, string nodeTo)
		{
			PathNode from = nodeDict[nodeFrom];
			PathNode to = nodeDict[nodeTo];
			
			Disconnect(from, to);
		}
		
		public void Disconnect(PathNode nodeFrom, PathNode nodeTo)
		{
			int disconnectCount = 0;
			
			// In two-way mode up to two links, one per direction, are removed, iterating backwards
			// so removal is safe while indexing.
			if (isDoubleDirection)
			{
				int count = pathConnectionList.Count;
				
				for (int i = count - 1; i >= 0; i--)
				{
					var link = pathConnectionList[i];
					
					if (link.fromNodeId.Equals(nodeFrom.uid) && link.toNodeId.Equals(nodeTo.uid)
					    || link.fromNodeId.Equals(nodeTo.uid) && link.toNodeId.Equals(nodeFrom.uid)
					   )
					{
						disconnectCount++;
						pathConnectionList.Remove(link);
						
						if (disconnectCount >= 2)
						{
							break;
						}
					}
				}
			}
			else
			{
				foreach (var link in pathConnectionList)
				{
					if (link.fromNodeId.Equals(nodeFrom.uid) && link.toNodeId.Equals(nodeTo.uid))
					{
						// The break is required, since continuing a foreach over a list just
						// modified would throw InvalidOperationException.
						pathConnectionList.Remove(link);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Horizontal distance to the target node of the current link, or 0 when there is none.
		/// Example: target (3,10,4) from the origin gives 5 here and about 11.18 from
		/// DistanceToNextPoint.
		/// </summary>
		public float DistanceToNextPointNoY(Vector3 position)
		{
			if (currentConnection != null)
			{
				Vector3 diff = currentConnection.to.position - position;
				diff.y = 0;
				return diff.magnitude; 
			}
			return 0;
		}

		public float DistanceToNextPoint(Vector3 position)
		{
			if (currentConnection != null)
			{
				return (currentConnection.to.position - position).magnitude; 
			}
			return 0;
		}

		/// <summary>
		/// Does nothing without a current link. More samples are taken for longer links. Example:
		/// realDistance 100 with detectLength 8 gives 12.5, which is clamped to 10 (range 2 to 10)
		/// or truncated to 12 (range 5 to 15).
		/// </summary>
		public void CalculateNormalAndPosition()
		{
			if (currentConnection != null)
			{
				//为了让道路变得平滑。
				int count = 2;
				
				currentConnection.to.UpdateIndex();

				if (pointHaveNormal)
				{
					if (currentConnection.from.isVertical && currentConnection.to.isVertical)
					{
						count = (int)Mathf.Clamp(currentConnection.realDistance / detectLength, 2, 10);
					}
					else if (!currentConnection.from.isVertical && !currentConnection.to.isVertical)
					{
						count = (int)Mathf.Clamp(currentConnection.realDistance / detectLength, 5, 15);
					}
					else
					{
						count = (int)Mathf.Clamp(currentConnection.realDistance / detectLength, 5, 15);
					}					
				}
				else
				{
					count = (int)Mathf.Clamp(currentConnection.realDistance / detectLength, 2, 10);
				}
				
				Vector3 p1 = currentConnection.from.position;
				Vector3 p2 = currentConnection.to.position;

				needPathPosition.Clear();
				needPathNormal.Clear();
				
				bool isVertical = currentConnection.from.isVertical;
				
				Vector3 verticleNormal = Vector3.up;
				
				// The sideways search direction averages the two end normals. When they cancel to
				// zero, the cross product of the start normal with up is used instead.
				Vector3 horSearchNormal = (currentConnection.from.normal 
				                           + currentConnection.to.normal) / 2;
				
				if (horSearchNormal.magnitude <= 0)
				{
					horSearchNormal = Vector3.Cross(currentConnection.from.normal, Vector3.up);
				}
				
				horSearchNormal.Normalize();
				
				Vector3 tmpPosition = Vector3.zero;


				Vector3 tmpNormal = Vector3.up;
				
				float horDistance = HORIZON_SIZE;

				// If Scene geometry blocks the straight segment, side probes start three times
				// farther out so they clear the obstruction.
				if (Physics.Raycast(p1, p2 - p1, (p2 - p1).magnitude,
				                                   LayerMask.GetMask("Scene")))
				{
					horDistance = HORIZON_SIZE * 3;
				}
				
				// Takes count + 1 samples, so both end points are included: i / count runs from 0
				// to 1.
				for (int i = 0; i < count + 1; i++)
				{
					Vector3 position = Vector3.Lerp(p1, p2, i / (1.0f * count));
					
					CheckCollision(position, isVertical, horSearchNormal, horDistance,
					               ref tmpPosition, ref tmpNormal);
					
					needPathPosition.Add(tmpPosition);
					needPathNormal.Add(tmpNormal);
				}
				
				//add
				curve.Clear();
				
				// The curve is replaced rather than extended, so it only ever describes the
				// current link.
				curve.AddKey(needPathPosition, needPathNormal); 
			}
		}

		/// <summary>
		/// Editor display size stored in PlayerPrefs under "_EDIT_SIZE", with a default of 0.30.
		/// </summary>
		public static float displaySize
		{
			get {
				// A cached value below 0.1, including the initial 0, forces an immediate read.
				// Otherwise the value is reread on every 31st access.
				if (_displaySize < 0.1f)
				{
					getCount = 30;
				}
				getCount++;
				if (getCount > 30)
				{
					getCount = 0;
					_displaySize = (float)PlayerPrefs.GetFloat("_EDIT_SIZE", 0.30f);
				}
				return _displaySize;
			}
			set {
				// Writes to PlayerPrefs only when the value changes.
				if (_displaySize != value)
				{
					_displaySize = value;
					PlayerPrefs.SetFloat("_EDIT_SIZE", _displaySize);
				}
			}
		}

		private static int getCount = 30;

		public static string editSelectBall = string.Empty;
		public static int editSubPositionIndex = 1;

		public bool isShowDistance;

		static float _displaySize;

		static int setCount = 0;
		//path model done.

		public bool CheckCollision(Vector3 p, 
		                           bool isVertical,
		                           Vector3 checkNormal,
		                           float upDistance,

			 				       ref Vector3 point, ref Vector3 normal)
		{
			// Dereferences currentConnection, so it must be set. Without per-point normals, or on
			// an upward-normal link, it drops a ray from VERTICLE_SIZE above and forces the normal
			// up. On a miss it keeps the sample point and the search normal.
			if (!pointHaveNormal || currentConnection.isPathNormalUp)
			{
				RaycastHit hit;
				
				if (Physics.Raycast(p + Vector3.up * VERTICLE_SIZE, Vector3.down, out hit, 50, LayerMask.GetMask("Scene"))) 
				{
					point = hit.point;
					normal = Vector3.up;
				}
				else
				{
					point = p;
					normal = checkNormal;
				}
				return true;
			}
			
			// For a vertical start node, it casts down from above and up from below and keeps the
			// nearer hit together with that surface normal.
			if (isVertical)
			{
				
				float minDistance = float.MaxValue;
				Vector3 pos = p;
				Vector3 tmpNormal = checkNormal;
				

				RaycastHit hit;
				
				if (Physics.Raycast(p + Vector3.up * VERTICLE_SIZE, Vector3.down, out hit, 50, LayerMask.GetMask("Scene"))) 
				{
					if (hit.distance < minDistance)
					{
						pos = hit.point;
						tmpNormal = hit.normal;
						minDistance = hit.distance;
					}
				}
				
				
				if (Physics.Raycast(p + Vector3.down * VERTICLE_SIZE, Vector3.up, out hit, 50, LayerMask.GetMask("Scene"))) 
				{
					if (hit.distance < minDistance)
					{
						pos = hit.point;
						tmpNormal = hit.normal;
						minDistance = hit.distance;
					}
				}
				
				if (minDistance < float.MaxValue)
				{
					point = pos;
					normal = tmpNormal;
				}
				else 
				{
					point = p;
					normal = checkNormal;
				}
				
			}
			else
			{
				
				// Otherwise it starts upDistance out along the search normal and casts back toward
				// the path for up to 70 units.
				Vector3 findPoint = p + checkNormal * upDistance;
				
				RaycastHit hit;
				
				if (Physics.Raycast(findPoint, -checkNormal, out hit, 70, LayerMask.GetMask("Scene"))) 
				{
					point = hit.point;
					normal = hit.normal;
				}
				else
				{
					point = p;
					normal = checkNormal;
				}
			}
			// Always returns true; the result is carried in point and normal.
			return true;
		}

		public bool GetNodeByType(int type, ref List<PathNode> node)
		{
			// The caller's list is cleared and refilled; the return value tells whether any node
			// had the type.
			node.Clear();
			foreach (var node1 in nodeList)
			{
				if (node1.type == type)
				{
					node.Add(node1);
				}
			}
			return node.Count > 0;
		}
	}
}
