public class StgDataConfigure
{
	public string configureName = string.Empty;
	public int baseReward = 0;
}
