using System;
using System.Threading;

namespace App {
	/// <summary>
	/// Gives unused memory back every few seconds, unless held back by <see cref="NoFlush"/>.
	/// </summary>
	public static class MemoryFlusher {
		/// <summary>
		/// Holds the flusher back, while a download runs.
		/// </summary>
		public static bool NoFlush;

		private static Timer _timer;

		public static void Start() {
			if (_timer == null) {
				_timer = new Timer(Flush, null, 5000, 5000);
			}
		}

		private static void Flush(object state) {
			if (NoFlush) {
				return;
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
