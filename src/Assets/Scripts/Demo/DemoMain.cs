/*
 * Main demo screen whose tweeners run the opposite way to the other pages: Show plays them
 * backward and Hide plays them forward. For that reason TweenEnd deactivates objects whose factor
 * is 0.5 or more. Show enables the setting button and hides the back button, and StartClick opens
 * the first page.
 */
using UnityEngine;

public class DemoMain : MonoBehaviour 
{
    public UITweener[] tweeners;

    public void Show()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].delay = 0.2f;
            tweeners[i].ResetStart();
            tweeners[i].Play(false);
            tweeners[i].gameObject.SetActive(true);
        }

        DemoTopbar.state = DemoTopbar.MAIN;
        DemoMenu.INSTANCE.topbar.backBtn.SetActive(false);
        DemoMenu.INSTANCE.topbar.settingBtn.SetActive(true);
    }

    public void Hide()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Play(true);
        }
        DemoMenu.INSTANCE.topbar.settingBtn.SetActive(false);
    }

    public void StartClick()
    {
        Hide();
        DemoMenu.INSTANCE.firstpage.Show();
    }

    public void TweenEnd()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            if (tweeners[i].tweenFactor < 0.5f)
            {
                continue;
            }
            tweeners[i].gameObject.SetActive(false);
        }
    }
}
