/// <summary>
/// 黑屏过渡状态
/// </summary>
public enum FadeInOutStatus
{
	/// <summary>
	/// Each member has an explicit integer value, running from 0 to 6 without gaps.
	/// </summary>
	In =0,
	Out =1,
	InOut =2,
	In_OutAfterCollision =3,
	InAfterCollision =4,
	OutAfterCollision =5,
	InOutAfterCollision =6
}
