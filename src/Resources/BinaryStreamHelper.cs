using System;
using System.IO;
using System.Text;

namespace App.Resources {
	public enum VersionNodeKind {
		Root,
		StringFileInfoOrVarFileInfo,
		StringFileInfo,
		VarFileInfo,
		StringTable,
		String,
		Var,
		None
	}

	public static class BinaryStreamHelper {
		/// <summary>
		/// Moves the reader on to the next multiple of 4 bytes.
		/// </summary>
		public static void AlignToDWord(BinaryReader reader) {
			var stream = reader.BaseStream;
			stream.Position = (stream.Position + 3) & ~3L;
		}

		/// <summary>
		/// Reads a NUL-ended UTF-16 string; throws <see cref="ImageLoadException"/> if the stream ends first.
		/// </summary>
		public static string ReadString(BinaryReader reader) {
			var text = new StringBuilder();
			var stream = reader.BaseStream;
			while (true) {
				if (stream.Position + 2 > stream.Length) {
					throw new ImageLoadException(FNameId.Location);
				}
				var c = (char)reader.ReadUInt16();
				if (c == '\0') {
					return text.ToString();
				}
				text.Append(c);
			}
		}

		public static byte[] SubArray(byte[] data, int index, int length) {
			var output = new byte[length];
			Array.Copy(data, index, output, 0, length);
			return output;
		}
	}
}
