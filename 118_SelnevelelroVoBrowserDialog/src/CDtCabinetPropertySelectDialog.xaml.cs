/*
 * Runs a WPF dialog where the user decides whether a cabinet property is used, picks a cabinet
 * through a folder browser, and picks one of that cabinet's text properties. The second
 * constructor reads a positional object array of dialog data into the root items, root path,
 * cabinet path, property id, a BackgroundWorker and two property-list delegates. After the window
 * renders with the checkbox checked, the worker is started to load the default cabinet, and its
 * completion handler passes the result to updateCabinetPropertyList. That method rebuilds the
 * property list through both delegates and preselects the stored property id. The OK handler
 * writes the chosen cabinet address and property id back into the public properties, and the
 * worker is shared under lock(this) by the start, completion, closing and Dispose paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// キャビネットプロパティ選択ダイアログクラスです。
    /// </summary>
    public sealed partial class CDtCabinetPropertySelectDialog : CDtDialogBase, IDisposable
    {
        /// <summary>
        /// キャビネットボックスデータクラスです。
        /// </summary>
        private class CDtCabinetBoxData
        {
            /// <summary>
            /// メンバ変数：Name
            /// </summary>
            private string m_name;

            /// <summary>
            /// メンバ変数：Icon
            /// </summary>
            private System.Windows.Media.ImageSource m_icon;

            /// <summary>
            /// メンバ変数：Cabinet
            /// </summary>
            private IDtViewItemInfo m_cabinet;

            /// <summary>
            /// コンストラクタです。
            /// </summary>
            /// <pre>
            /// なし
            /// </pre>
            /// <post>
            /// なし
            /// </post>
            public CDtCabinetBoxData()
            {
                // 処理なし
            }

            /// <summary>
            /// コンストラクタです。
            /// </summary>
            /// <param name="i_source">(I) 元となる表示項目情報</param>
            /// <pre>
            /// i_sourceがnullでないこと。
            /// </pre>
            /// <post>
            /// なし
            /// </post>
            public CDtCabinetBoxData(IDtViewItemInfo i_source)
                : this()
            {
                // Keeps the source item as well as its leaf name and icon, because the reference
                // button and OK handlers later read Cabinet.Address from it; a null i_source
                // throws NullReferenceException here.
                this.m_name = i_source.FileLeafName;
                this.m_icon = i_source.IconImageSource;
                this.m_cabinet = i_source;
            }

            /// <summary>
            /// Nameプロパティです。
            /// </summary>
            public string Name
            {
                // The setter exists for the placeholder entry that updateCabinetPropertyList
                // builds with the parameterless constructor and a resource string.
                get { return this.m_name; }
                set { this.m_name = value; }
            }

            /// <summary>
            /// Iconプロパティです。
            /// </summary>
            public System.Windows.Media.ImageSource Icon
            {
                // Stays null for the placeholder entry, which is built without a source item.
                get { return this.m_icon; }
            }

            /// <summary>
            /// Cabinetプロパティです。
            /// </summary>
            public IDtViewItemInfo Cabinet
            {
                // Null only for the placeholder entry; the reference button and OK handlers test
                // this to tell a real cabinet from the "select" placeholder.
                get { return this.m_cabinet; }
            }
        }

        /// <summary>
        /// メンバ変数：m_setCabinetWorker
        /// </summary>
        private BackgroundWorker m_setCabinetWorker;

        /// <summary>
        /// メンバ変数：m_rootItems
        /// </summary>
        private IList<IDtViewItemInfo> m_rootItems;

        /// <summary>
        /// メンバ変数: m_rootPath
        /// </summary>
        private string m_rootPath = String.Empty;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_rootItems">(I) ルートアイテムリスト</param>
        /// <pre>
        /// i_rootItemsがnullでないこと。
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        public CDtCabinetPropertySelectDialog(IList<IDtViewItemInfo> i_rootItems)
        {
            // Only the root item list is stored here; the cabinet path, property id, worker and
            // delegates stay unset unless the public setters are used before the dialog is shown.
            // With no cabinet path, windowLoadedHandler unchecks the box and the worker is not
            // started. The shared dictionary is merged before InitializeComponent so the XAML
            // loaded there can resolve its shared resources.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ディクショナリの登録
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // 初期化処理の実行
                this.InitializeComponent();

                // ルートアイテムリストの登録
                this.m_rootItems = i_rootItems;
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_dialogData">(I) ダイアログデータ</param>
        /// <pre>
        /// i_dialogDataがnullまたはi_dialogData.IndividualDataがnullの場合は無視します。
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        public CDtCabinetPropertySelectDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // Same set-up as the other constructor, but the values come from the dialog data
            // passed to the base class.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ディクショナリの登録
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // 初期化処理の実行
                this.InitializeComponent();

                // 個人データが存在する場合は、それぞれを各変数に格納
                object[] v_object = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                // The array is positional: 0 root items, 1 root path, 2 cabinet path, 3 property
                // id, 4 worker, 5 basic delegate, 6 extended delegate. Indexes up to 6 are read,
                // so a shorter array throws IndexOutOfRangeException.
                if (v_object != null)
                {
                    // ルートアイテムリストを格納
                    IList<IDtViewItemInfo> v_rootItems = v_object[0] as IList<IDtViewItemInfo>;
                    // Each slot is cast with "as", so a null or wrongly typed entry leaves the
                    // matching field at its default instead of failing.
                    if (v_rootItems != null)
                    {
                        this.m_rootItems = v_rootItems;
                    }

                    // ルートパスを格納
                    String v_rootPath = v_object[1] as String;
                    if (v_rootPath != null)
                    {
                        // Goes through the property setter, so it ends up in m_rootPath.
                        this.SelectedRootPath = v_rootPath;
                    }

                    // キャビネットパスを格納
                    String v_cabinetPath = v_object[2] as String;
                    if (v_cabinetPath != null)
                    {
                        this.SelectedCabinetPath = v_cabinetPath;
                    }

                    // プロパティIDを格納
                    string v_propertyId = v_object[3] as String;
                    if (v_propertyId != null)
                    {
                        // This id is only a pending preselection: updateCabinetPropertyList
                        // consumes it and sets it back to null.
                        this.SelectedPropertyId = v_propertyId;
                    }

                    // キャビネット設定用BackgroundWorkerを格納
                    BackgroundWorker v_worker = v_object[4] as BackgroundWorker;
                    if (v_worker != null)
                    {
                        // Assigning through the property also subscribes
                        // setCabinetRunWorkerCompletedHandler to the worker.
                        this.SetCabinetWorker = v_worker;
                    }

                    // プロパティ取得デリゲートを格納
                    PropertyListGetDelegate v_propertyDel = v_object[5] as PropertyListGetDelegate;
                    if (v_propertyDel != null)
                    {
                        // Both delegates are later called on the Dispatcher with the cabinet as
                        // their argument, and their result is read as IList<CDtItemProperty>.
                        this.BasicPropertyListGetDelegate = v_propertyDel;
                    }

                    // 拡張プロパティ取得デリゲートを格納
                    PropertyListGetDelegate v_extProeprtyDel = v_object[6] as PropertyListGetDelegate;
                    if (v_extProeprtyDel != null)
                    {
                        this.ExtendPropertyListGetDelegate = v_extProeprtyDel;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region プロパティ

        /// <summary>
        /// SelectedRootPathプロパティです。
        /// </summary>
        public string SelectedRootPath
        {
            get
            {
                // Falls back to the cabinet path while no root path is set. For example, with
                // m_rootPath empty and SelectedCabinetPath "C1" the getter returns "C1"; after it
                // is set to "R1" it returns "R1".
                if (String.IsNullOrEmpty(this.m_rootPath))
                {
                    return this.SelectedCabinetPath;
                }
                return this.m_rootPath;
            }
            set
            {
                // Null is accepted. refButtonClickHandler reads m_rootPath directly, not this
                // getter, so the fallback does not apply there.
                this.m_rootPath = value;
            }
        }

        /// <summary>
        /// SelectedCabinetPathプロパティです。
        /// </summary>
        public string SelectedCabinetPath
        {
            // A non-empty value makes windowLoadedHandler check the box. The OK handler sets it to
            // the chosen cabinet's Address, or to null when the box is unchecked.
            get;
            set;
        }

        /// <summary>
        /// SelectedPropertyIdプロパティです。
        /// </summary>
        public string SelectedPropertyId
        {
            // After each updateCabinetPropertyList call this is null or empty: a matching entry
            // clears it, and a missing one clears it after a warning. Only the OK handler sets it
            // to a real selection.
            get;
            set;
        }

        /// <summary>
        /// SetCabinetWorkerプロパティです。
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// 指定された参照型引数がnullです。
        /// </exception>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        public BackgroundWorker SetCabinetWorker
        {
            // Cleared to null by the completion handler, the failed-start path in
            // setDefaultCabinetAsync, and Dispose.
            get { return this.m_setCabinetWorker; }
            set
            {
                // 必須チェック : 引数
                if (value == null)
                {
                    // A null value is handed to ValidateArgument, which is documented above to
                    // raise ArgumentNullException, and its result replaces value.
                    value = CDtBrowserUtility.ValidateArgument<BackgroundWorker>(value, "value");
                }
                this.m_setCabinetWorker = value;
                // The completion handler is attached once for every assignment, so assigning the
                // same worker twice attaches it twice.
                this.m_setCabinetWorker.RunWorkerCompleted += this.setCabinetRunWorkerCompletedHandler;
            }
        }

        /// <summary>
        /// RootItemsプロパティです。
        /// </summary>
        public IList<IDtViewItemInfo> RootItems
        {
            // Read-only view of the list given to either constructor; no setter exists after
            // construction.
            get { return this.m_rootItems; }
        }

        /// <summary>
        /// IsPropertySelectedプロパティです。
        /// </summary>
        public bool IsPropertySelected
        {
            // Reads IsChecked.Value, which throws while IsChecked is null; windowLoadedHandler
            // leaves it true or false.
            get { return this.m_propertySelectCheckBox.IsChecked.Value; }
        }

        /// <summary>
        /// BasicPropertyListGetDelegateプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public PropertyListGetDelegate BasicPropertyListGetDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// ExtendPropertyListGetDelegateプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public PropertyListGetDelegate ExtendPropertyListGetDelegate
        {
            get;
            set;
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// Disposeメソッドです。
        /// </summary>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        public void Dispose()
        {
            // Uses the same lock(this) as the worker start, completion and closing paths, so the
            // worker is not disposed while one of them is touching it.
            lock (this)
            {
                // キャビネット情報取得用ノンブロッキングコールの解放
                if (this.m_setCabinetWorker != null)
                {
                    // 非同期処理の削除
                    this.m_setCabinetWorker.Dispose();
                    // Clearing the field makes a second Dispose call skip the worker.
                    this.m_setCabinetWorker = null;
                }
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// setDefaultCabinetAsyncメソッドです。
        /// </summary>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void setDefaultCabinetAsync()
        {
            // Called only from windowContentRenderedHandler when the checkbox is checked, and
            // expects m_setCabinetWorker to be non-null.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // BackgroundWorker処理
                lock (this)
                {
                    try
                    {
                        // マウスカーソル待機状態
                        this.Cursor = Cursors.Wait;

                        // UI状態変更
                        this.m_propertySelectCheckBox.IsEnabled = false;
                        // The checkbox and reference button stay disabled until the completion
                        // handler's finally block re-enables them, so the user cannot change the
                        // cabinet while the load runs. The dialog instance is passed as the
                        // worker's argument.
                        this.m_refButton.IsEnabled = false;

                        // BackgroundWorker実行
                        this.m_setCabinetWorker.RunWorkerAsync(this);
                    }
                    catch (InvalidOperationException v_ex)
                    {
                        // OperationException:
                        // BackgroundWorkerが既に処理中の場合

                        // ログ出力
                        CDtDefines.Logger.LogErrorException(v_ex);

                        // カーソル状態変更
                        this.Cursor = null;

                        // UI状態変更
                        this.m_propertySelectCheckBox.IsEnabled = true;
                        // Starting a worker that is already busy throws InvalidOperationException;
                        // the UI is restored here and the reference is dropped, so the closing
                        // handler and Dispose no longer check it.
                        this.m_refButton.IsEnabled = true;

                        // BackgroundWorkerの削除
                        this.m_setCabinetWorker = null;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ハンドラ

        /// <summary>
        /// windowLoadedHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void windowLoadedHandler(object sender, RoutedEventArgs e)
        {
            // IsChecked is set to null before the real value so the final assignment is always a
            // change, and a change raises the Checked or Unchecked event even when the value
            // equals the XAML default.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 初期チェック状態を指定するにはIsCheckedプロパティのみを初期化する必要がある
                this.m_propertySelectCheckBox.IsChecked = null;

                // キャビネットプロパティ利用有無チェック状態設定
                if (String.IsNullOrEmpty(this.SelectedCabinetPath))
                {
                    // An empty or null cabinet path means no property is in use, so the box starts
                    // unchecked and the list is later cleared.
                    this.m_propertySelectCheckBox.IsChecked = false;
                }
                else
                {
                    // A stored cabinet path makes the box start checked, which later triggers the
                    // background load of that cabinet.
                    this.m_propertySelectCheckBox.IsChecked = true;
                }

                // フォーカスをダイアログ表示時のチェックボックスに持って行く。
                this.m_propertySelectCheckBox.Focus();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// windowContentRenderedHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void windowContentRenderedHandler(object sender, EventArgs e)
        {
            // キャビネット反映の場合
            if (this.m_propertySelectCheckBox.IsChecked.Value)
            {
                // デフォルトキャビネット読込処理の実行(非同期)
                this.setDefaultCabinetAsync();
            }
            else
            {
                // プロパティリスト更新処理(プロパティ情報削除)
                this.updateCabinetPropertyList(null);
            }
        }

        /// <summary>
        /// windowClosingHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void windowClosingHandler(object sender, CancelEventArgs e)
        {
            // Closing is refused while the worker is still busy, so the dialog stays open until
            // the completion handler has run.
            lock (this)
            {
                if (this.m_setCabinetWorker != null)
                {
                    // ウィンドウを閉じれない状態
                    if (this.m_setCabinetWorker.IsBusy)
                    {
                        // Setting Cancel and returning skips this.Dispose(), so the worker stays
                        // alive for its completion event.
                        e.Cancel = true;
                        return;
                    }

                    // ノンブロッキングコールの解放を行う。
                    // 画面を閉じるのとスレッドの終了が同時に発生した場合でも解放可能とするためここで行う。
                    this.m_setCabinetWorker.Dispose();
                }
            }

            // ダイアログ終了時の処理
            this.Dispose();
        }

        /// <summary>
        /// propertySelectCheckBoxCheckedHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void propertySelectCheckBoxCheckedHandler(object sender, RoutedEventArgs e)
        {
            // キャビネットプロパティ反映チェックの場合
            if (this.m_propertySelectCheckBox.IsChecked.Value)
            {
                // 設定データ用のコントロールを有効化
                this.m_cabinetLabel.IsEnabled = true;
                // When checked, the cabinet and property controls are enabled, and OK is enabled
                // only if a property is already selected.
                this.m_cabinetBorder.IsEnabled = true;
                this.m_propertyLabel.IsEnabled = true;
                this.m_propertyBox.IsEnabled = true;

                // プロパティが選択されている場合
                if (this.m_propertyBox.SelectedItem != null)
                {
                    // OKボタン活性化
                    this.m_okButton.IsEnabled = true;
                }
                else
                {
                    // OKボタン非活性化
                    this.m_okButton.IsEnabled = false;
                }
            }
            // キャビネットプロパティ反映未チェックの場合
            else
            {
                // 設定データ用のコントロールを無効化
                this.m_cabinetLabel.IsEnabled = false;
                // When unchecked, no cabinet or property is needed, so OK is always enabled.
                this.m_cabinetBorder.IsEnabled = false;
                this.m_propertyLabel.IsEnabled = false;
                this.m_propertyBox.IsEnabled = false;

                // OKボタン活性化
                this.m_okButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// refButtonClickHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void refButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can dispose it even if setup or
            // ShowBrowserDialog throws.
            CDtFolderBrowserDialog v_dialog = null;
            try
            {
                // The browser is opened in cabinet mode, with its title taken from resources and
                // its icon from this window.
                v_dialog = new CDtFolderBrowserDialog(DtBrowserType.Cabinet);

                // キャビネットリソースからフォルダ選択用タイトルを取得
                v_dialog.Title = this.TryFindResource("GL_SSD_0008_0001") as string;

                // タイトルバー表示アイコンを設定(OwnerからIconを引き継ぐ)
                v_dialog.Icon = this.Icon;

                // キャビネット取得
                CDtCabinetBoxData v_cabinetData = this.m_cabinetBox.Content as CDtCabinetBoxData;

                // コンテナが保持しているキャビネット情報が存在する場合
                if (v_cabinetData != null && v_cabinetData.Cabinet != null)
                {
                    // キャビネットが選択された状態にする。
                    v_dialog.InitialDirectory = v_cabinetData.Cabinet.Address;
                    // These are set only when a real cabinet is shown. The root directory uses
                    // m_rootPath if set, otherwise the cabinet's own address, so the current
                    // cabinet starts selected.
                    v_dialog.SelectedRootDirectoryPath = String.IsNullOrEmpty(this.m_rootPath) ? v_cabinetData.Cabinet.Address : this.m_rootPath;
                }

                // ダイアログの表示
                if (v_dialog.ShowBrowserDialog(this) == DtBrowserDialogResult.OK)
                {
                    // 選択されたフォルダ情報を取得する
                    IDtViewItemInfo v_cabinet = v_dialog.SelectedViewItemInfo;

                    // Cancelling the browser or returning no item leaves the checkbox, root path
                    // and list unchanged.
                    if (v_cabinet != null)
                    {
                        // チェック有効化
                        this.m_propertySelectCheckBox.IsChecked = true;

                        // フォルダ選択のための初期表示ディレクトリを設定
                        this.SelectedRootPath = v_dialog.SelectedRootDirectoryPath;

                        // プロパティ情報更新処理者
                        this.updateCabinetPropertyList(v_cabinet);
                    }
                }
            }
            finally
            {
                // 一時的なダイアログのメモリ解放
                if (v_dialog != null)
                {
                    // The browser is disposed on every path, including when the user cancels.
                    v_dialog.Dispose();
                    v_dialog = null;
                }
            }
        }

        /// <summary>
        /// propertyBoxSelectionChangedHandlerです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void propertyBoxSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // ダイアログのOKボタン活性制御
            if (this.m_propertyBox.SelectedItem != null)
            {
                // OKボタン活性化
                this.m_okButton.IsEnabled = true;
            }
            else
            {
                // OKボタン非活性化
                this.m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// okButtonClickHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Copies the on-screen choice into SelectedCabinetPath and SelectedPropertyId before
            // closing with a true result.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Checked means a cabinet property is in use; unchecked clears both values in the
                // else branch.
                if (this.m_propertySelectCheckBox.IsChecked.Value)
                {
                    // キャビネットコンポーネントを取得し、指定キャビネットパスを設定する
                    CDtCabinetBoxData v_cabinetData = this.m_cabinetBox.Content as CDtCabinetBoxData;
                    // If the placeholder is shown (Cabinet null), both values keep whatever they
                    // held before.
                    if (v_cabinetData != null && v_cabinetData.Cabinet != null)
                    {
                        this.SelectedCabinetPath = v_cabinetData.Cabinet.Address;

                        // キャビネットプロパティの属性を取得し、使用属性を格納する
                        CDtItemProperty v_item = this.m_propertyBox.SelectedItem as CDtItemProperty;
                        // Relies on a selected item: while checked, the checkbox and selection
                        // handlers keep OK disabled with nothing selected.
                        this.SelectedPropertyId = v_item.Item;
                    }
                }
                else
                {
                    // 使用設定を解除した場合は、パスとプロパティをクリア
                    this.SelectedCabinetPath = null;
                    // Unchecking means no property is in use, so both values are cleared to null.
                    this.SelectedPropertyId = null;
                }

                // 各テキストボックスの情報の収集
                this.DialogResult = true;
                // Close still goes through windowClosingHandler, which cancels closing while the
                // worker is busy.
                this.Close();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// cancelButtonClickHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // A false result leaves the public values as they are, but SelectedPropertyId may
            // already have been cleared by a list refresh during the dialog.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// setCabinetRunWorkerCompletedHandlerハンドラです。
        /// </summary>
        /// <param name="sender">(I) 呼び出し元を表すオブジェクト</param>
        /// <param name="e">(I) イベントデータ</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void setCabinetRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised on the thread that called RunWorkerAsync, which is the
            // UI thread here, so controls can be updated directly; the lock pairs with the start,
            // closing and Dispose paths.
            lock (this)
            {
                // Every outcome (success, missing cabinet, error or exception) ends in the finally
                // block, which restores the cursor and controls.
                try
                {
                    // ログ出力
                    CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    // 取得に成功した場合は、画面表示を行う。取得エラーが発生した場合はエラーダイアログを表示する
                    CDtResultData v_data = e.Error == null ? e.Result as CDtResultData : null;

                    // e.Result throws when e.Error is set, which is why Error is checked first.
                    // Only a Success result whose DetailData is a view item fills the cabinet box.
                    if (v_data != null && v_data.Result == DtResultType.Success)
                    {
                        // 正常動作の場合、キャビネット情報が返却されているため画面に反映する
                        IDtViewItemInfo v_cabinet = v_data.DetailData as IDtViewItemInfo;

                        // 取得表示項目が比戻り値ではないこと。
                        if (v_cabinet == null)
                        {
                            // Success without a cabinet means the stored cabinet no longer exists.
                            // Warning MG_SSD_0013 is shown, and the property id is cleared before
                            // the update so the second warning in updateCabinetPropertyList is not
                            // shown as well.
                            String v_parm = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                            CDtMessageData v_value = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0013", v_parm);
                            // プロパティ利用キャビネットが存在しないため、警告を表示する。
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, v_value);

                            // プロパティ利用キャビネットが存在しない場合は、プロパティ情報を初期化する。
                            this.SelectedPropertyId = null;
                        }

                        // プロパティ情報更新処理を行う。
                        this.updateCabinetPropertyList(v_cabinet);
                    }
                    else
                    {
                        // A message box is shown only when the result carries a non-empty
                        // ErrorMessage; exceptions and null results fall through silently.
                        if (v_data != null && !String.IsNullOrEmpty(v_data.ErrorMessage))
                        {
                            // エラーが発生した場合、エラーメッセージを表示する。
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, v_data.ErrorMessageData);
                        }

                        // プロパティ利用キャビネットが存在しない場合は、プロパティ情報を初期化する。
                        this.SelectedPropertyId = null;

                        // The id is cleared first, so this call only shows the placeholder and
                        // does not raise the "property not found" warning.
                        this.updateCabinetPropertyList(null);
                    }
                }
                finally
                {
                    // マウスカーソル状態解除
                    this.Cursor = null;

                    // UIコンポーネント状態復帰
                    this.m_propertySelectCheckBox.IsEnabled = true;
                    // The worker reference is dropped, not disposed, so a later close skips the
                    // IsBusy check and Dispose skips the worker.
                    this.m_refButton.IsEnabled = true;

                    // ノンブロッキングコールの解放
                    this.m_setCabinetWorker = null;

                    // ログ出力
                    CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// プロパティ情報更新処理メソッドです。
        /// </summary>
        /// <param name="i_cabinet">(I) 反映キャビネット(nullの場合はキャビネット情報削除)</param>
        /// <pre>
        /// なし
        /// </pre>
        /// <post>
        /// なし
        /// </post>
        private void updateCabinetPropertyList(IDtViewItemInfo i_cabinet)
        {
            // リスト再作成+コントロールの再配置のため、画面再描画が頻発するとチラつく可能性あり。
            bool v_reSelectedItem = false;
            // Records whether a preselection was pending before the rebuild; if the id is still
            // set afterwards, no matching entry was found.
            if (!String.IsNullOrEmpty(this.SelectedPropertyId))
            {
                v_reSelectedItem = true;
            }

            // 画面表示クリア
            this.m_propertyBox.Items.Clear();
            // The list is cleared first in both branches, so a null cabinet always leaves an empty
            // list beside the placeholder.
            if (i_cabinet != null)
            {
                // キャビネット情報を画面に反映する
                this.m_cabinetBox.Content = new CDtCabinetBoxData(i_cabinet);

                // 情報有り用のテンプレートを設定
                this.m_cabinetBox.ContentTemplate = this.TryFindResource("CabinetTemplate") as DataTemplate;

                // Only entries that are visible, have the LIBRARY bit in Owner, are
                // String-formatted and have TextType Text are listed. For example, an Owner of
                // LIBRARY combined with another flag still passes the mask test.
                foreach (CDtItemProperty v_index in this.Dispatcher.Invoke(this.BasicPropertyListGetDelegate, i_cabinet) as IList<CDtItemProperty>)
                {
                    // 表示対象かつキャビネットのプロパティかを確認
                    if (v_index.IsVisible && (v_index.Owner & DtPropertyOwner.LIBRARY) == DtPropertyOwner.LIBRARY)
                    {
                        // 使用可能な文字列か確認
                        if (v_index.Format.Equals(typeof (String)))
                        {
                            // Non-plain text types are skipped, even when they are
                            // String-formatted.
                            if (v_index.TextType.Equals(DtTextType.Text))
                            {
                                this.m_propertyBox.Items.Add(v_index);

                                // 指定されたキャビネットプロパティがある場合
                                if (!String.IsNullOrEmpty(this.SelectedPropertyId) && this.SelectedPropertyId.Equals(v_index.Item))
                                {
                                    // A matching id selects and scrolls to the entry, then clears
                                    // the id so the extended loop cannot select a second match and
                                    // the final warning is skipped.
                                    this.m_propertyBox.SelectedItem = v_index;
                                    this.m_propertyBox.ScrollIntoView(v_index);
                                    this.SelectedPropertyId = null;
                                }
                            }
                        }
                    }
                }

                // Extended properties use the same filter and are appended after the basic ones,
                // so a match here also counts as found.
                foreach (CDtItemProperty v_index in this.Dispatcher.Invoke(this.ExtendPropertyListGetDelegate, i_cabinet) as IList<CDtItemProperty>)
                {
                    // 表示対象かつキャビネットのプロパティかを確認
                    if (v_index.IsVisible && (v_index.Owner & DtPropertyOwner.LIBRARY) == DtPropertyOwner.LIBRARY)
                    {
                        // 使用可能な文字列か確認
                        if (v_index.Format.Equals(typeof(String)))
                        {
                            if (v_index.TextType.Equals(DtTextType.Text))
                            {
                                this.m_propertyBox.Items.Add(v_index);

                                // 指定されたキャビネットプロパティがある場合
                                if (!String.IsNullOrEmpty(this.SelectedPropertyId) && this.SelectedPropertyId.Equals(v_index.Item))
                                {
                                    this.m_propertyBox.SelectedItem = v_index;
                                    this.m_propertyBox.ScrollIntoView(v_index);
                                    this.SelectedPropertyId = null;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // キャビネット情報が無い場合は、キャビネット追加テンプレートを反映する
                CDtCabinetBoxData v_data = new CDtCabinetBoxData();
                // With no cabinet, a placeholder entry holding only a resource name is shown with
                // the "SelectTemplate" template in place of the cabinet template.
                v_data.Name = this.TryFindResource("GL_SSD_0007_0007") as string;

                this.m_cabinetBox.Content = v_data;
                this.m_cabinetBox.ContentTemplate = this.TryFindResource("SelectTemplate") as DataTemplate;
            }

            // 再選択対象プロパティがリストに存在しない場合警告を表示するため、セットしたプロパティがクリアか確認
            if (v_reSelectedItem)
            {
                // Still set means the id was pending but matched no listed entry. For example, if
                // the id is "P9" and the list holds only "P1" and "P2", warning MG_SSD_0014 is
                // shown and the id is cleared.
                if (!String.IsNullOrEmpty(this.SelectedPropertyId))
                {
                    // プロパティ利用キャビネット上にプロパティがないため、警告を表示する。
                    String v_parm = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                    CDtMessageData v_value = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0014", v_parm);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, v_value);
                    this.SelectedPropertyId = null;
                }
            }
        }
        #endregion
    }
}
