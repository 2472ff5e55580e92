/*
 * Decides whether a directory may be shown or operated on by testing its attribute bits against a
 * fixed list of rejected flags. A match on any listed flag makes the check return false. When
 * i_isMoveRecycle is true, a shorter list is used, so hidden directories pass that check.
 */
using System.IO;
using System.Security;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// ディレクトリの表示、操作に関しての権限に関するクラスです
	/// </summary>
	internal static class CDtDirectoryAccessRightsSMB
	{
		#region fields
		/// <summary>
		/// Flags that reject a directory in the normal check; the int overload uses this list too.
		/// </summary>
		static private int[] s_invalidDirectoryAttributes = new int[] { 
			(int) FileAttributes.Hidden,
			(int) FileAttributes.ReparsePoint,};
		static private int[] s_invalidRecyclerDirectoryAttributes = new int[] { 
			(int) FileAttributes.ReparsePoint,};
		#endregion
		#region internal methods

		internal static bool EnableAttributes(CDtDirectoryInfo i_directory)
		{
			return EnableAttributes(i_directory, false);
		}
		/// <summary>
		/// Example: Attributes = Directory|Hidden returns false normally but true when
		/// i_isMoveRecycle is true, because only ReparsePoint is tested then.
		/// </summary>
		internal static bool EnableAttributes(CDtDirectoryInfo i_directory, bool i_isMoveRecycle)
		{
			if ( i_isMoveRecycle ) {
				foreach ( var attribute in s_invalidRecyclerDirectoryAttributes ) {
					if ( (attribute & (int)i_directory.Attributes) != 0 ) {
						return false;
					}
				}
			} else {
				foreach ( var attribute in s_invalidDirectoryAttributes ) {
					if ( (attribute & (int)i_directory.Attributes) != 0 ) {
						return false;
					}
				}
			}
			return true;
		}

		internal static bool EnableAttributes(int i_attributes)
		{
			foreach ( var attribute in s_invalidDirectoryAttributes ) {
				if ( (attribute & i_attributes) != 0 ) {
					return false;
				}
			}
			return true;
		}

		#endregion
	}
}
