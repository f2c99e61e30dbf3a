/// <summary>
/// 子弹镜头 -状态管理
/// </summary>
public enum SniperBulletState
{
	/// <summary>
	/// Each suffix matches the state's value, and NULL sits apart at 1001.
	/// </summary>
	NULL = 1001
    ,OutGun_0 = 0// 出膛状态
    ,Move_AnimatPosition_1			// 远离炮口抛物线

	/// <summary>
	///  动画位移 , 抛物线位移 ,镜头减速 , 游戏减速
	/// </summary>
	,AnimatMove_2					    // 动画位移
    ,Camera_Slow_Stop_3				// 镜头减速

    ,ZombieDieFast_4                    //僵尸快速死亡
    ,ZombieDieSlow_5
}
