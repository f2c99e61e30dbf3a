/*
 * Turns groups of shatter polygons into Unity meshes. The list overload of CreateMesh fills a
 * matrix that maps point index pairs to edges; CreateRemainMesh then finds the outline loops with
 * FindLoops, FindMinLoops and ConstructMinDistance. GeneratePolys triangulates those loops by
 * adding non-crossing diagonals and walking the edge graph in BuildTriangle and Build1, and the
 * slab is closed with a flipped second face and walls from CreateSideMesh, merged through
 * MeshAppend; the single-polygon overload does the same per layer. SetUVData has to run first,
 * because the UV frames and the tool's ignored side list come from what it stores. A second group
 * of methods (AdvanceFloodGood, SearchBorderPolys, SearchInnerPolys, SearchGroupBorder) cuts
 * regions into index polygons by searching cycles in capacity matrices, and those calls share
 * pointStack, pointIndex and pointIndexSize as search state, so they must not overlap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CShatterSpace
{
	public class CShatterArith
	{		
		/// <summary>
		/// These are the cell states of the local adjacency matrix built in GeneratePolys and read
		/// by Build1: CONNECT marks a loop edge or an accepted diagonal, NO_CONNECT marks a
		/// candidate diagonal already rejected, and the default 0 marks a pair not yet tested.
		/// </summary>
		private const int CONNECT = 2;
		private const int NO_CONNECT = -2;
		/// <summary>
		/// Build1 sets this once an edge has served as the base of a triangle search; because
		/// Build1 counts only CONNECT neighbours, a used edge no longer completes a triangle, so
		/// that triangle is not found again from its other sides.
		/// </summary>
		private const int CONNECT_USE = 4;
		/// <summary>
		/// Set by SetUVData; CreateRemainMesh reads its ignoredSideoList, so SetUVData must run
		/// before the list overload of CreateMesh.
		/// </summary>
		private CShatterTool tool;
		
		/// <summary>
		/// Holds the polygons handed to the list overload of CreateMesh; CreateRemainMesh feeds
		/// them to FindLoops.
		/// </summary>
		public List<CShatterPoly> remainPolys;//排过序的多边形列表
		/// <summary>
		/// ConstructMinDistance reads allPoints[index] for a matrix row index, so this list must be
		/// ordered by point index.
		/// </summary>
		public List<CShatterPoint> allPoints;
		private List<CShatterEdge> allEdges;
		/// <summary>
		/// A square matrix from a point index pair to the edge joining them, filled in both
		/// directions. It is kept between calls and only reallocated when the point count changes,
		/// and FindMinLoops overwrites it while it extracts loops.
		/// </summary>
		private CShatterEdge[,] allPointConnection;
		
		private Vector2 sizeUvOffSet = new Vector2(0f, 0f);
		public bool isDirSet = false;
		/// <summary>
		/// UV frame copied from the tool by SetUVData: GetUv maps an offset from vertexCenter,
		/// scaled by xlength and zlength, onto uvX and uvY around uvCenter.
		/// </summary>
		private Vector3	uvCenter;
		private Vector3	uvX;
		private Vector3	uvY;
		private Vector3 vertexCenter;
		private Vector3	vertexX;
		private float 	xlength;
		private Vector3	vertexZ;
		private float 	zlength;
		
		/// <summary>
		/// Frame that GetSideUV uses to place wall UVs.
		/// </summary>
		private Vector3 sideUvCenter;
		private Vector3 sideUvX;
		private Vector3 sideUvY;
		
		/// <summary>
		/// When false, the list overload of CreateMesh also turns off both side walls.
		/// </summary>
		public bool isDoubleFace = true;
		
		public bool isOuterSideExist = true;
		
		public bool isInnerSideExist = true;
		
		private float uvscale = 0.2f;
		
		/// <summary>
		/// Slab thickness; faces are placed at -thick/2 and +thick/2, and the multi-layer path
		/// splits it into equal layers.
		/// </summary>
		public float thick = 1f;
		
		#region BorderExtractP
		
		/// <summary>
		/// The current path of point indices during the depth-limited searches; it is shared by
		/// SearchBorderPolys, SearchInnerPolys and the recursive searches.
		/// </summary>
		private Stack<int> pointStack = new Stack<int>();
		
		/// <summary>
		/// Best loop found by the last search. Each success assigns a new list to edgeIndex, so a
		/// result that kept a reference to an earlier list is not changed later.
		/// </summary>
		private PolyStruct pointIndex = new PolyStruct();
		
		/// <summary>
		/// Smallest absolute shoelace sum seen in the current search; callers reset it to
		/// float.MaxValue so that the first loop found is accepted.
		/// </summary>
		private float pointIndexSize = 0;
		
		#endregion
		
		public CShatterArith()
		{
		}
		
		/// <summary>
		/// Copies the tool's frames into fields and keeps the tool; GetUv, GetSideUV and
		/// CreateRemainMesh depend on these values, so call this before building meshes.
		/// </summary>
		public void SetUVData(CShatterTool tool)
		{
			this.uvCenter	= tool.uvCenter;
			this.uvX		= tool.uvX;
			this.uvY		= tool.uvY;
			this.vertexCenter	= tool.vertexCenter;
			this.vertexX		= tool.vertexX;
			this.xlength		= tool.xlength;
			this.vertexZ		= tool.vertexZ;
			this.zlength		= tool.zlength;
			this.sideUvCenter 	= tool.sideUvCenter;
			this.sideUvX		= tool.sideUvX;
			this.sideUvY		= tool.sideUvY;
			this.tool = tool;
		}
		
		/// <summary>
		/// Planar mapping on X and Z: for pos = vertexCenter + (xlength, 0, zlength) the result is
		/// uvCenter + uvX + uvY, read as (x, z). The y of pos is ignored, so both faces of the slab
		/// share their UVs.
		/// </summary>
		private Vector2 GetUv(Vector3 pos)
		{
			var p2 = pos - vertexCenter;
			var temp1 = p2.x / xlength;
			var temp2 = p2.z / zlength;
			var res = uvX * temp1 + uvY * temp2 + uvCenter;
			return new Vector2(res.x, res.z);
		}

		/// <summary>
		/// Splits checkList by peeling. Polygons that touch the border (an edge with a point index
		/// below borderSize) or an already marked edge are removed pass by pass. Each removed
		/// polygon marks all its edges with PolyEdgeCount 1, so its neighbours fall in the next
		/// pass, and polygons never reached stay in result. If more than one polygon was peeled,
		/// one of them seeds a second flood over the peeled set, and peeled polygons it cannot
		/// reach through shared edges are added to result too.
		/// </summary>
		public void SearchEdgeNoConnect(List<CShatterPoly> checkList, 
			ref List<CShatterPoly> result, int borderSize)
		{
			result = new List<CShatterPoly>(checkList);
			var bigest = new List<CShatterPoly>(checkList);
			bool change = true;
			//清理边界		
			foreach (CShatterPoly p in result)
			{
				// Counts are reset first so that marks left by an earlier call do not remove
				// polygons at once.
				p.ResetEdgeCount();				
			}
			while (change)
			{				
				var count = result.Count;
				change = false;
				// Iterating backward lets Remove run during the pass without skipping entries.
				for (int i = count - 1; i >=0; --i)
				{
					var polyRef = result[i];
					int number = polyRef.edges.Count;
					bool borderTag = false;
					for (int j = 0; j < number; ++j)
					{
						var edgeRef = polyRef.edges[j];
						// An unmarked edge triggers removal only when one of its endpoints lies on
						// the border; any marked edge removes the polygon.
						if (edgeRef.PolyEdgeCount == 0)
						{
							if (edgeRef.point0.index < borderSize || edgeRef.point1.index < borderSize)
							{
								borderTag = true;
								break;
							}
						}else
						{
							borderTag = true;
							break;
						}
					}
					if (borderTag)
					{
						for (int j = 0; j < number; ++j)
						{
							var edgeRef = polyRef.edges[j];
							edgeRef.PolyEdgeCount = 1;
						}
						// Because the edges are marked before removal, neighbours sharing them
						// become removable in this pass or the next; change keeps the loop going
						// until a pass removes nothing.
						change = true;
						result.Remove(polyRef);
					}
				}
			}			
			// After this, bigest holds only the peeled polygons.
			foreach (CShatterPoly p in result)
			{
				bigest.Remove(p);				
			}
			if (bigest.Count > 1)
			{
				foreach (CShatterPoly p in bigest)
				{
					p.ResetEdgeCount();
				}
				// The int overload of Random.Range excludes its upper bound, so the seed is the
				// first or the second peeled polygon; Count > 1 keeps both indices valid.
				var randomschoice = UnityEngine.Random.Range(0, 2);
				var randomPoly = bigest[randomschoice];
				foreach (var edge in randomPoly.edges)
				{
					edge.PolyEdgeCount = 1;
				}
				bigest.Remove(randomPoly);
				change = true;
				// Floods from the seed across marked edges; polygons still in bigest afterwards
				// share no chain of edges with the seed.
				while (change)
				{
					change = false;
					var count = bigest.Count;
					for (int i = count-1; i >=0; --i)
					{
						var polyRef = bigest[i];
						int number = polyRef.edges.Count;
						bool borderTag = false;
						for (int j = 0; j< number; ++j)
						{
							if (polyRef.edges[j].PolyEdgeCount > 0)
							{
								borderTag = true;
								change = true;
								break;
							}
						}
						if (borderTag)
						{
							for (int j = 0; j< number; ++j)
							{
								polyRef.edges[j].PolyEdgeCount = 1;
							}
							bigest.RemoveAt(i);
						}
					}
				}
				//随机选一个留下
				
				result.AddRange(bigest);
			}
		}

		/// <summary>
		/// Rebuilds connections from checkList's edges and reports each polygon whose first point
		/// has no edge path to point index 0. The canConnectBorder marks (0 unknown, 1 reaches, -1
		/// does not) are reset for every endpoint first and then kept across all polygons, so later
		/// searches stop at points already decided. connections must be at least allPointNum
		/// square.
		/// </summary>
		public void SearchPolyNotConnect(int index, List<CShatterPoly> checkList, 
			ref List<CShatterPoly> result, CShatterEdge [,] connections, int allPointNum)
		{
			for (int i = 0; i < allPointNum; ++i)
			{
				for (int j = 0; j < allPointNum; ++j)
				{
					connections[i, j] = null;
					connections[j, i] = null;
				}
			}
			var polyCount = checkList.Count;
			for(int i = 0 ; i < polyCount; ++i)
			{
				var polyRef = checkList[i];
				var edgeCount = polyRef.edges.Count;
				for (int j = 0; j < edgeCount; ++j)
				{
					var edgeRef = polyRef.edges[j];
					connections[edgeRef.point0.index, edgeRef.point1.index] = edgeRef;
					connections[edgeRef.point1.index, edgeRef.point0.index] = edgeRef;
					edgeRef.point0.canConnectBorder = 0;
					edgeRef.point1.canConnectBorder = 0;
				}
			}
			// Each search starts with only its own point on the path stack, so the cycle check
			// inside SearchPointConnect sees just the current path.
			var checkPoly = new Stack<int>();
			for (int i = 0; i < polyCount; ++i)
			{
				var polyRef = checkList[i];
				var chooseP = polyRef.GetPoint0(0);
				checkPoly.Clear();
				checkPoly.Push(chooseP.index);
				var resBool = SearchPointConnect(chooseP.index, connections
				                                 , allPointNum, checkPoly, 0);
				if (!resBool)
				{
					result.Add(checkList[i]);
				}
			}
		}

		/**
		 * index 连到 绝对连通起点,path是前面经过的路，
		 */
		private bool SearchPointConnect(int currentIndex, CShatterEdge[,] 
		                                connections, int allPointNumber, 
		                                Stack<int> pointStack, int borderIndex)
		{
			// Depth-first search over the row of currentIndex. An edge touching borderIndex ends
			// the search with success. Otherwise the far endpoint is followed when it is undecided
			// and not on the path, and it gives an immediate answer when already marked 1. A point
			// whose subtree fails is marked -1 and skipped later. The recursion can go as deep as
			// the number of points.
			for (int index = 0; index < allPointNumber; ++index)
			{
				var edge = connections[currentIndex, index];
				if (edge != null)
				{
					if (edge.point0.index == borderIndex || 
					    edge.point1.index == borderIndex)
					{
						// Both ends of the edge that touches the target are marked reachable, so
						// later searches stop at them.
						edge.point0.canConnectBorder = 1;	
						edge.point1.canConnectBorder = 1;	
						return true;
					}
					int tag = 0;
					CShatterPoint parP = null;
					if (edge.point0.index == currentIndex)
					{
						parP = edge.point1;
					}else
					{
						parP = edge.point0;
					}
					tag = parP.canConnectBorder;
					if (tag == 0)
					{						
						// Skipping points already on the path keeps the walk from circling a cycle
						// forever.
						if (!pointStack.Contains(parP.index))
						{
							pointStack.Push(parP.index);
							var resBool = SearchPointConnect(parP.index, connections
							              ,allPointNumber, pointStack, borderIndex);
							pointStack.Pop();
							if (resBool)
							{
								parP.canConnectBorder = 1;
								parP.canConnectBorder = 1;
								return true;
							}else
							{
								parP.canConnectBorder = -1;
								parP.canConnectBorder = -1;
							}
							
						}
					}else if (tag == 1)
					{
						return true;//通了
					}else if (tag == -1)
					{
						continue;//这个点不通
					}					
				}
			}
			return false;
		}

		/// <summary>
		/// Creates the mesh.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="paramPolys">Parameter polys.</param>
		/// <param name="fallPoint">Fall point.</param>
		/// <param name="fallEdges">Fall edges.</param>
		/// <param name="fisDoubleFace">If set to <c>true</c> fis double face.</param>
		/// <param name="fisOuterSideExist">If set to <c>true</c> fis outer side exist.</param>
		/// <param name="fisInnerSideExist">If set to <c>true</c> fis inner side exist.</param>
		
		public  Mesh CreateMesh(List<CShatterPoly> paramPolys, List<CShatterPoint> fallPoint, List<CShatterEdge> fallEdges, int allPointNumber, bool fisDoubleFace, bool fisOuterSideExist, bool fisInnerSideExist,
		                        bool haveVertexColor, Color vertexColor)
		{
			// Stores the face flags; with a single face the side walls are disabled whatever was
			// passed.
			isDoubleFace = fisDoubleFace;
			isOuterSideExist = fisOuterSideExist;
			isInnerSideExist = fisInnerSideExist;
			
			if (!isDoubleFace)
			{
				isOuterSideExist = false;
				isInnerSideExist = false;
			}
			
			remainPolys = paramPolys;
			bool reBuildTag = true;
			
			// The matrix is reused when its element count equals allPointNumber squared, e.g. 2500
			// for 50 points. It is cleared in both cases, since stale edges from a previous call
			// would link unrelated points.
			if (allPointConnection != null && allPointConnection.Length == allPointNumber * allPointNumber)
			{
				reBuildTag = false;
			}
			
			if (reBuildTag)
			{
				allPointConnection = new CShatterEdge[allPointNumber, allPointNumber];
			}
			
			for (int i = 0; i < allPointNumber; ++i)
			{
				for (int j = 0; j < allPointNumber; ++j)
				{
					allPointConnection[i, j] = null;
				}
			}
			
			int polyCount = paramPolys.Count;
			// Edge j of each polygon is stored in both directions under its GetPoint0 and
			// GetPoint1 indices, so the matrix is symmetric.
			for (int i = 0; i < polyCount; ++i)
			{
				var polyRef = paramPolys[i];
				int pointCount = polyRef.edges.Count;
				for (int j = 0; j < pointCount; ++j)
				{
					var point0 = polyRef.GetPoint0(j);
					var point1 = polyRef.GetPoint1(j);
					allPointConnection[point0.index, point1.index] = polyRef.edges[j];
					allPointConnection[point1.index, point0.index] = polyRef.edges[j];
				}
			}
			// allPoints and allEdges must be set before CreateRemainMesh, which passes them
			// through FindLoops to ConstructMinDistance.
			allPoints = fallPoint;
			allEdges = fallEdges;
			return CreateRemainMesh(haveVertexColor, vertexColor);
		}
		
		/// <summary>
		/// Builds one mesh per layer from a single polygon, each centred on its own origin. The
		/// polygon's edges are the only loop, so GeneratePolys treats them as the outline and
		/// leaves holePolys empty.
		/// </summary>
		public List<Mesh> CreateMesh(CShatterPoly poly, Vector3 center, bool isDoubleFace, bool isSideExist,
		                             bool haveVertexColor, Color vertexColor, bool isMultiLayer = false, int layerCount = 1)
		{
			var res = new List<Mesh>();
			// This overload writes isDoubleFace and isOuterSideExist into the shared fields and
			// leaves isInnerSideExist as it was.
			this.isDoubleFace = isDoubleFace;
			this.isOuterSideExist = isSideExist;
			
			
			//UV or z height
			List<List<CShatterEdge>> wrapInput = new List<List<CShatterEdge>>();
			
			List<CShatterPoly> holePolys = new List<CShatterPoly>();
			
			List<Vector3> points = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();
			
			wrapInput = new List<List<CShatterEdge>>();
			wrapInput.Add(poly.edges);
			GeneratePolys(ref wrapInput, ref poly, ref holePolys, ref points, ref uvs, ref triangles);
			
			if (!isMultiLayer)
			{
				layerCount = 1;
			}else
			{
				layerCount = Mathf.Max(1, layerCount);
			}
			// Worked values for thick 1 and two layers: layerThick is 0.5; layer 0 has centre y
			// -0.25 and bottom cut -0.5, and layer 1 has centre y 0.25 and bottom cut 0.
			var layerThick = thick / layerCount;
			
			for (int i = 0; i < layerCount; ++i)
			{
				center.y = (i + 0.5f) * layerThick - thick / 2f;
				var cPoints = new List<Vector3>(points);
				var cUvs = new List<Vector2>(uvs);
				var cTriangles = new List<int>(triangles);
				
				var count = cPoints.Count;
				
				var axisYCut = i * layerThick - thick / 2f;
				
				// Bottom face: every vertex is put on the layer's lower cut and shifted by center,
				// so with the numbers above it lands at y -0.25, and the top copy lands at +0.25.
				if (isDoubleFace)
				{
					//set Fist
					for (var index = 0; index < count; ++ index)
					{
						var tempPoint = cPoints[index];
						tempPoint.y = axisYCut;
						tempPoint -= center;
						cPoints[index] = tempPoint;
					}
					// The copy keeps the original winding and becomes the top face; the original
					// is flipped below so that the two faces point away from each other.
					var copyPoints = new List<Vector3>(cPoints);
					var copyUvs = new List<Vector2>(cUvs);
					var copyTriangles = new List<int>(cTriangles);
					
					//set Second
					count = copyPoints.Count;
					for (var index = 0; index < count; ++ index)
					{
						var tempPoint = copyPoints[index];
						tempPoint.y += layerThick;
						copyPoints[index] = tempPoint;
					}
					// Swapping the first two indices of each triangle reverses its winding.
					count = cTriangles.Count / 3;
					for(var index = 0; index < count; ++index)
					{
						var startIndex = index * 3;
						var tempIndex = cTriangles[startIndex];
						cTriangles[startIndex] = cTriangles[startIndex + 1];
						cTriangles[startIndex + 1] = tempIndex;
					}
					// MeshAppend offsets the copy's indices by the current vertex count.
					MeshAppend(ref cPoints, ref cTriangles, ref cUvs, copyPoints, copyTriangles, copyUvs);
				}
				
				/// ====================  end  ======================		
				if (isOuterSideExist)
				{
					List<Vector3> points1;
					List<int> triangles1;
					List<Vector2> uvs1;
					// Walls are built only for this layer's band; they come back in object space
					// and get the same center shift as the faces.
					CreateSideMesh(poly, thick, out points1, out triangles1, out uvs1, true, haveVertexColor, vertexColor, isMultiLayer, layerCount, i);
					
					count = points1.Count;
					for (var index = 0; index < count; ++ index)
					{
						var tempPoint = points1[index];
						tempPoint -= center;
						points1[index] = tempPoint;
					}
					MeshAppend(ref cPoints, ref cTriangles, ref cUvs, points1, triangles1, uvs1);
				}					
				
				// ========================  end  =========================		
				var tempMesh = new Mesh();
				tempMesh.vertices = cPoints.ToArray();
				tempMesh.triangles = cTriangles.ToArray();
				tempMesh.uv = cUvs.ToArray();
				// Normals are recalculated after the triangles are set. Faces and walls use
				// separate vertex entries even where they meet, so they keep separate normals.
				tempMesh.RecalculateNormals();

				// When requested, vertex colours are one uniform colour per vertex, and the array
				// length matches the vertex count.
				if (haveVertexColor)
				{
					var vertexCount = cPoints.Count;
					var colorArray = new Color[vertexCount];
					for (int vertexIndex = 0; vertexIndex < vertexCount; ++vertexIndex)
					{
						colorArray[vertexIndex] = vertexColor;
					}
					tempMesh.colors = colorArray;					
				}
				res.Add(tempMesh);
			}
			return res;

		}

		/// <summary>
		/// Builds the mesh for the remaining polygons. FindLoops turns their outline edges into
		/// loops, GeneratePolys triangulates the largest loop as the outline with the others as
		/// holes, and faces and walls are then merged into one mesh.
		/// </summary>
		private  Mesh CreateRemainMesh(bool haveVertexColor, Color vertexColor)
		{
			//UV or z height
			List<List<CShatterEdge>> wrapInput = new List<List<CShatterEdge>>();
			FindLoops(remainPolys, allEdges, ref wrapInput, ref allPointConnection);
			
			List<CShatterPoly> holePolys = new List<CShatterPoly>();
			
			List<Vector3> points = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();
			
			CShatterPoly poly = null;
			// poly receives the outline loop and holePolys receives the hole loops.
			GeneratePolys(ref wrapInput, ref poly, ref holePolys, ref points, ref uvs, ref triangles);
			
			var count = points.Count;
			
			if (isDoubleFace)
			{
				//set Fist
				for (var i = 0; i < count; ++ i)
				{
					// All vertices are flattened to y = -thick/2, which drops their original
					// height; the copy is then raised by thick to y = +thick/2.
					var tempPoint = points[i];
					tempPoint.y = -thick / 2f;
					points[i] = tempPoint;
				}
				var copyPoints = new List<Vector3>(points);
				var copyUvs = new List<Vector2>(uvs);
				var copyTriangles = new List<int>(triangles);
				
				//set Second
				for (var i = 0; i < count; ++ i)
				{
					var tempPoint = copyPoints[i];
					tempPoint.y += thick;
					copyPoints[i] = tempPoint;
				}
				// Flips the bottom face's winding so it faces away from the top copy.
				count = triangles.Count / 3;
				for(var i = 0; i < count; ++i)
				{
					var index = i * 3;
					var temp = triangles[index];
					triangles[index] = triangles[index + 1];
					triangles[index + 1] = temp;
				}
				MeshAppend(ref points, ref triangles, ref uvs, copyPoints, copyTriangles, copyUvs);
			}	
			
			
			/// ====================  end  ======================		
			if (isInnerSideExist)
			{
				// Hole walls use isOutSide false, which reverses their triangle order so that they
				// face into the hole.
				count = holePolys.Count;
				for (var i = 0; i < count; ++i)
				{				
					List<Vector3> points1;
					List<int> triangles1;
					List<Vector2> uvs1;
					CreateSideMesh(holePolys[i], thick, out points1, out triangles1, out uvs1, false, haveVertexColor, vertexColor);
					MeshAppend(ref points, ref triangles, ref uvs, points1, triangles1, uvs1);
				}
			}
			
			if (isOuterSideExist)
			{
				List<Vector3> points2;
				List<int> triangles2;
				List<Vector2> uvs2;
				// The outer wall skips the edges whose position in the outline is listed in
				// tool.ignoredSideoList.
				CreateSideMesh(poly, thick, out points2, out triangles2, out uvs2, true, haveVertexColor, vertexColor, false, 1, 0, tool.ignoredSideoList);
				MeshAppend(ref points, ref triangles, ref uvs, points2, triangles2, uvs2);
			}			
			
			// ========================  end  =========================		
			var res = new Mesh();
			res.vertices = points.ToArray();
			res.triangles = triangles.ToArray();
			res.uv = uvs.ToArray();
			res.RecalculateNormals();

			if (haveVertexColor)
			{
				var vertexCount = points.Count;
				var colorArray = new Color[vertexCount];
				for (int vertexIndex = 0; vertexIndex < vertexCount; ++vertexIndex)
				{
					colorArray[vertexIndex] = vertexColor;
				}
				res.colors = colorArray;					
			}
			return res;
		}

		/// <summary>
		/// Triangulates a set of loops. Each loop becomes a CShatterPoly; after sorting by
		/// DotProduct the last one is taken as the outline and the rest as holes. Points get local
		/// indices in order of first appearance, every non-crossing diagonal that lies inside the
		/// outline and outside all holes is added, and BuildTriangle turns the resulting edge graph
		/// into triangles. points and uvs are appended in local index order so the triangle indices
		/// match, and because those indices start at 0, callers pass empty lists.
		/// </summary>
		public void GeneratePolys(ref List<List<CShatterEdge>> input, 
			ref CShatterPoly borderPoly, ref List<CShatterPoly> holePolys, ref List<Vector3> points, ref List<Vector2> uvs, ref List<int> triangles)
		{
			var loopCount = input.Count;
			holePolys.Clear();
			for (int i = 0; i < loopCount; ++i)
			{				
				var poly = new CShatterPoly();
				poly.AddRange(input[i]);
				holePolys.Add(poly);				
			}
			//按大小排序
			holePolys.Sort(delegate(CShatterPoly po1, CShatterPoly po2) {

				if (po1.DotProduct > po2.DotProduct)
				{
					return 1;
				}else if (po1.DotProduct < po2.DotProduct)
				{
					return -1;
				}else
				{
					return 0;
				}
			});
			
			// input must hold at least one loop; with none, the index loopCount - 1 is -1 and the
			// access throws. ReduceEdge runs before the points and edges are collected, so its
			// changes shape everything below.
			CShatterPoly wrapPoly = holePolys[loopCount - 1];
			wrapPoly.ReduceEdge();
			var pointsList = new List<CShatterPoint>();
			var dataDictionary = new Dictionary<CShatterPoint, int>();
			var edgeList = new List<CShatterEdge>();
			
			
			int pointIndex = 0;
			for (var i = 0; i < loopCount; ++ i)
			{
				var polyRef = holePolys[i];
				var pointCount = polyRef.edges.Count;
				for(var j = 0; j < pointCount; ++j)
				{
					var point = polyRef.GetPoint0(j);
					// pointsList.Contains makes this collection quadratic in the point count; the
					// dictionary supplies the local index for the matrix.
					if(!pointsList.Contains(point))
					{			
						pointsList.Add(point);
						dataDictionary.Add(point, pointIndex);
						pointIndex++;
					}
					
					point = polyRef.GetPoint1(j);
					if(!pointsList.Contains(point))
					{
						pointsList.Add(point);
						dataDictionary.Add(point, pointIndex);
						pointIndex++;
					}
				}
			}
			var pointAmount = pointsList.Count;
			var tempData = new int[pointAmount, pointAmount];
			for (var i = 0; i < loopCount; ++ i)
			{
				var polyRef = holePolys[i];
				var pointCount = polyRef.edges.Count;
				for(var j = 0; j < pointCount; ++j)
				{
					var edgeRef = polyRef.edges[j];
					var index0 = dataDictionary[edgeRef.point0];
					var index1 = dataDictionary[edgeRef.point1];
					tempData[index0, index1] = CONNECT;
					tempData[index1, index0] = CONNECT;
					edgeList.Add(edgeRef);
				}
			}
			// The outline leaves holePolys here, so the caller receives only holes.
			holePolys.RemoveAt(loopCount - 1);
			var polyAmount = holePolys.Count;
			CShatterEdge tempEdge = null;
			// Tests each unordered pair once, because the symmetric write makes the reversed pair
			// skip later. Each accepted diagonal joins edgeList, so later candidates must not
			// cross it, and the result is a set of non-crossing segments.
			for (var i = 0; i < pointAmount; ++i)
			{
				for (var j = 0; j < pointAmount; ++j)
				{
					if (i == j)
					{
						continue;
					}
					// A rejected candidate's object is reused; after acceptance it belongs to
					// edgeList, so a fresh object is made.
					if (tempEdge == null)
					{
						tempEdge = new CShatterEdge();
					}
					if (tempData[i, j] != CONNECT && tempData[i, j] != NO_CONNECT)
					{
						tempEdge.point0 = pointsList[i];
						tempEdge.point1 = pointsList[j];
						
						var checkResult = CheckEdgeConnect(tempEdge, edgeList, wrapPoly, holePolys, false);					
						
						if (checkResult)
						{
							tempData[i, j] = CONNECT;
							tempData[j, i] = CONNECT;
							edgeList.Add(tempEdge);
							tempEdge = null;
						}else
						{
							tempData[i, j] = NO_CONNECT;
							tempData[j, i] = NO_CONNECT;
						}
					}
				}
			}		
			
			borderPoly = wrapPoly;
			var usedPoint = new int[pointAmount];
			// usedPoint is scratch space for Build1's neighbour counts. The search starts from the
			// first collected edge, which belongs to the loop sorted first.
			BuildTriangle(tempData, dataDictionary, edgeList[0], pointsList, usedPoint, ref triangles);
			
			for (int i = 0; i < pointsList.Count; i++)
			{
				points.Add(pointsList[i].position);
				uvs.Add(GetUv(pointsList[i].position));
			}
			
			return;
		}

		/// <summary>
		/// Rejects a candidate if Cross reports Intersect, SuperPosition or PointOnEdge against any
		/// edge in allEdge. Otherwise the midpoint decides: the segment is kept only if its
		/// midpoint is inside wrapPoly and inside no hole. tag only switches on debug logging.
		/// </summary>
		public bool CheckEdgeConnect(CShatterEdge checkd, List<CShatterEdge> allEdge, 
		                             CShatterPoly wrapPoly, List<CShatterPoly> holePolys, bool tag)
		{
			var edgeCount = allEdge.Count;
			for (int index = 0; index < edgeCount; ++index)
			{
				var edgeRef = allEdge[index];				
				var checkResult = checkd.Cross(edgeRef);
				if (checkResult == EdgeCrossType.Intersect 
				    		|| checkResult == EdgeCrossType.SuperPosition 
				    		|| checkResult == EdgeCrossType.PointOnEdge)
				{
					if (tag)
					{
						Debug.Log (checkResult);
					}
					return false;
				}
			}
			
			// 修补边缘bug
			if (tag)
			{
				Debug.Log("Check Center "+checkd.point0.index + " "+checkd.point1.index);
			}
			// The candidate crossed none of the listed edges, so its midpoint stands for the whole
			// segment when testing which loops contain it.
			var center = (checkd.point0.position + checkd.point1.position) / 2;
			if (wrapPoly.ContainPoint(center))
			{
				for (int i = 0; i < holePolys.Count; ++i)
				{
					if (holePolys[i].ContainPoint(center, tag))
					{
						if (tag)
						{
							holePolys[i].DoDebug1();
						}
						return false;
					}
				}
				return true;
			}else
			{
				if (tag)
				{
					Debug.Log("C");
				}
				return false;
			}
		}

		/// <summary>
		/// Seeds Build1 with one edge converted to local indices; the edge is marked as used at
		/// once, like every edge Build1 processes.
		/// </summary>
		public void BuildTriangle(int[,] data, Dictionary<CShatterPoint, int> dict
		                          , CShatterEdge edge, List<CShatterPoint> localPointList
		                          , int[] tmpArray, ref List<int> res)
		{
			List<CEdge> sortList = new List<CEdge>();
			CEdge tmpEdge;
			tmpEdge = new CEdge();
			tmpEdge.p0 = dict[edge.point0];
			tmpEdge.p1 = dict[edge.point1];
			data[tmpEdge.p0, tmpEdge.p1] = CONNECT_USE;
			data[tmpEdge.p1, tmpEdge.p0] = CONNECT_USE;
			sortList.Add(tmpEdge);
			Build1(data, ref res, sortList, localPointList, localPointList.Count, tmpArray);
		}

		/// <summary>
		/// Processes edges in queue order. It takes the front edge, finds every point k joined to
		/// both of its ends by CONNECT edges, and emits the triangle (edge, k) unless another point
		/// lies inside it. Each emitted triangle queues its two new sides, and the edge is then
		/// marked CONNECT_USE. Build1 calls itself once per processed edge, so the recursion depth
		/// grows with the number of edges.
		/// </summary>
		public void Build1(int[,] data, ref List<int> res, List<CEdge> stack, List<CShatterPoint> localPointList, int width, int [] tmpArray)
		{
			var dealEdge = stack[0];
			stack.RemoveAt(0);
			for (var i = 0; i < width; ++i)
			{
				tmpArray[i] = 0;
			}
			// tmpArray[k] reaches 2 exactly when k is a CONNECT neighbour of both ends; the edge's
			// own ends never reach 2, because the matrix diagonal is never set.
			for (var i = 0; i < width; ++i)
			{
				if (data[dealEdge.p0, i] == CONNECT)
				{
					tmpArray[i]++;
				}
				if (data[dealEdge.p1, i] == CONNECT)
				{
					tmpArray[i]++;
				}			
			}
			for (var k = 0; k < width; ++k)
			{
				if (tmpArray[k] >= 2)
				{
					var p0 = localPointList[dealEdge.p0];
					var p1 = localPointList[dealEdge.p1];
					var p2 = localPointList[k];
					//<<包含检测>>
					float xmin = Mathf.Min(new float[]{p0.position.x, p1.position.x, p2.position.x});
					float xmax = Mathf.Max(new float[]{p0.position.x, p1.position.x, p2.position.x});
					
					float ymin = Mathf.Min(new float[]{p0.position.z, p1.position.z, p2.position.z});
					float ymax = Mathf.Max(new float[]{p0.position.z, p1.position.z, p2.position.z});
					//check whether exist point in this triangle
					var triangleContaintP = false;
					for (var j = 0; j < width; j ++)
					{
						var p = localPointList[j];
						if (p.index == p0.index || p.index == p1.index || p.index == p2.index)
						{
							continue;
						}
						if (TriangleContain(p, p0, p1, p2, xmin, xmax, ymin, ymax))
						{
							triangleContaintP = true;
							break;
						}
					}
					if (!triangleContaintP)
					{				
						CEdge tmpEdge;
						tmpEdge = new CEdge();
						tmpEdge.p0 = dealEdge.p0;
						tmpEdge.p1 = k;
						CEdge tmpEdge1;
						tmpEdge1 = new CEdge();
						tmpEdge1.p0 = dealEdge.p1;
						tmpEdge1.p1 = k;
						stack.Add(tmpEdge);
						stack.Add(tmpEdge1);		
						// The sum is twice the signed area in the XZ plane. For p0 (0,0), p1 (1,0)
						// and k (0,1) it is 1, so the order p0, k, p1 is used; a negative sum
						// keeps p0, p1, k. This gives every triangle the same facing.
						if (isDirSet)
						{
							var pos0 = p0.position;
							var pos1 = p1.position;
							var pos2 = p2.position;
							var value = (pos0.x * pos1.z - pos0.z * pos1.x) 
								+ (pos1.x * pos2.z - pos1.z * pos2.x) 
								+ (pos2.x * pos0.z - pos2.z * pos0.x);
							if (value < 0)
							{
								res.Add(dealEdge.p0);
								res.Add(dealEdge.p1);
								res.Add(k);					
							}else
							{
								res.Add(dealEdge.p0);
								res.Add(k);
								res.Add(dealEdge.p1);								
							}	
						}else
						{
							// Without isDirSet the order is taken as found, so the facing can
							// differ between triangles.
							res.Add(dealEdge.p0);
							res.Add(dealEdge.p1);
							res.Add(k);	
						}
					}
				}
			}
			data[dealEdge.p0, dealEdge.p1] = CONNECT_USE;
			data[dealEdge.p1, dealEdge.p0] = CONNECT_USE;
			if (stack.Count > 0)
			{
				Build1(data, ref res, stack, localPointList, width, tmpArray);
			}
		}

		/// <summary>
		/// Rejects by the bounding box on x and z first, then runs a barycentric test with u along
		/// p0→p2 and v along p0→p1. Points on a side or a corner count as inside, because u and v
		/// may be 0 or 1 and u + v may equal 1.
		/// </summary>
		public static bool TriangleContain(CShatterPoint testP, CShatterPoint p0, CShatterPoint p1, CShatterPoint p2, 
		                                   float xmin, float xmax, float ymin, float ymax)
		{
			if (testP.position.x < xmin || testP.position.x > xmax 
			 || testP.position.z < ymin || testP.position.z > ymax)
			{
				return false;
			}
		    // Compute vectors        
		    var v0 = p2.position - p0.position;
		    var v1 = p1.position - p0.position;
		    var v2 = testP.position - p0.position;
		 
		    float dot00 = CShatterEdge.Dot(v0, v0);
		    float dot01 = CShatterEdge.Dot(v0, v1);
		    float dot02 = CShatterEdge.Dot(v0, v2);
		    float dot11 = CShatterEdge.Dot(v1, v1);
		    float dot12 = CShatterEdge.Dot(v1, v2);
		 
		    // Compute barycentric coordinates
		    float invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
		    float u = (dot11 * dot02 - dot01 * dot12) * invDenom;
		    // Check if point is in triangle
		    if (u < 0 || u > 1)
			{
				return false;
			}
		    float v = (dot00 * dot12 - dot01 * dot02) * invDenom;
		    if (v < 0 || v > 1)
			{
				return false;
			}
		    return u + v <= 1;
		}

		#region LoopFind

