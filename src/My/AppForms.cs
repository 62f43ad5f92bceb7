using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;

namespace App.My {
	/// <summary>
	/// The program's "My" module: the computer, the application and the default instances of the windows.
	/// </summary>
	internal static class AppForms {
		public static readonly MyComputer Computer = new MyComputer();

		public static readonly EnvironmentService Application = new EnvironmentService();

		public static readonly MyForms Forms = new MyForms();

		internal sealed class MyComputer : Computer {
			public new readonly MyNetwork Network = new MyNetwork();
		}

		internal sealed class MyNetwork : Network {
			// Mono's Visual Basic runtime never builds its download dialog and fails on it: there, downloads go without it.
			public new void DownloadFile(string address, string destinationFileName, string userName, string password,
					bool showUI, int connectionTimeout, bool overwrite) {
				base.DownloadFile(address, destinationFileName, userName, password,
					showUI && Type.GetType("Mono.Runtime") == null, connectionTimeout, overwrite);
			}
		}

		internal sealed class MyForms {
			private SplashForm _AProposDe;
			private MainWindow _My7Icon;
			private Form _My7BootScreen;
			private Form _My7Logon;
			private Form _My7Orb;
			private Form _Form1;

			public SplashForm AProposDe {
				get { return GetInstance(ref _AProposDe); }
			}

			public MainWindow My7Icon {
				get { return GetInstance(ref _My7Icon); }
			}

			public Form My7BootScreen {
				get { return GetInstance(ref _My7BootScreen); }
			}

			public Form My7Logon {
				get { return GetInstance(ref _My7Logon); }
			}

			public Form My7Orb {
				get { return GetInstance(ref _My7Orb); }
			}

			public Form Form1 {
				get { return GetInstance(ref _Form1); }
			}

			// A default instance is made again once it has been closed.
			private static T GetInstance<T>(ref T instance) where T : Form, new() {
				if (instance == null || instance.IsDisposed) {
					instance = new T();
				}
				return instance;
			}
		}
	}
}
