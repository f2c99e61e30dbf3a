namespace AnimationOrTween
{
	/// <summary>
	/// Condition that must be met in order for the game object to be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs mirror Direction: -1 disables after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