/// <summary>
/// 寻找图中所有环（困难问题）
/// 遍历分两步：寻找圈（严格单环），按长度排序，二次包围俄罗斯套娃式
/// </summary>
/// <param name="polys">Polys.</param>
/// <param name="allEdges">边列表</param>
/// <param name="res">输出的环</param>
/// <param name="pointConnection">Point connection.</param>
public void FindLoops(List<CShatterPoly> polys, List<CShatterEdge> allEdges, 
			ref List<List<CShatterEdge>> res, ref CShatterEdge[,] pointConnection)
{
	int allEdgeCount = allEdges.Count;
	for (int i = 0; i < allEdgeCount; ++i)
	{
		// Counts are zeroed before RecordEdge so that counts from other polygon sets do not carry
		// over; edges whose count ends at 1 are treated as outline edges.
		allEdges[i].PolyEdgeCount = 0;
	}
	foreach (CShatterPoly poly in polys)
	{
		poly.RecordEdge();//设置计数器,作用:标记只被有一个环包括的边
	}
	
	var notLoopUsedEdges = new List<CShatterEdge>();//未决的边
	for (int i = 0; i < allEdgeCount; ++i)
	{
		var edge = allEdges[i];
		if (edge.PolyEdgeCount == 1)
		{
			notLoopUsedEdges.Add(edge);
		}
	}
	allEdgeCount = notLoopUsedEdges.Count;
	// Groups the pending edges into connected pieces by breadth-first growth over point indices.
	// There must be at least one pending edge, or the first access throws.
	while (true)
	{
		var path = new List<CShatterEdge>();
		
		CShatterEdge nowEdge = notLoopUsedEdges[0];
		notLoopUsedEdges.RemoveAt(0);
		path.Add(nowEdge);
		var usedPoints = new List<int>();//记录used节点
		var unusedPoints = new List<int>();//记录unused节点
		unusedPoints.Add(nowEdge.point0.index);
		unusedPoints.Add(nowEdge.point1.index);

		while (unusedPoints.Count > 0)//BFSGO
		{
			int loopCount = notLoopUsedEdges.Count;
			int index = unusedPoints[0];
			for (int i = loopCount - 1; i >= 0; --i)
			{
				var tempEdge = notLoopUsedEdges[i];
				// The edge touches the current point, so whichever end is new goes on the
				// frontier; the edge itself moves into the piece either way.
				if (tempEdge.point0.index == index || tempEdge.point1.index == index)
				{
					if (!unusedPoints.Contains(tempEdge.point0.index) && !usedPoints.Contains(tempEdge.point0.index))
					{
						unusedPoints.Add(tempEdge.point0.index);
					}else if (!unusedPoints.Contains(tempEdge.point1.index) && !usedPoints.Contains(tempEdge.point1.index))
					{
						unusedPoints.Add(tempEdge.point1.index);
					}
					notLoopUsedEdges.RemoveAt(i);
					path.Add(tempEdge);
				}
			}
			unusedPoints.RemoveAt(0);
			usedPoints.Add(index);
		}
		res.Add(path);
		if (notLoopUsedEdges.Count <= 0)
		{
			break;
		}
	}		
	
	allEdgeCount = res.Count;
	// Walking backward while FindMinLoops appends to the end means the appended loops lie past i
	// and are not split again.
	for (int i = allEdgeCount - 1; i >= 0; --i)	//最后的结果需要简化,提纯，这里已经很纯了	
	{
		var listRef = res[i];
		res.RemoveAt(i);
		FindMinLoops(listRef, ref res, ref pointConnection);
	}
}

		private void DebugListEdge(List<CShatterEdge> debugTest, string tag)
		{
			string info = tag+":";
			for (var i = 0; i < debugTest.Count; ++i)
			{
				info += debugTest[i].point0.index + "-" + debugTest[i].point1.index + ",";
			}
			Debug.Log (info);
		}

