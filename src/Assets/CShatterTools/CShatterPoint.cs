/*
 * Serializable vertex record: a position plus bookkeeping fields (index, border flag, connection
 * count, minimum distance, previous point, edge count); the index property wraps _index.
 */
using UnityEngine;
using System;
namespace CShatterSpace
{
	[Serializable]
	public class CShatterPoint
	{
		public Vector3 position;
		public int _index;
		public bool isBorder;
		public int canConnectBorder = 0;
		public float minDist;

		public CShatterPoint lastPoint;
		public int EdgesCount;
		public CShatterPoint ()
		{
		}
		public CShatterPoint(Vector3 point)
		{
			this.position = point;
		}

		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
			}
		}
		public void DoDebug()
		{
			Debug.Log(position);
		}

	}

}
