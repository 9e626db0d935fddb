// Stand-in for Prime31's Etcetera Android plug-in: native alerts, prompts, the progress dialog and
// the e-mail and SMS composers are printed; the host answers an alert through
// EtceteraAndroidManager.alertButtonClicked, as the phone's native side would.
using System;
using UnityEngine;

namespace Prime31
{
	public class EtceteraAndroid
	{
		internal static string[] buttons = new string[0];
		static bool progress;

		public static void showAlert(string title, string message, string positiveButton) { Alert(title, message, positiveButton); }
		public static void showAlert(string title, string message, string positiveButton, string negativeButton) { Alert(title, message, positiveButton, negativeButton); }

		public static void showAlertPrompt(string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton)
		{
			Engine.Print(string.Format("prompt: {0} | {1} | [{2}]", title, message, positiveButton));
			buttons = new string[0];
		}

		public static void showProgressDialog(string title, string message)
		{
			if (!progress)
				Engine.Print("progress dialog shown");
			progress = true;
		}

		public static void hideProgressDialog()
		{
			if (progress)
				Engine.Print("progress dialog hidden");
			progress = false;
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Engine.Print(string.Format("e-mail composer: to <{0}> | {1} | {2}", toAddress, subject, text));
		}

		public static bool isSMSComposerAvailable() { return true; }
		public static void showSMSComposer(string body) { Engine.Print("sms composer: " + body); }

		static void Alert(string title, string message, params string[] labels)
		{
			buttons = labels;
			Engine.Print(string.Format("alert: {0} | {1} | [{2}]", title, message, string.Join("] [", labels)));
		}

		internal static void Reset()
		{
			buttons = new string[0];
			progress = false;
		}
	}

	public class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		/// <summary>The open alert's button with that label (spaces around it aside) was pressed; false when there is none.</summary>
		public static bool alertButtonClicked(string label)
		{
			string pressed = Array.Find(EtceteraAndroid.buttons, b => b.Trim() == label.Trim());
			if (pressed == null)
				return false;
			EtceteraAndroid.buttons = new string[0];
			if (alertButtonClickedEvent != null)
				alertButtonClickedEvent(pressed);
			return true;
		}
	}
}