/// <summary>
/// 简化一个边列表，获取边缘，边缘识别后的结果追加到结果列表中
/// </summary>
/// <param name="input">Input.</param>
/// <param name="result">Result.</param>
/// <param name="pointConnection">Point connection.</param>
private void FindMinLoops(List<CShatterEdge> input, ref List<List<CShatterEdge>> result, ref CShatterEdge[,] pointConnection)
{
	// The matrix side comes from the element count, so 2500 elements give 50. Each round rebuilds
	// the matrix from the edges still in input, takes the first edge, finds the shortest hop path
	// back between its ends without using that edge, and removes the path as one loop, until input
	// is empty.
	int length = pointConnection.Length;
	length = (int)Mathf.Sqrt(length);
	while(input.Count > 0)
	{
		var inputCount = input.Count;
		for (int i = 0; i < length; ++i)
		{
			for (int j = 0; j < length; ++j)
			{
				pointConnection[i, j] = null;
			}
		}
		
		for (int i = 0; i < inputCount; ++i)
		{
			var tempEdge = input[i];
			pointConnection[tempEdge.point0.index, tempEdge.point1.index] = tempEdge;
			pointConnection[tempEdge.point1.index, tempEdge.point0.index] = tempEdge;
			// Distances and predecessors are reset for every point still in play, so each
			// shortest-path run starts clean.
			tempEdge.point0.lastPoint = null;
			tempEdge.point0.minDist = float.MaxValue;
			tempEdge.point1.lastPoint = null;
			tempEdge.point1.minDist = float.MaxValue;
		}
		var firstEdge = input[0];
		var path = new List<CShatterEdge>();
		ConstructMinDistance(firstEdge, allPoints, ref pointConnection, length);
		input.RemoveAt(0);
		path.Add(firstEdge);
		
		// Following lastPoint from point1 leads back to point0, which has no predecessor; if
		// point1 was unreachable, its lastPoint is null and the loop holds only the first edge.
		var lastPoint = firstEdge.point1;
		while (lastPoint.lastPoint != null)
		{
			var tempEdge = pointConnection[lastPoint.index, lastPoint.lastPoint.index];
			path.Add(tempEdge);
			input.Remove(tempEdge);
			lastPoint = lastPoint.lastPoint;
		}
		result.Add(path);
	}
}

