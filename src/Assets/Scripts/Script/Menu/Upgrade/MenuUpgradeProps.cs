/*
 * Shows a weapon's six stats as labels and bars, along with an overall power score, on the upgrade
 * screen. The five-argument SetProps compares the current and next accessory values. For each stat
 * that differs, it adds a signed delta after a white color tag and gives the bar both normalized
 * values. A stat that does not change shows only its current value, with 0 as the bar's second
 * value. The one-argument SetProps shows current values alone, ResetProp zeroes everything at
 * once, and FadeProp tweens the bars to zero. The Clamp helpers turn raw stats into bar fractions.
 */
using UnityEngine;

public class MenuUpgradeProps : MonoBehaviour
{
    public UILabel powerLabel;

    public UILabel dmgLabel;
    public UILabel frateLabel;
    public UILabel stabLabel;
    public UILabel zoomLabel;
    public UILabel clipLabel;
    public UILabel reloadLabel;

    public MenuWeaponPropBar dmgProp;
    public MenuWeaponPropBar frateProp;
    public MenuWeaponPropBar stabProp;
    public MenuWeaponPropBar zoomProp;
    public MenuWeaponPropBar clipProp;
    public MenuWeaponPropBar reloadProp;

    /// <summary>
    /// Stat ranges; the Clamp helpers divide by these to turn a stat into a bar fraction.
    /// </summary>
    private const float minDmg = 5f;
    private const float maxDmg = 3000f;
    private const float minFrate = 0.5f;
    private const float maxFrate = 20f;
    private const float minStab = 1f;
    private const float maxStab = 200f;
    private const float minZoom = 1f;
    private const float maxZoom = 20f;
    private const float minClip = 1f;
    private const float maxClip = 100f;
    private const float minReload = 0.5f;
    private const float maxReload = 5f;

    /// <summary>
    /// Separator between a value and its delta. The tag turns the text after it white, so the delta
    /// shows in white while the value before it keeps the label's own color.
    /// </summary>
    private const string segStr = "[ffffff] ";

    public void ResetProp()
    {
        // Power and each stat read as zero with a zero delta, and the bars are set at once rather
        // than tweened.
        powerLabel.text = 0 + segStr + 0;

        dmgLabel.text = 0 + segStr + 0;
        frateLabel.text = 0 + segStr + 0;
        stabLabel.text = 0 + segStr + 0;
        zoomLabel.text = 0 + segStr + 0;
        clipLabel.text = 0 + segStr + 0;
        reloadLabel.text = 0 + segStr + 0;

        dmgProp.Set(0, 0);
        frateProp.Set(0, 0);
        stabProp.Set(0, 0);
        zoomProp.Set(0, 0);
        clipProp.Set(0, 0);
        reloadProp.Set(0, 0);
    }

    public void FadeProp()
    {
        dmgProp.TweenTo(0, 0);
        frateProp.TweenTo(0, 0);
        stabProp.TweenTo(0, 0);
        zoomProp.TweenTo(0, 0);
        clipProp.TweenTo(0, 0);
        reloadProp.TweenTo(0, 0);
    }

    public void SetProps(GunAccessory gunAccCurrent)
    {
        float dmgCurrent, frateCurrent, stabCurrent, zoomCurrent, clipCurrent, reloadCurrent;

        dmgCurrent = gunAccCurrent.dmg;
        // Fire rate is rounded to one decimal by formatting it and parsing the result back, so
        // 7.46 shows as 7.5.
        frateCurrent = float.Parse(gunAccCurrent.frate.ToString("#0.0"));
        stabCurrent = gunAccCurrent.stable;
        zoomCurrent = gunAccCurrent.zoom;
        clipCurrent = gunAccCurrent.clipVolume;
        reloadCurrent = gunAccCurrent.reloadTime;

        dmgLabel.text = dmgCurrent + string.Empty;
        dmgProp.TweenTo(ClampDmg(dmgCurrent), 0);

        frateLabel.text = frateCurrent + string.Empty;
        frateProp.TweenTo(ClampFrate(frateCurrent), 0);

        stabLabel.text = stabCurrent + string.Empty;
        stabProp.TweenTo(ClampStab(stabCurrent), 0);

        zoomLabel.text = zoomCurrent + string.Empty;
        zoomProp.TweenTo(ClampZoom(zoomCurrent), 0);

        clipLabel.text = clipCurrent + string.Empty;
        clipProp.TweenTo(ClampClip(clipCurrent), 0);

        reloadLabel.text = reloadCurrent + string.Empty;
        reloadProp.TweenTo(ClampReload(reloadCurrent), 0);
    }

