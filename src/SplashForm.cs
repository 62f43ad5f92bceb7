/*
 * Checks a remote snapshot XML for a newer build, then downloads and launches the installer, all
 * from the static CheckForUpdates. It also backs the about window, whose buttons start that check
 * or open web pages. Each check downloads the snapshot into the shared temp path Tempxml, reads
 * it, and deletes it. It then compares versions, and on a newer one downloads the installer,
 * starts it and closes the visible app forms.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using App.My;
using Dialogs;
using Filtering;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace App
{
	public partial class SplashForm : Form
	{
		/// <summary>
		/// Shared by every update check; set once per process by the static constructor, and
		/// GetTempFileName also creates an empty file at that path.
		/// </summary>
		public static string Tempxml;

		static SplashForm()
		{
			Tempxml = AppForms.Computer.FileSystem.GetTempFileName();
		}

		public SplashForm()
		{
			this.Load += new System.EventHandler(SplashForm_Load);
			this.FormClosing += new FormClosingEventHandler(SplashForm_FormClosing);
			// InitializeComponent assigns each control through its property setter, and those
			// setters hook the Click and Paint handlers defined below.
			this.InitializeComponent();
		}

		private void SplashForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void SplashForm_Load(object sender, EventArgs e)
		{
			if (AppPaths.IsCompositionEnabled())
			{
				// Glass margins equal Panel1's gap to each client edge; with the designer sizes
				// (client 409x398, panel at 12,70 sized 385x283) that is left 12, right 12, top
				// 70, bottom 45.
				LayoutNative.ExtendFrameIntoClientArea(this.Handle, new LayoutRect(Panel1.Left, this.ClientRectangle.Width - Panel1.Right, Panel1.Top, this.ClientRectangle.Height - Panel1.Bottom));
			}
		}

		/// <summary>
		/// Silent only hides the result and failure dialogs; the installation notice is always
		/// shown.
		/// </summary>
		public static void CheckForUpdates(bool silent = false)
		{
			Version ThisVersion = AppForms.Application.Info.Version;
			string LatestVersion = ThisVersion.ToString();
			var xml = new XmlDocument();
			xml.XmlResolver = null;
			string LatestChanges = null;
			string RemoteDownloadAddress = "http://updates.example/mysvtb/mysvtb.exe";
			string RemoteDate = "";
			string RemoteIcon = "";
			// When offline the method returns before downloading, so Tempxml is left as it is.
			bool AmIRemote = AppForms.Computer.Network.IsAvailable;
			if (AmIRemote)
			{
				try
				{
					// No UI, 10-second timeout, overwrite on, which is needed because the temp
					// file already exists.
					AppForms.Computer.Network.DownloadFile("http://updates.example/mysvtb/snapshot.xml", Tempxml, "", "", false, 10000, true);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					if (!silent)
					{
						MessageDialog.Show("Échec", "Une erreur s\'est produite", "Impossible de vérifier les mises à jour.", DialogButtons.Close, DialogIcon.SecurityError);
					}

					ProjectData.ClearProjectError();
					return;
				}
			}
			else
			{
				if (!silent)
				{
					MessageDialog.Show("Échec", "Une erreur s\'est produite", "Une erreur de connexion est survenue.", DialogButtons.Close, DialogIcon.SecurityWarning);
				}

				return;
			}

			// The load and the version parse are outside any try, so a malformed snapshot throws
			// to the caller. The temp file is deleted only after a successful load.
			xml.Load(Tempxml);
			File.Delete(Tempxml);
			// Names are matched case-sensitively and unknown children are ignored. A later
			// snapshot element overwrites values from an earlier one. With no version element,
			// LatestVersion stays the local version and the result is equal.
			foreach (XmlNode node in xml.DocumentElement.GetElementsByTagName("snapshot"))
			{
				foreach (XmlNode child in node.ChildNodes)
				{
					if (Operators.CompareString(child.LocalName, "version", false) == 0)
					{
						LatestVersion = child.InnerText;
					}
					else if (Operators.CompareString(child.LocalName, "changes", false) == 0)
					{
						LatestChanges = child.InnerText;
					}
					else if (Operators.CompareString(child.LocalName, "date", false) == 0)
					{
						RemoteDate = child.InnerText;
					}
					else if (Operators.CompareString(child.LocalName, "icon", false) == 0)
					{
						RemoteIcon = child.InnerText;
					}
					else if (Operators.CompareString(child.LocalName, "webpage", false) == 0)
					{
						RemoteDownloadAddress = child.InnerText;
					}

				}
			}

			// Compared part by part as numbers; parts that the remote version leaves out count as 0.
			Version Latest = new Version(LatestVersion);
			int Comparison = new Version(Latest.Major, Latest.Minor, Math.Max(Latest.Build, 0), Math.Max(Latest.Revision, 0)).CompareTo(ThisVersion);
			if (Comparison > 0)
			{
				if (!silent)
				{
					MessageDialog.Show("Aucune mise à jour", "C\'est déjà ok!", " Version : " + LatestVersion + "Vous possédez la version la plus récente." + Environment.NewLine + Environment.NewLine + "Changements : " + Environment.NewLine + LatestChanges, DialogButtons.OK, DialogIcon.SecuritySuccess);
				}

				try
				{
					// Unlike the snapshot download, this one passes showUI true, so a progress
					// window appears even when silent is set.
					AppForms.Computer.Network.DownloadFile(RemoteDownloadAddress, AppPaths.Tempdir + "mysvtb.exe", "", "", true, 10000, true);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					if (!silent)
					{
						MessageDialog.Show("Échec", "Une erreur s\'est produite", "Impossible de télécharger les mises à jour.", DialogButtons.Close, DialogIcon.SecurityError);
					}

					ProjectData.ClearProjectError();
					return;
				}
				try
				{
					MessageDialog.Show("Installation", "Les mises à jour seront installées au prochain redémarrage.", "MysvtbInstaller va rapidement démarrer", DialogButtons.Close, DialogIcon.SecurityWarning);
					// Starts the installer hidden without waiting, then closes each listed form
					// that is visible.
					Interaction.Shell(AppPaths.Tempdir + "mysvtb.exe", AppWinStyle.Hide, false, -1);
					if (AppForms.Forms.AProposDe.Visible)
					{
						AppForms.Forms.AProposDe.Close();
					}

					if (AppForms.Forms.My7BootScreen.Visible)
					{
						AppForms.Forms.My7BootScreen.Close();
					}

					if (AppForms.Forms.My7Logon.Visible)
					{
						AppForms.Forms.My7Logon.Close();
					}

					if (AppForms.Forms.My7Orb.Visible)
					{
						AppForms.Forms.My7Orb.Close();
					}

					if (AppForms.Forms.My7Icon.Visible)
					{
						AppForms.Forms.My7Icon.Close();
					}

					if (AppForms.Forms.Form1.Visible)
					{
						AppForms.Forms.Form1.Close();
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					if (!silent)
					{
						MessageDialog.Show("Échec", "Une erreur s\'est produite", "Impossible d\'installer les mises à jour.", DialogButtons.Close, DialogIcon.SecurityError);
					}

					ProjectData.ClearProjectError();
					return;
				}
			}
			else if (Comparison == 0)
			{
				if (!silent)
				{
					MessageDialog.Show("Aucune mise à jour", "C\'est déjà ok!", " Version : " + LatestVersion + "Vous possédez la version la plus récente." + Environment.NewLine + Environment.NewLine + "Changements : " + Environment.NewLine + LatestChanges, DialogButtons.OK, DialogIcon.SecuritySuccess);
				}

				return;
			}
			else
			{
				if (!silent)
				{
					MessageDialog.Show("Échec", "Une erreur s\'est produite", "La version distante est plus ancienne que la version locale!?", DialogButtons.Close, DialogIcon.SecuritySuccess);
				}

				return;
			}
		}

		/// <summary>
		/// Runs a non-silent check, so every outcome ends in a dialog.
		/// </summary>
		private void CommandLink1_Click(object sender, EventArgs e)
		{
			CheckForUpdates(false);
		}

		private void Panel2_Click(object sender, EventArgs e)
		{
			string Url = "https://www.facebook.com/SampleProductPage";

			OpenPage(Url);
		}

		private void PictureBox3_Click(object sender, EventArgs e)
		{
			string Url = "https://www.patreon.com/SampleAuthor";
			OpenPage(Url);
		}

		// Mono's Process.Start never hands a web address on to the desktop's opener: there, xdg-open is asked.
		private static void OpenPage(string Url)
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				Process.Start("xdg-open", Url);
			}
			else
			{
				Process.Start(Url);
			}
		}

		private void Panel1_Paint(object sender, PaintEventArgs e)
		{
		}
	}
}