/// <summary>
/// 绘制该多边形外边界一段的距离图(Dj)
/// </summary>
/// <param name="edge">Edge.</param>
/// <param name="allPoints">All points.</param>
/// <param name="pointConnection">Point connection.</param>
/// <param name="number">Number.</param>
public void ConstructMinDistance(CShatterEdge edge, List<CShatterPoint> allPoints, ref CShatterEdge[,] pointConnection, int number)
{
	// Breadth-first search from point0 with unit edge weights, so minDist is a hop count and
	// lastPoint a predecessor. The edge itself is taken out first to force a path around it.
	// Example for square 0-1-2-3 and edge (0,1): point 3 gets distance 1, point 2 gets 2 and point
	// 1 gets 3, so the chain from 1 runs 2, 3, 0.
	var startIndex = edge.point0.index;
	var targetIndex = edge.point1.index;
	edge.point0.minDist = 0;
	var nextIndex = new List<int>();
	nextIndex.Add(startIndex);
	var usedIndex = new List<int>();
	// Keeps the edge so its matrix cell can be put back afterwards.
	var self = pointConnection[startIndex, targetIndex];	
	pointConnection[startIndex, targetIndex] = null;//去掉自己的连通情况
	pointConnection[targetIndex, startIndex] = null;	
	while (nextIndex.Count > 0)
	{
		var index = nextIndex[0];
		nextIndex.RemoveAt(0);
		usedIndex.Add(index);
		var centerPoint = allPoints[index];		
		for (int i = 0; i < number; ++i)
		{
			var edgeRef = pointConnection[index, i];
			if (edgeRef != null)
			{
				CShatterPoint pointRef;
				if (edgeRef.point0.index == index)
				{
					pointRef = edgeRef.point1;
				}else
				{
					pointRef = edgeRef.point0;
				}
				if (!usedIndex.Contains(pointRef.index))
				{		
					if (pointRef.minDist > centerPoint.minDist + 1)
					{
						pointRef.minDist = centerPoint.minDist + 1;
						pointRef.lastPoint = centerPoint;
					}
					if (!nextIndex.Contains(pointRef.index))
					{
						nextIndex.Add(pointRef.index);
					}
				}
			}
		}
	}
	if (!(edge.point1.minDist < float.MaxValue))
	{
		Debug.Log("No Edge!! "+ edge.point0.index + "--" + edge.point1.index);
	}
	pointConnection[startIndex, targetIndex]= self;
}

