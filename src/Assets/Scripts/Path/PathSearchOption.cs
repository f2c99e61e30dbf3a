namespace ZOMBIE_PATH
{
	/// <summary>
	/// Whether a path node is the one a search looks for: of type intValue (isType) or at index intValue.
	/// </summary>
	public delegate bool PathSearchOption(PathNode node, bool isType, int intValue);
}
