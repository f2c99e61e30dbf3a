/*
 * Test harness that drives the ScreenEffect singleton from on-screen IMGUI buttons and shows a
 * frame rate. Start sets quality, turns off auto-disable and sets a red filter colour. While no
 * effect is current, OnGUI offers a start button; once one is current, it offers buttons to step,
 * pop, bloom and toggle rain. Update alternates the focus while a ScreenDepth effect runs and
 * counts frames for the FPS label drawn in OnGUI.
 */
using System;
using UnityEngine;

public class ScreenGUIScript : MonoBehaviour {
    /// <summary>
    /// fpsTime accumulates ScreenEffect delta time, drawCount counts frames in the current window,
    /// and showFps holds the last finished count.
    /// </summary>
    private float fpsTime;
    private int drawCount;
    private float showFps;

    /// <summary>
    /// Effect used by the step and replay methods, and also the one the start button pushes.
    /// </summary>
    public C_SCREEN_EFFECT.CEffect changedEffect;
    public float exitDuration;
    public float enterTimeScale;

    /// <summary>
    /// Seconds since the last focus switch. Starting above the 2-second threshold makes the first
    /// switch happen on the first ScreenDepth frame.
    /// </summary>
    public float tmpDelta = 5;
    private int count = 0;
    /// <summary>
    /// Parity selects the focus target: even aims ahead of the camera, odd at the camera itself.
    /// </summary>
    private int tmpCount = 0;

    void Start()
    {
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.targetQuality = C_SCREEN_EFFECT.ScreenQuality.High;
     
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.autoDisable = false;
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE._FilterColor = new Color(1,0,0);
    }

    ///DEBUG
    public void ChangeEffect()
    {
        // Exceptions from ScreenEffect are caught and discarded, so a failed switch does not stop
        // the debug UI.
        try
        {
            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(changedEffect, exitDuration, enterTimeScale);
        }
        catch (Exception)
        {
        }
    }
    public void ChangePreEffect()
    {
        try
        {
            // Steps back one effect with wrap-around: with 5 effects, 0 becomes (0 - 1 + 5) % 5 =
            // 4.
            changedEffect = (C_SCREEN_EFFECT.CEffect)((((int)changedEffect) - 1 + C_SCREEN_EFFECT.ScreenEffect.EffectNum) % C_SCREEN_EFFECT.ScreenEffect.EffectNum);
            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(changedEffect, exitDuration, enterTimeScale);
        }
        catch (Exception)
        {
        }
    }
    public void ChangeNextEffect()
    {
        try
        {

            // Steps forward with wrap-around; with 5 effects, 4 becomes 0.
            changedEffect = (C_SCREEN_EFFECT.CEffect)((((int)changedEffect) + 1) % C_SCREEN_EFFECT.ScreenEffect.EffectNum);
            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(changedEffect, exitDuration, enterTimeScale);
        }
        catch (Exception)
        {
        }
    }
    public void RePlayEffect()
    {
        try
        {
            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(changedEffect, exitDuration, enterTimeScale);
        }
        catch (Exception)
        {
        }
    }

    private void Update()
    {

        if (C_SCREEN_EFFECT.ScreenEffect.INSTANCE != null)
        {
            C_SCREEN_EFFECT.AbsEffect current = C_SCREEN_EFFECT.ScreenEffect.INSTANCE.currentEffect;
            if (current != null)
            {
                if (current.type == C_SCREEN_EFFECT.CEffect.ScreenDepth)
                {
                    tmpDelta += Time.deltaTime;
                    // Each time more than 2 seconds pass, focus alternates between a point 36
                    // units in front of the first included camera and the camera's own position.
                    if (tmpDelta > 2)
                    {
                        tmpDelta = 0;

                        Transform c = C_SCREEN_EFFECT.ScreenEffect.INSTANCE.includeCams[0].transform;
                        if (tmpCount % 2 == 0)
                        {
                            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.FocusPosition(c.position + c.forward * 36, 1, 5);
                        }
                        else
                        {
                            C_SCREEN_EFFECT.ScreenEffect.INSTANCE.FocusPosition(c.position, 1, 5);
                        }

                        tmpCount++;
                    }
                                    
                }
                else if (current.type == C_SCREEN_EFFECT.CEffect.TEST)
                {
                    
                }
            }
        }
        RecordFps();
    }

