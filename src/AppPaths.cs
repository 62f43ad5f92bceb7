using System;
using System.IO;
using System.Runtime.InteropServices;

namespace App {
	/// <summary>
	/// The program's folders and the desktop state that the windows ask for.
	/// </summary>
	public static class AppPaths {
		/// <summary>
		/// The temp folder, ending with a separator.
		/// </summary>
		public static string Tempdir = Path.GetTempPath();

		/// <summary>
		/// The folder the program runs from, where the store installs the programs.
		/// </summary>
		public static string RepLancementExe = System.Windows.Forms.Application.StartupPath;

		[DllImport("dwmapi.dll")]
		private static extern int DwmIsCompositionEnabled(out bool enabled);

		/// <summary>
		/// Whether the desktop compositor is on; false where there is none.
		/// </summary>
		public static bool IsCompositionEnabled() {
			try {
				bool enabled;
				return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
			} catch (DllNotFoundException) {
				return false;
			} catch (EntryPointNotFoundException) {
				return false;
			}
		}
	}
}
