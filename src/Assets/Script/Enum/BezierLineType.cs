/*
 * Lists the four Bezier line kinds: None, Random, Plane and Constant.
 */
using System;

public enum BezierLineType 
{
	None,
	Random,
	Plane,
	Constant
}