/// <summary>
/// 把边界和内部（边界可分，边界和内部可分）拼接成一个多边形，但是这个多边形有可能不是严格简单的
/// </summary>
/// <param name="borderPoint">Border point.</param>
/// <param name="innerPoint">Inner point.</param>
/// <param name="paraEdges">Para edges.</param>
/// <param name="intResList">Int res list.</param>
/// <param name="preSetPoly">Pre set poly.</param>
public void AdvanceFloodGood(List<CShatterPoint> borderPoint, List<CShatterPoint> innerPoint, List<CShatterEdge> paraEdges, ref List<PolyStruct> intResList, PolyStruct preSetPoly)
{
	// Cuts a region into polygons from border points (indices 0 to borderCount - 1), inner points
	// placed after them, and a preset loop; point indices must match their position in the
	// combined list. Border polygons are searched first on a restricted graph. Inner polygons are
	// then grown from the inner points those polygons touch, and each polygon found consumes one
	// unit of capacity on every edge it uses.
	if (preSetPoly == null)
	{
		Debug.LogError("Set Poly please!!!");
		return;
	}
	var borderPointCount = borderPoint.Count;
	var pointCount = borderPoint.Count + innerPoint.Count;
	var connection = new int[pointCount, pointCount];
	var connection12 = new int[pointCount, pointCount];
	var edgeCount = paraEdges.Count;
	var preSetPo = preSetPoly;
	for (int i = 0; i < edgeCount; ++i)//建立当前多边形绘制的索引
	{
		var tempEdge = paraEdges[i];
		var index1 = tempEdge.point0.index;
		var index2 = tempEdge.point1.index;
		// Capacities in connection: a border-to-border edge can bound one polygon, and any edge
		// with an inner end can bound two, one per side.
		if (index1 < borderPointCount && index2 < borderPointCount)
		{
			connection[index1, index2] = 1;
			connection[index2, index1] = 1;
			connection12[index1, index2] = 1;
			connection12[index2, index1] = 1;
		}else
		{
			connection[index1, index2] = 2;
			connection[index2, index1] = 2;
			// connection12 keeps only edges among border and preset points, with capacity 1 when
			// both ends lie on the preset loop and 2 otherwise; edges that reach other inner
			// points are left out of the border search.
			if (index1 < borderPointCount || preSetPo.edgeIndex.Contains(index1))
			{
			   if (index2 < borderPointCount || preSetPo.edgeIndex.Contains(index2))
				{
					if (preSetPo.edgeIndex.Contains(index1) && preSetPo.edgeIndex.Contains(index2))
					{
						connection12[index1, index2] = 1;
						connection12[index2, index1] = 1;
					}else
					{
						connection12[index1, index2] = 2;
						connection12[index2, index1] = 2;
					}
				}
			}
		}
	}
	
	// Every consecutive pair of the preset loop, wrapping at the end, must already be an edge;
	// otherwise the method logs and returns without results.
	var preSetLength = preSetPoly.edgeIndex.Count;
	for (int i = 0; i < preSetLength; ++i)
	{
		var index1 = preSetPoly.edgeIndex[i];
		var index2 = preSetPoly.edgeIndex[(i + 1) % preSetLength];
		if (connection[index1, index2] <= 0)
		{
			Debug.LogError(index1 + " not connect " + index2);
			return;
		}
	}
	var borderPolys = new List<PolyStruct>();
	var tempList = new List<CShatterPoint>();
	tempList.AddRange(borderPoint);
	tempList.AddRange(innerPoint);	
	SearchBorderPolys(borderPointCount, tempList, ref connection12, pointCount, preSetPo, ref borderPolys);
	edgeCount = borderPolys.Count;
	
	var remainedVertex = new List<int>();
	// Each border polygon uses one unit of capacity on each of its edges, and its inner points
	// become the starting frontier for SearchInnerPolys.
	for (int i = 0; i < edgeCount; ++i)
	{
		var tempPoly = borderPolys[i];
		preSetLength = tempPoly.edgeIndex.Count;
		for (int j = 0; j < preSetLength; ++j)
		{
			var index1 = tempPoly.edgeIndex[j];
			var index2 = tempPoly.edgeIndex[(j + 1) % preSetLength];
			connection[index1, index2]--;
			connection[index2, index1]--;
			if (index1 >= borderPointCount)
			{
				if (!remainedVertex.Contains(index1))
				{
					remainedVertex.Add(index1);
				}
			}
			if (index2 >= borderPointCount)
			{
				if (!remainedVertex.Contains(index2))
				{
					remainedVertex.Add(index2);
				}
			}
		}
		intResList.Add(tempPoly);
	}
	
	SearchInnerPolys(remainedVertex, connection, ref intResList, pointCount, tempList);
}

