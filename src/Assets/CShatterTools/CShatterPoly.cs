/*
 * Holds a closed polygon as shared edge objects plus a parallel list of direction flags, where
 * true means an edge is walked from point0 to point1. GetPoint0 and GetPoint1 read vertices in
 * walk order, and the geometric routines go through them. OrderEdge chains loose edges into a
 * loop, then Normalize flips it so the sign of the x/z shoelace sum matches the requested winding.
 * ContainPoint counts crossings of a ray along x.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CShatterSpace
{
	public class CShatterPoly
	{
		public int id;
		public List<CShatterEdge> edges = new List<CShatterEdge>();
		/// <summary>
		/// Must match edges in length; entry i says whether edges[i] runs from point0 to point1 in
		/// the walk.
		/// </summary>
		public List<bool> edgesDir = new List<bool>();
		bool isChanged = true;
		float _dotProduct;
		public CShatterPoly ()
		{
			

			
		}
		
		/// <summary>
		/// Scratch edge that ContainPoint reuses as its test ray; it is created on first use.
		/// </summary>
		CShatterEdge edge;


		public float DotProduct
		{
			get
			{
				if(isChanged)
				{
					_dotProduct = GetDotProduct();
				}
				return _dotProduct;
			}
		}
		/// <summary>
		/// Average of the walk-order start vertices; an empty polygon gives Vector3.zero.
		/// </summary>
		public Vector3 centerPoint
		{
			get
			{
				int count = edges.Count;
				Vector3 p = Vector3.zero;
				for(int i = 0;i < count; i++)
				{
					p += GetPoint0(i).position;
				}
				if(count > 0)
				{
					p = p / count;
				}
				return p;
			}
		}
		public CShatterPoint GetPoint0(int index)
		{
			if(edgesDir[index])
			{
				return edges[index].point0;
			}
			else
			{
				return edges[index].point1;
			}
		}
		public CShatterPoint GetPoint1(int index)
		{
			if(edgesDir[index])
			{
				return edges[index].point1;
			}
			else
			{
				return edges[index].point0;
			}
		}
		public void SetPoint0(int index,CShatterPoint point)
		{
			if(edgesDir[index])
			{
				edges[index].point0 = point;
			}
			else
			{
				edges[index].point1 = point;
			}
		}
		public void SetPoint1(int index, CShatterPoint point)
		{
			if(edgesDir[index])
			{
				edges[index].point1 = point;
			}
			else
			{
				edges[index].point0 = point;
			}
		}
		public void ReduceEdge()
		{
			int count = edges.Count;
			List<CShatterPoint> points = new List<CShatterPoint>();
			int t1 = edges.Count;
			for(int i = 0;i < t1; i++)
			{
				points.Add(GetPoint0(i));
			}
			// Walks backward so that a removal only shifts higher indices, which are already
			// visited; neighbours wrap with the current count, so with 4 points, i=0 uses 3 and 1.
			for(int i = t1 - 1;i >= 0; i--)
			{
				int cCount = points.Count;
				int preIndex = (i - 1 +cCount)%cCount;
				int nextIndex = (i + 1)%cCount;
				Vector3 preP = points[preIndex].position;
				Vector3 p = points[i].position;
				Vector3 nextP = points[nextIndex].position;
				
				float t = CShatterEdge.NormalizCross((preP - p),(nextP - p));
				t = Mathf.Abs(t);
				// A vertex is dropped as nearly collinear when NormalizCross of the vectors to its
				// neighbours has an absolute value below 0.1.
				if( t < 0.1)
				{
					points.RemoveAt(i);
				}
				
			}

			int thiscount = points.Count;
			// Rebuilds the loop from new edges between the surviving points, all flagged forward.
			edges.Clear();
			edgesDir.Clear();
			for(int i = 0;i < thiscount ; i++)
			{
				CShatterEdge edge = new CShatterEdge(points[i],points[(i + 1)%thiscount]);
				edges.Add(edge);
				edgesDir.Add(true);
			}
			isChanged = true;
		
		}
		public int EdgeIndex(CShatterPoint point,bool dir)
		{
			int count = edges.Count;
			for(int i = 0; i < count; i++)
			{
				// Matches by point index, not by reference, and returns the first edge that starts
				// at that vertex, or -1.
				if(GetPoint0(i).index == point.index)
				{
					return i;
				}
			}
			return -1;
		}

		public void AddEdge(CShatterEdge edge)
		{
			isChanged = true;
			int count = edges.Count;
			edges.Add(edge);
			edgesDir.Add(true);
		}

		public void AddRange(List<CShatterEdge> fedge)
		{
			edges.AddRange(fedge);
			OrderEdge(true);
		}
		/// <summary>
		/// Reversing both lists and negating every flag walks the same loop backward.
		/// </summary>
		public void Reverse()
		{
			edges.Reverse();
			edgesDir.Reverse();
			int count = edgesDir.Count;
			for(int i = 0;i < count;i++)
			{
				edgesDir[i] = !edgesDir[i];
			}
			this._dotProduct = -_dotProduct;
		}
		
		

		/// <summary>
		/// Needs at least one edge. Each pass prepends an edge touching the chain's first vertex,
		/// flagged so that its end meets that vertex. For example, (A,B),(B,C),(C,A) becomes B to
		/// C, C to A, A to B.
		/// </summary>
		public void OrderEdge(bool edgeDir)
		{
			List<CShatterEdge> tmpEdges = new List<CShatterEdge>();
			tmpEdges.AddRange(edges);
			edgesDir.Clear();
			edges.Clear();
			
			edges.Add(tmpEdges[0]);
			edgesDir.Add(true);
			tmpEdges.RemoveAt(0);
			
			
			// At most about 400 passes, so edges that never connect cannot loop forever; leftovers
			// are discarded.
			int count = 400;
			while(tmpEdges.Count > 0)
			{
				CShatterPoint point = GetPoint0(0);
				
				for(int i = 0;i < tmpEdges.Count;i++)
				{
					CShatterEdge edge = tmpEdges[i];
					if(edge.point0.index == point.index)
					{
						tmpEdges.Remove(edge);
						edges.Insert(0,edge);
						edgesDir.Insert(0,false);
						break;
					}
					else if(edge.point1.index == point.index)
					{
						tmpEdges.Remove(edge);
						edges.Insert(0,edge);
						edgesDir.Insert(0,true);
						break;
					}
					
				}
				
				count--;
				if(count < 0)
				{
					break;
				}
			}
			isChanged = true;
			Normalize(edgeDir);
		
		}
		/// <summary>
		/// Only clears flags: edge i turns backward when its point0 is shared with the next edge.
		/// </summary>
		public void SetDirs()
		{
			int count = edges.Count;
			for(int i = 0; i < count ; i++)
			{
				CShatterEdge edge0 = edges[i];
				CShatterEdge edge1 = edges[(i + 1)%count];
				if(edge0.point0.index == edge1.point0.index
				   ||edge0.point0.index == edge1.point1.index)
				{
					edgesDir[i] = false;
				}
			}
		}

		
		public void ResetEdgeCount()
		{
			foreach(CShatterEdge edge in edges)
			{
				edge.PolyEdgeCount = 0;
			}
		}
		public void ResetDeleteTag()
		{
			foreach(CShatterEdge edge in edges)
			{
				edge.needDelete = false;
			}
		}
		/// <summary>
		/// Paired with ResetEdgeCount to count how many polygons reference each edge object.
		/// </summary>
		public void RecordEdge()
		{
			foreach(CShatterEdge edge in edges)
			{
				edge.PolyEdgeCount ++;
			}
			
		}
		/// <summary>
		/// A tag of true requires a positive DotProduct, so a zero sum with a tag of true still
		/// reverses.
		/// </summary>
		public void Normalize(bool tag)
		{
			if(tag != DotProduct > 0)
			{
				this.Reverse();
			}
		}
		/// <summary>
		/// Shoelace sum on the x/z plane, which is twice the signed area; y is ignored.
		/// </summary>
		float GetDotProduct()
		{
			if(edges.Count >= 2)
			{
				int count = edges.Count;
				float d = 0;
				for(int i = 0; i < count; i++)
				{
					Vector3 p = GetPoint0(i).position;
					int index = (i + 1) % count;
					Vector3 q = GetPoint0(index).position;
					d += p.x*q.z - q.x*p.z;
					
				}
				return d;
			}
			return 0;
		}
		
		public bool ContainPoint(Vector3 point,bool debug = false)
		{
			if(edge == null)
			{
				edge = new CShatterEdge(new CShatterPoint(),new CShatterPoint());
			}
			// The ray runs at the point's z from x = -10000 to the point; an odd crossing count
			// means inside.
			edge.point1.position = point;
			edge.point0.position = point;
			edge.point0.position.x = -10000;
			int count = edges.Count;
			int Innumber = 0;
			float dp = point.z;
			
			for(int i = 0;i < count;i++)
			{
				CShatterEdge otherEdge = edges[i];
				EdgeCrossType result = edge.Cross(otherEdge);
				if(debug)
				{
					Debug.Log("polyCheck " + result + "  " +otherEdge.point0.index + " " + otherEdge.point1.index);
				}
				if(result == EdgeCrossType.Intersect)
				{
					Innumber ++;
					
				}
				else if(result == EdgeCrossType.Parrel )
				{
					continue;
				}
				else if(result == EdgeCrossType.PointOnEdge )
				{
					// A touch counts when the edge rises in z and pointOnEdgeIndex is non-zero, or
					// when it does not rise and the index is zero.
					int p0 = 0;
					if(otherEdge.point1.position.z > otherEdge.point0.position.z)
					{
						if(edge.pointOnEdgeIndex != 0)
						{
							Innumber ++;	
						}
					}
					else
					{
						if(edge.pointOnEdgeIndex == 0)
						{
							Innumber ++;	
						}
					}
					
					
				}
				else if(result == EdgeCrossType.Separate)
				{
					continue;
				}

			}
			if(Innumber % 2 == 0)
			{
				return false;
			}
			return true;
		}
		
		public void DoDebug()
		{
			int count = edges.Count;
			string s = string.Empty;
			for(int i = 0;i < count;i++)
			{
				s += "," + GetPoint0(i).position;
			}
			Debug.Log(s);
		}
		public void DoDebug1()
		{
			int count = edges.Count;
			string s = string.Empty;
			for(int i = 0;i < count;i++)
			{
				s += "," + this.GetPoint0(i).index;
			}
			Debug.Log(s);
		}
		public void DoDebug2()
		{
			int count = edges.Count;
			string s = string.Empty;
			for(int i = 0;i < count;i++)
			{
				s += "," + this.GetPoint0(i).GetHashCode() + ":" + this.GetPoint1(i).GetHashCode();
			}
			Debug.Log(s);
			
		}
		public void DoDebug3()
		{
			int count = edges.Count;
			string s = string.Empty;
			for(int i = 0;i < count;i++)
			{
				s += "," + this.edges[i].GetHashCode();
			}
			Debug.Log(s);
		}
	}
}
