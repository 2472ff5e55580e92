using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    ///CDtLibraryTypeFactoryファクトリクラス
    /// </summary>
    public static class CDtLibraryTypeFactoryLoader
    {
        private static Dictionary<string, CDtLibraryTypeFactory> s_libType = new Dictionary<string, CDtLibraryTypeFactory>();
        /// <summary>
        /// ライブラリ種別のProtocol handler、NotificationProviders作成Factoryをロードします。
        /// </summary>
        /// <param name="type">ライブラリの種別</param>
        /// <returns>ライブラリ インスタンス生成クラス</returns>
        public static CDtLibraryTypeFactory Load(string type)
        {
            CDtDbmLogging.LogFunctionStart("type={0}", type);

            // A factory is loaded once per type and kept for the process lifetime. Every library
            // of that type receives the same instance.
            if (s_libType.ContainsKey(type))
            {
                CDtDbmLogging.LogFunctionEnd("exists {0}", type);
                return s_libType[type];
            }

            string asmName = null;
            string clsName = null;

            // Type names match case-sensitively: "SMB", "Fax" and "CONVERT".
            switch (type)
            {
                case "SMB":
                    asmName = CDtDbmPluginProperties.SMB_ASSEMBLY_NAME;
                    clsName = "Selnevel.elroVo.DMS.DBManager.SMB.CDtLibraryTypeFactoryImpl";
                    break;
                case "Fax":
                    asmName = CDtDbmPluginProperties.FAX_ASSEMBLY_NAME;
                    clsName = "Selnevel.elroVo.DMS.DBManager.Fax.CDtLibraryTypeFactoryImpl";
                    break;
                case "CONVERT":
                    asmName = CDtDbmPluginProperties.CONVERT_ASSEMBLY_NAME;
                    clsName = "Selnevel.elroVo.DMS.DBManager.DMConvert.CDtLibraryTypeFactoryImpl";
                    break;
                default:
                    break;
            }

            // The factory class is looked up in the core library first and in the plug-in assembly
            // file only when the core has no such class. It is built through the class's public
            // parameterless constructor.
            CDtLibraryTypeFactory t = (CDtLibraryTypeFactory)CDtCommonFunctions.LoadPluginObject(asmName, clsName);

            // ライブラリ種別を登録
            s_libType.Add(type, t);

            CDtDbmLogging.LogFunctionEnd();

            return t;
        }
    }
}
