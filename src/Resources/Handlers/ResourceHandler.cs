/*
 * Handles binary blob resources: it claims only the blob type, answers Maybe for any extension,
 * and builds resources from already extracted bytes through the factory. Adding or updating from a
 * file always throws NotSupportedException.
 */
using System;
using System.IO;

namespace App.Resources.Handlers
{
    public class ResourceHandler : ResourceTypeBase
    {
        public override OverwriteAnswer HandlesType(ResourceTypeId typeId)
        {
            // Only Blob gets Yes; every other known type gets No.
            if (typeId.KnownType != KnownFileType.Blob)
                return OverwriteAnswer.No;

            return OverwriteAnswer.Yes;
        }

        public override OverwriteAnswer HandlesExtension(string extensionLower)
        {
            // The extension is ignored, so every input, null included, gets Maybe.
            return OverwriteAnswer.Maybe;
        }

        public override Resource FromResource(DocumentContext resource, byte[] contentsExtracted)
        {
            return ResourceFactory.FromResource_BinaryBlob(resource, contentsExtracted);
        }

        public override Resource FromFileToAdd(Stream contentsFile, string filenamePathToAdd, ushort language, AddOptions options)
        {
            // Callers must not send file adds to this handler.
            throw new NotSupportedException();
        }

        public override Resource FromFileToUpdate(Stream contentsFile, string filenamePathToAdd, DocumentContext resource)
        {
            throw new NotSupportedException();
        }

        public override string Name { get { return HandlerNames.BinaryBlob; } }
        /// <summary>
        /// Returns null instead of a filter string.
        /// </summary>
        public override string OpenFileFilter { get { return null; } }
    }
}
