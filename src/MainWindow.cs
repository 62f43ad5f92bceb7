/*
 * Builds the main form in code: a white panel with a sorted list of installed programs on the left
 * and four command-link buttons stacked on the right, each opening another window. The list is
 * filled at construction and again on every ReloadProgramList call, from the executables found
 * under AppPaths.RepLancementExe.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ThemedControls;
using App.My;

namespace App {
	/// <summary>
	/// The main window: the programs that the store installed, and the way to the other windows.
	/// </summary>
	public class MainWindow : Form {
		internal ListBox ListeProgrammes;
		internal CommandLink BoutonAPropos;
		internal CommandLink BoutonBoutique;
		internal CommandLink BoutonImprimer;
		internal CommandLink BoutonExtinction;

		public MainWindow() {
			InitializeComponent();
			ReloadProgramList();
		}

		private void InitializeComponent() {
			var panneau = new Panel();
			var titre = new Label();
			ListeProgrammes = new ListBox();
			BoutonAPropos = new CommandLink();
			BoutonBoutique = new CommandLink();
			BoutonImprimer = new CommandLink();
			BoutonExtinction = new CommandLink();
			SuspendLayout();
			panneau.BackColor = Color.White;
			panneau.Location = new Point(12, 12);
			panneau.Size = new Size(450, 234);
			titre.Location = new Point(0, 0);
			titre.Size = new Size(260, 18);
			titre.Text = "Programmes installés :";
			ListeProgrammes.Location = new Point(0, 22);
			ListeProgrammes.Name = "ListeProgrammes";
			ListeProgrammes.Size = new Size(260, 212);
			ListeProgrammes.Sorted = true;
			panneau.Controls.Add(titre);
			panneau.Controls.Add(ListeProgrammes);
			AddButton(panneau, BoutonAPropos, "BoutonAPropos", "À propos de", 0, BoutonAPropos_Click);
			AddButton(panneau, BoutonBoutique, "BoutonBoutique", "Boutique MahAPPS", 62, BoutonBoutique_Click);
			AddButton(panneau, BoutonImprimer, "BoutonImprimer", "Imprimer un texte", 124, BoutonImprimer_Click);
			AddButton(panneau, BoutonExtinction, "BoutonExtinction", "Extinction", 186, BoutonExtinction_Click);
			BackColor = Color.Black;
			ClientSize = new Size(474, 258);
			Controls.Add(panneau);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			MaximizeBox = false;
			Name = "My7Icon";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Mon Système Visuel avec Boîte à outils";
			ResumeLayout(false);
		}

		private static void AddButton(Panel panel, CommandLink button, string name, string text, int top,
				EventHandler click) {
			button.FlatStyle = FlatStyle.System;
			// Callers pass tops 0, 62, 124 and 186, so each 44-pixel button is followed by an
			// 18-pixel gap, in the column right of the 260-wide list.
			button.Location = new Point(272, top);
			button.Name = name;
			button.Size = new Size(178, 44);
			button.Text = text;
			button.UseVisualStyleBackColor = true;
			button.Click += click;
			panel.Controls.Add(button);
		}

		/// <summary>
		/// Reloads the list of the programs installed below the launch folder.
		/// </summary>
		public void ReloadProgramList() {
			ListeProgrammes.Items.Clear();
			// A missing folder leaves the list empty instead of throwing.
			if (!Directory.Exists(AppPaths.RepLancementExe)) {
				return;
			}
			// The search covers every subfolder, so Dir/Horloge/Horloge.exe is listed as
			// "Horloge". The running executable is skipped by comparing full paths.
			foreach (string file in Directory.GetFiles(AppPaths.RepLancementExe, "*.exe", SearchOption.AllDirectories)) {
				if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(Application.ExecutablePath))) {
					ListeProgrammes.Items.Add(Path.GetFileNameWithoutExtension(file));
				}
			}
		}

		private void BoutonAPropos_Click(object sender, EventArgs e) {
			AppForms.Forms.AProposDe.Show();
		}

		private void BoutonBoutique_Click(object sender, EventArgs e) {
			// The form is hidden, not closed: Application.Run was given this window, so closing it
			// would end the message loop.
			Hide();
			new UpdateForm().Show();
		}

		private void BoutonImprimer_Click(object sender, EventArgs e) {
			new PrintPreviewForm().Show();
		}

		private void BoutonExtinction_Click(object sender, EventArgs e) {
			new CountdownForm().Show();
		}
	}
}
