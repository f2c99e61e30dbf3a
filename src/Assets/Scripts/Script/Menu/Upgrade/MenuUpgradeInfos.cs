/*
 * Drives the info panel of the weapon upgrade screen: the title, stars, price buttons, upgrade
 * countdown and texture choices. Call SetGunName first, because SetUpgrade looks up the weapon's
 * saved data by the stored name. SetUpgrade then shows either a countdown with a finish-now button
 * or the gold and cash price buttons, and SetLevelMax replaces all of these with the max-level
 * marker. While an upgrade runs, Update counts down against real time and swaps in the arrived
 * button at zero. The click handlers hold no logic and forward to Menu.INSTANCE.mUpgrade.
 */
using UnityEngine;
using System;

public class MenuUpgradeInfos : MonoBehaviour
{
    public UILabel titleLabel;

	public GameObject goldButtonObj;
	public GameObject cashButtonObj;
    public GameObject orLabelObj;
    public GameObject lvMaxObj;
    public GameObject nextButtonObj;
    public GameObject equipButtonObj;
    public GameObject equipedLabelObj;
    public GameObject finishNowButtonObj;
	public GameObject equipArrivedButtonObj;

    /// <summary>
    /// Base local positions. The stars and each label's trailing icon are offset from these, and
    /// leftButtonPos and rightButtonPos are the two price-button slots.
    /// </summary>
    private static Vector3 starsBasePos = new Vector3(-120, 184, 0);
    private static Vector3 iconBasePos = new Vector3(-150, 83, 0);
    private static Vector3 leftButtonPos = new Vector3(280, -155, 0);
    private static Vector3 rightButtonPos = new Vector3(485, -155, 0);
    private static Vector3 finishIconBasePos = new Vector3(-150, 80, 0);

    public Transform goldIconTrans;
    public Transform cashIconTrans;

    public UISprite cashSprite;

    public UILabel goldLabel;
    public UILabel cashLabel;
    public UILabel timeLabel;

    public UILabel finishCostLabel;
    public Transform finshiGoldIconTrans;

    public UILabel remainTimeLabel;

    public MenuUpgradeStars upgradeStars;

    public UIGrid textureGrid;
    public MenuUpgradeTextureButton[] textureButtons;

    private string weaponName = string.Empty;

    /// <summary>
    /// Countdown state. upgradeSecondsRemain is the time left as measured at upgradeSetTime, a
    /// Time.realtimeSinceStartup reading, so Update can subtract the real time that has passed
    /// since.
    /// </summary>
    private bool isUpgrading = false;
    private int upgradeSecondsRemain = 0;
    private float upgradeSetTime = 0;
    private int accIndex = 0;

    public void SetGunName(string name)
    {
        weaponName = name;
		isUpgrading = false;

        titleLabel.text = name.ToUpper();

        // The stars sit just past the end of the title: the label's relative width times its scale
        // shifts them right of starsBasePos.
        upgradeStars.transform.localPosition = starsBasePos + new Vector3(titleLabel.relativeSize.x * (titleLabel.transform.localScale.x), 0, 0);
        upgradeStars.SetStars(0);

        // Every action button starts hidden; a later SetUpgrade or SetLevelMax decides which ones
        // to show.
        cashButtonObj.SetActive(false);
        goldButtonObj.SetActive(false);
        orLabelObj.SetActive(false);
        lvMaxObj.SetActive(false);
        finishNowButtonObj.SetActive(false);
        equipArrivedButtonObj.SetActive(false);

        int gunType = ProfileGunConfigs.GetGunType(name);
        // Gun type 3 is priced in silver, so the cash icon is swapped for the silver one.
        if (gunType == 3)
        {
            cashSprite.spriteName = "menu_icon_silver";
        }
        else
        {
            cashSprite.spriteName = "menu_icon_cash";
        }

        SetEquip(name);
    }


    public void SetEquip(string name)
    {
        // A weapon counts as equipped when it is in either of the two gun slots. The equip button
        // and the equipped label are always shown as opposites.
        if (Profile.Gun1Name.Equals(name) || Profile.Gun2Name.Equals(name))
        {
            equipButtonObj.SetActive(false);
            equipedLabelObj.SetActive(true);
        }
        else
        {
            equipButtonObj.SetActive(true);
            equipedLabelObj.SetActive(false);
        }
    }

