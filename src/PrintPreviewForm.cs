/*
 * Shows read-only text with two command links: one prints the text over as many pages as it needs,
 * the other closes the window. The print link copies TextBox1's text into StringToPrint, disables
 * itself and starts PrintDocument1. Each PrintPage event then draws whatever part of the remaining
 * string fits within the page margins and cuts that part off. On load, when composition is
 * enabled, the window frame is extended into the client area up to Panel1's edges.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ThemedControls;
using ThemedControls.Text;
using Filtering;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace App
{
	[DesignerGenerated]
	public class PrintPreviewForm : Form
	{
		[AccessedThroughProperty("MonTimer")]
		private Timer _MonTimer;

		[AccessedThroughProperty("ThemedLabel3")]
		private ThemedLabel _ThemedLabel3;

		[AccessedThroughProperty("Panel6")]
		private Panel _Panel6;

		[AccessedThroughProperty("Timer1")]
		private Timer _Timer1;

		[AccessedThroughProperty("Panel1")]
		private Panel _Panel1;

		[AccessedThroughProperty("TextBox1")]
		private TextBox _TextBox1;

		[AccessedThroughProperty("CommandLink2")]
		private CommandLink _CommandLink2;

		[AccessedThroughProperty("CommandLink1")]
		private CommandLink _CommandLink1;

		[AccessedThroughProperty("PrintDocument1")]
		private PrintDocument _PrintDocument1;

		private IContainer components;

		/// <summary>
		/// Holds the text that is still unprinted. It is set from TextBox1 when printing starts and
		/// shortened after each page until nothing is left.
		/// </summary>
		private string StringToPrint;
		public PrintPreviewForm()
		{
			Load += Form_Load;
			InitializeComponent();
		}
		[DebuggerNonUserCode]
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

	    [DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
			MonTimer = new Timer(components);
			ThemedLabel3 = new ThemedLabel();
			Panel6 = new Panel();
			Timer1 = new Timer(components);
			CommandLink2 = new CommandLink();
			Panel1 = new Panel();
			CommandLink1 = new CommandLink();
			TextBox1 = new TextBox();
			PrintDocument1 = new PrintDocument();
			Panel6.SuspendLayout();
			Panel1.SuspendLayout();
			SuspendLayout();
			ThemedLabel3.Dock = DockStyle.Fill;
			ThemedLabel3.Font = new Font("Arial", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			ThemedLabel3.ForeColor = Color.FromArgb(192, 0, 0);
			ThemedLabel3.Location = new Point(0, 0);
			ThemedLabel3.Name = "ThemedLabel3";
			ThemedLabel3.SingleLine = false;
			ThemedLabel3.Size = new Size(430, 53);
			ThemedLabel3.TabIndex = 0;
			ThemedLabel3.Text = "";
			ThemedLabel3.TextAlign = HorizontalAlignment.Center;
			ThemedLabel3.TextAlignVertical = global::System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
			ThemedLabel3.WordBreak = true;
			ThemedLabel3.WordEllipsis = true;
			Panel6.Controls.Add(ThemedLabel3);
			Panel6.Cursor = Cursors.Hand;
			Panel6.Font = new Font("Arial", 18f, FontStyle.Bold, GraphicsUnit.Point, 0);
			Panel6.Location = new Point(12, 12);
			Panel6.Name = "Panel6";
			Panel6.Size = new Size(430, 53);
			Panel6.TabIndex = 9;
			CommandLink2.FlatStyle = FlatStyle.System;
			CommandLink2.Location = new Point(3, 259);
			CommandLink2.Name = "CommandLink2";
			CommandLink2.Size = new Size(424, 43);
			CommandLink2.TabIndex = 12;
			CommandLink2.Text = "";
			CommandLink2.UseVisualStyleBackColor = true;
			Panel1.BackColor = Color.White;
			Panel1.Controls.Add(CommandLink1);
			Panel1.Controls.Add(TextBox1);
			Panel1.Controls.Add(CommandLink2);
			Panel1.Location = new Point(12, 71);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(430, 305);
			Panel1.TabIndex = 8;
			CommandLink1.FlatStyle = FlatStyle.System;
			CommandLink1.Location = new Point(3, 210);
			CommandLink1.Name = "CommandLink1";
			CommandLink1.Size = new Size(424, 43);
			CommandLink1.TabIndex = 14;
			CommandLink1.Text = "";
			CommandLink1.UseVisualStyleBackColor = true;
			TextBox1.BackColor = Color.White;
			TextBox1.Location = new Point(0, 0);
			TextBox1.Multiline = true;
			TextBox1.Name = "TextBox1";
			TextBox1.ReadOnly = true;
			TextBox1.ScrollBars = ScrollBars.Both;
			TextBox1.Size = new Size(430, 207);
			TextBox1.TabIndex = 13;
			TextBox1.Text = resources.GetString("TextBox1.Text");
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Black;
			ClientSize = new Size(454, 394);
			ControlBox = false;
			Controls.Add(Panel6);
			Controls.Add(Panel1);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PrintPreviewForm";
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			Panel6.ResumeLayout(false);
			Panel1.ResumeLayout(false);
			Panel1.PerformLayout();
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
				_MonTimer = value;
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
				_Panel6 = value;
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

		internal virtual TextBox TextBox1
		{
			get
			{
				return _TextBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextBox1 = value;
			}
		}

		private CommandLink CommandLink2
		{
			get
			{
				return _CommandLink2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the previous link before the new one is stored, so
				// replacing the control never leaves two links wired to the same handler.
				EventHandler value2 = CommandLink2_Click;
				if (_CommandLink2 != null)
				{
					_CommandLink2.Click -= value2;
				}
				_CommandLink2 = value;
				if (_CommandLink2 != null)
				{
					_CommandLink2.Click += value2;
				}
			}
		}

		private CommandLink CommandLink1
		{
			get
			{
				return _CommandLink1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = CommandLink1_Click;
				if (_CommandLink1 != null)
				{
					_CommandLink1.Click -= value2;
				}
				_CommandLink1 = value;
				if (_CommandLink1 != null)
				{
					_CommandLink1.Click += value2;
				}
			}
		}

		internal virtual PrintDocument PrintDocument1
		{
			get
			{
				return _PrintDocument1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				PrintPageEventHandler value2 = PrintDocument1_PrintPage;
				if (_PrintDocument1 != null)
				{
					_PrintDocument1.PrintPage -= value2;
				}
				_PrintDocument1 = value;
				if (_PrintDocument1 != null)
				{
					_PrintDocument1.PrintPage += value2;
				}
			}
		}
		private void CommandLink2_Click(object sender, EventArgs e)
		{
			// Processes pending window messages before the form closes.
			Application.DoEvents();
			Close();
		}

		private void CommandLink1_Click(object sender, EventArgs e)
		{
			// Copies the text before printing, so the page handler can consume its own copy while
			// TextBox1 keeps its contents. The DoEvents calls let the disabled link repaint before
			// Print runs.
			Application.DoEvents();
			StringToPrint = TextBox1.Text;
			CommandLink1.Enabled = false;
			Application.DoEvents();
			PrintDocument1.Print();
		}

		private void PrintDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			StringFormat stringFormat = new StringFormat();
			Font font = TextBox1.Font;
			// Text is drawn into the full margin rectangle.
			RectangleF layoutRectangle = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, e.MarginBounds.Height);
			// Measurement uses an area one text line shorter than the drawing rectangle, so the
			// counted characters fit in it with room to spare. For example, margins of 650x900
			// with a 15-unit line height are measured as 650x885.
			SizeF layoutArea = new SizeF(e.MarginBounds.Width, e.MarginBounds.Height - font.GetHeight(e.Graphics));
			stringFormat.Trimming = StringTrimming.Word;
			// With word trimming, charactersFitted stops at a word boundary, so a page break does
			// not split a word.
			e.Graphics.MeasureString(StringToPrint, font, layoutArea, stringFormat, out var charactersFitted, out _);
			e.Graphics.DrawString(StringToPrint.Substring(0, charactersFitted), font, Brushes.Black, layoutRectangle, stringFormat);
			// For example, a 5000-character string with 1800 characters fitted draws characters 0
			// to 1799, keeps the last 3200 and asks for another page, which starts from that
			// remainder.
			if (charactersFitted < StringToPrint.Length)
			{
				StringToPrint = StringToPrint.Substring(charactersFitted);
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
		}

		private void Form_Load(object sender, EventArgs e)
		{
			if (AppPaths.IsCompositionEnabled())
			{
				// Passes Panel1's distance from the left, right, top and bottom client edges, in
				// that order. At designer sizes these are 12, 12, 71 and 18, so only Panel1 keeps
				// a normal background.
				LayoutNative.ExtendFrameIntoClientArea(Handle, new LayoutRect(Panel1.Left, ClientRectangle.Width - Panel1.Right, Panel1.Top, ClientRectangle.Height - Panel1.Bottom));
			}
		}
	}
}
