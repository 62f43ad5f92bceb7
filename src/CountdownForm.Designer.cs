using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ThemedControls;
using ThemedControls.Text;
using Filtering;
using App.My;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace App
{
	[DesignerGenerated()]
	public class CountdownForm : Form
	{
		private System.ComponentModel.IContainer components;

		[AccessedThroughProperty("MonTimer")]
		private Timer _MonTimer;

		[AccessedThroughProperty("ThemedLabel1")]
		private ThemedLabel _ThemedLabel1;

		[AccessedThroughProperty("Panel2")]
		private Panel _Panel2;

		[AccessedThroughProperty("ThemedLabel3")]
		private ThemedLabel _ThemedLabel3;

		[AccessedThroughProperty("Panel6")]
		private Panel _Panel6;

		[AccessedThroughProperty("Timer1")]
		private Timer _Timer1;

		[AccessedThroughProperty("CommandLink2")]
		private CommandLink _CommandLink2;

		[AccessedThroughProperty("CommandLink1")]
		private CommandLink _CommandLink1;

		[AccessedThroughProperty("Panel1")]
		private Panel _Panel1;

		private DateTime Rebours;

		public CountdownForm()
		{
			Load += new EventHandler(CountdownForm_Load);
			Rebours = Conversions.ToDate("2002-10-24 00:01:00");
			InitializeComponent();
		}

		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountdownForm));
			MonTimer = new Timer(components);
			ThemedLabel1 = new ThemedLabel();
			Panel2 = new Panel();
			ThemedLabel3 = new ThemedLabel();
			Panel6 = new Panel();
			Timer1 = new Timer(components);
			CommandLink2 = new CommandLink();
			CommandLink1 = new CommandLink();
			Panel1 = new Panel();
			Panel2.SuspendLayout();
			Panel6.SuspendLayout();
			Panel1.SuspendLayout();
			SuspendLayout();
			//
			//ThemedLabel1
			//
			ThemedLabel1.Dock = DockStyle.Fill;
			ThemedLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 36f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			ThemedLabel1.Location = new Point(0, 0);
			ThemedLabel1.Name = "ThemedLabel1";
			ThemedLabel1.SingleLine = false;
			ThemedLabel1.Size = new Size(167, 61);
			ThemedLabel1.TabIndex = 0;
			ThemedLabel1.Text = "";
			ThemedLabel1.TextAlign = HorizontalAlignment.Center;
			ThemedLabel1.TextAlignVertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
			ThemedLabel1.WordBreak = true;
			ThemedLabel1.WordEllipsis = true;
			//
			//Panel2
			//
			Panel2.Controls.Add(ThemedLabel1);
			Panel2.Cursor = Cursors.Hand;
			Panel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			Panel2.Location = new Point(39, 119);
			Panel2.Name = "Panel2";
			Panel2.Size = new Size(167, 61);
			Panel2.TabIndex = 10;
			//
			//ThemedLabel3
			//
			ThemedLabel3.Dock = DockStyle.Fill;
			ThemedLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			ThemedLabel3.Location = new Point(0, 0);
			ThemedLabel3.Name = "ThemedLabel3";
			ThemedLabel3.SingleLine = false;
			ThemedLabel3.Size = new Size(374, 76);
			ThemedLabel3.TabIndex = 0;
			ThemedLabel3.Text = "";
			ThemedLabel3.TextAlign = HorizontalAlignment.Center;
			ThemedLabel3.TextAlignVertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
			ThemedLabel3.WordBreak = true;
			ThemedLabel3.WordEllipsis = true;
			//
			//Panel6
			//
			Panel6.Controls.Add(ThemedLabel3);
			Panel6.Cursor = Cursors.Hand;
			Panel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 18f, FontStyle.Bold, GraphicsUnit.Point, 0);
			Panel6.Location = new Point(12, 12);
			Panel6.Name = "Panel6";
			Panel6.Size = new Size(374, 76);
			Panel6.TabIndex = 9;
			//
			//CommandLink2
			//
			CommandLink2.Dock = DockStyle.Bottom;
			CommandLink2.FlatStyle = FlatStyle.System;
			CommandLink2.Location = new Point(0, 49);
			CommandLink2.Name = "CommandLink2";
			CommandLink2.Size = new Size(142, 43);
			CommandLink2.TabIndex = 12;
			CommandLink2.Text = "";
			CommandLink2.UseVisualStyleBackColor = true;
			//
			//CommandLink1
			//
			CommandLink1.Dock = DockStyle.Top;
			CommandLink1.FlatStyle = FlatStyle.System;
			CommandLink1.Location = new Point(0, 0);
			CommandLink1.Name = "CommandLink1";
			CommandLink1.Size = new Size(142, 43);
			CommandLink1.TabIndex = 11;
			CommandLink1.Text = "";
			CommandLink1.UseVisualStyleBackColor = true;
			//
			//Panel1
			//
			Panel1.BackColor = Color.White;
			Panel1.Controls.Add(CommandLink2);
			Panel1.Controls.Add(CommandLink1);
			Panel1.Location = new Point(244, 108);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(142, 92);
			Panel1.TabIndex = 8;
			//
			//CountdownForm
			//
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Black;
			ClientSize = new Size(398, 212);
			ControlBox = false;
			Controls.Add(Panel2);
			Controls.Add(Panel6);
			Controls.Add(Panel1);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			Icon = ((Icon) (resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CountdownForm";
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			Panel2.ResumeLayout(false);
			Panel6.ResumeLayout(false);
			Panel1.ResumeLayout(false);
			ResumeLayout(false);

		}

		internal virtual Timer MonTimer
		{
			get
			{
				return _MonTimer;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_Tick = new EventHandler(MonTimer_Tick);

				if (_MonTimer != null)
				{
					_MonTimer.Tick -= value_Tick;
				}

				_MonTimer = value;

				if (_MonTimer != null)
				{
					_MonTimer.Tick += value_Tick;
				}
			}
		}

		internal virtual ThemedLabel ThemedLabel1
		{
			get
			{
				return _ThemedLabel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ThemedLabel1 = value;
			}
		}

		internal virtual Panel Panel2
		{
			get
			{
				return _Panel2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel2 = value;
			}
		}

		internal virtual ThemedLabel ThemedLabel3
		{
			get
			{
				return _ThemedLabel3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ThemedLabel3 = value;
			}
		}

		internal virtual Panel Panel6
		{
			get
			{
				return _Panel6;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				PaintEventHandler value_Paint = new PaintEventHandler(Panel6_Paint);

				if (_Panel6 != null)
				{
					_Panel6.Paint -= value_Paint;
				}

				_Panel6 = value;

				if (_Panel6 != null)
				{
					_Panel6.Paint += value_Paint;
				}
			}
		}

		internal virtual Timer Timer1
		{
			get
			{
				return _Timer1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Timer1 = value;
			}
		}

		internal virtual CommandLink CommandLink2
		{
			get
			{
				return _CommandLink2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_Click = new EventHandler(CommandLink2_Click);

				if (_CommandLink2 != null)
				{
					_CommandLink2.Click -= value_Click;
				}

				_CommandLink2 = value;

				if (_CommandLink2 != null)
				{
					_CommandLink2.Click += value_Click;
				}
			}
		}

		internal virtual CommandLink CommandLink1
		{
			get
			{
				return _CommandLink1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_Click = new EventHandler(CommandLink1_Click);

				if (_CommandLink1 != null)
				{
					_CommandLink1.Click -= value_Click;
				}

				_CommandLink1 = value;

				if (_CommandLink1 != null)
				{
					_CommandLink1.Click += value_Click;
				}
			}
		}

		internal virtual Panel Panel1
		{
			get
			{
				return _Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel1 = value;
			}
		}

		private void CountdownForm_Load(object sender, EventArgs e)
		{
			if (AppPaths.IsCompositionEnabled())
			{
				LayoutNative.ExtendFrameIntoClientArea(Handle, new LayoutRect(Panel1.Left + 1, ClientRectangle.Width - Panel1.Right, Panel1.Top + 1, ClientRectangle.Height - Panel1.Bottom));
			}

			ThemedLabel1.Text = "00:01:00";
			Text = "Extinction imminente : " + ThemedLabel1.Text;

			MonTimer.Start();

			MonTimer.Interval = 1000;
		}

		private void MonTimer_Tick(object sender, EventArgs e)
		{
			Rebours = Rebours.AddSeconds(-1d);
			ThemedLabel1.Text = Strings.Format(Rebours, "HH:mm:ss");
			Text = "Extinction imminente : " + ThemedLabel1.Text;

			if (Rebours.Minute == 0 & Rebours.Second == 0)
			{
				MonTimer.Stop();

				AppForms.Forms.My7Icon.Close();

				EnvironmentService environment = AppForms.Application;
				string command = environment.GetEnvironmentVariable("myvar") + " -d u:5:5 ";
				Interaction.Shell(command, AppWinStyle.Hide, false, -1);

				Close();
			}
		}

		private void CommandLink2_Click(object sender, EventArgs e)
		{
			MonTimer.Stop();

			MainWindow mainWindow = AppForms.Forms.My7Icon;
			mainWindow.Close();

			System.Windows.Forms.Application.DoEvents();

			string command = AppForms.Application.GetEnvironmentVariable("myvar") + " -d u:5:5 ";
			Interaction.Shell(command, AppWinStyle.Hide, false, -1);

			Close();
		}

		private void CommandLink1_Click(object sender, EventArgs e)
		{
			MonTimer.Stop();

			Close();
		}

		private void Panel6_Paint(object sender, PaintEventArgs e)
		{
		}
	}
}