	void Update () 
    {
        if (isUpgrading)
        {
            // Rounds the time left. Example: 120 seconds left, set 30.4 real seconds ago, gives
            // round(89.6) = 90.
            int seconds = Mathf.RoundToInt(upgradeSecondsRemain - (Time.realtimeSinceStartup - upgradeSetTime));
            if (seconds <= 0)
            {
                // At zero or below, the countdown stops and the arrived button replaces
                // finish-now.
                SetFinished();
            }
            else
            {
                remainTimeLabel.text = CommonTools.FormatTime(seconds);
                
                // The finish-now cost is recomputed from the seconds left on every frame, and the
                // gold icon follows the width of the cost label.
                finishCostLabel.text = CommonTools.GetTimeCostGold(seconds) + string.Empty;
                finshiGoldIconTrans.localPosition = finishIconBasePos + new Vector3(finishCostLabel.relativeSize.x * (finishCostLabel.transform.localScale.x), 0, 0);
            }
        }
	}

    public void SetUpgrade(int index, float cashF, float goldF, float upgradeTimeF)
    {
        accIndex = index;
        ProfileGunData gunData = ProfileGunData.GetGunData(weaponName);
        // Whether an upgrade is running comes from the gun's saved data for this slot, not from
        // the cost arguments.
        isUpgrading = gunData.IsUpgrading(index);

        // Costs and time arrive as floats and are rounded to whole numbers before they are shown
        // or compared.
        int cash = Mathf.RoundToInt(cashF);
        int gold = Mathf.RoundToInt(goldF);
        int upgradeTime = Mathf.RoundToInt(upgradeTimeF);

        if (isUpgrading)
        {
            lvMaxObj.SetActive(false);
            cashButtonObj.SetActive(false);
            goldButtonObj.SetActive(false);
            orLabelObj.SetActive(false);
            equipArrivedButtonObj.SetActive(false);

            finishNowButtonObj.SetActive(true);

            DateTime upgradeStartTime = gunData.UpgradeStartTime(index);
            // Time left is the full upgrade time minus the seconds already passed according to the
            // saved data. If that is already zero or less, the upgrade shows as finished at once.
            upgradeSecondsRemain = Mathf.RoundToInt(upgradeTime - gunData.UpgradePastSeconds(index));
            upgradeSetTime = Time.realtimeSinceStartup;
            if (upgradeSecondsRemain <= 0)
            {
                SetFinished();
            }
            else
            {
                // Calling Update directly fills the timer and cost labels now instead of on the
                // next frame.
                Update();
            }
        }
        else
        {
            lvMaxObj.SetActive(false);
            finishNowButtonObj.SetActive(false);
            equipArrivedButtonObj.SetActive(false);
            // A cost of zero or less hides that payment option. With a single option, its button
            // goes in the right slot. With both priced, cash goes left, gold goes right and the or
            // label shows between them.
            if (cash <= 0)
            {
                cashButtonObj.SetActive(false);
                goldButtonObj.SetActive(true);
                orLabelObj.SetActive(false);
                
                goldLabel.text = gold + string.Empty;
                goldIconTrans.localPosition = iconBasePos + new Vector3(goldLabel.relativeSize.x * (goldLabel.transform.localScale.x), 0, 0);

                goldButtonObj.transform.localPosition = rightButtonPos;
            }
            else if (gold <= 0)
            {
                cashButtonObj.SetActive(true);
                goldButtonObj.SetActive(false);
                orLabelObj.SetActive(false);

                cashLabel.text = cash + string.Empty;
                // An upgrade time of zero or less shows a localized word, looked up by key,
                // instead of a formatted duration.
                if (upgradeTime > 0)
                {
                    timeLabel.text = CommonTools.FormatTime(upgradeTime);
                }
                else
                {
                    timeLabel.text = WordResources.GetWord("28007", Profile.Language);
                }
                cashIconTrans.localPosition = iconBasePos + new Vector3(cashLabel.relativeSize.x * (cashLabel.transform.localScale.x), 0, 0);
                
                cashButtonObj.transform.localPosition = rightButtonPos;
            }
            else
            {
                cashButtonObj.SetActive(true);
                goldButtonObj.SetActive(true);
                orLabelObj.SetActive(true);

                cashLabel.text = cash + string.Empty;
                if (upgradeTime > 0)
                {
                    timeLabel.text = CommonTools.FormatTime(upgradeTime);
                }
                else
                {
                    timeLabel.text = WordResources.GetWord("28007", Profile.Language);
                }
                goldLabel.text = gold + string.Empty;

                cashIconTrans.localPosition = iconBasePos + new Vector3(cashLabel.relativeSize.x * (cashLabel.transform.localScale.x), 0, 0);
                goldIconTrans.localPosition = iconBasePos + new Vector3(goldLabel.relativeSize.x * (goldLabel.transform.localScale.x), 0, 0);

                goldButtonObj.transform.localPosition = rightButtonPos;
                cashButtonObj.transform.localPosition = leftButtonPos;
            }
        }
    }

