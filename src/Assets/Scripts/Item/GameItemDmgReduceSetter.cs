/*
 * Reads behaviour as a number and stores it as StgZombieBornDealer.hpMul only when it is above
 * zero. Text that fails to parse leaves hpMul unchanged.
 */
using UnityEngine;

/// <summary>
/// 设置伤害计算公式System
/// </summary>
public class GameItemDmgReduceSetter : StgPrefabAbs
{
    public override void Show()
    {
        base.Show();
        float f = 0;
        try
        {
            f = float.Parse(behaviour);
        }
        catch (System.Exception)
        {
        }
        if (f > 0)
        {
            StgZombieBornDealer.hpMul = f;
        }
    }
}
