/*
 * Decides whether a file may be shown or operated on by testing its attribute bits against a list
 * of rejected flags. Any overlap returns false. The recycle variant tests a separate list.
 */
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// ファイルの表示、操作に関しての権限に関するクラスです
	/// </summary>
	internal static class CDtFileAccessRightsSMB
	{
		#region fields
		static private int[] s_invalidFileAttributes = new int[] { 
			(int) FileAttributes.Hidden,};
		/// <summary>
		/// Empty, so the loop in the i_isMoveRecycle branch never runs and that check always
		/// returns true.
		/// </summary>
		static private int[] s_invalidRecyclerFileAttributes = new int[] { 
			};
		#endregion
		#region internal methods

		internal static bool EnableAttributes(CDtFileInfo fi)
		{
			return EnableAttributes(fi, false);
		}
		internal static bool EnableAttributes(CDtFileInfo fi, bool i_isMoveRecycle)
		{
			if ( i_isMoveRecycle ) {
				foreach ( var attribute in s_invalidRecyclerFileAttributes ) {
					if ( (attribute & (int)fi.Attributes) != 0 ) {
						return false;
					}
				}
			} else {
				foreach ( var attribute in s_invalidFileAttributes ) {
					if ( (attribute & (int)fi.Attributes) != 0 ) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Tests only the normal list; for example, a raw value with the Hidden bit set returns
		/// false.
		/// </summary>
		internal static bool EnableAttributes(int i_attributes)
		{
			foreach ( var attribute in s_invalidFileAttributes ) {
				if ( (attribute & i_attributes) != 0 ) {
					return false;
				}
			}
			return true;
		}

		#endregion
	}
}
