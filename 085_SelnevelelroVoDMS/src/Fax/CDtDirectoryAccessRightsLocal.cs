using UTIL = Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Fax
{
	/// <summary>
	/// LocalMachine用ディレクトリアクセス権クラス
	/// </summary>
	internal sealed class CDtDirectoryAccessRightsLocal
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtDirectoryAccessRightsLocal()
		{
			// no operation
		}

		/// <summary>禁止属性条件</summary>
		private static int[] s_invalidDirectoryAttributes = new int[]
		{ (int)System.IO.FileAttributes.Hidden, (int)System.IO.FileAttributes.Encrypted, (int)System.IO.FileAttributes.ReparsePoint };

		/// <summary>
		/// 対象のフォルダーの属性が使用可能かどうかを判定する。
		/// </summary>
		/// <param name="folderFullPath">対象のフォルダーのフルパス</param>
		/// <returns>対象のフォルダーの属性が使用可能のときtrue</returns>
		internal static bool EnableAttributes(string folderFullPath)
		{
			// A null or empty path is rejected without touching the file system.
			if (folderFullPath == null || folderFullPath.Length == 0)
			{
				return false;
			}

			return EnableAttributes(new UTIL.CDtDirectoryInfo(folderFullPath));
		}

		/// <summary>
		/// 対象のフォルダーの属性が使用可能かどうかを判定する。
		/// </summary>
		/// <param name="i_directory">対象のフォルダー情報</param>
		/// <returns>対象のフォルダーの属性が使用可能のときtrue</returns>
		internal static bool EnableAttributes(UTIL.CDtDirectoryInfo i_directory)
		{
			// If not found invalid directory attributes than return true;
			foreach (int directoryAttribute in s_invalidDirectoryAttributes)
			{
				// A folder carrying any one of Hidden, Encrypted or ReparsePoint (junctions and
				// symbolic links) is rejected.
				if ((directoryAttribute & (int)i_directory.Attributes) != 0)
				{
					return false;
				}
			}

			return true;
		}
	}
}
