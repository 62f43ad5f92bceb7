// Stand-in for the desktop compositor library that the forms call (Filtering.LayoutNative, Filtering.LayoutRect):
// extends the window frame into the client area through dwmapi. The forms call it only when
// AppPaths.IsCompositionEnabled(), which is false where there is no compositor.
using System;
using System.Runtime.InteropServices;

namespace Filtering {
	[StructLayout(LayoutKind.Sequential)]
	public struct LayoutRect {
		public int Left;
		public int Right;
		public int Top;
		public int Bottom;

		public LayoutRect(int left, int right, int top, int bottom) {
			Left = left;
			Right = right;
			Top = top;
			Bottom = bottom;
		}
	}

	public static class LayoutNative {
		[DllImport("dwmapi.dll")]
		private static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref LayoutRect margins);

		public static void ExtendFrameIntoClientArea(IntPtr handle, LayoutRect margins) {
			DwmExtendFrameIntoClientArea(handle, ref margins);
		}
	}
}
