/// <summary>
/// 值得连续更新方式类型-漫编辑器,参数
/// </summary>
public enum CValueType
{
	/// <summary>
	/// Explicit values 0 to 2; Constant is the default.
	/// </summary>
	Constant =0,
	RandomBetweenTwoValue=1,
	Curve=2
}
