using App.FileTypes;

namespace App.Resources.Handlers {
	/// <summary>
	/// Basis for resources made of group members.
	/// </summary>
	public abstract class GroupResourceBase : Resource {
		protected GroupResourceBase(DocumentContext reference, byte[] original) :
			base(reference, original) {
		}

		/// <summary>
		/// Members of the group.
		/// </summary>
		public abstract ItemCollection Members { get; }

		#region core overrides

		protected internal override void OnRemove(bool noOperation, Resource.CloseEditorHandler closeEditor) {
			foreach (var member in Members) {
				closeEditor(member.ResourceData.Lang);
			}
		}

		#endregion
	}
}
