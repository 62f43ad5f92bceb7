/*
 * Keeps process-wide named options in one dictionary, created on first use of Instance. Modules
 * register keys with default values through AddOption and then read or replace values through the
 * string indexer, which hides the base indexer and works on Value alone.
 */
using System;
using System.Collections.Generic;
using App.FileTypes;
using App.Resources.Handlers;

namespace App.Resources {
	/// <summary>
	/// Represents a store of shared options.
	/// </summary>
	public class OptionStore : Dictionary<string, OptionEntry> {
		public static OptionStore Instance {
			get {
				if (instance == null) {
					instance = new OptionStore();
				}
				return instance;
			}
		}

		/// <summary>
		/// Loads all options.
		/// </summary>
		public static void InitializeAll() {
			ResourceTypeBase.RegisterModules();
			FileResourceHelper.InitializeConfiguration();
		}

		private static OptionStore instance = null;

		private OptionStore() {
		}

		public object this[string key] {
			get {
				// An unregistered key throws KeyNotFoundException from the base indexer. The
				// setter also throws for such keys and never adds one.
				var v = base[key];
				return v.Value;
			}
			set {
				OptionEntry v;
				if (!TryGetValue(key, out v)) {
					throw new KeyNotFoundException();
				}
				v.Value = value;
			}
		}

		public void AddOption(string key, object value, Type type, string description, string category) {
			// The first registration wins, so registering a key again leaves its current value,
			// type and texts unchanged.
			if (ContainsKey(key)) {
				return;
			}
			var v = new OptionEntry();
			v.Value = value;
			v.ValueType = type;
			v.Description = description;
			v.Category = category;
			Add(key, v);
		}
	}

	public class OptionEntry {
		public object Value;
		public Type ValueType;
		public string Description;
		public string Category;
	}
}
