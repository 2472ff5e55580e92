using UTIL = Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Fax
{
	/// <summary>
	/// LocalMachine用ファイルアクセス権クラス
	/// </summary>
	internal sealed class CDtFileAccessRightsLocal
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtFileAccessRightsLocal()
		{
			// no operation
		}

		/// <summary>禁止属性条件</summary>
		private static int[] s_invalidFileAttributes = new int[]
		{ (int)System.IO.FileAttributes.Hidden };


		/// <summary>
		/// 対象のファイルのファイル属性が使用可能かどうかを判定する。
		/// </summary>
		/// <param name="fi">対象のファイル情報</param>
		/// <returns>対象のファイルのファイル属性が使用可能のときtrue</returns>
		internal static bool EnableAttributes(UTIL.CDtFileInfo fi)
		{
			// If not found invalid file attributes than return true;
			foreach (int fileAttribute in s_invalidFileAttributes)
			{
				// Any listed flag makes the file unusable. Only Hidden is listed, so read-only or
				// system files pass.
				if ((fileAttribute & (int)fi.Attributes) != 0)
				{
					return false;
				}
			}

			return true;
		}
	}
}
