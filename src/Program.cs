using System;
using System.Windows.Forms;
using App.l;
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
