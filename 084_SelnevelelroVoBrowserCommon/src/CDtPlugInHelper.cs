/*
 * Turns a collection of plug-in descriptions into plug-in objects keyed by plug-in name.
 * ActivePlugIns walks the collection, skips entries not flagged as loaded, and passes each
 * remaining entry's assembly data to CreateInstance. CreateInstance hands the assembly name, class
 * name, GetArgument result and relative folder path to CDtAssemblyHelper. Both methods log their
 * start and end through CDtDefines.Logger.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.DMS.LibraryManager.SettingImport;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// DeskTopのPlugInを操作するためのインターフェイスを提供するクラスです。
    /// </summary>
    public static class CDtPlugInHelper
    {
        /// <summary>
        /// プラグインのActive化 NotNull
        /// </summary>
        /// <param name="i_plugInInfos">
        /// PlugIn情報のコレクション
        /// </param>
        /// <returns>
        /// Dictionary<string, object>(PlugIn名, PlugInインスタンス) NotNull
        /// </returns>
        public static Dictionary<string, object> ActivePlugIns(
            Collection<CDtPlugInInfo> i_plugInInfos)
        {
            // The try exists only so the finally block can write the end log, even when an
            // exception escapes.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodInfo.GetCurrentMethod().Name);
                //デバッグ用のRequire
                if (i_plugInInfos == null)
                {
                    // ValidateArgument is reached only for a null collection, and its return value
                    // replaces the argument before the loop.
                    i_plugInInfos = CDtBrowserUtility.ValidateArgument<Collection<CDtPlugInInfo>>(
                        i_plugInInfos, "i_plugInInfos");
                }

                // The result starts empty, so a collection with no loaded entries yields an empty
                // dictionary rather than null.
                Dictionary<string, object> importPluginList = new Dictionary<string, object>();

                foreach (CDtPlugInInfo info in i_plugInInfos)
                {
                    // Entries with IsLoaded false are skipped and get no key in the result.
                    if (info.IsLoaded)
                    {
                        // Dictionary.Add throws if two loaded entries share a plug-in name or the
                        // name is null, so names must be unique.
                        importPluginList.Add(info.PlugInName, CreateInstance(info.AssemblyManageData));
                    }
                }
                return importPluginList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスの作成
        /// </summary>
        /// <param name="i_assemblyManageData"></param>
        /// <returns></returns>
        public static object CreateInstance(
            CDtAssemblyManageData i_assemblyManageData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodInfo.GetCurrentMethod().Name);
                //デバッグ用のRequire
                if (i_assemblyManageData == null)
                {
                    i_assemblyManageData = CDtBrowserUtility.ValidateArgument<CDtAssemblyManageData>(
                        i_assemblyManageData, "i_assemblyManageData");
                }

                // The helper receives four values, all read from the same manage data: assembly
                // name, class name, the GetArgument result and the assembly's relative folder.
                return CDtAssemblyHelper.CreateInstance(i_assemblyManageData.AssemblyName,
                                          i_assemblyManageData.ClassName,
                                          i_assemblyManageData.GetArgument(),
                                          i_assemblyManageData.AssemblyFolderRelativePath);
            }
            finally
            {
                // Runs on both the normal return and any exception, matching the start log above.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
