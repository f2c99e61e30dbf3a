using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The talk box: a conversation shows its lines in turn, each until a click on the box (OnClick) or lineTime
/// real seconds, then hides the box and calls talkEndDelegate once. Talk shows a single line the same way.
/// </summary>
public class GameMenuTalkController : MonoBehaviour
{
	public UILabel label;
	public GameObject talkObj;
	public float lineTime = 3f;
	public Action talkEndDelegate;

	private List<string> lines;
	private int index;
	private float timer;
	private bool isConversation;

	public void SetConversation(List<string> strings)
	{
		Begin(new List<string>(strings), true);
	}

	public void Talk(string text)
	{
		Begin(new List<string> { text }, false);
	}

	private void Begin(List<string> talk, bool conversation)
	{
		lines = talk;
		isConversation = conversation;
		index = 0;
		timer = 0f;
		if (lines.Count > 0)
		{
			label.text = lines[0];
			talkObj.SetActive(true);
		}
	}

	void OnClick()
	{
		if (lines != null)
		{
			Next();
		}
	}

	void Update()
	{
		if (lines == null)
		{
			return;
		}
		timer += Time.unscaledDeltaTime;
		if (index >= lines.Count || timer >= lineTime)
		{
			Next();
		}
	}

	private void Next()
	{
		index++;
		timer = 0f;
		if (index < lines.Count)
		{
			label.text = lines[index];
			return;
		}
		lines = null;
		talkObj.SetActive(false);
		Action end = talkEndDelegate;
		if (isConversation)
		{
			talkEndDelegate = null;
			if (end != null)
			{
				end();
			}
		}
	}
}
