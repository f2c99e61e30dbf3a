/*
 * Does nothing: it records its type, material and ratio, Update returns false, and OnStart sets
 * nothing on the material.
 */
namespace C_SCREEN_EFFECT
{
  public class DumpicateNoEffect : AbsEffect
  {
    public DumpicateNoEffect(UnityEngine.Material mat , float rat)
    {
      type = CEffect.DumpicateNoEffect;
      this.mat = mat;
      ratio = rat;
    }

    public override bool Update(float deltaTime , float timeSinceLoad)
    {
      return false;
    }

    public override void OnStart()
    {
      
    }


  }
}
