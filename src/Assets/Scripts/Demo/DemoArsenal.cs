/*
 * Drives the arsenal demo screen with two tweener groups: tweeners1 for the arsenal page and
 * tweeners2 for its weapon view. Show and ShowPre replay group 1 forward after a 0.2 second delay.
 * ShowWeapon reverses group 1 at once and plays group 2 forward. Each of these sets
 * DemoTopbar.state so that the back button knows which view is up. Hide reverses both groups, and
 * the TweenEnd methods deactivate objects whose tween factor is 0.5 or less.
 */
using UnityEngine;

public class DemoArsenal : MonoBehaviour
{
    public UITweener[] tweeners1;
    public UITweener[] tweeners2;

    public void Show()
    {
        for (int i = 0; i < tweeners2.Length; i++)
        {
            // Unlike ShowPre, Show deactivates group 2 outright instead of reversing it, so the
            // weapon view disappears without animating.
            tweeners2[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < tweeners1.Length; i++)
        {
            tweeners1[i].ResetFactor();
            tweeners1[i].ResetStart();
            tweeners1[i].delay = 0.2f;
            tweeners1[i].Play(true);
            tweeners1[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.ARSENAL;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(true);
    }

    public void ShowWeapon()
    {
        for (int i = 0; i < tweeners1.Length; i++)
        {
            // A zero delay makes the outgoing group start reversing at once, while the incoming
            // group waits 0.2 seconds.
            tweeners1[i].delay = 0;
            tweeners1[i].Play(false);
        }
        for (int i = 0; i < tweeners2.Length; i++)
        {
            tweeners2[i].ResetFactor();
            tweeners2[i].ResetStart();
            tweeners2[i].delay = 0.2f;
            tweeners2[i].Play(true);
            tweeners2[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.ARSENAL_WEAPON;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(true);
    }

    public void ShowPre()
    {
        for (int i = 0; i < tweeners2.Length; i++)
        {
            tweeners2[i].delay = 0;
            tweeners2[i].Play(false);
        }
        for (int i = 0; i < tweeners1.Length; i++)
        {
            tweeners1[i].ResetFactor();
            tweeners1[i].ResetStart();
            tweeners1[i].delay = 0.2f;
            tweeners1[i].Play(true);
            tweeners1[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.ARSENAL;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(true);
    }

    public void Hide()
    {
        for (int i = 0; i < tweeners1.Length; i++)
        {
            tweeners1[i].delay = 0;
            tweeners1[i].Play(false);
        }
        for (int i = 0; i < tweeners2.Length; i++)
        {
            tweeners2[i].delay = 0;
            tweeners2[i].Play(false);
        }
    }

    public void Tween1End()
    {
        for (int i = 0; i < tweeners1.Length; i++)
        {
            // A factor above 0.5 counts as shown and stays active, while 0.5 or below is treated
            // as hidden.
            if (tweeners1[i].tweenFactor > 0.5f)
            {
                continue;
            }
            tweeners1[i].gameObject.SetActive(false);
        }
    }

    public void Tween2End()
    {
        for (int i = 0; i < tweeners2.Length; i++)
        {
            if (tweeners2[i].tweenFactor > 0.5f)
            {
                continue;
            }
            tweeners2[i].gameObject.SetActive(false);
        }
    }
}
