/*
 * Downloads queued files one after another by chaining callbacks rather than looping. Each file's
 * completion handler disposes its WebClient, raises CompletedFile and starts the next file. When
 * the queue is empty, the client field is cleared and CompletedQueue is raised, after which
 * StartQueue can begin again.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace App.Downloading {
	/// <summary>
	/// Downloads files in turn, without blocking the window; its events come on the thread that started the queue.
	/// </summary>
	public class DownloadQueue {
		public delegate void ProgressChangedHandler(string FileName, int TauxPorc, string Fraction);

		public delegate void FileCompletedHandler(string FileName);

		public delegate void QueueCompletedHandler();

		public event ProgressChangedHandler Percentage;

		public event FileCompletedHandler CompletedFile;

		public event QueueCompletedHandler CompletedQueue;

		/// <summary>
		/// Key is the download address; Value is the local file path, which is what every event
		/// reports.
		/// </summary>
		private readonly Queue<KeyValuePair<string, string>> _files = new Queue<KeyValuePair<string, string>>();
		private WebClient _client;

		public void EnqueueDownload(string address, string fileName) {
			_files.Enqueue(new KeyValuePair<string, string>(address, fileName));
		}

		public void StartQueue() {
			// A null client means idle, so a call while a download runs does nothing; files
			// enqueued meanwhile are still picked up by the chain.
			if (_client == null) {
				DownloadNext();
			}
		}

		private void DownloadNext() {
			if (_files.Count == 0) {
				_client = null;
				CompletedQueue?.Invoke();
				return;
			}
			KeyValuePair<string, string> file = _files.Dequeue();
			_client = new WebClient();
			// Sizes are whole kibibytes: 150000 of 400000 bytes reads "146 Ko / 390 Ko", and an
			// unknown (negative) total shows as 0 Ko.
			_client.DownloadProgressChanged += (sender, e) => Percentage?.Invoke(file.Value, e.ProgressPercentage,
				(e.BytesReceived / 1024) + " Ko / " + (Math.Max(e.TotalBytesToReceive, 0) / 1024) + " Ko");
			_client.DownloadFileCompleted += (sender, e) => {
				((WebClient)sender).Dispose();
				CompletedFile?.Invoke(file.Value);
				DownloadNext();
			};
			_client.DownloadFileAsync(new Uri(file.Key), file.Value);
		}
	}
}
