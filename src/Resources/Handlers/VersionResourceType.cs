/*
 * Connects version resources to the handler system for reading only. It matches the Version type
 * alone, claims no file extension, builds models through VersionInfoResource.ReadFromBytes, and
 * refuses file-based add or update with NotSupportedException.
 */
using System;
using System.IO;
using App.Logging;

namespace App.Resources.Handlers {
	/// <summary>
	/// A handler of Version Information editing.
	/// </summary>
	public class VersionResourceType : ResourceTypeBase {
		#region CustomModule overrides

		public override OverwriteAnswer HandlesType(ResourceTypeId type) {
			return type.KnownType == KnownFileType.Version ? OverwriteAnswer.Yes : OverwriteAnswer.No;
		}

		public override OverwriteAnswer HandlesExtension(string extension) {
			return OverwriteAnswer.No;
		}

		public override Resource FromResource(DocumentContext reference, byte[] data) {
			// Corrupted bytes give a null resource rather than an exception, for the exception
			// kinds ReadFromBytes catches.
			return VersionInfoResource.ReadFromBytes(data, reference);
		}

		public override Resource FromFileToAdd(Stream input, string extension, ushort language,
				AddOptions options) {
			throw new NotSupportedException();
		}

		public override Resource FromFileToUpdate(Stream input, string extension, DocumentContext reference) {
			throw new NotSupportedException();
		}

		public override string Name {
			get { return FNameId.VersionInfoResource; }
		}

		public override string OpenFileFilter {
			// No open-file filter is offered, matching the refusal of every extension above.
			get { return null; }
		}

		#endregion
	}
}
