/*
 * Zombie target whose blood is read from behaviour. If parsing fails, blood keeps its previous
 * value, and maxBlood is never changed.
 */
using UnityEngine;

/// <summary>
/// 僵尸攻击的目标，血量由behaviour设定
/// </summary>
public class ZombieTargetNull : ZombieTarget
{
    public override void Show()
    {
        if (endDelegate != null)
        {
            endDelegate();
        }
        try
        {
            blood = float.Parse(behaviour);
        }
        catch (System.Exception e)
        {

        }
        targets.Add(this);
    }

    public override string GetInfo()
    {
        return "HP";
    }
}
