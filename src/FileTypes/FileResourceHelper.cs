using System;
using System.Configuration;
using System.Globalization;
using App.Resources;

namespace App.FileTypes {
	public static class FileResourceHelper {
		/// <summary>
		/// Loads the saved values of the registered options from the program's configuration
		/// (appSettings, by option key) over their defaults.
		/// </summary>
		public static void InitializeConfiguration() {
			var settings = ConfigurationManager.AppSettings;
			foreach (var option in OptionStore.Instance) {
				var saved = settings[option.Key];
				if (saved != null) {
					option.Value.Value = Convert.ChangeType(saved, option.Value.ValueType, CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
