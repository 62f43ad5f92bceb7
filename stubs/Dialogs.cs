// Stand-in for the task dialog library that SplashForm uses (Dialogs.MessageDialog): a message box that shows the
// instruction and the content under the title, with the buttons and an icon that match the ones asked for.
using System;
using System.Windows.Forms;

namespace Dialogs {
	public enum DialogButtons {
		OK,
		Close
	}

	public enum DialogIcon {
		SecurityError,
		SecurityWarning,
		SecuritySuccess
	}

	public static class MessageDialog {
		public static DialogResult Show(string title, string instruction, string content, DialogButtons buttons,
				DialogIcon icon) {
			MessageBoxIcon boxIcon = icon == DialogIcon.SecurityError ? MessageBoxIcon.Error :
				icon == DialogIcon.SecurityWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
			// A message box has no Close button: its one button, OK, closes it.
			return MessageBox.Show(instruction + Environment.NewLine + Environment.NewLine + content, title,
				MessageBoxButtons.OK, boxIcon);
		}
	}
}