    private void SetFinished()
    {
        isUpgrading = false;
        finishNowButtonObj.SetActive(false);
        equipArrivedButtonObj.SetActive(true);
    }

    public void SetStartTime(string upgradeStartTimeStr, float upgradeTime)
    {
        // Starts a countdown from a start-time string and a duration, measured against
        // DateTime.Now. It only sets state and leaves label updates to Update. DateTime.Parse
        // throws FormatException if it can't read the string.
        isUpgrading = true;

        int upgradeT = Mathf.RoundToInt(upgradeTime);

        DateTime upgradeStartTime = DateTime.Parse(upgradeStartTimeStr);
        TimeSpan timeSpan = DateTime.Now - upgradeStartTime;
        // Example: a 600-second upgrade that started 250 seconds ago leaves 350.
        upgradeSecondsRemain = Mathf.RoundToInt((float)(upgradeT - timeSpan.TotalSeconds));
        upgradeSetTime = Time.realtimeSinceStartup;
        if (upgradeSecondsRemain <= 0)
        {
            SetFinished();
        }
    }

    public void SetLevelMax()
    {
        finishNowButtonObj.SetActive(false);
        equipArrivedButtonObj.SetActive(false);
        cashButtonObj.SetActive(false);
        goldButtonObj.SetActive(false);
        orLabelObj.SetActive(false);
        lvMaxObj.SetActive(true);
    }

    public void SetTextureButtons(int textureState, int textureLevel)
    {
        // Button 0 is always unlocked. Bits 1 and 2 of textureState unlock buttons 1 and 2, and
        // bit 0 is not read. Example: textureState 4 (binary 100) unlocks button 2 only.
        textureButtons[0].SetLocked(false);
        textureButtons[1].SetLocked((textureState & (1 << 1)) == 0);
        textureButtons[2].SetLocked((textureState & (1 << 2)) == 0);

        textureButtons[0].SetChecked(false);
        textureButtons[1].SetChecked(false);
        textureButtons[2].SetChecked(false);

        // textureLevel is 1-based, so it must be 1 to 3 to pick one of the three buttons.
        textureButtons[textureLevel - 1].SetChecked(true);

        textureGrid.Reposition();
    }

    public void NextClick()
    {
        Menu.INSTANCE.mUpgrade.NextClick();
    }

    public void CashUpgradeClick()
    {
        Menu.INSTANCE.mUpgrade.UpgradeWeaponCashClick();
    }

    public void GoldUpgradeClick()
    {
        Menu.INSTANCE.mUpgrade.UpgradeWeaponGoldClick();
    }

    public void EquipClick()
    {
        Menu.INSTANCE.mUpgrade.EquipClick();
    }

    public void FinishClick()
    {
        Menu.INSTANCE.mUpgrade.FinishClick();
    }

    public void EquipArrivedClick()
    {
        Menu.INSTANCE.mUpgrade.EquipArrivedClick();
    }
}
