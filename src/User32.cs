using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Direcscape
{
	/// <summary>
	/// Wraps necessary functions imported from User32.dll.
	/// </summary>
	public class User32 {
		/// <summary>
		/// Provides access to function required to delete handle.  This method is used internally
		/// and is not required to be called separately.
		/// </summary>
		/// <param name="hIcon">Pointer to icon handle.</param>
		/// <returns>N/A</returns>
		[DllImport("User32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);
	}
}
