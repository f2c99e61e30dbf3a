using UnityEngine;
using System;

// Opens the phone's mail app with a feedback mail to the game's makers.
public class MailController
{
	public const string Address = "feedback@game.example";

	public static void SendMail()
	{
		string subject = "Feedback";
		string body = "User: " + Profile.userID + "\nDevice: " + AndroidUtil.MANUFACTURER + " " + AndroidUtil.MODEL + "\n\n";
		Application.OpenURL("mailto:" + Address + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
	}
}
