/*
 * Base for scope overlays, with empty virtual hooks for accuracy, aiming, showing, hiding and
 * shooting. Calling a hook that a subclass does not override does nothing.
 */
using UnityEngine;

public class GameScopeAbs : RealTimeScale
{
	public virtual void SetAcc(float acc)
	{
	}

	public virtual void SetAimed(bool aimed)
	{
	}

	public virtual void Show()
	{
	}

	public virtual void Hide()
	{
	}

	public virtual void Shoot(float fireForce)
	{
	}
}
