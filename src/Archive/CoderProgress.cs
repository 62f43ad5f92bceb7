namespace am.an {
	/// <summary>
	/// How far the coding is: Done bytes of Total coded.
	/// </summary>
	public class te : System.EventArgs {
		public te(string name, long done, long total) {
			Name = name;
			Done = done;
			Total = total;
		}

		public string Name { get; private set; }

		public long Done { get; private set; }

		public long Total { get; private set; }
	}

	/// <summary>
	/// What the LZMA encoder reports its progress to: raises the handler with a te that says how much of total is coded;
	/// unless everyReport is set, only when the whole percent has changed.
	/// </summary>
	public class tc : ao.ICodeProgress {
		private readonly string _name;
		private readonly System.EventHandler<te> _handler;
		private readonly long _total;
		private readonly bool _everyReport;
		private long _lastPercent = -1;

		public tc(string name, System.EventHandler<te> handler, long total, bool everyReport) {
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
				_handler(this, new te(_name, inSize, _total));
			}
		}
	}
}
