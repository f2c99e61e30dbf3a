/*
 * Flies the existing LogicRoot.helicopter to helicopterMovePosition, toward
 * helicopterDesireRotation, at speed, passing the slide and rotate flags. The node finishes when
 * MoveToPosition calls back.
 */
using UnityEngine;
[Category("Helicopter")]
public class HelicopterMoveNode : LogicNode
{
    public Vector3 helicopterMovePosition;
    public Vector3 helicopterDesireRotation;
    public float speed = 25.0f;
    public bool isRotate;
    public bool isSlide;

    public override void OnCreated()
    {
    }
    public override void OnUpdateStart()
    {
        LogicRoot.helicopter.MoveToPosition(helicopterMovePosition, helicopterDesireRotation, speed, isSlide, isRotate, delegate()
            {
                DoFinish();
            });
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}
}
