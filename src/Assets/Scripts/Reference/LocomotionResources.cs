using UnityEngine;

// the zombies' animator controllers (walk, crawl, fat ... and their mirrors)
public class LocomotionResources
{
	static private string locomotionDir = "Locomotion/";

	static public RuntimeAnimatorController Get(string name)
	{
		return Resources.Load(locomotionDir + name, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
	}
}
