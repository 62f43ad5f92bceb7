/*
 * Turns a binary version information resource into a tree of VersionInfoNode records and reads the
 * fixed file info and string table back out of it. ReadFromBytes hands a reader to
 * ParseVSVersionInfo, which reads each record's header and key and then consumes the record's
 * declared Length. It recurses for child records, each with a kind derived from its parent's by
 * _GetChildMode, and _ReadKey settles the root's two possible child kinds from the key text.
 * Caught parse failures give a null model, and saving is unsupported.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using App.Resources.Native;
using App.Logging;

namespace App.Resources.Handlers {
	/// <summary>
	/// A model of a Version Info resource.<para>
	/// Reference: <a href="http://msdn.microsoft.com/en-us/library/windows/desktop/aa914731.aspx">
	/// Resource Files Formats > Version Information Resource > About Resource File</a></para>
	/// </summary>
	public class VersionInfoResource : Resource {
		private VersionInfoResource(VersionInfoNode root, byte[] original, DocumentContext reference) : base(reference, original) {
			VSVersionInfo = root;
		}

		/// <summary>
		/// Only LaunchException and EndOfStreamException become null. Any other exception
		/// propagates to the caller.
		/// </summary>
		internal static VersionInfoResource ReadFromBytes(byte[] binary, DocumentContext reference) {
			using (var MemoryStream = new MemoryStream(binary)) using (var Reader =
					new BinaryReader(MemoryStream, Encoding.Unicode)) {
				try {
					VersionInfoNode VSVersionInfo = ParseVSVersionInfo(VersionNodeKind.Root, Reader);
					return new VersionInfoResource(VSVersionInfo, binary, reference);
				} catch (Exception ex) when (ex is LaunchException || ex is EndOfStreamException) {
					// A corrupted resource yields no model.
					return null;
				}
			}
		}

		private static VersionInfoNode ParseVSVersionInfo(VersionNodeKind previousMode, BinaryReader binaryReader) {
			// Individual records are all aligned on PDWORD boundaries,
			// but the contents of a record list (Children) may or may not be aligned on PDWORD boundaries.

			var startPosition = binaryReader.BaseStream.Position;
			var VSVersionInfo = new VersionInfoNode(previousMode);
			VSVersionInfo.Length = binaryReader.ReadUInt16();
			VSVersionInfo.ValueLength = binaryReader.ReadUInt16();
			VSVersionInfo.Type = binaryReader.ReadUInt16();
			VSVersionInfo.Key = _ReadKey(previousMode, binaryReader, out VSVersionInfo._mode);
			BinaryStreamHelper.AlignToDWord(binaryReader);

			previousMode = VSVersionInfo.Mode;
			var ChildExpansion = new List<VersionInfoNode>();
			// The record ends at its start plus Length. For example, a record starting at 40 with
			// Length 24 is read until position 64.
			while (binaryReader.BaseStream.Position < startPosition + VSVersionInfo.Length) {
				var iterationStart = binaryReader.BaseStream.Position;
				switch (VSVersionInfo.Mode) {
					case VersionNodeKind.Root:
						// a VS_FIXEDFILEINFO structure, followed by the children.
						{
							// The fixed info is parsed only on the first pass. Later passes of the
							// root loop read one child record each.
							if (VSVersionInfo.Value == null) {
								var bytes = binaryReader.ReadBytes(VSVersionInfo.ValueLength);
								BinaryStreamHelper.AlignToDWord(binaryReader);
								// VS_FIXEDFILEINFO has thirteen DWORD fields, 13 × 4 = 52 bytes,
								// so a shorter value, including ValueLength 0, is rejected.
								if (bytes.Length < 52) {
									throw new ImageLoadException(FNameId.Location);
								}
								var fixedFileInfo = new VersionFixedInfo(bytes);
								// Only one VS_FIXEDFILEINFO structure may exist.

								if (fixedFileInfo.dwSignature != 0xfeef04bd) {
									throw new ImageLoadException(FNameId.Location);
								}
								VSVersionInfo.Value = _AsDictionary(fixedFileInfo);
							}
							var e = ParseVSVersionInfo(_GetChildMode(VSVersionInfo.Mode),
								binaryReader);
							ChildExpansion.Add(e);
						}
						break;
					case VersionNodeKind.String:
						// an array of characters.
						{
							// For string records ValueLength counts UTF-16 characters including
							// the terminator. For example, ValueLength 6 reads 12 bytes, drops the
							// last 2 and yields 5 characters. Fewer than 2 bytes gives an empty
							// string.
							var bytes = binaryReader.ReadBytes(VSVersionInfo.ValueLength * 2);
							var characters = bytes.Length >= 2 ?
								Encoding.Unicode.GetString(BinaryStreamHelper.SubArray(bytes, 0, bytes.Length - 2)) :
								String.Empty;
							VSVersionInfo.Value = characters;
						}
						break;
					case VersionNodeKind.Var:
						// an array of WORD values.
						{
							// For Var records ValueLength is a byte count, and the bytes are kept
							// unparsed.
							var bytes = binaryReader.ReadBytes(VSVersionInfo.ValueLength);
							VSVersionInfo.Value = bytes;
						}
						break;
					default:
						{
							var e = ParseVSVersionInfo(_GetChildMode(VSVersionInfo.Mode),
								binaryReader);
							ChildExpansion.Add(e);
						}
						break;
				}
				BinaryStreamHelper.AlignToDWord(binaryReader);
				// Guards against a loop that never advances, for example a string record with
				// ValueLength 0 whose Length claims more bytes.
				if (binaryReader.BaseStream.Position <= iterationStart) {
					// Nothing more could be read for this record.
					break;
				}
			}
			BinaryStreamHelper.AlignToDWord(binaryReader);
			// Children is always set, possibly empty, which _SearchChildForStringTable relies on
			// when it enumerates without a null check.
			VSVersionInfo.Children = ChildExpansion.ToArray();
			return VSVersionInfo;
		}

		/// <summary>
		/// Version-like fields are split into "high.low" halves, while flags, OS, type, driver and
		/// font fields are plain decimal. The combined "File Version", "Product Version" and "File
		/// Date" keys are added with null values.
		/// </summary>
		private static Dictionary<string, string> _AsDictionary(VersionFixedInfo fixedFileInfo) {
			var output = new Dictionary<string, string>();
			output.Add("Signature", _ToVersionNumber(fixedFileInfo.dwSignature));
			output.Add("Struct Version", _ToVersionNumber(fixedFileInfo.dwStrucVersion));

			output.Add("File Version Hi", _ToVersionNumber(fixedFileInfo.dwFileVersionMS));
			output.Add("File Version Lo", _ToVersionNumber(fixedFileInfo.dwFileVersionLS));
			output.Add("File Version", null);
			output.Add("Product Version Hi", _ToVersionNumber(fixedFileInfo.dwProductVersionMS));
			output.Add("Product Version Lo", _ToVersionNumber(fixedFileInfo.dwProductVersionLS));
			output.Add("Product Version", null);
			output.Add("File Flags Mask", _ToVersionNumber(fixedFileInfo.dwFileFlagsMask));

			output.Add("File Flags", fixedFileInfo.dwFileFlags.ToString());
			output.Add("File OS", fixedFileInfo.dwFileOS.ToString());

			output.Add("File Type  ", fixedFileInfo.dwFileType.ToString());
			output.Add("File Subtype  ", _ToVersionNumber(fixedFileInfo.dwFileSubType));
			output.Add("Named by Driver", fixedFileInfo.dwFileSubTypeDriver.ToString());
			output.Add("Named by Font", fixedFileInfo.dwFileSubTypeFont.ToString());
			output.Add("File Date Hi", _ToVersionNumber(fixedFileInfo.dwFileDateMS));
			output.Add("File Date Lo", _ToVersionNumber(fixedFileInfo.dwFileDateLS));

			output.Add("File Date", null);
			return output;
		}

		/// <summary>
		/// Splits a DWORD into its upper and lower 16 bits. For example, 0x00050001 becomes "5.1".
		/// </summary>
		private static string _ToVersionNumber(uint value) {
			return (value >> 16).ToString(CultureInfo.InvariantCulture) +
			       "." +
			       (value & 0xFFFF).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Root children share one ambiguous kind that _ReadKey resolves. String and Var map to
		/// None, and any other kind, None included, throws.
		/// </summary>
		private static VersionNodeKind _GetChildMode(VersionNodeKind parentMode) {
			switch (parentMode) {
				case VersionNodeKind.Root:
					return VersionNodeKind.StringFileInfoOrVarFileInfo;
				case VersionNodeKind.StringFileInfo:
					return VersionNodeKind.StringTable;
				case VersionNodeKind.StringTable:
					return VersionNodeKind.String;
				case VersionNodeKind.String:
					return VersionNodeKind.None;
				case VersionNodeKind.VarFileInfo:
					return VersionNodeKind.Var;
				case VersionNodeKind.Var:
					return VersionNodeKind.None;
			}
			throw new ImageLoadException(FNameId.Location);
		}

		private static string _ReadKey(VersionNodeKind mode, BinaryReader binaryReader,
				out VersionNodeKind outputMode) {
			var key = BinaryStreamHelper.ReadString(binaryReader);
			outputMode = mode;

			// Only the ambiguous kind is rewritten, and a key matching neither name makes the
			// whole parse fail.
			if (mode == VersionNodeKind.StringFileInfoOrVarFileInfo) {
				if (key == FNameId.StringFileInfo) {
					outputMode = VersionNodeKind.StringFileInfo;
				}
				else if (key == FNameId.VarFileInfo) {
					outputMode = VersionNodeKind.VarFileInfo;
				}
				else {
					// As is evident from the bullet list of the MSDN,
					// only 2 types are permissible as children of VS_VERSION_INFO.
					// So the input is treated as corrupted.
					throw new ImageLoadException(FNameId.Location);
				}
			}
			return key;
		}

		protected override void SaveAs(Stream resFile, string path) {
			throw new NotSupportedException();
		}

		protected override string[] SupportedFilters {
			get { return new string[] { }; }
		}

		protected override ResourceTypeId GetRecommendedTypeId() {
			return new ResourceTypeId(KnownFileType.Version);
		}

		/// <summary>
		/// Encapsulated VS_VERSION_INFO.
		/// </summary>
		public VersionInfoNode VSVersionInfo { get; private set; }

		/// <summary>
		/// Gets a strongly typed representation of the String Table in StringFileInfo in
		/// encapsulated VSVersionInfo.
		/// </summary>
		public Dictionary<string, string> GetStringTable() {
			// Takes the first StringTable found depth-first, so with several language tables only
			// one is returned. The result is null when there is none.
			VersionInfoNode StringTable = _SearchChildForStringTable(VSVersionInfo, VersionNodeKind.StringTable);
			if (StringTable == null) {
				return null;
			}

			var output = new Dictionary<string, string>();
			foreach (var StringStructure in StringTable.Children) {
				// Dictionary.Add throws ArgumentException on a duplicate key in the table. A null
				// value becomes an empty string.
				output.Add(StringStructure.Key, StringStructure.Value == null ? String.Empty : StringStructure.Value.ToString());
			}

			return output;
		}

		/// <returns>
		/// A copy of the fixed file information.
		/// </returns>
		public Dictionary<string, string> GetValueCopy() {
			// When the root Value is not a dictionary, for example because the root had no value
			// bytes, `as` yields null and the Dictionary constructor throws ArgumentNullException.
			var dictionary = VSVersionInfo.Value as Dictionary<string, string>;
			return new Dictionary<string, string>(dictionary);
		}

		/// <summary>
		/// Checks r itself, then each child's own kind before descending into that child, and
		/// returns the first match in that order.
		/// </summary>
		private VersionInfoNode _SearchChildForStringTable(VersionInfoNode r, VersionNodeKind what) {
			if (r.Mode == what) {
				return r;
			}
			foreach (var child in r.Children) {
				if (child.Mode == what) {
					return child;
				}
				else {
					VersionInfoNode m = _SearchChildForStringTable(child, what);
					if (m != null) {
						return m;
					}
				}
			}
			return null;
		}
	}
}
