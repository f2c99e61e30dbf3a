using UnityEngine;
using Xunit;

public class TweenTests : World
{
    private class Receiver : MonoBehaviour
    {
        public int ends;

        private void ShowEnd()
        {
            ends++;
        }
    }

    private static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    [Fact]
    public void PanelTweenShowsAfterItsDelayAndTellsItsReceiver()
    {
        UIPanel panel = Make<UIPanel>("Panel");
        panel.alpha = 0f;
        TweenUIPanel tween = panel.gameObject.AddComponent<TweenUIPanel>();
        tween.enabled = false;
        Receiver receiver = Make<Receiver>("Receiver");

        tween.from = 0f;
        tween.to = 1f;
        tween.delay = 0.2f;
        tween.duration = 0.5f;
        tween.eventReceiver = receiver.gameObject;
        tween.callWhenFinished = "ShowEnd";
        tween.ResetFactor();
        tween.ResetStart();
        tween.Play(true);

        EngineLoop.Run(9);
        Assert.Equal(0f, panel.alpha);
        EngineLoop.Run(20);
        Assert.InRange(panel.alpha, 0.6f, 0.95f);
        Assert.Equal(0, receiver.ends);
        EngineLoop.Run(10);
        Assert.Equal(1f, panel.alpha);
        Assert.Equal(1, receiver.ends);
        Assert.False(tween.enabled);
    }

    [Fact]
    public void LoadingCircleShowsAndHidesWhileTheGameIsPausedButGameTweensWait()
    {
        MenuLoadingCirlce circle = Make<MenuLoadingCirlce>("Circle");
        circle.sprite = circle.gameObject.AddComponent<UISprite>();
        circle.alphaTweener = circle.gameObject.AddComponent<TweenUIAlpha>();
        circle.alphaTweener.enabled = false;
        TweenScale gameTween = Make<TweenScale>("Zombie");
        gameTween.ignoreTimeScale = false;
        gameTween.to = Vector3.one * 2f;
        Time.timeScale = 0f;

        circle.Show();
        EngineLoop.Run(60);
        Assert.Equal(1f, circle.sprite.alpha);
        Assert.NotEqual(0f, circle.transform.localEulerAngles.z);
        Assert.Equal(Vector3.one, gameTween.transform.localScale);

        circle.Hide();
        EngineLoop.Run(60);
        Assert.Equal(0f, circle.sprite.alpha);
        Assert.False(circle.gameObject.activeSelf);
    }

    [Fact]
    public void DampedTweensShakeAroundTheirTargetAndEndOnIt()
    {
        MenuMissionChangeButton button = Make<MenuMissionChangeButton>("ChangeButton");
        button.panelTweener = button.gameObject.AddComponent<TweenUIPanel>();
        button.gameObject.AddComponent<UIPanel>();
        button.scaleTweener = button.gameObject.AddComponent<TweenScale>();
        button.scaleTweener.from = Vector3.zero;
        button.scaleTweener.method = UITweener.Method.DampOut;

        button.Show();
        float largest = 0f;
        for (int i = 0; i < 60; i++)
        {
            EngineLoop.Step();
            largest = Mathf.Max(largest, button.transform.localScale.x);
        }
        Assert.True(largest > 1.05f);
        Assert.Equal(Vector3.one, button.transform.localScale);

        MenuWeaponPropBar bar = Make<MenuWeaponPropBar>("PropBar");
        bar.fill1Tweener = Make<UISprite>("Fill1").gameObject.AddComponent<TweenFillAmount>();
        bar.fill2Tweener = Make<UISprite>("Fill2").gameObject.AddComponent<TweenFillAmount>();
        bar.Set(0.2f, 0.9f);
        bar.TweenTo(0.6f, 0.3f);
        float last = 0.2f;
        for (int i = 0; i < 50; i++)
        {
            EngineLoop.Step();
            Assert.True(bar.fill1Tweener.fillAmount >= last && bar.fill1Tweener.fillAmount <= 0.6f);
            last = bar.fill1Tweener.fillAmount;
        }
        Assert.Equal(0.6f, bar.fill1Tweener.fillAmount, 5);
        Assert.Equal(0.3f, bar.fill2Tweener.fillAmount, 5);
    }

    [Fact]
    public void ReversePlayReturnsToFromAndPingPongStopsAfterOneSwingUnlessLooping()
    {
        TweenPosition move = Make<TweenPosition>("Mover");
        move.to = new Vector3(10f, 0f, 0f);
        move.duration = 0.2f;
        EngineLoop.Run(15);
        Assert.Equal(move.to, move.position);
        move.Play(false);
        EngineLoop.Run(15);
        Assert.Equal(Vector3.zero, move.position);
        Assert.False(move.enabled);

        TweenScale once = Make<TweenScale>("Pulse");
        once.to = Vector3.one * 2f;
        once.duration = 0.2f;
        once.style = UITweener.Style.PingPong;
        once.isPingPongLoop = false;
        TweenScale looping = Make<TweenScale>("Blink");
        looping.duration = 0.2f;
        looping.style = UITweener.Style.PingPong;
        float largest = 0f;
        for (int i = 0; i < 40; i++)
        {
            EngineLoop.Step();
            largest = Mathf.Max(largest, once.transform.localScale.x);
        }
        Assert.True(largest > 1.9f);
        Assert.Equal(Vector3.one, once.transform.localScale);
        Assert.False(once.enabled);
        Assert.True(looping.enabled);
    }
}
