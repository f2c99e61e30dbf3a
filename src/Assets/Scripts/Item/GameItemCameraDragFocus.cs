/*
 * Hands a camera-focus task to the CameraDragFocus singleton, passing this object's ZombiePath and
 * the timing and easing fields below.
 */
using UnityEngine;
using ZOMBIE_PATH;

[RequireComponent(typeof(ZombiePath))]
public class GameItemCameraDragFocus : StgPrefabAbs
{
    public bool isSmoothStartEnd;
    private ZombiePath path;
    /// <summary>
    /// 移到焦点位置的时间
    /// </summary>
    public float moveToDuration = 2f;
    /// <summary>
    /// 焦点停留时间
    /// </summary>
    public float focusDuration = 4f;
    /// <summary>
    /// 从焦点位置回到英雄的时间
    /// </summary>
    public float backDuration = 2f;
    /// <summary>
    /// 如果为false，则停顿backDuration过后回到英雄位置，然后再执行endAction
    /// 如果为true，当爬到focusDuration即焦点时间时，直接跳到英雄位置的距离，再执行endAction
    /// </summary>
    public bool isSkipback = true;
    /// <summary>
    /// 运动方式
    /// </summary>
    public CameraDragFocus.Method useMethod = CameraDragFocus.Method.EaseIn;

    public override void Show()
    {
        path = GetComponent<ZombiePath>();
        CameraDragFocus.INSTANCE.StartTask(path, moveToDuration, focusDuration, backDuration, isSkipback, isSmoothStartEnd, useMethod);
        // The end action is pointed at this item's end delegate, so whatever follows this item
        // runs when the camera task reports its end. It is assigned after StartTask and replaces
        // any earlier value.
        CameraDragFocus.INSTANCE.endAction = this.endDelegate;
    }

    public override string GetInfo()
    {
        return "NO INFO";
    }
}
