/*
 * Base for toolbar installers. It holds process-wide tables of Office versions and applications,
 * and checks that an OTKLOADR add-in DLL sits beside a detected Word or Excel executable. It also
 * compares, writes or deletes the registry entries that a subclass lists through
 * GetAllRegistryData, under a base key the caller supplies. Static state is shared by every
 * instance: the install path, the application name, the WOW64 flag and the debug log writer. The
 * registry methods walk the list in order and reopen a key only when Address changes, so entries
 * for the same key belong next to each other.
 */
using System;
using System.Security.Permissions;
using System.Security;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Reflection;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;//UTF8
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.OfficeToolbar
{
	public abstract class CDtAbstractOfficeToolbar
	{
		private const string LOG_CATEGORY = "Selnevel.elroVo.OfficeToolbar.Util";
		private const int LOG_LEVEL = 1;

		/// <summary>
		/// Static initializers run in textual order, so this array must stay above s_OfficeDatas,
		/// whose constructors read its Length and would otherwise receive null.
		/// </summary>
		internal static CDtAbstractAppData[] s_AppDatas =
					{ 
						new CDtAppWordData(),
						new CDtAppExcelData(),
						new CDtAppPowerPointData()
					};


		/// <summary>
		/// Each constructor probes the registry and file system once, on first use of this class;
		/// the order 2016, 2013, 2010 is also the order in which IsOtkLoaderCorrect searches.
		/// </summary>
		internal static CDtAbstractOfficeData[] s_OfficeDatas =
					{ 
						new CDtOffice2016Data(s_AppDatas),
						new CDtOffice2013Data(s_AppDatas),
						new CDtOffice2010Data(s_AppDatas)
					};

		internal Selnevel.iW.Common.Library.Log.CIwLogger m_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger(LOG_CATEGORY);
		/// <summary>
		/// Both variables are read once at type initialization; changing them later in the process
		/// has no effect.
		/// </summary>
		static String s_dbgFlg = System.Environment.GetEnvironmentVariable("SELNEVEL_ELROVO_OFFICE_DBG");
		static String s_dbgPath = System.Environment.GetEnvironmentVariable("SELNEVEL_ELROVO_OFFICE_LOGPATH");
		internal abstract IList<CDtRegistryData> GetAllRegistryData();

		private static String s_installPath = null;

		private static string s_applicationName = null;

		/// <summary>実行パス取得。</summary>
		internal static String GetInstallPath()
		{
			// The first result is cached; if CIwAppEnvironment gives null or empty, the current
			// directory at that moment is fixed for the process unless SetInstallPath replaces it.
			if (s_installPath == null)
			{
				s_installPath = CIwAppEnvironment.GetInstallPath();

				if (String.IsNullOrEmpty(s_installPath))
				{
					s_installPath = Environment.CurrentDirectory;
				}
			}

			return s_installPath;
		}

		internal static bool s_wow64flg = false;

		internal void Write(String i_message)
		{
			m_logger.LogComment(LOG_LEVEL, i_message);
			// Any failure in the debug-file path, such as an unwritable folder, is swallowed
			// below, so logging never throws into the caller.
			try
			{
				// Only the text "true", in any letter case, turns on the extra file log.
				if ((s_dbgFlg != null) && (s_dbgFlg.Equals("true", StringComparison.OrdinalIgnoreCase)))
				{
					//ファイル名の特定
					if (writer == null)
					{
						//パスの指定が存在の場合
						if ((!String.IsNullOrEmpty(s_dbgPath)) &&
							(new FileInfo(s_dbgPath).Directory.Exists))
						{
							// The variable is a name prefix, not a folder: "C:\logs\run" gives a
							// file in C:\logs named "run" plus a 14-digit timestamp plus a random
							// number from 0 to 999; the existence check looks at that parent
							// folder.
							writer = new StreamWriter(s_dbgPath + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.CurrentCulture) + new Random().Next(1000) + ".log");
						}
						//パスの指定が無い場合
						else
						{
							writer = new StreamWriter(CIwAppEnvironment.GetLocalTempPath() + Path.DirectorySeparatorChar + "Selnevel.elroVo.OfficeToolbar_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.CurrentCulture) + new Random().Next(1000) + ".log");
						}
					}
					//書き込み
					writer.WriteLine(i_message);
					// Flushed after every line, so each message reaches the file as soon as it is
					// written.
					writer.Flush();
				}
			}
			catch (System.Exception)
			{
				//Exceptionはハンドリングしない。
			}
		}
		/// <summary>
		/// Static, so the first debug write in the process opens one file and every instance reuses
		/// it.
		/// </summary>
		private static StreamWriter writer;

		public void SetInstallPath(string i_installPath)
		{
			s_installPath = i_installPath;

			Write("SetInstallPath=>" + this.GetType().FullName + " " + i_installPath);
		}

		public void SetApplicationName(string i_applicationName)
		{
			s_applicationName = i_applicationName;

			Write("ApplicationName=>" + this.GetType().FullName + " " + i_applicationName);
		}
		/// <summary>
		/// A null or empty stored name falls back to the product name from CIwAppEnvironment on
		/// every call.
		/// </summary>
		internal static string GetApplicationName()
		{
			if(String.IsNullOrEmpty(s_applicationName))
			{
				return CIwAppEnvironment.GetProductInfo().ProductName;
			}

			return s_applicationName;
		}


		[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
		public bool IsOtkLoaderCorrect()
		{
			try
			{
				m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");
				Write("IsOtkLoaderCorrect:Start");

				String installPath = GetInstallPath();
				if (!installPath.EndsWith(Path.DirectorySeparatorChar.ToString(),
					StringComparison.OrdinalIgnoreCase))
				{
					installPath = installPath + Path.DirectorySeparatorChar.ToString();
				}

				// Stays true only if no Word or Excel entry appears in any support list
				// (PowerPoint entries are skipped), and in that case the method reports success.
				bool checkingFlag = true;

				// 各OfficeAppのペアでチェック
				foreach (CDtAbstractOfficeData officeData in s_OfficeDatas)
				{
					foreach (CDtAbstractAppData appData in officeData.GetSupportAppDataList())
					{
						//チェック
						Write("Check otkloadr.dll's version combination=>" + officeData.GetType().FullName +
							" + " + appData.GetType().FullName);
						if (appData is CDtAppPowerPointData)
						{
							continue;
						}
						else
						{
							checkingFlag = false;
							// Resolving the path again can also set s_wow64flg when the fallback
							// key is used.
							String exePath = appData.GetAppInstallPath(officeData);

							Write("Check otkloadr.dll's path=>" + exePath);

							if (String.IsNullOrEmpty(exePath))
							{
								continue;
							}

							// exeのInfo
							FileInfo exeFile = new FileInfo(exePath);
							// exeのあるフォルダ(Fileを含むDir)

							DirectoryInfo dirOfExeFile = exeFile.Directory;
							// Looks in the ADDINS folder beside the executable:
							// C:\Office\EXCEL.EXE leads to C:\Office\ADDINS\OTKLOADR.DLL, then
							// OTKLOADR_x64.DLL.
							String otkFolderPath = dirOfExeFile.FullName + Path.DirectorySeparatorChar + "ADDINS"
								+ Path.DirectorySeparatorChar + "OTKLOADR.DLL";
							//OTKFileInfo 合わなければ次に行く
							if (!File.Exists(otkFolderPath))
							{
								//x64版の探しに行く
								otkFolderPath = dirOfExeFile.FullName + Path.DirectorySeparatorChar + "ADDINS"
								+ Path.DirectorySeparatorChar + "OTKLOADR_x64.DLL";
								if (!File.Exists(otkFolderPath))
								{
									continue;
								}
							}
							// The first Word or Excel install that has either DLL makes the whole
							// check pass; the remaining pairs are not examined.
							return true;
						}
					}
				}

				if (checkingFlag)
				{
					return true;
				}
				// Reached when at least one Word or Excel entry was tried and none of them
				// resolved to a folder holding either DLL.
				Write("checkVersionInfo is all not mutch...");
				return false;
			}
			catch (Exception e)
			{
				m_logger.LogErrorException(e);
				throw;
			}
			finally
			{
				Write("IsOtkLoaderCorrect:End");
				m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}

		/// <summary>
		/// Returns true only if every listed value exists with matching data, and true for an empty
		/// list; it stops at the first missing key, missing value or mismatch.
		/// </summary>
		internal bool IsAllExists(Microsoft.Win32.RegistryKey i_baseKey)
		{
			m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");

			Microsoft.Win32.RegistryKey address = null;

			try
			{
				bool returndate = true;

				IList<CDtRegistryData> registryDatas = this.GetAllRegistryData();

				if (registryDatas.Count == 0)
				{
					Write("CheckExists:Target is nothing.It behaves as a success.");
					return true;
				}

				Write("CheckExists:Count=>" + registryDatas.Count);

				String nowAddress = "";
				for (int i = 0; i < registryDatas.Count; i++)
				{
					CDtRegistryData registryData = registryDatas[i];

					// The Address comparison ignores case, so "Software\X" followed by
					// "SOFTWARE\X" reuses the key that is already open.
					if (!nowAddress.Equals(registryData.Address,
						StringComparison.OrdinalIgnoreCase))
					{
						if (address != null)
						{
							address.Close();
							address = null;
						}
						Write("CheckExists:Open=>" + registryData.Address);
						address = i_baseKey.OpenSubKey(registryData.Address);
						nowAddress = registryData.Address;
					}

					Write("CheckExists:Try=>Key="
							+ registryData.KeyValue
							+ ";InData=" + registryData.DataValue);

					Object keyValue = address == null ? null : address.GetValue(registryData.KeyValue);

					// Both sides are compared as text ignoring case, so a stored DWORD 1 matches a
					// DataValue of 1 or "1".
					if ( address == null || keyValue == null ||
						!registryData.DataValue.ToString().Equals(keyValue.ToString(),
						StringComparison.OrdinalIgnoreCase))
					{
						if (address == null)
						{
							Write("CheckExists:Lost=>" + registryData.Address);
						}
						else
						{
							Write("CheckExists:Diff=>Key="
								+ registryData.KeyValue
								+ ";InReg=" + keyValue
								+ ";InData=" + registryData.DataValue);
						}

						returndate = false;
						break;
					}
					else
					{
						Write("CheckExists:Success=>Key="
						+ registryData.KeyValue
						+ ";InData=" + registryData.DataValue);
					}
				}

				return returndate;
			}
			finally
			{
				// Closing the last key happens here, and errors from Close are ignored so they
				// cannot replace the result or an earlier exception.
				try
				{
					if (address != null)
					{
						address.Close();
					}
				}
				catch (Exception)
				{
					//Dispose時の例外は無視する
				}

				m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}

		/// <summary>
		/// Writes each listed value under the base key; SetValue chooses the registry type from
		/// DataValue's runtime type, e.g. an int becomes a DWORD and a string becomes a string
		/// value.
		/// </summary>
		internal void InstallRegistry(Microsoft.Win32.RegistryKey i_baseKey)
		{
			m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");

			Microsoft.Win32.RegistryKey address = null;

			try
			{
				IList<CDtRegistryData> registryDatas = this.GetAllRegistryData();

				String nowAddress = "";
				for (int i = 0; i < registryDatas.Count; i++)
				{
					CDtRegistryData registryData = registryDatas[i];

					if (!nowAddress.Equals(registryData.Address,
						StringComparison.OrdinalIgnoreCase))
					{
						nowAddress = registryData.Address;

						if (address != null)
						{
							address.Close();
							address = null;
						}

						Write("Insert:Open=>" + registryData.Address);
						// CreateSubKey opens the key for writing and creates any missing part of
						// the path.
						address = i_baseKey.CreateSubKey(registryData.Address);
					}

					Write("Insert:Try=>Key=" + registryData.KeyValue
						+ ";InData=" + registryData.DataValue);
					address.SetValue(registryData.KeyValue, registryData.DataValue);
					Write("Insert:Success=>Key=" + registryData.KeyValue
						+ ";InData=" + registryData.DataValue);
				}
			}
			finally
			{
				try
				{
					if (address != null)
					{
						address.Close();
					}
				}
				catch (Exception)
				{
					//Dispose時の例外は無視する
				}

				m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}

		/// <summary>
		/// Removes whole key trees rather than single values: each distinct Address is deleted once
		/// along with all its subkeys; unlike the other two methods, the Address comparison here is
		/// case-sensitive.
		/// </summary>
		internal void UninstallRegistry(Microsoft.Win32.RegistryKey i_baseKey)
		{
			m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Start");

			Microsoft.Win32.RegistryKey address = null,
				parentsAddress = null;

			try
			{
				IList<CDtRegistryData> registryDatas = this.GetAllRegistryData();

				String nowAddress = "";
				for (int i = 0; i < registryDatas.Count; i++)
				{
					CDtRegistryData registryData = registryDatas[i];

					if (!nowAddress.Equals(registryData.Address))
					{
						nowAddress = registryData.Address;

						Write("Delete:Open=>" + registryData.Address);
						// The key is opened only to test whether it exists, and is closed again at
						// once.
						address = i_baseKey.OpenSubKey(registryData.Address);

						if (address != null)
						{
							address.Close();
							address = null;

							// The split happens at the last backslash: "SOFTWARE\A\B" gives parent
							// "SOFTWARE\A", opened writable, and child "B"; an Address without a
							// backslash makes LastIndexOf return -1 and Substring throw.
							String parentsRegistryData = registryData.Address.Substring(0, registryData.Address.LastIndexOf("\\",
(StringComparison.OrdinalIgnoreCase)));
							Write("Delete:TryParentOpen=>" + parentsRegistryData);
							parentsAddress = i_baseKey.OpenSubKey(parentsRegistryData, true);

							if (parentsAddress != null)
							{
								Write("Delete:TryDelete=>" + registryData.Address);
								// Later entries for a subtree already removed find it missing and
								// log AlreadyDelete instead of failing.
								parentsAddress.DeleteSubKeyTree(registryData.Address.Substring(registryData.Address.LastIndexOf("\\",
									(StringComparison.OrdinalIgnoreCase)) + 1));
								Write("Delete:Success=>" + registryData.Address);

								parentsAddress.Close();
								parentsAddress = null;
							}
							else
							{
								Write("Delete:ParentAlreadyDelete=>" + parentsRegistryData);
							}
						}
						else
						{
							Write("Delete:AlreadyDelete=>" + registryData.Address);
						}
					}
				}
			}
			finally
			{
				try
				{
					if (address != null)
					{
						address.Close();
					}
					if (parentsAddress != null)
					{
						parentsAddress.Close();
					}
				}
				catch (Exception)
				{
					//Dispose時の例外は無視する
				}

				m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "End");
			}
		}
	}
}
