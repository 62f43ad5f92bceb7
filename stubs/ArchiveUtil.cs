// Stand-in for the archive tool that the program linked in (ArchiveUtil.aap): it unpacks a downloaded archive into a
// folder. Here the unpacking is handed on to SharpZipLib's zip support; a file that is no zip archive throws.

public static class ArchiveUtil {
	/// <summary>
	/// Unpacks the zip archive at archivePath into folder, made if missing; files already there are overwritten.
	/// Throws ICSharpCode.SharpZipLib.Zip.ZipException on a file that is no zip archive.
	/// </summary>
	public static void aap(string archivePath, string folder) {
		new ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(archivePath, folder, null);
	}
}
