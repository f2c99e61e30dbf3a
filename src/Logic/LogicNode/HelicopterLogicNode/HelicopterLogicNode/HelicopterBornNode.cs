/*
 * Spawns the helicopter for the level. It instantiates the prefab at "Item/" plus prefabName and
 * stores its Helicopter component in LogicRoot.helicopter. It places the helicopter at the born
 * position and rotation. When heroBornOnHelicopter is set, it moves the hero aboard and hides the
 * propellor. The node finishes within its start call on every path.
 */
using UnityEngine;
[Category("Helicopter")]
public class HelicopterBornNode : LogicNode
{
    public Vector3 helicopterBornPosition;
    public Vector3 helicopterBornRotation;
    public bool heroBornOnHelicopter;

    public string prefabName = "Others/crk/helicopter_1";

    public override void OnUpdateStart()
    {
        Transform helicopterTransform = Object.Instantiate(PrefabResources.Get("Item/" + prefabName)) as Transform;

        // If the instantiated object is not a Transform, this node's own GameObject is destroyed
        // and the node finishes without setting LogicRoot.helicopter.
        if (helicopterTransform == null)
        {
            Object.Destroy(gameObject);
            DoFinish();
            return;
        }
        LogicRoot.helicopter = MeshBakerUtil.GetComponent<Helicopter>(helicopterTransform.gameObject);

        LogicRoot.helicopter.transform.position = helicopterBornPosition;
        LogicRoot.helicopter.transform.eulerAngles = helicopterBornRotation;

        // The helicopter's own position and rotation fields are set as well as its transform.
        LogicRoot.helicopter.position = helicopterBornPosition;
        LogicRoot.helicopter.rotation = helicopterBornRotation;

        if (heroBornOnHelicopter)
        {
            LogicRoot.helicopter.MoveHero();
        }
        if (heroBornOnHelicopter)
            LogicRoot.helicopter.propellor.gameObject.SetActive(false);
        DoFinish();
    }

    public override void OnCreated()
    {
    }

	public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}
}
