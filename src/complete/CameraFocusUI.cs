/*
 * Dialog overlay for camera focus text. Show fades the panel in over 0.4 seconds, ignoring time
 * scale, and types the text out. OnClickNext passes clicks back to CameraFocus. Dismiss fades the
 * panel out over 0.1 seconds.
 */
using System;
using UnityEngine;

public class CameraFocusUI : MonoBehaviour
{
	public UILabel label;

	public static CameraFocusUI INSTANCE;

	public Camera cam;

	public TweenAlpha alphaTween;

	public GameObject clickToContinue;

	/// <summary>
	/// Registers itself as the static instance, so the last one to wake is the one callers reach.
	/// </summary>
	private void Awake()
	{
		CameraFocusUI.INSTANCE = this;
	}

	public void Show(string text)
	{
		this.alphaTween.ResetFactor();
		this.alphaTween.ResetStart();
		this.alphaTween.enabled = true;
		this.alphaTween.duration = 0.4f;
		this.alphaTween.ignoreTimeScale = true;
		this.alphaTween.from = 0f;
		this.alphaTween.to = 1f;
		this.alphaTween.Play(true);
		// The old typewriter is finished and removed, and a new one is added at 500 characters per
		// second. This restarts typing from the first character for the new text.
		TypewriterEffect component = this.label.GetComponent<TypewriterEffect>();
		if (component != null)
		{
			component.Finish();
			UnityEngine.Object.Destroy(component);
		}
		this.label.text = text;
		TypewriterEffect typewriterEffect = this.label.gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.charsPerSecond = 500;
		this.clickToContinue.SetActive(false);
	}

	public void OnClickNext()
	{
		CameraFocus.INSTANCE.OnClick();
	}

	public void Dismiss()
	{
		this.alphaTween.ResetFactor();
		this.alphaTween.ResetStart();
		this.alphaTween.from = 1f;
		this.alphaTween.to = 0f;
		this.alphaTween.duration = 0.1f;
		this.alphaTween.Play(true);
	}
}
