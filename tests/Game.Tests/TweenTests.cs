using UnityEngine;
using Xunit;

public class TweenTests : World
{
    private class Receiver : MonoBehaviour
    {
        public int ends;

        private void HideEnd()
        {
            ends++;
        }
    }

    [Fact]
    public void PanelTweenWaitsItsDelayFadesAndTellsItsReceiver()
    {
        GameObject go = new GameObject("Panel");
        UIPanel panel = go.AddComponent<UIPanel>();
        TweenUIPanel tween = go.AddComponent<TweenUIPanel>();
        tween.enabled = false;
        Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();

        tween.from = 1f;
        tween.to = 0f;
        tween.delay = 0.5f;
        tween.duration = 1f;
        tween.eventReceiver = receiver.gameObject;
        tween.callWhenFinished = "HideEnd";
        tween.ResetFactor();
        tween.ResetStart();
        tween.Play(true);

        EngineLoop.Run(20);
        Assert.Equal(1f, panel.alpha);
        EngineLoop.Run(50);
        Assert.InRange(panel.alpha, 0.05f, 0.25f);
        Assert.Equal(0, receiver.ends);
        EngineLoop.Run(10);
        Assert.Equal(0f, panel.alpha);
        Assert.Equal(1, receiver.ends);
        Assert.False(tween.enabled);
    }
}
