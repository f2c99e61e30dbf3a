/*
 * Dips the screen to dark and back, calling an optional callback at the darkest point. Show puts
 * mat on the ScreenEffect renderer and splits showTime into a fade-down, a dark hold and a
 * fade-up. Update then drives LightPercent through these phases using the unscaled deltaTime
 * argument. With the default showTime of 1 and blackPercent of 0.4, LightPercent falls from 1 to 0
 * over 0.3 seconds and stays at 0 until 0.7 seconds, when showAction fires. It then climbs back to
 * 1 by 1.0 second, when state becomes Show.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class LookAnotherEffect : AbsEffect
  {
    public EffectState state;

    /// <summary>
    /// Current phase: One2Zero_0, Zero2One_2 or NULL_5; Show resets it to 0.
    /// </summary>
    public int subTime = 0;
    public const int One2Zero_0 = 0;
    public const int Zero_1= 1;
    public const int Zero2One_2 = 2;
    public const int NULL_5 = 5;
    private float halfShowTime;

    private float showTimeDelta;
    float blackPercent = 0.4f;
    float showTime = 1;
    public System.Action showAction;

    float timeCount;
    float tmpAmp;

    public LookAnotherEffect(CEffect tp,Material mat0)
    {
      type = tp;
      mat = mat0;
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      switch(state)
      {
        case EffectState.Dismiss:
        break;
        case EffectState.Dismissed:
        break;
        case EffectState.Show:       
        break;
        case EffectState.Showing:
          timeCount += deltaTime;

          // Stays at 1 in NULL_5.
          float p = 1;
          switch (subTime)
          {
            case One2Zero_0:
              p = (halfShowTime - timeCount) / halfShowTime;
              p = Mathf.Clamp01(p);

              // The wait covers the fade-down plus the dark hold, so p is already clamped at 0
              // during the showTimeDelta part.
              if(timeCount >= (halfShowTime + showTimeDelta))
              {
                timeCount = 0;
                subTime = Zero2One_2;
                if(showAction != null)
                {
                  showAction();
                }
              }

              break;

            case Zero2One_2:
              p = timeCount / halfShowTime;

              p = Mathf.Clamp01(p);

              if (timeCount >= (halfShowTime))
              {
                timeCount = 0;
                // Phase and state change together, so Update does nothing further until Show runs
                // again.
                subTime = NULL_5;
                state = EffectState.Show;
              }
              break;
            case NULL_5:

              break;
          }

          mat.SetFloat("LightPercent",p);


        break;
      }
      return false;
    }

    public override void OnStart()
    {      

      Show(null);
    }

    /// <summary>
    /// Only "showTime" is recognised: it is stored and the split recomputed. Show recomputes the
    /// same split from it, so the value also holds across a replay.
    /// </summary>
    public override void SetFloat(string name, float value)
    {
      switch(name)
      {
        case "showTime":
        showTime = value;
        showTimeDelta = value * blackPercent;
        halfShowTime = (value - showTimeDelta) / 2;
        break;
      }
    }

    public override void SetAction(string name, System.Action act)
    {
      switch(name)
      {
        case "showAction":
        // Kept across replays, since Show does not clear it.
        showAction = act;
        break;
      }
    }

    public void Show(System.Action endAction)
    {
      state = EffectState.Showing;
      ScreenEffect.INSTANCE.renderer.material = mat;
      timeCount = 0;
      subTime =0;
      showTimeDelta = showTime * blackPercent;
      halfShowTime = (showTime - showTimeDelta) / 2;
      mat.SetFloat("LightPercent", 1);
    }
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
    }

    public override void OnGUI()
    {
      base.OnGUI();
      if(GUI.Button(new Rect(10,60, 100, 40), "Replay"))
      {        
        Show(null);
      }
    }
  }
}
