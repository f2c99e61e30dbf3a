/*
 * Controls the first demo page. Show replays its tweeners forward after 0.2 seconds and sets the
 * top bar state to FIRSTPAGE. Each click handler hides this page and shows the arsenal, upgrade or
 * mission page through DemoMenu. TweenEnd deactivates objects whose factor is 0.5 or less.
 */
using UnityEngine;

public class DemoFirstpage : MonoBehaviour 
{
    public UITweener[] tweeners;

    public void Show()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].delay = 0.2f;
            tweeners[i].ResetFactor();
            tweeners[i].ResetStart();
            tweeners[i].Play(true);
            tweeners[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.FIRSTPAGE;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(true);
    }

    public void Hide()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            // The delay is not reset here, so after Show the reverse also waits the same 0.2
            // seconds.
            tweeners[i].Play(false);
        }
    }

    public void ArsenalClick()
    {
        Hide();
        DemoMenu.INSTANCE.arsenal.Show();
    }

    public void UpgradeClick()
    {
        Hide();
        DemoMenu.INSTANCE.upgrade.Show();
    }

    public void MissionClick()
    {
        Hide();
        DemoMenu.INSTANCE.mission.Show();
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
