/*
 * Wraps three calls on the document model's tab-layout data access object so that each runs
 * through CDtSIEModelThread.Run, with entry and exit logged. Results leave each delegate through
 * captured locals, which are read after Run returns. The list getter also sorts by data name. The
 * import and export methods pass a file path and, for export, an ID list straight through.
 * CDtCustomTabExport and CDtCustomTabImport reach the tab data through these methods.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel;
using System.Collections.Generic;
using System.Linq;
using DesktopDocumentModel = Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// タブ構成設定データ管理モデルファサードです。
    /// </summary>
    internal static class CDtCustomTabDataModelFacade
    {
        /// <summary>
        /// タブ構成設定データリストを取得します。
        /// </summary>
        /// <returns>タブ構成設定リスト</returns>
        internal static IList<CDtTabCustomData> GetCustomTabDataList()
        {
            string functionName = "CDtCustomTabDataModelFacade." + CIwLogger.GetMethodName();
            IList<CDtTabCustomData> result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName);

                IList<CDtTabCustomData> dataList = null;

                // dataList is assigned inside the delegate and read on the next statement, so Run
                // must have finished the delegate before it returns. If dataList were left null,
                // OrderBy would throw ArgumentNullException, which is not caught here.
                CDtSIEModelThread.Run(delegate
                {
                    dataList = DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraTabDataAccessObject.GetCustomTabDataList();
                });

                // Copies into a new list in name order, e.g. "Review", "Basic" becomes "Basic",
                // "Review". OrderBy uses the default string comparer and keeps the original order
                // for equal names.
                result = new List<CDtTabCustomData>(dataList.OrderBy(data => data.DataName));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// タブ構成設定データファイルをインポートします。
        /// </summary>
        /// <param name="i_importFilePath">インポートするファイルのパス</param>
        /// <returns>インポート結果</returns>
        internal static CDtTabCustomDataImportResult ImportCustomTabDataFile(string i_importFilePath)
        {
            string functionName = "CDtCustomTabDataModelFacade." + CIwLogger.GetMethodName();
            CDtTabCustomDataImportResult importResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0}", i_importFilePath);

                CDtSIEModelThread.Run(delegate
                {
                    // The data access object's result, with its success and failure flags, is
                    // passed back unchanged; CDtCustomTabImport reads those flags to pick the
                    // outcome and message.
                    importResult = DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraTabDataAccessObject.ImportCustomTabDataFile(i_importFilePath);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName, "Return = {0}", importResult);
            }
            return importResult;
        }

        /// <summary>
        /// タブ構成設定データファイルをエクスポートします。
        /// </summary>
        /// <param name="i_exportFilePath">エクスポート先のファイルパス</param>
        /// <param name="i_exportTabDataIdList">タブ構成設定ID</param>
        internal static void ExportCustomTabDataFile(string i_exportFilePath, IList<System.Guid> i_exportTabDataIdList)
        {
            string functionName = "CDtCustomTabDataModelFacade." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_exportFilePath, i_exportTabDataIdList);

                // Export takes a full file path. CDtCustomTabExport passes its package work folder
                // joined with CustomTabSettings.xml.
                CDtSIEModelThread.Run(delegate
                {
                    DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraTabDataAccessObject.ExportCustomTabDataFile(i_exportFilePath, i_exportTabDataIdList);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName);
            }

        }
    }
}
