using System;
using System.Drawing;
using System.IO;

namespace App.Resources.Handlers {
	/// <summary>
	/// A device-independent bitmap: BITMAPINFOHEADER (or a later header), color table, pixels.
	/// Uncompressed 1, 4, 8, 24 and 32 bit images, bottom-up or top-down, decoded by System.Drawing.
	/// </summary>
	public sealed class BitmapReader {
		private readonly byte[] data;
		private readonly int pixelOffset;

		/// <exception cref="InvalidImageException">The bytes hold no DIB that can be read.</exception>
		public BitmapReader(byte[] data) {
			if (data == null || data.Length < 40) {
				throw new InvalidImageException(FNameId.Location);
			}
			this.data = data;
			int headerSize = BitConverter.ToInt32(data, 0);
			int width = BitConverter.ToInt32(data, 4);
			int signedHeight = BitConverter.ToInt32(data, 8);
			int bitCount = BitConverter.ToUInt16(data, 14);
			uint colorsUsed = BitConverter.ToUInt32(data, 32);
			bool known = bitCount == 1 || bitCount == 4 || bitCount == 8 || bitCount == 24 || bitCount == 32;
			if (headerSize < 40 || headerSize > data.Length || width <= 0 || signedHeight == 0 ||
					signedHeight == int.MinValue || BitConverter.ToUInt16(data, 12) != 1 || !known ||
					BitConverter.ToUInt32(data, 16) != 0 || colorsUsed > 256) {
				throw new InvalidImageException(FNameId.Location);
			}
			int paletteCount = colorsUsed == 0 && bitCount <= 8 ? 1 << bitCount : (int)colorsUsed;
			long rowBytes = ((width * (long)bitCount + 31) / 32) * 4;
			if (headerSize + 4L * paletteCount + rowBytes * Math.Abs(signedHeight) > data.Length) {
				throw new InvalidImageException(FNameId.Location);
			}
			pixelOffset = headerSize + 4 * paletteCount;
		}

		/// <summary>
		/// Makes an image of the DIB's size and pixels: the DIB behind a BITMAPFILEHEADER, as a .bmp file holds it.
		/// </summary>
		public Bitmap GenBitmap() {
			var file = new MemoryStream(14 + data.Length);
			var writer = new BinaryWriter(file);
			writer.Write((ushort)0x4D42);
			writer.Write(14 + data.Length);
			writer.Write(0);
			writer.Write(14 + pixelOffset);
			writer.Write(data);
			file.Position = 0;
			return new Bitmap(file);
		}

		/// <summary>
		/// Writes the DIB as it was read.
		/// </summary>
		public void Save(Stream output) {
			output.Write(data, 0, data.Length);
		}
	}
}
