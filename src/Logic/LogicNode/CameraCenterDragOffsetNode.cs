/*
 * Plays a camera drag-focus along the ZombiePath on this same object. On start it hands the path,
 * the three durations, the skip and smoothing flags and the method to CameraDragFocus.INSTANCE. It
 * then subscribes to that object's endAction so the node finishes when the task ends.
 */
using UnityEngine;
using ZOMBIE_PATH;
[Category("Prefab")]
[RequireComponent(typeof(ZombiePath))]
public class CameraDragFocusNode : LogicNode
{
    public float moveToDuration;
    public float focusDuration;
    public float backDuration;
    public bool isSkipback;
    public bool isSmoothStartEnd;
    public CameraDragFocus.Method method;
    ZombiePath _path;

    /// <summary>
    /// Fetched with GetComponent on first use and cached; RequireComponent keeps a ZombiePath on
    /// the object.
    /// </summary>
    public ZombiePath path
    {
        get
        {
            if (_path == null)
            {
                _path = GetComponent<ZombiePath>();
            }
            return _path;
        }
    }



    public override void OnUpdateStart()
    {
        CameraDragFocus.INSTANCE.StartTask(path
                    , moveToDuration
                    , focusDuration
                    , backDuration
                    , isSkipback
                    , isSmoothStartEnd, method);
        CameraDragFocus.INSTANCE.endAction += () =>
        {
            Debug.Log("Finish");
            DoFinish();
        };
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {

    }
}
