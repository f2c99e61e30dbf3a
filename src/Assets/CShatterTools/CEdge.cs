/*
 * Classifies how two edges cross and stores an edge as a pair of integer point references, in two
 * struct forms.
 */
using System;
using UnityEngine;

namespace CShatterSpace
{
	public enum EdgeCrossType
	{
		Intersect,
		Separate,
		Parrel,
		SuperPosition,
		PointOnPoint,
		PointOnEdge
	}

	[Serializable]
	public struct EdgeStruct
	{
		public int p0Index;
		public int p1Index;
	}
	
	public struct CEdge
	{
		public int p0;
		public int p1;
	}
}
