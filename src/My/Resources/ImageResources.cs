/*
 * Exposes four bitmaps from the assembly's "App.Resources" resource set through one
 * ResourceManager, created on first use. Each property fetches and casts the object again on every
 * read.
 */
using System.Drawing;
using System.Resources;

namespace App.My.Resources {
	/// <summary>
	/// The images of the program's Resources.resx.
	/// </summary>
	internal static class ImageResources {
		private static ResourceManager _resourceManager;

		internal static ResourceManager ResourceManager {
			get {
				if (_resourceManager == null) {
					_resourceManager = new ResourceManager("App.Resources", typeof(ImageResources).Assembly);
				}
				return _resourceManager;
			}
		}

		internal static Bitmap FaireUnDon {
			// A name missing from the resources gives null; an object that is not a Bitmap throws
			// InvalidCastException.
			get { return (Bitmap)ResourceManager.GetObject("FaireUnDon"); }
		}

		internal static Bitmap Designed_for_Windows7 {
			get { return (Bitmap)ResourceManager.GetObject("Designed_for_Windows7"); }
		}

		internal static Bitmap My7CustoBox {
			get { return (Bitmap)ResourceManager.GetObject("My7CustoBox"); }
		}

		internal static Bitmap My7Ico {
			get { return (Bitmap)ResourceManager.GetObject("My7Ico"); }
		}
	}
}
