using UnityEngine;

public class MessageBoxRefreshCoolDown : MonoBehaviour
{
	public UILabel contentLabel;

	public void Set(string content)
	{
		contentLabel.text = content;
	}

	public void OKClick()
	{
		MessageBox.INSTANCE.OKClick();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void CancelClick()
	{
		MessageBox.INSTANCE.CancelClick();
		AudioManager.INSTANCE.Play("UI/button1");
	}
}
