/*
 * Declares two plain data holders with public fields: IdentifierSpec takes both values from its
 * constructor, while CharacterSet sets only its string.
 */
namespace App.Text {
	public class IdentifierSpec  {
		public string IDString;
		public bool PostStringMode;

		public IdentifierSpec(string idString, bool postStringMode)
{
			this.IDString =  TextLookup.cak("");
			this.IDString = idString;
			this.PostStringMode = postStringMode;
		}
	}

	internal class CharacterSet {
		public string Chars;
		public bool EmptyAllowed;

		/// <summary>
		/// EmptyAllowed keeps the bool default, false, until a caller sets it.
		/// </summary>
		public CharacterSet() {
			this.Chars =  TextLookup.cak("");
		}
	}
}
