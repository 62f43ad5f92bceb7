using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Tar;

namespace App.Archive {
	/// <summary>
	/// The tar output stream that the tarball is written into and, once ended, read back from.
	/// Read, Seek, Position, Length and Flush go through to the backing stream, as TarOutputStream passes them on.
	/// </summary>
	public class TarStreamWrapper : TarOutputStream {
		private readonly Stream _backingStream;

		public TarStreamWrapper(Stream backingStream) : base(backingStream, Encoding.UTF8) {
			_backingStream = backingStream;
		}

		/// <summary>
		/// End the tar: the end blocks and the last record are written, and the backing stream stays open.
		/// </summary>
		public void EndArchive() {
			// TarOutputStream's Finish() writes the end blocks but keeps the last record in its buffer until the tar
			// output is closed: close it without letting it close the backing stream.
			IsStreamOwner = false;
			base.Dispose(true);
		}

		/// <summary>
		/// Close the tar and the backing stream.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (disposing) {
				_backingStream.Dispose();
			}
		}
	}
}
