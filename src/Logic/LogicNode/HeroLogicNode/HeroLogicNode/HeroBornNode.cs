/*
 * Places the hero at heroBornPosition with the heroEular rotation and finishes at once.
 */
using UnityEngine;
[Category("Hero")]
public class HeroBornNode : LogicNode
{
    public Vector3 heroBornPosition;
    public Vector3 heroEular;

    public override void OnUpdateStart()
    {
        // The agent is off while the transform is set and back on afterwards, so it does not
        // override the placement.
        HeroController.INSTANCE.agent.enabled = false;
        HeroController.INSTANCE.transform.position = heroBornPosition;
        HeroController.INSTANCE.transform.eulerAngles = heroEular;
        HeroController.INSTANCE.agent.enabled = true;
        DoFinish();
    }

    public override void OnCreated()
    {
    }

	public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}
}
