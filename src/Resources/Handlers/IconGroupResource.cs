/*
 * Wraps a parsed group as a resource. The base class receives the group's saved bytes when the
 * wrapper is built, and Members hands the group's items to the base class so their editors can be
 * closed on removal. Writing back goes through the group's own Save and only to paths with the
 * cursor extension.
 */
using System;
using System.IO;
using App.Logging;

namespace App.Resources.Handlers {
	/// <summary>
	/// Handle of a cursor group.
	/// </summary>
	public sealed class IconGroupResource : GroupResourceBase {
		internal IconGroupResource(IconGroupData grp, DocumentContext reference) :
			base(reference, grp.Save()) {
			if (grp == null) {
				throw new ArgumentNullException();
			}
			IconGroup = grp;
		}

		#region properties

		public IconGroupData IconGroup { get; private set; }

		protected override string[] SupportedFilters {
			get {
				return new[]
				{
					FNameId.FileTypeCU
				};
			}
		}

		protected override ResourceTypeId GetRecommendedTypeId() {
			return new ResourceTypeId(KnownFileType.CursorDirectory);
		}

		#endregion

		#region core functionality

		protected override void SaveAs(Stream resFile, string path) {
			// GetExtension returns the extension with its dot, or an empty string when there is
			// none. The switch needs an exact, case-sensitive match with ExtensionCUR, and
			// anything else throws before resFile is touched.
			switch (System.IO.Path.GetExtension(path)) {
				case ResourceTypeBase.ExtensionCUR:
					break;
				default:
					throw new ArgumentException();
			}
			IconGroup.Save(resFile);
		}

		public override ItemCollection Members {
			get { return IconGroup.Members; }
		}

		#endregion
	}
}
