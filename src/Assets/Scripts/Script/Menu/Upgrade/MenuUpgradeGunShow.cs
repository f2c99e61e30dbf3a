/*
 * Animates a gun model on the upgrade menu and keeps its shadow material in step with the model's
 * rotation. SetMaterial must run before Update does anything. SetAccPoses must run before SetAcc
 * or ResetAcc do anything. SetAcc tweens the model to the preset pose for an accessory slot and
 * tints the light material with that slot's color. ResetAcc tweens it back to zero rotation and
 * unit scale at a given position. Each frame the shadow offsets are recomputed from the current
 * local rotation, so they follow the tweens while they play.
 */
using UnityEngine;

public class MenuUpgradeGunShow : MonoBehaviour
{
    /// <summary>
    /// Shadow offsets for a model whose local angles are all zero; Update subtracts the weighted
    /// rotation from these.
    /// </summary>
    private const float startOffsetX = 0.2f;
    private const float startOffsetY = 0.15f;

    private bool isMatInited = false;
    private Material normalMat;
    private Material shadowMat;
    private Material lightMat;

    /// <summary>
    /// Weights dotted with the wrapped local angles. With rotMulX, a y angle of 10 moves _OffsetX
    /// from 0.2 to 0.2 - 0.1 = 0.1. With rotMulY, x and y of 10 each give 0.15 - 0.03 = 0.12 for
    /// _OffsetY.
    /// </summary>
    public Vector3 rotMulX = new Vector3(0, 0.01f, 0);
    public Vector3 rotMulY = new Vector3(0.0015f, 0.0015f, 0);

    /// <summary>
    /// One pattern color per accessory slot. SetAcc uses the same index here and for the row of
    /// accPoses, so these six entries bound the indexes it can take.
    /// </summary>
    private Color[] accColor = new Color[]{
        new Color(1,0,0,1),
        new Color(0,1,0,1),
        new Color(0,0,1,1),
        new Color(1,1,0,1),
        new Color(1,0,1,1),
        new Color(0,1,1,1)
    };

    private bool isAccPosesInited = false;
    /// <summary>
    /// One row per accessory slot: column 0 is the target local position, column 1 the target local
    /// Euler angles, column 2 the target local scale.
    /// </summary>
    private Vector3[,] accPoses;

    private TweenPosition posTweener;
    private TweenRotation rotTweener;
    private TweenScale scaleTweener;

    void OnEnable()
    {
        // The tweeners are added disabled, so nothing moves until SetAcc or ResetAcc fills in from
        // and to and plays them. Position settles over 2 seconds and rotation and scale over 1
        // second, all with the same damped ease-out.
        posTweener = gameObject.AddComponent<TweenPosition>();
        posTweener.enabled = false;

        rotTweener = gameObject.AddComponent<TweenRotation>();
        rotTweener.enabled = false;

        scaleTweener = gameObject.AddComponent<TweenScale>();
        scaleTweener.enabled = false;

        float dampLog = 2f;
        float jumpTimes = 0f;

        posTweener.method = UITweener.Method.DampOut;
        posTweener.dampLog = dampLog;
        posTweener.dampShakTimes = jumpTimes;
        posTweener.duration = 2f;

        rotTweener.method = UITweener.Method.DampOut;
        rotTweener.dampLog = dampLog;
        rotTweener.dampShakTimes = jumpTimes;
        rotTweener.duration = 1.0f;

        scaleTweener.method = UITweener.Method.DampOut;
        scaleTweener.dampLog = dampLog;
        scaleTweener.dampShakTimes = jumpTimes;
        scaleTweener.duration = 1.0f;
    }

    public void SetMaterial(Material nMat, Material sMat, Material lMat)
    {
        normalMat = nMat;
        shadowMat = sMat;
        lightMat = lMat;
        isMatInited = true;
    }

    public void SetAccPoses(Vector3[,] aPoses)
    {
        accPoses = aPoses;
        isAccPosesInited = true;
    }

    void Update()
    {
        if (!isMatInited)
        {
            return;
        }

        Vector3 localAngles = transform.localEulerAngles;

        // localEulerAngles gives each axis in the range 0 to 360, so every component goes through
        // CommonTools.WrapAngle before it is weighted.
        localAngles.x = CommonTools.WrapAngle(localAngles.x);
        localAngles.y = CommonTools.WrapAngle(localAngles.y);
        localAngles.z = CommonTools.WrapAngle(localAngles.z);

        shadowMat.SetFloat("_OffsetX", startOffsetX - Vector3.Dot(rotMulX, localAngles));
        shadowMat.SetFloat("_OffsetY", startOffsetY - Vector3.Dot(rotMulY, localAngles));
    }

    public void SetAcc(int index)
    {
        if (!isAccPosesInited)
        {
            return;
        }

        // index must be valid for both accColor and accPoses. Each tween starts from the current
        // transform, so a new selection takes over smoothly from a pose that is still moving.
        lightMat.SetColor("_PatternColor", accColor[index]);

        posTweener.from = transform.localPosition;
        posTweener.to = accPoses[index, 0];

        rotTweener.from = transform.localEulerAngles;
        rotTweener.to = accPoses[index, 1];

        scaleTweener.from = transform.localScale;
        scaleTweener.to = accPoses[index, 2];

        // Each tweener is reset before Play so that it restarts from its new from value.
        posTweener.ResetFactor();
        posTweener.ResetStart();
        posTweener.Play(true);

        rotTweener.ResetFactor();
        rotTweener.ResetStart();
        rotTweener.Play(true);

        scaleTweener.ResetFactor();
        scaleTweener.ResetStart();
        scaleTweener.Play(true);
    }

    public void ResetAcc(Vector3 pos)
    {
        if (!isAccPosesInited)
        {
            return;
        }

        // Black removes the accessory tint. Rotation returns to zero and scale to one, while the
        // caller supplies the resting position.
        lightMat.SetColor("_PatternColor", Color.black);

        posTweener.from = transform.localPosition;
        posTweener.to = pos;

        rotTweener.from = transform.localEulerAngles;
        rotTweener.to = Vector3.zero;

        scaleTweener.from = transform.localScale;
        scaleTweener.to = Vector3.one;

        posTweener.ResetFactor();
        posTweener.ResetStart();
        posTweener.Play(true);

        rotTweener.ResetFactor();
        rotTweener.ResetStart();
        rotTweener.Play(true);

        scaleTweener.ResetFactor();
        scaleTweener.ResetStart();
        scaleTweener.Play(true);
    }
}
