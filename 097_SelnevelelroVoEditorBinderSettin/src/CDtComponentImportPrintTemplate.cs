/*
 * Imports print template files from a work folder. Import checks its arguments and has
 * getPrintTemplateList read every file with the template extension, dropping those equal to a
 * registered user template. It passes the rest to CDtPrintTemplateFacade.Import and appends the
 * imported file names to the favorite order. It then warns when there are too many favorites or
 * when a template comes from a newer version. Every failure is caught, logged, shown in a message
 * box owned by the given window and turned into an NG/Failed result, so callers read the outcome
 * from the returned CDtImportResult rather than from exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// パターンファイルのフォルダビュー、およびファイルのインポートを行うクラス
    /// </summary>
    static class CDtComponentImportPrintTemplate
    {
        #region Methods

        /// <summary>
        /// 印刷パターンファイルをインポートする。
        /// </summary>
        ///  <param name="i_ownerWindow">ダイアログの親ウインドウ。</param>
        ///  <param name="i_workFolderPath">作業フォルダのパス。</param>
        /// <returns>CDtImportResult</returns>
        internal static CDtImportResult Import(string i_workFolderPath, Window i_ownerWindow)
        {
            CDtImportResult importResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtComponentImportPrintTemplate." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);
                // Created before the argument checks so that each catch block has an object to
                // mark NG/Failed.
                importResult = new CDtImportResult();

                // A null window ends up in the ArgumentNullException catch below, whose message
                // box call has no owner and so shows nothing, but the result is still set to NG.
                if (i_ownerWindow == null) { throw new ArgumentNullException("i_ownerWindow"); }
                if (string.IsNullOrEmpty(i_workFolderPath)) { throw new ArgumentNullException("i_workFolderPath"); }

                // The warnings further down (favorite overflow, newer version) show messages but
                // leave this OK; only the catch blocks change it.
                importResult.Result = DtImportResultKinds.OK;
                importResult.Error = DtImportErrorType.None;

                // Receives only templates that equal no registered user template; when every file
                // is a duplicate it is empty, nothing is imported and the result stays OK.
                IList<CDtPrintTemplate> importPrintTemplateList;

                // チェックと除外リストの取得
                getPrintTemplateList(i_workFolderPath, out importPrintTemplateList);

                // 取り込み時のチェック処理
                if (importPrintTemplateList != null && importPrintTemplateList.Count > 0)
                {
                    // インポート実行
                    IList<CDtPrintTemplateImportResult> importResultList = CDtPrintTemplateFacade.Import(importPrintTemplateList);

                    // 取り込み結果を固有設定のファイルに保存する
                    if (importResultList != null)
                    {
                        // The current favorite order is read, each imported file name is appended
                        // at its end in result order, and the whole list is written back, so new
                        // templates follow the existing favorites.
                        IList<string> printTempletListOrder = CDtPrintTemplateFacade.GetFavoriteListOrder();
                        foreach (CDtPrintTemplateImportResult replaceFileInfo in importResultList)
                        {
                            printTempletListOrder.Add(replaceFileInfo.FileName);
                        }
                        CDtPrintTemplateFacade.UpdateFavoriteListOrder(printTempletListOrder);
                    }

                    // お気に入り登録上限数のチェック
                    if (CDtPrintTemplateFacade.IsOverMaxGadgetPrintTemplateListItem())
                    {
                        // お気に入りの上限数オーバメッセージを表示する
                        CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_BND_0247");
                    }

                    // バージョンチェック
                    if (importResultList != null)
                    {
                        // UpperVersion here triggers the newer-version warning. Its code is "W" +
                        // "BSI" + 3, that is "WBSI3".
                        if (importResultList.Any(i => i.VersionCompareResult == DtVersionCompareResult.UpperVersion))
                        {
                            // Shown once however many results report UpperVersion; the import has
                            // already completed at this point and the result stays OK.
                            CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_BND_0138", CDtCommonDefines.EditorNameString, "W" + CDtDefines.MODULE_ID + ((int)CDtDefines.ErrorCode.UpperVersionImortError));
                        }
                    }
                }

            }
            catch (CDtPrintTemplateFormatException ex)
            {
                // Format and version errors take the module ID and return code from the exception
                // itself, while the later catches build the code from this module's ID.
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "E" + ex._ModuleId + ex._ReturnCode);
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            catch (CDtVersionException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_BND_0112", CDtCommonDefines.EditorNameString, "E" + ex._ModuleId + ex._ReturnCode);
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            catch (CDtOverflowPrintTemplateException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Reported with a "W" prefix, yet like the other catches it marks the import as
                // failed.
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_BND_0109", "W" + ex._ModuleId + ex._ReturnCode);
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            catch (ArgumentNullException ex)
            {
                // Must stay before the ArgumentException catch because ArgumentNullException
                // derives from it; a null argument is shown as "EBSI1".
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "E" + CDtDefines.MODULE_ID + ((int)CDtDefines.ErrorCode.Null));
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Shown as "EBSI2".
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "E" + CDtDefines.MODULE_ID + ((int)CDtDefines.ErrorCode.ArgumentException));
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            catch (Exception ex)
            {
                // Anything else lands here and is shown as "EBSI0", including the
                // FileNotFoundException thrown when the folder holds no template file.
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxUtility.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "E" + CDtDefines.MODULE_ID + ((int)CDtDefines.ErrorCode.UnknownError));
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            finally
            {
                // Runs on every path, so the logged return reflects any NG set by a catch.
                CDtDefines.Logger.LogFunctionEnd("CDtComponentImportPrintTemplate." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }

            return importResult;
        }

        /// <summary>
        /// チェックと除外リストの取得
        /// </summary>
        /// <param name="i_workFolderPath">作業フォルダのパス</param>
        /// <param name="o_importPrintTemplateList">インポートする印刷テンプレートのリスト</param>
        /// <returns>登録済みのテンプレートと同じものが存在したかどうか</returns>
        private static bool getPrintTemplateList(string i_workFolderPath, out IList<CDtPrintTemplate> o_importPrintTemplateList)
        {
            bool isSameFileExist = false;
            o_importPrintTemplateList = new List<CDtPrintTemplate>();
            // Only non-preset templates are compared against, so a file that equals a preset is
            // still imported.
            var currentPrintTemplateList = CDtPrintTemplateFacade.GetUserList(DtGetTemplateItemMode.Full);

            string[] files = Directory.GetFiles(i_workFolderPath);
            // Array.Sort uses the default string comparison, so templates are loaded, and their
            // names later appended to the favorite order, in that sorted order.
            Array.Sort(files);

            string extention = CDtPrintTemplateFacade.GetPrintTemlateFileExtention();

            bool isFitFileType = false;
            foreach (var file in files)
            {
                string fileName = Path.Combine(i_workFolderPath, file);
                // An exact, case-sensitive comparison with ".iwbt"; any other file is skipped and
                // does not count toward isFitFileType.
                if (Path.GetExtension(fileName) != extention)
                {
                    continue;
                }

                //テンプレートを読み込む
                var result = CDtPrintTemplateFacade.GetItemFromPath(fileName, DtGetTemplateItemMode.Full);
                // The loaded template is completed before the comparison, so equality is judged on
                // the completed template rather than on the raw file.
                result = CDtPrintTemplateFacade.ComplementPrintTemplate(result);

                bool isExistTemplate = true;

                //現在登録されているテンプレート名がインポートテンプレートに存在しているか
                foreach (CDtPrintTemplate temp in currentPrintTemplateList)
                {
                    // One match with any registered template is enough to drop the file.
                    if (CDtPrintTemplateFacade.IsEqualsPrintTemplateForImportExport(result, temp))
                    {
                        isExistTemplate = false;
                        break;
                    }
                }

                //現在登録されているテンプレートに同じファイル名とインポートへ通知
                if(isExistTemplate)
                {
                    o_importPrintTemplateList.Add(result);
                }
                else
                {
                    isSameFileExist = true;
                }
                // Set for every file with the right extension, even a dropped duplicate, so a
                // folder holding only duplicates does not throw below.
                isFitFileType = true;
            }

            //存在しない
            if (isFitFileType == false)
            {
                // Thrown only when no file has the template extension; Import reports it through
                // its general catch.
                throw new FileNotFoundException();
            }

            return isSameFileExist;
        }
        #endregion // Methods
    }
}
