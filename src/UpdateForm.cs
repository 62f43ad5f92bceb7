/*
 * Hosts a browser on a store page and installs an application picked there. When a page finishes
 * loading whose URL matches a pattern, a button appears. Clicking it takes the text after the
 * URL's first '=' as a file stem and queues a download into the temp directory. It then pumps
 * messages until the queue's completion event clears startdonwload, and unpacks the archive into
 * the launch directory. The Downloader setter routes the queue's events to ReportProgress and
 * OnQueueCompleted. The occupe flag blocks closing the form while an install runs.
 */
#pragma warning disable

using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace App
{

    // My7Store - Shows online software, downloads small applications.
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class UpdateForm : global::System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// base.Dispose sits in finally so the form is torn down even if disposing the
			// component container throws.
			try {
				if (disposing && (components != null)) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.WebBrowser _WebBrowser1;
		private global::System.Windows.Forms.Panel _Panel1;
		private global::ThemedControls.CommandLink _CommandLink2;
		private global::ThemedControls.ProgressBarControl _ProgressBar1;
		private global::ThemedControls.Text.ThemedLabel _ThemedLabel1;
		private global::System.Windows.Forms.PictureBox _PictureBox1;
		private global::App.Downloading.DownloadQueue _Downloader;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
			this.WebBrowser1 = new global::System.Windows.Forms.WebBrowser();
			this.Panel1 = new global::System.Windows.Forms.Panel();
			this.CommandLink2 = new global::ThemedControls.CommandLink();
			this.ProgressBar1 = new global::ThemedControls.ProgressBarControl();
			this.ThemedLabel1 = new global::ThemedControls.Text.ThemedLabel();
			this.PictureBox1 = new global::System.Windows.Forms.PictureBox();
			this.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).BeginInit();
			this.SuspendLayout();
			//
			//WebBrowser1
			//
			this.WebBrowser1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.WebBrowser1.Location = new global::System.Drawing.Point(0, 0);
			this.WebBrowser1.MinimumSize = new global::System.Drawing.Size(20, 20);
			this.WebBrowser1.Name = "WebBrowser1";
			this.WebBrowser1.ScriptErrorsSuppressed = true;
			this.WebBrowser1.Size = new global::System.Drawing.Size(554, 415);
			this.WebBrowser1.TabIndex = 0;
			this.WebBrowser1.Url = new global::System.Uri("https://store.example", global::System.UriKind.Absolute);
			//
			//Panel1
			//
			this.Panel1.BackColor = global::System.Drawing.Color.White;
			this.Panel1.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
			this.Panel1.Controls.Add(this.CommandLink2);
			this.Panel1.Controls.Add(this.WebBrowser1);
			this.Panel1.Location = new global::System.Drawing.Point(12, 65);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new global::System.Drawing.Size(558, 419);
			this.Panel1.TabIndex = 1;
			//
			//CommandLink2
			//
			this.CommandLink2.Cursor = global::System.Windows.Forms.Cursors.Hand;
			this.CommandLink2.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.CommandLink2.Location = new global::System.Drawing.Point(15, 340);
			this.CommandLink2.Name = "CommandLink2";
			this.CommandLink2.Size = new global::System.Drawing.Size(180, 49);
			this.CommandLink2.TabIndex = 2;
			this.CommandLink2.Text = "";
			this.CommandLink2.UseVisualStyleBackColor = true;
			this.CommandLink2.Visible = false;
			//
			//ProgressBar1
			//
			this.ProgressBar1.Location = new global::System.Drawing.Point(12, 493);
			this.ProgressBar1.Name = "ProgressBar1";
			this.ProgressBar1.Size = new global::System.Drawing.Size(331, 16);
			this.ProgressBar1.TabIndex = 2;
			this.ProgressBar1.Visible = false;
			//
			//ThemedLabel1
			//
			this.ThemedLabel1.Font = new global::System.Drawing.Font("Segoe UI", 9f, global::System.Drawing.FontStyle.Italic, global::System.Drawing.GraphicsUnit.Point, 0);
			this.ThemedLabel1.Location = new global::System.Drawing.Point(349, 490);
			this.ThemedLabel1.Name = "ThemedLabel1";
			this.ThemedLabel1.SingleLine = false;
			this.ThemedLabel1.Size = new global::System.Drawing.Size(219, 22);
			this.ThemedLabel1.TabIndex = 3;
			this.ThemedLabel1.Text = "";
			this.ThemedLabel1.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
			this.ThemedLabel1.TextAlignVertical = global::System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
			this.ThemedLabel1.Visible = false;
			this.ThemedLabel1.WordBreak = true;
			this.ThemedLabel1.WordEllipsis = true;
			//
			//PictureBox1
			//
			this.PictureBox1.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Stretch;
			this.PictureBox1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.PictureBox1.Image = global::App.My.Resources.ImageResources.My7Ico;
			this.PictureBox1.Location = new global::System.Drawing.Point(0, 0);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new global::System.Drawing.Size(582, 61);
			this.PictureBox1.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.PictureBox1.TabIndex = 16;
			this.PictureBox1.TabStop = false;
			//
			//My7Store
			//
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = global::System.Drawing.Color.Black;
			this.ClientSize = new global::System.Drawing.Size(582, 517);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.ThemedLabel1);
			this.Controls.Add(this.ProgressBar1);
			this.Controls.Add(this.Panel1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.Name = "My7Store";
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "My7Custo :: MahAPPS";
			this.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).EndInit();
			this.ResumeLayout(false);

		}

		internal virtual global::System.Windows.Forms.WebBrowser WebBrowser1
		{
			get { return _WebBrowser1; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {

                // The handler is detached from the old browser before the new one is stored, so a
                // replaced control stops raising DocumentCompleted into this form; a fresh
                // delegate for the same instance and method compares equal, so -= removes the
                // earlier subscription.
                System.Windows.Forms.WebBrowserDocumentCompletedEventHandler _WebBrowser1_DocumentCompleted = this.WebBrowser1_DocumentCompleted;

                if (_WebBrowser1 != null) {
                    _WebBrowser1.DocumentCompleted -= _WebBrowser1_DocumentCompleted;
                }
                _WebBrowser1 = value;
                if (_WebBrowser1 != null) {
                    _WebBrowser1.DocumentCompleted += _WebBrowser1_DocumentCompleted;
                }
			}
		}

		internal virtual global::System.Windows.Forms.Panel Panel1
		{
			get { return _Panel1; }
            // Synchronized locks on this form instance for the duration of each setter.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _Panel1 = value; }
		}

		internal virtual global::ThemedControls.CommandLink CommandLink2
		{
			get { return _CommandLink2; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {

                System.EventHandler _CommandLink2_Click = this.CommandLink2_Click;

                if (_CommandLink2 != null) {
                    _CommandLink2.Click -= _CommandLink2_Click;
                }
                _CommandLink2 = value;
                if (_CommandLink2 != null) {
                    _CommandLink2.Click += _CommandLink2_Click;
                }
			}
		}

		internal virtual global::ThemedControls.ProgressBarControl ProgressBar1
		{
			get { return _ProgressBar1; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _ProgressBar1 = value; }
		}
		internal virtual global::ThemedControls.Text.ThemedLabel ThemedLabel1
		{
			get { return _ThemedLabel1; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _ThemedLabel1 = value; }
		}
		internal virtual global::System.Windows.Forms.PictureBox PictureBox1
		{
			get { return _PictureBox1; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _PictureBox1 = value; }
		}

		public virtual global::App.Downloading.DownloadQueue Downloader
		{
			get { return _Downloader; }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {

                // The old queue loses all three subscriptions before the new one gains them, so
                // events from a discarded queue no longer reach this form.
                App.Downloading.DownloadQueue.QueueCompletedHandler _Downloader_CompletedQueue = this.OnQueueCompleted;
                App.Downloading.DownloadQueue.FileCompletedHandler _Downloader_CompletedFile = this.OnQueueFileCompleted;
                App.Downloading.DownloadQueue.ProgressChangedHandler _Downloader_Percentage = this.ReportProgress;

                if (_Downloader != null) {
                    _Downloader.CompletedQueue -= _Downloader_CompletedQueue;
                    _Downloader.CompletedFile -= _Downloader_CompletedFile;
                    _Downloader.Percentage -= _Downloader_Percentage;
                }
                _Downloader = value;
                if (_Downloader != null) {
                    _Downloader.CompletedQueue += _Downloader_CompletedQueue;
                    _Downloader.CompletedFile += _Downloader_CompletedFile;
                    _Downloader.Percentage += _Downloader_Percentage;
                }
			}
		}

        // Variables
        string ServeurDistant = m.uj.gf(wc.cm(11684));
        /// <summary>
        /// Set true just before StartQueue and cleared only by OnQueueCompleted; CommandLink2_Click
        /// spins on it.
        /// </summary>
        bool startdonwload;
        /// <summary>
        /// True from the click until the install finishes or its path check fails; while true,
        /// My7Store_FormClosing cancels every close.
        /// </summary>
        bool occupe = false;

        public UpdateForm()
		{
			// Assigned before InitializeComponent so the queue's events are already wired when the
			// form's controls are built.
			Downloader = new global::App.Downloading.DownloadQueue();

			//This call is required by the Windows Form Designer.
			this.InitializeComponent();

			//Add any initialization after the InitializeComponent() call
			this.Load += My7Store_Load;
			this.FormClosing += My7Store_FormClosing;
		}

		private void WebBrowser1_DocumentCompleted(object sender, global::System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{
			// LikeString with Binary compares the whole current URL case-sensitively against a
			// pattern; a match both shows and enables the button, anything else hides and disables
			// it.
			if (LikeOperator.LikeString(WebBrowser1.Url.ToString(), m.uj.gf(wc.cm(11705)), CompareMethod.Binary)) {
				CommandLink2.Visible = true;
				CommandLink2.Enabled = true;
			} else {
				CommandLink2.Visible = false;
				CommandLink2.Enabled = false;
			}

		}

		private void CommandLink2_Click(object sender, global::System.EventArgs e)
		{
			// Marks the form busy and freezes the button and browser navigation first, so the URL
			// read below cannot change while the install runs.
			occupe = true;
			CommandLink2.Enabled = false;
			WebBrowser1.AllowNavigation = false;
			global::App.MemoryFlusher.NoFlush = true;
			global::System.Windows.Forms.Application.DoEvents();

			// Split at each '=' and take the 2nd part of the url
			string[] strings = WebBrowser1.Url.ToString().Split('=');

			// Also take the filename out of the directory and amke filename alone
			string filevar = strings[1];
			ThemedLabel1.Text = m.uj.gf(wc.cm(11722));
			ThemedLabel1.Visible = true;
			global::System.Windows.Forms.Application.DoEvents();
			// Only a value different from the fixed text (binary comparison) starts an install.
			// With strings[1] = "abc", FileNames is {"abc"}, "/abc" never occurs, and programName
			// stays "abc".
			if (Operators.CompareString(strings[1], m.uj.gf(wc.cm(11753)), false) != 0) {
				string[] FileNames = filevar.Split('-');
				string programName = strings[1].Replace("/" + FileNames[FileNames.Count() - 1], "");

				// Both the temp archive path and the installed file path must resolve inside their
				// base folders; otherwise the flags set at the top are restored and nothing is
				// downloaded.
				if (!IsUnderFolder(global::App.AppPaths.Tempdir, global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770))) || !IsUnderFolder(global::App.AppPaths.RepLancementExe, global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833)))) {
					global::App.MemoryFlusher.NoFlush = false;
					CommandLink2.Enabled = true;
					WebBrowser1.AllowNavigation = true;
					occupe = false;
					return;
				}

				// if file already in temp delete it?
				if (System.IO.File.Exists(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770))))
					System.IO.File.Delete(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)));
				// Now store file in temp to be moved later
				Downloader.EnqueueDownload(ServeurDistant + strings[1] + m.uj.gf(wc.cm(11770)), global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)));
				global::System.Windows.Forms.Application.DoEvents();

				// Ensure progressbar works
				startdonwload = true;
				// The bar is reset before the queue starts so progress from an earlier install is
				// not shown.
				ProgressBar1.Value = 0;
				Downloader.StartQueue();
				ProgressBar1.Visible = true;
				global::System.Windows.Forms.Application.DoEvents();

				// start downlaoding
				while (startdonwload) {

					global::System.Windows.Forms.Application.DoEvents();
				}
				// The install folder is created, any old installed file is deleted, and the
				// archive is extracted. If the expected file is still absent afterwards, the
				// archive itself is copied to that path and a message names the folder.
				try {
					ThemedLabel1.Text = m.uj.gf(wc.cm(11779));
					global::System.Windows.Forms.Application.DoEvents();
					// Create the folder first
					global::System.IO.Directory.CreateDirectory(global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11816)));
					global::App.MemoryFlusher.NoFlush = true;
					if (System.IO.File.Exists(global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833))))
						System.IO.File.Delete(global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833)));
					// FastZip.ExtractZip with a null filter unpacks every entry of the archive
					// into the target folder.
					new global::ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)), global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11701)), null);
					if (!System.IO.File.Exists(global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833)))) {
						System.IO.File.Copy(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)), global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833)), true);
						Interaction.MsgBox(m.uj.gf(wc.cm(11836)) + global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11855)) + programName + m.uj.gf(wc.cm(11856)));
					}
					ThemedLabel1.Text = m.uj.gf(wc.cm(11779));
					global::System.Windows.Forms.Application.DoEvents();
				} catch (global::System.Exception ex) {
					// Redundancy is better than sorry, 
					if (!System.IO.File.Exists(global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833))) && System.IO.File.Exists(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)))) {
						System.IO.File.Copy(global::App.AppPaths.Tempdir + "/" + strings[1] + m.uj.gf(wc.cm(11770)), global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11825)) + programName + m.uj.gf(wc.cm(11833)), true);
						Interaction.MsgBox(m.uj.gf(wc.cm(11836)) + global::App.AppPaths.RepLancementExe + m.uj.gf(wc.cm(11855)) + programName + m.uj.gf(wc.cm(11856)));
					}
					ThemedLabel1.Text = m.uj.gf(wc.cm(11779));
					global::System.Windows.Forms.Application.DoEvents();
				}

				// Both the normal path and the exception path end here, refreshing the list on the
				// My7Icon form and releasing the busy state.
				global::App.My.AppForms.Forms.My7Icon.ReloadProgramList();
				global::App.MemoryFlusher.NoFlush = false;
				CommandLink2.Enabled = true;
				WebBrowser1.AllowNavigation = true;
				occupe = false;
			}
		}

		/// <summary>
		/// Appending "/" before GetFullPath gives the root a trailing separator, so with baseDir
		/// "C:\temp", a path under "C:\temp2" fails the prefix test. Case is ignored, and any
		/// exception from resolving the paths yields false.
		/// </summary>
		private static bool IsUnderFolder(string baseDir, string path)
		{
			try {
				string root = global::System.IO.Path.GetFullPath(baseDir + "/");
				string full = global::System.IO.Path.GetFullPath(path);
				return full.StartsWith(root, global::System.StringComparison.OrdinalIgnoreCase);
			} catch (global::System.Exception) {
				return false;
			}
		}

		/// <summary>
		/// Called by the download queue's Percentage event: the label shows the Fraction text and
		/// the bar takes TauxPorc directly, with message pumping between the updates.
		/// </summary>
		public void ReportProgress(string FileName, int TauxPorc, string Fraction)
		{
			global::System.Windows.Forms.Application.DoEvents();
			ThemedLabel1.Text = Fraction;
			global::System.Windows.Forms.Application.DoEvents();
			ProgressBar1.Value = TauxPorc;
			global::System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Only pumps messages; per-file completion changes no state.
		/// </summary>
		public void OnQueueFileCompleted(string FileName)
		{
			global::System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Fills the bar to its Maximum and then clears startdonwload, which releases the wait loop
		/// in CommandLink2_Click.
		/// </summary>
		public void OnQueueCompleted()
		{
			global::System.Windows.Forms.Application.DoEvents();
			ThemedLabel1.Visible = true;
			global::System.Windows.Forms.Application.DoEvents();
			ProgressBar1.Visible = true;
			global::System.Windows.Forms.Application.DoEvents();
			ProgressBar1.Value = ProgressBar1.Maximum;
			global::System.Windows.Forms.Application.DoEvents();
			startdonwload = false;
			global::System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// While occupe is true, a warning is shown and the close is cancelled; otherwise the
		/// My7Icon form is made visible, shown and focused.
		/// </summary>
		private void My7Store_FormClosing(object sender, global::System.Windows.Forms.FormClosingEventArgs e)
		{
			if (occupe) {
				Interaction.MsgBox(m.uj.gf(wc.cm(11874)), MsgBoxStyle.Exclamation, m.uj.gf(wc.cm(11911)));
				e.Cancel = true;
			} else {
				global::App.My.AppForms.Forms.My7Icon.Visible = true;
				global::App.My.AppForms.Forms.My7Icon.Show();
				global::App.My.AppForms.Forms.My7Icon.Focus();
			}
		}

		/// <summary>
		/// The margins are each distance from Panel1 to the client edge. With the layout values:
		/// left 12, right 582 − 570 = 12, top 65, bottom 517 − 484 = 33. The glass frame therefore
		/// surrounds the panel, and this happens only when composition is enabled.
		/// </summary>
		private void My7Store_Load(object sender, global::System.EventArgs e)
		{
			if (global::App.AppPaths.IsCompositionEnabled())
				global::Filtering.LayoutNative.ExtendFrameIntoClientArea(Handle, new global::Filtering.LayoutRect(Panel1.Left, ClientRectangle.Width - Panel1.Right, Panel1.Top, ClientRectangle.Height - Panel1.Bottom));
		}
	}
}
