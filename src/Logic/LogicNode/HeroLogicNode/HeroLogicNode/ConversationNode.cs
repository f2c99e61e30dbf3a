/*
 * Hands the strings list to the menu's talk controller and sets DoFinish as its talk-end delegate,
 * so the node ends when the conversation does.
 */
using UnityEngine;
using System.Collections.Generic;

[Category("Hero")]
public class ConversationNode : LogicNode
{
    public List<string> strings = new List<string>();
    private int count = 0;
    public override void OnUpdateStart()
    {
        count = 0;
        GameMenu.INSTANCE.talkController.SetConversation(strings);
        GameMenu.INSTANCE.talkController.talkEndDelegate = DoFinish;
    }
    public override void OnUpdate(float ftime, float fdeltaTime)
    {

    }
}
