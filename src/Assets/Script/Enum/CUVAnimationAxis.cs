/// <summary> 
///UV动画整体走向
/// </summary>
public enum CUVAnimationAxis
{
	/// <summary>
	/// xy is 0 and the default axis pair.
	/// </summary>
	xy,
	yz,
	zx
}
