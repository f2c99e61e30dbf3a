using UnityEngine;

/// <summary>
/// Stay is the first member, so it is the default value.
/// </summary>
public enum BirdState
{
    Stay, // 落地
    Fly,     //飞行
    Landing, // 降落
}
