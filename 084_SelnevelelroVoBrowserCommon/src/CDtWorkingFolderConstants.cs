/*
 * Builds and checks paths under a per-user working area whose root comes either from an extended
 * setting or from the user's documents folder. getWorkingFolderRootPath resolves that root and
 * caches it in s_workingFolderRootPath; GetWorkingFolderPath and GetUniFlowFolder append fixed
 * folder names to it. IsWorkingFolderPath, CreateWorkingFolder and ExistsWorkingFolder all go
 * through GetWorkingFolderPath, so each returns false when no root can be resolved.
 */
using System;
using System.IO;

using Selnevel.elroVo.Common.Utility;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Browser.Common
{

	/// <summary>作業フォルダ用コンスタントクラス</summary>
	public static class CDtWorkingFolderConstants
	{
		//作業フォルダパスの拡張設定キー項目:作業フォルダのルートパス
		private const string EXTENDSETTING_DOCUMENTROOTPATH = "UserDocumentRootPath";

		/// <summary>作業フォルダ名</summary>
		private const string WORKING_FOLDERNAME = "WorkingFolder";

		/// <summary>uniFLOW連携フォルダ名</summary>
		private const string UNIFLOW_FOLDERNAME = "uniFLOW";

		#region 公開定数
		/// <summary>エラーファイルの拡張子</summary>
		public const string ERROR_FILE_EXTENSION = ".err";

		/// <summary>エラーファイル格納フォルダ名</summary>
		public const string ERROR_FILES_FOLDER_NAME = "ErrorFiles";

		/// <summary>作業フォルダ項目の投入日時(CDtWorkingFolderItem.Imported)のアイテムプロパティID</summary>
		public const string ITEM_PROPERTY_IMPORTED = "Selnevel.elroVo.Imported";

		/// <summary>作業フォルダ項目の投入方法(CDtWorkingFolderItem.TransferType)のアイテムプロパティID</summary>
		public const string ITEM_PROPERTY_TRANSFERTYPE = "Selnevel.elroVo.TransferType";

		/// <summary>ローカルアプリケーションデータのユーザーエラーファイル格納フォルダのパス（末尾に区切り文字あり）</summary>
		public static readonly string LOCAL_USER_ERRORFILES_FOLDER_PATH = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local)
																			+ Path.DirectorySeparatorChar
																			+ ERROR_FILES_FOLDER_NAME
																			+ Path.DirectorySeparatorChar;
		#endregion

		#region 公開メソッド/関数
		/// <summary>作業フォルダパスを返す</summary>
		/// <returns>作業フォルダパス（ルートが取得できない場合はnull）</returns>
		public static string GetWorkingFolderPath() {
			string rootPath = getWorkingFolderRootPath();
			if(!string.IsNullOrEmpty(rootPath)) {
				// The root already ends with a backslash, so the name is appended directly and the
				// result has no trailing separator.
				return rootPath + WORKING_FOLDERNAME;
			}
			return null;
		}

		/// <summary>uniFLOW連携フォルダパスを返す</summary>
		/// <returns>uniFLOW連携フォルダパス（ルートが取得できない場合はnull）</returns>
		public static string GetUniFlowFolder() {
			string rootPath = getWorkingFolderRootPath();
			if(!string.IsNullOrEmpty(rootPath)) {
				return rootPath + UNIFLOW_FOLDERNAME;
			}
			return null;
		}

		/// <summary>指定パスのフォルダが存在しない場合は作成する
		///		ただし、指定パスが作業フォルダ配下のパスでない場合は何もしない。</summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns>指定フォルダパスが作業フォルダ配下のパスでない場合はfalse</returns>
		public static bool CreateWorkingFolder(string i_folderPath) {
			if(IsWorkingFolderPath(i_folderPath, false)) {
				// Directory.CreateDirectory also creates missing parent folders and does nothing
				// if the folder already exists.
				Directory.CreateDirectory(i_folderPath);
				return true;
			}
			return false;
		}

		/// <summary>指定されたパスが作業フォルダ（配下）のパスかどうかを判定する。</summary>
		/// <param name="i_path">フォルダパス/ファイルパス</param>
		/// <param name="i_isWorkingFolderOnly">true:作業フォルダそのものの場合のみ、false:作業フォルダ配下も含む</param>
		/// <returns>true:作業フォルダ（内）、false:作業フォルダ（内）ではない</returns>
		public static bool IsWorkingFolderPath(string i_path, bool i_isWorkingFolderOnly = false) {
			string workingFolderPath = GetWorkingFolderPath();
			if(!string.IsNullOrEmpty(i_path) && !string.IsNullOrEmpty(workingFolderPath)) {
				string path = CDtBrowserPathUtility.ConcatSeparator(i_path);
				// Appending the separator makes the prefix test stop at a folder boundary: for
				// C:\Root\WorkingFolder the prefix is C:\Root\WorkingFolder\, so
				// C:\Root\WorkingFolder2\a.txt does not match.
				string folderPath = workingFolderPath + Path.DirectorySeparatorChar;
				if(i_isWorkingFolderOnly) {
					// Exact, case-insensitive match, so only the working folder itself counts, not
					// anything beneath it.
					return path.Equals(folderPath, StringComparison.OrdinalIgnoreCase);
				}
				return path.StartsWith(folderPath, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		/// <summary>指定されたフォルダが旧バージョンの作業フォルダ（ローカルアプリケーションデータ内）のパスと等しいかどうかを判定する</summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns>true：旧バージョンの作業フォルダと等しい、false：旧バージョンの作業フォルダではない</returns>
		public static bool IsLegacyWorkingFolderPath(string i_folderPath) {
			if(!string.IsNullOrEmpty(i_folderPath)) {
				// An exact comparison rather than a prefix test, so a subfolder of the legacy
				// location returns false.
				return CDtBrowserPathUtility.ConcatSeparator(i_folderPath).Equals(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + WORKING_FOLDERNAME + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		/// <summary>作業フォルダが存在するかどうかを確認する
		///		(作業フォルダパスがnullだった場合falseを返す)</summary>
		/// <returns>true:作業フォルダが存在する、false:存在しない（作業フォルダパス取得不可も含む）</returns>
		public static bool ExistsWorkingFolder() {
			string workingFolderPath = GetWorkingFolderPath();
			if(!string.IsNullOrEmpty(workingFolderPath) && Directory.Exists(workingFolderPath)) {
				return true;
			}
			return false;
		}
		#endregion

		#region 非公開メソッド/関数
		/// <summary>作業フォルダルートのパスを返す</summary>
		/// <returns>作業フォルダルートのパス</returns>
		private static string getWorkingFolderRootPath() {
			// The cache is filled only on success; while the root stays unresolved, every call
			// reads the settings again.
			if(string.IsNullOrEmpty(s_workingFolderRootPath)) {
				//拡張設定を参照し、設定されていなければMyドキュメントから取得
				if(CDtExtendSettingsManager.ContainsKey(EXTENDSETTING_DOCUMENTROOTPATH)) {
					string rootPath = CDtExtendSettingsManager.GetValue(EXTENDSETTING_DOCUMENTROOTPATH);
					if(!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath)) {
						// Existence is checked only when the cache is filled; later calls return
						// the cached root even if that folder has since been removed.
						s_workingFolderRootPath = rootPath + "\\elroVo\\";
					}
				}
				else {//ドキュメント直下
					if(!string.IsNullOrEmpty(CDtBrowserApplicationPathManager.LocalMyDocumentsPath)) {
						s_workingFolderRootPath = CDtBrowserApplicationPathManager.LocalMyDocumentsPath + "\\elroVo\\";
					}
				}
			}
			return s_workingFolderRootPath;
		}
		#endregion

		#region 非公開変数宣言
		/// <summary>作業フォルダの起点フォルダパス</summary>
		private static string s_workingFolderRootPath = string.Empty;
		#endregion
	}
}
