using UnityEngine;

public enum CTweenFunction	
{
	/// <summary>
	/// Values follow declaration order from 0, so inserting a member shifts every later value.
	/// </summary>
	LINEAR ,				//线性补间
	EASE_IN ,				//平滑起
	EASE_OUT ,				//平滑止
	EASE_INOUT ,			//平滑起止
	EASE_SINE_IN ,			//正弦起
	EASE_SINE_OUT ,			//正弦止
	EASE_SINE_IN_OUT ,		//正弦起止
	ELASTIC_IN ,			//弹性起
	ELASTIC_OUT ,			//弹性止
	ELASTIC_IN_OUT ,		//弹性起止
	BOUNCE_IN ,				//反弹起
	BOUNCE_OUT ,			//反弹止
	BOUNCE_IN_OUT ,			//反弹起止
	BACK_IN ,				//回退起
	BACK_OUT ,				//回退止
	BACK_IN_OUT ,			//回退起止
	EXPONENTIAL_IN ,		//指数起
	EXPONENTIAL_OUT ,		//指数止
	EXPONENTIAL_IN_OUT,		//指数起止
	DAMP_OUT ,				//阻尼
	DAMP_IN ,               // 阻尼(反向)

    DAMP_SELF_IN ,           // 反距离阻尼 + 自增速
    DAMP_SELF_OUT ,     // 距离阻尼+自减速


    Noise_IN,               // 噪音(加速)
    Noise_IN_OUT,       // 噪音(平滑启停)
    Noise_OUT,          // 噪音(减速)
}
