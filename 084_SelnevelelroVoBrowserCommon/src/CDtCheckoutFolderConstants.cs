/*
 * Resolves and caches the checkout root folder, builds the checkout folder path beneath it, and
 * tests or creates paths under that folder. The root comes from an extended setting when that key
 * exists and otherwise from the local documents path. Resolution is retried on each call until a
 * root resolves. CreateCheckoutFolder creates missing folders only for paths inside the checkout
 * folder, and it hides the root when that call brought the root into existence.
 */
using System;
using System.IO;

using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Common
{

	/// <summary>チェックアウトフォルダ用コンスタントクラス</summary>
	public static class CDtCheckoutFolderConstants
	{
		//チェックアウトフォルダパスの拡張設定キー項目:チェックアウトフォルダのルートパス
		private const string EXTENDSETTING_DOCUMENTROOTPATH = "UserDocumentRootPath";

		#region 公開メソッド/関数
		/// <summary>チェックアウトフォルダパスを返す</summary>
		/// <returns>チェックアウトフォルダパス</returns>
		public static string GetCheckoutFolderPath() {

			// The root always ends with "\elroVo\", so the folder name is appended without adding a
			// separator. Null means no root could be resolved yet.
			string rootPath = getCheckoutFolderRootPath();
			// An unresolved root yields null, which the other methods treat as no checkout folder.
			if(!string.IsNullOrEmpty(rootPath)) {
				return rootPath + CDtBrowserDataFileConstants.DOWNLOAD_CHECKOUT_FOLDERNAME;
			}
			return null;
		}

		/// <summary>指定パスのフォルダの存在チェックを行い、存在しない場合はフォルダを作成する
		///		ただし、指定パスがチェックアウトフォルダ配下のパスでない場合は何もしない。</summary>
		/// <param name="i_filePath">フォルダパス</param>
		/// <returns>フォルダ作成処理結果をtrue/falseで返します。
		/// 指定フォルダパスがチェックアウトフォルダ配下のパスでない場合はfalseを返す</returns>
		public static bool CreateCheckoutFolder(string i_filePath) {

			if(IsCheckoutFolderPath(i_filePath)) {

				string rootPath = getCheckoutFolderRootPath();
				// Existence is read before creating, so the hidden attribute is set only when this
				// call created the root, never on a root that already existed.
				bool isExists = Directory.Exists(rootPath);

				// i_filePath is treated as a file path: its parent folder and any missing
				// ancestors are created. For example, a path ending in \a\doc.txt creates the
				// folder \a.
				Directory.CreateDirectory(Directory.GetParent(i_filePath).FullName);

				if(!isExists && Directory.Exists(rootPath)) {
					DirectoryInfo di = new DirectoryInfo(rootPath);
					di.Attributes |= FileAttributes.Hidden;
				}

				return true;
			}
			return false;
		}

		/// <summary>指定されたパスがチェックアウトフォルダ配下のパスかどうかを判定する。</summary>
		/// <param name="i_path">フォルダパス/ファイルパス</param>
		/// <returns>true:チェックアウトフォルダ内、false:チェックアウトフォルダ内ではない</returns>
		public static bool IsCheckoutFolderPath(string i_path) {
			string checkoutFolderPath = GetCheckoutFolderPath();
			if(!string.IsNullOrEmpty(i_path) && !string.IsNullOrEmpty(checkoutFolderPath)) {
				// The checkout path is given a trailing separator, so a sibling folder whose name
				// merely starts with the checkout folder name does not match. Case is ignored.
				return CDtBrowserPathUtility.ConcatSeparator(i_path).StartsWith(checkoutFolderPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		/// <summary>チェックアウトフォルダが存在するかどうかを確認する
		///		(チェックアウトフォルダパスがnullだった場合falseを返す)</summary>
		/// <returns>true:チェックアウトフォルダが存在する、false:存在しない（チェックアウトフォルダパス取得不可も含む）</returns>
		public static bool ExistsCheckoutFolder() {
			string checkoutFolderPath = GetCheckoutFolderPath();
			if(!string.IsNullOrEmpty(checkoutFolderPath) && Directory.Exists(checkoutFolderPath)) {
				return true;
			}
			return false;
		}

		/// <summary>指定されたフォルダと現在のチェックアウトマネージャフォルダのパスが等しいかどうかを判定する</summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns>true：指定されたフォルダはチェックアウトマネージャフォルダと等しい、false：チェックアウトマネージャフォルダではない</returns>
		public static bool IsCheckoutManageFolderPath(string i_folderPath)
		{
			if (!string.IsNullOrEmpty(i_folderPath))
			{
				// Only an exact match with the manage folder, ignoring case, counts; its
				// subfolders return false.
				return CDtBrowserPathUtility.ConcatSeparator(i_folderPath).Equals(CheckoutManageFolder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
			}

			return false;
		}

		#endregion

		#region 非公開メソッド/関数
		/// <summary>チェックアウトフォルダルートのパスを返す</summary>
		/// <returns>チェックアウトフォルダルートのパス</returns>
		private static string getCheckoutFolderRootPath() {
			// An empty cache means no root has been resolved yet. Once set, the value is never
			// recomputed.
			if(string.IsNullOrEmpty(s_checkoutFolderRootPath)) {
				//取得できるようになるまでチェックする
				//拡張設定を参照し、設定されていなければMyドキュメントから取得
				//拡張設定がされていない、もしくは存在しないフォルダなら従来仕様でMyドキュメントから取得する
				if(CDtExtendSettingsManager.ContainsKey(EXTENDSETTING_DOCUMENTROOTPATH)) {					
					// When the setting key exists but its value is empty or names a missing
					// folder, the cache stays empty and the documents path is not used instead.
					string rootPath = CDtExtendSettingsManager.GetValue(EXTENDSETTING_DOCUMENTROOTPATH);
					//拡張設定がnullでなく、フォルダが存在したら
					if(!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath)) {
						s_checkoutFolderRootPath = rootPath + "\\elroVo\\";
					}
				}
				else {//ドキュメント直下
					if(!string.IsNullOrEmpty(CDtBrowserApplicationPathManager.LocalMyDocumentsPath)){
						s_checkoutFolderRootPath = CDtBrowserApplicationPathManager.LocalMyDocumentsPath + "\\elroVo\\";
					}
				}
			}
			// May still be empty, which callers check with IsNullOrEmpty.
			return s_checkoutFolderRootPath;
		}
		#endregion
		#region 非公開変数宣言
		/// <summary>ローカルアプリケーションデータのチェックアウトマネージャフォルダのパス</summary>
		public static readonly string CheckoutManageFolder = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.DOWNLOAD_CHECKOUT_FOLDERNAME;

		/// <summary>チェックアウトの起点フォルダパス</summary>
		private static string s_checkoutFolderRootPath = string.Empty;
		#endregion
	}
}
