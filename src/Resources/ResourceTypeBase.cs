using System;
using System.IO;
using App.Resources.Handlers;

namespace App.Resources {
	/// <summary>
	/// A handler of one kind of resource, and the registry of the handlers.
	/// </summary>
	public abstract class ResourceTypeBase {
		public const string ExtensionCUR = ".cur";

		private static ResourceTypeBase[] modules;

		public abstract OverwriteAnswer HandlesType(ResourceTypeId type);

		/// <param name="extension">The extension, lower case.</param>
		public abstract OverwriteAnswer HandlesExtension(string extension);

		public abstract Resource FromResource(DocumentContext reference, byte[] data);

		public abstract Resource FromFileToAdd(Stream input, string extension, ushort language, AddOptions options);

		public abstract Resource FromFileToUpdate(Stream input, string extension, DocumentContext reference);

		public abstract string Name { get; }

		public abstract string OpenFileFilter { get; }

		public virtual void RegisterOptions() {
		}

		/// <summary>
		/// Creates each handler once and registers its options.
		/// </summary>
		public static void RegisterModules() {
			if (modules == null) {
				modules = new ResourceTypeBase[] {
					new VersionResourceType(), new ResourceHandler(), new BitmapFileType(), new IconResourceType()
				};
			}
			foreach (var module in modules) {
				module.RegisterOptions();
			}
		}

		/// <summary>
		/// The handler of a resource type: one that answers Yes, else one that answers Maybe, else null.
		/// </summary>
		public static ResourceTypeBase ForType(ResourceTypeId type) {
			return Choose(module => module.HandlesType(type));
		}

		/// <summary>
		/// The handler of a file by its path or extension: one that answers Yes, else Maybe, else null.
		/// </summary>
		public static ResourceTypeBase ForExtension(string pathOrExtension) {
			var extension = (Path.GetExtension(pathOrExtension) ?? String.Empty).ToLowerInvariant();
			return Choose(module => module.HandlesExtension(extension));
		}

		private static ResourceTypeBase Choose(Func<ResourceTypeBase, OverwriteAnswer> answer) {
			if (modules == null) {
				RegisterModules();
			}
			ResourceTypeBase maybe = null;
			foreach (var module in modules) {
				switch (answer(module)) {
					case OverwriteAnswer.Yes:
						return module;
					case OverwriteAnswer.Maybe:
						if (maybe == null) {
							maybe = module;
						}
						break;
				}
			}
			return maybe;
		}

		/// <summary>
		/// Whether the extension of a path (or an extension) is one of the given ones, in any case.
		/// </summary>
		public static bool IsExtensionContained(string pathOrExtension, string[] extensions) {
			var extension = Path.GetExtension(pathOrExtension ?? String.Empty);
			return Array.Exists(extensions, e => String.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
		}

		protected static bool HasExtension(string pathOrExtension, string[] extensions) {
			return IsExtensionContained(pathOrExtension, extensions);
		}

		protected internal static byte[] ReadFileBytes(Stream input) {
			using (var buffer = new MemoryStream()) {
				input.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
