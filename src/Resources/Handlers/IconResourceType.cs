/*
 * Decides whether cursor directory resources and cursor files belong to this handler, and builds
 * IconGroupResource wrappers around IconGroupData. Raw resource bytes and imported file streams
 * each produce a fresh group. An update instead merges the file's group into the group the
 * referenced resource already holds, using merge options read from the shared option store at that
 * moment.
 */
using System;
using App.Logging;
using App.FileTypes;

namespace App.Resources.Handlers {
	/// <summary>
	/// Handler of cursor group resources.
	/// </summary>
	public class IconResourceType : IconResourceTypeBase {
		#region CustomModule overrides

		/// <summary>
		/// Whether this type handles cursor directories.
		/// </summary>
		public override OverwriteAnswer HandlesType(ResourceTypeId type) {
			// Only CursorDirectory yields Yes; every other known type falls through to No.
			switch (type.KnownType) {
				case KnownFileType.CursorDirectory:
					return OverwriteAnswer.Yes;
			}
			return OverwriteAnswer.No;
		}

		/// <summary>
		/// Whether this type handles the cursor file extension.
		/// </summary>
		public override OverwriteAnswer HandlesExtension(string extension) {
			return ResourceTypeBase.IsExtensionContained(extension, new[] { ResourceTypeBase.ExtensionCUR }) ?
				OverwriteAnswer.Yes : OverwriteAnswer.No;
		}

		public override string OpenFileFilter {
			get {
				return FileFilterBuilder.AllSupportedFilesFilter(
					FNameId.FileTypeCU,
					new[] { ResourceTypeBase.ExtensionCUR });
			}
		}

		public override Resource FromResource(DocumentContext reference, byte[] data) {
			var grp = new IconGroupData(reference, data);
			return new IconGroupResource(grp, reference);
		}

		public override string Name {
			get { return FNameId.CursorName; }
		}

		public override Resource FromFileToAdd(System.IO.Stream input, string extension, ushort language,
				AddOptions options) {
			IconGroupData grp;

			if (ResourceTypeBase.IsExtensionContained(extension, new[] { ResourceTypeBase.ExtensionCUR })) {
				grp = new IconGroupData(input);
			} else {
				throw new ArgumentException();
			}

			// Import runs before the wrapper is built because the wrapper's constructor takes its
			// byte snapshot from grp.Save().
			grp.Import(options, language);
			return new IconGroupResource(grp, null);
		}

		public override Resource FromFileToUpdate(System.IO.Stream input, string extension,
				DocumentContext reference) {
			IconGroupResource model;
			IconGroupData grpSrc;
			IconGroupData grpDst;

			if (!ResourceTypeBase.IsExtensionContained(extension, new[] { ResourceTypeBase.ExtensionCUR })) {
				throw new ArgumentException();
			}

			// A referenced resource of any other type, or a null Data, cannot be merged into and
			// is reported as a load failure.
			model = reference.Data as IconGroupResource;
			if (model == null) {
				throw new ImageLoadException(FNameId.Location);
			}

			grpSrc = new IconGroupData(input);
			grpDst = model.IconGroup;
			// grpDst is the very object model holds, so whatever Merge changes is seen through
			// both the existing resource and the one returned below.
			grpDst.Merge(grpSrc, CreateMergeOptions());

			return new IconGroupResource(grpDst, null);
		}

		#endregion
	}
}
