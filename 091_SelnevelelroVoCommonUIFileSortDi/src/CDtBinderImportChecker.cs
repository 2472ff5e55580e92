/*
 * Decides whether a file can be imported, going only by its extension. The extension is checked in
 * this order: a static list of directly supported extensions, then a fixed list of rejected ones,
 * then the Windows registry for an associated application that has a shell print command, and
 * finally a store-app association check. The constructor builds the static list, so an instance
 * must exist before CheckFile can run. Registry lookup steps are collected while checking and are
 * written as warnings only when the result is AppNotFound.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Image;
using Microsoft.Win32;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// iWBinder取り込みファイルの判定クラス
	/// </summary>
	public class CDtBinderImportChecker : IDtDataImportChecker
	{
		private const string LOG_CLASS_NAME = "CDtBinderImportChecker";

		/// <summary>
		/// サポート対象外のファイル拡張子
		/// </summary>
		private static readonly string[] NOTSUPPORTED_EXTENSION = new string[] {
			".EXE",
			".COM",
			".DLL",
			".OCX",
			".LNK",
			".SYS",
			".DRV",
			".AVI",
			".WAV",
			".LZH",
			".ZIP",
			".CAB",
		};

		/// <summary>
		/// サポート拡張子(画像以外)
		/// </summary>
		private static readonly string[] SUPPORTED_EXTENSION_WITHOUT_IMAGE = new string[] {
			".IWB",
			".IWD",
			".PDF",
			".IWE",
		};

		//サポート拡張子(Image)
		private static ReadOnlyCollection<string> s_imageExtensionList = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtBinderImportChecker()
		{
			// The list is static, so only the first constructed instance builds it and later
			// instances reuse it. If CDtCodecInfo.GetExtentions returns null, the list holds only
			// the four non-image entries.
			if (CDtBinderImportChecker.s_imageExtensionList == null) {
				List<string> extlist = new List<string>();
				extlist.AddRange(SUPPORTED_EXTENSION_WITHOUT_IMAGE);
				Collection<string> imgExtlist = CDtCodecInfo.GetExtentions();
				if (imgExtlist != null) {
					extlist.AddRange(imgExtlist);
				}
				CDtBinderImportChecker.s_imageExtensionList = new ReadOnlyCollection<string>(extlist);
			}
		}

		/// <summary>
		/// iWBinderで取り込み可能かを指定したファイルをもとに判定する。
		///</summary>
		/// <param name="i_checkFile">チェック対象のファイル名</param>
		/// <returns>取り込み判定結果</returns>
		public DtImportCheckResult CheckFile(string i_checkFile)
		{
			List<string> logInfoList = null;
			DtImportCheckResult result = DtImportCheckResult.None;
			try {
				CDtDialogConstants.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CheckFile", "Argument1 = {0}", i_checkFile);

				logInfoList = new List<string>();

				string logInfo = string.Empty;
				// An empty string raises ArgumentNullException here as well. The catch below logs
				// it and rethrows it.
				if (string.IsNullOrEmpty(i_checkFile)) {
					throw new ArgumentNullException("i_checkFile");
				}

				// GetExtension keeps the leading dot, so "scan.pdf" becomes ".PDF". Upper-casing
				// matters for the Array.IndexOf test below, which compares case-sensitively
				// against the upper-case NOTSUPPORTED_EXTENSION entries.
				string extension = Path.GetExtension(i_checkFile).ToUpperInvariant();
				bool isBinderExtension = false;
				foreach (string ext in CDtBinderImportChecker.s_imageExtensionList) {
					if (string.Equals(ext, extension, StringComparison.OrdinalIgnoreCase)) {
						isBinderExtension = true;
						break;
					}
				}

				// The supported list is tested first, so an extension found in both lists counts
				// as Importable.
				if (isBinderExtension) {
					result = DtImportCheckResult.Importable;
				}

				// Binderがサポートしていないファイル種類
				else if (Array.IndexOf(NOTSUPPORTED_EXTENSION, extension) > -1) {
					result = DtImportCheckResult.NotSupported;
				}
				else {
					bool isProgIdFound = false;
					bool isFallBack = false;
					string rootRegistryKey = string.Empty;
					logInfo = "[Check HKEY_CURRENT_USER]";
					//①UserChoice（HKEY_CURRENT_USER）キーより、ProgID 取得
					// KEY_READ only（デフォルトで使用可能な情報のため。）
					// Note : WOW64 Registry Redirection : .NET では自動で制御されている
					using (RegistryKey regKeyExt1 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension + @"\UserChoice")) {
						if (regKeyExt1 != null) {
							rootRegistryKey = regKeyExt1.GetValue("Progid") as string;
							if (rootRegistryKey != null) {
								logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"UserChoice\Progid = {0}", rootRegistryKey));
								isProgIdFound = true;
								using (RegistryKey regKeyRoot = Registry.ClassesRoot.OpenSubKey(rootRegistryKey)) {
									logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"rootRegistryKey = {0}", regKeyRoot != null ? regKeyRoot.Name : "null"));
									if (regKeyRoot != null) {
										// フォールバック不要。
										isFallBack = false;
									}
									else {
										// ProgIDのキーが無いのでフォールバックする。
										isFallBack = true;
									}
								}
							}
						}
					}
					// ProgIDがなければApplicationの値を取得する。
					if (!isProgIdFound) {
						// Second lookup is the Application value. It is prefixed so it names an
						// HKEY_CLASSES_ROOT subkey, for example "foo.exe" becomes
						// "Applications\foo.exe". A hit here always allows the fallback.
						using (RegistryKey regKeyExt2 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension)) {
							if (regKeyExt2 != null) {
								rootRegistryKey = regKeyExt2.GetValue("Application") as string;
								if (rootRegistryKey != null) {
									logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"Application = {0}", rootRegistryKey));
									rootRegistryKey = @"Applications\" + rootRegistryKey;
									isProgIdFound = true;
									isFallBack = true;
								}
							}
						}
					}
					// ApplicationがなければProgidの値を取得する。
					if (!isProgIdFound) {
						// Third lookup is the Progid value stored directly under the FileExts key.
						// It also always allows the fallback.
						using (RegistryKey regKeyExt2 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension)) {
							if (regKeyExt2 != null) {
								rootRegistryKey = regKeyExt2.GetValue("Progid") as string;
								if (rootRegistryKey != null) {
									logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"Progid = {0}", rootRegistryKey));
									isProgIdFound = true;
									isFallBack = true;
								}
							}
						}
					}

					// A print command under the found key means Importable, and the fallback is
					// cancelled. AppNotFound is set here only when the UserChoice Progid key
					// exists but has no print command.
					if (isProgIdFound) {
						// 各アプリのサポート項目として、プリントを実行する「printコマンド」の情報が必要です。
						// HKEY_CLASSES_ROOT サブキー
						//  └{FileType}
						//   └shell
						//    └print
						//     └command
						// ファイルタイプ（FileType）とは、例えば「Wordドキュメント」など、拡張子に関連付けされるタイプ。
						using (RegistryKey regKeyPrintCommand = Registry.ClassesRoot.OpenSubKey(rootRegistryKey + @"\shell\print\command")) {
							logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"printCommand = {0}", regKeyPrintCommand != null ? regKeyPrintCommand.Name : "null"));
							if (regKeyPrintCommand != null) {
								result = DtImportCheckResult.Importable;
								isFallBack = false;
							}
							else if (!isFallBack) {
								result = DtImportCheckResult.AppNotFound;
							}
						}
					}
					else {
						isFallBack = true;
					}

					logInfo = "[Check HKEY_CLASSES_ROOT]";
					// The fallback reads the default value of HKEY_CLASSES_ROOT\<extension> as the
					// file type, then looks for that type's print command.
					if (isFallBack) {
						// 拡張子キー（HKEY_CLASSES_ROOT）の既定値からFileTypeを取得する。
						using (RegistryKey regKeyExt = Registry.ClassesRoot.OpenSubKey(extension)) {
							logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"rootRegistryKey = {0}", regKeyExt != null ? regKeyExt.Name : "null"));
							if (regKeyExt != null) {
								rootRegistryKey = regKeyExt.GetValue("") as string;
								
								using (RegistryKey regKeyPrintCommand = Registry.ClassesRoot.OpenSubKey(rootRegistryKey + @"\shell\print\command")) {
									logInfoList.Add(string.Format(CultureInfo.CurrentCulture, logInfo + @"printCommand = {0}", regKeyPrintCommand != null ? regKeyPrintCommand.Name : "null"));
									if (regKeyPrintCommand != null) {
										result = DtImportCheckResult.Importable;
									} else {
										result = DtImportCheckResult.AppNotFound;
									}
								}
							}
							else {
								result = DtImportCheckResult.AppNotFound;
							}
						}
					}
					
					// This is the last resort. Any result other than Importable is replaced by the
					// store-app check, so a registry-path result always ends as Importable or
					// AppNotFound.
					if(DtImportCheckResult.Importable != result){
					    if(CDtStoreAppFileAssociation.CheckImportableFile(extension)){
					        result = DtImportCheckResult.Importable;
					    }else{
					        result = DtImportCheckResult.AppNotFound;
					    }
					}
				}
			}
			catch (Exception e) {
				CDtDialogConstants.Logger.LogErrorException(e);
				// The exception is logged and rethrown unchanged.
				throw;
			}
			finally {
				// When AppNotFound is returned, the collected registry trail is logged to explain
				// why.
				if (result == DtImportCheckResult.AppNotFound) {
					foreach (string s in logInfoList) {
						CDtDialogConstants.Logger.LogWarning(LOG_CLASS_NAME + ".CheckFile : " + s);
					}
				}

				CDtDialogConstants.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CheckFile", "Return = {0}", result);
			}

			return result;
		}
	}
}