    public void SetProps(string name, int[] level1, int[] level2, GunAccessory gunAccCurrent, GunAccessory gunAccNext)
    {
        float dmgCurrent, dmgNext, frateCurrent, frateNext, stabCurrent, stabNext, zoomCurrent, zoomNext, clipCurrent, clipNext, reloadCurrent, reloadNext;

        dmgCurrent = gunAccCurrent.dmg;
        dmgNext = gunAccNext.dmg;
        frateCurrent = gunAccCurrent.frate;
        frateNext = gunAccNext.frate;
        stabCurrent = gunAccCurrent.stable;
        stabNext = gunAccNext.stable;
        zoomCurrent = gunAccCurrent.zoom;
        zoomNext = gunAccNext.zoom;
        clipCurrent = gunAccCurrent.clipVolume;
        clipNext = gunAccNext.clipVolume;
        reloadCurrent = gunAccCurrent.reloadTime;
        reloadNext = gunAccNext.reloadTime;

        // ProfileGunData scores power from the two level arrays, not from the accessory stats.
        int power1 = ProfileGunData.GetScore(name, level1);
        int power2 = ProfileGunData.GetScore(name, level2);

        // Each flag is true when the two values differ in either direction; the sign of the delta
        // is chosen further down.
        bool isDmgBigger = dmgCurrent != dmgNext;
        bool isFrateBigger = frateCurrent != frateNext;
        bool isStabBigger = stabCurrent != stabNext;
        bool isZoomBigger = zoomCurrent != zoomNext;
        bool isClipBigger = clipCurrent != clipNext;
        bool isReloadBigger = reloadCurrent != reloadNext;
        bool isPowerBigger = power1 != power2;

        if (isPowerBigger)
        {
            // The power label shows the current score, then the white tag, then the delta.
            int powerDelta = power2 - power1;
            string powerDeltaStr = (powerDelta > 0) ? "+" + powerDelta : "-" + powerDelta;
            powerLabel.text = power1 + segStr + powerDeltaStr;
        }
        else
        {
            powerLabel.text = power1 + string.Empty;
        }

        if (isDmgBigger)
        {
            float dmgDelta = dmgNext - dmgCurrent;
            // One decimal is tried first, and if the change rounds to 0.0 it is formatted again
            // with two decimals so small changes still show. Example: a delta of 0.04 gives 0.0,
            // then 0.04. A sign taken from the raw delta is then added in front.
            string dmgDeltaStr = Mathf.Abs(dmgDelta).ToString("#0.0");
            if (dmgDeltaStr.Equals("0.0"))
            {
                dmgDeltaStr = Mathf.Abs(dmgDelta).ToString("#0.00");
            }
            dmgDeltaStr = (dmgDelta > 0) ? "+" + dmgDeltaStr : "-" + dmgDeltaStr;

            dmgLabel.text = dmgCurrent + segStr + dmgDeltaStr;
            // The bar gets both normalized values when the stat changes, and 0 as its second value
            // otherwise.
            dmgProp.TweenTo(ClampDmg(dmgCurrent), ClampDmg(dmgNext));
        }
        else
        {
            dmgLabel.text = dmgCurrent + string.Empty;
            dmgProp.TweenTo(ClampDmg(dmgCurrent), 0);
        }

        if (isFrateBigger)
        {
            float frateDelta = frateNext - frateCurrent;
            string frateDeltaStr = Mathf.Abs(frateDelta).ToString("#0.0");
            if (frateDeltaStr.Equals("0.0"))
            {
                frateDeltaStr = Mathf.Abs(frateDelta).ToString("#0.00");
            }
            frateDeltaStr = (frateDelta > 0) ? "+" + frateDeltaStr : "-" + frateDeltaStr;

            // Fire rate is the only current value formatted here, to two decimals; the other stats
            // use default float text.
            frateLabel.text = frateCurrent.ToString("#0.00") + segStr + frateDeltaStr;
            frateProp.TweenTo(ClampFrate(frateCurrent), ClampFrate(frateNext));
        }
        else
        {
            frateLabel.text = frateCurrent.ToString("#0.00") + string.Empty;
            frateProp.TweenTo(ClampFrate(frateCurrent), 0);
        }

        if (isStabBigger)
        {
            float stabDelta = stabNext - stabCurrent;
            string stabDeltaStr = Mathf.Abs(stabDelta).ToString("#0.0");
            if (stabDeltaStr.Equals("0.0"))
            {
                stabDeltaStr = Mathf.Abs(stabDelta).ToString("#0.00");
            }
            stabDeltaStr = (stabDelta > 0) ? "+" + stabDeltaStr : "-" + stabDeltaStr;

            stabLabel.text = stabCurrent + segStr + stabDeltaStr;
            stabProp.TweenTo(ClampStab(stabCurrent), ClampStab(stabNext));
        }
        else
        {
            stabLabel.text = stabCurrent + string.Empty;
            stabProp.TweenTo(ClampStab(stabCurrent), 0);
        }

        if (isZoomBigger)
        {
            float zoomDelta = zoomNext - zoomCurrent;
            string zoomDeltaStr = Mathf.Abs(zoomDelta).ToString("#0.0");
            if (zoomDeltaStr.Equals("0.0"))
            {
                zoomDeltaStr = Mathf.Abs(zoomDelta).ToString("#0.00");
            }
            zoomDeltaStr = (zoomDelta > 0) ? "+" + zoomDeltaStr : "-" + zoomDeltaStr;

            zoomLabel.text = zoomCurrent + segStr + zoomDeltaStr;
            zoomProp.TweenTo(ClampZoom(zoomCurrent), ClampZoom(zoomNext));
        }
        else
        {
            zoomLabel.text = zoomCurrent + string.Empty;
            zoomProp.TweenTo(ClampZoom(zoomCurrent), 0);
        }

        if (isClipBigger)
        {
            float clipDelta = clipNext - clipCurrent;
            string clipDeltaStr = Mathf.Abs(clipDelta).ToString("#0.0");
            if (clipDeltaStr.Equals("0.0"))
            {
                clipDeltaStr = Mathf.Abs(clipDelta).ToString("#0.00");
            }
            clipDeltaStr = (clipDelta > 0) ? "+" + clipDeltaStr : "-" + clipDeltaStr;

            clipLabel.text = clipCurrent + segStr + clipDeltaStr;
            clipProp.TweenTo(ClampClip(clipCurrent), ClampClip(clipNext));
        }
        else
        {
            clipLabel.text = clipCurrent + string.Empty;
            clipProp.TweenTo(ClampClip(clipCurrent), 0);
        }

        if (isReloadBigger)
        {
            float reloadDelta = reloadNext - reloadCurrent;
            string reloadDeltaStr = Mathf.Abs(reloadDelta).ToString("#0.0");
            if (reloadDeltaStr.Equals("0.0"))
            {
                reloadDeltaStr = Mathf.Abs(reloadDelta).ToString("#0.00");
            }
            reloadDeltaStr = (reloadDelta > 0) ? "+" + reloadDeltaStr : "-" + reloadDeltaStr;

            reloadLabel.text = reloadCurrent + segStr + reloadDeltaStr;
            reloadProp.TweenTo(ClampReload(reloadCurrent), ClampReload(reloadNext));
        }
        else
        {
            reloadLabel.text = reloadCurrent + string.Empty;
            reloadProp.TweenTo(ClampReload(reloadCurrent), 0);
        }
    }

    /// <summary>
    /// Uses a square-root scale, so low damage still draws a visible bar. sqrt(dmg / 5) / sqrt(600)
    /// reaches 1 at 3000 damage, 5 damage gives about 0.04, and damage above 3000 gives more than
    /// 1.
    /// </summary>
    private float ClampDmg(float dmg)
    {
        return Mathf.Sqrt(dmg / minDmg) / Mathf.Sqrt(600);
    }

    /// <summary>
    /// Linear scaling against the maximum: a fire rate of 10 gives 10 / 20 = 0.5. The helpers below
    /// follow the same form.
    /// </summary>
    private float ClampFrate(float frate)
    {
        return frate / maxFrate;
    }

    private float ClampStab(float stab)
    {
        return stab / maxStab;
    }

    private float ClampZoom(float zoom)
    {
        return zoom / maxZoom;
    }

    private float ClampClip(float clip)
    {
        return clip / maxClip;
    }

    /// <summary>
    /// Example: a 2.5-second reload gives 2.5 / 5 = 0.5.
    /// </summary>
    private float ClampReload(float reload)
    {
        return reload / maxReload;
    }
}
