/*
 * Registers two shared merge options and turns their current values into a MergeOptions.
 * RegisterOptions must have run before CreateMergeOptions, because the store's indexer throws for
 * keys it does not hold.
 */
using System;
using App.FileTypes;
using App.Logging;

namespace App.Resources.Handlers {
	/// <summary>
	/// A base of resource types that merge icon groups.
	/// </summary>
	public abstract class IconResourceTypeBase : ResourceTypeBase {
		public const string IconSizeLimit = "iconSizeLimit";
		public const string IconClearOriginal = "iconClearOriginal";

		protected MergeOptions CreateMergeOptions() {
			var options = new MergeOptions();
			// The casts unbox the stored objects, so a value stored under these keys with another
			// type makes this throw InvalidCastException.
			options.SizeLimit = (int)OptionStore.Instance[IconSizeLimit];
			options.ClearOriginals = (bool)OptionStore.Instance[IconClearOriginal];
			return options;
		}

		#region CustomModule overrides

		public override void RegisterOptions() {
			// Defaults: size limit 0 and clear originals true; a key that is already present keeps
			// its value.
			OptionStore.Instance.AddOption(IconSizeLimit, 0, typeof(Int32), FNameId.OptCurAni,
				FNameId.DescCurAni);
			OptionStore.Instance.AddOption(IconClearOriginal, true, typeof(bool), FNameId.OptCurAni,
				FNameId.DescCurAni);
		}

		#endregion
	}
}
