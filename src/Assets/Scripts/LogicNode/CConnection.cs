using System;

/// <summary>
/// A link of the logic graph: when "from" finishes it begins "to" (LogicNode.StartOutConnections).
/// </summary>
[Serializable]
public class CConnection
{
	public LogicNode from;
	public LogicNode to;
}
