/*
 * Registers the custom box resource type. It claims FourCC type ids outright, Guid and Number ids
 * only tentatively, and the three box file extensions. Both file-read entry points share
 * BaseReadFileToAdd, which returns null for other extensions, reads the bytes and passes them to
 * FromResource. FromResource delegates parsing to BitmapDocument.TryLoad and returns null when
 * parsing fails.
 */
using System;
using System.IO;
using App.Resources;
using App.Logging;

#nullable enable

namespace App.Resources.Handlers
{
	public class BitmapFileType : ResourceTypeBase
	{
		#region Handling

		public override OverwriteAnswer HandlesType( ResourceTypeId type )
		{
			switch ( type.KnownType )
			{
				case KnownFileType.FourCC:
					return OverwriteAnswer.Yes;

				case KnownFileType.Guid:
					return OverwriteAnswer.Maybe;

				case KnownFileType.Number:
					return OverwriteAnswer.Maybe;

				case KnownFileType.String:
					return OverwriteAnswer.No;

				default:
					return OverwriteAnswer.No;
			}
		}

		public override OverwriteAnswer HandlesExtension( string extension )
		{
			if ( !HasExtension( extension, new[] { @".My7CustoBox", @".My7CB", @".My7CustomBox" } ) )
			{
				return OverwriteAnswer.No;
			}
			else
			{
				return OverwriteAnswer.Yes;
			}
		}

		#endregion Handling

		#region Reading

		public override string OpenFileFilter =>
			FileFilterBuilder.Build( this.Name, new[] { @".My7CustoBox", @".My7CB", @".My7CustomBox" } );

		/// <summary>
		/// The language and options arguments are not used here. New resources are read with no
		/// parent context, unlike FromFileToUpdate, which passes its parentRes through.
		/// </summary>
		public override Resource? FromFileToAdd( Stream file, string fileName, ushort language, AddOptions options )
		{
			return this.BaseReadFileToAdd( file, fileName, null );
		}

		public override Resource? FromFileToUpdate( Stream file, string fileName, DocumentContext parentRes )
		{
			return this.BaseReadFileToAdd( file, fileName, parentRes );
		}

		/// <summary>
		/// Helper to handle both read methods in a base code.
		/// </summary>
		private Resource? BaseReadFileToAdd( Stream file, string fileName, DocumentContext? parentRes )
		{
			// A file name without one of the box extensions yields null before any bytes are read
			// from the stream.
			if ( !HasExtension( fileName, new[] { @".My7CustoBox", @".My7CB", @".My7CustomBox" } ) )
			{
				return null;
			}

			byte[] data = ReadFileBytes( file );

			return this.FromResource( parentRes, data );
		}

		public override Resource? FromResource( DocumentContext? parentRes, byte[] data )
		{
			if ( !BitmapDocument.TryLoad( parentRes, data, out var output ) )
			{
				return null;
			}
			return output;
		}

		#endregion Reading

		#region Info

		public override string Name => @"My7 Custom Box";

		#endregion Info
	}
}
