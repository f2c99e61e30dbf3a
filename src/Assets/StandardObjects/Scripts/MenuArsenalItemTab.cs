using UnityEngine;
using System;

public class MenuArsenalItemTab : MonoBehaviour
{
	public UILabel label;
	public UISprite iconSprite;

	[HideInInspector]
	public int index;

	public Action<int> clickDelegate;
	public Action<int> pressDelegate;
	public Action<int> releaseDelegate;

	public void OnClick()
	{
		if (clickDelegate != null)
		{
			clickDelegate(index);
		}
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (pressDelegate != null)
			{
				pressDelegate(index);
			}
		}
		else
		{
			if (releaseDelegate != null)
			{
				releaseDelegate(index);
			}
		}
	}

	// the item's name, with the equipped or owned icon
	public void SetText(string itemName, string text)
	{
		label.text = text;
		if (Profile.Item1Name.Equals(itemName) || Profile.Item2Name.Equals(itemName))
		{
			iconSprite.gameObject.SetActive(true);
			iconSprite.spriteName = "menu_icon_equiped";
		}
		else if (ProfileItemConfigs.GetItemData(itemName).count > 0)
		{
			iconSprite.gameObject.SetActive(true);
			iconSprite.spriteName = "menu_icon_owned";
		}
		else
		{
			iconSprite.gameObject.SetActive(false);
		}
	}
}
