using UnityEngine;

public enum MeshEmiterFogShape
{ 
	/// <summary>
	/// Point is 0 and the default shape.
	/// </summary>
	Point,//点
	Line,//线
	Box,//盒子
	MultiPoint//多点
}
