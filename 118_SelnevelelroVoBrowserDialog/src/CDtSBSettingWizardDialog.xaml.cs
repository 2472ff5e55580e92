/*
 * Runs the multi-page wizard dialog that registers or updates a send button. The constructor
 * unpacks four positional arguments from the dialog data. It then shows the first entry of a page
 * list that is built lazily, and whose contents depend on whether SendButtonData.IsCreate is set.
 * Previous and Next each run checks that can veto the page change, and updateButton then refreshes
 * the buttons from the page position. On close, windowClosingEvnetHandler uses Result,
 * DialogResult and the page position to decide between several outcomes: asking for confirmation
 * and possibly logging out of the device, finishing through endWizard, or simply closing. Dispose
 * releases the device search page.
 */
#region using

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtSBSettingWizardDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtSBSettingWizardDialog : CDtDialogBase
    {
        #region private member

        /// <summary>
        /// 送信情報登録部品
        /// </summary>
        private CDtSBSettingRegisterInformation m_sendRegisterInformation;

        /// <summary>
        /// 送信ボタン定義情報
        /// </summary>
        private IXPathNavigable m_sendButtonDocument;

        /// <summary>
        /// ロジック部品のViewModel
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// 各SBSettingPageのコレクション
        /// </summary>
        private ReadOnlyCollection<UserControl> m_pages;

        /// <summary>
        /// 現在表示されているページ
        /// </summary>
        private UserControl m_currentPage;

        /// <summary>
        /// "デバイスの検索"画面
        /// </summary>
        private CDtSBSettingSetDevicePageView m_devicePageView;

        /// <summary>
        /// 破棄されたかどうかを保持
        /// </summary>
        private bool m_disposed;

        #endregion

        #region public function

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtSBSettingWizardDialog( CDtDialogData i_dialogData ) :
            base( i_dialogData )
        {
            // The try/finally pairs the start and end log entries even when InitializeComponent or
            // argument unpacking throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
                // The dictionary is merged before InitializeComponent so that resources referenced
                // by the XAML can be found while it loads.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                InitializeComponent();
                // Null dialog data, or IndividualData that is not an object array, leaves all four
                // members unset. The registration info is still dereferenced later, when Pages[0]
                // triggers createPages.
                var arguments = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
                if (arguments != null)
                {
                    // Argument layout is fixed: [0] registration info, [1] definition document,
                    // [2] folder check delegate, [3] logic view model. The array needs at least
                    // four elements or indexing throws. An element of the wrong type is skipped by
                    // the as casts.
                    var sendRegisterInformation = arguments[0] as CDtSBSettingRegisterInformation;
                    if (sendRegisterInformation != null)
                    {
                        m_sendRegisterInformation = sendRegisterInformation;
                    }
                    var sendButtonDocument = arguments[1] as IXPathNavigable;
                    if (sendButtonDocument != null)
                    {
                        m_sendButtonDocument = sendButtonDocument;
                    }
                    var folderCheckDelagate = arguments[2] as FolderCheckDelegate;
                    if (folderCheckDelagate != null)
                    {
                        this.FolderCheckDelegate = folderCheckDelagate;
                    }
                    // Unlike the three above, this is assigned without a null check, so a missing
                    // or mistyped view model simply leaves the field null.
                    m_logicViewModel = arguments[3] as CDtLogicViewModel;
                }
                // The first read of Pages builds the list. Index 0 is the start page in create
                // mode and the destination folder page in update mode.
                CurrentPage = Pages[0];
                // HeaderView.Content is what is displayed, and CurrentPage is what the index logic
                // reads. Every navigation path sets both to the same page.
                HeaderView.Content = CurrentPage;
                // This must come after CurrentPage is set, because updateButton derives everything
                // from currentPageIndex.
                updateButton();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>送信情報登録部品</summary>
        public CDtSBSettingRegisterInformation SendRegisterInformation 
        {
            get
            {
                return m_sendRegisterInformation;
            }
        }

        /// <summary>定義情報(送信ボタン)</summary>
        public IXPathNavigable SendButtonDocument
        {
            get
            {
                return m_sendButtonDocument;
            }
        }

        /// <summary>ロジック部品のViewModel</summary>
        public CDtLogicViewModel LogicViewModel
        {
            get
            {
                return m_logicViewModel;
            }
        }

        /// <summary>フォルダチェック用デリゲート</summary>
        public FolderCheckDelegate FolderCheckDelegate { get; set; }

        /// <summary> 送信情報登録のページを取得 </summary>
        public ReadOnlyCollection<UserControl> Pages
        {
            get
            {
                if( m_pages == null )
                {
                    createPages();
                }
                return m_pages;
            }
        }
        /// <summary> 今の送信画面を取得/設定</summary>
        public UserControl CurrentPage
        {
            get
            {
                return m_currentPage;
            }
            // Only this class changes the page. Assigning the page already shown is ignored.
            private set
            {
                if( value == m_currentPage )
                    return;

                m_currentPage = value;
            }
        }
        /// <summary> 今何ページ目か </summary>
        internal int currentPageIndex
        {
            // This returns 0 before any page is set, so IsOnFirstPage holds during construction.
            // IndexOf returns -1 for a page not in Pages.
            get
            {
                if( CurrentPage == null )
                    return 0;
                
                return Pages.IndexOf(CurrentPage);
            }
        }

        /// <summary>
        /// True only in create mode on index 0, which is the start page.
        /// </summary>
        public bool IsOnCreateFirstPage
        {
            get
            {
                // 新画面で且つ最初のページの場合
                if( SendRegisterInformation.SendButtonData.IsCreate &&
                    IsOnFirstPage )
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True only in update mode on index 0, which is the destination folder page. Update mode
        /// has no start page.
        /// </summary>
        public bool IsOnUpdateFirstPage
        {
            get
            {
                // 更新画面で且つ最初のページの場合
                if( !SendRegisterInformation.SendButtonData.IsCreate &&
                    IsOnFirstPage )
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>最初のページかとうかを取得</summary>
        public bool IsOnFirstPage
        {
            get
            {
                return currentPageIndex == 0;
            }
        }

        /// <summary>最後のページかどうかを取得</summary>
        public bool IsOnLastPage
        {
            get
            {
                // In create mode Count is 6, so the last index is 5, the end page. In update mode
                // Count is 4, so the last index is 3.
                return currentPageIndex == Pages.Count - 1;
            }
        }
        #endregion

        #region private function

        /// <summary>
        /// ウインドウ閉じた時に呼び出されるイベント
        /// </summary>
        /// <param name="i_sender">イベント発行もとのオブジェクト</param>
        /// <param name="i_e">キャンセルイベントに関するデータ</param>
        private void windowClosingEvnetHandler( object i_sender , CancelEventArgs i_e )
        {
            // The name is computed once and reused both for the start/end log entries and for the
            // logout log comment.
            var nowMethodName =
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                MethodInfo.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nowMethodName);
                // This must run first. A Result still at None becomes OK on the last page and
                // Invalid elsewhere, which lets the condition below treat a close with no button
                // as abandonment.
                judgeCloseButtonClicked();
                // Confirmation is asked when any of three cases holds: closed as Invalid away from
                // the last page; on any page other than the update-first or last page; or on the
                // update-first page before DialogResult is set. For example, Finish on update page
                // 0 sets Result OK and DialogResult true through endWizard, so the resulting close
                // takes the else branch.
                if( ( DtBrowserDialogResult.Invalid.Equals(Result) &&
                      !IsOnLastPage ) ||
                    !( IsOnUpdateFirstPage || IsOnLastPage ) ||
                    ( IsOnUpdateFirstPage &&
                      ( null == DialogResult ) ) )
                {
                    // The message box result alone decides. Cancel keeps the dialog open, and any
                    // other result abandons the registration.
                    if( CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SND_0001"
                            )
                        ).MessageResult == DtMessageResult.Cancel )
                    {
                        // Xボタンを押されても"送信ボタンの登録"画面を閉じません。
                        Result = DtBrowserDialogResult.None;
                        // Result goes back to None so that the next close attempt is judged afresh
                        // by judgeCloseButtonClicked.
                        i_e.Cancel = true;
                    }
                    else
                    {
                        // Logout is attempted only when the registration info reports an active
                        // logon. Every exception is logged and swallowed, so closing continues
                        // even if the device cannot be reached.
                        if( m_sendRegisterInformation.LogonStatus == true )
                        {
                            try
                            {
                                CDtDefines.Logger.LogComment(
                                    15,
                                    "CDtCustomMenuButton:LogoutDevice at {0}",
                                    nowMethodName
                                );
                                m_sendRegisterInformation.CustomMenuButton.LogoutDevice();
                            }
                            catch( InvalidOperationException ex )
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                            catch( EndpointNotFoundException ex )
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                            catch( Exception ex )
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }
                        // Invalid marks the dialog as abandoned for its caller. The close is not
                        // cancelled, so the window goes on closing after the device page is
                        // released.
                        Result = DtBrowserDialogResult.Invalid;
                        Dispose();
                    }
                }
                else
                {
                    // On the last page without a successful DialogResult, endWizard records the
                    // outcome. Because judgeCloseButtonClicked turned None into OK here, this
                    // normally yields OK and true.
                    if( IsOnLastPage &&
                        DialogResult != true )
                    {
                        endWizard();
                    }
                    else
                    {
                        // Any other accepted close is reported as success if nothing set
                        // DialogResult yet, and then resources are released.
                        if( DialogResult != true )
                        {
                            DialogResult = true;
                        }
                        Dispose();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nowMethodName);
            }
        }

        /// <summary>前へボタンが押された時に呼び出されるイベント</summary>
        private void previousButtonClickHandler( Object i_sender , RoutedEventArgs i_e )
        {
            // Focus moves to the clicked button before the page changes, taking it away from the
            // current page's input controls.
            var button = i_sender as Button;
            if( button != null && !button.IsFocused )
            {
                // ボタンにフォーカスをセットする
                button.Focus();
            }

            // Nothing happens on the first page.
            if( 0 < currentPageIndex )
            {
                // A fresh operation object is built per click from the registration info and this
                // dialog. Its result can veto going back.
                var operationTarget = new CDtSBSettingCustomMenuButton(
                    this.SendRegisterInformation,
                    this
                );

                // 「前へ」ボタンクリック時のカスタムメニュー操作を実行し、戻り値が「OK」以外であれば、以降の処理を行わない
                if( DtMessageResult.OK != operationTarget.ChangeBackPageOperate(currentPageIndex).MessageResult )
                {
                    return;
                }

                // Both lines use the old index, because CurrentPage changes only on the next line.
                // Swapping them would make the second line read the new index and step back two
                // pages.
                HeaderView.Content = Pages[currentPageIndex - 1];
                CurrentPage = Pages[currentPageIndex - 1];
                updateButton();
            }
        }
        /// <summary>次へボタンが押された時に呼び出されるイベント</summary>
        private void nextButtonClickHandler( object i_sender , RoutedEventArgs i_e )
        {
            var button = i_sender as Button;
            if( button != null && !button.IsFocused )
            {
                // ボタンにフォーカスをセットする
                button.Focus();
            }

            // 入力された情報のチェックを行う
            var checker = new CDtSBSettingEnteredSendButtonDataChecker(
                this.SendRegisterInformation.SendButtonData,
                this.LogicViewModel,
                this
            );
            // その結果、戻り値が「OK」以外の場合には、以降の処理を行わない
            if( DtMessageResult.OK != checker.CheckEnteredSendButtonData(this.currentPageIndex).MessageResult )
            {
                // The current page's entries are validated first. Any result other than OK, such
                // as a shown error, leaves the wizard on this page.
                return;
            }

            // The custom menu operation runs only after validation passed. It can still stop the
            // move.
            var operationTarget = new CDtSBSettingCustomMenuButton(
                    this.SendRegisterInformation,
                    this
                );

            // 「次へ」ボタンクリック時のカスタムメニュー操作を実行し、戻り値が「OK」以外であれば、以降の処理を行わない
            if( DtMessageResult.OK != operationTarget.ChangeNextPageOperate(currentPageIndex).MessageResult )
            {
                return;
            }

            // On the last page the checks still run, but no move happens. Example: create mode
            // index 2, the device search page, moves to index 3, device information.
            if( currentPageIndex < Pages.Count - 1 )
            {
                // As with Previous, the header is set before CurrentPage so both lines use the
                // same old index.
                HeaderView.Content = Pages[currentPageIndex + 1];
                CurrentPage = Pages[currentPageIndex + 1];
                updateButton();
            }
        }

        /// <summary>完了ボタンが押された時に呼び出されるイベント</summary>
        private void endButtonClickHandler( object i_sender , RoutedEventArgs i_e )
        {
            var button = i_sender as Button;
            if( button != null && !button.IsFocused )
            {
                // ボタンにフォーカスをセットする
                button.Focus();
            }
            // Close runs only when endWizard returns true. It then raises the closing handler,
            // which sees Result already set.
            if( endWizard() )
            {
                this.Close();
            }
        }

        /// <summary>キャンセルボタンが押された時に呼び出されるイベント</summary>
        private void cancelButtonClickHandler( object i_sender , RoutedEventArgs i_e )
        {
            // Only the result is marked here. The closing handler reads Invalid to ask for
            // confirmation unless the wizard is on the last page.
            Result = DtBrowserDialogResult.Invalid;
        }

        /// <summary>送信情報登録の画面を作り、リストにする</summary>
        private void createPages()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
                // These three pages and the end page exist in both modes. The folder pages receive
                // the same SendButtonData object the checker later validates.
                var setDestinationFolderPageView =
                    new CDtSBSettingSetDestinationFolderPageView(
                        this.SendRegisterInformation.SendButtonData
                    );
                var setDeviceInfoPageView = new CDtSBSettingSetDeviceInformationPageView();
                var setSourceFolderPageView =
                        new CDtSBSettingSetSourceFolderPageView(
                            this.SendRegisterInformation.SendButtonData
                        );
                var endPage = new CDtSBSettingEndPageView();
                var pages = new List<UserControl>();
                // Create mode order: start, destination folder, device search, device information,
                // source folder, end (6 pages). Update mode drops the start and device search
                // pages (4), so m_devicePageView stays null.
                if( SendRegisterInformation.SendButtonData.IsCreate )
                {
                    var startPage = new CDtSBSettingStartPageView();
                    m_devicePageView = new CDtSBSettingSetDevicePageView(
                                                this.SendRegisterInformation.SendButtonData,
                                                m_logicViewModel
                    );
                    pages.Add( startPage );
                    pages.Add( setDestinationFolderPageView );
                    pages.Add( m_devicePageView );
                    pages.Add( setDeviceInfoPageView );
                    pages.Add( setSourceFolderPageView );
                    pages.Add( endPage );
                }
                else
                {
                    pages.Add( setDestinationFolderPageView );
                    pages.Add( setDeviceInfoPageView );
                    pages.Add( setSourceFolderPageView );
                    pages.Add( endPage );
                }

                // The read-only wrapper keeps page indices fixed. The list is built once, because
                // Pages calls this only while m_pages is null.
                m_pages = new ReadOnlyCollection<UserControl>( pages );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>押されたボタンにより状態更新を行う</summary>
        private void updateButton()
        {
            // 前へボタン表示更新
            if( IsOnFirstPage )
            {
                // 開始よりも前の画面はありえないので「戻る」ボタンの表示を制御
                m_previousButton.Visibility = Visibility.Hidden;
            }
            else if( IsOnLastPage )
            {
                // 最後よりも後ろの画面はありえないので「次へ」「キャンセル」ボタンの表示を制御
                m_previousButton.Visibility = Visibility.Hidden;
                // The last page hides Previous, Next and Cancel, leaving the end button as the
                // single way out. It becomes both the Esc and the Enter button, with a label from
                // resources.
                m_nextButton.Visibility = Visibility.Hidden;
                m_cancelButton.Visibility = Visibility.Hidden;
                m_endButton.IsCancel = true;
                m_endButton.Content = TryFindResource( "GL_SND_0009_0004" );
                m_endButton.IsDefault = true;
            }
            else
            {
                // Middle pages can go back. The first page has no earlier page, and the last page
                // hides Previous above.
                m_previousButton.Visibility = Visibility.Visible;
            }

            // 完了ボタン表示更新
            if( SendRegisterInformation.SendButtonData.IsCreate )
            {
                // Every create-mode branch returns early, so the Next label update at the bottom
                // runs only in update mode.
                if( IsOnFirstPage )
                {
                    // 開始ページでは「完了」ボタンを表示しない
                    m_endButton.Visibility = Visibility.Hidden;
                    // The start page cannot finish, so the end button is hidden rather than
                    // disabled.
                    return;
                }
                else if( IsOnLastPage )
                {
                    // 最後ページは「完了」を押すと、登録して帰る
                    m_endButton.Visibility = Visibility.Visible;
                    m_endButton.IsEnabled = true;
                    return;
                }
                else
                {
                    // 開始ページと最後ページ以外は「完了」を押しても登録できない
                    m_endButton.Visibility = Visibility.Visible;
                    // Middle create-mode pages show the end button but disable it. Finishing is
                    // possible only from the end page.
                    m_endButton.IsEnabled = false;
                    return;
                }
            }
            else
            {
                // 最初のページと最後の画面（ビューで設定可のため）以外は「完了」を押しても登録できない
                if( IsOnFirstPage ||
                    IsOnLastPage )
                {
                    // In update mode, finishing is allowed from the first page and the last page.
                    // Only IsEnabled is set here, so visibility stays as the XAML or an earlier
                    // call left it.
                    m_endButton.IsEnabled = true;
                }
                else
                {
                    m_endButton.IsEnabled = false;
                }
            }

            // 次へボタンの表示更新
            if( IsOnFirstPage )
            {
                // The first page uses a different Next label resource than all later pages.
                m_nextButton.Content = TryFindResource( "GL_SND_0002_0013" );
            }
            else
            {
                m_nextButton.Content = TryFindResource( "GL_SND_0001_0003" );
            }
        }

        /// <summary>送信ボタンの設定完了</summary>
        /// <returns>閉じるのにはTrue、設定しなかったのはFalseを戻す</returns>
        private bool endWizard()
        {
            var nowMethodName =
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                MethodInfo.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nowMethodName);
                var returnBool = false;
                // The page index at which the wizard finished is stored before validation, so it
                // is recorded even when this returns false.
                SendRegisterInformation.SendButtonData.EndPageNum = currentPageIndex;
                // 入力された情報のチェックを行う
                var checker = new CDtSBSettingEnteredSendButtonDataChecker(
                    this.SendRegisterInformation.SendButtonData,
                    this.LogicViewModel,
                    this
                );
                // その結果、戻り値が「OK」以外の場合には、以降の処理を行わない（ただし、DeviceBrowser.xmlが空の場合は、以降の処理を行う）
                if( DtMessageResult.OK != checker.CheckEnteredSendButtonData(this.currentPageIndex).MessageResult &&
                    (!this.SendRegisterInformation.SendButtonData.IsCreate &&
                     this.currentPageIndex == 0) )
                {
                    // False comes back only when validation fails and the wizard is in update mode
                    // on page 0. A failed check on any other page still continues to finish.
                    return returnBool;
                }
                returnBool = true;

                // Xボタンが押されていれば
                if( DtBrowserDialogResult.Invalid.Equals(Result) )
                {
                    // A Result of Invalid means the user closed or cancelled, so the dialog
                    // reports false. Otherwise it reports OK and true, and setting DialogResult
                    // ends a dialog shown modally.
                    DialogResult = false;
                }
                else
                {
                    Result = DtBrowserDialogResult.OK;
                    DialogResult = true;
                }
                return returnBool;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(nowMethodName);
            }
        }

        /// <summary>
        /// Xボタンを押されたかどうか
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // None means no button set a result, which is read as a close through the X button.
            // The last page counts as finished, and any other page as abandoned.
            if( Result == DtBrowserDialogResult.None )
            {
                if( IsOnLastPage )
                {
                    Result = DtBrowserDialogResult.OK;
                }
                else
                {
                    Result = DtBrowserDialogResult.Invalid;
                }
            }
        }

        #endregion

        #region Inherit function

        /// <summary>リソースの開放</summary>
        private void Dispose( Boolean disposing )
        {
            // リソース開放
            if(!m_disposed)
            {
                // The flag is set first, so repeated calls from the closing handler, the end path
                // and the finalizer do nothing after the first.
                m_disposed = true;

                // The device search page is disposed only on an explicit Dispose, not from the
                // finalizer. In update mode it was never created.
                if (disposing)
                {
                    // マネージリソース
                    if (m_devicePageView != null)
                    {
                        m_devicePageView.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// The public Dispose always takes the managed-resource path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// The finalizer passes false, so it only sets the disposed flag and touches no other
        /// objects.
        /// </summary>
        ~CDtSBSettingWizardDialog()
        {
            Dispose(false);
        }
        #endregion
    }
}
