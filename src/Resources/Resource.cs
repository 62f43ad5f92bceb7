using System;
using System.IO;

namespace App.Resources {
	/// <summary>
	/// A model made from the bytes of a resource.
	/// </summary>
	public abstract class Resource : IDisposable {
		/// <summary>
		/// Closes the editor opened on the resource of a language.
		/// </summary>
		public delegate void CloseEditorHandler(ushort lang);

		protected Resource(DocumentContext reference, byte[] original) {
			Reference = reference;
			Original = original;
		}

		/// <summary>
		/// The entry the model was made from, or null for a model read from a file.
		/// </summary>
		public DocumentContext Reference { get; private set; }

		protected byte[] Original { get; private set; }

		protected abstract string[] SupportedFilters { get; }

		protected abstract ResourceTypeId GetRecommendedTypeId();

		/// <summary>
		/// Writes the model in the format that the path's extension (or the extension itself) names.
		/// </summary>
		protected abstract void SaveAs(Stream resFile, string path);

		/// <summary>
		/// Saves the model to a file, in the format its extension names.
		/// </summary>
		public void SaveToFile(string path) {
			using (var file = new FileStream(path, FileMode.Create, FileAccess.Write)) {
				SaveAs(file, path);
			}
		}

		public static bool HasExtension(string pathOrExtension, string[] extensions) {
			return ResourceTypeBase.IsExtensionContained(pathOrExtension, extensions);
		}

		protected internal virtual void OnRemove(bool noOperation, CloseEditorHandler closeEditor) {
			if (Reference != null) {
				closeEditor(Reference.Lang);
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
		}
	}

	/// <summary>
	/// Makes models that need no handler of their own.
	/// </summary>
	public static class ResourceFactory {
		public static Resource FromResource_BinaryBlob(DocumentContext reference, byte[] data) {
			return new BinaryBlobResource(reference, data);
		}
	}

	/// <summary>
	/// Uninterpreted bytes, saved as they are.
	/// </summary>
	public sealed class BinaryBlobResource : Resource {
		internal BinaryBlobResource(DocumentContext reference, byte[] data) : base(reference, data) {
		}

		protected override string[] SupportedFilters {
			get { return new string[] { }; }
		}

		protected override ResourceTypeId GetRecommendedTypeId() {
			return new ResourceTypeId(KnownFileType.Blob);
		}

		protected override void SaveAs(Stream resFile, string path) {
			resFile.Write(Original, 0, Original.Length);
		}
	}
}
