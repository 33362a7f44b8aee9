/*
 * Declares the SHGetFileInfo import from shell32.dll, the flag values passed to it and the
 * SHFILEINFO struct it fills, so managed code can ask the shell for a file type's icon.
 */
using System;
using System.Runtime.InteropServices;

namespace Direcscape
{
	/// <summary>
	/// Wraps the function imported from shell32.dll that gives a file type's icon.
	/// </summary>
	public class Shell32 {
		public const UInt32 SHGFI_ICON = 0x100;
		public const UInt32 SHGFI_LARGEICON = 0x0;
		public const UInt32 SHGFI_SMALLICON = 0x1;
		public const UInt32 SHGFI_LINKOVERLAY = 0x8000;
		public const UInt32 SHGFI_USEFILEATTRIBUTES = 0x10;
		public const UInt32 FILE_ATTRIBUTE_NORMAL = 0x80;
		/// <summary>
		/// Sequential layout with the import's character set keeps the fields in the order and
		/// width the native call writes them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEINFO {
			public IntPtr hIcon;
			public Int32 iIcon;
			public UInt32 dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public String szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public String szTypeName;
		}
		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SHGetFileInfo(String pszPath, UInt32 dwFileAttributes, ref SHFILEINFO psfi, UInt32 cbFileInfo, UInt32 uFlags);
	}
}
