using System;

/// <summary>
/// One event of a stage's event list (StgDataConfigure.evtList, run in turn by HeroController).
/// Started, it calls endDelegate once when it is over.
/// </summary>
public abstract class StgEventAbs
{
	public StgEventType type;
	public Action endDelegate;

	public abstract void Start();

	public void End()
	{
		Action end = endDelegate;
		endDelegate = null;
		if (end != null)
		{
			end();
		}
	}
}
