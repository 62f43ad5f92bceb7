namespace App.Archive {
	/// <summary>
	/// How far the coding is: Done bytes of Total coded.
	/// </summary>
	public class ProgressEventArgs : System.EventArgs {
		public ProgressEventArgs(string name, long done, long total) {
			Name = name;
			Done = done;
			Total = total;
		}

		public string Name { get; private set; }

		public long Done { get; private set; }

		public long Total { get; private set; }
	}

	/// <summary>
	/// What the LZMA encoder reports its progress to: raises the handler with a ProgressEventArgs that says how much of
	/// total is coded; unless everyReport is set, only when the whole percent has changed.
	/// </summary>
	public class CoderProgress : SharpCompress.Compressors.LZMA.ICodeProgress {
		private readonly string _name;
		private readonly System.EventHandler<ProgressEventArgs> _handler;
		private readonly long _total;
		private readonly bool _everyReport;
		private long _lastPercent = -1;

		public CoderProgress(string name, System.EventHandler<ProgressEventArgs> handler, long total, bool everyReport) {
			_name = name;
			_handler = handler;
			_total = total;
			_everyReport = everyReport;
		}

		public void SetProgress(long inSize, long outSize) {
			if (!_everyReport) {
				long percent = _total > 0 ? inSize * 100 / _total : 100;
				if (percent == _lastPercent) {
					return;
				}

				_lastPercent = percent;
			}

			if (_handler != null) {
				_handler(this, new ProgressEventArgs(_name, inSize, _total));
			}
		}
	}
}
