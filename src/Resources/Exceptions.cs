using System;

namespace App.Resources {
	/// <summary>
	/// A resource or file that cannot be read: its model is not made.
	/// </summary>
	public class LaunchException : Exception {
		public LaunchException(string message) : base(message) {
		}
	}

	/// <summary>
	/// Bytes that break the format being read.
	/// </summary>
	public class ImageLoadException : LaunchException {
		public ImageLoadException(string message) : base(message) {
		}
	}

	/// <summary>
	/// Bytes that hold no image of the expected kind.
	/// </summary>
	public class InvalidImageException : ImageLoadException {
		public InvalidImageException(string message) : base(message) {
		}
	}
}
