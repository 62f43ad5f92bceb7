namespace App.Text {
	public class IdentifierSpec  {
		public string IDString;
		public bool PostStringMode;

		public IdentifierSpec(string idString, bool postStringMode)
{
			string initial = "";
			this.IDString =  TextLookup.cak(initial);
			this.IDString = idString;
			this.PostStringMode = postStringMode;
		}
	}

	internal class CharacterSet {
		public string Chars;
		public bool EmptyAllowed;

		public CharacterSet() {
			string initial = "";
			this.Chars =  TextLookup.cak(initial);
		}
	}
}
