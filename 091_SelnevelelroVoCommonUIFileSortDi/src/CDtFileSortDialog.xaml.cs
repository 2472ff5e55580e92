/*
 * Hosts a WPF window for building an ordered tree of chapters (root items) and their child items
 * before import. The tree is filled from a file dialog, a folder browser, library dialogs supplied
 * by IDtFileSortDialogHelper, or import and drop events raised by the sort tree. All edits go
 * through m_dataList, whose selection notifications call setButtonEnabled so the command buttons
 * follow the selection. Move, delete, combine, divide and add operations change RootItems or a
 * chapter's Children, then reselect and focus a resulting item. Two attachment flags are read from
 * the system configuration at construction and saved on every close. The outcome is stored in
 * DialogResult or ModelessWindowResult, depending on m_isModal.
 */
namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    using Selnevel.elroVo.Configuration.SystemSettingsCommon;
    using Selnevel.elroVo.Library.UI;
    using CDtCompleteEditArgs = Selnevel.elroVo.Editor.Binder.Editor.CustomControl.CDtCompleteEditArgs;

    /// <summary>
    /// CDtFileSortDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtFileSortDialog : Window, IDtMultiSelectTreeViewWindow
    {
        #region プロパティ

        /// <summary>ウィンドウの最小化ボックスを表示するための依存プロパティ</summary>
        public static readonly DependencyProperty MinimizeBoxProperty = DependencyProperty.Register("MinimizeBox", typeof(bool), typeof(CDtFileSortDialog), new PropertyMetadata(true));

        /// <summary>ウィンドウの最大化ボックスを表示するための依存プロパティ</summary>
        public static readonly DependencyProperty MaximizeBoxProperty = DependencyProperty.Register("MaximizeBox", typeof(bool), typeof(CDtFileSortDialog), new PropertyMetadata(true));

        /// <summary>ウィンドウのコントロール ボックスを表示するための依存プロパティ</summary>
        public static readonly DependencyProperty ControlBoxProperty = DependencyProperty.Register("ControlBox", typeof(bool), typeof(CDtFileSortDialog), new PropertyMetadata(true));

        /// <summary>
        /// ログ クラス
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("UFS");

        /// <summary>
        /// Backing list for TreeViewData. Most members dereference it without a null check, so it
        /// has to be assigned through TreeViewData before the window is shown. Otherwise the
        /// handlers that touch it throw, and those exceptions are only logged. The insert, divide
        /// and GetImportDataList paths also cast it to CDtDocumentTreeViewItemList, so it is
        /// expected to be that subtype.
        /// </summary>
        private CDtMultiSelectTreeViewItemList m_dataList;

        /// <summary>
        /// Optional source of library file and folder dialogs, reply-number tables, item expansion
        /// and download cancellation. While it is null, the library menu handlers return at once,
        /// and library folder and file items arriving through import events are dropped. Its setter
        /// ignores null, so once a helper is set it cannot be cleared.
        /// </summary>
        private IDtFileSortDialogHelper m_fileSortDialogHelper;

        /// <summary>
        /// True for the private constructor's path and otherwise taken from the public constructor.
        /// It decides whether OK and closing write DialogResult or ModelessWindowResult, and which
        /// of the two is logged when the window closes.
        /// </summary>
        private bool m_isModal = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFileSortDialog" /> class.
        /// <para> 動作内容 : 初期化動作を行います。</para>
        /// </summary>
        private CDtFileSortDialog()
        {
            // Must run first: every following statement touches controls created from the XAML,
            // such as m_sortTreeView and m_addButton.
            InitializeComponent();

            this.m_sortTreeView.OwnerWindow = this;
            // With the window as its own DataContext, XAML bindings resolve against properties
            // such as IsAttachment and IsAttachmentNewChapter declared below.
            this.DataContext = this;
            // These two values are only stored here. fileSortDialogSourceInitialized later turns
            // them into native style bits through getWindowStyle, clearing the minimize and
            // maximize boxes. ControlBox keeps its default of true, so the system menu stays.
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            // The collection properties have private setters and are created here, before any
            // import event can append to them. ReplyNumberTable is not created here; it stays null
            // until SetReplyNumberTable is called.
            this.UnZipFolderPathList = new List<string>();
            this.OutlookItemFolderPathList = new List<string>();
            // This is a static field on CDtDocumentTreeView, accessed through the type name. Every
            // tree view therefore sees the most recently constructed dialog as its owner window.
            CDtDocumentTreeView.ownerWindow = this;
            this.ReplyNumberXmlPathList = new List<string>();
            // Defaults to the ordinary folder-browser path. When a caller sets this to true,
            // windowFolderClickHandler waits for any other folder browser first.
            this.IsEditorProcessUsesing = false;

            // Only the Lite edition replaces the Add button's menu. If the resource is missing or
            // is not a ContextMenu, the `as` cast leaves the menu null, and addButtonClickHandler
            // then opens nothing.
            if (CIwAppEnvironment.GetEdition().Equals(EditionType.Lite))
            {
                this.m_addButton.ContextMenu = this.TryFindResource("Add_ContextMenu_Lite") as System.Windows.Controls.ContextMenu;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFileSortDialog" /> class.
        /// <para> 動作内容 : 初期化動作を行います。</para>
        /// </summary>
        /// <param name="i_isModal">モーダル表示であるかを表す値</param>
        public CDtFileSortDialog(bool i_isModal)
            : this()
        {
            // The private constructor has already run through the `: this()` chain, so the
            // controls and lists exist before the flags below are read.
            this.m_isModal = i_isModal;
            // The locals start at false and are passed by ref, so the catch block assigns whatever
            // they hold at the moment of failure. For example, if ExtractAttachments was read as
            // true and reading AttachmentNewChapter then throws, IsAttachment becomes true and
            // IsAttachmentNewChapter stays false.
            bool isAttachment = false;
            bool isAttachmentNewChapter = false;
            try
            {
                // Refresh(false) reloads the shared configuration document before reading. These
                // are the same two keys that fileSortDialogClosingHandler writes back when the
                // window closes.
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.Refresh(false);
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.GetValue<string, bool>("ExtractAttachments", ref isAttachment);
                this.IsAttachment = isAttachment;
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.GetValue<string, bool>("AttachmentNewChapter", ref isAttachmentNewChapter);
                this.IsAttachmentNewChapter = isAttachmentNewChapter;
            }
            catch (Exception)
            {
                // Any failure while reading the configuration falls back to the partially read
                // values instead of aborting construction.
                this.IsAttachment = isAttachment;
                this.IsAttachmentNewChapter = isAttachmentNewChapter;
            }
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// ダイアログの戻り値を表すプロパティのセットおよび取得を行います
        /// </summary>
        public bool? ModelessWindowResult { get; set; }

        /// <summary>
        /// 表示するツリービューのデータリストのプロパティのセットおよび取得を行います
        /// </summary>
        public CDtMultiSelectTreeViewItemList TreeViewData
        {
            get { return this.m_dataList; }
            set
            {
                // Only a new, non-null list is accepted. Assigning the same instance again is
                // ignored, so the PropertyChanged handler is not attached twice to one list.
                if ((value != this.m_dataList) && (value != null))
                {
                    this.m_dataList = value;
                    // This subscription is what keeps the buttons current: each selection change
                    // on the list reaches m_dataList_PropertyChanged and then setButtonEnabled.
                    this.m_dataList.PropertyChanged += this.m_dataList_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// 表示するツリービューのデータリストのツリートップアイテムのプロパティのセットおよび取得を行います
        /// </summary>
        public ObservableCollection<CDtMultiSelectTreeViewItemData> TreeViewRootItems
        {
            // Both accessors go straight through m_dataList. Reading or writing before
            // TreeViewData is set throws NullReferenceException, and writing replaces the roots
            // through SetRootItems rather than swapping the collection object.
            get { return this.m_dataList.RootItems; }
            set { this.m_dataList.SetRootItems(value); }
        }

        /// <summary>
        /// ファイルソート ダイアログ ヘルパーを表すプロパティのセットおよび取得を行います。
        /// </summary>
        public IDtFileSortDialogHelper FileSortDialogHelper
        {
            get { return this.m_fileSortDialogHelper; }
            // A null assignment is silently ignored and leaves any existing helper in place.
            set { if (value != null) { this.m_fileSortDialogHelper = value; } }
        }

        /// <summary>
        /// 最小化ボックスが表示されるかどうかにかかわらず、このウィンドウに最小化ボックスを表示するかどうかを示す値を取得または設定します。
        /// </summary>
        /// <value>このウィンドウに最小化ボックスが表示される場合は true。それ以外の場合は false。既定値は true です。</value>
        public bool MinimizeBox
        {
            get
            {
                // This value is read by getWindowStyle during fileSortDialogSourceInitialized,
                // where it is applied to the native window style.
                return (bool)this.GetValue(MinimizeBoxProperty);
            }

            set
            {
                this.SetValue(MinimizeBoxProperty, value);
            }
        }

        /// <summary>
        /// 最大化ボックスが表示されるかどうかにかかわらず、このウィンドウに最大化ボックスを表示するかどうかを示す値を取得または設定します。
        /// </summary>
        /// <value>このウィンドウに最大化ボックスが表示される場合は true。それ以外の場合は false。既定値は true です。</value>
        public bool MaximizeBox
        {
            get
            {
                // Like MinimizeBox, this is read once when the native window source is
                // initialized.
                return (bool)this.GetValue(MaximizeBoxProperty);
            }

            set
            {
                this.SetValue(MaximizeBoxProperty, value);
            }
        }

        /// <summary>
        /// タイトル バーと閉じるボタンにコントロール ボックス (アイコンと [閉じる] ボタン) を表示するかどうかを示す値を取得または設定します。
        /// </summary>
        /// <value>
        /// <c>true</c> : タイトル バーに [閉じる] ボタンを含むコントロール ボックス (アイコンと [閉じる] ボタン) を表示する場合は、true。
        ///           <para> それ以外の場合は false。 </para>
        /// <para> 既定値は true です。 </para>
        /// </value>
        public bool ControlBox
        {
            get
            {
                // When this is false, getWindowStyle removes WS_SYSMENU, which hides the system
                // menu together with its close button.
                return (bool)this.GetValue(ControlBoxProperty);
            }

            set
            {
                this.SetValue(ControlBoxProperty, value);
            }
        }

        /// <summary>
        /// 選択した資料室階層パスを表すプロパティのセットおよび取得を行います。(フォルダ用)
        /// </summary>
        public string SelectedLibraryDirectoryForFolder { get; set; }

        /// <summary>
        /// 選択した資料室階層パスを表すプロパティのセットおよび取得を行います。(ファイル用)
        /// </summary>
        public string SelectedLibraryDirectoryForFile { get; set; }

        /// <summary>
        /// 選択したファイルシステム上のパスを表すプロパティのセットおよび取得を行います。(フォルダ用)
        /// </summary>
        public string SelectedDirectoryForFolder { get; set; }

        /// <summary>
        /// 選択したファイルシステム上のパスを表すプロパティのセットおよび取得を行います。(ファイル用)
        /// </summary>
        public string SelectedDirectoryForFile { get; set; }

        /// <summary>
        /// 拡張プロパティ
        /// </summary>
        public bool IsExtension { get; set; }

        /// <summary>
        /// 解凍したフォルダのパスを表すプロパティのセットおよび取得を行います
        /// </summary>
        public IList<string> UnZipFolderPathList { get; private set; }

        /// <summary>
        /// 添付ファイルを抽出するかどうかを表すプロパティのセットおよび取得を行います。
        /// </summary>
        public bool IsAttachment { get; set; }

        /// <summary>
        /// 添付ファイルを末尾に章として追加するかどうかを表すプロパティのセットおよび取得を行います。
        /// </summary>
        public bool IsAttachmentNewChapter { get; set; }

        /// <summary>
        /// Outlook登録データが有るフォルダのパスが入ります。
        /// </summary>
        public IList<string> OutlookItemFolderPathList { get; private set; }

        /// <summary>
        /// Assigned only through SetReplyNumberTable. The library handlers and
        /// sortTreeViewImportFileHandler merge incoming tables into this instance, so it should be
        /// set before those paths can run.
        /// </summary>
        public IDictionary<string, string> ReplyNumberTable { get; private set; }

        /// <summary>
        /// Receives each non-empty ReplyNumberXmlPath from import events, in arrival order.
        /// Duplicates are not filtered.
        /// </summary>
        public IList<string> ReplyNumberXmlPathList { get; private set; }

        /// <summary>
        /// エディタのプロセスが使用中かどうかを表わすフラグ
        /// </summary>
        public bool IsEditorProcessUsesing { get; set; }
        #endregion

        #region イベントハンドラ

        #region ウィンドウの初期化のイベントハンドラ

        /// <summary>
        /// ウィンドウ初期化イベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", MessageId = "1")]
        private void fileSortDialogSourceInitialized(object sender, EventArgs e)
        {
            try
            {
                // Every handler brackets its work with start and end log entries. The end entry is
                // written in finally, so it appears even when an exception was caught or an early
                // return was taken.
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // SourceInitialized is raised after the native window exists, so the handle
                // obtained here is the window that SetWindowLong modifies below.
                var hwnd = new WindowInteropHelper(this).Handle;

                // Reads the current style bits and casts them to WindowStyleFlag, so
                // getWindowStyle can set or clear individual flags.
                var windowStyle = (WindowStyleFlag)NativeMethods.GetWindowLong(hwnd, -16);

                // For the constructor's defaults (MinimizeBox false, MaximizeBox false, ControlBox
                // true), the result keeps WS_SYSMENU and clears both box flags.
                var resWindowStyle = this.getWindowStyle(windowStyle);
                // The native style is written only when at least one flag actually differs. When
                // getWindowStyle fails, it returns the original value and this write is skipped.
                if (windowStyle != resWindowStyle)
                {
                    // A zero return is only logged; it is neither retried nor raised.
                    if (0 == NativeMethods.SetWindowLong(hwnd, -16, resWindowStyle))
                    {
                        this.m_logger.LogComment(1, "The return value of SetWindowLong is 0.");
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // Only NullReferenceException, InvalidOperationException and ArgumentException are
                // caught here. Any other exception leaves the handler after the finally block has
                // logged the end.
                this.m_logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ioex)
            {
                this.m_logger.LogErrorException(ioex);
            }
            catch (ArgumentException aex)
            {
                this.m_logger.LogErrorException(aex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region ウィンドウのロード時のイベントハンドラ

        /// <summary>
        /// ウィンドウロードイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        private void fileSortDialogLoadedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Establishes the initial button states from whatever data was assigned before the
                // window was shown.
                this.setButtonEnabled();

                if ((this.TreeViewRootItems != null) && (this.TreeViewRootItems.Count > 0))
                {
                    // The second argument false replaces the current selection rather than adding
                    // to it, as the pattern in divideItems shows. The first chapter therefore
                    // becomes the only selected item and receives keyboard focus.
                    this.m_sortTreeView.SelectingItem(this.TreeViewRootItems[0], false);
                    this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(this.TreeViewRootItems[0]);
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region ウィンドウのクローズ時のイベントハンドラ

        /// <summary>
        /// ダイアログクローズイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void fileSortDialogClosingHandler(object sender, CancelEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Must run before the configuration save. It turns a still-null result into false
                // and cancels the helper's download worker whenever the window closes without OK.
                this.judgeCloseButtonClicked();

                // The two attachment flags are persisted on every close, whether the user chose OK
                // or Cancel. Refresh reloads the document first, and ForceSave then writes it.
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.Refresh(false);
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.SetValue<string, bool>("ExtractAttachments", this.IsAttachment);
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.SetValue<string, bool>("AttachmentNewChapter", this.IsAttachmentNewChapter);
                CDtDataImportHelperBase.SystemConfigurationXmlDocument.Save(CDtSystemConfiguration.DtSaveType.ForceSave);
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                // Logs whichever result property matches the display mode. By this point
                // judgeCloseButtonClicked has replaced a null result with false, unless the
                // configuration steps threw before it ran.
                this.m_logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", new object[] { (this.m_isModal) ? this.DialogResult : this.ModelessWindowResult });
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region ウィンドウのドラッグイベントのイベントハンドラ

        /// <summary>
        /// ダイアログのDragLeaveイベントハンドラ
        /// </summary>
        /// <param name="e">引数です</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    throw new ArgumentNullException("e", "Argument e is null.");
                }

                // Hit-tests the pointer position in window coordinates to find the topmost visual
                // under the cursor.
                Point pt = e.GetPosition(this);
                HitTestResult hitResult = VisualTreeHelper.HitTest(this, pt);
                if (hitResult != null)
                {
                    // 領域外にドラッグ・ドロップされた場合
                    DependencyObject target = hitResult.VisualHit;
                    // When the visual under the pointer is an Adorner, the event is left
                    // untouched. The finally block still passes it to the base implementation.
                    if (target is Adorner)
                    {
                        return;
                    }

                    // Walks up from the hit visual looking for a CDtDocumentTreeView ancestor. A
                    // null result means the pointer is outside the sort tree, so the insert mark
                    // is cleared and the drag is refused with DragDropEffects.None.
                    target = CDtControlUtilities.GetDependencyObjectFromVisualTree(target, typeof(CDtDocumentTreeView));
                    if (target == null)
                    {
                        this.m_sortTreeView.UnsetInsertMark();
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                    }
                }
                else
                {
                    // Nothing was hit at all. This is treated the same as leaving the tree: the
                    // insert mark is removed and the drop effect is set to none.
                    this.m_sortTreeView.UnsetInsertMark();
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                // The base implementation always runs, including after the early return for
                // adorners and after a logged exception.
                base.OnPreviewDragLeave(e);
            }
        }

        /// <summary>
        /// ダイアログのDragoverイベントハンドラ
        /// </summary>
        /// <param name="e">引数です</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    throw new ArgumentNullException("e", "Argument e is null.");
                }

                // Repeats the outside-the-tree test from OnPreviewDragLeave on every drag-over, so
                // the cursor shows no-drop whenever the pointer is away from the tree.
                Point pt = e.GetPosition(this);
                HitTestResult hitResult = VisualTreeHelper.HitTest(this, pt);
                if (hitResult != null)
                {
                    DependencyObject target = hitResult.VisualHit;
                    if (target is Adorner)
                    {
                        return;
                    }

                    // 領域外にドラッグ・ドロップされた場合
                    target = CDtControlUtilities.GetDependencyObjectFromVisualTree(target, typeof(CDtDocumentTreeView));
                    // Marking the event handled with no effect stops the preview from reaching
                    // descendants, and clears any insert mark left on the tree.
                    if (target == null)
                    {
                        this.m_sortTreeView.UnsetInsertMark();
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                    }
                }
                else
                {
                    this.m_sortTreeView.UnsetInsertMark();
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                base.OnPreviewDragOver(e);
            }
        }
        #endregion

        #region ツリービュー データのイベントハンドラ

        /// <summary>
        /// 表示しているツリーのプロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="i_e">イベント引数です
        /// </param>
        private void m_dataList_PropertyChanged(object sender, PropertyChangedEventArgs i_e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Only changes to the selected property refresh the buttons; every other property
                // notification from the list is ignored.
                if (i_e.PropertyName.Equals(CDtMultiSelectControlData.PROPERTY_NAME_SELECTED))
                {
                    this.setButtonEnabled();
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 上移動ボタンのイベントハンドラ

        /// <summary>
        /// 上移動ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void upButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Moves the single selected item one step toward the top of its own list.
                // setButtonEnabled then recomputes Up and Down: an item that reaches index 0, for
                // example, loses its Up button.
                this.moveItem(true);
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 下移動ボタンのイベントハンドラ

        /// <summary>
        /// 下移動ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void downButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Same as the Up handler, moving the item one step toward the end. Reaching the
                // last index disables Down.
                this.moveItem(false);
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 結合ボタンのイベントハンドラ

        /// <summary>
        /// 結合ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void combineButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // After merging, only the surviving chapter is selected. setButtonEnabled then
                // disables Combine, because it requires more than one selected item.
                this.combineItems();
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 分割ボタンのイベントハンドラ

        /// <summary>
        /// 分割ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void divideButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Divide replaces the selected chapters with the results of InsertItemData and
                // selects those results. The button states are recomputed for that new selection.
                this.divideItems();
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 追加ボタンのイベントハンドラ

        /// <summary>
        /// 追加ボタン押下イベント
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数</param>
        private void addButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The Add button only opens its menu; the actual import runs from the menu item
                // handlers below. Setting PlacementTarget and Placement anchors the menu under the
                // button instead of at the pointer.
                if (this.m_addButton.ContextMenu != null)
                {
                    this.m_addButton.ContextMenu.PlacementTarget = this.m_addButton;
                    this.m_addButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    this.m_addButton.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                // Marked handled in finally, so the click is consumed even when opening the menu
                // failed.
                e.Handled = true;
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 資料室ファイルクリック
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数</param>
        private void libraryFileClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Without a helper there is no library dialog, so this menu item silently does
                // nothing.
                if (this.FileSortDialogHelper == null)
                {
                    return;
                }

                string title = Application.Current.TryFindResource("GL_OTB_0036_0001") as String;
                string filterHeader = Application.Current.TryFindResource("GL_OTB_0036_0002") as String;
                // getFilterString builds a dialog filter from the resource text, falling back to
                // "*.*" as the pattern when the text has neither "|" nor a usable parenthesised
                // part.
                string filter = this.getFilterString(filterHeader, "*.*");
                // A copy is passed by ref so the dialog can report the directory the user browsed
                // to. It is stored back only when something was chosen, so a cancelled dialog
                // keeps the previous directory.
                string selectedLibraryDirectory = this.SelectedLibraryDirectoryForFile;
                IList<CDtItem> importFiles = this.FileSortDialogHelper.ShowFileOpenDialog(this, title, filter, ref selectedLibraryDirectory);
                if ((importFiles != null) && importFiles.Count > 0)
                {
                    this.SelectedLibraryDirectoryForFile = selectedLibraryDirectory;

                    bool isAddReplyNumber = false;
                    // The helper's reply-number table is merged into ReplyNumberTable only when it
                    // has entries. The resulting flag tells InsertItemData to treat the new items
                    // accordingly.
                    IDictionary<string, string> replyNumberTable = this.FileSortDialogHelper.GetReplyNumberTable();
                    if (replyNumberTable != null && replyNumberTable.Count > 0)
                    {
                        CDtDataImportUtility.MargeReplyNumberTable(this.ReplyNumberTable, replyNumberTable);
                        isAddReplyNumber = true;
                    }

                    // The chosen items become a new chapter appended after the existing ones (see
                    // addItems).
                    this.addItems(importFiles, isAddReplyNumber);
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 資料室フォルダクリック
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数</param>
        private void libraryFolderClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if (this.FileSortDialogHelper == null)
                {
                    return;
                }

                string title = Application.Current.TryFindResource("GL_OTB_0034_0001") as String;
                string selectedLibraryDirectory = this.SelectedLibraryDirectoryForFolder;
                // Works like the library file handler, but through the helper's folder dialog and
                // with its own remembered directory, SelectedLibraryDirectoryForFolder.
                IList<CDtItem> importFolders = this.FileSortDialogHelper.ShowFolderOpenDialog(this, title, ref selectedLibraryDirectory);
                if ((importFolders != null) && importFolders.Count > 0)
                {
                    this.SelectedLibraryDirectoryForFolder = selectedLibraryDirectory;

                    bool isAddReplyNumber = false;
                    IDictionary<string, string> replyNumberTable = this.FileSortDialogHelper.GetReplyNumberTable();
                    if (replyNumberTable != null && replyNumberTable.Count > 0)
                    {
                        CDtDataImportUtility.MargeReplyNumberTable(this.ReplyNumberTable, replyNumberTable);
                        isAddReplyNumber = true;
                    }

                    this.addItems(importFolders, isAddReplyNumber);
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドキュメントファイルクリック
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数</param>
        private void windowFileClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Uses the Windows Forms OpenFileDialog rather than a WPF dialog. Its
                // InitialDirectory falls back to the user's desktop when no earlier folder is
                // remembered.
                System.Windows.Forms.OpenFileDialog ofd = getOpenFileDialog();
                if (string.IsNullOrEmpty(this.SelectedDirectoryForFile))
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                else
                {
                    ofd.InitialDirectory = this.SelectedDirectoryForFile;
                }

                ofd.Multiselect = true;
                ofd.Title = Application.Current.TryFindResource("GL_OTB_0037_0001") as String;
                string filterHeader = Application.Current.TryFindResource("GL_OTB_0037_0002") as String;
                ofd.Filter = this.getFilterString(filterHeader, "*.*");

                // With DereferenceLinks false, a selected shortcut file is returned as the
                // shortcut's own path rather than the path of its target.
                ofd.DereferenceLinks = false;

                System.Windows.Forms.DialogResult dr = ofd.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the first returned name updates SelectedDirectoryForFile. One dialog
                    // session returns files from a single folder, so this remembers that folder
                    // for the next time.
                    bool isDivPath = false;
                    IList<string> files = new List<string>();
                    foreach (string fileName in ofd.FileNames)
                    {
                        if (!isDivPath)
                        {
                            this.SelectedDirectoryForFile = System.IO.Path.GetDirectoryName(fileName);
                            isDivPath = true;
                        }

                        files.Add(fileName);
                    }

                    // Uses the string-path overload, which inserts through InsertData without
                    // reply-number handling.
                    this.addItems(files);
                }
            }
            catch (ArgumentException ex)
            {
                // Only these four exception types are caught. Anything else propagates out of the
                // handler after the end log entry.
                this.m_logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            catch (NullReferenceException ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドキュメントフォルダクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数</param>
        private void windowFolderClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Opens the dialog through a helper obtained with GetInstance and describes it
                // with an info object that starts from the last selected folder.
                CDtFormsFolderBrowserDialogHelper fbdHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                CDtFormsFolderBrowserDialogInfo fbdInfo = new CDtFormsFolderBrowserDialogInfo(this.SelectedDirectoryForFolder);
                fbdInfo.Description = Application.Current.TryFindResource("GL_OTB_0035_0001") as String;
                fbdInfo.WPFOwnerWindow = this;

                System.Windows.Forms.DialogResult dr = System.Windows.Forms.DialogResult.None;
                // When IsEditorProcessUsesing is set, the handler first waits until no folder
                // browser is showing. Each pass shows message MG_ITE_0158, and any answer other
                // than Retry abandons the operation.
                if (this.IsEditorProcessUsesing)
                {
                    while (CDtFormsFolderBrowserDialogHelper.IsShowDialog)
                    {
                        CDtMessageBoxHelper.LoadXml("ms_elrovo_integrate_editor.xml", Application.Current.TryFindResource("GL_ITE_0001_0000") as string);
                        DtMessageResult result = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_ITE_0158").MessageResult;
                        if (result != DtMessageResult.Retry)
                        {
                            return;
                        }
                    }

                    // After the wait, the dialog is opened through ShowDialogNoAnotherDomain
                    // instead of ShowDialog.
                    dr = fbdHelper.ShowDialogNoAnotherDomain(fbdInfo);
                }
                else
                {
                    dr = fbdHelper.ShowDialog(fbdInfo);
                }

                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    this.SelectedDirectoryForFolder = fbdInfo.SelectedFolder;

                    // 選択したフォルダと、その配下に存在するすべてのメールファイル
                    IList<string> files = new List<string>();
                    files.Add(fbdInfo.SelectedFolder);
                    // The loop runs over a copy because it appends to files while iterating, which
                    // would throw on the original list. The copy holds only the selected folder,
                    // so the loop body runs once.
                    foreach (var file in new List<string>(files))
                    {
                        // Searches every subdirectory for *.msg names. Only those that also pass
                        // IsMsg are added after the folder. For a folder F with mail files in F
                        // and in F's subfolders, files ends up as F followed by each accepted mail
                        // file.
                        var msgFiles = Directory.GetFiles(file, "*.msg", SearchOption.AllDirectories);
                        if (msgFiles != null && msgFiles.Length > 0)
                        {
                            foreach (var msgFile in msgFiles)
                            {
                                if (CDtDataImportUtility.IsMsg(msgFile))
                                {
                                    files.Add(msgFile);
                                }
                            }
                        }
                    }

                    // The folder and its accepted mail files are inserted together as a new
                    // chapter after the existing ones.
                    this.addItems(files);
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 削除ボタンのイベントハンドラ

        /// <summary>
        /// 削除ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void deleteButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Deletion can remove whole chapters and changes the selection, so the buttons are
                // recomputed afterwards.
                this.deleteItems();
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 名前変更ボタンのイベントハンドラ

        /// <summary>
        /// 名前変更ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void renameButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                // Rename needs exactly one selected item. setButtonEnabled enables this button
                // only when that item is a chapter.
                if ((selectedItems != null) && selectedItems.Count == 1)
                {
                    CDtMultiSelectTreeViewItemData item = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                    if (item != null)
                    {
                        // Brings the item into view and forces a layout pass before IsEditing is
                        // set, so its editable text is on screen when editing begins.
                        this.m_sortTreeView.ScrollIntoView(item);
                        this.m_sortTreeView.UpdateLayout();
                        item.IsEditing = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 名前変更後のイベントハンドラ

        /// <summary>
        /// 名前変更終了操作完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元オブジェクトを表します。</param>
        /// <param name="io_e">章文字列編集完了情報を表します。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        private void completeChapterNameEditHandler(object i_sender, CDtCompleteEditArgs io_e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if ((io_e != null) && (i_sender != null))
                {
                    // The sender is expected to be the CDtEditableTextBlock whose DataContext is
                    // the edited item. The committed text becomes that item's Name.
                    CDtMultiSelectTreeViewItemData dataItem = (i_sender as CDtEditableTextBlock).DataContext as CDtMultiSelectTreeViewItemData;
                    if (dataItem != null)
                    {
                        dataItem.Name = io_e.Text;
                    }
                }

                // Returns keyboard focus from the text editor to the single selected item.
                if ((this.m_dataList.SelectedItems != null) && (this.m_dataList.SelectedItems.Count == 1))
                {
                    CDtMultiSelectTreeViewItemData item = this.m_dataList.SelectedItems[0] as CDtMultiSelectTreeViewItemData;
                    if (item != null)
                    {
                        this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(item);
                    }
                }

                // Undoes sortTreeViewPreviewKeyDown, which clears IsDefault when Enter is pressed
                // during editing. The Enter that commits the name therefore does not also press
                // OK, and OK is the default button again afterwards.
                if (!this.m_okButton.IsDefault)
                {
                    this.m_okButton.IsDefault = true;
                }

                // Re-enables the buttons that startChapterNameEditHandler disabled, using the
                // normal selection rules.
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 名前変更キャンセル操作完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元オブジェクトを表します。</param>
        /// <param name="io_e">章文字列編集完了情報を表します。</param>
        private void cancelChapterNameEditHandler(object i_sender, CDtCompleteEditArgs io_e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if ((this.m_dataList.SelectedItems != null) && (this.m_dataList.SelectedItems.Count == 1))
                {
                    CDtMultiSelectTreeViewItemData item = this.m_dataList.SelectedItems[0] as CDtMultiSelectTreeViewItemData;
                    if (item != null)
                    {
                        this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(item);
                    }
                }

                // Restores the Cancel role cleared by sortTreeViewPreviewKeyDown when Esc was
                // pressed during editing. That Esc aborts the edit without closing the window.
                if (!this.m_cancelButton.IsCancel)
                {
                    this.m_cancelButton.IsCancel = true;
                }

                // As with a completed edit, the buttons disabled at the start of editing come back
                // according to the current selection.
                this.setButtonEnabled();
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 名前変更開始のイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void startChapterNameEditHandler(object sender, EventArgs e)
        {
            // Every command button, Cancel and Add included, is disabled while a name is being
            // edited. The attachment check boxes are left as they are, and setButtonEnabled
            // restores the buttons when the edit completes or is cancelled.
            this.m_okButton.IsEnabled = false;
            this.m_cancelButton.IsEnabled = false;

            this.m_upButton.IsEnabled = false;
            this.m_downButton.IsEnabled = false;
            this.m_combineButton.IsEnabled = false;
            this.m_divideButton.IsEnabled = false;
            this.m_deleteButton.IsEnabled = false;
            this.m_renameButton.IsEnabled = false;
            this.m_addButton.IsEnabled = false;
        }
        #endregion

        #region ダイアログの終了イベントハンドラ

        /// <summary>
        /// OKボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The result is recorded before Close. fileSortDialogClosingHandler then finds a
                // non-null value, does not overwrite it with false, and does not cancel the
                // download worker. There is no catch here, so an exception propagates after the
                // end log entry.
                if (this.m_isModal)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.ModelessWindowResult = true;
                }

                this.Close();
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// キャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です。 
        /// </param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Closes without setting a result. The closing handler then records false and asks
                // the helper to cancel its download worker.
                this.Close();
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 添付ファイル抽出チェックボックスのイベントハンドラ

        /// <summary>
        /// 添付ファイル抽出チェックボックスのクリックのイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント引数です</param>
        /// <param name="i_e">引数です</param>
        private void clickIsAttachmentHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Enables the new-chapter check box whenever IsAttachment is true. The check box's own
            // checked state is not read here.
            this.isEnableAttachmentNewChapter(this.IsAttachment);
        }
        #endregion
        #region コントロールのイベントハンドラ

        /// <summary>
        /// インポートファイルイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "UIコントロールのため、nullではありえない")]
        private void sortTreeViewImportFileHandler(object sender, CDtImportFileEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                IList<CDtMultiSelectTreeViewItemData> resInsertData = null;
                // Path-based imports (ImportFiles) take precedence; the library branch runs only
                // when there are no file paths and at least one ImportItem.
                if (e.ImportFiles.Count > 0)
                {
                    bool isAddReplyNumber = false;
                    // When the event carries reply numbers, they are merged into ReplyNumberTable
                    // and InsertData is told to treat the files as reply-numbered.
                    if (e.ReplyNumberTable.Count > 0)
                    {
                        isAddReplyNumber = true;
                        CDtDataImportUtility.MargeReplyNumberTable(this.ReplyNumberTable, e.ReplyNumberTable);
                    }

                    if (!string.IsNullOrEmpty(e.ReplyNumberXmlPath))
                    {
                        this.ReplyNumberXmlPathList.Add(e.ReplyNumberXmlPath);
                    }

                    // Inserts the files at the chapter index chosen by the tree view, so a drop
                    // can place new material before existing chapters.
                    resInsertData = (this.m_dataList as CDtDocumentTreeViewItemList).InsertData(e.ImportFiles, e.ImportChapterIndex, true, isAddReplyNumber);

                    // Records the unzip folder and the folder paths carried in
                    // OutlookItemFolderPaths. These lists are only appended to here, never
                    // cleared.
                    if (!string.IsNullOrEmpty(e.UnZipFolderPath))
                    {
                        this.UnZipFolderPathList.Add(e.UnZipFolderPath);
                    }

                    if (e.OutlookItemFolderPaths.Count > 0)
                    {
                        foreach (string outlookItemFolderPath in e.OutlookItemFolderPaths)
                        {
                            this.OutlookItemFolderPathList.Add(outlookItemFolderPath);
                        }
                    }
                }
                else if (e.ImportItems.Count > 0)
                {
                    // Library items are rebuilt into insertItems. listViewPath is the first item's
                    // location, and beforeListViewPath is the location of the item that
                    // immediately precedes the rest.
                    IList<CDtItem> insertItems = new List<CDtItem>();
                    string listViewPath = string.Empty;
                    string beforeListViewPath = string.Empty;
                    for (int i = 0; i < e.ImportItems.Count; i++)
                    {
                        CDtItem importItem = e.ImportItems[i];
                        if (i == 0)
                        {
                            insertItems.Add(importItem);

                            listViewPath = importItem.Location;
                            // A leading PARENTFOLDER item takes the next item along with it. For
                            // items [P(location A), F(location B), X], insertItems starts as [P,
                            // F], listViewPath is A, beforeListViewPath is B, and the loop resumes
                            // at X. If P were the only item, reading the next one would throw, the
                            // outer catch would log it, and nothing would be inserted.
                            if (importItem.FileType == DtItemType.PARENTFOLDER)
                            {
                                // 親フォルダを追加した場合はひとつ進める
                                ++i;
                                insertItems.Add(e.ImportItems[i]);
                            }

                            beforeListViewPath = e.ImportItems[i].Location;
                        }
                        else if (importItem.FileType == DtItemType.FOLDER || importItem.FileType == DtItemType.FOLDERWBS)
                        {
                            if (this.FileSortDialogHelper != null)
                            {
                                // Folders are expanded through the helper using the owner window
                                // and both recorded paths. A folder enters insertItems only when
                                // this returns at least one item, so empty folders are dropped, as
                                // are all folders when no helper is set.
                                IList<CDtItem> folderItems = this.FileSortDialogHelper.GetItemList(this.Owner, listViewPath, beforeListViewPath, importItem.Location);
                                if (folderItems != null && folderItems.Count > 0)
                                {
                                    insertItems.Add(importItem);

                                    foreach (var item in folderItems)
                                    {
                                        insertItems.Add(item);
                                    }
                                }
                            }
                        }
                        else if (importItem.FileType == DtItemType.FILE)
                        {
                            if (this.FileSortDialogHelper != null)
                            {
                                // A file without a leaf name gets one from the helper. Without a
                                // helper, library files are not inserted at all.
                                if (string.IsNullOrEmpty(importItem.FileLeafName))
                                {
                                    importItem.FileLeafName = this.FileSortDialogHelper.GetFileLeafName(this.Owner, listViewPath, beforeListViewPath, importItem.Location);
                                }

                                insertItems.Add(importItem);
                            }
                        }
                        else
                        {
                            // Any other item type is passed through unchanged.
                            insertItems.Add(importItem);
                        }
                    }

                    // The third argument is false here, so reply-number handling is not requested
                    // for library items.
                    resInsertData = (this.m_dataList as CDtDocumentTreeViewItemList).InsertItemData(insertItems, e.ImportChapterIndex, false);
                }

                if ((resInsertData != null) && (resInsertData.Count >= 1))
                {
                    // The selection step has its own catch so that an index missing from
                    // RootItems, or a null item, is only logged. The scroll-to-top step below
                    // still runs in that case.
                    try
                    {
                        this.m_sortTreeView.SelectingItem(this.TreeViewRootItems[e.ImportChapterIndex], false);
                        this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(this.TreeViewRootItems[e.ImportChapterIndex]);
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        this.m_logger.LogErrorException(ex);
                    }
                    catch (ArgumentNullException ex)
                    {
                        this.m_logger.LogErrorException(ex);
                    }

                    // A chapter inserted at index 0 can sit above the visible area, so the tree's
                    // scroll viewer is sent back to the top.
                    if (e.ImportChapterIndex == 0)
                    {
                        ScrollViewer objScrollViewer = CDtControlUtilities.FindVisualChild(this.m_sortTreeView, typeof(ScrollViewer)) as ScrollViewer;
                        if (objScrollViewer != null)
                        {
                            objScrollViewer.ScrollToHome();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドロップ完了のイベントハンドラ
        /// </summary>
        /// <param name="sender">引数です</param>
        /// <param name="e">イベント引数です
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "UIコントロールのため、nullではありえない")]
        private void sortTreeViewDropCompletedHandler(object sender, CDtDropCompletedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Handles only drops that reorder an item within the same list; a selected item
                // not in DataList is ignored.
                if (e.DataList.Contains(e.SelectedItem))
                {
                    // The insert index is clamped before removal because the list is one shorter
                    // afterwards. For [a, b, c] with a dropped at 3, the index becomes 2; removing
                    // a leaves [b, c], and inserting at 2 gives [b, c, a].
                    if (e.DataList.Count <= e.InsertIndex)
                    {
                        e.InsertIndex = e.DataList.Count - 1;
                    }

                    e.DataList.Remove(e.SelectedItem);
                    e.DataList.Insert(e.InsertIndex, e.SelectedItem);
                    this.m_sortTreeView.SelectingItem(e.SelectedItem, false);
                    this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(e.SelectedItem);
                    this.setButtonEnabled();

                    // Scrolls to the top only when a chapter, not a child, lands at index 0.
                    if (e.InsertIndex == 0 && this.m_dataList.RootItems.Contains(e.SelectedItem))
                    {
                        ScrollViewer scrollViewer = CDtControlUtilities.FindVisualChild(this.m_sortTreeView, typeof(ScrollViewer)) as ScrollViewer;
                        if (scrollViewer != null)
                        {
                            scrollViewer.ScrollToHome();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ソートツリーに対するキーが押されたときのハンドラ
        /// </summary>
        /// <param name="sender">イベントを発火したオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void sortTreeViewPreviewKeyDown(object sender, KeyEventArgs i_args)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if (sender == null && i_args == null)
                {
                    return;
                }

                // Enter and Esc are not marked handled, so the editor still receives them. They
                // only strip the OK default or the Cancel role while the single selected item is
                // being edited, and the completion and cancel handlers restore those roles.
                if ((i_args.Key == Key.Return) || (i_args.Key == Key.Escape))
                {
                    // Enter キー、Esc キーの押下では、サブチャプターの文字列編集を開始しない。
                    IList<object> selectedItems = this.m_dataList.SelectedItems;
                    if ((selectedItems != null) && selectedItems.Count == 1)
                    {
                        CDtMultiSelectTreeViewItemData item = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                        if (item != null)
                        {
                            if (item.IsEditing && (i_args.Key == Key.Return))
                            {
                                // 編集中は、OK ボタンをデフォルトでなくする。
                                this.m_okButton.IsDefault = false;
                            }
                            else if (item.IsEditing)
                            {
                                // 編集中は、Cancel をデフォルトでなくする。
                                this.m_cancelButton.IsCancel = false;
                            }
                        }
                    }
                }
                else if (i_args.Key == Key.Delete)
                {
                    // 削除
                    IList<object> selectedItems = this.m_dataList.SelectedItems;
                    // With one selected item, Delete removes it only when that item is not being
                    // edited, so the key still works inside the name editor. With several selected
                    // items, deletion happens without that check.
                    if ((selectedItems != null) && selectedItems.Count == 1)
                    {
                        CDtMultiSelectTreeViewItemData item = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                        if (item != null)
                        {
                            if (!item.IsEditing)
                            {
                                this.deleteItems();
                                this.setButtonEnabled();
                                // Marking the key handled stops the tree from processing the
                                // Delete key again after the items are already gone.
                                i_args.Handled = true;
                            }
                        }
                    }
                    else if (selectedItems != null)
                    {
                        this.deleteItems();
                        this.setButtonEnabled();
                        i_args.Handled = true;
                    }
                }
                else if (i_args.Key == Key.F2)
                {
                    // 名前変更
                    IList<object> selectedItems = this.m_dataList.SelectedItems;
                    // F2 starts renaming only for a single selected chapter that is not already
                    // being edited, matching the rule that enables the Rename button.
                    if ((selectedItems != null) && selectedItems.Count == 1)
                    {
                        CDtMultiSelectTreeViewItemData item = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                        if (this.TreeViewRootItems.Contains(item) && !item.IsEditing)
                        {
                            this.m_sortTreeView.ScrollIntoView(item);
                            this.m_sortTreeView.UpdateLayout();
                            item.IsEditing = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キーボードフォーカスを受け取ったときのイベントハンドラ。
        /// <para>ツリーアイテムから Shift + Tab で戻ってきたときは何もしない。</para>
        /// <para>Tab キーまたは Up キーでフォーカスを受け取ったときは、範囲選択の開始アイテムが選択されていればそのアイテムへ、
        /// そうでなければツリー上の順序で最初に選択されているアイテムへフォーカスを送る。</para>
        /// </summary>
        /// <param name="i_sender">イベントを発火したオブジェクト</param>
        /// <param name="io_e">イベント引数</param>
        private void sortTreeViewGotKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                bool isReverseNavigate = false;
                // Focus counts as returning from the tree when the previous focus was exactly a
                // CDtDocumentTreeViewItem (not a subclass) and Shift+Tab is down. In that case
                // focus is left where it landed.
                if ((io_e.OldFocus != null) &&
                    (io_e.OldFocus.GetType() == typeof(CDtDocumentTreeViewItem)) &&
                    (Keyboard.GetKeyStates(Key.Tab).HasFlag(KeyStates.Down) &&
                    (Keyboard.Modifiers == ModifierKeys.Shift)))
                {
                    isReverseNavigate = true;
                }

                if (!isReverseNavigate)
                {
                    // Only focus arriving through Tab or Up is redirected. Focus from a mouse
                    // click or other keys keeps its natural target.
                    if (Keyboard.GetKeyStates(Key.Tab).HasFlag(KeyStates.Down) ||
                        Keyboard.GetKeyStates(Key.Up).HasFlag(KeyStates.Down))
                    {
                        if (0 < this.TreeViewData.SelectedItems.Count)
                        {
                            var sender = i_sender as CDtDocumentTreeView;
                            CDtMultiSelectControlData item = null;
                            if (sender.RangeStartItem != null)
                            {
                                item = sender.RangeStartItem as CDtMultiSelectControlData;
                            }

                            // Prefers the anchor of range selection when it is still selected.
                            // Otherwise focus goes to the first selected item found.
                            if (item != null && item.Selected)
                            {
                                sender.SetKeyboardFocusToTreeViewItem(sender.RangeStartItem);
                            }
                            else
                            {
                                // Searches depth first over at most three levels, checking each
                                // chapter before its children and grandchildren. For roots [A with
                                // child a1, B], where a1 and B are selected, focus goes to a1.
                                // Selected items deeper than the third level are never found.
                                bool isBreakedFirstLayer = false;
                                var data = this.TreeViewData.RootItems;
                                for (int firstLayer = 0; firstLayer < data.Count; ++firstLayer)
                                {
                                    if (data[firstLayer].Selected)
                                    {
                                        sender.SetKeyboardFocusToTreeViewItem(data[firstLayer]);
                                        break;
                                    }

                                    var firstChildren = data[firstLayer].Children;
                                    for (int secondLayer = 0; secondLayer < firstChildren.Count; ++secondLayer)
                                    {
                                        if (firstChildren[secondLayer].Selected)
                                        {
                                            sender.SetKeyboardFocusToTreeViewItem(firstChildren[secondLayer]);
                                            isBreakedFirstLayer = true;
                                            break;
                                        }

                                        var secondChildren = firstChildren[secondLayer].Children;
                                        for (int thirdLayer = 0; thirdLayer < secondChildren.Count; ++thirdLayer)
                                        {
                                            if (secondChildren[thirdLayer].Selected)
                                            {
                                                sender.SetKeyboardFocusToTreeViewItem(secondChildren[thirdLayer]);
                                                isBreakedFirstLayer = true;
                                                break;
                                            }
                                        }

                                        if (isBreakedFirstLayer)
                                        {
                                            break;
                                        }
                                    }

                                    if (isBreakedFirstLayer)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                // Set in finally, so the event is marked handled on every path, including after an
                // exception.
                io_e.Handled = true; // このイベントを再送させない
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion
        #endregion

        #region メソッド

        /// <summary>
        /// ボタンの押下可否を設定する
        /// </summary>
        private void setButtonEnabled()
        {
            try
            {
                // Starts from a fully reset state, with everything disabled except Cancel and Add,
                // then enables features according to the data. This also re-enables Cancel and Add
                // after startChapterNameEditHandler disabled them.
                this.m_okButton.IsEnabled = false;

                this.m_upButton.IsEnabled = false;
                this.m_downButton.IsEnabled = false;
                this.m_combineButton.IsEnabled = false;
                this.m_divideButton.IsEnabled = false;
                this.m_deleteButton.IsEnabled = false;
                this.m_renameButton.IsEnabled = false;

                this.m_attachment.IsEnabled = false;
                this.m_attachmentNewChapter.IsEnabled = false;

                this.m_cancelButton.IsEnabled = true;

                this.m_addButton.IsEnabled = true;

                // OK requires at least one chapter with children. The attachment check box is
                // enabled when such a chapter contains a child whose Name passes IsMsg, and the
                // new-chapter box additionally requires the attachment box to be checked. A null
                // check state counts as unchecked.
                if (this.m_dataList.RootItems.Count > 0)
                {
                    foreach (CDtMultiSelectTreeViewItemData item in this.m_dataList.RootItems)
                    {
                        if (item.HasChildren)
                        {
                            this.m_okButton.IsEnabled = true;

                            foreach (CDtMultiSelectTreeViewItemData subItem in item.Children)
                            {
                                if (CDtDataImportUtility.IsMsg(subItem.Name))
                                {
                                    this.m_attachment.IsEnabled = true;
                                    if (this.m_attachment.IsChecked == true)
                                    {
                                        this.m_attachmentNewChapter.IsEnabled = true;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                if (selectedItems == null)
                {
                    // Without a selection list, only the data-dependent buttons above remain
                    // enabled.
                    return;
                }

                if (selectedItems.Count == 1)
                {
                    // UP、DOWN ボタン
                    CDtMultiSelectTreeViewItemData selectedItem = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                    // Searches the root list first, then each chapter's children, until
                    // setUpDownButtonEnabled reports that it found the item's list. Up and Down
                    // therefore reflect the item's position among its own siblings.
                    if (!this.setUpDownButtonEnabled(selectedItem, this.m_dataList.RootItems))
                    {
                        foreach (CDtMultiSelectTreeViewItemData item in this.m_dataList.RootItems)
                        {
                            if (item.HasChildren)
                            {
                                if (this.setUpDownButtonEnabled(selectedItem, item.Children))
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // 名前の変更ボタン
                    if (this.m_dataList.RootItems.Contains(selectedItem))
                    {
                        this.m_renameButton.IsEnabled = true;
                    }
                }

                if (selectedItems.Count > 0)
                {
                    this.m_deleteButton.IsEnabled = true;

                    CDtMultiSelectTreeViewItemData selectedItem0 = selectedItems[0] as CDtMultiSelectTreeViewItemData;

                    // Divide and Combine depend on the first selected item being a chapter. If the
                    // first selection is a child, both stay disabled even when chapters are also
                    // selected.
                    if (this.m_dataList.RootItems.Contains(selectedItem0))
                    {
                        // 分割ボタン
                        foreach (var selectedItem in selectedItems)
                        {
                            // Divide needs some selected item with at least two children. A
                            // chapter holding a single child cannot be divided.
                            if (((CDtMultiSelectTreeViewItemData)selectedItem).Children.Count >= 2)
                            {
                                this.m_divideButton.IsEnabled = true;
                                break;
                            }
                        }

                        // 結合ボタン
                        if (selectedItems.Count > 1)
                        {
                            this.m_combineButton.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// UP、DOWNボタンの押下可否を設定する
        /// </summary>
        /// <param name="i_selectedItem">選択リスト</param>
        /// <param name="i_targetList">ターゲットリスト</param>
        /// <returns>ターゲットリスト有無</returns>
        private bool setUpDownButtonEnabled(CDtMultiSelectTreeViewItemData i_selectedItem, IList<CDtMultiSelectTreeViewItemData> i_targetList)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_selectedItem, i_targetList });
                // Returns true whenever the item belongs to this list, even when neither button
                // ends up enabled, so the caller stops searching. A single-item list enables
                // neither button.
                if (i_targetList.Contains(i_selectedItem))
                {
                    if (i_targetList.Count == 1)
                    {
                        return true;
                    }

                    int index = i_targetList.IndexOf(i_selectedItem);
                    if (index < 0)
                    {
                        return true;
                    }

                    // In a list of three, index 0 enables only Down, index 2 only Up, and index 1
                    // both.
                    if (index == 0)
                    {
                        this.m_downButton.IsEnabled = true;
                    }
                    else if (index == i_targetList.Count - 1)
                    {
                        this.m_upButton.IsEnabled = true;
                    }
                    else
                    {
                        this.m_upButton.IsEnabled = true;
                        this.m_downButton.IsEnabled = true;
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイテム位置を移動する
        /// </summary>
        /// <param name="i_isUp">上移動かどうかのフラグ</param>
        private void moveItem(bool i_isUp)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_isUp });

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                // Moving acts only on a single selection. Items move within their own sibling list
                // and never cross into another chapter.
                if ((selectedItems != null) && (selectedItems.Count == 1))
                {
                    CDtMultiSelectTreeViewItemData selectedItem = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                    if (selectedItem == null)
                    {
                        return;
                    }

                    // The root list is tried first. A chapter moved to index 0 also scrolls the
                    // tree to the top so that it stays visible.
                    if (moveItem(selectedItem, this.m_dataList.RootItems, i_isUp))
                    {
                        if (this.TreeViewRootItems.IndexOf(selectedItem) == 0)
                        {
                            ScrollViewer objScrollViewer = CDtControlUtilities.FindVisualChild(this.m_sortTreeView, typeof(ScrollViewer)) as ScrollViewer;
                            if (objScrollViewer != null)
                            {
                                objScrollViewer.ScrollToHome();
                            }
                        }

                        this.m_sortTreeView.SelectingItem(selectedItem, false);
                        this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(selectedItem);

                        return;
                    }

                    // Otherwise the first chapter whose children contain the item performs the
                    // move. The item is then reselected because removing and reinserting it can
                    // drop the selection.
                    foreach (CDtMultiSelectTreeViewItemData item in this.m_dataList.RootItems)
                    {
                        if (item.HasChildren)
                        {
                            if (moveItem(selectedItem, item.Children, i_isUp))
                            {
                                this.m_sortTreeView.SelectingItem(selectedItem, false);
                                this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(selectedItem);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイテム位置を移動する
        /// </summary>
        /// <param name="i_selectedItem">選択リスト</param>
        /// <param name="i_targetList">ターゲットリスト</param>
        /// <param name="i_isUp">上移動かどうかのフラグ</param>
        /// <returns>移動ターゲットリスト有無</returns>
        private static bool moveItem(CDtMultiSelectTreeViewItemData i_selectedItem, IList<CDtMultiSelectTreeViewItemData> i_targetList, bool i_isUp)
        {
            if (i_targetList.Contains(i_selectedItem))
            {
                // Removes the item and reinserts it one step away, clamped to the range 0 to Count
                // of the shortened list. For [a, b, c], moving b up gives [b, a, c], while moving
                // c down gives index 3, clamped to 2, so the list stays [a, b, c]. The method
                // still returns true when the order is unchanged.
                int index = i_targetList.IndexOf(i_selectedItem);
                i_targetList.Remove(i_selectedItem);

                if (i_isUp)
                {
                    index = index - 1;
                }
                else
                {
                    index = index + 1;
                }

                if (index < 0)
                {
                    index = 0;
                }
                else if (index > i_targetList.Count)
                {
                    index = i_targetList.Count;
                }

                i_targetList.Insert(index, i_selectedItem);
                return true;
            }

            return false;
        }

        /// <summary>
        /// アイテムを削除する
        /// </summary>
        private void deleteItems()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                if ((selectedItems != null) && (selectedItems.Count > 0))
                {
                    IList<CDtMultiSelectTreeViewItemData> result = null;
                    // The last selected item is kept for the fallback that focuses its parent when
                    // its sibling list ends up empty.
                    CDtMultiSelectTreeViewItemData lastItem = selectedItems[selectedItems.Count - 1] as CDtMultiSelectTreeViewItemData;
                    int index = -1;
                    // Each selected item is removed from the roots if it is there, otherwise from
                    // the first chapter whose children contain it. result and index end up
                    // describing the last successful removal.
                    foreach (CDtMultiSelectTreeViewItemData selectedItem in selectedItems)
                    {
                        index = deleteItem(selectedItem, this.m_dataList.RootItems);
                        if (index >= 0)
                        {
                            result = this.m_dataList.RootItems;
                        }
                        else
                        {
                            foreach (CDtMultiSelectTreeViewItemData item in this.m_dataList.RootItems)
                            {
                                index = deleteItem(selectedItem, item.Children);
                                if (index >= 0)
                                {
                                    result = item.Children;
                                    break;
                                }
                            }
                        }
                    }

                    // Chapters left without children are then removed as well, so no empty chapter
                    // survives a delete. They are collected first because removing while
                    // enumerating RootItems would throw.
                    IList<CDtMultiSelectTreeViewItemData> removes = new List<CDtMultiSelectTreeViewItemData>();
                    foreach (CDtMultiSelectTreeViewItemData item in this.m_dataList.RootItems)
                    {
                        if (!item.HasChildren)
                        {
                            removes.Add(item);
                        }
                    }

                    foreach (var remove in removes)
                    {
                        // Removing an empty chapter overwrites result and index with the root list
                        // and that chapter's former position. For example, deleting the only child
                        // of chapter 1 out of 3 ends with focus on the chapter that moved into
                        // index 1.
                        index = deleteItem(remove, this.m_dataList.RootItems);
                        if (index >= 0)
                        {
                            result = this.m_dataList.RootItems;
                        }
                    }

                    // Focus falls back in order: nothing when no chapters remain; the last item's
                    // parent when its list emptied; the item now at the removed position; the item
                    // before it when the removed one was last; otherwise nothing. For children [a,
                    // b, c], deleting c gives index 2 with two items left, so b is focused.
                    if (this.m_dataList.RootItems.Count == 0)
                    {
                        this.m_sortTreeView.SelectingItem(null);
                    }
                    else if (result != null)
                    {
                        if (result.Count == 0 && lastItem.Parent != null)
                        {
                            this.m_sortTreeView.SelectingItem(lastItem.Parent, false);
                            this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(lastItem.Parent);
                        }
                        else if ((index < result.Count) && (index >= 0))
                        {
                            this.m_sortTreeView.SelectingItem(result[index], false);
                            this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(result[index]);
                        }
                        else if ((index <= result.Count) && (index > 0))
                        {
                            this.m_sortTreeView.SelectingItem(result[index - 1], false);
                            this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(result[index - 1]);
                        }
                        else
                        {
                            this.m_sortTreeView.SelectingItem(null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイテムを削除する
        /// </summary>
        /// <param name="i_selectedItem">選択リスト</param>
        /// <param name="i_targetList">ターゲットリスト</param>
        /// <returns>削除したアイテムの位置。見つからない場合は -1</returns>
        private static int deleteItem(CDtMultiSelectTreeViewItemData i_selectedItem, IList<CDtMultiSelectTreeViewItemData> i_targetList)
        {
            // Returns the item's position before removal, or -1 when it is absent; only the first
            // occurrence is removed.
            if (i_targetList.Contains(i_selectedItem))
            {
                int index = i_targetList.IndexOf(i_selectedItem);
                i_targetList.Remove(i_selectedItem);

                return index;
            }

            return -1;
        }

        /// <summary>
        /// 章のアイテムを結合させる
        /// </summary>
        private void combineItems()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                // Combining needs at least two selected items. Only selected chapters take part,
                // because the loop visits root items only.
                if ((selectedItems != null) && (selectedItems.Count > 1))
                {
                    CDtMultiSelectTreeViewItemData chapter = null;
                    // Iterates over a copy of the roots because merged chapters are removed from
                    // TreeViewRootItems inside the loop.
                    CDtMultiSelectTreeViewItemData[] rootItems = new CDtMultiSelectTreeViewItemData[this.TreeViewRootItems.Count];
                    this.TreeViewRootItems.CopyTo(rootItems, 0);
                    foreach (CDtMultiSelectTreeViewItemData item in rootItems)
                    {
                        if (selectedItems.Contains(item))
                        {
                            // The first selected chapter in tree order, not in selection order,
                            // receives the others. For roots [A(a1), B(b1), C(c1)] with C and A
                            // selected, A becomes A(a1, c1) and the roots become [A, B].
                            if (chapter == null)
                            {
                                chapter = item;
                            }
                            else
                            {
                                if (item.HasChildren)
                                {
                                    foreach (CDtMultiSelectTreeViewItemData subItem in item.Children)
                                    {
                                        // Each moved child gets its Parent reassigned to the
                                        // receiving chapter before it is appended, preserving the
                                        // child order of each merged chapter.
                                        subItem.Parent = chapter;
                                        chapter.Children.Add(subItem);
                                    }
                                }

                                this.TreeViewRootItems.Remove(item);
                            }
                        }
                    }

                    if (chapter != null)
                    {
                        this.m_sortTreeView.SelectingItem(chapter, false);
                        this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(chapter);
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 章のアイテムを分割させる
        /// </summary>
        private void divideItems()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                IList<object> selectedItems = this.m_dataList.SelectedItems;
                if ((selectedItems != null) && (selectedItems.Count > 0))
                {
                    IList<CDtMultiSelectTreeViewItemData> result = null;
                    IList<CDtMultiSelectTreeViewItemData> resultAllUp = new List<CDtMultiSelectTreeViewItemData>();
                    foreach (CDtMultiSelectTreeViewItemData selectedItem in selectedItems)
                    {
                        // Each selected chapter is removed, and its children are re-inserted
                        // through InsertItemData at the position the chapter held, so the
                        // replacement keeps the chapter's place in the order.
                        int index = this.m_dataList.RootItems.IndexOf(selectedItem);
                        this.m_dataList.RootItems.Remove(selectedItem);

                        IList<CDtMultiSelectTreeViewItemData> result2 = new Collection<CDtMultiSelectTreeViewItemData>();
                        foreach (CDtMultiSelectTreeViewItemData item in selectedItem.Children)
                        {
                            result2.Add(item);
                        }

                        result = (this.m_dataList as CDtDocumentTreeViewItemList).InsertItemData(result2, index);
                        if ((result != null) && (result.Count > 0))
                        {
                            foreach (CDtMultiSelectTreeViewItemData item in result)
                            {
                                resultAllUp.Add(item);
                            }
                        }
                    }

                    if ((resultAllUp != null) && resultAllUp.Count > 0)
                    {
                        bool isAddSelectingItem = false;
                        // The first returned item replaces the selection and the rest are added to
                        // it, so every produced item ends up selected and the last one holds
                        // keyboard focus.
                        foreach (CDtMultiSelectTreeViewItemData item in resultAllUp)
                        {
                            this.m_sortTreeView.SelectingItem(item, isAddSelectingItem);
                            this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(item);
                            if (!isAddSelectingItem)
                            {
                                isAddSelectingItem = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        /// <param name="i_fileNames">追加するアイテムリスト</param>
        private void addItems(IList<string> i_fileNames)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_fileNames });
                // A null list is ignored. An empty list reaches InsertData, and the method returns
                // quietly when that inserts nothing.
                if (i_fileNames == null)
                {
                    return;
                }

                // Using the current root count as the insert position appends after the existing
                // chapters. After a successful insert, the root at that index is the first new
                // chapter, which is then selected and focused.
                int chapterIndex = this.TreeViewRootItems.Count;
                IList<CDtMultiSelectTreeViewItemData> result = null;
                result = (this.m_dataList as CDtDocumentTreeViewItemList).InsertData(i_fileNames, chapterIndex, true, false);
                if ((result == null) || (result.Count < 1))
                {
                    return;
                }

                this.m_sortTreeView.SelectingItem(this.TreeViewRootItems[chapterIndex], false);
                this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(this.TreeViewRootItems[chapterIndex]);
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        /// <param name="i_fileItems">追加するアイテムリスト</param>
        /// <param name="i_isAddReplyNumber">新規返事番号で扱うアイテムリストに追加するかどうか</param>
        private void addItems(IList<CDtItem> i_fileItems, bool i_isAddReplyNumber)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_fileItems });
                if (i_fileItems == null)
                {
                    return;
                }

                // Same append-at-end rule as the string overload, but through InsertItemData,
                // which also receives the reply-number flag from the caller.
                int chapterIndex = this.TreeViewRootItems.Count;
                IList<CDtMultiSelectTreeViewItemData> result = null;
                result = (this.m_dataList as CDtDocumentTreeViewItemList).InsertItemData(i_fileItems, chapterIndex, i_isAddReplyNumber);
                if ((result == null) || (result.Count < 1))
                {
                    return;
                }

                // A failed selection of the new chapter, because of a missing index or a null
                // item, is logged without discarding the inserted data.
                try
                {
                    this.m_sortTreeView.SelectingItem(this.TreeViewRootItems[chapterIndex], false);
                    this.m_sortTreeView.SetKeyboardFocusToTreeViewItem(this.TreeViewRootItems[chapterIndex]);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    this.m_logger.LogErrorException(ex);
                }
                catch (ArgumentNullException ex)
                {
                    this.m_logger.LogErrorException(ex);
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ウィンドウスタイルを取得する
        /// </summary>
        /// <param name="i_windowStyle">既存のスタイル値</param>
        /// <returns>スタイル値</returns>
        private WindowStyleFlag getWindowStyle(WindowStyleFlag i_windowStyle)
        {
            // Starts from the existing style so all unrelated bits are preserved. Only the
            // minimize box, maximize box and system menu flags are set or cleared.
            WindowStyleFlag result = i_windowStyle;

            try
            {
                m_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    new object[] { i_windowStyle });

                if (this.MinimizeBox)
                {
                    result |= WindowStyleFlag.WS_MINIMIZEBOX;
                }
                else
                {
                    result &= ~WindowStyleFlag.WS_MINIMIZEBOX;
                }

                if (this.MaximizeBox)
                {
                    result |= WindowStyleFlag.WS_MAXIMIZEBOX;
                }
                else
                {
                    result &= ~WindowStyleFlag.WS_MAXIMIZEBOX;
                }

                if (this.ControlBox)
                {
                    result |= WindowStyleFlag.WS_SYSMENU;
                }
                else
                {
                    result &= ~WindowStyleFlag.WS_SYSMENU;
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                // On failure the original style is returned unchanged, so
                // fileSortDialogSourceInitialized sees no difference and skips the native write.
                result = i_windowStyle;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// ファイルダイアログのフィルタ文字列取得用メソッド
        /// </summary>
        /// <param name="i_filterHeader">フィルタ表示文字（長い方）</param>
        /// <param name="i_defaultFilterFooter">デフォルトのフィルタ表示文字（短い方）</param>
        /// <returns>リソースファイルで定義したフィルタの文字列</returns>
        private string getFilterString(string i_filterHeader, string i_defaultFilterFooter)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if (string.IsNullOrEmpty(i_filterHeader))
                {
                    // フィルタを設定しない。全ファイルになる。
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(i_defaultFilterFooter))
                {
                    // フィルタを設定しない。全ファイルになる。
                    return string.Empty;
                }

                // Text that already contains "|" is taken as a complete filter and returned
                // unchanged.
                if (i_filterHeader.Contains("|"))
                {
                    // 正規のフィルタ文字列のため取得値を返す
                    return i_filterHeader;
                }

                // When the text has parentheses, the part between the last "(" and the last ")"
                // becomes the pattern, with commas turned into semicolons. For example, "Docs
                // (*.doc,*.txt)" yields "Docs (*.doc,*.txt)|*.doc;*.txt".
                if (i_filterHeader.Contains("("))
                {
                    // 表示文字の中に丸括弧があるとき、表示文字に括弧書きの中の文字列を付加したフィルタを設定
                    int index = i_filterHeader.LastIndexOf('(') + 1;
                    int length = i_filterHeader.LastIndexOf(')');

                    try
                    {
                        // With no ")" after the last "(", the computed length is negative and
                        // Substring throws. That exception is only logged, and the default footer
                        // is used below, so "Docs (x" becomes "Docs (x|*.*".
                        string idString = i_filterHeader.Substring(index, length - index);
                        if (idString.Contains(","))
                        {
                            idString = idString.Replace(',', ';');
                        }

                        return i_filterHeader + "|" + idString;
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        this.m_logger.LogErrorException(ex);
                    }
                }

                // 上記の何れにも合致しない場合
                return i_filterHeader + "|" + i_defaultFilterFooter;
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                return string.Empty;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 完了ボタンが押されたかどうかの判定
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // A result that is still null means the window is closing without OK, for example
            // through Cancel, Esc or the title bar. The helper's download worker is then cancelled
            // and the result set to false.
            if (this.m_isModal)
            {
                if (this.DialogResult == null)
                {
                    if (this.FileSortDialogHelper != null)
                    {
                        this.FileSortDialogHelper.CancelDownloadWorker();
                    }

                    this.DialogResult = false;
                }
            }
            else
            {
                // The modeless path mirrors the modal one but uses ModelessWindowResult, because
                // DialogResult is tied to modal display.
                if (this.ModelessWindowResult == null)
                {
                    if (this.FileSortDialogHelper != null)
                    {
                        this.FileSortDialogHelper.CancelDownloadWorker();
                    }

                    this.ModelessWindowResult = false;
                }
            }
        }

        #region スクロール量を調整するイベントハンドラ

        /// <summary>
        /// 表示領域の半分以上の下方向スクロールが発生したとき、さらに3行分スクロールするイベントハンドラ
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">スクロール変更情報</param>
        [SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        private void treeViewScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;

                // Only downward scrolls of at least half the viewport trigger extra movement. With
                // a viewport height of 200, a change of 120 reaches the threshold of 100 and adds
                // three LineDown steps, while a change of 80 does nothing.
                if ((e.VerticalChange > 0) && (e.VerticalChange >= (scrollViewer.ViewportHeight / 2)))
                {
                    scrollViewer.LineDown();
                    scrollViewer.LineDown();
                    scrollViewer.LineDown();
                }
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
            }
        }
        #endregion

        #region スクロールの右クリック操作をできなようにするイベントハンドラ

        /// <summary>
        /// 名前の編集中はスクロールバーの右クリック操作をできなようにするイベントハンドラ
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="i_e">マウス情報</param>
        [SuppressMessage("Microsoft.Design", "CA1062:外部から表示されるメソッドの引数を検証", Justification = "UIコントロールのため、nullではありえない")]
        private void scrollBarPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs i_e)
        {
            try
            {
                IList<object> selectedItems = this.m_dataList.SelectedItems;

                // The right-button release is swallowed only while exactly one item is selected
                // and that item is being edited. At all other times the scroll bar's right-click
                // handling is left alone.
                if ((selectedItems != null) && (selectedItems.Count == 1))
                {
                    CDtMultiSelectTreeViewItemData chapterItemData = selectedItems[0] as CDtMultiSelectTreeViewItemData;
                    if ((chapterItemData != null) && (chapterItemData.IsEditing))
                    {
                        i_e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
        }
        #endregion

        /// <summary>
        /// ファイルを開くダイアログの取得用メソッド
        /// </summary>
        /// <returns>ファイルを開くダイアログ</returns>
        private static System.Windows.Forms.OpenFileDialog getOpenFileDialog()
        {
            // Returns a new dialog on each call; windowFileClickHandler configures it and shows it
            // once.
            return new System.Windows.Forms.OpenFileDialog();
        }

        /// <summary>
        /// 添付ファイルの末尾に章を追加できるかを設定する
        /// </summary>
        /// <param name="i_isEnable">添付ファイル抽出の選択状態</param>
        private void isEnableAttachmentNewChapter(bool i_isEnable)
        {
            // Used by the attachment check box's click handler; setButtonEnabled sets the same
            // control directly.
            this.m_attachmentNewChapter.IsEnabled = i_isEnable;
        }

        /// <summary>
        /// 取込みファイルのリスト情報を取得する
        /// </summary>
        /// <returns>リスト情報を取得する</returns>
        public CDtImportDataList GetImportDataList()
        {
            // Returns the final chapter structure by calling FixData on the data list. The cast
            // requires m_dataList to be a CDtDocumentTreeViewItemList; otherwise it yields null
            // and the call throws NullReferenceException.
            return (this.m_dataList as CDtDocumentTreeViewItemList).FixData();
        }

        public void SetReplyNumberTable(IDictionary<string, string> i_replyNumberTable)
        {
            // The dictionary is stored by reference, so this window and the caller share the
            // instance that the import handlers pass to MargeReplyNumberTable.
            this.ReplyNumberTable = i_replyNumberTable;
        }
        #endregion
    }
}
