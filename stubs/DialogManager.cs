// Stand-in for the device's native dialog plug-in: it prints the message and its buttons and keeps the
// callback until the host answers.
using System;
using UnityEngine;

public class DialogManager {
	static DialogManager instance;
	string decide = "OK", cancel = "Cancel", close = "Close";
	Action<bool> callback;

	public static DialogManager Instance {
		get { return instance ?? (instance = new DialogManager()); }
	}

	public void SetLabel(string decide, string cancel, string close) {
		this.decide = decide;
		this.cancel = cancel;
		this.close = close;
	}

	public void ShowSubmitDialog(string message, Action<bool> callback) {
		Debug.Log("Dialog: " + message + " [" + decide + "]");
		this.callback = callback;
	}

	public void ShowSelectDialog(string message, Action<bool> callback) {
		Debug.Log("Dialog: " + message + " [" + decide + "] [" + cancel + "] [" + close + "]");
		this.callback = callback;
	}

	/// <summary>The host's yes or no; false when no dialog is open.</summary>
	public bool Answer(bool yes) {
		Action<bool> open = callback;
		callback = null;
		if (open != null) open(yes);
		return open != null;
	}

	internal static void Reset() {
		instance = null;
	}
}
