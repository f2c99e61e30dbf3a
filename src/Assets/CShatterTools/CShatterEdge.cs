/*
 * Models a 2D line segment between two CShatterPoints, using only the x and z of each position and
 * ignoring y. EdgeContainPoint and EdgeNearPoint test whether a point lies on the segment within a
 * tolerance. Cross sorts the relation to another segment into an EdgeCrossType. As side outputs,
 * Cross fills intersectPoint and pointOnEdgeIndex, which callers read after it returns. The static
 * Cross, NormalizCross and Dot helpers supply the planar math that both tests rely on.
 */
using UnityEngine;
namespace CShatterSpace
{
	public class CShatterEdge
	{
		/// <summary>
		/// Tolerance used by Cross, IsLow and the parallel test, for both coordinate and sine
		/// comparisons.
		/// </summary>
		public const float min = 0.001f;
		CShatterPoint _point0;
		public CShatterPoint point1;
		public int PolyEdgeCount;
		public bool needDelete = false;

		/// <summary>
		/// Written by Cross only on some Intersect, PointOnPoint and PointOnEdge paths, so a stale
		/// value from an earlier call can remain.
		/// </summary>
		public Vector3 intersectPoint;
		public CShatterEdge(){

		}
		/// <summary>
		/// Stores the lower-index point as point0, so the same two points give the same order
		/// whichever way they are passed.
		/// </summary>
		public CShatterEdge(CShatterPoint p0,CShatterPoint p1 )
		{	
			if(p0.index > p1.index)
			{
				this.point0 = p1;
				this.point1 = p0;
			}
			else
			{
				this.point0 = p0;
				this.point1 = p1;
			}
		}
		public CShatterPoint point0
		{
			get{
				return _point0;
			}
			set{_point0 = value;}
		}
		
		/// <summary>
		/// Scratch point created once and reused by EdgeNearPoint to avoid allocating on every
		/// call.
		/// </summary>
		CShatterPoint tmpS;
		/// <summary>
		/// Set by Cross before its bounding-box check, so it keeps its value even when that check
		/// fails: 2 means this.point0 was tested, 3 this.point1, 0 other.point0 and 1 other.point1.
		/// </summary>
		public int pointOnEdgeIndex = 0;
		/// <summary>
		/// res is 0 for near point0, 1 for between the endpoints and 2 for near point1.
		/// Axis-aligned edges need an exact match on the fixed coordinate and check the interior
		/// before the ends.
		/// </summary>
		public bool EdgeContainPoint(CShatterPoint p, out int res, float minDis = 1)
		{
			Vector3 tmp =  this.point1.position - this.point0.position;
						
			if(tmp.x == 0)//垂直的线段
			{
				if(p.position.x == point0.position.x)
				{
					// d and e have opposite signs only when p lies strictly between the two
					// endpoints along the axis.
					float d = (p.position.z - point0.position.z);
					float e  = (p.position.z - point1.position.z);
					
					if(d * e < 0)
					{
						res = 1;
						return true;
					}
					if(Mathf.Abs(d) <= minDis)
					{
						res = 0;
						return true;
					}	
					if(Mathf.Abs(e) <= minDis)
					{
						res = 2;
						return true;
					}
				}
			}
			else if(tmp.z == 0)//水平的线段
			{
				if(p.position.z == point0.position.z)
				{
					float d = (p.position.x - point0.position.x);
					float e  =(p.position.x - point1.position.x);
					
					if(d * e < 0)
					{
						res = 1;
						return true;
					}
					if(Mathf.Abs(d) <= minDis)
					{
						res = 0;
						return true;
					}
					if(Mathf.Abs(e) <= minDis)
					{
						res = 2;
						return true;
					}
				}
				
			}
			else//其他形状
			{	
				// For example, with the edge from (0,0) to (2,2) and p = (1,1.1), start = (1,1.1)
				// and end = (-1,-0.9). Their dot product is -1.99, and the cross with the unit
				// direction is about -0.07, so res is 1.
				Vector3 start = p.position - point0.position;
				Vector3 end = p.position - point1.position;
				
				//端点相同
				if(Mathf.Abs(start.x) + Mathf.Abs(start.z) <= minDis/2.0f)
				{
					res = 0;
					return true;
				}
				if(Mathf.Abs(end.x) + Mathf.Abs(end.z) <= minDis/2.0f)
				{
					res = 2;
					return true;
				}				
				
				// After normalizing, the cross gives the perpendicular distance from p to the
				// line. A dot product of at most zero means p lies between the endpoints.
				tmp.Normalize();
				if(CShatterEdge.Dot(start, end) <= 0 && Mathf.Abs(CShatterEdge.Cross(start, tmp)) <= minDis)
				{
					res = 1;
					return true;
				}
				
			}
			res = 0;
			return false;
		}
		
