/*
 * Loads every option and starts MemoryFlusher, then runs the message loop until My7Icon closes.
 */
using System;
using System.Windows.Forms;
using App.My;
using App.Resources;

namespace App {
	internal static class Program {
		[STAThread]
		private static void Main() {
			OptionStore.InitializeAll();
			MemoryFlusher.Start();
			Application.Run(AppForms.Forms.My7Icon);
		}
	}
}