    public void DoQuality()
    {
        // Cycles through four quality values by casting (current + 1) % 4.
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeQuality((C_SCREEN_EFFECT.ScreenQuality)((((int)C_SCREEN_EFFECT.ScreenEffect.INSTANCE.quality) + 1) % 4));
    }

    private void OnGUI()
    {
        C_SCREEN_EFFECT.AbsEffect current = C_SCREEN_EFFECT.ScreenEffect.INSTANCE.currentEffect;
        if (current == null)
        {
            if (GUI.Button(new Rect(10, 40, 200, 40), "start"))
            {
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeQuality(C_SCREEN_EFFECT.ScreenQuality.High);

                // Two named callbacks and three named floats are registered for TEST, whatever
                // changedEffect is; then changedEffect is pushed with an empty value list.
                C_SCREEN_EFFECT.CScreenAction[] actions = new 
                    C_SCREEN_EFFECT.CScreenAction[] { 
                    new C_SCREEN_EFFECT.CScreenAction {_key = "showAction", _act = () => Debug.Log("Great") },
                            new C_SCREEN_EFFECT.CScreenAction {_key = "dismissAction", _act = () => Debug.Log("Finish") }
                                   };
                C_SCREEN_EFFECT.CScreenFloat[] floats = new C_SCREEN_EFFECT.CScreenFloat[] { 
                            new C_SCREEN_EFFECT.CScreenFloat{_key = "showTime" , _value = 1},
                            new C_SCREEN_EFFECT.CScreenFloat{_key = "centerTime" , _value = 4},
                            new C_SCREEN_EFFECT.CScreenFloat{_key ="dismissTime" , _value=1}
                };
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.SetEffectParams(C_SCREEN_EFFECT.CEffect.TEST, actions);
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.SetEffectParams(C_SCREEN_EFFECT.CEffect.TEST, floats);
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PushEffect(changedEffect, 0.1f, 1, new C_SCREEN_EFFECT.CScreenValue[0]);
            }
        }
        else
        {
            if (GUI.Button(new Rect(10, 260, 200, 40), "Next"))
            {
                // Next and Pre step from the running effect's type, not from changedEffect.
                C_SCREEN_EFFECT.CEffect next = (C_SCREEN_EFFECT.CEffect)((((int)current.type) + 1) % C_SCREEN_EFFECT.ScreenEffect.EffectNum);
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(next, 1, 1);
            }
            if (GUI.Button(new Rect(220, 260, 200, 40), "Pre"))
            {
                C_SCREEN_EFFECT.CEffect next = (C_SCREEN_EFFECT.CEffect)((((int)current.type) - 1 + C_SCREEN_EFFECT.ScreenEffect.EffectNum) % C_SCREEN_EFFECT.ScreenEffect.EffectNum);
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(next, 1, 1);
            }

            if (GUI.Button(new Rect(10, 150, 200, 40), "bloomPlay"))
            {
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PlayBloom(1);
            }

            if (GUI.Button(new Rect(220, 150, 200, 40), "rain OnOff"))
            {
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PlayHeroRunAirEffect();

            }

            if (GUI.Button(new Rect(500, 40, 200, 40), "Pop"))
            {
                // Pops the effect returned by PeekEffect.
                C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PopEffect(C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PeekEffect, 0.1f, 1);
            }
            GUI.Label(new Rect(10, 210, 200, 40), current.type + ":" + (int)current.type);
            if (current != null)
            {
                current.OnGUI();
            }

            DrawFps();
        }
    }

    ///FPS
    public void RecordFps()
    {
        // Called from Update, so it counts frames, timed by ScreenEffect.INSTANCE.deltaTime rather
        // than Time.deltaTime.
        fpsTime += C_SCREEN_EFFECT.ScreenEffect.INSTANCE.deltaTime;
        if (fpsTime > 1)
        {
            // When the window passes one second, its count becomes showFps; drawCount restarts at
            // 0 and the increment below counts this frame as the first of the new window.
            fpsTime = 0;
            showFps = drawCount;
            drawCount = 0;
        }

        drawCount++;
    }

    public void DrawFps()
    {
        // Draws in red, then restores white so later labels are unaffected.
        GUI.color = Color.red;
        GUI.Label(new Rect(400, 10, 200, 40), "FPS:" + showFps);
        GUI.color = Color.white;
    }
        
}