/// <summary>
/// 分解一个多边形成为分割，可选是否包含border
/// </summary>
/// <returns>The border polygon.</returns>
/// <param name="polyData">发现的边界几何体列表</param>
/// <param name="containBorder">是否包含边界限定</param>
/// <param name="borderVertexCount">Border vertex count.分割一个旧多边形后(放在了结尾),多边形原来的点数量.</param>
/// <param name="allPointNumber">All point number.所有点集合的数量.</param>
/// <param name="groupNumber">Group number.分割为几个组（每个组合并可合并的邻面）</param>
/// <param name="inGroupCount">In group count.  每个组每次合并后，最多可合并几个面（几个多边形后合并新的）</param>
/// <param name="res">Res.输出结果</param>
public void SearchGroupBorder(List<PolyStruct> polyData, bool containBorder, int borderVertexCount, int allPointNumber, int groupNumber, int inGroupCount, ref List<PolyStruct> res)
{
	var originData = new List<PolyStruct>(polyData);
	res.Clear();
	var polyCount = originData.Count;
	// With containBorder false, a polygon is dropped if any of its edges joins two border
	// vertices.
	if (!containBorder)
	{
		for (int i = polyCount - 1; i >= 0; --i)
		{
			var poly = originData[i];
			var polyEdgeCount = poly.edgeIndex.Count;
			for (int j = 0; j < polyEdgeCount; ++j)
			{
				if (poly.edgeIndex[j] < borderVertexCount && poly.edgeIndex[(j+1) % polyEdgeCount] < borderVertexCount)
				{
					originData.RemoveAt(i);
					break;
				}
			}
		}
	}
	//建立整个点集合是否存在直接相邻的索引表，
	//(思考：为什么我平时不喜欢用图而喜欢用邻接表呢，
	//这种连通性判定，要遍历点数量，点数量越大，判定效率越下降）
	var adjacant = new int[allPointNumber, allPointNumber];
	var adjacantPolys = new List<PolyStruct>[allPointNumber, allPointNumber];
	for (int i = 0; i < allPointNumber; ++i)
	{
		for (int j = 0; j < allPointNumber; ++j)
		{
			adjacant[i, j] = 0;
			adjacantPolys[i, j] = new List<PolyStruct>();
		}
	}

	polyCount = originData.Count;
	for (int i = polyCount - 1; i >= 0; --i)
	{
		var poly = originData[i];
		var polyEdgeCount = poly.edgeIndex.Count;
		for (int j = 0; j < polyEdgeCount; ++j)
		{
			var index1 = poly.edgeIndex[j];
			var index2 = poly.edgeIndex[(j+1) % polyEdgeCount];
			var count = adjacant[index1, index2] + 1;
			adjacant[index1, index2] = count;
			adjacant[index2, index1] = count;
			adjacantPolys[index1, index2].Add(poly);
			adjacantPolys[index2, index1].Add(poly);
		}
	}
	//整个索引处理完毕，开始并面判定（平均做的好自动合并为分割，N次）

	var groupLoop = polyData.Count + 1;
	var tempGroup = 0;
	while (groupLoop > 0)//用于防止死循环
	{		
		groupLoop--;
		bool findEdge = false;
		int p0 = -1;
		int p1 = -1;
		//搜索一个步长为一的点
		for (int i = 0; i < allPointNumber; ++i)
		{
			for (int j = 0; j < i; ++j)
			{
				if (adjacant[i, j] == 1)
				{
					p0 = i;
					p1 = j;
					findEdge = true;
					break;
				}
			}
			if (findEdge)
			{
				break;
			}
		}
		if (p0 < 0 || p1 < 0)	//死循环检测
		{
			continue;
		}
		var singleEdge = adjacantPolys[p0, p1][0];//步长 1 点的那个多边形，
		EasyRemove(ref adjacant, ref adjacantPolys, ref singleEdge);
		
		var collectPoly = new List<PolyStruct>();
		collectPoly.Add(singleEdge);
		var bfsQueue = new List<PolyStruct>();
		bfsQueue.Add(singleEdge);
		//头部检测，是否自单个元素就可以组成一个组，
		if (collectPoly.Count < inGroupCount || tempGroup == groupNumber -1)
		{
			while (bfsQueue.Count > 0)
			{
				var tempPoly = bfsQueue[0];
				bfsQueue.RemoveAt(0);
				//检测该单个多边形是否存在可选邻面，合并，检测合并后形状
				var tempPolyEdgeCount = tempPoly.edgeIndex.Count;
				
				for (int i = 0; i < tempPolyEdgeCount; ++i)
				{
					var index1 = tempPoly.edgeIndex[i];
					var index2 = tempPoly.edgeIndex[(i + 1) % tempPolyEdgeCount];
					// A positive count means another remaining polygon shares this edge.
					if (adjacant[index1, index2] > 0)	//存在可以合并的多边形（只要还有可以合并的，就继续检测，
					{
						var tempArray = adjacantPolys[index1, index2];
						var adjacentPoly = tempArray[0];
						EasyRemove(ref adjacant, ref adjacantPolys, ref adjacentPoly);
						bfsQueue.Add(adjacentPoly);					
						collectPoly.Add(adjacentPoly);
						if (tempGroup >= groupNumber - 1)
						{
							continue;
						}
						
						if (collectPoly.Count >= inGroupCount)		//里面总多边形的数量限定
						{
							break;
						}
					}
				}
				if (tempGroup != groupNumber -1)
				{
					if (collectPoly.Count >= inGroupCount)
					{
						break;
					}
				}
			}
		}
		//进行一次存贮记录
		var collectCount = collectPoly.Count;
		var tempPolyStruct = new PolyStruct();
		tempPolyStruct.edgeIndex = new List<int>();
		// The stored group lists positions in polyData, not vertex indices.
		for (int i = 0; i < collectCount; ++i)
		{
			tempPolyStruct.edgeIndex.Add(polyData.IndexOf(collectPoly[i]));
		}
		res.Add(tempPolyStruct);
		tempGroup ++;
	
	}
	//一次分割检测完毕，记录下来（作为分割面，下次检测的时候不要越过这个面进行检测）
	
}

