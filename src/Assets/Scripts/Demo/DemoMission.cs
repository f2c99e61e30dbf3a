/*
 * Mission demo page. Show replays its tweeners forward after 0.2 seconds and sets the state to
 * ARSENAL_MISSION, so Back returns to the first page. Hide reverses the tweeners, and TweenEnd
 * deactivates objects whose factor is 0.5 or less.
 */
using UnityEngine;

public class DemoMission : MonoBehaviour 
{
    public UITweener[] tweeners;

    public void Show()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].delay = 0.2f;
            tweeners[i].ResetStart();
            tweeners[i].ResetFactor();
            tweeners[i].Play(true);
            tweeners[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.ARSENAL_MISSION;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(true);
    }

    public void Hide()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Play(false);
        }
    }

    public void TweenEnd()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            if (tweeners[i].tweenFactor > 0.5f)
            {
                continue;
            }
            tweeners[i].gameObject.SetActive(false);
        }
    }
}
