/*
 * Button for one texture level in the upgrade panel. SetLocked and SetChecked set its look. A
 * press previews the checked sprite only on a button that is unlocked and unchecked. A click on an
 * unchecked button goes to the upgrade menu, through TextureClickWithoutUpdate when locked and
 * TextureClick when unlocked. Selecting a locked button shows its tip.
 */
using UnityEngine;

public class MenuUpgradeTextureButton : MonoBehaviour
{
    private const string checkedSpriteName = "menu_upgrade_box_checked";
    private const string uncheckedSpriteName = "menu_upgrade_box_unchecked";

    public UISprite bgSprite;
    public UILabel label;

    public int textureLevel;

    public GameObject lockObj;
    public GameObject tipObj;

    private static Color checkedColor = new Color(0.75f, 0.75f, 0.75f, 1);
    private static Color uncheckedColor = new Color(1f, 1f, 1f, 0.75f);

    private bool isChecked = false;
    private bool locked = true;

    public void SetLocked(bool isLocked)
    {
        locked = isLocked;
        if (locked)
        {
            lockObj.SetActive(true);
            label.gameObject.SetActive(false);
        }
        else
        {
            lockObj.SetActive(false);
            label.gameObject.SetActive(true);
        }
    }

    public void SetChecked(bool check)
    {
        isChecked = check;
        if (isChecked)
        {
            bgSprite.spriteName = checkedSpriteName;
            bgSprite.color = checkedColor;
            // Checked and unchecked swap the label's text and outline colors: black text with a
            // grey outline when checked, grey text with a black outline when not.
            label.color = Color.black;
            label.effectColor = checkedColor;
        }
        else
        {
            bgSprite.spriteName = uncheckedSpriteName;
            bgSprite.color = uncheckedColor;
            label.color = checkedColor;
            label.effectColor = Color.black;
        }
    }

    public void OnPress(bool isPressed)
    {
        if (locked)
        {
            return;
        }

        if (isPressed)
        {
            if (!isChecked)
            {
                bgSprite.spriteName = checkedSpriteName;
            }
        }
        else
        {
            // Releasing the press restores the unchecked sprite unless the button became checked
            // in the meantime.
            if (!isChecked)
            {
                bgSprite.spriteName = uncheckedSpriteName;
            }
        }
    }

    public void OnClick()
    {
        // Clicking the level that is already checked does nothing.
        if (!isChecked)
        {
            if (locked)
            {
                Menu.INSTANCE.mUpgrade.TextureClickWithoutUpdate(textureLevel);
            }
            else
            {
                Menu.INSTANCE.mUpgrade.TextureClick(textureLevel);
            }
        }
    }

    public void OnSelect(bool selected)
    {
        if (locked)
        {
            tipObj.SetActive(selected);
        }
    }
}
