using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace App.Resources.Handlers {
	/// <summary>
	/// Basis for models that are an image.
	/// </summary>
	public abstract class ImageResourceBase : Resource {
		protected ImageResourceBase(DocumentContext reference, byte[] original) :
			base(reference, original) {
		}

		public abstract Image Image { get; }

		/// <summary>
		/// Writes the image in the format that the extension (or the path's extension) names.
		/// </summary>
		protected void SaveImageAs(Stream file, string extension) {
			ImageFormat format;
			switch (Path.GetExtension(extension).ToLowerInvariant()) {
				case ".png":
					format = ImageFormat.Png;
					break;
				case ".bmp":
				case ".dib":
					format = ImageFormat.Bmp;
					break;
				case ".jpg":
				case ".jpeg":
					format = ImageFormat.Jpeg;
					break;
				case ".gif":
					format = ImageFormat.Gif;
					break;
				case ".tif":
				case ".tiff":
					format = ImageFormat.Tiff;
					break;
				default:
					throw new ArgumentException();
			}
			Image.Save(file, format);
		}
	}
}
