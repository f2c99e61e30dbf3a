/// <summary>
/// 关卡难度
/// </summary>
public enum CMissionHard
{
    /// <summary>
    /// d1 is 0 and the default; d5 is 4.
    /// </summary>
    d1,
    d2,
    d3,
    d4,
    d5
}
