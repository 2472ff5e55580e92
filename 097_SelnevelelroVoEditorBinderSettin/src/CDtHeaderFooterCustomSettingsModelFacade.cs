/*
 * Wraps three calls on the document model's header/footer data access object so that each runs
 * through CDtSIEModelThread.Run, with entry and exit logged. Values leave each delegate through a
 * captured local that is read after Run returns. The list getter sorts the ID/name pairs by name.
 * Export and import pass a folder path, plus a GUID list for export, straight through.
 * CDtHeaderFooterCustomSettingsExport and CDtHeaderFooterCustomSettingsImport reach the
 * header/footer data through these methods.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using DesktopDocumentModel = Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// ヘッダフッタカスタム設定管理モデルファサードです。
    /// </summary>
    internal static class CDtHeaderFooterCustomSettingsModelFacade
    {
        /// <summary>
        /// ヘッダフッタカスタム設定のIDと名称のリストを取得します。
        /// </summary>
        /// <returns>ヘッダフッタカスタム設定のIDと名称のリスト</returns>
        internal static IList<KeyValuePair<Guid, string>> GetHeaderFooterCustomSettings()
        {
            IList<KeyValuePair<Guid, string>> result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName());

                IList<KeyValuePair<Guid, string>> list = null;

                // list is assigned in the delegate and read right after Run returns. A null list
                // would make OrderBy throw ArgumentNullException, which propagates to the caller.
                CDtSIEModelThread.Run(delegate
                {
                    list = DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraHeaderFooterDataAccessObject.GetHeaderFooterCustomSettingsIdNameList();
                });

                // Sorted by the name in Value with the default string comparer, and each GUID
                // stays paired with its name; for example, pairs named "Wide" and "Compact" come
                // back as "Compact", "Wide".
                result = new List<KeyValuePair<Guid, string>>(list.OrderBy(data => data.Value));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ヘッダフッタカスタム設定データをエクスポートします。
        /// </summary>
        /// <param name="i_exportFolderPath">エクスポート先のフォルダパス</param>
        /// <param name="i_guidList">GUIDリスト</param>
        internal static void ExportHeaderFooterCutomSettings(string i_exportFolderPath, IList<Guid> i_guidList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_exportFolderPath, i_guidList);

                CDtSIEModelThread.Run(delegate
                {
                    // Receives the folder rather than a file path; the calling export class builds
                    // the package from that folder afterwards.
                    DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraHeaderFooterDataAccessObject.ExportHeaderFooterCutomSettings(i_exportFolderPath, i_guidList);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ヘッダフッタカスタム設定データファイルをインポートします。
        /// </summary>
        /// <param name="i_importFolderPath">ヘッダフッタカスタム設定データのフォルダパス</param>
        /// <returns>インポート結果</returns>
        internal static CDtHeaderFooterCustomSettingsImportResult ImportHeaderFooterCustomSettings(string i_importFolderPath)
        {
            CDtHeaderFooterCustomSettingsImportResult importResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_importFolderPath);

                CDtSIEModelThread.Run(delegate
                {
                    // The result is returned unchanged; CDtHeaderFooterCustomSettingsImport reads
                    // its flags to decide the outcome and the message.
                    importResult = DesktopDocumentModel.BinderLibraryHandler.Extra.Element.CDtExtraHeaderFooterDataAccessObject.ImportHeaderFooterCustomSettings(i_importFolderPath);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterCustomSettingsModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }
            return importResult;
        }
    }
}
