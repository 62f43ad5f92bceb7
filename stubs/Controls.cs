// Stand-in for the themed controls library that the forms use (ThemedControls.CommandLink,
// ThemedControls.ProgressBarControl, ThemedControls.Text.ThemedLabel): a button, a progress bar and a label that
// paints its own text.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ThemedControls {
	public class CommandLink : Button {
	}

	public class ProgressBarControl : ProgressBar {
	}
}

namespace ThemedControls.Text {
	public class ThemedLabel : Control {
		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		private VerticalAlignment _textAlignVertical = VerticalAlignment.Top;
		private bool _singleLine = true;
		private bool _wordBreak;
		private bool _wordEllipsis;
		private bool _shadowEnabled;
		private Color _shadowColor = Color.Black;

		public ThemedLabel() {
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			BackColor = Color.Transparent;
		}

		public HorizontalAlignment TextAlign {
			get { return _textAlign; }
			set { _textAlign = value; Invalidate(); }
		}

		public VerticalAlignment TextAlignVertical {
			get { return _textAlignVertical; }
			set { _textAlignVertical = value; Invalidate(); }
		}

		public bool SingleLine {
			get { return _singleLine; }
			set { _singleLine = value; Invalidate(); }
		}

		public bool WordBreak {
			get { return _wordBreak; }
			set { _wordBreak = value; Invalidate(); }
		}

		public bool WordEllipsis {
			get { return _wordEllipsis; }
			set { _wordEllipsis = value; Invalidate(); }
		}

		public bool ShadowEnabled {
			get { return _shadowEnabled; }
			set { _shadowEnabled = value; Invalidate(); }
		}

		public Color ShadowColor {
			get { return _shadowColor; }
			set { _shadowColor = value; Invalidate(); }
		}

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			TextFormatFlags flags = TextFormatFlags.NoPrefix;
			flags |= _textAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter :
				_textAlign == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
			flags |= _textAlignVertical == VerticalAlignment.Center ? TextFormatFlags.VerticalCenter :
				_textAlignVertical == VerticalAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.Top;
			if (_singleLine) {
				flags |= TextFormatFlags.SingleLine;
			}
			if (_wordBreak) {
				flags |= TextFormatFlags.WordBreak;
			}
			if (_wordEllipsis) {
				flags |= TextFormatFlags.WordEllipsis;
			}
			Rectangle bounds = ClientRectangle;
			// Text on glass: a soft light glow behind it, so that dark text reads on the black (glass) client area.
			for (int i = 0; i < 49; i++) {
				Rectangle glow = bounds;
				glow.Offset(i % 7 - 3, i / 7 - 3);
				TextRenderer.DrawText(e.Graphics, Text, Font, glow, Color.FromArgb(32, Color.White), flags);
			}
			if (_shadowEnabled) {
				Rectangle shadow = bounds;
				shadow.Offset(2, 2);
				TextRenderer.DrawText(e.Graphics, Text, Font, shadow, _shadowColor, flags);
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, bounds, ForeColor, flags);
		}

		// Like a static label, it lets a click through to the control it stands on.
		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			if (Parent != null) {
				InvokeOnClick(Parent, e);
			}
		}
	}
}
