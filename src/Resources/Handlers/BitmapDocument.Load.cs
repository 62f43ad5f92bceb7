/*
 * The private constructor keeps the parsed reader beside the context and bytes the base holds.
 */
namespace App.Resources.Handlers
{
	public sealed partial class BitmapDocument
	{
		private BitmapDocument( BitmapReader dib, DocumentContext parentRes, byte[] data )
			: base( parentRes, data )
		{
			_dib = dib;
		}
	}
}
