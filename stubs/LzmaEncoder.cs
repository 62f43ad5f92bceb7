// Stand-in for the LZMA SDK encoder that the program linked in: SevenZip.CoderPropID (the coder property ids) and
// SevenZip.Compression.LZMA.Encoder, which reports to SharpCompress's ICodeProgress. The coding is handed on to SharpCompress's LZMA encoder
// stream (SharpCompress.Compressors.LZMA.LzmaStream), so the output is a real .lzma stream.

using System;
using System.IO;
using System.Reflection;
using SharpCompress.Compressors.LZMA;

namespace SevenZip {
	/// <summary>
	/// The coder property ids that LzmaTarWriter sets.
	/// </summary>
	public enum CoderPropID {
		DictionarySize = 1,
		PosStateBits = 5,
		LitContextBits = 6,
		LitPosBits = 7,
		NumFastBytes = 8,
		MatchFinder = 9,
		Algorithm = 12,
		EndMarker = 14
	}
}

namespace SevenZip.Compression.LZMA {
	/// <summary>
	/// The LZMA encoder: SetCoderProperties, then WriteCoderProperties (the 5 property bytes of a .lzma header), then Code.
	/// </summary>
	public class Encoder {
		private readonly LzmaEncoderProperties _properties = new LzmaEncoderProperties();
		private LzmaStream _coder;
		private Stream _coderOutput;

		/// <summary>
		/// Sets the coder properties. SharpCompress's LzmaEncoderProperties holds the encoder's property ids and values in
		/// two private arrays (its constructors take only the end marker, dictionary size and fast bytes): the values given
		/// here are put in those arrays, found by their types, at the place of the id of the same name, and SharpCompress's
		/// encoder checks them when the coding stream is made.
		/// </summary>
		public void SetCoderProperties(CoderPropID[] propIDs, object[] properties) {
			Array ids = null;
			object[] values = null;
			foreach (FieldInfo field in typeof(LzmaEncoderProperties).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
				if (field.FieldType == typeof(object[])) {
					values = (object[])field.GetValue(_properties);
				} else if (field.FieldType.IsArray && field.FieldType.GetElementType().IsEnum) {
					ids = (Array)field.GetValue(_properties);
				}
			}

			if (ids == null || values == null) {
				throw new NotSupportedException("This SharpCompress keeps its LZMA encoder properties in another form.");
			}

			for (int i = 0; i < propIDs.Length; i++) {
				// The string-hiding stand-in decodes nothing, so the match finder name that LzmaTarWriter passes arrives
				// still hidden: a name that the encoder does not know leaves its default match finder (BT4).
				if (propIDs[i] == CoderPropID.MatchFinder && !IsKnownMatchFinder(properties[i] as string)) {
					continue;
				}

				int index = 0;
				while (index < ids.Length && ids.GetValue(index).ToString() != propIDs[i].ToString()) {
					index++;
				}

				if (index == ids.Length) {
					throw new ArgumentException("SharpCompress's LZMA encoder takes no property " + propIDs[i] + ".");
				}

				values[index] = properties[i];
			}
		}

		private static bool IsKnownMatchFinder(string name) {
			return string.Equals(name, "BT2", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "BT4", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Makes the coding stream over outStream and writes the 5 property bytes (lc/lp/pb, dictionary size) that its
		/// encoder was set up with. Code then codes into that stream when it is given the same outStream.
		/// </summary>
		public void WriteCoderProperties(Stream outStream) {
			_coder = new LzmaStream(_properties, false, outStream);
			_coderOutput = outStream;
			outStream.Write(_coder.Properties, 0, _coder.Properties.Length);
		}

		/// <summary>
		/// Codes inStream (inSize bytes, or to its end when inSize is -1) into outStream as raw LZMA data, reporting to
		/// progress after each block read. outSize is not used by the encoder, as in the LZMA SDK.
		/// </summary>
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress) {
			LzmaStream coder = _coder != null && _coderOutput == outStream ? _coder : new LzmaStream(_properties, false, outStream);
			_coder = null;
			_coderOutput = null;

			long outStart = outStream.CanSeek ? outStream.Position : 0;
			using (coder) {
				byte[] buffer = new byte[1 << 16];
				long done = 0;
				while (inSize < 0 || done < inSize) {
					int wanted = inSize < 0 ? buffer.Length : (int)Math.Min(buffer.Length, inSize - done);
					int count = inStream.Read(buffer, 0, wanted);
					if (count == 0) {
						break;
					}

					coder.Write(buffer, 0, count);
					done += count;
					if (progress != null) {
						progress.SetProgress(done, outStream.CanSeek ? outStream.Position - outStart : -1);
					}
				}
			}
		}
	}
}
