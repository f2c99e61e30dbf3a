namespace AnimationOrTween
{
	/// <summary>
	/// Condition that must be met in order to start the animation.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0 and the default value.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
