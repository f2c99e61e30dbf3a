namespace ZOMBIE_PATH
{
	/// <summary>
	/// The types of a path node (PathNode.type): a boss walks on through MOVE nodes and stops at the others.
	/// </summary>
	public static class PathNodeType
	{
		public const int MOVE = 0;
	}
}
