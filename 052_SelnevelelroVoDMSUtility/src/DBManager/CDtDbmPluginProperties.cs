/*
 * Holds fixed names for three database manager plug-ins: SMB, Convert and Fax. For each one it
 * gives a judge file name, a short protocol string, an assembly name built from a shared prefix,
 * the fully qualified factory class name and the full path of the plug-in assembly in the
 * DBManager folder under the install directory. All members are constants or static fields, and
 * the static fields are computed once when the class is first used.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Utility.DBManager
{
    /// <summary> 
    /// This class defines some utilities for protocol handler.
    /// </summary>
    public static class CDtDbmPluginProperties
    {
        /// <summary>
        /// Gets the assembly string of database manager protocol handler SMB.
        /// </summary>
        public const String DBM_ASSEMBLY_START_WITH = "elroVo.DMS.DBManager.";

        /// <summary>
        /// Read once when the type is initialized. This field must stay above the *_ASSEMBLY_NAME
        /// fields, because static initializers run in textual order. A field placed before it would
        /// see null, and Path.Combine would then throw.
        /// </summary>
        private static readonly String insPath = CIwAppEnvironment.GetInstallPath();
        
        /// <summary>
        /// Judge string of SMB protocol
        /// </summary>
        public const String PROTOCOL_JUDGE_STR_SMB = "elroVo.DMS.ProtocolHandlerSMB.dll";
        /// <summary>
        /// Dll string of SMB protocol.
        /// </summary>
        public const String PROTOCOL_DLL_STR_SMB = "SMB";

        /// <summary>
        /// Built at compile time from the prefix, giving elroVo.DMS.DBManager.PluginSMB.
        /// SMB_ASSEMBLY_NAME then resolves to &lt;install
        /// path&gt;\DBManager\elroVo.DMS.DBManager.PluginSMB.dll.
        /// </summary>
        public const String SMB_ASSEMBLY_STRING = DBM_ASSEMBLY_START_WITH + "PluginSMB";
        
        /// <summary>
        /// Gets the class name of database manager protocol handler SMB.
        /// </summary>
        public const String SMB_CLASS_NAME = "Selnevel.elroVo.DMS.DBManager.SMB.CDtLibraryTypeFactoryImpl";
        /// <summary>
        /// The full path of the assembly wait to be loaded.
        /// </summary>
        public static readonly String SMB_ASSEMBLY_NAME =
            Path.Combine(insPath,"DBManager", SMB_ASSEMBLY_STRING + ".dll");

        /// <summary>
        /// Judge string of conver protocol
        /// </summary>
        public const String PROTOCOL_JUDGE_STR_CONVERT = "elroVo.DMS.ProtocolHandlerConvert.dll";

        /// <summary>
        /// Dll string of conver protocol.
        /// </summary>
        public const String PROTOCOL_DLL_STR_CONVERT = "CONVERT";

        /// <summary>
        /// Follows the same scheme as SMB: the prefix plus PluginConvert. CONVERT_ASSEMBLY_NAME
        /// appends .dll to it in the DBManager folder.
        /// </summary>
        public const String CONVERT_ASSEMBLY_STRING = DBM_ASSEMBLY_START_WITH + "PluginConvert";

        /// <summary>
        /// Gets the class name of database manager protocol handler Convert.
        /// </summary>
        public const String CONVERT_CLASS_NAME = "Selnevel.elroVo.DMS.DBManager.DMConvert.CDtLibraryTypeFactoryImpl";

        /// <summary>
        /// The full path of the assembly wait to be loaded.
        /// </summary>
        public static readonly String CONVERT_ASSEMBLY_NAME =
            Path.Combine(insPath,"DBManager", CONVERT_ASSEMBLY_STRING + ".dll");

        /// <summary>
        /// Judge string of fax protocol
        /// </summary>
        public const String PROTOCOL_JUDGE_STR_FAX = "elroVo.DMS.ProtocolHandlerFax.dll";

        /// <summary>
        /// Dll string of fax protocol.
        /// </summary>
        public const String PROTOCOL_DLL_STR_FAX = "Fax";

        /// <summary>
        /// The prefix plus PluginFax. FAX_ASSEMBLY_NAME is built the same way, in the DBManager
        /// folder of the install path.
        /// </summary>
        public const String FAX_ASSEMBLY_STRING = DBM_ASSEMBLY_START_WITH + "PluginFax";
        
        /// <summary>
        /// Gets the class name of database manager protocol handler Fax.
        /// </summary>
        public const String FAX_CLASS_NAME = "Selnevel.elroVo.DMS.DBManager.Fax.CDtLibraryTypeFactoryImpl";
        /// <summary>
        /// The full path of the assembly wait to be loaded.
        /// </summary>
        public static readonly String FAX_ASSEMBLY_NAME =
            Path.Combine(insPath, "DBManager", FAX_ASSEMBLY_STRING + ".dll");

    }
}
