/*
 * Static helpers that drive the cabinet dialogs for saving and opening documents.
 * GetCabinetSaveAsFilePath prepares a save dialog from the view model, shows it on the owner
 * window's dispatcher, and returns the chosen path, file data and optional PDF settings. DownLoad,
 * RunSave and Finalize each create a CDtCabinetDialogUtility and forward to its synchronous
 * method, returning its CDtResultData. The static methods use no instance state. The constructor
 * is private, so instances cannot be created from outside the class.
 */
using System;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections.Specialized;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.DMS
{
    /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtLibraryAccessor"]/overview/*'/>
    internal class CDtLibraryAccessor : IDisposable 
    {
        #region Construnctor
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtLibraryAccessor"]/privateConstructor/*'/>
        private CDtLibraryAccessor()
        {
            // The constructor only logs entry and exit, under the class and method names obtained
            // through reflection.
            string className = MethodBase.GetCurrentMethod().DeclaringType.Name;
            string methodName = MethodBase.GetCurrentMethod().Name;

            CDtDefines.Logger.LogFunctionStart(className + "." + methodName);
            
            try
            {

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(className + "." + methodName);
            }
        }        
        #endregion

        #region Property
        /// <summary>
        /// キャビネット保存した場合のパスを保持（参照パス用）
        /// </summary>
        public string LastSavedCabinetPath { get; set; }
        #endregion

        #region Method : Static

        /// <summary>
        /// キャビネットの別名保存の際に、指定したフォーマット設定の文字列に基づく
        /// ファイルのダイアログを表示し、選択されたファイルのフルパスを出力する
        /// </summary>
        /// <param name="filterStr">ファイルのフォーマットを示す文字列。</param>
        /// <param name="filterIndex">ファイルのフォーマット文字列のインデックス。</param>
        /// <returns>ファイルダイアログで保存が選択された場合はtrue。</returns>
        internal static bool GetCabinetSaveAsFilePath(
            CDtCommonStatusViewModel commonStatusViewModel, out string o_SaveFilePath,out CDtLibraryFileData o_libraryFileData, out CDtPdfSettingsData o_pdfSettingdata, string filterStr, int filterIndex, string extension, bool canEncryptOperation)
        {
            #region ローカル変数
            // Starts as true and is set to false only when the dialog is not confirmed. If an
            // exception is thrown, the finally block logs whatever value it holds at that point.
            bool retValue = true ;
            CDtSaveFileDialog saveCabinetFileDialog = null;
            #endregion
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // ダイアログのタイトル用文字列取得
                string dialogTitle = System.Windows.Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as String;
                // ダイアログ作成
                saveCabinetFileDialog = new CDtSaveFileDialog(dialogTitle);
                #region ファイルオープンのダイアログの設定
                //  フォーマット設定
                saveCabinetFileDialog.FileType = filterStr;
                // フォーマットインデックス設定
                saveCabinetFileDialog.FileTypeIndex = filterIndex;
                // パス設定
                saveCabinetFileDialog.SelectedPath = commonStatusViewModel.UserOperation.LastSavedCabinetPath;
                // 詳細設定の追加
                saveCabinetFileDialog.AddDetailSettingsDataList(CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null));
                saveCabinetFileDialog.CanEncryptOperation = canEncryptOperation;
                // 保存ダイアログのタイトル設定
                saveCabinetFileDialog.Title =System.Windows.Application.Current.FindResource("GL_ITE_1016_0001") as string;
                string documentFileName = "";
                // ファイル名設定
                documentFileName = CDtDocumentNameCreator.MakeNewFileName(commonStatusViewModel.DocumentViewModel.DocumentModel) + extension;
                // The proposed name is the name made from the current document model, followed by
                // the extension text exactly as passed in.
                saveCabinetFileDialog.FileName = documentFileName;
                #endregion
                // メインウィンドウを取得
                System.Windows.Window owner = CDtUIUtility.GetCurrentThreadWindow();
                // Results are collected in locals because a lambda cannot capture out parameters.
                // They are copied to the out parameters after Invoke returns.
                string saveFilePath = "";
                CDtLibraryFileData libraryFileData = null;
                CDtPdfSettingsData pdfSettingdata = null;
                // Dispatcher.Invoke runs the dialog synchronously on the owner window's thread, so
                // the locals are filled before the next statement runs.
                owner.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    // ファイルダイアログから、選択されたファイルのフルパスを取得する。
                    if (saveCabinetFileDialog.ShowBrowserDialog(owner) == DtBrowserDialogResult.OK)
                    {
                        saveFilePath = saveCabinetFileDialog.SaveFilePath;
                        libraryFileData = saveCabinetFileDialog.GetFileData();
                        // 拡張子がPDF
                        if (saveCabinetFileDialog.IsExecutedDetailSetting && saveFilePath.IsMatchExtension(".pdf"))
                        {
                            // PDF settings are returned only when the detail settings were opened
                            // and the chosen path has a .pdf extension. The as cast yields null if
                            // the settings are of another type.
                            pdfSettingdata = saveCabinetFileDialog.DetailSettingsData as CDtPdfSettingsData;
                        }
                        else
                        {
                            pdfSettingdata = null;
                        }
                        retValue = true;
                    }
                    else
                    {
                        // On cancel the path is empty, the file data is null and the method
                        // returns false.
                        saveFilePath = "";
                        libraryFileData = null;
                        retValue = false;
                    }
                    
                }));
                o_SaveFilePath = saveFilePath;
                o_libraryFileData = libraryFileData;
                o_pdfSettingdata = pdfSettingdata;
            }
            catch(Exception e)
            {
                // Only the path out parameter is set before rethrowing, so the caller receives the
                // exception rather than a false result.
                CDtDefines.Logger.LogErrorException(e);
                o_SaveFilePath = "";
                throw;
            }
            finally
            {
                // Dispose
                if (saveCabinetFileDialog != null)
                {
                    // The dialog is disposed on every exit: after a confirmed choice, after a
                    // cancel, or after an exception.
                    saveCabinetFileDialog.Dispose();
                    saveCabinetFileDialog = null;
                }
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }                       
        /// <summary>
        /// キャビネットで、APIのDownLoadを行う
        /// </summary>
        /// <param name="owner">オーナーウィンドウ</param>
        /// <param name="openFileDialog">Open対象を選択しているダイアログ</param>
        internal static CDtResultData DownLoad(Window owner, CDtOpenFileDialog openFileDialog)
        {
            // Reads the selected file's data from the open dialog and forwards it to the overload
            // below.
            return DownLoad(owner, openFileDialog.GetFileData());
        }
        /// <summary>
        /// キャビネットで、APIのDownLoadを行う
        /// </summary>
        /// <param name="owner">オーナーウィンドウ</param>
        /// <param name="libraryFileData">Open対象のファイルデータ</param>
        internal static CDtResultData DownLoad(System.Windows.Window owner, CDtLibraryFileData libraryFileData)
        {
            CDtResultData resultData = null;
            using (CDtCabinetDialogUtility diagUtil = new CDtCabinetDialogUtility())
            {
                // The using block disposes the utility once the synchronous download has returned.
                resultData = diagUtil.RunDownloadSync(owner, libraryFileData);
            }

            return resultData;
        }
        /// <summary>
        /// キャビネットへの保存を行う
        /// </summary>
        /// <param name="IsSaveAs">別名保存かどうか</param>
        /// <param name="owner">オーナーウィンドウ</param>
        /// <param name="libraryFileData">保存対象のファイルデータ</param>
        internal static CDtResultData RunSave(bool IsSaveAs,Window owner, CDtLibraryFileData libraryFileData, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtPDFThumbnailSet pdfThumbnailSet)
        {
            CDtResultData resultData = null;
            CDtCabinetDialogUtility diagUtil = new CDtCabinetDialogUtility();
            // IsSaveAs selects RunSaveAsSync or RunSaveSync. Both receive the same annotation text
            // list, annotation flag, total page count and PDF thumbnail set.
            if (IsSaveAs)
            {
                resultData = diagUtil.RunSaveAsSync(owner, libraryFileData,i_annotationTextList,i_hasAnnotation,i_totalPageNum,pdfThumbnailSet);
            }
            else
            {
                resultData = diagUtil.RunSaveSync(owner, libraryFileData,i_annotationTextList,i_hasAnnotation,i_totalPageNum, pdfThumbnailSet);
            }
            return resultData;
        }
        /// <summary>
        /// キャビネットの終了処理を行う
        /// </summary>
        /// <param name="owner">オーナーウィンドウ</param>
        /// <param name="libraryFileData">対象のファイルデータ</param>
        /// <param name="isModified">変更されているかどうか</param>
        internal static CDtResultData Finalize(Window owner, CDtLibraryFileData libraryFileData, bool isModified)
        {
            CDtCabinetDialogUtility diagUtil = new CDtCabinetDialogUtility();
            // The owner, file data and modified flag are forwarded unchanged, and the utility's
            // result is returned as is.
            return diagUtil.Finalize(owner,libraryFileData, isModified);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) does nothing in this class; being virtual, it is the point where a
            // derived class can release resources before SuppressFinalize is called.
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
