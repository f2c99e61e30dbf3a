/*
 * Contract for a boss: world positions, health fraction, and registering and clearing health-loss
 * callbacks that receive amount and percent values.
 */
using UnityEngine;
using System;

/// <summary>
/// BOSS接口
/// </summary>
public interface BossInterface
{
    Vector3 BossPosition();
    void RegistHpCut(Action<float> hpAmount, Action<float> hpPercent);
    void ClearHpCutEvent();
    Vector3 BossUpPosition();
    float BossHpPercent();
}
