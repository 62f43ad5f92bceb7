using System.Collections.Generic;

namespace App.Resources {
	public enum OverwriteAnswer {
		Yes,
		Maybe,
		No
	}

	public enum KnownFileType {
		FourCC,
		Guid,
		Number,
		String,
		/// <summary>A cursor group (RT_GROUP_CURSOR).</summary>
		CursorDirectory,
		/// <summary>A cursor image, member of a group (RT_CURSOR).</summary>
		Cursor,
		Blob,
		Version
	}

	public struct ResourceTypeId {
		public ResourceTypeId(KnownFileType knownType) : this() {
			KnownType = knownType;
		}

		public KnownFileType KnownType { get; private set; }
	}

	/// <summary>
	/// An entry of a resource document.
	/// </summary>
	public class DocumentContext {
		private Resource data;

		/// <summary>
		/// Makes an entry and adds it to the document, if any.
		/// </summary>
		public DocumentContext(IList<DocumentContext> document, ResourceTypeId typeId, ushort name, ushort lang,
				byte[] bytes) {
			Document = document;
			TypeId = typeId;
			Name = name;
			Lang = lang;
			Bytes = bytes;
			if (document != null) {
				document.Add(this);
			}
		}

		/// <summary>
		/// The entries of the document, this one among them.
		/// </summary>
		public IList<DocumentContext> Document { get; private set; }

		public ResourceTypeId TypeId { get; private set; }

		public ushort Name { get; private set; }

		public ushort Lang { get; private set; }

		public byte[] Bytes { get; private set; }

		/// <summary>
		/// The model that the handler of the type makes from the bytes; null if no handler reads them.
		/// </summary>
		public Resource Data {
			get {
				if (data == null) {
					var handler = ResourceTypeBase.ForType(TypeId);
					data = handler == null ? null : handler.FromResource(this, Bytes);
				}
				return data;
			}
		}
	}

	/// <summary>
	/// Where a resource read from a file is added.
	/// </summary>
	public class AddOptions {
		public AddOptions(IList<DocumentContext> document) {
			Document = document;
		}

		/// <summary>
		/// The document whose free ids new entries take.
		/// </summary>
		public IList<DocumentContext> Document { get; private set; }

		/// <summary>
		/// The lowest name, from 1, that no entry of the type holds.
		/// </summary>
		public ushort FreeId(KnownFileType type) {
			var used = new HashSet<ushort>();
			foreach (var entry in Document) {
				if (entry.TypeId.KnownType == type) {
					used.Add(entry.Name);
				}
			}
			ushort id = 1;
			while (used.Contains(id)) {
				id++;
			}
			return id;
		}
	}
}
