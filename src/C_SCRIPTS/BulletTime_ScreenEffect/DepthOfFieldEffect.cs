/*
 * Holds depth-of-field parameters set by name through SetFloat. Update takes no action in any
 * state, and OnStart only clamps duration to at least 0.1 and enters Showing. Fading out scales
 * the material's _FocusRange from its value at fade start down to 0.
 */
namespace C_SCREEN_EFFECT
{
  public class ScreenDepthEffect : AbsEffect
  {
    public float fromDepth;
    public float toDepth;
    public float duration;
    public float focusRange;
    public float currentRange;
    float time;
    public EffectState state;
    public ScreenDepthEffect(UnityEngine.Material mat)
    {
      type = CEffect.ScreenDepth;
      this.mat = mat;
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      switch(state)
      {
        case EffectState.Showing:       
        break;
        case EffectState.Show:      
        break;
        case EffectState.Dismiss:
        break;
      }
      return false;
    }
    public override void OnStart()
    {
      // Keeps duration at least 0.1 even when SetFloat gave it zero or less.
      duration = UnityEngine.Mathf.Max(duration , 0.1f);
      state = EffectState.Showing;
      time = 0;
    }

    float tmpRang;
    public override void OnFadeOutStart()
    {
      tmpRang = mat.GetFloat("_FocusRange");
      fromDepth = toDepth;

    }
    public override void OnFadeOutUpdate(float t)
    {      
      mat.SetFloat("_FocusRange" , tmpRang * (1f- t));
    }

    public override void SetFloat(string name, float value)
    {
      switch(name)
      {
        case "fromDepth" :
        fromDepth = value;
        break;
        case "toDepth" :
        toDepth = value;
        break;
        case "duration" :
        duration = value;
        break;
        case "focusRange" :
        // focusRange stores the reciprocal, so 4 becomes 0.25. Zero or negative input gives 0,
        // which also avoids dividing by zero.
        if(value > 0)
        {
          focusRange = 1f / value;
        }
        else
        { 
          focusRange = 0;
        }


        break;
      }
    }
  }
}
