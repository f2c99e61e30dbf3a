/*
 * Does nothing: it stores its type, material and ratio, Update returns false, and OnStart is
 * empty.
 */
namespace C_SCREEN_EFFECT
{
  public class NoEffect : AbsEffect
  {
    public NoEffect(UnityEngine.Material mat , float rat)
    {
      type = CEffect.NoEffect;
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