/// <summary>
/// Takes a polygon out of the adjacency tables: each of its edges loses one from the shared count,
/// and the polygon leaves that edge's list. The list is then stored in both directions, so the two
/// cells share one list object from then on.
/// </summary>
private void EasyRemove(ref int[,] connection, ref List<PolyStruct>[,] array, ref PolyStruct poly)
{
	var number = poly.edgeIndex.Count;
	for (int i = 0; i < number; ++i)
	{
		var index1 = poly.edgeIndex[i];
		var index2 = poly.edgeIndex[(i+1) % number];
		connection[index1, index2]--;
		connection[index2, index1] = connection[index1, index2];
		var polyList = array[index1, index2];
		if (polyList.Contains(poly))
		{
			polyList.Remove(poly);
			array[index1, index2] = polyList;
			array[index2, index1] = polyList;
		}
	}
}

/// <summary>
/// Finds border polygons. For each edge with capacity left, it cuts the edge, looks for the
/// smallest-area cycle from one end back to the other, and restores the edge. On success it records
/// the cycle and takes one unit of capacity from each of the cycle's edges, floored at 0.
/// </summary>
public void SearchBorderPolys(int borderCount, List<CShatterPoint> parPoints, 
			ref int [,]connections, int width, PolyStruct preSetCircle,
			ref List<PolyStruct> result)
{	
	//simply check
	var prePolyCount = borderCount + preSetCircle.edgeIndex.Count;
	for (var i = 0; i < width; ++i)
	{
		for (var j = 0; j < i; ++j)
		{
			if (connections[i, j] > 0)
			{
				
				pointIndexSize = float.MaxValue;
				//搜索所有环
				var count = connections[i, j];
				pointStack.Clear();
				pointStack.Push(i);
				// Cutting the edge keeps the search from returning along it, so the cycle found
				// must close through other edges.
				connections[i, j] = 0;
				connections[j, i] = 0;
				var haveResTag = SearchBorderMinArea(i, parPoints, ref connections, j, width, prePolyCount);
				
				connections[i, j] = count;
				connections[j, i] = count;
				if (!haveResTag)
				{
					continue;
				}
				
				var recommend = pointIndex.edgeIndex;
				var outSide = recommend.Count;
				
				//deal with circle
				for(int k = 0; k < outSide; ++k)
				{
					var index1 = pointIndex.edgeIndex[k];
					var index2 = pointIndex.edgeIndex[(k + 1) % outSide];
					var tempCount = connections[index1, index2];
					tempCount = Mathf.Max(0, tempCount - 1);
					connections[index1, index2] = tempCount;
					connections[index2, index1] = tempCount;
				}
				var tempPoly = new PolyStruct();
				// The list is shared, not copied; a later search assigns a new list instead of
				// changing this one.
				tempPoly.edgeIndex = pointIndex.edgeIndex;
				result.Add(tempPoly);
			}
		}
	}
}

/// <summary>
/// Grows inner polygons from a frontier of points. For each frontier point and each neighbour also
/// in the frontier, the edge between them is cut and a smallest-area cycle is sought, with the
/// depth limit raised from 2 to 9 until a cycle is found, so cycles with fewer points win before
/// area is compared. Found cycles consume one unit of capacity per edge. Ends of an edge left at
/// capacity 1 join the frontier, and an end already in the frontier is dropped when it has no
/// positive edge left.
/// </summary>
private void SearchInnerPolys(List<int> borderPointIndex, int[,] pointConnect, 
                              		ref List<PolyStruct> intResList, int width, List<CShatterPoint> fallPoint)
{
	
	while (borderPointIndex.Count > 0)
	{
		var index = borderPointIndex[0];
		borderPointIndex.RemoveAt(0);
		if ( pointIndex == null)
		{
			pointIndex = new PolyStruct() {};
		}
		for (int i = 0; i < width; ++i)
		{
			if (pointConnect[index, i] > 0)	//存在通路
			{
				if (borderPointIndex.Contains(i))//通路是边缘环的一部分
				{					
					//变换连接，使得不会往回找
					var count = pointConnect[index, i];
					pointConnect[index, i] = 0;
					pointConnect[i, index] = 0;
					pointIndex.edgeIndex = null;
					
					pointStack.Clear();
					pointStack.Push(index);
					
					pointIndexSize = float.MaxValue;
					// Depth 2 allows one point between the two ends, which gives a triangle; depth
					// 9 allows cycles of up to ten points.
					var haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 2);
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 3);
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 4);						
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 5);						
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 6);						
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 7);						
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 8);						
					}
					if (!haveResTag)
					{
						pointIndexSize = float.MaxValue;
						haveResTag = SearchBorderMinArea(index, fallPoint, ref pointConnect, i, width, 9);						
					}
					//恢复还在递归层次之上的连接
					pointConnect[index, i] = count;
					pointConnect[i, index] = count;
					
					if (haveResTag)
					{
						var temp = new PolyStruct();
						temp.edgeIndex = pointIndex.edgeIndex;
						intResList.Add(temp);
						for (int j = 0, imax = temp.edgeIndex.Count; j < imax; ++j)
						{
							var index1 = temp.edgeIndex[j];
							var index2 = temp.edgeIndex[(j + 1) % imax];
							var oCount = pointConnect[index1, index2];
							oCount--;
							// Capacity 1 left means the edge can still bound one more polygon, so
							// its ends must be searched again.
							if (oCount == 1)
							{
								if (!borderPointIndex.Contains(index1))
								{
									borderPointIndex.Add(index1);
								}
								else if (!CheckPointConnection(index1, pointConnect, width))
								{
									borderPointIndex.Remove(index1);
								}
								if (!borderPointIndex.Contains(index2))
								{
									borderPointIndex.Add(index2);
								}else if (!CheckPointConnection(index2, pointConnect, width))
								{
									borderPointIndex.Remove(index2);
								}
							}else if (oCount < 0)
							{
								oCount = 0;
							}
							pointConnect[index1, index2] = oCount;
							pointConnect[index2, index1] = oCount;
						}
					}
				}
			}
		}
	}
}

/// <summary>
/// Returns true when the point has any neighbour with positive capacity; the row scan takes width
/// steps.
/// </summary>
public bool CheckPointConnection(int index, int[,] connect, int width)
{
	for (var i = 0; i < width; ++i)
	{
		if (connect[index, i] > 0)
		{
			return true;
		}
	}
	return false;
}

/// <summary>
/// A depth-limited search like SearchBorderMinArea, but without the area test: each time dest is
/// reached, pointIndex takes the current stack as its loop, so the last path found wins.
/// </summary>
private bool SearchBorderAdvance(int value, ref int[,] dataMap, int dest, int width, int depth)
{
	
	if (depth <= 0)
	{
		return false;
	}
	bool res = false;
	for (int i = 0; i < width; ++i)
	{
		if (dataMap[value, i] > 0)
		{
			if (i == dest)
			{
				pointStack.Push(dest);
				var temp = new List<int>(pointStack);
				var countTemp = temp.Count;
				pointIndex.edgeIndex = temp;
				res = true;
			}else if (!pointStack.Contains(i))
			{
				var tempValue = dataMap[value, i];
				// Zeroing the edge while the search is below it keeps the path from using the same
				// edge twice; the edge is restored on the way back.
				dataMap[value, i] = 0;
				dataMap[i, value] = 0;
				if (pointStack.Count > 0 && pointStack.Peek() == i)
				{
					Debug.LogError("what the fuck  " + i);
				}
				pointStack.Push(i);
				res |= SearchBorderAdvance(i, ref dataMap, dest, width, depth - 1);
				pointStack.Pop();
				dataMap[value, i] = tempValue;
				dataMap[i, value] = tempValue;
			}
		}
	}
	return res;
	
}

/// <summary>
/// Depth-first search for cycles from value to dest through positive-capacity edges, within depth
/// steps and without repeating a point. Each cycle that reaches dest is scored by the absolute
/// shoelace sum in the XZ plane, and the smallest one replaces pointIndex. Returns true if any call
/// in the tree improved the best.
/// </summary>
private bool SearchBorderMinArea(int value, List<CShatterPoint> fpoints, ref int[,] dataMap, int dest, int width, int depth)							
{
	
	if (depth <= 0)
	{
		return false;
	}
	bool res = false;
	for (int i = 0; i < width; ++i)
	{
		if (dataMap[value, i] > 0)
		{
			if (i == dest)
			{
				pointStack.Push(dest);
				// A Stack enumerates from top to bottom, so the list starts at dest and runs back
				// to the start point, which is a valid cyclic order.
				var temp = new List<int>(pointStack);
				var countTemp = temp.Count;
				var allArea = 0.0f;
				// Shoelace sum: for the square (0,0), (1,0), (1,1), (0,1) the terms are 0, 1, 1,
				// 0, giving 2, which is twice the area. The sign depends on direction, so only the
				// absolute value is compared.
				for (var j = 0; j < countTemp; ++j)
				{
					var pos0 = fpoints[temp[j]].position;
					var pos1 = fpoints[temp[(j+1) % countTemp]].position;
					allArea += (pos0.x * pos1.z - pos0.z * pos1.x);
				}
				if (Mathf.Abs(allArea) < pointIndexSize)
				{
					pointIndexSize = Mathf.Abs(allArea);
					pointIndex.edgeIndex = temp;
					res = true;
				}
				// dest is popped again so the search can continue through other neighbours.
				pointStack.Pop();
			}else if (!pointStack.Contains(i))
			{
				var tempValue = dataMap[value, i];
				dataMap[value, i] = 0;
				dataMap[i, value] = 0;
				if (pointStack.Count > 0 && pointStack.Peek() == i)
				{
					Debug.LogError("what the fuck  " + i);
				}
				pointStack.Push(i);
				res |= SearchBorderMinArea(i, fpoints, ref dataMap, dest, width, depth - 1);
				pointStack.Pop();
				dataMap[value, i] = tempValue;
				dataMap[i, value] = tempValue;
			}
		}
	}
	return res;	
}

