using UnityEngine;

/// <summary>
/// this enum type list , we used all types to Toggle this sdk object to work .
/// </summary>
public enum ADCVideoZoneType   
{
	/// <summary>
	/// Values are set explicitly, so reordering members keeps each number.
	/// </summary>
	None			=0 , 
	Interstitial	=1 ,
	V4VC            =2 

}
