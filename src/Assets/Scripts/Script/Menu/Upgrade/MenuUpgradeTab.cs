/*
 * Tab for one accessory slot. SetCheck swaps its sprite and shows its label when selected. Update
 * reads the current weapon's saved data each frame to show the slot's next level, or MAX, and a
 * note while that slot is upgrading.
 */
using UnityEngine;

public class MenuUpgradeTab : MonoBehaviour
{
    public int index;
    public UISprite sprite;
    public GameObject labelObj;
    public UILabel label2;
    public UILabel label3;
    public string uncheckedName = string.Empty;
    public string checkedName = string.Empty;

    public void SetCheck(bool isChecked)
    {
        label2.text = string.Empty;
        if (isChecked)
        {
            sprite.spriteName = checkedName;
            labelObj.SetActive(true);
        }
        else
        {
            sprite.spriteName = uncheckedName;
            labelObj.SetActive(false);
        }
    }

    void Update()
    {
        // Nothing is read until a weapon name is set.
        if(Menu.INSTANCE.mUpgrade.weaponName.Equals(string.Empty))
        {
            return;
        }
        ProfileGunData gunData = ProfileGunData.GetGunData(Menu.INSTANCE.mUpgrade.weaponName);
        // A level of 5 or more shows MAX; otherwise the next level shows, so level 2 reads lv.3.
        if (gunData.levels[index] >= 5)
        {
            label3.text = "[ffff00]lv.MAX";
        }
        else
        {
            label3.text = "lv." + (gunData.levels[index] + 1);
        }

        if (gunData.IsUpgrading(index))
        {
            label2.text = "ارتقاء می کند";
        }
        else
        {
            label2.text = string.Empty;
        }
    }
}
