using System;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;

namespace App.Archive {
	/// <summary>
	/// Holds a file system tar archive that is being added-to or extracted.
	/// </summary>
	public class LzmaTarWriter : System.IDisposable {

		///#Region "Fields, Properties, and Events"
		private TarStreamWrapper _tarballStreamWrapper;
		private System.IO.Stream _tarballStream;
		private System.IO.Stream _lzmaStream;
		private TarArchive _tar;

		public event System.EventHandler<ProgressEventArgs> ProgressEvent;

		///#End Region

		//			'Process Flow:
		//			'	Create Archive
		//			'		- Open a TarStreamWrapper with a non-disk (or temp disk) backing stream.  This buffers the tarball before writing it to the lzma stream, saving resources.
		//			'	Write Files
		//			'		- Write all files to the TarStream with progress.
		//			'	Finalize
		//			'	Code/writeout
		//			'		- Open final file and lzma codestream
		//			'		- Write LZMA header
		//			'		- write code progress to lzma stream

		///#Region "Constructors and Dtor"
		public LzmaTarWriter(string rootPath, bool inMemory) {
			if (inMemory) {
				_tarballStream = new System.IO.MemoryStream();
			} else {
				_tarballStream = new System.IO.FileStream(System.IO.Path.GetTempFileName(), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None, 4096, System.IO.FileOptions.DeleteOnClose);
			}

			_tarballStreamWrapper = new TarStreamWrapper(_tarballStream);
			_tar = TarArchive.CreateOutputTarArchive(_tarballStreamWrapper);
			_tar.RootPath = rootPath.Replace('\\', '/');
		}

		///#End Region

		///#Region "Methods"

		/// <summary>
		/// Add a single file to the tarball specified.
		/// </summary>
		public void AddFile(System.IO.FileInfo fi) {
			if (IsFinishedAdding) {
				throw new System.InvalidOperationException(TextLookup.cak(""));
			}

			if (!fi.Exists) {
				throw new System.IO.FileNotFoundException(TextLookup.cak(""), fi.FullName);
			}

			TarEntry entry = TarEntry.CreateEntryFromFile(fi.FullName);
			_tar.WriteEntry(entry, false);
		}

		/// <summary>
		/// Add a directory, and all subdirs and files within.
		/// </summary>
		public void AddDirectory(System.IO.DirectoryInfo di) {
			if (IsFinishedAdding) {
				throw new System.InvalidOperationException(TextLookup.cak(""));
			}

			if (!di.Exists) {
				throw new System.IO.DirectoryNotFoundException(TextLookup.cak("") + di.FullName);
			}

			TarEntry entry = TarEntry.CreateEntryFromFile(di.FullName);
			_tar.WriteEntry(entry, true);
		}

		/// <summary>
		/// Finalize the archive, so it is ready for writing out
		/// </summary>
		public void Finish() {
			_tarballStreamWrapper.EndArchive();
			_tarballStreamWrapper.Flush();
			_tarballStreamWrapper.Seek(0, System.IO.SeekOrigin.Begin);

			IsFinishedAdding = true;
		}

		/// <summary>
		/// Writeout only the tarball, and none of the other stream stuff.
		/// </summary>
		public void WriteTarballToFile(string fileName) {
			if (!IsFinishedAdding) {
				throw new System.InvalidOperationException(TextLookup.cak(""));
			}

			// Read the tarball from its start, whatever was read of it before.
			_tarballStreamWrapper.Seek(0, System.IO.SeekOrigin.Begin);
			using (System.IO.FileStream output = new System.IO.FileStream(fileName, System.IO.FileMode.Create)) {
				byte[] buffer = new byte[4096];
				int count = _tarballStreamWrapper.Read(buffer, 0, 4096);

				while (count != 0) {
					output.Write(buffer, 0, count);
					count = _tarballStreamWrapper.Read(buffer, 0, 4096);
				}
			}
		}

		/// <summary>
		/// Open the output stream, write out the lzma file, and perform the coding.
		/// </summary>
		public void CompressToFile(string fileName) {
			if (!IsFinishedAdding) {
				throw new System.InvalidOperationException(TextLookup.cak(""));
			}

			_tarballStreamWrapper.Seek(0, System.IO.SeekOrigin.Begin);
			_lzmaStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);

			// setup LZMA
			bool endMarker = false;
			bool streamMode = false;
			SevenZip.CoderPropID[] propIds = new SevenZip.CoderPropID[8];
			object[] properties = new object[8];
			propIds[0] = SevenZip.CoderPropID.DictionarySize;
			properties[0] = 16777216; // very important to set this higher then the source block size!
			propIds[1] = SevenZip.CoderPropID.PosStateBits;
			properties[1] = 2;
			propIds[2] = SevenZip.CoderPropID.LitContextBits;
			properties[2] = 3;
			propIds[3] = SevenZip.CoderPropID.LitPosBits;
			properties[3] = 0;
			propIds[4] = SevenZip.CoderPropID.Algorithm;
			properties[4] = 2;
			propIds[5] = SevenZip.CoderPropID.NumFastBytes;
			properties[5] = 256;
			propIds[6] = SevenZip.CoderPropID.MatchFinder;
			properties[6] = TextLookup.cak("aŶȵ");
			propIds[7] = SevenZip.CoderPropID.EndMarker;
			properties[7] = endMarker;
			SevenZip.Compression.LZMA.Encoder encoder = new SevenZip.Compression.LZMA.Encoder();
			encoder.SetCoderProperties(propIds, properties);
			encoder.WriteCoderProperties(_lzmaStream);

			// Include the file size as part of the header.
			// Size is in little-indian, as is .lzma format.
			long fileSize;
			if (endMarker || streamMode) {
				fileSize = -1;
			} else {
				fileSize = _tarballStream.Length;
			}

			for (int i = 0; i < 8; i++) {
				_lzmaStream.WriteByte((byte)(fileSize >> (8 * i)));
			}

			// Add the progress handler
			string progressName = TextLookup.cak("");
			System.EventHandler<ProgressEventArgs> handler = new System.EventHandler<ProgressEventArgs>(OnCoderProgress);

			CoderProgress progress = new CoderProgress(progressName, handler, _tarballStreamWrapper.Length, false);
			encoder.Code(_tarballStreamWrapper, _lzmaStream, -1, -1, progress);

			// All done.
			_lzmaStream.Flush();
		}

		private void OnCoderProgress(object sender, ProgressEventArgs e) {
			RaiseProgress(e);
		}

		/// <summary>
		/// Raise the ProgressEvent
		/// </summary>
		protected void RaiseProgress(ProgressEventArgs args) {
			System.EventHandler<ProgressEventArgs> handler = ProgressEvent;
			if (handler != null) {
				handler(this, args);
			}
		}

		#region IDisposable Support
		/// <summary>
		/// Dtor
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (!disposing) {
				return;
			}

			_tarballStreamWrapper.Close();

			if (_lzmaStream != null) {
				_lzmaStream.Close();
			}
		}
		#endregion
		///#End Region

		///#Region "Other Members"
		/// <summary>
		/// Indicate that the tarball is fully completed and ready for writing.
		/// </summary>
		public bool IsFinishedAdding{ get; private set; }

		///#End Region
	}
}