		public bool EdgeNearPoint(Vector2 p, float distance)
		{
			if(tmpS == null)
			{
				tmpS = new CShatterPoint();
			}
			// Maps the 2D point's y onto z, because all the tests here work in the XZ plane.
			tmpS.position = new Vector3(p.x,0,p.y);
			int res; 
			return EdgeContainPoint(tmpS,out res,distance);			
		}
		
		public EdgeCrossType Cross(CShatterEdge other,bool checkIntersectPoint = false)
		{
			Vector3 e2 = other.point1.position - other.point0.position;
			Vector3 e1 = point1.position - point0.position;
			
			// Compares the sine of the angle between the edges, so the parallel test does not
			// depend on edge length.
			if(Mathf.Abs(NormalizCross(e2,e1)) <= min)//平行
			{
				Vector3 s1 =point0.position - other.point0.position;
				Vector3 s2 =point0.position - other.point1.position;
				// point0 lies on the other edge's line, so the two edges are collinear.
				if( Mathf.Abs(NormalizCross(s1,s2 )) <= min)//同线段
				{
					Vector3 ss1 = point1.position - other.point0.position;
					Vector3 ss2 = point1.position - other.point1.position;
					if(IsLow(s1)&&IsLow(ss2)||IsLow(s2)&&IsLow(ss1))
					{
						return EdgeCrossType.SuperPosition;
					}
					else
					{
						// This branch always returns, so the block after it runs only for
						// collinear edges that are not vertical, and compares x ranges instead.
						if(Mathf.Abs(e2.x) <= min)//平行于纵轴
						{
							float minZ1 = Mathf.Min(this.point1.position.z,this.point0.position.z);	
							float maxZ1 = Mathf.Max(this.point1.position.z,this.point0.position.z);
							float minZ2 = Mathf.Min(other.point1.position.z,other.point0.position.z);	
							float maxZ2 = Mathf.Max(other.point1.position.z,other.point0.position.z);	
							if(maxZ1 > minZ2 && minZ1 < maxZ2)
							{
								return EdgeCrossType.SuperPosition;
							}
							if(maxZ1 == minZ2 || minZ1 == maxZ2)
							{
								return EdgeCrossType.PointOnPoint;
							}
							return EdgeCrossType.Separate;
						}//平行于横轴
						{
							float minX1 = Mathf.Min(this.point1.position.x,this.point0.position.x);	
							float maxX1 = Mathf.Max(this.point1.position.x,this.point0.position.x);
							float minX2 = Mathf.Min(other.point1.position.x,other.point0.position.x);	
							float maxX2 = Mathf.Max(other.point1.position.x,other.point0.position.x);
							
							if(maxX1 > minX2 && minX1 < maxX2)
							{
								return EdgeCrossType.SuperPosition;
							}
							if(maxX1 == minX2 || minX1 == maxX2)
							{
								return EdgeCrossType.PointOnPoint;
							}
							return EdgeCrossType.Separate;
						}
					}
				}
				return EdgeCrossType.Parrel;
			}
			
			Vector3 start = point0.position - other.point0.position;
			Vector3 end = point1.position - other.point0.position;
			
			Vector3 start1 = other.point0.position - point0.position;
			Vector3 end1 = other.point1.position - point0.position;
			
			
			// The signs of c1 and c2 show which side of the other edge's line each of this edge's
			// endpoints lies on. c3 and c4 do the same for the other edge's endpoints.
			float c1 = Cross(start,e2);
			float c2 = Cross(end,e2);
			
			float c3 = Cross(start1,e1);
			float c4 = Cross(end1,e1);

			
			
			// Both pairs must be strictly opposite in sign, so touching at an endpoint is handled
			// further down.
			if(c1*c2 < 0 && c3*c4 < 0)
			{
				if(checkIntersectPoint)
				{
					if(e1.x == 0)
					{
						intersectPoint.x = point1.position.x;
						intersectPoint.z = e2.z/e2.x * (intersectPoint.x - other.point0.position.x) + other.point0.position.z;
					}
					else if(e2.x == 0)
					{
						intersectPoint.x = other.point1.position.x;
						intersectPoint.z = e1.z/e1.x * (intersectPoint.x - point0.position.x) + point0.position.z;
					}
					else
					{
						Vector3 k1 =Vector3.Project( start,e2);
						Vector3 k2 =Vector3.Project( end,e2);
						
						Vector3 h1 = start - k1;
						Vector3 h2 = end - k2;
						
						float m1 = h1.magnitude;
						float m2 = h2.magnitude;
						
						Vector3 p1 = other.point0.position + k1; 
						Vector3 p2 = other.point0.position + k2; 
						
						// Interpolates between the feet of the perpendiculars, weighted by the
						// distances to the line. With m1 = 1 and m2 = 3, the result lies a quarter
						// of the way from p1 to p2.
						intersectPoint = (m1 * p2 + m2 * p1)/(m1+m2);
					}
				}
				return EdgeCrossType.Intersect;
			}
			
			Vector3 eStart0 = point0.position - other.point0.position;
			Vector3 eStart1 = point0.position - other.point1.position;
			Vector3 eEnd0 = point1.position - other.point0.position;
			Vector3 eEnd1 = point1.position - other.point1.position;

			
			// Shared endpoints are checked before the point-on-edge tests, so a corner contact
			// reports PointOnPoint.
			if(IsLow(eStart0))
			{
				intersectPoint = point0.position;
				return EdgeCrossType.PointOnPoint;
			}
			if(IsLow(eStart1))
			{
				intersectPoint = point0.position;
				return EdgeCrossType.PointOnPoint;
			}
			if(IsLow(eEnd0))
			{
				intersectPoint = point1.position;
				return EdgeCrossType.PointOnPoint;
			}
			if(IsLow(eEnd1))
			{
				intersectPoint = point1.position;
				return EdgeCrossType.PointOnPoint;
			}
		
			// Only the first near-zero value in this chain is examined, and its endpoint must also
			// fall inside the other edge's bounding box.
			if(Mathf.Abs(c1) <= min )//另一段的点落在该段上
			{
				pointOnEdgeIndex =2;
				if(other.RectangeContain(this.point0))
				{
					intersectPoint = point0.position;
					return EdgeCrossType.PointOnEdge;
				}
			}
			else if( Mathf.Abs(c2) <= min)
			{
				pointOnEdgeIndex = 3;
				if(other.RectangeContain(this.point1))
				{
					intersectPoint = point1.position;
					return EdgeCrossType.PointOnEdge;
				}
			}
			else if(Mathf.Abs(c3) <= min)//该段的点落在另一段上
			{
				pointOnEdgeIndex = 0;
				if(RectangeContain(other.point0))
				{	
					intersectPoint = other.point0.position;
					return EdgeCrossType.PointOnEdge;
				}
			}
			else if( Mathf.Abs(c4) <= min)
			{
				pointOnEdgeIndex = 1;
				if(RectangeContain(other.point1))
				{
					intersectPoint = other.point1.position;
					return EdgeCrossType.PointOnEdge;
				}
			}
			

			

			return EdgeCrossType.Separate;
		}
		/// <summary>
		/// Checks that both x and z are strictly below min. y is ignored.
		/// </summary>
		bool IsLow(Vector3 p)
		{
			return Mathf.Abs(p.x) < min && Mathf.Abs(p.z) < min;
		}
		/// <summary>
		/// Gives the z-part of the cross product in the XZ plane. Its sign tells which side of q
		/// the vector p lies on.
		/// </summary>
		public static float Cross(Vector3 p, Vector3 q)
		{
			return p.x*q.z - p.z*q.x;
		}
		public static float NormalizCross(Vector3 p,Vector3 q)
		{
			Vector3 p1 = p.normalized;
			Vector3 q1 = q.normalized;
			return p1.x * q1.z - p1.z * q1.x;
		}
		public static float Dot(Vector3 p,Vector3 q)
		{
			return p.x*q.x + p.z*q.z;
		}
		/// <summary>
		/// Uses an inclusive axis-aligned bounding box. It is only a sufficient test once the point
		/// is already known to be on the line.
		/// </summary>
		public bool RectangeContain(CShatterPoint otherPoint)
		{
			float minX = Mathf.Min(point0.position.x, point1.position.x);
			float maxX = Mathf.Max(point0.position.x, point1.position.x);
			float minZ = Mathf.Min(point0.position.z, point1.position.z);
			float maxZ = Mathf.Max(point0.position.z, point1.position.z);
			if(otherPoint.position.x >= minX && otherPoint.position.x <= maxX 
			   && otherPoint.position.z >= minZ && otherPoint.position.z <= maxZ)
			{
				return true;
			}
			return false;
		}
		public string DebugString()
		{
			return "(" + point0.position + ":" + point1.position + ")";
		}
		public void DoDebug()
		{
			Debug.Log("point0 " + point0.position + " point1 " + point1.position);
		}
		public void DoDebug1()
		{
			Debug.Log(point0.index + "--" + point1.index);
			
		}

	}

}
