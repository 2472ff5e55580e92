/*
 * Decides how the Access database engine can be reached from this process and returns the answer
 * as a DtDBArchitecture value. GetArchitectureCanDBAccess first checks the classes root for the
 * ACE OLE DB provider key. A 32-bit process that has the provider gets Normal at once, while a
 * 64-bit process goes on to GetArchitectureAccessDBEngine, which asks GetOfficeArchitecture about
 * each Office version in turn. GetOfficeArchitecture reads the engine's install folder from the
 * native registry path or the Wow6432Node path, and accepts it only if ACEOLEDB.DLL exists in that
 * folder. All methods are static and share only the constants, so every call reads the registry
 * and file system again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Globalization;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Microsoft.Win32;

namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    //================================================================
    // 概要 : 読込みDB環境チェック(Officeのバージョンチェック)                
    //
    //
    //================================================================
    public static class CDtDBAccessEnvironment
    {
        // -------------------------------------------------------------------------
        // OfficeバージョンLoCaleString
        // -------------------------------------------------------------------------
        private const string OFFICE2007_VERSION = "12.0"; //　Office2007 Version
        private const string OFFICE2010_VERSION = "14.0"; //　Office2010 Version
        private const string OFFICE2013_VERSION = "15.0"; //　Office2013 Version 
        // -------------------------------------------------------------------------
        // RegLocaleStrings
        // -------------------------------------------------------------------------
        private const string REG_KEY = @"SOFTWARE\Microsoft\Office\{0}\Access Connectivity Engine\InstallRoot";
        /// <summary>
        /// In both keys, {0} is replaced with one of the version strings above. The Wow6432Node
        /// form is tried only when the native key is missing.
        /// </summary>
        private const string REG_KEY_WOW64 = @"SOFTWARE\Wow6432Node\Microsoft\Office\{0}\Access Connectivity Engine\InstallRoot";        
        // -------------------------------------------------------------------------
        // ダイナミックリンクライブラリ名
        // -------------------------------------------------------------------------
        private const string OLEDB_MODULE_NAME = "ACEOLEDB.DLL";
        // -------------------------------------------------------------------------
        // OLE DBプロバイダ
        // -------------------------------------------------------------------------
        private const string OLEDB_REG_KEY = "Microsoft.ACE.OLEDB.12.0";

        // =============================================================================
        // OutLine: 読込みDB環境チェック
        // Arguments:
        // Returns: DtDBArchitecture アーキテクチャマシン
        // =============================================================================
        public static DtDBArchitecture GetArchitectureCanDBAccess()
        {
            // The result follows these cases: no provider key gives NormalOrWow64; a provider in a
            // 32-bit process gives Normal; a provider in a 64-bit process gives whatever the
            // registry scan finds; a scan that throws gives NormalOrWow64; any other exception,
            // including one from the provider lookup, gives None.
            DtDBArchitecture retVal = DtDBArchitecture.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                if (CanOLEDBProvider())
                {
                    // OLE DB 利用 
                    try
                    {
                        // The registry scan runs only in a 64-bit process. It tells apart an
                        // engine registered under the native view from one registered under
                        // Wow6432Node.
                        if (Environment.Is64BitProcess)
                        {
                            retVal = GetArchitectureAccessDBEngine();
                        }
                        else
                        {
                            // 32bitプロセスの場合はそのまま利用可能
                            retVal = DtDBArchitecture.Normal;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure during the scan is logged and treated like an absent provider,
                        // so the result is NormalOrWow64 and not None. For example, a Path
                        // registry value that is not a string makes the cast in
                        // GetOfficeArchitecture throw, and control lands here.
                        CDtDefines.Logger.LogErrorException(ex);
                        retVal = DtDBArchitecture.NormalOrWow64;
                    }
                }
                else
                {
                    // OLE DB 利用不可
                    retVal = DtDBArchitecture.NormalOrWow64;
                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Reached when the provider check itself throws. The exception is logged, and None
                // is returned instead of the exception being passed on.
                retVal = DtDBArchitecture.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal.ToString());
            }
            return retVal;
        }

        // =============================================================================
        // OutLine: Oledbプロバイダチェック
        // 引　数：なし
        // 戻り値：True：利用可能、False：利用不可
        // =============================================================================
        private static bool CanOLEDBProvider()
        {
            // Stays false unless the subkey opens. Any exception from OpenSubKey is not caught
            // here and reaches the caller's outer catch.
            bool retVal = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                RegistryKey OledbKey = null;
                try
                {
                    // Only the existence of the provider's key under HKEY_CLASSES_ROOT is checked;
                    // none of its values are read.
                    OledbKey = Registry.ClassesRoot.OpenSubKey(OLEDB_REG_KEY);

                    if (OledbKey != null)
                    {
                        // OLE DBプロバイダ登録あり
                        retVal = true;
                    }
                }
                finally
                {
                    // Closing the key in finally releases the handle even when the lookup throws.
                    if (OledbKey != null)
                    {
                        OledbKey.Close();
                        OledbKey = null;
                    }
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal.ToString());
            }
        }

        // =============================================================================
        // OutLine: AccessDBEngineArchitecture
        // =============================================================================
        private static DtDBArchitecture GetArchitectureAccessDBEngine()
        {
            // This default is used when no listed version yields an engine. Because retVal is
            // replaced only by a value other than None, this method never returns None and either
            // returns a value or throws.
            DtDBArchitecture retVal = DtDBArchitecture.NormalOrWow64;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // ただし、Officeのバージョンで Uninstallのあとゴミが残る可能性を想定
                // 次に小さいVERSIONで見る. 
                List<DtOfficeVersion> checkOffice = new List<DtOfficeVersion>()
                                                    {
                                                        DtOfficeVersion.Office2010
                                                        , DtOfficeVersion.Office2007
                                                    };
                // 未検出
                DtDBArchitecture tempVal = DtDBArchitecture.None;

                // Versions are tried newest first, and the first one giving Normal or Wow64 wins.
                // For example, if 14.0 has no key but 12.0 has a native key with the DLL present,
                // the result is Normal.
                foreach (var item in checkOffice)
                {
                    // AccessDB
                    tempVal = GetOfficeArchitecture(item);

                    if (tempVal != DtDBArchitecture.None)
                    {
                        retVal = tempVal;

                        break;
                    }
                }

                return retVal;
            }
            finally
            {
                 CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal.ToString());
            }
        }
        // =============================================================================
        // OutLine: AccessDBEngineArchitecture
        // Argument:IN officeVersion
        // 
        // =============================================================================
        private static DtDBArchitecture GetOfficeArchitecture(DtOfficeVersion i_officeVersion)
        {
            // None means no engine was found for this version: there is no install key, the Path
            // value is empty or missing, or ACEOLEDB.DLL is not in that folder.
            DtDBArchitecture retVal = DtDBArchitecture.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_officeVersion);
		
                string strOfficeVersion = "";

                // Maps the enum to the version segment of the registry path. For example,
                // Office2010 gives "14.0", which produces SOFTWARE\Microsoft\Office\14.0\Access
                // Connectivity Engine\InstallRoot.
                switch (i_officeVersion)
                {
                    case DtOfficeVersion.Office2013:
                        strOfficeVersion = OFFICE2013_VERSION;
                        break;
                    case DtOfficeVersion.Office2010:
                        strOfficeVersion = OFFICE2010_VERSION;
                        break;
                    case DtOfficeVersion.Office2007:
                        strOfficeVersion = OFFICE2007_VERSION;
                        break;

                }

                string subKey = "";
                string strPath = "";
                
                DtDBArchitecture tmpArch = DtDBArchitecture.None;
                // tmpArch records which registry path supplied the folder, and it is returned only
                // if the DLL check below succeeds.
                subKey = string.Format(CultureInfo.InvariantCulture, REG_KEY, strOfficeVersion);

                using (RegistryKey rkInstallPath = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    // Wow6432Node is consulted only when the native key is absent. If the native
                    // key exists but has no Path value, strPath stays empty and None is returned
                    // without looking at Wow6432Node.
                    if (rkInstallPath == null)
                    {
                        string subKeyWow64 = string.Format(CultureInfo.InvariantCulture, REG_KEY_WOW64, strOfficeVersion);

                        using (RegistryKey rkInstallWow64Path = Registry.LocalMachine.OpenSubKey(subKeyWow64))
                        {
                            if (rkInstallWow64Path != null)
                            {
                                // GetValue returns null for a missing value, which the
                                // IsNullOrEmpty check below handles. A value of another type makes
                                // the cast throw.
                                strPath = (string)rkInstallWow64Path.GetValue("Path");
                                tmpArch = DtDBArchitecture.Wow64;
                            }
                        }
                    }
                    else
                    {
                        strPath = (string)rkInstallPath.GetValue("Path");
                        tmpArch = DtDBArchitecture.Normal;
                    }
                }


                if (!string.IsNullOrEmpty(strPath))
                {
                    // レジストリから  データベースエンジンのインストールパス を取得
                    // 取得対象と OLEDB のダイナミックリンクライブラリ （ACEOLEDB.DLL）の
                    // 存在を検証する. バージョン判定をここでしない.

                    string oledbPathFile = "";

                    // Avoids a doubled separator: "C:\X\" and "C:\X" both become
                    // "C:\X\ACEOLEDB.DLL". Surrounding whitespace is trimmed from the path before
                    // the file name is appended.
                    if (strPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // パス区切り文字で終わっている場合
                        oledbPathFile = string.Concat(strPath.Trim(), OLEDB_MODULE_NAME);
                    }
                    else
                    {
                        // パス区切り文字で終わっていない場合
                        oledbPathFile = string.Concat(strPath.Trim(), Path.DirectorySeparatorChar.ToString(), OLEDB_MODULE_NAME);
                    }
                    
                    // The result depends on the DLL really being on disk and not only on the
                    // registry entry. If the file is absent, None is returned and the caller moves
                    // on to the next version.
                    if (File.Exists(oledbPathFile))
                    {
                        retVal = tmpArch;
                    }
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
        }
    }
}
