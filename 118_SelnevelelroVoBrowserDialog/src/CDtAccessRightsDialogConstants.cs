/*
 * Validates a folder path before it is used as a hot folder, and decides whether a path lies on a
 * shared folder. Every check returns a CDtResultData whose Result, ErrorType and ErrorMessageData
 * tell the dialog what to show. CheckHotFolderPathValid chains three steps in order: the length
 * check, CheckHotFolderAccessRights, then CheckFolderRestrict against the restriction XML. It
 * stops at the first Failure. CheckFolderRestrictEx and CheckAccessAuthority are separate entry
 * points built on the same helpers. IsShareFolder can run the full chain on every local share it
 * finds, and the only shared state is the static logger.
 */
using System;
using System.Xml.XPath;
using System.IO;
using System.Management;
using Microsoft.Win32;
using System.Security.Principal;
using Selnevel.elroVo.Browser.Common;
using System.Xml.Schema;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Common.Utility;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// 共有フォルダ設定ダイアログの定数クラスです。
	/// </summary>
	public static class CDtAccessRightsDialogConstants
	{
		#region [共有フォルダ設定ダイアログ定数取得]

		/// <summary>
		/// 仕掛かりフォルダの存在チェックを行います。
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns></returns>
		public static CDtResultData CheckHotFolderPathValid(string i_folderPath)
		{
			// The result starts as Success but is replaced by each step's own result, so what is
			// returned is the last step's object or the first failing one.
			CDtResultData l_resultData = new CDtResultData();
			l_resultData.Result = DtResultType.Success;
			try {
				// Start and end are logged in try and finally, so the end entry is written on
				// every return path and also when an uncaught exception leaves the method.
				s_logger.LogFunctionStart(String.Format(@"{0}.{1}", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), null, i_folderPath);
				//ディレクトリの名称チェック
				try {
					// A Failure from the length check is returned unchanged, with its own message,
					// and the later checks are skipped.
					l_resultData = CDtAccessRightsConstants.CheckHotFolderLength(i_folderPath);
					if (l_resultData.Result.Equals(DtResultType.Failure)) {
						return l_resultData;
					}

				}
				catch (ArgumentException e) {
					s_logger.LogErrorException(e);
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0014", CDtBrowserErrorCodeManager.Instance.GetProperty(@"011"));
					return l_resultData;
				}
				catch (FormatException e) {
					s_logger.LogErrorException(e);
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0014", CDtBrowserErrorCodeManager.Instance.GetProperty(@"012"));
					return l_resultData;
				}
				catch (OverflowException e) {
					s_logger.LogErrorException(e);
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0014", CDtBrowserErrorCodeManager.Instance.GetProperty(@"013"));
					return l_resultData;
				}

				//ValidPath制限チェック
				l_resultData = CheckHotFolderAccessRights(i_folderPath);
				if (l_resultData.Result.Equals(DtResultType.Failure)) {
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0014", CDtBrowserErrorCodeManager.Instance.GetProperty(@"014"));
					return l_resultData;
				}

				//widget制限値チェック
				l_resultData = CheckFolderRestrict(i_folderPath);
				return l_resultData;
			}
			finally {
				s_logger.LogFunctionEnd(String.Format(@"{0}.{1}", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), null, i_folderPath);
			}
		}

		#region メソッド(関数)
		/// <summary>
		/// 仕掛かりフォルダのフルアクセス権をチェックします。
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns></returns>
		public static CDtResultData CheckHotFolderAccessRights(string i_folderPath)
		{
			// Checks the folder's access flags and, if a desktop.ini is present, whether it can be
			// accessed. Known failures come back as results, not exceptions. Exception types other
			// than the three caught below reach the caller.
			CDtResultData l_resultData = new CDtResultData();
			l_resultData.Result = DtResultType.Success;
			try {
				// ディレクトリアクセス権限判定
				FlagsAttributes l_accessRights;
				// GetDirectoryAccessRights signals a missing, illegal, empty or unauthorized
				// folder by throwing CDtAccessRightsException, not through the returned flags. The
				// catch below maps each Cause to a message.
				l_accessRights = CDtDirectoryAccessRights.GetDirectoryAccessRights(i_folderPath);
				// Every bit of EnableHotFolder must be present. A partial grant counts as NG.
				if ((l_accessRights & FlagsAttributes.EnableHotFolder) != FlagsAttributes.EnableHotFolder) {
					//仕掛かりフォルダへのアクセス権が不足しているため、ユーザフォルダを作成できません。
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"001"));
					return l_resultData;
				}
				//desktop.iniへのアクセス権判定
				string l_desktopIni = i_folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
				//ファイルが存在する場合のみ判定
				if (File.Exists(l_desktopIni)) {
					if (!CDtHotFolderConstants.CanDesktopIniAccess(l_desktopIni)) {
						//仕掛かりフォルダのアクセス権が不足しているため、仕掛かりフォルダ設定ダイアログに表示できません。
						l_resultData.Result = DtResultType.Failure;
						l_resultData.ErrorType = DtResultErrorType.SystemError;
						l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"009"));
						return l_resultData;
					}
				}
			}
			catch (CDtAccessRightsException ex) {
				// Result is set before the branches, so every Cause, including values not listed
				// below, ends as Failure. Only the message and error code differ.
				l_resultData.Result = DtResultType.Failure;
				DtAccessRights l_accessRights = default(DtAccessRights);
				l_accessRights = ex.Cause;
				if (l_accessRights.Equals(DtAccessRights.NonexistentPath)) {
					//仕掛かりフォルダが存在しないため、ユーザフォルダを作成できません。
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0008", CDtBrowserErrorCodeManager.Instance.GetProperty(@"002"));
				}
				else if (l_accessRights.Equals(DtAccessRights.IllegalFolderPath)) {
					//仕掛かりフォルダが不正なフォルダであるため、ユーザフォルダを作成できません。
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0008", CDtBrowserErrorCodeManager.Instance.GetProperty(@"003"));
				}
				else if (l_accessRights.Equals(DtAccessRights.ZeroByte)) {
					//仕掛かりフォルダが空のフォルダであるため、ユーザフォルダを作成できません。
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0008", CDtBrowserErrorCodeManager.Instance.GetProperty(@"007"));
				}
				else if (l_accessRights.Equals(DtAccessRights.UnauthorizedAccess)) {
					//仕掛かりフォルダへの書込み権限がないため、ユーザフォルダを作成できません。
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0007", CDtBrowserErrorCodeManager.Instance.GetProperty(@"004"));
				}
				else {
					//異常のため、ユーザフォルダを作成できません。
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"005"));
				}
			}
			catch (ArgumentNullException e) {
				s_logger.LogErrorException(e);
				//異常のため、ユーザフォルダを作成できません。
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"006"));
			}
			catch (UnauthorizedAccessException e) {
				s_logger.LogErrorException(e);
				//異常のため、ユーザフォルダを作成できません。
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"008"));
			}
			return l_resultData;
		}
		/// <summary>
		/// フォルダ制限チェックを行います。
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns></returns>
		public static CDtResultData CheckFolderRestrict(string i_folderPath)
		{
			CDtResultData l_resultData = new CDtResultData();
			l_resultData.Result = DtResultType.Success;
			try {
				// 制限XMLの読込み
				IXPathNavigable l_document = CDtAccessRightsConstants.ReadNameRestrictXml();

				// フォルダ名制限チェック
				CDtDirectoryAccessRights.ValidateRestricts(i_folderPath, l_document);
			}
			catch (CDtInvalidPartStringException ex) {
				s_logger.LogErrorException(ex);
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				// The first message argument is the offending part of the name carried by the
				// exception, so the dialog can show which substring broke the rule.
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0038", ex.InvalidPartString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"031"));
				l_resultData.DetailData = ex;
			}
			catch (CDtInvalidPerfectStringException ex) {
				s_logger.LogErrorException(ex);
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0038", ex.InvalidPerfectString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"032"));
				l_resultData.DetailData = ex;
			}
			catch (CDtInvalidPrefixStringException ex) {
				s_logger.LogErrorException(ex);
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0038", ex.InvalidPrefixString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"033"));
				l_resultData.DetailData = ex;
			}
			catch (CDtInvalidPostfixStringException ex) {
				s_logger.LogErrorException(ex);
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0038", ex.InvalidPostfixString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"034"));
				l_resultData.DetailData = ex;
			}
			catch (Exception ex) {
				s_logger.LogErrorException(ex);
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"035"));
				l_resultData.DetailData = ex;
			}
			return l_resultData;
		}
		/// <summary>
		/// フォルダ制限チェックを行います。
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns></returns>
		public static CDtResultData CheckFolderRestrictEx(string i_folderPath)
		{
			// フォルダ名制限チェック
			CDtResultData l_resultData = CheckFolderRestrict(i_folderPath);
			// Only prefix and postfix violations get their message replaced. Part and
			// perfect-match violations, and Success, come back exactly as CheckFolderRestrict
			// built them. Result and DetailData are never changed here.
			if (l_resultData.DetailData is CDtInvalidPrefixStringException) {
				CDtInvalidPrefixStringException l_ex = (CDtInvalidPrefixStringException)l_resultData.DetailData;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", l_ex.InvalidPrefixString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"036"));
			}
			else if (l_resultData.DetailData is CDtInvalidPostfixStringException) {
				CDtInvalidPostfixStringException l_ex = (CDtInvalidPostfixStringException)l_resultData.DetailData;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", l_ex.InvalidPostfixString, CDtBrowserErrorCodeManager.Instance.GetProperty(@"037"));
			}
			return l_resultData;
		}
		/// <summary>
		/// アクセス権コントロールチェックを行います。
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns></returns>
		public static CDtResultData CheckAccessAuthority(string i_folderPath)
		{
			// Runs three checks in a fixed order and stops at the first one that fails. There is
			// no catch, so exceptions from the helpers reach the caller.
			CDtResultData l_resultData = new CDtResultData();
			l_resultData.Result = DtResultType.Success;

			// フォルダアクセス権限判定：アクセス権制御が有効かどうかを判定
			if (CDtDirectoryAccessRights.EnableACL(i_folderPath) != true) {
				//アクセス制御されていません。 
				//共有フォルダ下のフォルダにNTFS権限設定を行ってください。
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"041"));
				return l_resultData;
			}

			// desktop.iniへのアクセス権判定
			string l_desktopIni = i_folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
			// ファイルが存在する場合のみ判定 
			if (File.Exists(l_desktopIni)) {
				// As in CheckHotFolderAccessRights, a missing desktop.ini passes. Only an existing
				// file that cannot be accessed fails.
				if (!CDtHotFolderConstants.CanDesktopIniAccess(l_desktopIni)) {
					//仕掛かりフォルダのアクセス権が不足しているため、仕掛かりフォルダ設定ダイアログに表示できません。 
					l_resultData.Result = DtResultType.Failure;
					l_resultData.ErrorType = DtResultErrorType.SystemError;
					l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"042"));
					return l_resultData;
				}
			}

			//フォルダ属性の制御が可能であるかを判定
			if (CDtDirectoryAccessRights.EnableAttributes(i_folderPath) != true) {
				//仕掛かりフォルダのアクセス権が不足しているため、仕掛かりフォルダ設定ダイアログに表示できません。 
				l_resultData.Result = DtResultType.Failure;
				l_resultData.ErrorType = DtResultErrorType.SystemError;
				l_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(@"043"));
				return l_resultData;
			}

			return l_resultData;
		}
		/// <summary>
		/// 共有フォルダであるか判定する
		/// </summary>
		/// <param name="checkPath">判定したいフォルダのパス</param>
		/// <param name="i_checkRights"></param>
		/// <returns></returns>
		public static bool IsShareFolder(string checkPath, bool i_checkRights)
		{
			// Any exception in the whole method, such as a WMI connection error or an invalid
			// path, makes it return false.
			try {
				if (null == checkPath) {
					checkPath = CDtBrowserUtility.ValidateArgument<string>(checkPath, "checkPath");
				}
				//パス文字列が短い場合は、そもそも共有フォルダのパスではない
				if (checkPath.Length < 2) {
					return false;
				}
				//UNCパスは共有フォルダのパスと判定
				if (checkPath.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase)) {
					return true;
				}

				//ディスクのタイプを判定する
				DriveInfo l_DriveInfo = new DriveInfo(Directory.GetDirectoryRoot(checkPath));
				//ネットワークドライブは共有フォルダのパスと判定
				if (l_DriveInfo.DriveType == DriveType.Network) {
					return true;
				}

				//URL指定ではない場合
				//サーバに共有フォルダの指定があるかどうかを取得する
				ManagementScope l_scope = new ManagementScope("root\\cimv2");
				l_scope.Connect();
				ObjectQuery l_oq = new ObjectQuery("SELECT * FROM Win32_Share");
				ManagementObjectCollection l_moc = null;
				using (ManagementObjectSearcher mos = new ManagementObjectSearcher(l_scope, l_oq)) {
					l_moc = mos.Get();
				}
				// Shares missing Path, Name or Type are skipped, not treated as errors.
				foreach (ManagementObject l_mo in l_moc) {
					if (l_mo.Properties["Path"].Value == null ||
						l_mo.Properties["Name"].Value == null ||
						l_mo.Properties["Type"].Value == null) {
						continue;
					}
					//共有フォルダのパス
					string l_ShareFolderPath = l_mo.Properties["Path"].Value.ToString();
					//共有フォルダのシェア名
					string l_ShareFolderName = l_mo.Properties["Name"].Value.ToString();
					//共有フォルダのタイプ
					string l_ShareFolderType = l_mo.Properties["Type"].Value.ToString();
					//printqueue, device のタイプの共有フォルダは除く
					if (string.IsNullOrEmpty(l_ShareFolderPath) || "1".Equals(l_ShareFolderType)) {
						continue;
					}
					if (i_checkRights) {
						// With i_checkRights set, a share is considered only if its own path
						// passes the full CheckHotFolderPathValid chain. Shares that fail are
						// skipped silently.
						CDtResultData l_ReturnData = CheckHotFolderPathValid(l_ShareFolderPath);
						if (DtResultType.Failure.Equals(l_ReturnData.Result)) {
							continue;
						}
					}
					//チェックするパスが共有フォルダのパスから始まっていれば、共有フォルダのパスと判定する
					if (!CDtBrowserPathUtility.EndsWithSeparator(checkPath)) {
						checkPath = checkPath + Path.DirectorySeparatorChar;
					}
					if (checkPath.StartsWith(CDtBrowserPathUtility.ConcatSeparator(l_ShareFolderPath, Path.DirectorySeparatorChar.ToString()), StringComparison.OrdinalIgnoreCase)) {
						// Share names ending in "$" are ignored, so a share named like "C$" on
						// "C:\" does not make every path on that drive count as shared. The loop
						// goes on to the next share instead.
						if (!l_ShareFolderName.Substring(l_ShareFolderName.Length - 1, 1).Equals("$")) {
							return true;
						}
					}
				}
				// No share matched, or every candidate was skipped.
				return false;
			}
			catch (Exception) {
				return false;
			}
		}
		#endregion
		#endregion
		#region [変数]
		/// <summary>
		/// One logger for the class, created when the type is initialized and used by every method
		/// that logs.
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger(@"MDI");
		#endregion
	}
}
