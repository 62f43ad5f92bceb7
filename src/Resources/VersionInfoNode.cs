using App.Resources.Handlers;

namespace App.Resources {
	/// <summary>
	/// Represents VS_VERSION_INFO structure, in terms of a binary resource.
	/// </summary>
	public class VersionInfoNode {
		internal VersionNodeKind _mode;

		internal VersionInfoNode(VersionNodeKind mode) {
			this._mode = mode;
		}

		public VersionNodeKind Mode {
			get { return _mode; }
		}

		/// <summary>
		/// Describes the node as text.
		/// </summary>
		public override string ToString() {
			string output = Mode + FNameId.BracketL + Key;
			if (Value != null) {
				output += FNameId.BracketR + Value;
			}
			return output;
		}

		/// <summary>
		/// Section length measured in bytes.
		/// </summary>
		public ushort Length { get; set; }

		/// <summary>
		/// For VS_VERSION_INFO, byte size of VS_FIXEDFILEINFO structure.
		/// </summary>
		public ushort ValueLength { get; set; }

		/// <summary>
		/// For VS_VERSION_INFO, must be zero. For others, it is a kind of type information
		/// - strings or binary data.
		/// </summary>
		public ushort Type { get; set; }

		/// <summary>
		/// The key of the node.
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Any children of the node.
		/// </summary>
		public VersionInfoNode[] Children { get; set; }

		/// <summary>
		/// Node value indicates a element in a VersionInfo according to the Key.
		/// <para>
		/// Fixed file information, unicode characters or uninterpreted bytes.
		/// </para>
		/// </summary>
		public object Value { get; set; }
	}
}
