/// <summary>
/// 关卡模式
/// scene_name ====> int
/// </summary>
public enum CMissionMode
{ 
    /// <summary>
    /// Values follow declaration order from 0, so inserting a member shifts later ones.
    /// </summary>
    Kill_All_Zombie,
    Protect_Object,
    Survive_For_Time,
    Kill_Some_Zombie,
    Kill_Boss,
}
