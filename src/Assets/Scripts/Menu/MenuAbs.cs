using UnityEngine;
using System;

// A part of the menu. A screen has a TAG of its own (0 and up): Menu keeps the history of the screens shown by it.
public abstract class MenuAbs : MonoBehaviour
{
	public Action<MenuAbs> showEndDelegate;
	public Action<MenuAbs> hideEndDelegate;

	public virtual int TAG
	{
		get { return -1; }
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		if (showEndDelegate != null)
		{
			showEndDelegate(this);
		}
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
		if (hideEndDelegate != null)
		{
			hideEndDelegate(this);
		}
	}

	public virtual void BackClick()
	{
		Hide();
	}
}
