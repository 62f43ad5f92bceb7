using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace App.Resources.Handlers {
	/// <summary>
	/// A member of a group resource.
	/// </summary>
	public interface IResourceItem {
		/// <summary>
		/// The entry that holds the member, or null while it is in no document.
		/// </summary>
		DocumentContext ResourceData { get; }
	}

	public class ItemCollection : Collection<IResourceItem> {
	}

	/// <summary>
	/// How a group merges the members of another.
	/// </summary>
	public class MergeOptions {
		/// <summary>
		/// 0: no limit; else images wider or higher than this are left out.
		/// </summary>
		public int SizeLimit { get; set; }

		/// <summary>
		/// Whether the members held before are dropped first.
		/// </summary>
		public bool ClearOriginals { get; set; }
	}

	/// <summary>
	/// One image of a cursor group.
	/// </summary>
	public sealed class CursorItem : IResourceItem {
		internal CursorItem(int width, int height, ushort hotspotX, ushort hotspotY, byte[] image) {
			Width = width;
			Height = height;
			HotspotX = hotspotX;
			HotspotY = hotspotY;
			Image = image;
			// A DIB tells its planes and bit count; a PNG image is 32 bits.
			bool dib = image.Length >= 16 && BitConverter.ToUInt32(image, 0) >= 40;
			Planes = dib ? BitConverter.ToUInt16(image, 12) : (ushort)1;
			BitCount = dib ? BitConverter.ToUInt16(image, 14) : (ushort)32;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public ushort HotspotX { get; private set; }
		public ushort HotspotY { get; private set; }
		public ushort Planes { get; private set; }
		public ushort BitCount { get; private set; }

		/// <summary>
		/// The image as a .cur file holds it: a DIB with its masks, or a PNG.
		/// </summary>
		public byte[] Image { get; private set; }

		public DocumentContext ResourceData { get; internal set; }

		/// <summary>
		/// The bytes of the member's RT_CURSOR resource: the hotspot, then the image.
		/// </summary>
		internal byte[] ResourceBytes() {
			var output = new byte[4 + Image.Length];
			BitConverter.GetBytes(HotspotX).CopyTo(output, 0);
			BitConverter.GetBytes(HotspotY).CopyTo(output, 2);
			Image.CopyTo(output, 4);
			return output;
		}
	}

	/// <summary>
	/// A cursor group: a GRPCURSORDIR resource and its member cursors, or a .cur file.
	/// </summary>
	public sealed class IconGroupData {
		private const ushort CursorResourceType = 2;

		private IList<DocumentContext> document;
		private ushort lang;

		/// <summary>
		/// Reads a group resource; its images are the cursor entries beside it that it names.
		/// </summary>
		public IconGroupData(DocumentContext reference, byte[] data) {
			Members = new ItemCollection();
			if (reference != null) {
				document = reference.Document;
				lang = reference.Lang;
			}
			using (var reader = new BinaryReader(new MemoryStream(data))) {
				int count = ReadHeader(reader);
				for (int i = 0; i < count; i++) {
					int width = reader.ReadUInt16();
					int height = reader.ReadUInt16() / 2;
					reader.ReadBytes(8); // wPlanes, wBitCount, dwBytesInRes: read again from the member
					var entry = FindCursor(reader.ReadUInt16());
					var bytes = entry.Bytes;
					if (bytes == null || bytes.Length < 4) {
						throw new ImageLoadException(FNameId.Location);
					}
					var member = new CursorItem(width, height, BitConverter.ToUInt16(bytes, 0),
						BitConverter.ToUInt16(bytes, 2), BinaryStreamHelper.SubArray(bytes, 4, bytes.Length - 4));
					member.ResourceData = entry;
					Members.Add(member);
				}
			}
		}

		/// <summary>
		/// Reads a .cur file.
		/// </summary>
		public IconGroupData(Stream input) {
			Members = new ItemCollection();
			byte[] data = ResourceTypeBase.ReadFileBytes(input);
			using (var reader = new BinaryReader(new MemoryStream(data))) {
				int count = ReadHeader(reader);
				for (int i = 0; i < count; i++) {
					int width = reader.ReadByte();
					int height = reader.ReadByte();
					reader.ReadBytes(2); // bColorCount, bReserved
					var hotspotX = reader.ReadUInt16();
					var hotspotY = reader.ReadUInt16();
					var size = reader.ReadUInt32();
					var offset = reader.ReadUInt32();
					if (offset > data.Length || size > data.Length - offset) {
						throw new ImageLoadException(FNameId.Location);
					}
					Members.Add(new CursorItem(width == 0 ? 256 : width, height == 0 ? 256 : height, hotspotX,
						hotspotY, BinaryStreamHelper.SubArray(data, (int)offset, (int)size)));
				}
			}
		}

		public ItemCollection Members { get; private set; }

		/// <summary>
		/// Gives each member an entry of the document, in the language, under a free id.
		/// </summary>
		public void Import(AddOptions options, ushort language) {
			document = options.Document;
			lang = language;
			foreach (CursorItem member in Members) {
				Attach(options, member);
			}
		}

		/// <summary>
		/// Adds the members of another group; those added get entries beside this group's.
		/// </summary>
		public void Merge(IconGroupData source, MergeOptions options) {
			if (options.ClearOriginals) {
				foreach (var member in Members) {
					if (document != null && member.ResourceData != null) {
						document.Remove(member.ResourceData);
					}
				}
				Members.Clear();
			}
			var add = document == null ? null : new AddOptions(document);
			foreach (CursorItem member in source.Members) {
				if (options.SizeLimit > 0 && (member.Width > options.SizeLimit || member.Height > options.SizeLimit)) {
					continue;
				}
				if (add != null) {
					Attach(add, member);
				}
				Members.Add(member);
			}
		}

		/// <summary>
		/// The bytes of the group resource (GRPCURSORDIR).
		/// </summary>
		public byte[] Save() {
			using (var output = new MemoryStream()) {
				using (var writer = new BinaryWriter(output)) {
					WriteHeader(writer);
					foreach (CursorItem member in Members) {
						writer.Write((ushort)member.Width);
						writer.Write((ushort)(member.Height * 2));
						writer.Write(member.Planes);
						writer.Write(member.BitCount);
						writer.Write((uint)(member.Image.Length + 4));
						writer.Write(member.ResourceData == null ? (ushort)0 : member.ResourceData.Name);
					}
				}
				return output.ToArray();
			}
		}

		/// <summary>
		/// Writes the group as a .cur file.
		/// </summary>
		public void Save(Stream output) {
			using (var writer = new BinaryWriter(output, Encoding.Unicode, true)) {
				WriteHeader(writer);
				uint offset = 6 + 16 * (uint)Members.Count;
				foreach (CursorItem member in Members) {
					writer.Write((byte)(member.Width >= 256 ? 0 : member.Width));
					writer.Write((byte)(member.Height >= 256 ? 0 : member.Height));
					writer.Write((byte)(member.BitCount < 8 ? 1 << member.BitCount : 0));
					writer.Write((byte)0);
					writer.Write(member.HotspotX);
					writer.Write(member.HotspotY);
					writer.Write((uint)member.Image.Length);
					writer.Write(offset);
					offset += (uint)member.Image.Length;
				}
				foreach (CursorItem member in Members) {
					writer.Write(member.Image);
				}
			}
		}

		private void Attach(AddOptions options, CursorItem member) {
			member.ResourceData = new DocumentContext(options.Document, new ResourceTypeId(KnownFileType.Cursor),
				options.FreeId(KnownFileType.Cursor), lang, member.ResourceBytes());
		}

		private DocumentContext FindCursor(ushort id) {
			if (document != null) {
				foreach (var entry in document) {
					if (entry.TypeId.KnownType == KnownFileType.Cursor && entry.Name == id) {
						return entry;
					}
				}
			}
			throw new ImageLoadException(FNameId.Location);
		}

		private static int ReadHeader(BinaryReader reader) {
			if (reader.ReadUInt16() != 0 || reader.ReadUInt16() != CursorResourceType) {
				throw new ImageLoadException(FNameId.Location);
			}
			return reader.ReadUInt16();
		}

		private void WriteHeader(BinaryWriter writer) {
			writer.Write((ushort)0);
			writer.Write(CursorResourceType);
			writer.Write((ushort)Members.Count);
		}
	}
}
