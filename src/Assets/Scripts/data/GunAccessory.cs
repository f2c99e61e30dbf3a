public class GunAccessory
{
	public float dmg = 0f;
	public float frate = 0f;
	public float reloadTime = 0f;
	public float clipVolume = 0f;
	public float stable = 0f;
	public float zoom = 0f;
	public float upgradeCash = 0f;
	public float upgradeGold = 0f;
	public float upgradeTime = 0f;

	// the stats of both together; the price stays that of this one
	public GunAccessory Add(GunAccessory other)
	{
		GunAccessory result = (GunAccessory)MemberwiseClone();
		result.dmg += other.dmg;
		result.frate += other.frate;
		result.reloadTime += other.reloadTime;
		result.clipVolume += other.clipVolume;
		result.stable += other.stable;
		result.zoom += other.zoom;
		return result;
	}
}
