using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace App
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public partial class SplashForm : global::System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private global::System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
			this.Panel1 = new global::System.Windows.Forms.Panel();
			this.PictureBox3 = new global::System.Windows.Forms.PictureBox();
			this.PictureBox1 = new global::System.Windows.Forms.PictureBox();
			this.Label3 = new global::System.Windows.Forms.Label();
			this.Label2 = new global::System.Windows.Forms.Label();
			this.Label1 = new global::System.Windows.Forms.Label();
			this.CommandLink1 = new global::ThemedControls.CommandLink();
			this.Panel2 = new global::System.Windows.Forms.Panel();
			this.ThemedLabel2 = new global::ThemedControls.Text.ThemedLabel();
			this.PictureBox2 = new global::System.Windows.Forms.PictureBox();
			this.Panel1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox3).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox1).BeginInit();
			this.Panel2.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox2).BeginInit();
			this.SuspendLayout();
			// 
			// Panel1
			// 
			this.Panel1.BackColor = global::System.Drawing.Color.White;
			this.Panel1.Controls.Add(this.PictureBox3);
			this.Panel1.Controls.Add(this.PictureBox1);
			this.Panel1.Controls.Add(this.Label3);
			this.Panel1.Controls.Add(this.Label2);
			this.Panel1.Controls.Add(this.Label1);
			this.Panel1.Controls.Add(this.CommandLink1);
			this.Panel1.Location = new global::System.Drawing.Point(12, 70);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new global::System.Drawing.Size(385, 283);
			this.Panel1.TabIndex = 3;
			// 
			// PictureBox3
			// 
			this.PictureBox3.Cursor = global::System.Windows.Forms.Cursors.Hand;
			this.PictureBox3.Image = global::App.My.Resources.ImageResources.FaireUnDon;
			this.PictureBox3.Location = new global::System.Drawing.Point(101, 169);
			this.PictureBox3.Name = "PictureBox3";
			this.PictureBox3.Size = new global::System.Drawing.Size(189, 62);
			this.PictureBox3.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.PictureBox3.TabIndex = 5;
			this.PictureBox3.TabStop = false;
			// 
			// PictureBox1
			// 
			this.PictureBox1.Image = global::App.My.Resources.ImageResources.Designed_for_Windows7;
			this.PictureBox1.Location = new global::System.Drawing.Point(232, 3);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new global::System.Drawing.Size(150, 143);
			this.PictureBox1.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PictureBox1.TabIndex = 0;
			this.PictureBox1.TabStop = false;
			// 
			// Label3
			// 
			this.Label3.AutoSize = true;
			this.Label3.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.Label3.Location = new System.Drawing.Point(13, 73);
			this.Label3.Name = "Label3";
			this.Label3.Size = new global::System.Drawing.Size(273, 90);
			this.Label3.TabIndex = 4;
			this.Label3.Text = "Ce logiciel est entièrement gratuit et ne doit en aucun être vendu. Il ne vous permettra en aucun cas d'avoir une interface notamment aux couleurs de Windows XP car tout est du pur Vista ou Windows 7. Mon Système Visuel avec Boîte à outils est un projet OPEN SOURCE, tous les outils sont libres d'évolution...";
			// 
			// Label2
			// 
			this.Label2.AutoSize = true;
			this.Label2.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.Label2.Location = new System.Drawing.Point(13, 46);
			this.Label2.Name = "Label2";
			this.Label2.Size = new global::System.Drawing.Size(119, 15);
			this.Label2.TabIndex = 3;
			this.Label2.Text = "(c) 2005, 2021 Sample Author";
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Font = new System.Drawing.Font("Tahoma", 11.25f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.Label1.Location = new System.Drawing.Point(44, 13);
			this.Label1.Name = "Label1";
			this.Label1.Size = new global::System.Drawing.Size(131, 18);
			this.Label1.TabIndex = 2;
			this.Label1.Text = "Microsoft Windows 7";
			// 
			// CommandLink1
			// 
			this.CommandLink1.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.CommandLink1.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.CommandLink1.Location = new global::System.Drawing.Point(0, 235);
			this.CommandLink1.Name = "CommandLink1";
			this.CommandLink1.Size = new global::System.Drawing.Size(385, 48);
			this.CommandLink1.TabIndex = 1;
			this.CommandLink1.Text = "Mettre à jour";
			this.CommandLink1.UseVisualStyleBackColor = true;
			// 
			// Panel2
			// 
			this.Panel2.Controls.Add(this.ThemedLabel2);
			this.Panel2.Cursor = global::System.Windows.Forms.Cursors.Hand;
			this.Panel2.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.Panel2.Location = new global::System.Drawing.Point(0, 358);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new global::System.Drawing.Size(409, 40);
			this.Panel2.TabIndex = 5;
			// 
			// ThemedLabel2
			// 
			this.ThemedLabel2.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.ThemedLabel2.Font = new System.Drawing.Font("Segoe UI", 15.75f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.ThemedLabel2.Location = new global::System.Drawing.Point(0, 0);
			this.ThemedLabel2.Name = "ThemedLabel2";
			this.ThemedLabel2.ShadowColor = global::System.Drawing.Color.Red;
			this.ThemedLabel2.ShadowEnabled = true;
			this.ThemedLabel2.Size = new global::System.Drawing.Size(409, 40);
			this.ThemedLabel2.TabIndex = 5;
			this.ThemedLabel2.Text = "Merci à tous ceux qui m\'aident et me soutiennent!";
			this.ThemedLabel2.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// PictureBox2
			// 
			this.PictureBox2.BackColor = global::System.Drawing.Color.Black;
			this.PictureBox2.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.PictureBox2.Image = global::App.My.Resources.ImageResources.My7CustoBox;
			this.PictureBox2.Location = new global::System.Drawing.Point(0, 0);
			this.PictureBox2.Name = "PictureBox2";
			this.PictureBox2.Size = new global::System.Drawing.Size(409, 67);
			this.PictureBox2.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PictureBox2.TabIndex = 11;
			this.PictureBox2.TabStop = false;
			// 
			// SplashForm
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.Color.Black;
			this.ClientSize = new global::System.Drawing.Size(409, 398);
			this.Controls.Add(this.PictureBox2);
			this.Controls.Add(this.Panel2);
			this.Controls.Add(this.Panel1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashForm";
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "À propos de Mon Système Visuel avec Boîte à outils 1.3";
			this.TopMost = true;
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox3).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox1).EndInit();
			this.Panel2.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.PictureBox2).EndInit();
			this.ResumeLayout(false);
		}

		internal virtual global::System.Windows.Forms.Panel Panel1
		{
			get
			{
				return this._Panel1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				global::System.Windows.Forms.PaintEventHandler value2 = this.Panel1_Paint;
				if (this._Panel1 != null)
				{
					this._Panel1.Paint -= value2;
				}

				this._Panel1 = value;
				if (this._Panel1 != null)
				{
					this._Panel1.Paint += value2;
				}
			}
		}

		internal virtual global::System.Windows.Forms.PictureBox PictureBox1
		{
			get
			{
				return this._PictureBox1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._PictureBox1 = value;
			}
		}

		internal virtual global::ThemedControls.CommandLink CommandLink1
		{
			get
			{
				return this._CommandLink1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				global::System.EventHandler value2 = this.CommandLink1_Click;
				if (this._CommandLink1 != null)
				{
					this._CommandLink1.Click -= value2;
				}

				this._CommandLink1 = value;
				if (this._CommandLink1 != null)
				{
					this._CommandLink1.Click += value2;
				}
			}
		}

		internal virtual global::System.Windows.Forms.Label Label3
		{
			get
			{
				return this._Label3;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label3 = value;
			}
		}

		internal virtual global::System.Windows.Forms.Label Label2
		{
			get
			{
				return this._Label2;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label2 = value;
			}
		}

		internal virtual global::System.Windows.Forms.Label Label1
		{
			get
			{
				return this._Label1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label1 = value;
			}
		}

		internal virtual global::System.Windows.Forms.Panel Panel2
		{
			get
			{
				return this._Panel2;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				global::System.EventHandler value2 = this.Panel2_Click;
				if (this._Panel2 != null)
				{
					this._Panel2.Click -= value2;
				}

				this._Panel2 = value;
				if (this._Panel2 != null)
				{
					this._Panel2.Click += value2;
				}
			}
		}

		internal virtual global::ThemedControls.Text.ThemedLabel ThemedLabel2
		{
			get
			{
				return this._ThemedLabel2;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._ThemedLabel2 = value;
			}
		}

		internal virtual global::System.Windows.Forms.PictureBox PictureBox2
		{
			get
			{
				return this._PictureBox2;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._PictureBox2 = value;
			}
		}

		internal virtual global::System.Windows.Forms.PictureBox PictureBox3
		{
			get
			{
				return this._PictureBox3;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				global::System.EventHandler value2 = this.PictureBox3_Click;
				if (this._PictureBox3 != null)
				{
					this._PictureBox3.Click -= value2;
				}

				this._PictureBox3 = value;
				if (this._PictureBox3 != null)
				{
					this._PictureBox3.Click += value2;
				}
			}
		}

		private global::ThemedControls.CommandLink _CommandLink1;

		private global::System.Windows.Forms.Label _Label3;

		private global::System.Windows.Forms.Label _Label2;

		private global::System.Windows.Forms.Label _Label1;

		private global::System.Windows.Forms.Panel _Panel2;

		private global::ThemedControls.Text.ThemedLabel _ThemedLabel2;

		private global::System.Windows.Forms.PictureBox _PictureBox2;

		private global::System.Windows.Forms.PictureBox _PictureBox3;

		private global::System.Windows.Forms.PictureBox _PictureBox1;

		private global::System.Windows.Forms.Panel _Panel1;
	}
}
