/*
 * Tests the resource document layer on hand-built bytes: version-info trees, cursor files and
 * groups, and device-independent bitmaps. These are read through DocumentContext and the handlers
 * that ResourceTypeBase chooses. A shared list plays the document; the cursor tests rely on it to
 * find members and choose their names. Other tests cover the option store loaded from the test
 * config, the message log and binary blobs. Each instance works in its own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using App.Logging;
using App.Resources;
using App.Resources.Handlers;
using Xunit;

public class ResourceTests : IDisposable {
	private readonly string dir = Path.Combine(Path.GetTempPath(), "restests-" + Guid.NewGuid().ToString("N"));
	private readonly List<DocumentContext> doc = new List<DocumentContext>();

	public ResourceTests() { Directory.CreateDirectory(dir); }
	public void Dispose() { Directory.Delete(dir, true); }

	private DocumentContext Entry(KnownFileType type, ushort name, ushort lang, byte[] bytes) {
		return new DocumentContext(doc, new ResourceTypeId(type), name, lang, bytes);
	}

	// ---- version info ----

	private static byte[] Node(string key, int type, int valueLength, byte[] value, params byte[][] children) {
		// Writes one version-info node: a length word patched at the end, the value length, the
		// type (1 for text, 0 for binary) and the null-terminated UTF-16 key. The value and then
		// each child follow, each aligned to 4 bytes.
		var s = new MemoryStream();
		var w = new BinaryWriter(s);
		w.Write((ushort)0); w.Write((ushort)valueLength); w.Write((ushort)type);
		w.Write(Encoding.Unicode.GetBytes(key + "\0"));
		Pad(s);
		w.Write(value);
		foreach (var c in children) {
			Pad(s);
			w.Write(c);
		}
		var b = s.ToArray();
		// The length covers the node and all its children, but not padding after the last child,
		// because padding is only added before a child.
		BitConverter.GetBytes((ushort)b.Length).CopyTo(b, 0);
		return b;
	}

	private static void Pad(MemoryStream s) {
		// Rounds up to a multiple of 4 with zero bytes, e.g. 38 becomes 40, then moves to the end
		// so writing continues there.
		s.SetLength((s.Length + 3) & ~3);
		s.Position = s.Length;
	}

	private static byte[] Str(string key, string value) {
		return Node(key, 1, value.Length + 1, Encoding.Unicode.GetBytes(value + "\0"));
	}

	private static byte[] VersionResource(string stringFileInfoKey) {
		// Thirteen little-endian 32-bit words make 52 bytes, the value length passed for the root
		// below.
		var fixedInfo = new uint[] { 0xfeef04bd, 0x10000, 0x00010002, 0x00030004, 0x00010002, 0x00030004, 0x3f, 0, 4, 1, 0, 0, 0 }
			.SelectMany(BitConverter.GetBytes).ToArray();
		// The StringFileInfo key is a parameter so that a misspelled key can be built for the
		// damaged-input test.
		return Node("VS_VERSION_INFO", 0, 52, fixedInfo,
			Node(stringFileInfoKey, 1, 0, new byte[0],
				Node("040C04B0", 1, 0, new byte[0], Str("FileVersion", "1.2.3.4"), Str("ProductName", "Essai"))),
			Node("VarFileInfo", 1, 0, new byte[0],
				Node("Translation", 0, 4, new byte[] { 0x0C, 0x04, 0xB0, 0x04 })));
	}

	[Fact]
	public void Version_ReadsFixedInfoStringTableAndTranslation() {
		var model = Assert.IsType<VersionInfoResource>(Entry(KnownFileType.Version, 1, 1036, VersionResource("StringFileInfo")).Data);
		var fixedInfo = model.GetValueCopy();
		Assert.Equal("1.2", fixedInfo["File Version Hi"]);
		Assert.Equal("3.4", fixedInfo["File Version Lo"]);
		Assert.Equal(new Dictionary<string, string> { { "FileVersion", "1.2.3.4" }, { "ProductName", "Essai" } }, model.GetStringTable());
		// The Translation node sits under the VarFileInfo child, and its value comes back as the
		// raw bytes given.
		var translation = model.VSVersionInfo.Children.Single(c => c.Mode == VersionNodeKind.VarFileInfo).Children.Single();
		Assert.Equal(new byte[] { 0x0C, 0x04, 0xB0, 0x04 }, (byte[])translation.Value);
	}

	[Fact]
	public void Version_DamagedGivesNull() {
		// A wrong child key, a cut inside the root key, a changed fixed-block byte and a cut just
		// after the fixed block all make Data null instead of throwing. Each case uses its own
		// name, so the entries stay distinct.
		Assert.Null(Entry(KnownFileType.Version, 1, 0, VersionResource("StringFileInfX")).Data);
		var truncatedInKey = VersionResource("StringFileInfo").Take(20).ToArray();
		Assert.Null(Entry(KnownFileType.Version, 2, 0, truncatedInKey).Data);
		var badSignature = VersionResource("StringFileInfo");
		// Byte 40 is the first byte of the fixed block: 6 header bytes plus the 32-byte root key
		// make 38, padded to 40.
		badSignature[40] ^= 1;
		Assert.Null(Entry(KnownFileType.Version, 3, 0, badSignature).Data);
		// The fixed block ends at 40 + 52 = 92, so 94 bytes cut two bytes into the first child's
		// header.
		var truncatedAfterFixedInfo = VersionResource("StringFileInfo").Take(94).ToArray();
		Assert.Null(Entry(KnownFileType.Version, 4, 0, truncatedAfterFixedInfo).Data);
	}

	[Fact]
	public void Blob_SavesSameBytes() {
		var bytes = new byte[] { 1, 2, 3, 0, 255 };
		// Blob entries keep their bytes exactly as given, zero and 255 included.
		var model = Assert.IsType<BinaryBlobResource>(Entry(KnownFileType.Blob, 3, 0, bytes).Data);
		var path = Path.Combine(dir, "blob.bin");
		model.SaveToFile(path);
		Assert.Equal(bytes, File.ReadAllBytes(path));
	}

	[Fact]
	public void Registry_ChoosesYesBeforeMaybeNeverNo() {
		Func<KnownFileType, ResourceTypeBase> forType = t => ResourceTypeBase.ForType(new ResourceTypeId(t));
		ResourceTypeBase.RegisterModules();
		Assert.IsType<VersionResourceType>(forType(KnownFileType.Version));
		Assert.IsType<IconResourceType>(forType(KnownFileType.CursorDirectory));
		Assert.IsType<BitmapFileType>(forType(KnownFileType.FourCC));
		Assert.IsType<BitmapFileType>(forType(KnownFileType.Number));
		// A type that no handler accepts gives null, while an unknown extension such as .txt falls
		// back to the general ResourceHandler.
		Assert.Null(forType(KnownFileType.String));
		// Extension matching ignores case and any folder part, and a bare extension works too.
		Assert.IsType<IconResourceType>(ResourceTypeBase.ForExtension("C:/x/a.CUR"));
		Assert.IsType<BitmapFileType>(ResourceTypeBase.ForExtension(".My7CB"));
		Assert.IsType<ResourceHandler>(ResourceTypeBase.ForExtension("a.txt"));
		// A second registration still leaves one shared instance, so the FourCC type and the
		// .my7custobox extension give the same handler object.
		ResourceTypeBase.RegisterModules();
		Assert.Same(forType(KnownFileType.FourCC), ResourceTypeBase.ForExtension("b.my7custobox"));
	}

	// tests/App.config sets iconSizeLimit 48 and iconClearOriginal false.
	[Fact]
	public void Options_LoadFromConfig_UnknownKeyThrows() {
		OptionStore.InitializeAll();
		Assert.Equal(48, OptionStore.Instance[IconResourceTypeBase.IconSizeLimit]);
		Assert.Equal(false, OptionStore.Instance[IconResourceTypeBase.IconClearOriginal]);
		// Unknown keys throw on both read and write, so assignment cannot create new options.
		Assert.Throws<KeyNotFoundException>(() => OptionStore.Instance["nope"]);
		Assert.Throws<KeyNotFoundException>(() => OptionStore.Instance["nope"] = 1);
	}

	[Fact]
	public void Log_CountsNonNominalAndAppendsLines() {
		var log = new MessageLog();
		log.AddEntry(Severity.Nominal, "un");
		log.AddEntry(Severity.Warning, "deux");
		log.AddEntry(Severity.Nominal, "trois");
		// Only the Warning counts; Nominal entries do not.
		Assert.Equal(1, log.CountNonNominal);
		var path = Path.Combine(dir, "log.txt");
		File.WriteAllText(path, "avant\n");
		log.AppendToFile(path);
		var lines = File.ReadAllLines(path);
		// Appending keeps the existing line and adds one line per entry: 1 + 3 = 4 lines, with the
		// warning third.
		Assert.Equal(4, lines.Length);
		Assert.Equal("avant", lines[0]);
		Assert.EndsWith("deux", lines[2]);
		var text = new StringBuilder();
		// The inner exception's message is written after two tabs.
		new LogEntry(Severity.Error, new InvalidOperationException("externe", new IOException("interne")), "quatre").Write(text);
		Assert.Contains("\t\tinterne", text.ToString());
	}

	// ---- cursors ----

	private static byte[] CursorImage(int size, byte seed) {
		// Pixel values depend on the seed, so the two images differ. The mask appended below has 4
		// bytes per row, since a 1-bit row of 16 or 32 pixels fills one 32-bit word.
		var dib = Dib(size, size, 32, false, (x, y) => seed * 1000 + y * size + x);
		BitConverter.GetBytes(size * 2).CopyTo(dib, 8); // XOR image, then AND mask
		return dib.Concat(new byte[4 * size]).ToArray();
	}

	/// <summary>
	/// Two images, 16x16 and 32x32, with hotspots (3,5) and (10,12); the tests compare members
	/// against these by index.
	/// </summary>
	private static readonly byte[][] Images = { CursorImage(16, 1), CursorImage(32, 2) };
	private static readonly ushort[][] Hotspots = { new ushort[] { 3, 5 }, new ushort[] { 10, 12 } };

	/// <summary>
	/// A .cur file starts with a 6-byte header (reserved 0, type 2 for cursor, count 2) and two
	/// 16-byte directory entries, so the first image starts at 6 + 2 × 16 = 38.
	/// </summary>
	private static byte[] CurFile() {
		var s = new MemoryStream();
		var w = new BinaryWriter(s);
		w.Write((ushort)0); w.Write((ushort)2); w.Write((ushort)2);
		int offset = 6 + 32;
		for (int i = 0; i < 2; i++) {
			int size = i == 0 ? 16 : 32;
			w.Write((byte)size); w.Write((byte)size); w.Write((ushort)0);
			w.Write(Hotspots[i][0]); w.Write(Hotspots[i][1]);
			w.Write(Images[i].Length); w.Write(offset);
			// The 16x16 image takes 40 + 64 × 16 + 64 = 1128 bytes, so the second image starts at
			// 38 + 1128 = 1166.
			offset += Images[i].Length;
		}
		w.Write(Images[0]); w.Write(Images[1]);
		return s.ToArray();
	}

	private static void AssertCursors(IEnumerable<IResourceItem> members, params int[] which) {
		// Members are checked in order, each against the image bytes and hotspot of the chosen
		// original.
		var items = members.Cast<CursorItem>().ToArray();
		Assert.Equal(which.Select(i => Images[i]), items.Select(m => m.Image));
		Assert.Equal(which.Select(i => Hotspots[i]), items.Select(m => new[] { m.HotspotX, m.HotspotY }));
	}

	private IconGroupResource AddCur(ushort lang) {
		// The handler is chosen by the .cur extension, and AddOptions carries the document list
		// that receives the new member entries.
		var handler = ResourceTypeBase.ForExtension("a.cur");
		return (IconGroupResource)handler.FromFileToAdd(new MemoryStream(CurFile()), "a.cur", lang, new AddOptions(doc));
	}

	[Fact]
	public void Cursor_AddFromFile_ImportsUnderFreeIdsAndLanguage() {
		// Cursor name 1 is taken, while name 2 belongs to a blob of another type. The imported
		// cursors therefore get 2 and 3, the lowest names free among cursors.
		Entry(KnownFileType.Cursor, 1, 0, new byte[8]);
		Entry(KnownFileType.Blob, 2, 0, new byte[1]);
		var model = AddCur(1036);
		AssertCursors(model.Members, 0, 1);
		Assert.Equal(new ushort[] { 1036, 1036 }, model.Members.Select(m => m.ResourceData.Lang));
		Assert.Equal(new ushort[] { 2, 3 }, model.Members.Select(m => m.ResourceData.Name));
		Assert.True(model.Members.All(m => doc.Contains(m.ResourceData)));
		var grp = model.IconGroup.Save();
		// Each 14-byte group entry after the 6-byte header holds its member's name at offset 12.
		Assert.Equal(new ushort[] { 2, 3 }, new[] { 0, 1 }.Select(i => BitConverter.ToUInt16(grp, 6 + 14 * i + 12)));
		Assert.Equal(64, BitConverter.ToUInt16(grp, 6 + 14 + 2)); // doubled height of the 32x32 image
	}

	[Fact]
	public void Cursor_FromResource_FindsMembersAmongEntries() {
		var grp = AddCur(1033).IconGroup.Save();
		// Reversing the list shows that members are found by their names, not by their position
		// next to the group.
		doc.Reverse();
		var model = Assert.IsType<IconGroupResource>(Entry(KnownFileType.CursorDirectory, 1, 1033, grp).Data);
		AssertCursors(model.Members, 0, 1);
	}

	[Fact]
	public void Cursor_SaveAsCur_RoundTrips_OtherExtensionRefused() {
		var model = Entry(KnownFileType.CursorDirectory, 1, 1033, AddCur(1033).IconGroup.Save()).Data;
		var path = Path.Combine(dir, "out.cur");
		model.SaveToFile(path);
		using (var file = File.OpenRead(path)) {
			// The saved file is read back with IconGroupData and must give the same images and
			// hotspots.
			AssertCursors(new IconGroupData(file).Members, 0, 1);
		}
		Assert.Throws<ArgumentException>(() => model.SaveToFile(Path.Combine(dir, "out.ico")));
	}

	[Fact]
	public void Cursor_UpdateFromFile_MergesByOptions() {
		var handler = ResourceTypeBase.ForType(new ResourceTypeId(KnownFileType.CursorDirectory));

		var group = Entry(KnownFileType.CursorDirectory, 1, 1033, AddCur(1033).IconGroup.Save());
		// The limit of 16 admits only the file's 16x16 image, which is appended as name 3 after
		// the kept originals 1 and 2.
		OptionStore.Instance[IconResourceTypeBase.IconSizeLimit] = 16;
		OptionStore.Instance[IconResourceTypeBase.IconClearOriginal] = false;
		var kept = (IconGroupResource)handler.FromFileToUpdate(new MemoryStream(CurFile()), "b.cur", group);
		AssertCursors(kept.Members, 0, 1, 0);
		Assert.Equal(new ushort[] { 1, 2, 3 }, kept.Members.Select(m => m.ResourceData.Name));

		group = Entry(KnownFileType.CursorDirectory, 2, 1033, kept.IconGroup.Save());
		// A limit of 0 admits both sizes. Clearing originals drops the old cursor entries from the
		// document, so only the two new ones remain, under names 1 and 2.
		OptionStore.Instance[IconResourceTypeBase.IconSizeLimit] = 0;
		OptionStore.Instance[IconResourceTypeBase.IconClearOriginal] = true;
		var cleared = (IconGroupResource)handler.FromFileToUpdate(new MemoryStream(CurFile()), "b.cur", group);
		AssertCursors(cleared.Members, 0, 1);
		var cursors = doc.Where(e => e.TypeId.KnownType == KnownFileType.Cursor).ToArray();
		Assert.Equal(cursors, cleared.Members.Select(m => m.ResourceData));
		Assert.Equal(new ushort[] { 1, 2 }, cursors.Select(e => e.Name));
	}

	[Fact]
	public void Cursor_OnRemove_ClosesEachMembersLanguage() {
		var grp = AddCur(1033).IconGroup.Save();
		// Moves the second member's entry to language 1036, outside the document list, so the
		// members no longer share the group's language.
		doc[1] = new DocumentContext(null, doc[1].TypeId, doc[1].Name, 1036, doc[1].Bytes);
		var closed = new List<ushort>();
		Entry(KnownFileType.CursorDirectory, 1, 1033, grp).Data.OnRemove(false, closed.Add);
		// Removing the group reports each member's language, once per member, in member order.
		Assert.Equal(new ushort[] { 1033, 1036 }, closed);
	}

	// ---- bitmaps ----

	private static byte[] Dib(int w, int h, int bpp, bool topDown, Func<int, int, int> argb) {
		// Rows are padded to whole 32-bit words: a 3-pixel 24-bit row needs 9 bytes and takes 12.
		int stride = (w * bpp + 31) / 32 * 4;
		var b = new byte[40 + stride * h];
		// The 40-byte header starts with its own size, the width and the height (negative for
		// top-down rows). Then come one plane in the low word with the bit count in the high word;
		// the rest stays zero.
		new[] { 40, w, topDown ? -h : h, 1 | bpp << 16 }.SelectMany(BitConverter.GetBytes).ToArray().CopyTo(b, 0);
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				var px = BitConverter.GetBytes(argb(x, y));
				// Bottom-up images store the last row first, so row y goes to h - 1 - y. Only the
				// low bpp/8 bytes of each little-endian value are copied, which drops alpha at 24
				// bits.
				Array.Copy(px, 0, b, 40 + stride * (topDown ? y : h - 1 - y) + x * bpp / 8, bpp / 8);
			}
		}
		return b;
	}

	/// <summary>
	/// Opaque colours that differ for every pixel, e.g. (1,1) gives 0xFF402033.
	/// </summary>
	private static readonly Func<int, int, int> Colors = (x, y) => unchecked((int)0xFF000000) | x * 0x400000 | y * 0x2000 | 0x33;
	/// <summary>
	/// A bottom-up 24-bit 3x2 image and a top-down 32-bit 2x5 one, so both row orders and both
	/// depths are read.
	/// </summary>
	private static readonly byte[] Dib24 = Dib(3, 2, 24, false, Colors);
	private static readonly byte[] Dib32 = Dib(2, 5, 32, true, Colors);

	private static void AssertImage(Image image, int w, int h) {
		var bitmap = (Bitmap)image;
		Assert.Equal(new Size(w, h), bitmap.Size);
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				// The 24-bit image must also read back with alpha 0xFF, although no alpha is
				// stored.
				Assert.Equal(Colors(x, y), bitmap.GetPixel(x, y).ToArgb());
			}
		}
	}

	[Fact]
	public void Bitmap_FromFileOrResource_HasDibSizeAndPixels() {
		// Three extension spellings in mixed case must all reach the bitmap handler, for both
		// adding and updating.
		foreach (var name in new[] { "a.My7CustoBox", "b.my7cb", "c.My7CustomBox" }) {
			var handler = ResourceTypeBase.ForExtension(name);
			AssertImage(((BitmapDocument)handler.FromFileToAdd(new MemoryStream(Dib24), name, 0, null)).Image, 3, 2);
			AssertImage(((BitmapDocument)handler.FromFileToUpdate(new MemoryStream(Dib32), name, null)).Image, 2, 5);
		}
		// An entry typed FourCC is parsed as a bitmap as well.
		AssertImage(((BitmapDocument)Entry(KnownFileType.FourCC, 1, 0, Dib32).Data).Image, 2, 5);
	}

	[Fact]
	public void Bitmap_BadBytesOrOtherExtensionGiveNull() {
		var handler = ResourceTypeBase.ForType(new ResourceTypeId(KnownFileType.FourCC));
		// Four stray bytes, a DIB one byte short of its pixels and a .png name each give null
		// instead of throwing.
		Assert.Null(handler.FromFileToAdd(new MemoryStream(new byte[] { 0x42, 0x4D, 1, 2 }), "a.My7CB", 0, null));
		Assert.Null(handler.FromFileToAdd(new MemoryStream(Dib24.Take(Dib24.Length - 1).ToArray()), "a.My7CB", 0, null));
		Assert.Null(handler.FromFileToAdd(new MemoryStream(Dib24), "a.png", 0, null));
	}

	[Fact]
	public void Bitmap_SavesDibUnchangedOrImageFormat() {
		var model = Entry(KnownFileType.FourCC, 1, 0, Dib24).Data;
		var path = Path.Combine(dir, "a.My7CustoBox");
		// The bitmap's own extension writes the DIB bytes back unchanged. .png and .bmp go through
		// image encoding and must keep every pixel.
		model.SaveToFile(path);
		Assert.Equal(Dib24, File.ReadAllBytes(path));
		foreach (var ext in new[] { ".png", ".bmp" }) {
			path = Path.Combine(dir, "a" + ext);
			model.SaveToFile(path);
			using (var saved = Image.FromFile(path)) {
				Assert.Equal(ext == ".png" ? ImageFormat.Png : ImageFormat.Bmp, saved.RawFormat);
				AssertImage(saved, 3, 2);
			}
		}
	}
}
