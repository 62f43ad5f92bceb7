using System;

namespace App.Resources {
	/// <summary>
	/// Names and messages shown by the resource handlers.
	/// </summary>
	public static class FNameId {
		public const string BracketL = " [";
		public const string BracketR = "] ";

		// Keys of VS_VERSIONINFO's children: fixed by the format.
		public const string StringFileInfo = "StringFileInfo";
		public const string VarFileInfo = "VarFileInfo";

		public const string Location = "Ressource endommagée ou introuvable.";
		public const string FileTypeCU = "Curseurs";
		public const string CursorName = "Curseur";
		public const string VersionInfoResource = "Informations de version";
		public const string OptCurAni = "Curseurs";
		public const string DescCurAni = "Fusion des curseurs : taille maximale (0 : aucune), remplacement des images.";
	}

	public static class HandlerNames {
		public const string BinaryBlob = "Données binaires";
	}

	/// <summary>
	/// Builds open-file filter text.
	/// </summary>
	public static class FileFilterBuilder {
		/// <returns>"Name (*.a;*.b)|*.a;*.b"</returns>
		public static string Build(string name, string[] extensions) {
			var patterns = String.Join(";", Array.ConvertAll(extensions, e => "*" + e));
			return name + " (" + patterns + ")|" + patterns;
		}

		public static string AllSupportedFilesFilter(string name, string[] extensions) {
			return Build(name, extensions);
		}
	}
}
