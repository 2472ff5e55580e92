/*
 * Finds where an Office application's executable lives by reading the local-machine registry, and
 * reports whether that file exists on disk. A subclass supplies two key templates with a {0} slot,
 * the executable name and an interop assembly name. GetAppInstallPath fills the slot with the
 * registry version of a CDtAbstractOfficeData and reads the "Path" value from the first key. If
 * that key is missing it falls back to the second one, then appends the executable name.
 * IsAppInstalled and IsSupportedOfficeData both build on that path and add a file-existence check,
 * and the fallback also sets a static flag on CDtAbstractOfficeToolbar that the whole process
 * shares.
 */
using Selnevel.iW.Common.Library.Log;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;

namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// Officeのアプリケーションを表すAbstractクラス
	/// </summary>
	/// <remarks>
	/// Excel, Word, PowerPointなどのアプリケーションの情報を格納する。
	/// このクラスは、サブクラスが存在すること前提としている
	/// </remarks>
	internal abstract class CDtAbstractAppData
	{
		private const string LOG_CATEGORY = "Selnevel.elroVo.OfficeToolbar.Util";
		private static CIwLogger s_logger = CIwLogManager.GetLogger(LOG_CATEGORY);
		private const int LOG_LEVEL = 1;

		/// <summary>
		/// 各アプリを示すレジストリキー(SOFTWARE\Microsoft\Office\15.0)のパスを返すメソッド
		/// </summary>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns></returns>
		protected abstract string GetAppRegisteredKey();

		/// <summary>
		/// Template for the second key, tried only when the first is missing; the Excel and
		/// PowerPoint subclasses place it under Wow6432Node.
		/// </summary>
		protected abstract string GetAppRegisteredKey64();

		/// <summary>
		/// 実行可能ファイル名を返す
		/// </summary>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns>実行可能ファイル名</returns>
		public abstract string GetExeFileName();

		/// <summary>
		/// 各アプリを表すPIAのアセンブリ名を返すメソッド
		/// </summary>
		/// <param name="i_officeVersion"></param>
		/// <returns></returns>
		/// <remarks>サブクラスで処理を実装する</remarks>
		public abstract string GetPiaAssmblyFullName(string i_officeVersion);
		internal static void Write(String i_message)
		{
			s_logger.LogComment(LOG_LEVEL, i_message);
		}


		/// <summary>
		/// 対象のアプリケーションがインストールされ、実行可能形式ファイルが存在するかどうかをチェックする
		/// </summary>
		/// <param name="i_officeDatas">OfficeのRegistryの情報</param>
		/// <returns>true:対象のアプリケーションがインストール済み、false:対象のアプリケーションがインストールされていないか、実行可能形式ファイルが存在しない</returns>
		public bool IsAppInstalled(CDtAbstractOfficeData[] i_officeDatas)
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");
			try
			{
				// Office versions are checked in array order, and the first one whose resolved
				// path exists as a file gives true; an empty array gives false and a null array
				// throws here.
				foreach (CDtAbstractOfficeData officeData in i_officeDatas)
				{
					String exeFilePath = this.GetAppInstallPath(officeData);

					if (!String.IsNullOrEmpty(exeFilePath) &&
						File.Exists(exeFilePath))
					{
						return true;
					}//if
				}//foreach

				return false;
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}

		/// <summary>
		/// 実行可能形式のパスをレジストリから取得して返す。
		/// </summary>
		/// <param name="i_officeData">アプリケーションが格納されているOfficeの情報</param>
		/// <returns>実行可能形式のパス</returns>
		public string GetAppInstallPath(CDtAbstractOfficeData i_officeData)
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");
			try
			{
				string exePath = null;
				// The version replaces the {0} placeholder, e.g. "15.0" with the Excel template
				// gives SOFTWARE\Microsoft\Office\15.0\Excel\InstallRoot; InvariantCulture keeps
				// the result independent of the user's locale.
				String appRegistryKey = String.Format(
					CultureInfo.InvariantCulture,
					this.GetAppRegisteredKey(), i_officeData.GetRegistryVersionValue());
				Write("GetAppInstallPath:Open=>" + this.GetAppRegisteredKey());
				using (RegistryKey appKey = Registry.LocalMachine.OpenSubKey(appRegistryKey))
				{

					// OpenSubKey opens read-only and returns null when the key does not exist,
					// which is what triggers the fallback.
					if (appKey == null)
					{
						appRegistryKey = String.Format(
							CultureInfo.InvariantCulture,
							this.GetAppRegisteredKey64(), i_officeData.GetRegistryVersionValue());
						Write("GetAppInstallPath:Open=>" + this.GetAppRegisteredKey64());
						using (RegistryKey appKey64 = Registry.LocalMachine.OpenSubKey(appRegistryKey))
						{
							if (appKey64 == null)
							{
								Write("GetAppInstallPath:(Flase);Lost=>" + appRegistryKey);
								// Null here means neither key exists; callers test the result with
								// IsNullOrEmpty, so null and empty are handled alike.
								return null;
							}

							// Set only on the fallback branch and never reset in this file, so
							// after any lookup uses the second key the flag stays true for the
							// rest of the process.
							CDtAbstractOfficeToolbar.s_wow64flg = true;
							// A missing Path value gives null, which the check below turns into a
							// null result; a value stored as a non-string type would make this
							// cast throw.
							exePath = (String)appKey64.GetValue("Path");
							Write("GetAppInstallPath:ExecFile=>" + exePath);
						}							
					}
					else
					{
						exePath = (String)appKey.GetValue("Path");
						Write("GetAppInstallPath:ExecFile=>" + exePath);
					}
					

					if (String.IsNullOrEmpty(exePath))
					{
						return null;
					}

					// A separator is added only when one is missing, so "C:\Office\" and
					// "C:\Office" both become "C:\Office\EXCEL.EXE".
					if (exePath.EndsWith(Path.DirectorySeparatorChar.ToString(),
						StringComparison.OrdinalIgnoreCase))
					{
						// 最後尾に区切り文字を含む場合
						return exePath.Trim() + this.GetExeFileName();
					}
					else
					{
						return exePath.Trim() + Path.DirectorySeparatorChar + this.GetExeFileName();
					}
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}		

		/// <summary>
		/// サポート対象のOfficeが実際に存在するかを判断して返す
		/// </summary>
		/// <param name="i_checkOfficeData">サポートしているOfficeの情報</param>
		/// <returns>存在する場合はtrue、存在しない場合はfalse</returns>
		public bool IsSupportedOfficeData(CDtAbstractOfficeData i_checkOfficeData)
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");
			try
			{
				// This method is called from the CDtAbstractOfficeData constructor while that
				// object is still being built; only its GetRegistryVersionValue is used here.
				String exePath = this.GetAppInstallPath(i_checkOfficeData);

				if (String.IsNullOrEmpty(exePath))
				{
					return false;
				}

				// FileInfo does not throw for an absent file; Exists is simply false, and it is
				// also false when a directory has that name.
				FileInfo exeFilePath = new FileInfo(exePath);

				Write("InstallVersionCheck:(Nothing);NotExists=>" + exeFilePath.Exists);

				//インストールパスが見つかり、かつ、exeファイルが存在する場合はtrueを返す。
				return exeFilePath.Exists;
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}
	}
}
