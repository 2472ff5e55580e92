/*
 * Runs the fax library removal on a BackgroundWorker thread and reports a CDtResultData through
 * the DoWork result. The constructor wires the DoWork handler, which routes removeFaxLibrary
 * through LogicViewModel.Agent.Invoke. removeFaxLibrary asks CDtFaxLibraryManager to remove the
 * cabinet found by CDtFaxLibraryDeleteCommand.GetFaxLibraryCabinet and maps the outcome to
 * Success, Cancel or Failure. Unless the outcome is Cancel, it then disconnects the cabinet on a
 * second worker, drops cached and grid-format data, asks the business logic to remove the root
 * item, deletes three settings files and saves the condition settings with the registered flag
 * cleared. NavigationPanePlugInPointManager must be set before the worker runs, because the
 * root-item removal passes it on.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.DMS;
    
    /// <summary>
    /// ワーカースレッドで動作する「FaxLibrary削除」の処理本体のクラスです。 
    /// </summary>
    public class CDtFaxLibraryDeleteBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// UI要素登録PlugInポイント管理クラスのプロパティです。 
        /// </summary>
        public CDtNavigationPanePlugInPointManager NavigationPanePlugInPointManager
        {
            // Set by CDtFaxLibraryDeleteCommand right after construction, and read only when
            // removeFaxLibrary asks the business logic to remove the fax root item.
            get;
            set;
        }

        /// <summary>
        /// CDtFaxLibraryDeleteBusinessWorkerクラスの新しいインスタンスを初期化します。  
        /// </summary>
        public CDtFaxLibraryDeleteBusinessWorker()
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + 
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    null);

                // Because DoWork is wired here, the owning command only has to call
                // RunWorkerAsync.
                this.DoWork += new DoWorkEventHandler(this.doFaxLibraryDeleteWorkEventHandler);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + 
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    null);
            }
        }

        /// <summary>
        /// Gives removeFaxLibrary a concrete delegate type, so it can be passed to Agent.Invoke as
        /// a delegate object.
        /// </summary>
        private delegate CDtResultData RemoveFaxLibraryDelegate();

        /// <summary>
        /// FaxLibraryをライブラリ廃棄処理（doFaxLibraryDeleteWorker の処理）に関するEventHandlerです。 
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void doFaxLibraryDeleteWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created up front so the finally block always has an object to store in e.Result and
            // to log, even when Invoke throws.
            CDtResultData ret = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                RemoveFaxLibraryDelegate removeFaxLibraryDelegate = removeFaxLibrary;
                // The object returned by Invoke is the CDtResultData built by removeFaxLibrary.
                ret = this.LogicViewModel.Agent.Invoke(removeFaxLibraryDelegate) as CDtResultData;
            }
            finally
            {
                e.Result = ret;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + 
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), 
                    "Result = {0}", 
                    ret.Result);
            }
        }

        /// <summary>
        /// Faxライブラリを削除します。
        /// </summary>
        /// <returns>戻り値データです。</returns>
        private CDtResultData removeFaxLibrary()
        {
            // 処理結果の初期値の設定
            CDtResultData resultValue = new CDtResultData();
            // Starts as Failure, so a missing cabinet or missing LibraryData leaves the result at
            // Failure without RemoveLibrary being called.
            resultValue.Result = DtResultType.Failure;

            CDtCabinet faxCabinet = null;

            try
            {
                CDtFaxLibraryManager manager = CDtFaxLibraryManager.GetFaxInstance();
                // Returns null unless the fax folder tab has exactly one navigation node whose
                // logical root is a CDtCabinet.
                faxCabinet = CDtFaxLibraryDeleteCommand.GetFaxLibraryCabinet(this.LogicViewModel);

                //ライブラリ廃棄処理
                if (faxCabinet != null && faxCabinet.LibraryData != null)
                {
                   // A false return from RemoveLibrary is mapped to Cancel in the else branch.
                   if (manager.RemoveLibrary(this.OwnerWindowInfo.OwnerWindow, faxCabinet.LibraryData))
                   {
                        // 処理成功
                        resultValue.Result = DtResultType.Success;
                    }
                   else
                   {
                       // Cancel is the only outcome that skips all of the cleanup after the try
                       // block.
                       resultValue.Result = DtResultType.Cancel;
                   }
                }

            }
            catch (Exception e)
            {   // 処理失敗
                // The exception is logged and not rethrown, so the cleanup below still runs for
                // this Failure.
                CDtDefines.Logger.LogErrorException(e);
                resultValue.Result = DtResultType.Failure;
            }

            // キャンセル以外の場合に、ライブラリに対する処理を行う
            if(!DtResultType.Cancel.Equals(resultValue.Result))
            {
                // Failure can arrive with no cabinet, for example when none was found. The
                // cabinet-specific steps are then skipped, but the settings files are still
                // deleted and the registered flag is cleared.
                if (faxCabinet != null)
                {
                    // FaxLibraryの切断をバックグランドで行う
                    if (faxCabinet.IsConnected)
                    {
                        // The disconnect is handed to a separate worker, with the cabinet as its
                        // argument, so this method does not wait for it.
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            worker.DoWork += this.disconnectLibraryDoWorkEventHandler;
                            worker.RunWorkerAsync(faxCabinet);
                        }
                    }

                    // CacheItems内のLibraryDataの削除
                    CDtUserSettings.ClearFaxLibraryXmlDocument();

                    // ListViewFormatDictionaryの情報の削除
                    IList<CDtLibraryData> libData = new List<CDtLibraryData>();
                    // Both grid-format removals take a list, so the single LibraryData is wrapped
                    // in one.
                    libData.Add(faxCabinet.LibraryData);
                    // The first call removes formats for the FaxLibrary grid type, and the second
                    // uses the overload without a grid type.
                    this.CabinetPlugInDataManager.CabinetGridViewManager.RemoveListViewFormatDictionary(faxCabinet.CabinetUniqueData, libData, DtGridViewType.FaxLibrary);
                    this.CabinetPlugInDataManager.CabinetGridViewManager.RemoveListViewFormatDictionary(faxCabinet.CabinetUniqueData, libData);

                    // BusinessLogicへの通知
                    RemoveRootItemDelegate removeTreeDelegate = CDtGetInitialDataMethodRemoveRootItemArgument.RemoveRootItem;
                    // Arguments are passed positionally to RemoveRootItem: the plug-in manager,
                    // the library data, then the fax folder tab id.
                    this.LogicViewModel.Agent.Invoke(removeTreeDelegate, new object[] { NavigationPanePlugInPointManager, faxCabinet.LibraryData, DtTabId.FaxFolderTab });
                }

                // 設定ファイルの削除
                List<string> filelist = new List<string>();
                // Paths are built by plain concatenation, so the path constants must supply any
                // separators.
                filelist.Add(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_FAXLIBRARY_XML_FILE_PATH);
                filelist.Add(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.FILELISTVIEW_FOLDER_NAME + "FileListViewFaxColumnInfo.xml");
                filelist.Add(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.FILELISTVIEW_FOLDER_NAME + "RecipientListColumnInfo.xml");
                foreach (string deleteFileName in filelist)
                {
                    // Each deletion has its own try, so a failure on one file still lets the other
                    // files be attempted.
                    try
                    {
                        // Files that are already absent are skipped rather than treated as errors.
                        if (System.IO.File.Exists(deleteFileName))
                        {
                            System.IO.File.Delete(deleteFileName);
                        }
                    }
                    catch (ArgumentException argException)
                    {
                        // Logged only; the result set above is left unchanged.
                        CDtDefines.Logger.LogErrorException(argException);
                    }
                    catch (IOException ioException)
                    {
                        CDtDefines.Logger.LogErrorException(ioException);
                    }
                }

                // FaxLibraryの登録済みステータスをfalseにする
                CDtUserSettings.FaxLibraryConditionXmlDocument.IsRegisteredFaxLibrary = false;

                // 検索条件設定ファイルへの書き込み
                CDtUserSettings.SaveFaxLibraryConditionSettingFile();
             }


            // Success means RemoveLibrary returned true. Failure covers both an exception and a
            // missing cabinet, and in both cases cleanup has already run.
            return resultValue;
        }

        /// <summary>
        /// 切断処理を別スレッドで実行します。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void disconnectLibraryDoWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Only an argument usable as IDtRootItemInfo is disconnected; any other argument
                // does nothing.
                IDtRootItemInfo root = e.Argument as IDtRootItemInfo;
                if (root != null)
                {
                    // 切断実行
                    root.Disconnect();
                }
            }
            catch (Exception ex)
            {
                // No completion handler is attached to this worker, so errors are logged and
                // swallowed here.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
    }
}
