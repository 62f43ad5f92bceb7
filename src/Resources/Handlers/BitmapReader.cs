using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace App.Resources.Handlers {
	/// <summary>
	/// A device-independent bitmap: BITMAPINFOHEADER (or a later header), color table, pixels.
	/// Reads uncompressed 1, 4, 8, 24 and 32 bit images, bottom-up or top-down.
	/// </summary>
	public sealed class BitmapReader {
		private readonly byte[] data;
		private readonly int headerSize;
		private readonly int width;
		private readonly int height;
		private readonly bool topDown;
		private readonly int bitCount;
		private readonly int paletteCount;
		private readonly int pixelOffset;
		private readonly int stride;

		/// <exception cref="InvalidImageException">The bytes hold no DIB that can be read.</exception>
		public BitmapReader(byte[] data) {
			if (data == null || data.Length < 40) {
				throw new InvalidImageException(FNameId.Location);
			}
			this.data = data;
			headerSize = BitConverter.ToInt32(data, 0);
			width = BitConverter.ToInt32(data, 4);
			int signedHeight = BitConverter.ToInt32(data, 8);
			bitCount = BitConverter.ToUInt16(data, 14);
			uint colorsUsed = BitConverter.ToUInt32(data, 32);
			bool known = bitCount == 1 || bitCount == 4 || bitCount == 8 || bitCount == 24 || bitCount == 32;
			if (headerSize < 40 || headerSize > data.Length || width <= 0 || signedHeight == 0 ||
					signedHeight == int.MinValue || BitConverter.ToUInt16(data, 12) != 1 || !known ||
					BitConverter.ToUInt32(data, 16) != 0 || colorsUsed > 256) {
				throw new InvalidImageException(FNameId.Location);
			}
			topDown = signedHeight < 0;
			height = Math.Abs(signedHeight);
			paletteCount = colorsUsed == 0 && bitCount <= 8 ? 1 << bitCount : (int)colorsUsed;
			long rowBytes = ((width * (long)bitCount + 31) / 32) * 4;
			if (headerSize + 4L * paletteCount + rowBytes * height > data.Length) {
				throw new InvalidImageException(FNameId.Location);
			}
			stride = (int)rowBytes;
			pixelOffset = headerSize + 4 * paletteCount;
		}

		/// <summary>
		/// Makes a 32-bit image of the DIB's size and pixels.
		/// </summary>
		public Bitmap GenBitmap() {
			var pixels = new int[width * height];
			bool hasAlpha = false;
			for (int y = 0; y < height; y++) {
				int row = pixelOffset + stride * (topDown ? y : height - 1 - y);
				for (int x = 0; x < width; x++) {
					int argb = ReadPixel(row, x);
					hasAlpha |= (argb & unchecked((int)0xFF000000)) != 0;
					pixels[y * width + x] = argb;
				}
			}
			if (bitCount == 32 && !hasAlpha) {
				// The fourth byte is unused: the image is opaque.
				for (int i = 0; i < pixels.Length; i++) {
					pixels[i] |= unchecked((int)0xFF000000);
				}
			}

			var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly,
				PixelFormat.Format32bppArgb);
			try {
				for (int y = 0; y < height; y++) {
					Marshal.Copy(pixels, y * width, bits.Scan0 + y * bits.Stride, width);
				}
			} finally {
				bitmap.UnlockBits(bits);
			}
			return bitmap;
		}

		private int ReadPixel(int row, int x) {
			switch (bitCount) {
				case 32:
					return BitConverter.ToInt32(data, row + 4 * x);
				case 24:
					return Opaque(row + 3 * x);
				default:
					int bit = x * bitCount;
					int index = (data[row + bit / 8] >> (8 - bitCount - bit % 8)) & ((1 << bitCount) - 1);
					return index < paletteCount ? Opaque(headerSize + 4 * index) : unchecked((int)0xFF000000);
			}
		}

		/// <summary>
		/// The opaque color of the blue, green, red bytes at an offset.
		/// </summary>
		private int Opaque(int offset) {
			return unchecked((int)0xFF000000) | data[offset + 2] << 16 | data[offset + 1] << 8 | data[offset];
		}

		/// <summary>
		/// Writes the DIB as it was read.
		/// </summary>
		public void Save(Stream output) {
			output.Write(data, 0, data.Length);
		}
	}
}
