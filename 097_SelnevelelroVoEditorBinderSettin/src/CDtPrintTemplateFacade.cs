/*
 * Wraps calls to CDtPrintTemplateManager so that each runs through CDtSIEModelThread.Run on a
 * separate worker thread while the caller waits. Every method logs its start and end, stores the
 * manager's answer in a local assigned inside the lambda, and returns that local after Run has
 * finished, so the value is complete when read. An exception from the manager is rethrown on the
 * caller's thread by Run, skips the return, and leaves the end log showing the initial null, false
 * or empty value. Besides forwarding, the facade filters preset templates out of the user list,
 * supplies the template file extension, and compares the favorite count with the configured
 * maximum.
 */
using Selnevel.elroVo.Binder.PrintTemplate;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// 印刷テンプレートの管理クラスへのアクセスを行うクラス。
    /// </summary>
    class CDtPrintTemplateFacade
    {
        #region 印刷パターン管理情報を操作する処理

        /// <summary>
        /// テンプレートをインポートする。
        /// </summary>
        /// <param name="i_templateList">取り込みテンプレート</param>
        /// <returns></returns>
        public static IList<CDtPrintTemplateImportResult> Import(IList<CDtPrintTemplate> i_templateList)
        {
            // Stays null if the manager returns null; the importer then skips both the
            // favorite-order update and the version check.
            IList<CDtPrintTemplateImportResult> importResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_templateList);

                // Run blocks until the lambda has finished, so importResult is assigned before it
                // is logged and returned.
                CDtSIEModelThread.Run(() =>
                {
                    importResult = CDtPrintTemplateManager.Import(i_templateList);
                });

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }

            return importResult;
        }

        /// <summary>
        /// お気に入りの並び順を取得する。
        /// </summary>
        /// <returns>お気に入りの並び順</returns>
        public static IList<string> GetFavoriteListOrder()
        {
            IList<string> favoriteListOrder = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName());

                CDtSIEModelThread.Run(() =>
                {
                    // The importer calls Add on this list and passes it back to
                    // UpdateFavoriteListOrder, so the list returned here must accept additions.
                    favoriteListOrder = CDtPrintTemplateManager.GetFavoriteListOrder();
                });

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", favoriteListOrder);
            }

            return favoriteListOrder;
        }
        /// <summary>
        /// お気に入りの並び順を更新する。
        /// </summary>
        /// <param name="i_orderList">お気に入りの並び順</param>
        public static void UpdateFavoriteListOrder(IList<string> i_orderList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_orderList);

                CDtSIEModelThread.Run(() =>
                {
                    CDtPrintTemplateManager.UpdateFavoriteListOrder(i_orderList);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ユーザ用の印刷テンプレートリストを取得する。
        /// </summary>
        /// <param name="i_getMode"></param>
        /// <returns>ユーザ用の印刷テンプレートリスト</returns>
        public static ReadOnlyCollection<CDtPrintTemplate> GetUserList(DtGetTemplateItemMode i_getMode)
        {
            ReadOnlyCollection<CDtPrintTemplate> userTemplateList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_getMode);
                CDtSIEModelThread.Run(() =>
                {
                    var templateList = CDtPrintTemplateManager.GetList(i_getMode);
                    List<CDtPrintTemplate> list = new List<CDtPrintTemplate>();
                    foreach (CDtPrintTemplate item in templateList)
                    {
                        // Preset templates are left out, so the result holds only user templates;
                        // an empty manager list gives an empty collection, not null.
                        if (!item.IsPreset)
                        {
                            list.Add(item);
                        }
                    }
                    // Wrapping a new list means callers cannot change the manager's list through
                    // the returned collection.
                    userTemplateList = new ReadOnlyCollection<CDtPrintTemplate>(list);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", userTemplateList);
            }

            return userTemplateList;
        }

        /// <summary>
        /// 指定した印刷テンプレートファイルの情報を取得する。
        /// </summary>
        /// <param name="i_filePath">取得する印刷テンプレートファイル</param>
        /// <param name="i_getItemMode">取得するサムネイルとアイコンのフラグ</param>
        /// <returns>指定した印刷テンプレートファイルの情報</returns>
        public static CDtPrintTemplate GetItemFromPath(string i_filePath, DtGetTemplateItemMode i_getItemMode)
        {
            CDtPrintTemplate template = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_filePath, i_getItemMode);

                CDtSIEModelThread.Run(() =>
                {
                    // i_getItemMode selects how much of the template is read; the importer asks
                    // for Full.
                    template = CDtPrintTemplateManager.GetItemFromPath(i_filePath, i_getItemMode);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", template);
            }

            return template;
        }

        /// <summary>
        /// インポートされた印刷テンプレートが存在しない内容を補完する。
        /// </summary>
        /// <param name="i_printTemplate">補完する印刷テンプレート</param>
        /// <returns>補完された印刷テンプレート</returns>
        public static CDtPrintTemplate ComplementPrintTemplate(CDtPrintTemplate i_printTemplate)
        {
            CDtPrintTemplate complementPrintTemplate = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_printTemplate);

                CDtSIEModelThread.Run(() =>
                {
                    // The importer compares the completed template returned here, not the template
                    // as read from the file.
                    complementPrintTemplate = CDtPrintTemplateManager.ComplementPrintTemplate(i_printTemplate);
                });

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", complementPrintTemplate);
            }

            return complementPrintTemplate;
        }

        /// <summary>
        /// 印刷テンプレートファイルの拡張子に設定されている文字列を取得する。
        /// </summary>
        /// <returns>印刷テンプレートファイルの拡張子に設定されている文字列。</returns>
        public static string GetPrintTemlateFileExtention()
        {
            string extention = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName());

                CDtSIEModelThread.Run(() =>
                {
                    // A fixed string that includes the leading dot, so it can be compared directly
                    // with Path.GetExtension results.
                    extention = ".iwbt";
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", extention);
            }

            return extention;
        }

        /// <summary>
        /// 印刷パターン情報を比較する。
        /// </summary>
        /// <param name="i_sourcePrintTemplate">印刷パターン情報1</param>
        /// <param name="i_destPrintTemplate">印刷パターン情報2</param>
        /// <returns>
        /// TRUE：等しい印刷パターン情報である
        /// FALSE：等しい印刷パターン情報でない
        /// </returns>
        public static bool IsEqualsPrintTemplateForImportExport(CDtPrintTemplate i_sourcePrintTemplate, CDtPrintTemplate i_destPrintTemplate)
        {
            bool isEquals = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sourcePrintTemplate, i_destPrintTemplate);

                CDtSIEModelThread.Run(() =>
                {
                    // The importer drops a file at the first registered template for which this
                    // returns true.
                    isEquals = CDtPrintTemplateManager.IsEqualsPrintTemplateForImportExport(i_sourcePrintTemplate, i_destPrintTemplate);
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", isEquals);
            }

            return isEquals;
        }

        #endregion

        #region お気に入りに関する処理

        /// <summary>
        /// お気に入りの項目数が最大値を超えているかどうかを確認する。
        /// </summary>
        /// <returns>
        /// TRUE：超えている
        /// FALSE：超えていない
        /// </returns>
        public static bool IsOverMaxGadgetPrintTemplateListItem()
        {
            bool isOver = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateFacade." + CIwLogger.GetMethodName());

                CDtSIEModelThread.Run(() =>
                {
                    // Only favorites are counted, read in Normal mode.
                    var list = CDtPrintTemplateManager.GetFavoriteList(DtGetTemplateItemMode.Normal);
                    // Over means strictly greater: with a maximum of 20, 20 favorites give false
                    // and 21 give true; a null list gives false.
                    if (list != null && CDtPrintTemplateConfiguration.MaxGadgetItem < list.Count)
                    {
                        isOver = true;
                    }
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateFacade." + CIwLogger.GetMethodName(), "Return = {0}", isOver);
            }

            return isOver;
        }
        #endregion // お気に入りに関する処理
    }
}
