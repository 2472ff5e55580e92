/*
 * Hosts the ribbon customization window. The public constructor builds a
 * CDtRibbonCustomizeDialogViewModel from the caller's ribbon, mode and tab data and makes it the
 * DataContext. The private constructor it chains to loads a glossary resource, builds the XAML
 * and, once the native window exists, strips the minimize and maximize buttons. ShowDialog(Window)
 * ties the dialog to an owner, shows it modally and logs the result. The handlers keep the
 * selected list entry and tree item in view, toggle tab or group visibility with the Space key,
 * and open the reset button's context menu. Dispose detaches and disposes the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// CDtRibbonCustomizeDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonCustomizeDialog : Window, IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// Backing field for RibbonCustomizeDialogViewModel. The public constructor sets it once,
        /// and Dispose nulls it after disposing the view model.
        /// </summary>
        private CDtRibbonCustomizeDialogViewModel _ribbonCustomizeDialogViewModel;

        /// <summary>
        /// ウィンドウスタイル取得用インデックス
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// 最小化ボタン
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// 最大化ボタン
        /// </summary>
        private const int WS_MAXIMIZEBOX = 0x00010000;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// default constructor.
        /// </summary>
        private CDtRibbonCustomizeDialog()
        {

            // This runs before InitializeComponent, so whatever it merges into the application's
            // resources is already in place when the XAML loads.
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");
            
            this.InitializeComponent();

            // The native window handle exists only from SourceInitialized on, so the style change
            // is deferred to this event instead of being made in the constructor.
            this.SourceInitialized += (x, y) =>
            {
                // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. The branch below
                // picks the matching GetWindowLong and SetWindowLong wrappers from CDtWin32Api.
                var helper = new WindowInteropHelper(this);
                // 最小化・最大化ボタンを非表示にする
                if (IntPtr.Size == 4)
                {
                    // 32bitOS
                    int exStyle = CDtWin32Api.GetWindowLong32(helper.Handle, GWL_STYLE);
                    // Clearing only these two bits leaves every other style bit intact. For
                    // example, a style of 0x00CF0000 becomes 0x00CC0000.
                    exStyle &= (~WS_MINIMIZEBOX); // 常に最小化ボタンを非表示
                    exStyle &= (~WS_MAXIMIZEBOX); // 常に最大化ボタンを非表示
                    // A zero return is treated as failure: the Win32 error code and the method
                    // name are logged, and no exception is thrown.
                    if (CDtWin32Api.SetWindowLong32(helper.Handle, GWL_STYLE, exStyle) == 0)
                    {
                        int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("SetWindowLong32 failed. Code={0} at {1}", errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else
                {
                    // 64bitOS
                    int exStyle = ((IntPtr)CDtWin32Api.GetWindowLong64(helper.Handle, GWL_STYLE)).ToInt32();
                    // The 64-bit result was narrowed to an int before masking. Both bits cleared
                    // here lie in the low 32 bits.
                    exStyle &= (~WS_MINIMIZEBOX); // 常に最小化ボタンを非表示
                    exStyle &= (~WS_MAXIMIZEBOX); // 常に最大化ボタンを非表示
                    // In this branch failure is detected by an IntPtr.Zero return, and it is
                    // logged the same way as in the 32-bit branch.
                    if (CDtWin32Api.SetWindowLong64(helper.Handle, GWL_STYLE, new IntPtr(exStyle)) == IntPtr.Zero)
                    {
                        int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("SetWindowLong64 failed. Code={0} at {1}", errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
            };
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_messageCaptionID">メッセージのCaption ID</param>
        /// <param name="i_ribbonTabCustomizeRootInfo">i_viewInfo ルートビュー情報</param>
        /// <param name="i_allRibboncontrolDataList">各リボン情報一覧</param>
        /// <param name="i_currentSelectedRibbonTabID">カレント状態のリボンタブ名</param>
        /// <param name="i_modeKeyDictionary">サポート可能な各モード情報</param>
        /// <param name="i_ribbonTabHeaderDictionary">カレントリボンタブヘッダー情報</param>
        /// <param name="i_filteringModeList">フィルタリング対象モードリスト</param>
        /// <param name="i_startupMode">起動時モード</param>
        /// <param name="i_currentModekey">現在モード</param>
        /// <param name="i_ribbonDefaultRibbonInfo">デフォルトリボン情報</param>
        public CDtRibbonCustomizeDialog(
                                     string i_messageCaptionID,
                                     CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRootInfo,
                                     IEnumerable<CDtRibbonControlData> i_allRibboncontrolDataList,
                                     string i_currentSelectedRibbonTabID,
                                     Dictionary<string, string> i_modeKeyDictionary,
                                     Dictionary<string, string> i_ribbonTabHeaderDictionary,
                                     IList<string> i_filteringModeList,
                                     IList<string> i_startupMode,
                                     string i_currentModekey,
                                     CDtRibbonCustomizeRibbonInfo i_ribbonDefaultRibbonInfo
                                     ) : this()
        {
            // This runs after this() has finished, so the glossary resource is loaded and the
            // visual tree is built before the view model exists. All ten arguments are passed
            // through unchanged.
            RibbonCustomizeDialogViewModel = new CDtRibbonCustomizeDialogViewModel(i_messageCaptionID, i_ribbonTabCustomizeRootInfo, i_allRibboncontrolDataList, i_currentSelectedRibbonTabID, i_modeKeyDictionary, i_ribbonTabHeaderDictionary, i_filteringModeList, i_startupMode, i_currentModekey,i_ribbonDefaultRibbonInfo);
            // Setting DataContext last makes the XAML bindings resolve against the finished view
            // model.
            this.DataContext = RibbonCustomizeDialogViewModel;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ペーストボードやリボンボタンのコマンドのバインド元であるViewModel情報です。
        /// </summary>
        public CDtRibbonCustomizeDialogViewModel RibbonCustomizeDialogViewModel
        {
            get
            {
                return this._ribbonCustomizeDialogViewModel;
            }
            // The setter is private, so only this class can replace the view model, and it does so
            // only in the constructor.
            private set
            {
                this._ribbonCustomizeDialogViewModel = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ダイアログを指定したオーナーウィンドウと紐付けて表示し、戻り値としてダイアログの処理結果を返します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>ダイアログのボタン処理結果</returns>
        public bool? ShowDialog(Window i_owner)
        {

           // This stays null if ShowDialog throws, and the finally block then logs a null result.
           bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Owner, taskbar visibility and start location are all set before the window is
                // shown. CDtCommonUIControlsUtility.SetWindowStartupLocation positions the dialog
                // using the owner as reference.
                this.Owner = i_owner;
                this.ShowInTaskbar = false;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, i_owner);

                // Window.ShowDialog blocks until the dialog closes, then returns true, false or
                // null according to its DialogResult.
                dialogResult = this.ShowDialog();
                return dialogResult;

            }
            finally
            {
                // This runs whether the dialog closed normally or ShowDialog threw, so every call
                // is logged with its result.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", dialogResult);
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "dialogResult={0}", dialogResult);
            }
        }

        /// <summary>
        /// 選択コントロールを見えるところまで移動させる
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void allRibbonControlDataListSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // After each selection change, the newly selected entry of the list is scrolled into
            // view.
            m_allRibbonControlDataList.ScrollIntoView(m_allRibbonControlDataList.SelectedItem);
        }

        /// <summary>
        /// 上下移動ボタン押下後、選択されたコントロールを見えるところまで移動させる。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void tabMoveClickHandler(object sender, RoutedEventArgs e)
        {
            // 変わったパスから具象TreeviewItemを取得する
            TreeViewItem selectedTreeViewItem = findSelectedItem(
                 this.m_customizeTreeView, this.m_customizeTreeView.SelectedItem);
            // After an up or down move, the selected item's container is looked up again. Null
            // means no generated container holds it, for example under a node whose children were
            // never generated, and then nothing is scrolled.
            if (selectedTreeViewItem != null)
            {
                selectedTreeViewItem.BringIntoView();
            }
        }

        /// <summary>
        /// 選択されたコントロールを見えるところまで移動させる。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Selectのイベント</param>
        void customizeTreeViewSelectedItemChangedHandler(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The is test is false for null too, so clearing the selection or selecting an
            // unrelated object returns early.
            if (!(e.NewValue is CDtRibbonCustomizeBaseInfo))
            {
                return;
            }

            // 変わったパスから具象TreeviewItemを取得する
            TreeViewItem selectedTreeViewItem = findSelectedItem(
                 this.m_customizeTreeView, (this.m_customizeTreeView.SelectedItem as CDtRibbonCustomizeBaseInfo));
            if (selectedTreeViewItem != null)
            {
                // 見えるところまで移動させる
                selectedTreeViewItem.BringIntoView();
            }
        }

        /// <summary>
        /// KeyDownイベント
        /// </summary>
        /// <param name="sender">イベント発行送</param>
        /// <param name="i_args">イベント引数</param>
        void customizeTreeViewPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs i_args)
        {
            try
            {
                // This returns only when both arguments are null. A call with just one of them
                // null carries on.
                if (sender == null && i_args == null)
                {
                    return;
                }

                // At most one of these casts succeeds, because tab and group info are separate
                // classes. For a control or ribbon node both are null and the key is ignored.
                CDtRibbonCustomizeTabInfo customizeTabInfo = m_customizeTreeView.SelectedItem as CDtRibbonCustomizeTabInfo;
                CDtRibbonCustomizeGroupInfo customizeGroupInfo = m_customizeTreeView.SelectedItem as CDtRibbonCustomizeGroupInfo;

                // The Space state is read from the keyboard rather than from i_args.Key, so any
                // key event that arrives while Space is held down toggles the visibility.
                if ( (System.Windows.Input.Keyboard.GetKeyStates(System.Windows.Input.Key.Space) & System.Windows.Input.KeyStates.Down) == System.Windows.Input.KeyStates.Down )
                {
                    // Tabの場合
                    if (customizeTabInfo != null)
                    {
                        // The tab's IsVisible setter raises PropertyChanged, so the bound display
                        // of the tab updates.
                        customizeTabInfo.IsVisible = !customizeTabInfo.IsVisible;
                    }
                    // GroupがContextual、 modalの場合、CheckBoxに対してのキーを入力しますので、KeydDownイベントが取れないです(【バグ】BCDVPT-3266)
                    else if (customizeGroupInfo != null)
                    {
                        customizeGroupInfo.IsVisible = !customizeGroupInfo.IsVisible;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure here never leaves the key
                // event handler.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// 具象Treeviewitemの検索
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        TreeViewItem findSelectedItem(ItemsControl parent, object selectedItem)
        {
            // ContainerFromItem searches only the direct children of parent, which is why the loop
            // below recurses.
            TreeViewItem foundItem = parent.ItemContainerGenerator.ContainerFromItem(selectedItem) as TreeViewItem;
            if (foundItem == null)
            {
                // Depth-first walk over the containers at this level. An index whose container has
                // not been generated gives null, and its subtree is skipped.
                for (int i = 0; i < parent.Items.Count; i++)
                {
                    TreeViewItem item = parent.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (item != null)
                    {
                       foundItem = this.findSelectedItem(item, selectedItem);
                    }
                    // The first match ends the walk. If no subtree contains the item, null goes
                    // back to the caller.
                    if (foundItem != null)
                    {
                        break;
                    }
                }
            }
            return foundItem;
        }

        /// <summary>
        /// リセットボタン押下時ハンドラー
        /// </summary>
        /// <param name="sender">
        /// このメソッドを呼び出すオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントのデータ
        /// </param>
        void tabResetButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Without a ContextMenu nothing opens, but the finally block still marks the click
                // handled.
                if (m_tabResetButton.ContextMenu != null)
                {
                    // Setting PlacementTarget and Placement opens the menu directly below the
                    // button instead of at the mouse position.
                    m_tabResetButton.ContextMenu.PlacementTarget = m_tabResetButton;
                    m_tabResetButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    m_tabResetButton.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // クリック後、選択状態にしないように、クリック終了にする
                e.Handled = true;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region IDisposableインターフェース メンバー

        public void Dispose()
        {
            // The bool overload does the actual work, and finalization is suppressed once the
            // object is disposed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check makes a second Dispose call do nothing.
                if (this._ribbonCustomizeDialogViewModel != null)
                {
                    // DataContext is cleared before the view model is disposed, so bindings detach
                    // from it first.
                    this.DataContext = null;
                    this._ribbonCustomizeDialogViewModel.Dispose();
                    this._ribbonCustomizeDialogViewModel = null;
                }
            }
        }

        #endregion
    }
}
