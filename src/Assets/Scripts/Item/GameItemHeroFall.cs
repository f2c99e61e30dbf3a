using UnityEngine;

/// <summary>
/// 角色下落，非接触
/// </summary>
public class GameItemHeroFall : StgPrefabAbs
{

}
