public enum StgEndType
{
    Normal  = 0,            // 正常
    /// <summary>
    /// Value 1 is skipped; Protect is 2.
    /// </summary>
    Protect = 2,            // 保护物体
}
