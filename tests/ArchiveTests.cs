/*
 * Tests LzmaTarWriter by checking its output with the system tar and xz programs. A folder and a
 * single file are tarred with names relative to the writer's root, and both the tarball and its
 * LZMA form are written. Both are then restored and compared byte for byte, in memory and on-disk
 * modes. Further tests check that missing inputs are refused, that adding is allowed only before
 * Finish, and that writing is allowed only after it. Each instance works in its own temporary
 * folder, which is deleted on dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using App.Archive;
using Xunit;

public class ArchiveTests : IDisposable {
	/// <summary>
	/// A fresh GUID per instance keeps repeated or parallel runs from sharing files.
	/// </summary>
	private readonly string _dir = Path.Combine(Path.GetTempPath(), "archivetests-" + Guid.NewGuid().ToString("N"));

	public ArchiveTests() {
		Directory.CreateDirectory(_dir);
	}

	public void Dispose() {
		Directory.Delete(_dir, true);
	}

	private string Put(string name, byte[] bytes) {
		string path = Path.Combine(_dir, name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
		return path;
	}

	/// <summary>
	/// The test fails when the tool exits non-zero or writes anything to standard error, with that
	/// text in the assertion message.
	/// </summary>
	private static string Run(string program, string arguments) {
		ProcessStartInfo info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process process = Process.Start(info)) {
			string output = process.StandardOutput.ReadToEnd();
			string errors = process.StandardError.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0 && errors == "", program + " " + arguments + ": " + errors);
			return output;
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TarsAFolderAndAFileAndCompressesTheTarballToLzma(bool inMemory) {
		// The fixed seed gives the same 300000 random bytes every run. Such noise hardly
		// compresses, while the 5000 repeated lines compress well. An empty file and a nested
		// folder cover zero-length entries and directory headers.
		Random random = new Random(7);
		byte[] noise = new byte[300000];
		random.NextBytes(noise);
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]> {
			{ "src/data/a.txt", System.Text.Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("ligne de texte\n", 5000))) },
			{ "src/data/b.bin", noise },
			{ "src/data/empty", new byte[0] },
			{ "src/data/sub/c.txt", new byte[] { 1, 2, 3 } },
			{ "src/single.txt", System.Text.Encoding.UTF8.GetBytes("seul") },
		};
		foreach (KeyValuePair<string, byte[]> file in files) {
			Put(file.Key, file.Value);
		}

		string tarPath = Path.Combine(_dir, "out.tar");
		string lzmaPath = Path.Combine(_dir, "packed.lzma");
		List<ProgressEventArgs> progress = new List<ProgressEventArgs>();
		FileStream onDisk;
		using (LzmaTarWriter writer = new LzmaTarWriter(Path.Combine(_dir, "src"), inMemory)) {
			// Reads the private _tarballStream by reflection to learn whether a temporary file was
			// used. In memory mode the field is not a FileStream, so onDisk stays null and the
			// later check passes trivially.
			onDisk = typeof(LzmaTarWriter).GetField("_tarballStream", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(writer) as FileStream;
			writer.ProgressEvent += (sender, e) => progress.Add(e);
			writer.AddDirectory(new DirectoryInfo(Path.Combine(_dir, "src/data")));
			writer.AddFile(new FileInfo(Path.Combine(_dir, "src/single.txt")));
			// Finish must come before either output is written, as the last test checks.
			writer.Finish();
			writer.WriteTarballToFile(tarPath);
			writer.CompressToFile(lzmaPath);
		}
		// The temporary tarball on disk goes with the writer.
		Assert.True(onDisk == null || !File.Exists(onDisk.Name));

		// GNU tar lists the whole tarball, with the root path taken off every name, and restores every file.
		string[] names = Run("/usr/bin/tar", "-tf " + tarPath).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		// Sorted ordinally because tar lists entries in archive order. Names start at data/ and
		// single.txt because the writer's root is src.
		Assert.Equal(new[] { "data/", "data/a.txt", "data/b.bin", "data/empty", "data/sub/", "data/sub/c.txt", "single.txt" }, names.OrderBy(n => n, StringComparer.Ordinal));
		string restored = Directory.CreateDirectory(Path.Combine(_dir, "restored")).FullName;
		Run("/usr/bin/tar", "-xf " + tarPath + " -C " + restored);
		foreach (KeyValuePair<string, byte[]> file in files) {
			// Substring(4) strips "src/" so each key matches its path under the restore folder.
			Assert.Equal(file.Value, File.ReadAllBytes(Path.Combine(restored, file.Key.Substring(4))));
		}

		// The .lzma header: lc=3 lp=0 pb=2, a 16 MiB dictionary, then the tarball's size; xz restores the tarball from it.
		byte[] tarball = File.ReadAllBytes(tarPath);
		byte[] lzma = File.ReadAllBytes(lzmaPath);
		Assert.Equal(new byte[] { 0x5D, 0, 0, 0, 1 }, lzma.Take(5));
		// The size is read as a little-endian 64-bit number at offset 5, right after the five
		// property bytes.
		Assert.Equal(tarball.LongLength, BitConverter.ToInt64(lzma, 5));
		// The archive shrinks overall despite the noise, thanks to the repeated text.
		Assert.True(lzma.Length < tarball.Length);
		// xz decompresses beside the input and drops the .lzma suffix, which is why the result is
		// read back as "packed".
		Run("/usr/bin/xz", "--format=lzma -d " + lzmaPath);
		Assert.Equal(tarball, File.ReadAllBytes(Path.Combine(_dir, "packed")));

		Assert.NotEmpty(progress);
		// Progress is counted in tarball bytes: the last report reaches the full size, and every
		// report carries it as the total.
		Assert.Equal(tarball.LongLength, progress.Last().Done);
		Assert.True(progress.All(p => p.Total == tarball.LongLength));
	}

	[Fact]
	public void RefusesMissingFilesAndFolders() {
		using (LzmaTarWriter writer = new LzmaTarWriter(_dir, true)) {
			Assert.Throws<FileNotFoundException>(() => writer.AddFile(new FileInfo(Path.Combine(_dir, "none.txt"))));
			Assert.Throws<DirectoryNotFoundException>(() => writer.AddDirectory(new DirectoryInfo(Path.Combine(_dir, "none"))));
		}
	}

	[Fact]
	public void WritesOnlyAfterFinishAndAddsOnlyBefore() {
		string file = Put("a.txt", new byte[] { 1 });
		// On-disk mode, so the ordering rules are also checked when the tarball lives in a
		// temporary file.
		using (LzmaTarWriter writer = new LzmaTarWriter(_dir, false)) {
			Assert.Throws<InvalidOperationException>(() => writer.WriteTarballToFile(Path.Combine(_dir, "out.tar")));
			Assert.Throws<InvalidOperationException>(() => writer.CompressToFile(Path.Combine(_dir, "out.lzma")));
			writer.AddFile(new FileInfo(file));
			writer.Finish();
			Assert.Throws<InvalidOperationException>(() => writer.AddFile(new FileInfo(file)));
			Assert.Throws<InvalidOperationException>(() => writer.AddDirectory(new DirectoryInfo(_dir)));
		}
	}
}
