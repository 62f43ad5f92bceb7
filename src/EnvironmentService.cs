using Microsoft.VisualBasic.ApplicationServices;

namespace App {
	/// <summary>
	/// The program's application object: its version and its environment.
	/// </summary>
	public class EnvironmentService : WindowsFormsApplicationBase {
	}
}
