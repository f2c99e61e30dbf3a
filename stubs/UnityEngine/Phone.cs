// Part of the engine stand-in: the phone's native dialogs that the game's Java plugins open (input box, exit box, language box, progress bar). The open one is printed and kept; the player or a test answers it, and the answer goes back as Unity's UnitySendMessage does.
using System.Text;

namespace UnityEngine
{
    public static class Phone
    {
        public static PhoneDialog openDialog { get; private set; }

        internal static void Open(PhoneDialog dialog)
        {
            openDialog = dialog;
            Debug.Log(dialog);
        }

        internal static void Close(string kind)
        {
            if (openDialog != null && openDialog.kind == kind)
            {
                openDialog = null;
                Debug.Log("Phone: " + kind + " closed");
            }
        }

        // Types into the open input box and presses OK.
        public static void Type(string text)
        {
            if (openDialog == null || openDialog.kind != PhoneDialog.InputNameBox)
            {
                Debug.LogError("Phone: no input box is open");
                return;
            }
            openDialog.input = text;
            Answer(0);
        }

        // Presses the dialog's Nth button, which closes it.
        public static void Answer(int button)
        {
            PhoneDialog dialog = openDialog;
            if (dialog == null || button < 0 || button >= dialog.buttons.Length)
            {
                Debug.LogError("Phone: no button " + button + " on " + (dialog == null ? "the screen" : dialog.kind));
                return;
            }
            openDialog = null;
            Debug.Log("Phone: " + dialog.kind + " answered " + button + ": " + dialog.buttons[button]);
            switch (dialog.kind)
            {
                case PhoneDialog.InputNameBox:
                    if (button == 0)
                    {
                        Send(dialog.m_Receiver, "InputBoxSubmit", dialog.input);
                    }
                    break;
                case PhoneDialog.ExitBox:
                    if (button == 1)
                    {
                        Application.Quit();
                    }
                    break;
                case PhoneDialog.LanguageSelectBox:
                    Send(dialog.m_Receiver, button == 0 ? "InputBoxSubmit" : "InputBoxCancel", dialog.buttons[button]);
                    break;
            }
        }

        private static void Send(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.LogError("UnitySendMessage: object " + objectName + " not found");
                return;
            }
            target.SendMessage(methodName, message, SendMessageOptions.RequireReceiver);
        }

        internal static void Reset()
        {
            openDialog = null;
        }
    }

    public class PhoneDialog
    {
        public const string InputNameBox = "InputNameBox";
        public const string ExitBox = "ExitBox";
        public const string LanguageSelectBox = "LanguageSelectBox";
        public const string ProgressBar = "ProgressBar";

        public readonly string kind;
        public readonly string title;
        public readonly string text;
        public readonly string[] buttons;
        public string input;
        internal readonly string m_Receiver;

        internal PhoneDialog(string kind, string title, string text, string[] buttons, string receiver, string input)
        {
            this.kind = kind;
            this.title = title;
            this.text = text;
            this.buttons = buttons;
            m_Receiver = receiver;
            this.input = input;
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder("Phone: " + kind + " \"" + title + "\"\n  " + text.Replace("\n", "\n  "));
            if (input != null)
            {
                s.Append("\n  [" + input + "]");
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                s.Append("\n  " + i + ": " + buttons[i]);
            }
            return s.ToString();
        }
    }
}
