/*
 * Plays a staged screen effect that swaps the shared ScreenEffect renderer between four materials
 * and animates their shader properties. OnStart calls Show, which resets the stage counter and
 * puts mat on the renderer, then hands the shared render texture, and the air-effect texture when
 * that is enabled, to mat1, mat2 and mat3. While state is Showing, Update walks stages 0 to 4,
 * each advancing timeCount with UnityEngine's Time.deltaTime rather than the deltaTime argument.
 * Stage 4 never ends: it keeps mat3 on screen with random dither bursts, optional hit jitter and a
 * dither repeated every four to six seconds.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
 /// <summary>
 /// Shared by the effects in this namespace: Showing is the ramp-in phase and Show the settled
 /// phase. The Update methods shown take no action in Dismiss or Dismissed.
 /// </summary>
 public enum EffectState
 {
  Dismissed,
  Showing,
  Show,
  Dismiss
 }


  public class BGunEffect : AbsEffect
  {
   
    /// <summary>
    /// Stage ids for currentStep, each tied to the material on the renderer: 0 uses mat, 1 uses
    /// mat1, 2 and 3 use mat2, and 4 uses mat3.
    /// </summary>
    private const int Step_0 = 0;
    private const int Step_1 = 1;
    private const int Step_2 = 2;
    private const int Step_3 = 3;
    private const int Step_4 = 4;

    public EffectState state;
    /// <summary>
    /// Threshold for stage 1's timeCount, which grows eight times faster than real time, so a noise
    /// step lands every 0.0625 seconds.
    /// </summary>
    private float minDuration = 0.5f;

    /// <summary>
    /// Base for burst lengths: Dither and Hit pick 10 to 20 ticks from it, and the hit curve is
    /// sampled at the fraction of it already spent.
    /// </summary>
    private float totalCount = 20f;

    
    int currentStep;


    /// <summary>
    /// Next _Step level for mat1 in stage 1; reset by Show.
    /// </summary>
    int NoiseIndex = 0;

    float timeCount;



    public Material mat1;

  
    public float count;   
  

    public Material mat2;


    public Material mat3;


    public float ditherTime;
    public float ditherCount;

    public float hitTime;
    public float hitCount;
    

    public Vector4 ditherVector;
    public Vector4 hitControl;


    public float PTime;

  
         
    /// <summary>
    /// Loaded from CCurveManager under "slomo_uv"; maps burst progress to the size of the hit
    /// jitter.
    /// </summary>
    public AnimationCurve curve;

    /// <summary>
    /// Seconds until the next automatic dither in stage 4. Left at its default of 0, it makes the
    /// first stage-4 frame trigger one at once.
    /// </summary>
    public float autoDitherInterval;
    public float currentAutoDitherTime;

    


    public BGunEffect(CEffect tp , Material mat0 ,  Material mat1,Material mat2,Material mat3)
    {
      type = tp;
      mat = mat0;
      this.mat1 = mat1;

      this.mat2 = mat2;
      this.mat3 = mat3;
      curve = CCurveManager.INSTANCE.GetCurve("slomo_uv");
    }

    float tmpAmp;



    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      switch(state){
      case EffectState.Dismiss:
      break;
      case EffectState.Dismissed:
      break;
      case EffectState.Show:
      break;
      case EffectState.Showing:
      switch (currentStep)
      {
          case Step_0:
              // Stage 0 lasts about 0.2 seconds: _T rises to about 0.4 while _Amp falls from 0.8
              // to about 0.6, then mat1 takes over.
              timeCount += Time.deltaTime;
              mat.SetFloat("_T", timeCount * 2);
              mat.SetFloat("_Amp", 0.8f - timeCount);

              if (timeCount > 0.2f)
              {
                  currentStep = Step_1;
                  timeCount = 0;
                  ScreenEffect.INSTANCE.renderer.material = mat1;
              }
              break;
          case Step_1:
              timeCount += Time.deltaTime * 8f;

              if (timeCount > minDuration)
              {
                  timeCount = 0f;


                  // NoiseIndex 0 to 3 sets _Step to 0, 0.25, 0.5 and 0.75 on four ticks. The fifth
                  // tick, about 0.31 seconds into the stage, moves to mat2.
                  if (NoiseIndex <= 3)
                  {
                      mat1.SetFloat("_Step", NoiseIndex * 0.25f);
                      ++NoiseIndex;
                  }
                  else
                  {
                      timeCount = 0f;
                      currentStep = Step_2;
                      ScreenEffect.INSTANCE.renderer.material = mat2;
                  }
              }              
              break;
          case Step_2:
              timeCount += Time.deltaTime * 2f;
              // timeCount grows 2 per second, so the stage lasts 0.5 seconds. t starts at 0.2,
              // peaks at 1 when timeCount is about 0.444, and falls to 0 at 1.
              float t = 1 - Mathf.Abs(-0.8f + 1.8f * timeCount);

              if (timeCount > 1f )
              {
                  t = 0f;
                  currentStep = Step_3;

                  // Stage 3 starts _Light at 0.7, so it brightens to 1 over 1.5 seconds at 0.2 per
                  // second.
                  timeCount = 0.7f;

              }
              mat2.SetFloat("_T", t);
              
              break;
          case Step_3:

              timeCount += 0.2f * Time.deltaTime;
              if (timeCount > 1f)
              {
                  timeCount = 1f;
              }

              mat2.SetFloat("_Light", timeCount);

              if (timeCount >= 1f)
              {
                  currentStep = Step_4;
                  timeCount = 0;
                  ScreenEffect.INSTANCE.renderer.material = mat3;
              }
              break;
          case Step_4:

              // PTime keeps growing for as long as stage 4 runs and is not reset by Show.
              PTime += Time.deltaTime;

              timeCount += Time.deltaTime;
              if (timeCount > 1f)
              {
                  timeCount = 1f;
              }

              // A dither burst re-rolls _Area every 0.03 seconds with two bands, each 0.05 wide:
              // one starting between 0 and 0.55 and one between 0.5 and 1. When the count runs
              // out, _Area is set to all ones.
              if (ditherCount > 0f)
              {
                  ditherTime += Time.deltaTime;

                  if (ditherTime > 0.03f)
                  {
                      ditherCount--;

                      ditherTime = 0f;

                      float p1 = UnityEngine.Random.Range(0f, 0.55f);
                      float p2 = p1 + 0.05f;

                      float p3 = UnityEngine.Random.Range(0.5f, 1f);
                      float p4 = p3 + 0.05f;


                      ditherVector.Set(p1, p2, p3, p4);
                      mat3.SetVector("_Area", ditherVector);


                      if (ditherCount <= 0f)
                      {

                          ditherVector.Set(1f, 1f, 1f, 1f);
                          mat3.SetVector("_Area", ditherVector);
                      }

                  }

              }

              if (hitCount > 0f)
              {
                  hitTime  += Time.deltaTime;

                  if (hitTime > 0.03f)
                  {
                      hitTime = 0;

                      hitCount--;

                      // Jitter size follows the curve sampled at how much of a 20-tick dither
                      // burst has run; with ditherCount 10, it reads the curve at 0.5.
                      float c = curve.Evaluate(1f - ditherCount / totalCount);

                      hitControl.x = c * 0.1f * UnityEngine.Random.Range(-1f, 1f);
                      hitControl.y = c * 0.1f * UnityEngine.Random.Range(-1f, 1f);
                      hitControl.z = hitControl.x + c * UnityEngine.Random.Range(-0.08f, 0.08f);
                      hitControl.w = hitControl.y + c * UnityEngine.Random.Range(-0.08f, 0.08f);

                      // On the last hit tick only x is zeroed before the vector is sent.
                      if (hitCount <= 0f)
                      {
                          hitControl.x = 0f;
                      }

                      mat3.SetVector("_DiffControl", hitControl);
                  }
               
              }

             

              mat3.SetFloat("_PTime", PTime);
              // timeCount is clamped at 1, so _Amp eases up to 0.02 over the first second of stage
              // 4.
              mat3.SetFloat("_Amp", timeCount / 50f);

              currentAutoDitherTime += Time.deltaTime;

              if (currentAutoDitherTime > autoDitherInterval)
              {

                  currentAutoDitherTime = 0f;
                  // Each automatic dither picks a fresh interval between 4 and 6 seconds.
                  autoDitherInterval = UnityEngine.Random.Range(4f, 6f);
                  Dither();
              }





              break;
      }
    break;
      }

    

return false;
  }

    /// <summary>
    /// Starts a dither burst of 10 to 20 ticks. Only stage 4 plays the count out, so a call made
    /// earlier waits until that stage.
    /// </summary>
    void Dither()
    {
        ditherCount = totalCount * UnityEngine.Random.Range(0.5f, 1f);
        ditherTime = 0f;
    }

    /// <summary>
    /// Starts hit jitter and a dither burst together, each with its own randomly drawn length.
    /// </summary>
    void Hit()
    {
        hitCount = totalCount * UnityEngine.Random.Range(0.5f, 1f);
        Dither();
    }

    /// <summary>
    /// Only mat3 is updated here; the air texture is set on enable and left in place on disable.
    /// </summary>
    public override void OnEnableDisableAirEffect(bool isEnable)
    {
        mat3.SetFloat("_IS_SCREEN_AIR_OPEN", isEnable ? 1f : 0f);
        if (isEnable)
        {
            mat3.SetTexture("_AirEffectTex", ScreenEffect.INSTANCE.tmpAirEffectTexture);
        }
    }




    /// <summary>
    /// Show runs first so mat is on the renderer before the other materials are prepared. mat3's
    /// _Control starts at 1 so the fade-out can scale it down.
    /// </summary>
    public override void OnStart()
    {
        Show(null);

        mat1.SetTexture("_MainTex", ScreenEffect.INSTANCE.tmpRenderTexture);
        mat1.SetFloat("_IS_SCREEN_AIR_OPEN", ScreenEffect.INSTANCE.isAirEffectEnable ? 1f : 0f);

        if (ScreenEffect.INSTANCE.isAirEffectEnable)
        {
            mat1.SetTexture("_AirEffectTex", ScreenEffect.INSTANCE.tmpAirEffectTexture);
        }



        mat2.SetTexture("_MainTex", ScreenEffect.INSTANCE.tmpRenderTexture);
        mat2.SetFloat("_IS_SCREEN_AIR_OPEN", ScreenEffect.INSTANCE.isAirEffectEnable ? 1f : 0f);
        if (ScreenEffect.INSTANCE.isAirEffectEnable)
        {
            mat2.SetTexture("_AirEffectTex", ScreenEffect.INSTANCE.tmpAirEffectTexture);
        }



        mat3.SetTexture("_MainTex", ScreenEffect.INSTANCE.tmpRenderTexture);
        mat3.SetFloat("_IS_SCREEN_AIR_OPEN", ScreenEffect.INSTANCE.isAirEffectEnable ? 1f : 0f);
        if (ScreenEffect.INSTANCE.isAirEffectEnable)
        {
            mat3.SetTexture("_AirEffectTex", ScreenEffect.INSTANCE.tmpAirEffectTexture);
        }

        mat3.SetFloat("_Control", 1f);

    }

    /// <summary>
    /// Restarts the sequence from stage 0 without clearing PTime or any running dither or hit
    /// counts.
    /// </summary>
    public void Show(System.Action endAction)
    {         
          currentStep = Step_0;
          timeCount = 0f;
          NoiseIndex =0;
          state = EffectState.Showing;
          ScreenEffect.INSTANCE.renderer.material = mat;
    }
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
    
        // _Control goes from 1 to 0 as the fade proceeds, on mat3 only.
        mat3.SetFloat("_Control", 1f - t);
    }
    public override void OnGUI()
    {
      base.OnGUI();
      // Debug buttons: the first replays the sequence, the second starts a dither, and the third
      // calls Hit.
      if(GUI.Button(new Rect(10,60, 100, 40), "Replay"))
      {        
        Show(null);
      }
      if (GUI.Button(new Rect(10, 110, 100, 40), "Dither"))
      {
          Dither();
      }

      if (GUI.Button(new Rect(10, 150, 100, 40), "Dither"))
      {
          Hit();
      }


    }
  }
}
