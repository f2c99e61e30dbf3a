using System.Collections.Generic;

public class StgDataConfigure
{
	public string configureName = string.Empty;
	public int baseReward = 0;
	// the stage's events, run in turn by HeroController (stages made of a logic graph have none)
	public List<StgEventAbs> evtList = new List<StgEventAbs>();
}
