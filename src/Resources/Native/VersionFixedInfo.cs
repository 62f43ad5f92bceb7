using System;

namespace App.Resources.Native {
	/// <summary>
	/// VS_FIXEDFILEINFO.
	/// </summary>
	public class VersionFixedInfo {
		private const uint VFT_DRV = 3;
		private const uint VFT_FONT = 4;

		public readonly uint dwSignature;
		public readonly uint dwStrucVersion;
		public readonly uint dwFileVersionMS;
		public readonly uint dwFileVersionLS;
		public readonly uint dwProductVersionMS;
		public readonly uint dwProductVersionLS;
		public readonly uint dwFileFlagsMask;
		public readonly uint dwFileFlags;
		public readonly uint dwFileOS;
		public readonly uint dwFileType;
		public readonly uint dwFileSubType;
		public readonly uint dwFileDateMS;
		public readonly uint dwFileDateLS;

		/// <param name="data">The 52 bytes of the structure.</param>
		public VersionFixedInfo(byte[] data) {
			int i = 0;
			Func<uint> next = () => BitConverter.ToUInt32(data, 4 * i++);
			dwSignature = next();
			dwStrucVersion = next();
			dwFileVersionMS = next();
			dwFileVersionLS = next();
			dwProductVersionMS = next();
			dwProductVersionLS = next();
			dwFileFlagsMask = next();
			dwFileFlags = next();
			dwFileOS = next();
			dwFileType = next();
			dwFileSubType = next();
			dwFileDateMS = next();
			dwFileDateLS = next();
		}

		/// <summary>
		/// The subtype of a driver file (VFT2_DRV_*), 0 for other files.
		/// </summary>
		public uint dwFileSubTypeDriver {
			get { return dwFileType == VFT_DRV ? dwFileSubType : 0; }
		}

		/// <summary>
		/// The subtype of a font file (VFT2_FONT_*), 0 for other files.
		/// </summary>
		public uint dwFileSubTypeFont {
			get { return dwFileType == VFT_FONT ? dwFileSubType : 0; }
		}
	}
}
