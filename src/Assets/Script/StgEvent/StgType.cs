public enum StgType
{ 
    /// <summary>
    /// Explicit values 0 to 3; TEvent is the default.
    /// </summary>
    TEvent      =0,                 // 事件
    TTime       =1,                 // 时间
    TKill       =2,                 // 杀敌
    THeadshot   =3                  // 爆头
}
