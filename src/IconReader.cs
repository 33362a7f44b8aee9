using System.Runtime.InteropServices;
using System.Drawing;

namespace Direcscape {
	/// <summary>
	/// Reads file icons from the shell.
	/// </summary>
	public class IconReader {
        public enum IconSize : int { Large, Small };
        
        /// <summary>
        /// Returns an icon for a given file - indicated by the name parameter.
        /// </summary>
        /// <param name="name">Pathname for file.</param>
        /// <param name="size">Large or small</param>
        /// <param name="linkOverlay">Whether to include the link icon</param>
        /// <returns>System.Drawing.Icon</returns>
		public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay) {
			Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
			uint flags = Shell32.SHGFI_ICON + Shell32.SHGFI_USEFILEATTRIBUTES;
			
			if(true == linkOverlay) flags += Shell32.SHGFI_LINKOVERLAY;
            
			/* Check the size specified for return. */
			if(IconSize.Small == size) {
				flags += Shell32.SHGFI_SMALLICON; 
			} else {
				flags +=  Shell32.SHGFI_LARGEICON;
            }
			
			Shell32.SHGetFileInfo(name, 
				Shell32.FILE_ATTRIBUTE_NORMAL,ref shfi, 
				(uint)Marshal.SizeOf(shfi), 
				flags);
			
			/* Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly. */
			Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
			User32.DestroyIcon(shfi.hIcon);/* Cleanup */
			return icon;
		}
	}
}
