// Part of the engine stand-in: the phone behind the Android bridge and the game's Java plugins (com.lantevan.*). It answers as a phone without those services: a device id made once and kept, no other apps, pickers cancelled; the plugins' native dialogs open on Phone, their notifications are printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class AndroidPhone
    {
        private const string DeviceIdFile = "android_device_id";

        private static AndroidJavaObject activity;
        private static readonly Dictionary<string, AndroidJavaProxy> listeners = new Dictionary<string, AndroidJavaProxy>();

        internal static object Field(AndroidJavaObject target, string fieldName)
        {
            switch (target.m_ClassName + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    if (activity == null)
                    {
                        activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                    }
                    return activity;
                case "android.os.Build.MODEL":
                case "android.os.Build.BRAND":
                case "android.os.Build.MANUFACTURER":
                    return "generic";
            }
            return new AndroidJavaObject(target.m_ClassName + "." + fieldName);
        }

        internal static object Answer(AndroidJavaObject target, string methodName, object[] args)
        {
            switch (target.m_ClassName + "." + methodName)
            {
                case "com.unity3d.player.UnityPlayerActivity.runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.setActivityResultListener":
                case "com.unity3d.player.UnityPlayerActivity.setNewIntentListener":
                case "com.unity3d.player.UnityPlayerActivity.setConfigurationChangedListener":
                    listeners[methodName] = (AndroidJavaProxy)args[0];
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.startActivityForResult":
                    AndroidJavaProxy listener;
                    if (listeners.TryGetValue("setActivityResultListener", out listener))
                    {
                        listener.Invoke("onActivityResult", new object[] { args[1], 0, null });
                    }
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.getPackageName":
                    return "com.example.game";
                case "com.lantevan.zf3d.util.UUID.getMyUUID":
                    return DeviceId();
                case "com.lantevan.zf3d.util.InstallUtil.IsInstalled":
                    return false;
                case "com.lantevan.zf3d.util.AndroidSettings.getOSVersion":
                    return Environment.OSVersion.VersionString;
                case "com.lantevan.zf3d.util.AndroidSettings.getCarrier":
                    return string.Empty;
                case "com.lantevan.zf3d.util.AndroidUtil.SetTheme":
                    return null;
                case "com.lantevan.zf3d.Widget.InputNameBox.Show":
                    Phone.Open(new PhoneDialog(PhoneDialog.InputNameBox, (string)args[2], (string)args[3], new[] { "OK", "Cancel" }, (string)args[4], (string)args[1]));
                    return null;
                case "com.lantevan.zf3d.Widget.ExitBox.Show":
                    Phone.Open(new PhoneDialog(PhoneDialog.ExitBox, "Exit", "Do you want to quit the game?", new[] { "Cancel", "Quit" }, null, null));
                    return null;
                case "com.lantevan.zf3d.Widget.LanguageSelectBox.Show":
                    Phone.Open(new PhoneDialog(PhoneDialog.LanguageSelectBox, (string)args[1], (string)args[2], new[] { "English", (string)args[3] }, (string)args[4], null));
                    return null;
                case "com.lantevan.zf3d.Widget.ProgressBar.Show":
                    Phone.Open(new PhoneDialog(PhoneDialog.ProgressBar, (string)args[1], (string)args[2], new string[0], null, null));
                    return null;
                case "com.lantevan.zf3d.Widget.Toast.Show":
                    Debug.Log("Phone: Toast \"" + args[1] + "\"");
                    return null;
                case "com.lantevan.zf3d.Widget.ProgressBar.Hide":
                    Phone.Close(PhoneDialog.ProgressBar);
                    return null;
                case "com.lantevan.zf3d.notification.DailyRewardNotificationManager.pushToAlarm":
                case "com.lantevan.zf3d.notification.EnergyRecoverNotificationManager.pushToAlarm":
                    Debug.Log("Phone: notification alarm set by " + target.m_ClassName + (args.Length > 1 ? " in " + args[1] + " s" : string.Empty));
                    return null;
                case "com.lantevan.zf3d.notification.DailyRewardNotificationManager.cancelAlarm":
                case "com.lantevan.zf3d.notification.EnergyRecoverNotificationManager.cancelAlarm":
                    Debug.Log("Phone: notification alarm cancelled by " + target.m_ClassName);
                    return null;
            }
            Debug.Log("Android: " + target.m_ClassName + "." + methodName + " is not on this phone");
            return null;
        }

        private static string DeviceId()
        {
            string path = Path.Combine(Application.persistentDataPath, DeviceIdFile);
            if (!File.Exists(path))
            {
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            }
            return File.ReadAllText(path).Trim();
        }

        internal static void Reset()
        {
            Phone.Reset();
            activity = null;
            listeners.Clear();
        }
    }
}
