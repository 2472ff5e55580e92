/*
 * Drives the group selector of a preview pane and the office-file preview of the same pane, both
 * through a shared CDtPreviewPane. CDtGroupingPreviewHelper keeps the group name list, the chosen
 * index and the Args values. It reads and writes the toolbar combo box on the pane's dispatcher
 * thread, and it reorders page sizes and page numbers so the selected group's pages come first and
 * the common pages follow. Args must be assigned before SetGroupNameList, SetGroupPagePreviewArea
 * or GetSelectedPageNum run. CDtOfficePreview checks for cancellation and starts the host's
 * preview thread. It then hides and releases the other preview surfaces on the window dispatcher,
 * asks PreviewHost to open the file, and shows the host only when that succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// グループ化プレビュー補助クラス。
    /// </summary>
    public class CDtGroupingPreviewHelper
    {
        /// <summary>未選択時の値</summary>
        private readonly int INITIALIZE_INDEX = -1;
        
        /// <summary>プレビューの親クラス</summary>
        private CDtPreviewPane m_previewPane;
        /// <summary>選択中インデックス</summary>
        private int m_selectIndex;
        /// <summary>グループ名のリスト</summary>
        private IList<string> m_groupNameList;

        /// <summary>
        /// プレビュー領域表示情報
        /// </summary>
        private CDtGroupingPreviewArgs m_args;

        /// <summary>
        /// グループ名リストを取得。
        /// </summary>
        public IList<string> GroupNameList { get { return m_groupNameList; } }
        /// <summary>
        /// プレビュー情報を取得・設定。
        /// </summary>
        public CDtGroupingPreviewArgs Args {
            // The page counts and start indexes read from this object must stay within the size
            // list given to SetGroupPagePreviewArea, because they are used there as direct
            // indexes.
            get { return m_args; }
            set { m_args = value; }
        }

        /// <summary>
        /// 現在のコンボボックスの表示情報(スレッドセーフ)。
        /// </summary>
        private string CurrentText {
            // When the caller is already on the pane's UI thread the text is read directly.
            // Otherwise Dispatcher.Invoke blocks until the lambda has run on that thread, so ret
            // is filled in before it is returned.
            get {
                string ret = string.Empty;
                if (m_previewPane.Dispatcher.CheckAccess()) {
                    ret = m_previewPane.ToolBar.GroupComboBox.Text;
                } else
                {
                    m_previewPane.Dispatcher.Invoke(new Action(() => {
                        ret = m_previewPane.ToolBar.GroupComboBox.Text;
                    }));
                }
                return ret;
            }
            // Uses the same thread check as the getter, and Invoke does not return until the UI
            // thread has assigned the text.
            set {
                if (m_previewPane.Dispatcher.CheckAccess()) {
                    m_previewPane.ToolBar.GroupComboBox.Text = value;
                } else
                {
                    m_previewPane.Dispatcher.Invoke(new Action(() => {
                        m_previewPane.ToolBar.GroupComboBox.Text = value;
                    }));
                }
            }
        }

        /// <summary>
        /// 現在のコンボボックスのインデックス情報(スレッドセーフ)。
        /// </summary>
        private int CurrentIndex {
            get {
                // The 0 is only a starting value: both branches overwrite it with SelectedIndex,
                // and WPF reports -1 there when nothing is selected.
                int ret = 0;
                if (m_previewPane.Dispatcher.CheckAccess()) {
                    ret = m_previewPane.ToolBar.GroupComboBox.SelectedIndex;
                } else
                {
                    m_previewPane.Dispatcher.Invoke(new Action(() => {
                        ret = m_previewPane.ToolBar.GroupComboBox.SelectedIndex;
                    }));
                }
                return ret;
            }
            // Marshalled like CurrentText, so background threads can move the selection; assigning
            // -1 clears the selection.
            set {
                if (m_previewPane.Dispatcher.CheckAccess()) {
                    m_previewPane.ToolBar.GroupComboBox.SelectedIndex = value;
                } else
                {
                    m_previewPane.Dispatcher.Invoke(new Action(() => {
                        m_previewPane.ToolBar.GroupComboBox.SelectedIndex = value;
                    }));
                }
            }
        }

        /// <summary>
        /// コンボボックスのインデックス切り替えによる更新かどうか
        /// </summary>
        public bool IsTurnGroup { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_previewPane">プレビュー親クラス</param>
        public CDtGroupingPreviewHelper(CDtPreviewPane i_previewPane)
        {
            // The pane is stored without a null check, and every later member dereferences it to
            // reach the toolbar, dispatcher or preview state.
            m_previewPane = i_previewPane;
        }

        /// <summary>
        /// 初期化処理。
        /// </summary>
        public void Initialize() {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // m_groupNameList refers to the same instance that Args.GroupNameList held when
                // SetGroupNameList ran, so Clear empties that shared list before the field is
                // dropped.
                if (m_groupNameList != null) {
                    m_groupNameList.Clear();
                    m_groupNameList = null;
                }

                // The text is cleared and index 0 is assigned before ItemsSource is set to null.
                // With m_groupNameList null at this point, that assignment detaches the combo box
                // from any list.
                CurrentText = string.Empty;
                m_selectIndex = 0;
                CurrentIndex = m_selectIndex;

                // Unlike CurrentText and CurrentIndex, this assignment is not marshalled, so
                // Initialize has to be called on the pane's UI thread.
                m_previewPane.ToolBar.GroupComboBox.ItemsSource = m_groupNameList;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// グループ名リストを設定。
        /// </summary>
        public void SetGroupNameList() {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                
                // Takes the reference from m_args without copying, and throws
                // NullReferenceException if Args was never set.
                m_groupNameList = m_args.GroupNameList;

                // Also a direct UI assignment, so this method has the same UI-thread requirement
                // as Initialize.
                m_previewPane.ToolBar.GroupComboBox.ItemsSource = m_groupNameList;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

        }

        /// <summary>
        /// グループ数が1以上の場合、
        /// グループ化コンボボックスを活性化し表示する。
        /// </summary>
        public void DisplayGroupComboBox()
        {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The box is enabled even when there is nothing valid to show.
                m_previewPane.ToolBar.GroupComboBox.IsEnabled = true;

                // The text is copied from the list only when m_selectIndex is a valid position.
                // The error is logged both when the list is missing and when the index is outside
                // it, which includes -1 after an invalid selection.
                if (m_groupNameList != null && m_selectIndex >= 0 && m_groupNameList.Count > m_selectIndex) {
                    CurrentText = m_groupNameList[m_selectIndex];
                } else {
                    CDtDefines.Logger.LogError("GropingPreview: groupNameList is null.");
                }
                
                // Runs in both branches, so a -1 left by the selection handler clears the visible
                // selection.
                CurrentIndex = m_selectIndex;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

        }

        /// <summary>
        /// グループ化コンボボックスが変更されたときのイベントハンドラ。
        /// ハンドルを解除(delegate代入)後に呼び出すため、引数等必要なし。
        /// </summary>
        public void GroupComboBoxSelectionChangedHandler() {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Reads the live SelectedIndex through the dispatcher. Setting IsTurnGroup to true
                // makes the event handler below skip later SelectionChanged events until an
                // invalid selection sets it back to false. Example: with 3 names, index 2 is kept;
                // index 3 or -1 stores -1.
                int indeIndex = CurrentIndex;
                if (m_groupNameList != null && m_groupNameList.Count > indeIndex && indeIndex != INITIALIZE_INDEX) {
                    m_selectIndex = indeIndex;
                    IsTurnGroup = true;

                } else {
                    m_selectIndex = INITIALIZE_INDEX;
                    IsTurnGroup = false;
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 共通IDのプレビュー画面サイズをグループIDのページ分追加したものに設定。
        /// </summary>
        /// <param name="i_previewArea">共通IDのプレビュー画面サイズの情報</param>
        /// <returns>追加後のプレビュー画面情報</returns>
        public IList<Size> SetGroupPagePreviewArea(IList<Size> i_previewArea) {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // A null or empty list is handed back as the same instance, not a new empty list.
                if (i_previewArea == null || i_previewArea.Count <= 0) {
                    return i_previewArea;
                }

                // グループIDのページがない場合は何もしない
                if (CurrentIndex == INITIALIZE_INDEX) {
                    // With no combo selection the caller gets its own list back unchanged. Note
                    // that this reads the combo box's current index, not m_selectIndex.
                    return i_previewArea;
                }

                // Example: 10 input sizes, GroupPageIndexList[1] = 3, GroupPageCount = 2,
                // CommonPageIndex = 8 and CommonPageCount = 2 with item 1 selected give a new list
                // of sizes 3, 4, 8 and 9. All other sizes are left out.
                IList<Size> ret = new List<Size>();

                // グループIDのページをリストに順に設定
                int index = m_args.GroupPageIndexList[CurrentIndex];
                for (int i = 0; i < m_args.GroupPageCount; i++) {
                    Size size = i_previewArea[index];
                    ret.Add(size);
                    index++;
                }

                // その後共通IDのページをリストに順に設定
                index = m_args.CommonPageIndex;
                for (int i = 0; i < m_args.CommonPageCount; i++) {
                    Size size = i_previewArea[index];
                    ret.Add(size);
                    index++;
                }
                
                return ret;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 選択中のページ番号を取得。
        /// </summary>
        /// <param name="i_pageNum">選択されたページ番号</param>
        /// <returns>プレビューで処理されるページ番号</returns>
        public int GetSelectedPageNum(int i_pageNum) {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Page numbers here start at 1, since page GroupPageCount is still treated as a
                // group page.
                int ret = 0;
                // グループIDのページがなければ何もしない
                if (m_args.GroupPageCount > 0 && CurrentIndex != INITIALIZE_INDEX) {
                    // グループIDの場合
                    if (i_pageNum <= m_args.GroupPageCount) {
                        // Pages 1 to GroupPageCount are taken from the selected group; every later
                        // page comes from the shared pages. Example: GroupPageIndexList[CurrentIndex] = 4
                        // and GroupPageCount = 1 map page 1 to 5, and with CommonPageIndex = 10 page 3
                        // maps to 12, so page 2 is the first shared page.
                        ret = m_args.GroupPageIndexList[CurrentIndex] + i_pageNum;

                    } else {  // 共通IDの場合
                        ret = m_args.CommonPageIndex + i_pageNum - m_args.GroupPageCount;
                    }
                    return ret;
                }

                // Without group pages or without a selection, the number passes through unchanged,
                // so the preview uses the plain page order.
                ret = i_pageNum;
                return ret;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// グループ化コンボボックスの選択変更発火時のイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">selectionchanged発火イベントオブジェクト</param>
        /// <param name="i_e">イベント</param>
        public void GroupComboBoxSelectionChangedHandler(object i_sender, SelectionChangedEventArgs i_e)
        {
            try
            {
                // Runs for every SelectionChanged event while attached, including changes made by
                // CurrentIndex. It does nothing unless a preview is loaded and IsTurnGroup on the
                // pane's helper is false.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (m_previewPane.PreviewInfo.Exists && !m_previewPane.ControlData.GroupingPreviewHelper.IsTurnGroup)
                {
                    // The stored index is updated before the request, so the page mapping used by
                    // the new preview already sees the new group.
                    m_previewPane.ControlData.GroupingPreviewHelper.GroupComboBoxSelectionChangedHandler();

                    // Reloads the current file at page 1 and keeps the current zoom and item
                    // settings. The ChangePage cancel type is passed to the request manager with
                    // it.
                    m_previewPane.RequestManager.RequestPreview(
                        DtPreviewCancelType.ChangePage
                        , m_previewPane.PreviewInfo.FilePath
                        , 1
                        , m_previewPane.PreviewInfo.ZoomType
                        , m_previewPane.PreviewInfo.Zoom
                        , m_previewPane.PreviewInfo.ItemInfo
                        , m_previewPane.PreviewInfo.RootItem
                        , true
                        , m_previewPane.ControlData.CanUpload
                        , m_previewPane.ControlData.IsGroupingView);
                    
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PNGプレビュー用のSelectionChangedEventHandlerを追加する。
        /// </summary>
        public void AddSelectionChangedEventHandler()
        {
            // GroupComboBoxSelectionChangedHandler is overloaded, and the
            // SelectionChangedEventHandler type picks the two-parameter overload. Adding twice
            // attaches it twice, so call this once per Delete.
            m_previewPane.ToolBar.GroupComboBox.SelectionChanged += this.GroupComboBoxSelectionChangedHandler;
        }

        /// <summary>
        /// PNGプレビュー用のSelectionChangedEventHandlerを削除する。
        /// </summary>
        public void DeleteSelectionChangedEventHandler()
        {
            // Removing the same method group detaches one subscription. If none is attached, the
            // event is left unchanged.
            m_previewPane.ToolBar.GroupComboBox.SelectionChanged -= this.GroupComboBoxSelectionChangedHandler;
        }

    }

    /// <summary>
    /// オフィスプレビュー処理クラス。
    /// </summary>
    public class CDtOfficePreview
    {
        /// <summary>プレビュー親クラス</summary>
        CDtPreviewPane m_previewPane;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_previewPane">プレビュー親クラス</param>
        public CDtOfficePreview(CDtPreviewPane i_previewPane)
        {
            // All display and release work below goes through this pane, and no null check is
            // made.
            m_previewPane = i_previewPane;
        }

        /// <summary>
        /// プレビューを取得。
        /// </summary>
        /// <returns>プレビュー結果</returns>
        public CDtResultData GetPreviewData()
        {
            // Success is only the starting value, and officeDisplayHandler replaces it.
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                resultData.Result = this.officeDisplayHandler();
                // The cancel flag is checked again after the display attempt, so a cancel raised
                // while the file was opening is reported as Cancel even over an Error result.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }
                return resultData;
            }
            catch (Exception ex)
            {
                // officeDisplayHandler already catches its own exceptions, so this catch handles
                // failures raised outside it, such as in logging, and turns them into Error.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オフィスプレビューを表示する。
        /// </summary>
        /// <returns>プレビュー結果</returns>
        private DtResultType officeDisplayHandler()
        {
            DtResultType ret = DtResultType.Success;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // A cancel raised before any work leaves the current display and hosts untouched.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    ret = DtResultType.Cancel;
                    return ret;
                }

                // The host's preview thread is started before the other surfaces are released and
                // before PreviewFile is called.
                m_previewPane.PreviewHost.StartPreviewThread();

                // 画像と解放し、オフィスプレビュープロセスを開始する
                unloadPreview();

                // FileInfo turns the stored path into an absolute one. A null, empty or malformed
                // path makes it throw, and the catch below reports that as Error.
                FileInfo fileInfo = new FileInfo(m_previewPane.PreviewInfo.FilePath);
                ret = m_previewPane.PreviewHost.PreviewFile(fileInfo.FullName);                   
               
                // The host becomes visible only on Success. For any other result it stays hidden
                // as showLoading left it.
                if (DtResultType.Success.Equals(ret))
                {
                    ShowPreviewHostDelegate showPreviewHost = new ShowPreviewHostDelegate(this.showPreviewHost);
                    // Invoke is synchronous, so the host is visible before this method returns its
                    // result.
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(showPreviewHost);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ret = DtResultType.Error;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
            return ret;
        }

        /// <summary>
        /// オフィスプレビュー開始時に
        /// 各種画像プレビューエリアと解放し、プレビュー対象をリセットする。
        /// </summary>
        private void unloadPreview()
        {
            // Runs on the window's dispatcher because it changes WPF element visibility, and
            // Invoke waits for it before the release steps below.
            ShowLoadingDelegate showLoading = new ShowLoadingDelegate(this.showLoading);
            m_previewPane.ControlData.Window.Dispatcher.Invoke(showLoading);

            releasePreviewHost();
            releaseEditorPreview();
            releaseWebBrowserPreview();
        }

        /// <summary>
        /// ローディング画像、ツールバーを表示する。
        /// </summary>
        private void showLoading()
        {
            // プレビュー領域の文字列情報がクリアされていないので、クリアする。
            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.Loading);
            // All image-based display elements and the pane's own controls are hidden so only the
            // loading message remains in the preview area.
            m_previewPane.m_imageViewer.Visibility = System.Windows.Visibility.Hidden;
            m_previewPane.m_innerPanel.Visibility = System.Windows.Visibility.Hidden;
            m_previewPane.m_previewImage.Visibility = System.Windows.Visibility.Hidden;
            m_previewPane.m_thumbnailBorder.Visibility = System.Windows.Visibility.Hidden;
            m_previewPane.SetControlVisibility(Visibility.Hidden);

            // The host may not exist yet on the first office preview, so it is hidden only when
            // present.
            if (m_previewPane.ExistsPreviewHost)
            {
                m_previewPane.PreviewHost.Visibility = System.Windows.Visibility.Hidden;
            }

            if (m_previewPane.ExistsEditorProcessHost)
            {
                // The editor and web browser hosts release their content against their border
                // elements here on the UI thread. Their managers are asked to cancel separately
                // afterwards.
                m_previewPane.EditorProcessHost.ReleasePreview(m_previewPane.EditorProcessHostBorder);
            }

            if (m_previewPane.ExistsWebBrowserPreviewHost)
            {
                m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
            }

            // The embedded web browser is released and hidden unconditionally, whatever kind of
            // preview ran before.
            m_previewPane.PreviewCommon.ReleaseWebBrowser();
            m_previewPane.WebBrowser.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// プレビューホストを解放する。
        /// </summary>
        private void releasePreviewHost()
        {
            if (m_previewPane.ExistsPreviewHost)
            {
                // Runs on the calling thread, not the dispatcher, after showLoading has already
                // hidden the host.
                m_previewPane.PreviewHost.ReleasePreview();
            }
        }

        /// <summary>
        /// エディタプレビュー（オフィスプレビュー）を解放する。
        /// </summary>
        private void releaseEditorPreview()
        {
            // エディタのプロセスプレビュー（オフィスプレビュー）がNULLの場合は何もしない。
            if (m_previewPane.ExistsEditorProcessHost)
            {
                // The editor process manager cancels the preview registered for this pane's
                // WindowKind, so previews of other windows are not touched.
                m_previewPane.ControlData.EditorProcessManager.CancelPreview(m_previewPane.WindowKind);
            }
        }

        /// <summary>
        /// WebBrowserプレビュー（オフィスプレビュー）を解放する。
        /// </summary>
        private void releaseWebBrowserPreview()
        {
            // WebBrowserプレビューがNULLの場合は何もしない。
            if (m_previewPane.ExistsWebBrowserPreviewHost)
            {
                // Same pattern as the editor release, keyed by WindowKind, and skipped when no web
                // browser host exists.
                m_previewPane.ControlData.WebBrowserPreviewManager.CancelPreview(m_previewPane.WindowKind);
            }
        }

        /// <summary>
        /// オフィスプレビューを表示する。
        /// </summary>
        private void showPreviewHost()
        {
            // Runs only through the dispatcher after PreviewFile succeeded. It hides the loading
            // element and reveals the host that showLoading had hidden.
            m_previewPane.m_loading.Visibility = System.Windows.Visibility.Hidden;
            m_previewPane.PreviewHost.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
