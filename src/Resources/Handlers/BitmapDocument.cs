/*
 * Wraps the raw bytes of a custom box as an image resource that is parsed by BitmapReader. TryLoad
 * reports a parse failure as false instead of throwing. The displayed Image is built from the
 * reader on first access, then cached and disposed with the document. Saving to a box extension
 * writes the reader's data, and any other extension goes through the generic image export.
 */
using System.Drawing;
using System.IO;
using App.Resources;
using App.Logging;

namespace App.Resources.Handlers
{
	/// <summary>
	/// An asset describing a custom box.
	/// </summary>
	public sealed partial class BitmapDocument : ImageResourceBase
	{
		private BitmapReader _dib;
		private Image _image;

		/// <summary>
		/// Returns false with a null output only when BitmapReader rejects the bytes with
		/// InvalidImageException; any other exception from the reader propagates to the caller.
		/// </summary>
		internal static bool TryLoad( DocumentContext? parentRes,byte[] data,out BitmapDocument? output   )
		{
			BitmapReader dib;
			try
			{
				dib = new BitmapReader( data );
			}
			catch ( InvalidImageException )
			{
				output = null;
				return false;
			}

			output = new BitmapDocument( dib,parentRes,data );
			return true;
		}

		#region Load / Save

		protected override void SaveAs( Stream file, string extension )
		{
			if ( !Resource.HasExtension( extension, new[] { ".My7CustoBox", ".My7CustomBox", ".My7CB" } ) )
			{
				SaveImageAs( file, extension );
				return;
			}
			_dib.Save( file );
		}

		#endregion Load / Save

		#region Access

		public override Image Image
		{
			get
			{
				// The bitmap is generated once and kept in _image, so later reads return the same
				// instance that Dispose later releases.
				if ( _image is null )
				{
					_image = _dib.GenBitmap();
				}
				return _image ?? throw new ImageLoadException( "Wtf is this object." );
			}
		}

		#endregion Access

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Dispose code
				_image?.Dispose();
			}

			// Call base class implementation.
			base.Dispose( disposing );
		}

		#endregion Dispose

		protected override string[] SupportedFilters => new string[] { "", "", "", "", "" };

		protected override ResourceTypeId GetRecommendedTypeId()
		{
			return new ResourceTypeId( KnownFileType.FourCC );
		}
	}
}