#endregion

		
		#region DebugMethod
		/// <summary>
		/// Logs the list as one colon-separated line; a null list is ignored.
		/// </summary>
		public void DebugArr(List<int> arr)
		{
			if (arr != null)
			{
				var length = arr.Count;
				string value = string.Empty;
				for (int i = 0; i < length; ++i)
				{
					value += ":" + arr[i];
				}
				Debug.Log(value);
			}
		}

		public void DoDebug()
		{	
		}
		
		/// <summary>
		/// Compares two index loops as cycles. Null lists or different counts give false; otherwise
		/// b is read at a rotation offset against a, first forwards and then, if that fails,
		/// backwards.
		/// </summary>
		public bool CompareIntArray(PolyStruct a, PolyStruct b)
		{
			if (a.edgeIndex != null && b.edgeIndex != null)
			{
				var length = a.edgeIndex.Count;
				if (b.edgeIndex.Count != length)
				{
					return false;
				}
				var insert = 0;
				var equalCount = false;
				for (var i = 0; i < length; ++i)
				{
					if (a.edgeIndex[0] != b.edgeIndex[insert])
					{						
						insert = (insert + 1) % length;
						equalCount = true;
					}
				}
				if (equalCount)
				{
					var equal = true;	
					
					for(var i = 0; i < length; ++i)
					{
						if (a.edgeIndex[i] != b.edgeIndex[(insert + i) % length])
						{
							equal = false;
						}
					}
					if (!equal)
					{
						equal = true;
						for(var i = 0; i < length; ++i)
						{
							if (a.edgeIndex[i] != b.edgeIndex[(insert - i + length) % length])
							{
								equal = false;
								break;
							}
						}
						return equal;
					}
					return equal;
				}
				return false;
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Maps a wall coordinate (along the edge, up the wall) through the side frame and returns
		/// its x and z.
		/// </summary>
		private Vector2 GetSideUV(Vector2 uv1)
		{			
			var uv = uv1.x * sideUvX + uv1.y * sideUvY + sideUvCenter;
			return new Vector2(uv.x , uv.z );
		}
		
		/// <summary>
		/// Wraps x into [0, |max - min|) measured from min and returns that offset, not a value
		/// inside the range. Example: x 7, min 2, max 5 gives 5 - 3 = 2; x 0 gives -2, the cast
		/// truncates toward zero, and adding 3 gives 1.
		/// </summary>
		private float LoopClamp(float x, float min, float max)
		{
			var inputDim = x - min;
			var minTemp = Mathf.Min(min, max);
			var maxTemp = Mathf.Max(min, max);
			var loopDim = maxTemp - minTemp;
			var loopValue = inputDim / loopDim;
			var intPart = (int) loopValue;
			inputDim -= intPart * loopDim;
			if (inputDim < 0)
			{
				inputDim += loopDim;
			}
			
			return inputDim;
		}
		
		/// <summary>
		/// Builds the wall band of one layer. Each edge gets its own quad from point0 of that edge
		/// to point0 of the next edge, so the edges must be ordered around the polygon. Corners are
		/// not shared between quads, so the walls keep flat normals. The vertex layout is 2n bottom
		/// vertices in pairs per edge, followed by their 2n top copies.
		/// </summary>
		public void CreateSideMesh(CShatterPoly poly, float height, 
				out List<Vector3> resPoint, out List<int> triangle, out List<Vector2> uvs, 
				bool isOutSide, bool haveVertexColor, Color vertexColor, bool isMultiLayer = false, int layerCount = 1, int currentLayer = 0, List<int> ignoredList = null)
		{			
			// When isMultiLayer is false, layerCount is used as given; callers pass 1 in that
			// case.
			if (isMultiLayer)
			{
				layerCount = Mathf.Max(1, layerCount);
			}
			currentLayer = Mathf.Max(currentLayer, 0);
			var layerThick = height / layerCount;
			resPoint = new List<Vector3>();
			triangle = new List<int>();
			uvs = new List<Vector2>();
			var pointRefCount = poly.edges.Count;
			var outPoint = new List<Vector3>();
			var uvsTemp = new List<Vector2>();
			
			// Example for height 1, two layers and currentLayer 1: layerThick is 0.5, the band
			// runs from y 0 to 0.5, and v runs from 0.5 to 1.
			var axisTop = currentLayer * layerThick - height / 2f;
			var uvHeightRate = 1f / layerCount;
			var uvHeightOffset = currentLayer * uvHeightRate;
			var uvHeightTop = uvHeightOffset + uvHeightRate;
			for (int i = 0; i < pointRefCount; ++i)
			{
				var point1 = poly.GetPoint0(i % pointRefCount);
				var point2 = poly.GetPoint0((i + 1) % pointRefCount);
				
				float uvY = 1f;
				// u is 0 at the start of the edge and 1 at its end, so the texture spans each wall
				// segment once.
				var a1 = (new Vector2(0f, uvHeightOffset));
				var a2 = (new Vector2(uvY, uvHeightOffset));
				uvsTemp.Add(a1); //get the scale
				uvsTemp.Add(a2);
				
				var p1 = point1.position;
				p1.y = axisTop;
				var p2 = point2.position;
				p2.y = axisTop;
				outPoint.Add(p1);
				outPoint.Add(p2);
			}	
			var pointCount = pointRefCount * 2;
			resPoint.AddRange(outPoint);
			// Top vertices follow in the same order, so the top of vertex i is i + 2n.
			for (int i = 0; i < pointCount; ++i)
			{
				var point = outPoint[i];
				point.y += layerThick;
				resPoint.Add(point);
				var uv = uvsTemp[i];
				uv.y = uvHeightTop;
				uvsTemp.Add(uv);
			}
			
			var count = uvsTemp.Count;
			for (int i = 0; i < count; ++i)
			{
				var uv = uvsTemp[i];
				uvs.Add(GetSideUV(uv));
			}
			
			var ignoredEnabled = false;
			if (ignoredList != null && ignoredList.Count > 0)
			{
				ignoredEnabled = true;
			}			
			
			// For edge e = i/2, num1 and num2 are its bottom ends and num3 and num4 its tops. The
			// outside pair (num3, num4, num2) and (num3, num2, num1) is reversed for inner walls,
			// so hole walls face into the hole. ignoredList holds the edge positions e to leave
			// open.
			for (int i = 0; i < pointRefCount * 2; i+= 2)
			{
				if (ignoredEnabled)
				{
					if (ignoredList.Contains(i/2))
					{
						continue;
					}
				}
				int num1 = i;
				int num2 = (i + 1) % (pointRefCount * 2);
				int num3 = i + 2 * pointRefCount;
				int num4 = (i + 1) % (pointRefCount * 2) + 2 * pointRefCount;
				if (isOutSide)
				{
					triangle.Add(num3);
					triangle.Add(num4);
					triangle.Add(num2);
					
					triangle.Add(num3);
					triangle.Add(num2);
					triangle.Add(num1);
				}else
				{
					triangle.Add(num4);
					triangle.Add(num3);
					triangle.Add(num2);
					
					triangle.Add(num2);
					triangle.Add(num3);
					triangle.Add(num1);
				}
			}
		}
		
		/// <summary>
		/// Appends a mesh part, shifting its triangle indices by the vertex count taken before the
		/// append. Example: with 8 existing vertices, a triangle (0, 1, 2) becomes (8, 9, 10). uvs
		/// must stay parallel to points.
		/// </summary>
		public void MeshAppend(ref List<Vector3> point, ref List<int> triangle, ref List<Vector2> uvs, List<Vector3> addPoint, int [] addTriangles, List<Vector2> addUvs)
		{
			var offset = point.Count;
			var triCount = addTriangles.Length;
			for (int i = 0; i < triCount; ++i)
			{
				triangle.Add(addTriangles[i] + offset);
			}
			point.AddRange(addPoint);
			uvs.AddRange(addUvs);
		}
		
		/// <summary>
		/// Same as the array overload, for a List of indices.
		/// </summary>
		public void MeshAppend(ref List<Vector3> point, ref List<int> triangle, ref List<Vector2> uvs, List<Vector3> addPoint, List<int> addTriangles, List<Vector2> addUvs)
		{
			var offset = point.Count;
			var triCount = addTriangles.Count;
			for (int i = 0; i < triCount; ++i)
			{
				triangle.Add(addTriangles[i] + offset);
			}
			point.AddRange(addPoint);
			uvs.AddRange(addUvs);
		}
		
		/// <summary>
		/// Planar UV from x and z: ((x - offSet.x) * scale, (z - offSet.y) * scale). For example,
		/// (3, y, 5) with offset (1, 1) and scale 0.5 gives (1, 2).
		/// </summary>
		public List<Vector2> GenerateUv(List<Vector3> uv, Vector2 offSet, float scale)
		{
			var res = new List<Vector2>();
			var count = uv.Count;
			for (int i = 0; i < count; ++i)
			{
				var temp = uv[i];
				res.Add(new Vector2((temp.x - offSet.x) * scale, (temp.z - offSet.y) * scale));
			}
			return res;
		}
	}
}
