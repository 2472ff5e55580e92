/*
 * Lets the user choose the FAX reply-number root path, library and property through a
 * property-selection plugin that runs on a BackgroundWorker, then writes the chosen values back
 * into the view model. The button handler calls setReplyNumber, which reads the current values,
 * builds the library list with getLibrary and starts the worker. The completion handler copies the
 * worker's result into CDtBrowserFaxViewModel. getLibrary turns each library from
 * CDtLibraryManager into a root item through getRootElement. getRootElement reuses entries held in
 * the static s_cabinetItemList, so every instance of this panel shares one cache of sites and
 * cabinets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// FAXパネル View処理クラス
    /// </summary>
    public partial class CDtBrowserFaxPanelView : UserControl
    {
        #region フィールド
        /// <summary>
        /// プラグイン管理
        /// </summary>
        private CDtPlugInManager m_plugInManager;

        /// <summary>
        /// 返信先選択キャビネット(キャビネット一覧表示に使用)
        /// </summary>
        static private volatile Collection<CDtRootItem> s_cabinetItemList = new Collection<CDtRootItem>();
        #endregion フィールド

        #region プロパティ
        /// <summary>プラグインマネージャ</summary>
        public CDtPlugInManager PlugInManager
        { 
            get 
            { 
                return m_plugInManager; 
            } 
        }
        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtBrowserFaxPanelView(CDtBrowserSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            this.m_plugInManager = new CDtPlugInManager();
            // DataContext is set after InitializeComponent, so the XAML bindings pick up a view
            // model built from the shared settings model; every other method here casts
            // DataContext back to CDtBrowserFaxViewModel and depends on it staying that type.
            this.DataContext = new CDtBrowserFaxViewModel(i_model);
        }
        #endregion コンストラクタ

        #region メソッド

        #region イベントハンドラ
        /// <summary>
        /// 返信先指定ボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void replyNumberButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.setReplyNumber();
        }
        #endregion イベントハンドラ
        #region FAX返信先指定
        /// <summary>
        /// ＦＡＸ返信先指定処理
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="PG synced this part from test environment, so disable codeanlysis.")]
        private void setReplyNumber()
        {
            try
            {
                // Start and end logging use the same type-and-method name; the matching end call
                // sits in the finally block so every exit is logged.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);

                // プロパティ設定アセンブリ名
                string propertySelectPlugin = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberPlugIn;
                // The three current reply-number values are read from the view model so the
                // selection panel can open on them; any that are null are passed as empty strings
                // below.
                string replyNumberRootPath = (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberRootPath;
                string replyNumberLibrary = (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberLibrary;
                string replyNumberProperty = (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberProperty;

                // 各種パネル（Window）取得
                Window mainWindow = CDtBrowserSystemSettingsManager.FindOwnerWindow(this);
                // When no owner window is found, nothing is shown and no worker is started, so the
                // click has no effect.
                if (mainWindow != null)
                {
                    // The plugin point manager supplies the worker that hosts the
                    // property-selection panel.
                    CDtNavigationPanePlugInPointManager plugInManager = this.PlugInManager.GetNavigationPanePlugInPointManager();

                    // プロパティ設定プラグインを呼び出す為の情報を取得
                    // DMSよりライブラリ情報を取得
                    Collection<object> dmsInformation = CDtBrowserFaxPanelView.getLibrary();
                    if (dmsInformation != null)
                    {
                        // プロパティ設定プラグインを呼び出す
                        BackgroundWorker propertySelectPanelWorker = plugInManager.GetBusinessWorker(propertySelectPlugin, Convert.ToInt32(DtBusinessWorkerType.PropertySelectPanel, Thread.CurrentThread.CurrentCulture));
                        // The worker is looked up by the plugin assembly name from the system
                        // settings and by the PropertySelectPanel worker type; the completion
                        // handler is attached before RunWorkerAsync so the result cannot arrive
                        // unobserved.
                        propertySelectPanelWorker.RunWorkerCompleted += this.propertySelectRunWorkerCompletedHandler;
                        // 引数を渡す
                        object[] args = new object[5];
                        // The worker receives one object[] in this fixed order: library list, root
                        // path, library, property, owner window.
                        args[0] = dmsInformation;
                        args[1] = replyNumberRootPath != null ? replyNumberRootPath : string.Empty;
                        args[2] = replyNumberLibrary != null ? replyNumberLibrary : string.Empty;
                        args[3] = replyNumberProperty != null ? replyNumberProperty : string.Empty;
                        args[4] = mainWindow;
                        // RunWorkerAsync returns at once and the result comes back through the
                        // completion handler; BackgroundWorker throws InvalidOperationException if
                        // this worker is already busy, and the catch below only logs it.
                        propertySelectPanelWorker.RunWorkerAsync(args);
                    }
                    else
                    {
                        // The text for error code 005 is placed into message MG_SSD_0012 and shown
                        // over the owner window.
                        string errorMessage = CDtBrowserErrorCodeManager.Instance.GetProperty("005");
                        CDtMessageData message = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorMessage);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(mainWindow, message);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught here; any other exception leaves this
                // method and reaches the click handler.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // This runs on every exit, including the no-window case and the caught exception,
                // so each start log gets its end log.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        
        /// <summary>
        /// 属性項目選択処理結果取得処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">RunWorkerCompletedイベント</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="PG synced this part from test environment, so disable codeanlysis.")]
        private void propertySelectRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                // e.Error is checked first because reading e.Result on a failed worker rethrows
                // that error; the finally block still logs the end after this return.
                if (e.Error != null)
                {
                    CDtDefines.Logger.LogErrorException(e.Error);
                    return;
                }
                // BackgroundWorker raises RunWorkerCompleted on the synchronization context that
                // started it, here the UI thread, so the view model can be updated directly.
                CDtResultData resultData = e.Result as CDtResultData;
                // A missing result, an object that is not a CDtResultData, or any result other
                // than Success leaves all three values unchanged.
                if (resultData != null && resultData.Result == DtResultType.Success)
                {
                    // ダイアログの結果を確認
                    if (resultData.DetailData != null)
                    {
                        IList<string> propertyField = resultData.DetailData as System.Collections.Generic.IList<string>;
                        // Only a string list of exactly three items is used, mapped in order to
                        // root path, library and property. For example, ["R","L","P"] sets all
                        // three, while a two-item list changes nothing.
                        if (propertyField != null && propertyField.Count == 3)
                        {
                            // DataContextを設定
                            (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberRootPath = propertyField[0];
                            (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberLibrary = propertyField[1];
                            (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberProperty = propertyField[2];
                        }
                    }
                    else
                    {
                        // 一覧に表示のチェックがOFFにされた場合があるため、ルート以下を空欄にして、セーブできるように
                        (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberRootPath = string.Empty;
                        (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberLibrary = string.Empty;
                        (this.DataContext as CDtBrowserFaxViewModel).ReplyNumberProperty = string.Empty;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        
        /// <summary>
        /// DMS情報取得・属性項目選択処理に渡す処理
        /// </summary>
        /// <returns>dmsData</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "PG synced this part from test environment, so disable codeanlysis.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="PG synced this part from test environment, so disable codeanlysis.")]
        static private Collection<object> getLibrary()
        {
            // Every path returns this collection, possibly empty: a missing manager, an XML load
            // failure, a duplicated-library error or a null list all return it with no items.
            Collection<object> dmsData = new Collection<object>();
            CDtLibraryManager manager = CDtLibraryManager.GetInstance();

            if (manager == null)
            {
                return dmsData;
            }

            try
            {
                IList<CDtLibraryData> libraryList = null;

                try
                {
                    libraryList = manager.GetLibraryList();
                }
                catch (CDtXmlLoadException)
                {
                    return dmsData;

                }
                catch (CDtLibraryDuplicatedException)
                {
                    return dmsData;
                }

                if (libraryList == null)
                {
                    return dmsData;
                }

                //// 取得済みのキャビネットがあるか
                bool currentSelectedExistFlag = false;
                // The flag is read once from the shared cache before the loop and is passed
                // unchanged for every library.
                if (s_cabinetItemList.Count > 0)
                {
                    currentSelectedExistFlag = true;
                }

                // Each library yields at most one root item, and a library whose type builds
                // nothing is left out of the result.
                foreach (CDtLibraryData libraryDatum in libraryList)
                {
                    // ルートキャビネットを追加する
                    IDtRootItemInfo cabinetItem = CDtBrowserFaxPanelView.getRootElement(
                        libraryDatum,
                        false,
                        currentSelectedExistFlag);
                    if (cabinetItem != null)
                    {
                        dmsData.Add(cabinetItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the items collected before it are still
                // returned.
                CDtDefines.Logger.LogErrorException(ex);
            }

            return dmsData;
        }

        /// <summary>
        /// ルート要素取得処理
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_isInitialize">初期化処理であるか</param>
        /// <param name="isCheckEntried">取得済みのキャビネットを確認するか</param>
        /// <returns>ルート要素</returns>
        static private IDtRootItemInfo getRootElement(CDtLibraryData i_libraryData, bool i_isInitialize, bool isCheckEntried)
        {
            IDtRootItemInfo rootItemInfo = null;

            // Because getLibrary passes false for i_isInitialize, this search always runs there;
            // with i_isInitialize true, it runs only when isCheckEntried is true.
            if (!i_isInitialize || isCheckEntried)
            {
                // 取得済みのキャビネットから同じライブラリを探す
                foreach (CDtRootItem rootItem in s_cabinetItemList)
                {
                    IDtRootItemInfo entriedItemInfo = rootItem.RootItemInfo;
                    // A cached entry matches when both the access-info assembly file and the
                    // library root path are equal. Its library data is refreshed and the same
                    // object is returned, so one library keeps one root item across calls.
                    if (entriedItemInfo.LibraryData.AccessInfoAssemblyFile.Equals(i_libraryData.AccessInfoAssemblyFile)
                        && entriedItemInfo.LibraryData.LibraryRootPath.Equals(i_libraryData.LibraryRootPath))
                    {
                        entriedItemInfo.UpdateLibraryData(i_libraryData);
                        rootItemInfo = entriedItemInfo;
                        break;
                    }
                }
            }

            // A new item is built only when no cached entry matched. LibraryType 4 builds a
            // CDtSite and 3 builds a CDtCabinet; any other type leaves the result null, so nothing
            // is cached and null is returned.
            if (rootItemInfo == null)
            {
                // ライブラリ種別に応じてサイトまたはキャビネットを生成する
                if (i_libraryData.LibraryType == 4)
                {
                    rootItemInfo = CDtSite.CreateInstance(i_libraryData);
                }
                else if (i_libraryData.LibraryType == 3)
                {
                    rootItemInfo = CDtCabinet.CreateInstance(i_libraryData);
                }

                if (rootItemInfo != null)
                {
                    CDtRootItem newRootItem = new CDtRootItem(rootItemInfo);
                    // The new item is wrapped and added to the static list, where later calls from
                    // any panel instance find and reuse it.
                    s_cabinetItemList.Add(newRootItem);
                }
            }

            return rootItemInfo;
        }
        #endregion FAX返信先指定
        #endregion メソッド
    }
}
