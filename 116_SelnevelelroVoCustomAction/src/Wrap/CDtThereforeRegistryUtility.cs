/*
 * Builds the fixed, ordered list of HKEY_LOCAL_MACHINE entries that register the add-in class for
 * COM. It covers the ProgID key with its CLSID and the CLSID key with Implemented Categories. It
 * also covers InprocServer32 values that point the .NET runtime shim mscoree.dll at the class, the
 * assembly and a file URI to the DLL in the install path's x86 subfolder, plus a version subkey
 * with the same values and a key under AddIns\Navigator. CDtTherefore uses this same list to
 * write, delete and verify the registration, and relies on entries with the same address being
 * adjacent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    /// <summary>
    /// Thereforeのレジストリ情報を読み替え処理だけを行うレジストリ解析クラスです。
    /// </summary>
    internal static class CDtThereforeRegistryUtility
    {
        const string CLSID_THEREFORE = "{A1799B21-E46A-437B-9915-9378B8AC052D}";
        const string DLL_THEREFORE = "elroVo.Common.AddIn.Therefore.DLL";
        const string CLS_NAME = "Selnevel.elroVo.Common.AddIn.Therefore.CDtThereforeAddInMain";
        const string X86 = "x86";

        // Registry Key
        const int INTPTRSIZE_32 = 4;
        const int INTPTRSIZE_64 = 8;

        /// <summary>
        /// レジストリリストの取得を行います。
        /// </summary>
        /// <param name="i_installPath">インストールディレクトリ</param>
        /// <returns>リストのリストを返します</returns>
        public static IList<CDtRegistryData> GetInstallRegistryList(string i_installPath)
        {
            string CLSID = CLSID_THEREFORE;

            string address = null;
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; the key paths chosen
            // below depend on it.
            int intPtrSize = IntPtr.Size;
            List<CDtRegistryData> fieldList = new List<CDtRegistryData>();
            string DLLPath = new Uri(Path.Combine(i_installPath, X86, DLL_THEREFORE)).ToString();

            //CLR Add-in Registry のOpen Address
            address = @"SOFTWARE\Classes\" + CLS_NAME;
            // A null value name targets the key's default value.
            fieldList.Add(new CDtRegistryData(address, null, CLS_NAME));
            address = @"SOFTWARE\Classes\" + CLS_NAME + @"\CLSID";
            fieldList.Add(new CDtRegistryData(address, null, CLSID));

            //OS bit set
            string addressBase = null;
            if (intPtrSize == INTPTRSIZE_32)
            {
                addressBase = @"SOFTWARE\Classes\CLSID\"; //RegKey::LocalMachine;
            }
            else
            {
                // A 64-bit process addresses the 32-bit registry view explicitly through
                // Wow6432Node, while a 32-bit process on 64-bit Windows is redirected there by
                // WOW64, so in both cases the entries end up in the 32-bit view.
                addressBase = @"SOFTWARE\Classes\Wow6432Node\CLSID\"; //RegKey::LocalMachine;
            }

            //CLR Add-in CLSID Registry のOpen Address
            address = addressBase + CLSID;// オープンキー
            fieldList.Add(new CDtRegistryData(address, null, CLS_NAME));
            address = addressBase + CLSID + @"\Implemented Categories\{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}";
            // Null data means the key is created with no value written, and verification passes on
            // the key existing.
            fieldList.Add(new CDtRegistryData(address, null, null));
            address = addressBase + CLSID + @"\InprocServer32";
            fieldList.Add(new CDtRegistryData(address, null, "mscoree.dll"));
            fieldList.Add(new CDtRegistryData(address, "ThreadingModel", "Both"));
            fieldList.Add(new CDtRegistryData(address, "Class", CLS_NAME));
            fieldList.Add(new CDtRegistryData(address, "Assembly", "elroVo.Common.AddIn.Therefore, Version=4.0.1.0, Culture=neutral, PublicKeyToken=null"));
            fieldList.Add(new CDtRegistryData(address, "RuntimeVersion", "v4.0.30319"));
            fieldList.Add(new CDtRegistryData(address, "CodeBase", DLLPath));

            // The version subkey repeats Class, Assembly, RuntimeVersion and CodeBase from
            // InprocServer32.
            address = addressBase + CLSID + @"\InprocServer32\1.0.0.0";
            fieldList.Add(new CDtRegistryData(address, "Class", CLS_NAME));
            fieldList.Add(new CDtRegistryData(address, "Assembly", "elroVo.Common.AddIn.Therefore, Version=4.0.1.0, Culture=neutral, PublicKeyToken=null"));
            fieldList.Add(new CDtRegistryData(address, "RuntimeVersion", "v4.0.30319"));
            fieldList.Add(new CDtRegistryData(address, "CodeBase", DLLPath));
            address = addressBase + CLSID + @"\ProgId";
            fieldList.Add(new CDtRegistryData(address, null, CLS_NAME));

            //Therefore Research Registry のOpen Address
            if (intPtrSize == INTPTRSIZE_32)
            {
                address = @"SOFTWARE\Therefore\AddIns\Navigator\" + CLS_NAME; // RegKey::LocalMachine;
            }
            else
            {
                address = @"SOFTWARE\Wow6432Node\Therefore\AddIns\Navigator\" + CLS_NAME; // RegKey::LocalMachine;
            }
            // Empty-string data writes an empty default value, and verification then expects
            // exactly an empty string.
            fieldList.Add(new CDtRegistryData(address, null, ""));

            // A new list of 16 entries is built on every call.
            return fieldList;
        }
    }
}
