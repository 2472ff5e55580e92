using System;
using System.IO;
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
			return getStoreOfficeAppUserModelId(i_extension) != null;
		}

		/// <summary>
		/// ファイルの拡張子がストアアプリに関連付けられているかを判定します。
		/// </summary>
		/// <param name="i_fileName">ファイルパスまたは拡張子(".docx"など)</param>
		/// <returns>true:ストアアプリに関連付けられている/false:それ以外</returns>
		public static bool IsAssociatedStoreApp(string i_fileName)
		{
			return getStoreAppProgId(i_fileName) != null;
		}

		/// <summary>
		/// 拡張子に関連付けられたストアアプリ版Officeのアプリケーションの種類を返します。
		/// </summary>
		/// <remarks>
		/// The application id follows the '!' of the Office package's AppUserModelID, e.g.
		/// "Microsoft.Office.Desktop_8wekyb3d8bbwe!Word". Any other store app, or no store app, gives
		/// UnKnown.
		/// </remarks>
		/// <param name="i_extension">拡張子(".docx"など)</param>
		/// <returns>アプリケーションの種類</returns>
		public static DtStoreAppDocumentType GetDocumentType(string i_extension)
		{
			DtStoreAppDocumentType documentType = DtStoreAppDocumentType.UnKnown;
			string appUserModelId = getStoreOfficeAppUserModelId(i_extension);
			if (appUserModelId != null)
			{
				string applicationId = appUserModelId.Substring(appUserModelId.IndexOf('!') + 1);
				if (applicationId.Equals("Word", StringComparison.OrdinalIgnoreCase))
				{
					documentType = DtStoreAppDocumentType.Word;
				}
				else if (applicationId.Equals("Excel", StringComparison.OrdinalIgnoreCase))
				{
					documentType = DtStoreAppDocumentType.Excel;
				}
				else if (applicationId.Equals("PowerPoint", StringComparison.OrdinalIgnoreCase))
				{
					documentType = DtStoreAppDocumentType.PowerPoint;
				}
			}
			return documentType;
		}

		/// <summary>
		/// 拡張子に関連付けられたストアアプリ版Officeの印刷コマンドを返します。
		/// </summary>
		/// <remarks>
		/// The command is the printto verb the app registers under its ProgID, the shell's own form:
		/// "%1" is the file and "%2" the printer. They become {0} and {1}, which callers fill with
		/// quoted values. Any other store app, no store app, or no printto verb gives an empty Executor.
		/// </remarks>
		/// <param name="i_extension">拡張子(".docx"など)</param>
		/// <returns>印刷情報</returns>
		public static CDtStoreOfficePrintParam GetOfficeAppPrintableCommand(string i_extension)
		{
			CDtStoreOfficePrintParam printParam = new CDtStoreOfficePrintParam();
			if (GetDocumentType(i_extension) == DtStoreAppDocumentType.UnKnown)
			{
				return printParam;
			}

			string command;
			using (RegistryKey printTo = Registry.ClassesRoot.OpenSubKey(getStoreAppProgId(i_extension) + @"\shell\printto\command"))
			{
				command = (printTo != null) ? printTo.GetValue(null) as string : null;
			}
			if (string.IsNullOrEmpty(command))
			{
				return printParam;
			}

			// The executable is the first token, quoted when its path holds spaces.
			command = command.Trim();
			int end = command.StartsWith("\"", StringComparison.Ordinal) ? command.IndexOf('"', 1) + 1 : command.IndexOf(' ');
			if (end <= 0)
			{
				end = command.Length;
			}
			printParam.Executor = command.Substring(0, end).Trim('"');
			printParam.Arguments = command.Substring(end).Trim().Replace("\"%1\"", "{0}").Replace("\"%2\"", "{1}").Replace("%1", "{0}").Replace("%2", "{1}");
			return printParam;
		}
		#endregion

		#region private メソッド
		/// <summary>
		/// 拡張子にユーザーが選んだストアアプリのProgIDを返します。
		/// </summary>
		/// <param name="i_fileName">ファイルパスまたは拡張子(".docx"など)</param>
		/// <returns>ストアアプリのProgID(AppX...)、ストアアプリでなければnull</returns>
		private static string getStoreAppProgId(string i_fileName)
		{
			if (string.IsNullOrEmpty(i_fileName))
			{
				return null;
			}

			// Path.GetExtension returns ".docx" for both "a.docx" and ".docx".
			string extension = Path.GetExtension(i_fileName);
			if (string.IsNullOrEmpty(extension))
			{
				return null;
			}

			string progId = null;
			using (RegistryKey userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension + @"\UserChoice"))
			{
				if (userChoice != null)
				{
					progId = userChoice.GetValue("Progid") as string;
				}
			}

			if (progId == null || !progId.StartsWith(STORE_APP_PROGID_PREFIX, StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			return progId;
		}

		/// <summary>
		/// 拡張子にユーザーが選んだストアアプリ版OfficeのアプリユーザーモデルIDを返します。
		/// </summary>
		/// <param name="i_extension">拡張子(".docx"など)</param>
		/// <returns>アプリユーザーモデルID、ストアアプリ版Officeでなければnull</returns>
		private static string getStoreOfficeAppUserModelId(string i_extension)
		{
			string progId = getStoreAppProgId(i_extension);
			if (progId == null)
			{
				return null;
			}

			using (RegistryKey application = Registry.ClassesRoot.OpenSubKey(progId + @"\Application"))
			{
				string appUserModelId = (application != null) ? application.GetValue("AppUserModelID") as string : null;
				if (appUserModelId == null || !appUserModelId.StartsWith(STORE_OFFICE_APP_USER_MODEL_ID_PREFIX, StringComparison.OrdinalIgnoreCase))
				{
					return null;
				}
				return appUserModelId;
			}
		}
		#endregion
	}
}
