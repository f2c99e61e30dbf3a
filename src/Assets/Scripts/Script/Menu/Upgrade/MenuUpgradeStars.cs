/*
 * Shows a row of star sprites in a grid and animates new stars flying in. SetStars sets the count
 * outright: it stops any running star tweens and shows only the first count sprites. AddStar
 * reveals the next sprite with position, scale and alpha tweens. When the position tween finishes
 * it calls AddStarEnd, which shakes the camera, the background and the upgrade panel and spawns a
 * spark effect at the point AddStar stored.
 */
using UnityEngine;

public class MenuUpgradeStars : MonoBehaviour
{
    private const float duration = 0.15f;

    public UIGrid grid;
    public UISprite[] sprites;

    private int currentCount;

    private Vector3 effectPos = Vector3.zero;

    void ResetGrid()
    {
        grid.Reposition();
    }

    public void SetStars(int count)
    {
        currentCount = count;

        // Tweens left from an earlier AddStar are disabled, inactive children included, so a star
        // still flying in can't override the new count.
        UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].enabled = false;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (i < count)
            {
                sprites[i].gameObject.SetActive(true);
            }
            else
            {
                sprites[i].gameObject.SetActive(false);
            }
        }

        ResetGrid();
    }

    public void AddStar(Vector3 ePos)
    {
        effectPos = ePos;

        // currentCount must be below sprites.Length, because it indexes the next hidden sprite.
        GameObject go = sprites[currentCount].gameObject;
        ++currentCount;
        go.SetActive(true);
        // The grid is repositioned before the tweens are set up.
        ResetGrid();

        TweenPosition tweenP = go.GetComponent<TweenPosition>();
        if (tweenP == null)
        {
            tweenP = go.AddComponent<TweenPosition>();
        }
        // Over 0.15 seconds the star slides in from 500 units to the right, shrinks from scale
        // 1000 to 30 and fades from 0 to 1. Only this position tween calls AddStarEnd back on this
        // object.
        tweenP.from = tweenP.position + new Vector3(500, 0, 0);
        tweenP.to = tweenP.position;
        tweenP.duration = duration;
        tweenP.ResetStart();
        tweenP.ResetFactor();
        tweenP.callWhenFinished = "AddStarEnd";
        tweenP.eventReceiver = gameObject;
        tweenP.Play(true);

        TweenScale tweenS = go.GetComponent<TweenScale>();
        if (tweenS == null)
        {
            tweenS = go.AddComponent<TweenScale>();
        }
        tweenS.from = new Vector3(1000f, 1000f, 1f);
        tweenS.to = new Vector3(30, 30, 1f);
        tweenS.duration = duration;
        tweenS.ResetStart();
        tweenS.ResetFactor();
        tweenS.Play(true);

        TweenUIAlpha tweenA = go.GetComponent<TweenUIAlpha>();
        if (tweenA == null)
        {
            tweenA = go.AddComponent<TweenUIAlpha>();
        }
        tweenA.from = 0;
        tweenA.to = 1f;
        tweenA.duration = duration;
        tweenA.ResetStart();
        tweenA.ResetFactor();
        tweenA.Play(true);
    }

    public void AddStarEnd()
    {
        Menu.INSTANCE.mCameraController.cam2Shake.StartShake(0.05f, 0.05f, 0f, 0.04f, 5f, 5);
        Menu.INSTANCE.mBg.shakeEffect.StartShake(2f, 2f, 0f, 0.05f, 5f, 5);
        Menu.INSTANCE.mUpgrade.shakeEffect.StartShake(3f, 3f, 0f, 0.04f, 5f, 5);

        Transform sparkT = Instantiate(PrefabResources.Get("Effect/UpgradeSpark")) as Transform;
        sparkT.position = effectPos;
        sparkT.gameObject.SetActive(true);
    }
}
