/*
 * Shows a dialog for one extraction setting, in which the user picks a cabinet, one of its
 * plain-text properties, and a regular expression with a description and a case option. The
 * constructor unpacks a positional object array, which may carry an existing setting; its presence
 * switches the dialog from create mode to edit mode. After the first render, a known root path
 * starts the supplied BackgroundWorker, whose completion handler fills the property list;
 * otherwise the cabinet box shows a placeholder until the user browses for a cabinet. The worker
 * field is shared under a lock on the dialog by the start, completion, closing and Dispose paths,
 * and closing is refused while the worker is busy. OK first checks that the pattern parses, then
 * copies the cabinet address and property id onto the public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 캐비넷 추출 설정 화면
    /// </summary>
    public sealed partial class CDtExtractDataSettingDialog : Selnevel.elroVo.Browser.Common.CDtDialogBase, IDisposable
    {
        #region Private Field

        /// <summary>
        /// ルートフォルダパス
        /// </summary>
        private string m_rootPath = string.Empty;

        /// <summary>
        /// キャビネット最新化ワーカー
        /// </summary>
        private BackgroundWorker m_setCabinetWorker;

        #endregion

        #region Public Property

        /// <summary>
        /// 選択フォルダパス
        /// </summary>
        public string SelectedRootPath
        {
            get
            {
                // Falls back to SelectedCabinetPath when no root path was stored, so an edit that
                // supplies only a library path still counts as having a root; for example,
                // m_rootPath "" with SelectedCabinetPath "X" returns "X".
                if (string.IsNullOrEmpty(this.m_rootPath))
                {
                    return this.SelectedCabinetPath;
                }

                return this.m_rootPath;
            }
            // Stores the value as given; assigning null or empty turns the fallback to
            // SelectedCabinetPath back on.
            set { this.m_rootPath = value; }
        }

        /// <summary>
        /// 選択キャビネットパス
        /// </summary>
        public string SelectedCabinetPath { get; set; }

        /// <summary>
        /// 選択プロパティID
        /// </summary>
        public string SelectedPropertyId { get; set; }

        /// <summary>
        /// 選択キャビネット
        /// </summary>
        public Selnevel.elroVo.Browser.Common.IDtViewItemInfo SelectedCabinet
        {
            get
            {
                // Reads the wrapper that updateTextPropertyList puts into m_cabinetBox; the
                // placeholder wrapper has a null Cabinet, so this returns null both for the
                // placeholder and for any other content.
                var cabinetBoxData = this.m_cabinetBox.Content as CDtCabinetBoxData;
                if (cabinetBoxData != null)
                {
                    return cabinetBoxData.Cabinet;
                }

                return null;
            }
        }

        /// <summary>
        /// 選択プロパティ
        /// </summary>
        [CLSCompliant(false)]
        public Selnevel.elroVo.Common.Data.CDtItemProperty SelectedProperty
        {
            // Null when nothing is selected or the selected item is not a CDtItemProperty.
            get { return this.m_propertyBox.SelectedItem as Selnevel.elroVo.Common.Data.CDtItemProperty; }
        }

        /// <summary>
        /// 正規表現説明
        /// </summary>
        public string RegexDescription
        {
            get { return this.m_regexDescriptionTextBox.Text; }
            set { this.m_regexDescriptionTextBox.Text = value; }
        }

        /// <summary>
        /// 正規表現パターン
        /// </summary>
        public string RegexPattern
        {
            get { return this.m_regexPatternTextBox.Text; }
            set { this.m_regexPatternTextBox.Text = value; }
        }

        /// <summary>
        /// 正規表現の大文字小文字を区別する
        /// </summary>
        public bool RegexClassifyCase
        {
            get
            {
                // IsChecked is a nullable bool; both the indeterminate (null) state and false map
                // to false.
                if (this.m_regexClassifyCaseCheckBox.IsChecked.HasValue)
                {
                    if (this.m_regexClassifyCaseCheckBox.IsChecked.Value)
                    {
                        return true;
                    }
                }

                return false;
            }

            set { this.m_regexClassifyCaseCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// キャビネット最新化ワーカー
        /// </summary>
        public BackgroundWorker SetCabinetWorker
        {
            get { return this.m_setCabinetWorker;  }
            set
            {
                if (value == null)
                {
                    value = Common.CDtBrowserUtility.ValidateArgument<BackgroundWorker>(value, "value"); // コード分析警告回避
                }

                this.m_setCabinetWorker = value;
                // Every assignment adds the completion handler once more, so the handler runs once
                // for each time a given worker has been assigned here.
                this.m_setCabinetWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.setCabinetRunWorkerCompletedEventHandler);
            }
        }

        /// <summary>
        /// ルートリスト
        /// </summary>
        public IList<Selnevel.elroVo.Browser.Common.IDtViewItemInfo> RootItems { get; private set; }

        /// <summary>
        /// 新規作成フラグ
        /// </summary>
        public bool IsCreate { get; set; }

        /// <summary>
        /// Text型Property取得デリゲート
        /// </summary>
        [CLSCompliant(false)]
        public TextPropertyListGetDelegate BasicTextPropertyListGetDelegate { get; set; }

        /// <summary>
        /// Text型Property取得デリゲート
        /// </summary>
        [CLSCompliant(false)]
        public TextPropertyListGetDelegate ExtendTextPropertyListGetDelegate { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtExtractDataSettingDialog(Selnevel.elroVo.Browser.Common.CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                // 関数開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // コンポーネント初期化
                this.InitializeComponent();
#pragma warning disable 252,253

                // IndividualData must be an object array with fixed slots: 0 root items, 1
                // existing extraction settings, 2 worker, 3 basic property delegate, 4 extended
                // property delegate. Slots up to index 4 are read without a length check, so the
                // array needs at least five entries. Each slot is cast with as, so a slot of the
                // wrong type is simply skipped.
                object[] data = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
                if (data != null)
                {
                    IList<Selnevel.elroVo.Browser.Common.IDtViewItemInfo> rootItems = data[0] as IList<Selnevel.elroVo.Browser.Common.IDtViewItemInfo>;
                    if (rootItems != null)
                    {
                        this.RootItems = rootItems;
                    }
                    
                    Common.CDtExtractSettingsData extractData = data[1] as Common.CDtExtractSettingsData;
                    // Settings present means edit mode; each text field is copied only when it is
                    // non-null, so the controls keep their current values for missing fields.
                    if (extractData != null)
                    {
                        if (extractData.RootPath != null)
                        {
                            this.SelectedRootPath = extractData.RootPath;
                        }

                        if (extractData.LibraryPath != null)
                        {
                            this.SelectedCabinetPath = extractData.LibraryPath;
                        }

                        if (extractData.PropertyId != null)
                        {
                            this.SelectedPropertyId = extractData.PropertyId;
                        }

                        if (extractData.RegexDescription != null)
                        {
                            this.RegexDescription = extractData.RegexDescription;
                        }

                        if (extractData.RegexPattern != null)
                        {
                            this.RegexPattern = extractData.RegexPattern;
                        }

                        // Copied unconditionally because it is a non-nullable bool.
                        this.RegexClassifyCase = extractData.RegexClassifyCase;
                        this.IsCreate = false;
                        // The title changes only in edit mode; if the resource key is missing,
                        // TryFindResource yields null and the title becomes null.
                        this.Title = this.TryFindResource("GL_FLV_0056_0002") as string;
                    }
                    else
                    {
                        // No settings object in slot 1 means a new setting; IsCreate later chooses
                        // the folder browser's title.
                        this.IsCreate = true;
                    }

                    // Going through the SetCabinetWorker property, rather than the field, is what
                    // hooks the completion handler that fills the property list.
                    BackgroundWorker setCabinetWorker = data[2] as BackgroundWorker;
                    if (setCabinetWorker != null)
                    {
                        this.SetCabinetWorker = setCabinetWorker;
                    }

                    TextPropertyListGetDelegate basicPropertyListGetDelegate = data[3] as TextPropertyListGetDelegate;
                    if (basicPropertyListGetDelegate != null)
                    {
                        this.BasicTextPropertyListGetDelegate = basicPropertyListGetDelegate;
                    }

                    TextPropertyListGetDelegate extendPropertyListGetDelegate = data[4] as TextPropertyListGetDelegate;
                    if (extendPropertyListGetDelegate != null)
                    {
                        this.ExtendTextPropertyListGetDelegate = extendPropertyListGetDelegate;
                    }
                }
            }
            finally
            {
                // 関数終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region Window Event Handler

        /// <summary>
        /// Loadedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void windowLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // 関数開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 参照ボタンにフォーカスをセットする
                this.m_referenceButton.Focus();
            }
            finally
            {
                // 関数終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ContentRenderedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void windowContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            // Uses the property, so a stored cabinet path alone is enough to start the
            // asynchronous load; with neither path set, updateTextPropertyList(null) shows the
            // placeholder entry and an empty property list.
            if (!string.IsNullOrEmpty(this.SelectedRootPath))
            {
                this.setDefaultCabinetAsync();
            }
            else
            {
                this.updateTextPropertyList(null);
            }

        }

        /// <summary>
        /// Closingイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void windowClosingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            // Shares one lock with Dispose, setDefaultCabinetAsync and the completion handler, so
            // the busy check and the disposal cannot interleave with those paths.
            lock (this)
            {
                if (this.m_setCabinetWorker != null)
                {
                    // While the worker runs, the close is cancelled and Dispose is skipped, so OK
                    // and Cancel also leave the dialog open until loading ends.
                    if (this.m_setCabinetWorker.IsBusy)
                    {
                        // キャビネット最新化処理中の場合はウィンドウを閉じない
                        i_e.Cancel = true;
                        return;
                    }

                    // The completion handler clears the field, so after a finished load the field
                    // is null here and only a worker that never started is disposed.
                    this.m_setCabinetWorker.Dispose();
                }
            }

            // １回しか呼ばれないのでコード分析の警告を回避
            this.Dispose();
        }
        #endregion

        #region UI Event Handler

        /// <summary>
        /// [参照]ボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void referenceButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Declared outside the try so the finally block can dispose the browser dialog even if
            // showing it throws.
            Selnevel.elroVo.Browser.BrowserLib.CDtFolderBrowserDialog folderDialog = null;

            try
            {
                // ブラウザフォルダ参照ダイアログ
                folderDialog = new Selnevel.elroVo.Browser.BrowserLib.CDtFolderBrowserDialog(Selnevel.elroVo.Browser.Common.DtBrowserType.Extraction);
                // Picks one of two resource titles by IsCreate; a missing resource leaves the
                // title null.
                folderDialog.Title = (IsCreate ? this.TryFindResource("GL_FLV_0057_0001") : this.TryFindResource("GL_FLV_0057_0002")) as string;
                folderDialog.Icon = this.Icon;

                // 初期ディレクトリ
                var cabinetBoxData = this.m_cabinetBox.Content as CDtCabinetBoxData;
                // Seeds the browser only when a real cabinet is shown; it reads the field, not
                // SelectedRootPath, so a missing root falls back to the cabinet's own address
                // rather than the stored cabinet path.
                if (cabinetBoxData != null && cabinetBoxData.Cabinet != null)
                {
                    folderDialog.InitialDirectory = cabinetBoxData.Cabinet.Address;
                    folderDialog.SelectedRootDirectoryPath = string.IsNullOrEmpty(m_rootPath) ? cabinetBoxData.Cabinet.Address : m_rootPath;
                }

                if (folderDialog.ShowBrowserDialog(this) == Selnevel.elroVo.Browser.Common.DtBrowserDialogResult.OK)
                {
                    // 選択されたビューを取得する
                    var selectedViewInfo = folderDialog.SelectedViewItemInfo;
                    if (selectedViewInfo != null)
                    {
                        // The root path is stored before the refresh, and it stays stored even if
                        // the property check below resets the cabinet box.
                        this.SelectedRootPath = folderDialog.SelectedRootDirectoryPath;
                        this.updateTextPropertyList(selectedViewInfo);
                        // An empty list after the refresh means no property passed the text
                        // filter; the message is shown, the cabinet box reverts to the
                        // placeholder, and focus returns to the browse button so the user can
                        // choose again.
                        if (m_propertyBox.Items.Count == 0)
                        {
                            // プロパティ取得処理失敗
                            var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0336", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
                            Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                            this.updateTextPropertyList(null);
                            if (!this.m_referenceButton.IsFocused)
                            {
                                this.m_referenceButton.Focus();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (folderDialog != null)
                {
                    // Disposed on every path, including cancel and failure, because the browser
                    // dialog is created anew on each click.
                    folderDialog.Dispose();
                    folderDialog = null;
                }
            }
        }

        /// <summary>
        /// プロパティコンボボックスのオブジェクトが選択されたときにイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void propertyBoxSelectionChangedEventHandler(object i_sender, System.Windows.Controls.SelectionChangedEventArgs i_e)
        {
            // Changing the selection, including losing it when the list is cleared, re-evaluates
            // whether OK may be enabled.
            this.setDialogEnable();
        }

        /// <summary>
        /// 正規表現のテキストが変更されたときに処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void regexPatternTextBoxTextChangedEventHandler(object i_sender, System.Windows.Controls.TextChangedEventArgs i_e)
        {
            // The pattern is only checked for non-whitespace here; whether it parses is checked
            // when OK is pressed.
            this.setDialogEnable();
        }

        /// <summary>
        /// OKボタンがクリックされたときに処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void okButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // 関数開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                try
                {
                    // OK押下時、左右のトリムを実施する
                    Regex.IsMatch(string.Empty, this.m_regexPatternTextBox.Text.Trim());
                    // Writing the box raises TextChanged, which runs setDialogEnable again with
                    // the trimmed text.
                    this.m_regexPatternTextBox.Text = this.m_regexPatternTextBox.Text.Trim();
                }
                catch (ArgumentException)
                {
                    // An invalid pattern keeps the dialog open and moves focus to the pattern box
                    // for correction.
                    var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0337", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("004") });
                    Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    this.setFocusRegexPattern();
                    return;
                }
                catch (RegexMatchTimeoutException)
                {
                    // A timeout can arise only if a regex match timeout is in effect for the
                    // process; it is handled the same way as a syntax error, but with a different
                    // error code.
                    var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0337", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("005") });
                    Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    this.setFocusRegexPattern();
                    return;
                }

                var cabinetBoxData = this.m_cabinetBox.Content as CDtCabinetBoxData;
                // Only a real cabinet lets the dialog close with OK; its address and the selected
                // property's Item id become the dialog's output on SelectedCabinetPath and
                // SelectedPropertyId.
                if (cabinetBoxData != null && cabinetBoxData.Cabinet != null)
                {
                    this.SelectedCabinetPath = cabinetBoxData.Cabinet.Address;
                    var item = m_propertyBox.SelectedItem as Selnevel.elroVo.Common.Data.CDtItemProperty;
                    this.SelectedPropertyId = item.Item;
                }
                else
                {
                    // The placeholder, or no content at all, means no cabinet was chosen, so OK
                    // shows an error and leaves the dialog open.
                    var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0333", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("006") });
                    Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    return;
                }

                // Closing raises the Closing handler, which disposes the dialog or, if the worker
                // is still busy, cancels the close.
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                // 関数終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Cancelボタンがクリックされたときに処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void cancelButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The Closing handler still applies, so cancelling is refused while a cabinet load is
            // in progress.
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // Takes the same lock as the worker paths; the field is set to null after disposal, so
            // a second call does nothing.
            lock (this)
            {
                if (this.m_setCabinetWorker != null)
                {
                    this.m_setCabinetWorker.Dispose();
                    this.m_setCabinetWorker = null;
                }
            }
        }
        #endregion

        #region Private Methos

        /// <summary>
        /// キャビネット最新化(非同期)
        /// </summary>
        private void setDefaultCabinetAsync()
        {
            try
            {
                // 関数開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // The lock keeps the completion handler and the Closing handler from seeing the
                // worker while it is being started.
                lock (this)
                {
                    try
                    {
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        this.m_referenceButton.IsEnabled = false;
                        // Passes the dialog itself as the argument to whatever DoWork handler the
                        // worker carries; the wait cursor and disabled browse button stay until
                        // the completion handler restores them.
                        this.m_setCabinetWorker.RunWorkerAsync(this);
                    }
                    catch (InvalidOperationException exception)
                    {
                        // RunWorkerAsync throws InvalidOperationException when the worker is
                        // already busy; the UI is restored and the reference dropped without
                        // disposing, so no completion is awaited from this dialog.
                        CDtDefines.Logger.LogErrorException(exception);
                        this.Cursor = null;
                        this.m_referenceButton.IsEnabled = true;
                        this.m_setCabinetWorker = null;
                    }
                }
            }
            finally
            {
                // 関数終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// キャビネット最新化処理完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントパラメータ</param>
        private void setCabinetRunWorkerCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            // A worker started from the UI thread raises RunWorkerCompleted on that thread, so the
            // controls can be updated here directly; the lock on the dialog is re-entrant on the
            // same thread.
            lock (this)
            {
                try
                {
                    // 関数開始ログ出力
                    CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                    // A worker that failed gives no result, as Result would rethrow its error; the
                    // dialog then resets as for a null result.
                    Common.CDtResultData resultData = i_e.Error == null ? i_e.Result as Common.CDtResultData : null;

                    // 処理が正常に終了した場合、選択されたキャビネットのプロパティを取得し最新化する
                    if (resultData != null && resultData.Result == Common.DtResultType.Success)
                    {
                        // On success, DetailData must be the cabinet view item; if it is not,
                        // clearing SelectedPropertyId first stops updateTextPropertyList(null)
                        // from showing a second, property-not-found message.
                        Common.IDtViewItemInfo cabinet = resultData.DetailData as Common.IDtViewItemInfo;
                        if (cabinet == null)
                        {
                            // プロパティ取得処理失敗
                            var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0333", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                            Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                            this.SelectedPropertyId = null;
                        }

                        this.updateTextPropertyList(cabinet);
                        // Returns early, but the finally block still restores the cursor and
                        // button and drops the worker reference.
                        return;
                    }
                    else if (resultData != null && resultData.Result != Common.DtResultType.Success && !string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        // A failure shows its message only when one is provided; a failure without
                        // a message, a null result or a worker error resets the dialog silently.
                        Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                    }

                    // Clearing the pending property id before the refresh keeps the not-found
                    // check in updateTextPropertyList quiet.
                    this.SelectedPropertyId = null;
                    this.updateTextPropertyList(null);
                }
                finally
                {
                    // 共通終了処理

                    this.Cursor = null;
                    this.m_referenceButton.IsEnabled = true;
                    // The reference is dropped without disposing, so the Closing handler no longer
                    // blocks and Dispose later finds nothing to release.
                    this.m_setCabinetWorker = null;

                    // 関数終了ログ出力
                    CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                }
            }
        }

        /// <summary>
        /// プロパティリストの最新化
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        private void updateTextPropertyList(Common.IDtViewItemInfo i_cabinet)
        {
            // Records whether a property id was pending before the refresh. A matching entry
            // clears the id inside the loops, so an id still set at the end was not found. For
            // example, pending "A" with listed ids "B" and "C" gives flag true and id still "A",
            // which shows the not-found message.
            bool selectedPropertyResetFlag = false;
            if (!string.IsNullOrEmpty(this.SelectedPropertyId))
            {
                selectedPropertyResetFlag = true;
            }

            // Clearing the items drops any previous selection, which disables OK until a property
            // is selected again.
            this.m_propertyBox.Items.Clear();

            if (i_cabinet != null)
            {
                this.m_cabinetBox.Content = new CDtCabinetBoxData(i_cabinet);
                // The wrapper and the template go together: CabinetTemplate for a real cabinet
                // here, SelectTemplate for the placeholder below.
                this.m_cabinetBox.ContentTemplate = this.TryFindResource("CabinetTemplate") as DataTemplate;
                
                // Dispatcher.Invoke runs the supplied delegate synchronously on the dialog's
                // thread with the cabinet as its only argument, and its result is cast to a
                // property list.
                var basicPropertyList = this.Dispatcher.Invoke(this.BasicTextPropertyListGetDelegate, new object[] { i_cabinet }) as IList<Selnevel.elroVo.Common.Data.CDtItemProperty>;
                #pragma warning disable 252,253
                foreach (var propertyInfo in basicPropertyList)
                {
                    // Keeps only non-null, visible, user-editable properties whose Format is
                    // string and whose TextType is String, and drops the leaf-name item from the
                    // basic list only.
                    if(propertyInfo != null && typeof(string).Equals(propertyInfo.Format) &&
                       Selnevel.elroVo.Common.Data.DtTextType.String.Equals(propertyInfo.TextType) &&
                       propertyInfo.IsVisible && propertyInfo.IsUserEditable &&
                       !propertyInfo.Item.Equals("Selnevel.elroVo.FileLeafName"))
                    {
                        this.m_propertyBox.Items.Add(propertyInfo);
                        // The first entry whose Item equals the pending id is selected and
                        // scrolled into view; clearing the id stops later entries with the same id
                        // from taking the selection and marks it as found.
                        if (!string.IsNullOrEmpty(this.SelectedPropertyId) && this.SelectedPropertyId.Equals(propertyInfo.Item))
                        {
                            this.m_propertyBox.SelectedItem = propertyInfo;
                            this.m_propertyBox.ScrollIntoView(propertyInfo);
                            this.SelectedPropertyId = null;
                        }
                    }
                }
                
                // Extended properties are appended after the basic ones with the same filter,
                // minus the leaf-name exclusion, and can also satisfy a pending id.
                var extendPropertyList = this.Dispatcher.Invoke(this.ExtendTextPropertyListGetDelegate, new object[] { i_cabinet }) as IList<Selnevel.elroVo.Common.Data.CDtItemProperty>;
                #pragma warning disable 252,253
                foreach (var propertyInfo in extendPropertyList)
                {
                    if (propertyInfo != null && typeof(string).Equals(propertyInfo.Format) &&
                       Selnevel.elroVo.Common.Data.DtTextType.String.Equals(propertyInfo.TextType) &&
                       propertyInfo.IsVisible && propertyInfo.IsUserEditable)
                    {
                        this.m_propertyBox.Items.Add(propertyInfo);
                        if (!string.IsNullOrEmpty(this.SelectedPropertyId) && this.SelectedPropertyId.Equals(propertyInfo.Item))
                        {
                            this.m_propertyBox.SelectedItem = propertyInfo;
                            this.m_propertyBox.ScrollIntoView(propertyInfo);
                            this.SelectedPropertyId = null;
                        }
                    }
                }
            }
            else
            {
                // The placeholder wrapper has only a Name, from a resource; its Cabinet and Icon
                // stay null, which is how SelectedCabinet, the browse handler and OK recognise
                // that no cabinet is chosen.
                var data = new CDtCabinetBoxData();
                data.Name = this.TryFindResource("GL_FLV_0056_0010") as string;
                this.m_cabinetBox.Content = data;
                this.m_cabinetBox.ContentTemplate = this.TryFindResource("SelectTemplate") as DataTemplate;
            }

            if (selectedPropertyResetFlag && !string.IsNullOrEmpty(this.SelectedPropertyId))
            {
                // プロパティが見つからなかった
                var messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0334", new object[] { Common.CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
                // Runs only when an id was pending on entry and no listed property matched it; the
                // id is then cleared so the message is not shown again.
                Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                this.SelectedPropertyId = null;
            }
        }

        /// <summary>
        /// OKボタンの有効設定
        /// </summary>
        private void setDialogEnable()
        {
            // プロパティボックス、正規表現パターンの有効設定
            if (this.m_propertyBox.SelectedItem != null && !string.IsNullOrWhiteSpace(this.m_regexPatternTextBox.Text))
            {
                // OK needs a selected property and a pattern that is not only whitespace; both
                // change handlers call this method.
                this.m_okButton.IsEnabled = true;
            }
            else
            {
                this.m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// 正規表現パターン欄にフォーカスを設定する
        /// </summary>
        private void setFocusRegexPattern()
        {
            // Focus is requested only when the box does not already have it.
            if (!this.m_regexPatternTextBox.IsFocused)
            {
                this.m_regexPatternTextBox.Focus();
            }
        }

        #endregion

        /// <summary>
        /// Content object for the cabinet box, in two forms: the parameterless constructor builds
        /// the placeholder, with only a settable Name, and the other constructor wraps a view item.
        /// Icon and Cabinet are read-only, so a placeholder's Cabinet is always null.
        /// </summary>
        private class CDtCabinetBoxData
        {
            private string m_name;
            private ImageSource m_icon;
            private Common.IDtViewItemInfo m_cabinet;

            public CDtCabinetBoxData()
            {
            }

            public CDtCabinetBoxData(Common.IDtViewItemInfo i_source)
                : this()
            {
                // Name and icon are read from the source once at construction, so later changes on
                // the source item are not reflected here; the item itself is kept as Cabinet.
                this.m_name = i_source.FileLeafName;
                this.m_icon = i_source.IconImageSource;
                this.m_cabinet = i_source;
            }

            public string Name
            {
                get { return this.m_name; }
                set { this.m_name = value; }
            }

            public ImageSource Icon
            {
                get { return this.m_icon; }
            }

            public Common.IDtViewItemInfo Cabinet
            {
                get { return this.m_cabinet; }
            }
        }
    }
}
