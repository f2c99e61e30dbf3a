// Stand-in for NodeCanvas's Blackboard and BBFloat: the component that tasks share their variables through, and a float task parameter that holds its value.
using System;
using UnityEngine;

public class Blackboard : MonoBehaviour
{
}

[Serializable]
public class BBFloat
{
	public float value;
}
