public enum EmiterDirection
{ 
	/// <summary>
	/// Sphere is 0, so a default value means a spherical emitter.
	/// </summary>
	Sphere,//球形发射器
	Circle,//环形发射器
	ContantDir//恒定方向发射器
}
