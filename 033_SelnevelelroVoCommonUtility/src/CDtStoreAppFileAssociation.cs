using System;
using Microsoft.Win32;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// ストアアプリへのファイルの関連付けを扱うクラス
	/// </summary>
	public static class CDtStoreAppFileAssociation
	{
		#region 定数
		/// <summary>
		/// ストアアプリのProgIDの接頭辞
		/// </summary>
		private const string STORE_APP_PROGID_PREFIX = "AppX";

		/// <summary>
		/// ストアアプリ版OfficeのアプリユーザーモデルIDの接頭辞
		/// </summary>
		private const string STORE_OFFICE_APP_USER_MODEL_ID_PREFIX = "Microsoft.Office.Desktop";
		#endregion

		#region メソッド
		/// <summary>
		/// 拡張子に関連付けられたストアアプリで取り込めるファイルかを判定します。
		/// </summary>
		/// <remarks>
		/// A file is imported by printing it with the app it opens in. Of the store apps, the store
		/// version of Office can print a file for us, so the extension must be chosen by the user to
		/// open in it: its UserChoice ProgID is a store app's (AppX...), and that ProgID's
		/// Application key names an app of the Office package.
		/// </remarks>
		/// <param name="i_extension">拡張子(".docx"など)</param>
		/// <returns>true:取り込み可能/false:取り込み不可</returns>
		public static bool CheckImportableFile(string i_extension)
		{
			if (string.IsNullOrEmpty(i_extension))
			{
				return false;
			}

			string progId = null;
			using (RegistryKey userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + i_extension + @"\UserChoice"))
			{
				if (userChoice != null)
				{
					progId = userChoice.GetValue("Progid") as string;
				}
			}

			if (progId == null || !progId.StartsWith(STORE_APP_PROGID_PREFIX, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			using (RegistryKey application = Registry.ClassesRoot.OpenSubKey(progId + @"\Application"))
			{
				string appUserModelId = (application != null) ? application.GetValue("AppUserModelID") as string : null;
				return appUserModelId != null && appUserModelId.StartsWith(STORE_OFFICE_APP_USER_MODEL_ID_PREFIX, StringComparison.OrdinalIgnoreCase);
			}
		}
		#endregion
	}
}
