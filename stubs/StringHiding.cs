// Stand-in for the string-hiding runtime that the program's obfuscator linked in (TextLookup.cak, m.uj.gf, wc.cm).
// The program hides its own strings behind these calls. Nothing is decoded here and no plain text stands in for
// a hidden string: cak and gf hand back what they are given, cm an empty string.

public static class TextLookup {
	public static string cak(string value) {
		return value;
	}
}

public static class wc {
	public static string cm(int index) {
		return string.Empty;
	}
}

namespace m {
	public static class uj {
		public static string gf(string value) {
			return value;
		}
	}
}
