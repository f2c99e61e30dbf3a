/// <summary>
/// 关卡名
/// </summary>
public enum CMissionName
{
    /// <summary>
    /// MainLine is 0 and the default; reordering changes every later value.
    /// </summary>
    MainLine, // 主线关卡
    MoneyEasy, // 赚钱
    ACTIVITY, // 活动
    Boss,
    WeaponLearn, // 武器学习
	Sniper,
}
