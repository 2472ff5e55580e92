/*
 * Drives a status bar by turning change notifications from the owner's shared status object into
 * visibility flags and re-raised property changes for the bound view, and by turning zoom input
 * into preview commands sent through the owner's command publisher. The constructor subscribes
 * statusPropertyChanged to Status.PropertyChanged and Dispose removes it, so Dispose must be
 * called to stop updates and to release the reference the status object holds to this instance.
 * Counts and the crawl time are read straight from Status on each get, so the view only refreshes
 * them when the handler raises their names. The slider zoom path delays and re-checks its value on
 * the dispatcher before publishing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>ステータスバーコントロールとViewModelのクラスです。</summary>
    public class CDtStatusBarViewModel : CDtUIViewModelBase, IDisposable
    {
        #region クラス変数

        #region メンバ変数

        /// <summary>アイテム表示バーの表示状態</summary>
        private Visibility m_itemsNumVisibility = Visibility.Collapsed;
        /// <summary>検索クロール回数の表示状態</summary>
        private Visibility m_searchCrawlCountVisibility = Visibility.Collapsed;
        /// <summary>編集プレビュー中の表示状態</summary>
        private Visibility m_editPreviewStatusVisibility = Visibility.Collapsed;
        /// <summary>ユーザー名表示バーとライブラリ作成日時の表示状態</summary>
        private Visibility m_centerStatusVisibility = Visibility.Collapsed;
        /// <summary>ユーザーネーム表示バーの表示状態</summary>
        private Visibility m_userNameVisibility = Visibility.Collapsed;
        /// <summary>ライブラリ作成日時表示バーの表示状態</summary>
        private Visibility m_searchCrawlTimeVisibility = Visibility.Collapsed;

        /// <summary>
        /// Holds the last string built by the SearchCrawlTime getter, which rebuilds it on every
        /// read.
        /// </summary>
        private string m_searchCrawlTime;

        /// <summary>カスタマー表示バーと検索クロール回数の表示状態</summary>
        private Visibility m_rightStatusVisibility = Visibility.Collapsed;


        /// <summary>カスタマー表示バーの表示状態</summary>
        private Visibility m_customerVisibility = Visibility.Collapsed;

        /// <summary>カスタマー表示バーの文字列</summary>
        private string m_customerText = string.Empty;

        /// <summary>ズーム値一時保持用</summary>
        private int m_tempZoomValue = 100;

        /// <summary>
        /// Each command is created on the first get of its property and reused afterwards, so every
        /// binding receives the same instance.
        /// </summary>
        private ICommand m_zoomSettingCommand = null;
        private ICommand m_zoomInOutCommand = null;
        private ICommand m_zoomValueChangedCommand = null;

        /// <summary>
        /// ズーム値変更要求通知履歴
        /// </summary>
        private IList<int> m_zoomChangeStack = new List<int>();
        #endregion

        #endregion

        #region プロパティ

        /// <summary> アイテム数を返します。</summary>
        public int ItemsCount
        {
            // For an active fax library whose parent view item reports a positive count, that
            // count is shown instead of the list size; a count of 0 or any missing link in the
            // chain falls back to FileListItems.Count. For example, a fax view item reporting 250
            // with 50 entries in FileListItems shows 250.
            get
            {
                //ファクス控えライブラリでコンソールモードのアイテム数
                if (CDtCommonViewModelUtility.CheckFaxLibraryActive(OwnerViewModel)
                    && Status.FileListData != null
                    && Status.FileListData.ParentNode != null
                    && Status.FileListData.ParentNode.ViewItem != null
                    && Status.FileListData.ParentNode.ViewItem.ItemCount > 0)
                {
                    return Status.FileListData.ParentNode.ViewItem.ItemCount;
                }
                else
                {
                    return Status.FileListItems.Count;
                }
            }
        }
        /// <summary> 選択アイテム数を返します。</summary>
        public int SelectedItemsCount
        {
            get { return Status.SelectedFileListItems.Count; }
        }

        /// <summary> 最大アイテム数を返します。</summary>
        public int MaxItemsCount
        {
            get
            {
                // Returns 0 when no file list data or parent node is set, so the view shows zero
                // instead of failing.
                if (Status.FileListData != null
                    && Status.FileListData.ParentNode != null)
                {
                    return Status.FileListData.ParentNode.FileListItemsMaxCount;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary> アイテム数表示バーの表示状態</summary>
        public Visibility ItemsNumVisibility
        {
            get { return m_itemsNumVisibility; }
            // The visibility setters raise the change even when the value is unchanged, so
            // repeated assignments from statusPropertyChanged always re-notify the view.
            set
            {
                m_itemsNumVisibility = value;
                NotifyPropertyChanged("ItemsNumVisibility");
            }
        }
        /// <summary> カスタマー表示バーと検索クロール回数の表示状態</summary>
        public Visibility RightStatusVisibility
        {
            get { return m_rightStatusVisibility; }
            set
            {
                m_rightStatusVisibility = value;
                NotifyPropertyChanged("RightStatusVisibility");
            }
        }

        /// <summary> カスタマー表示バーの表示状態を返却します。</summary>
        public Visibility CustomerVisibility
        {
            get { return m_customerVisibility; }
            set
            {
                m_customerVisibility = value;
                NotifyPropertyChanged("CustomerVisibility");
            }
        }

        /// <summary> カスタマー表示バーの文字列を返却します。</summary>
        public string CustomerText
        {
            get 
            {
                return m_customerText; 
            }
            set
            {
                m_customerText = value;
                NotifyPropertyChanged("CustomerText");
            }
        }

        #region 検索バー用プロパティ

        /// <summary> 検索クロール回数の表示状態を返します</summary>
        public Visibility SearchCrawlCountVisibility
        {
            get { return m_searchCrawlCountVisibility; }
            set
            {
                m_searchCrawlCountVisibility = value;
                NotifyPropertyChanged("SearchCrawlCountVisibility");
            }
        }

        /// <summary> 編集プレビュー中表示  </summary>
        public Visibility EditPreviewStatusVisibility
        {
            get { return m_editPreviewStatusVisibility; }
            set
            {
                m_editPreviewStatusVisibility = value;
                NotifyPropertyChanged("EditPreviewStatusVisibility");
            }
        }

        #endregion

        #region 全体管理バー用プロパティ

        /// <summary> ユーザー名表示バーとライブラリ作成日時の表示状態</summary>
        public Visibility CenterStatusVisibility
        {
            get { return m_centerStatusVisibility; }
            set
            {
                m_centerStatusVisibility = value;
                NotifyPropertyChanged("CenterStatusVisibility");
            }
        }

        /// <summary> ユーザーネーム表示バーの表示状態</summary>
        public Visibility UserNameVisibility
        {
            get { return m_userNameVisibility; }
            set
            {
                m_userNameVisibility = value;
                NotifyPropertyChanged("UserNameVisibility");
            }
        }

        /// <summary> ライブラリ作成日時表示バーの表示状態 </summary>
        public Visibility SearchCrawlTimeVisibility
        {
            get { return m_searchCrawlTimeVisibility; }
            set
            {
                m_searchCrawlTimeVisibility = value;
                NotifyPropertyChanged("SearchCrawlTimeVisibility");
            }
        }

        /// <summary> ライブラリ作成日時 </summary>
        public string SearchCrawlTime
        {
            get
            {
                // The stored time is converted to local time and split into a short date string
                // and a long time string, passed as the two format arguments of the localized
                // resource looked up on the owner window.
                DateTime time = Status.SearchCrawlTime;
                m_searchCrawlTime = CDtBrowserLocalizeData.GetPropertyFromResourceDictionary(
                    OwnerViewModel.OwnerWindow,
                    "GL_SUI_0001_0028",
                    new object[] { time.ToLocalTime().ToShortDateString(), time.ToLocalTime().ToLongTimeString() });
                return m_searchCrawlTime;
            }
        }

        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public CDtStatusBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // Subscribing here ties this instance to the shared status object until Dispose(true)
            // removes the handler.
            Status.PropertyChanged += new PropertyChangedEventHandler(statusPropertyChanged);
        }
        #endregion

        #region Command

        #region ズーム設定

        /// <summary>
        /// ズーム設定のコマンド
        /// </summary>
        public ICommand ZoomSettingCommand
        {
            get
            {
                if (m_zoomSettingCommand == null)
                {
                    m_zoomSettingCommand = new CDtRelayCommand(zoomSetting);
                }
                return m_zoomSettingCommand;
            }
        }

        /// <summary>
        /// ズーム値設定のコマンド
        /// </summary>
        private void zoomSetting(object param)
        {
            // With no parameter, defaults are built from the current thumbnail zoom with the
            // standard-view options turned off; a caller-supplied parameter is forwarded
            // unchanged.
            if (param == null)
            {
                param = new CDtPreviewArgs(DtPreviewRequest.PreviewSetting, DtPreviewWindow.None)
                                              {
                                                  Zoom = Status.PreviewItem.ThumbnailZoom,
                                                  ZoomType = DtZoomSettingType.Thumbnail,
                                                  StandardViewProspectZoom = Status.PreviewItem.ThumbnailZoom,
                                                  IsBrowserProcess = false,
                                                  IsEnabledStandardView = false,
                                                  IsEnabledStandardViewWidth = false
                                              };
            }
            // Unlike the other two zoom paths, this one publishes PreviewImage rather than
            // SetFileViewThumbnailZoom.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.PreviewImage, true, param);
        }

        #endregion

        #region ズーム拡大縮小

        /// <summary>
        /// ズーム拡大縮小のコマンド
        /// </summary>
        public ICommand ZoomInOutCommand
        {
            get
            {
                if (m_zoomInOutCommand == null)
                {
                    m_zoomInOutCommand = new CDtRelayCommand(executeZoomInOut);
                }
                return m_zoomInOutCommand;
            }
        }

        /// <summary>
        /// ズーム拡大縮小を実行
        /// </summary>
        private void executeZoomInOut(object param)
        {
            // The parameter must be a boxed DtZoomInOutType; null or any other type makes this
            // cast throw. Every value other than ZoomIn is treated as zoom out.
            var type = (DtZoomInOutType)param;

            var newPreviewArgs = new CDtPreviewArgs(DtPreviewRequest.PreviewSetting, DtPreviewWindow.None);
            int zoomValue = Status.PreviewItem.ThumbnailZoom;
            // Steps by 10 and clamps to 5..200: 195 becomes 205 and is clamped to 200, and 12
            // becomes 2 and is clamped to 5.
            if (type == DtZoomInOutType.ZoomIn)
            {
                zoomValue = zoomValue + 10;
                if (zoomValue > 200)
                {
                    zoomValue = 200;
                }
            }
            else
            {
                zoomValue = zoomValue - 10;
                if (zoomValue < 5)
                {
                    zoomValue = 5;
                }
            }

            newPreviewArgs.Zoom = zoomValue;
            // The zoom type is copied from the current preview item, whereas zoomSetting's default
            // always uses Thumbnail.
            newPreviewArgs.ZoomType = Status.PreviewItem.ZoomType;
            newPreviewArgs.StandardViewProspectZoom = zoomValue;
            newPreviewArgs.IsBrowserProcess = false;
            newPreviewArgs.IsEnabledStandardView = false;
            newPreviewArgs.IsEnabledStandardViewWidth = false;

            // Sent with false, while the slider path sends the same command id with true.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SetFileViewThumbnailZoom, false, newPreviewArgs);
        }

        #endregion

        /// <summary> ズーム値変更時のコマンド </summary>
        public ICommand ZoomValueChangedCommand
        {
            get
            {
                if (m_zoomValueChangedCommand == null)
                {
                    m_zoomValueChangedCommand = new CDtRelayCommand(zoomValueChanged);
                }
                return m_zoomValueChangedCommand;
            }
        }

        /// <summary>
        /// ズーム値変更時処理
        /// </summary><param name="param"> ズームバーの判定用プロパティ</param>
        private void zoomValueChanged(object param)
        {
            // Starts at -1 so the finally block skips cleanup when the method returns before a
            // zoom value is computed.
            int currentZoomValue = -1;
            try
            {
                UIElement element = param as UIElement;
                var slider = element as Slider;
                // The command parameter must be the Slider itself; anything else is logged as a
                // warning and nothing is sent.
                if (slider == null)
                {
                    // UI要素の不整合なので送信しない
                    CDtDefines.Logger.LogWarning("slider is null skip. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("zoomValueChanged"));
                    return;
                }

                // The raw slider position is mapped through the preview item, and the mapped
                // value, not slider.Value, is what gets compared, stored and sent.
                currentZoomValue = Status.PreviewItem.GetThumbnailZoomValue((int)slider.Value);

                // A value sits in m_zoomChangeStack only between the Add below and the Remove in
                // finally, so this rejects a value only while another call for the same value is
                // still inside this method.
                if (m_zoomChangeStack.Contains(currentZoomValue))
                {
                    // ズーム値が処理中の時は無視します。
                    // 通常は無いと思いますが念のための処理
                    return;
                }

                // Drops notifications where the slider moved but mapped to the same zoom as the
                // last accepted one, e.g. two positions both mapping to 120.
                if (currentZoomValue == m_tempZoomValue)
                {
                    // ズーム値が同一の時は無視します。
                    return;
                }

                // スライド中は無視するように
                if (m_tempZoomValue != currentZoomValue)
                {
                    // Storing the value makes m_tempZoomValue the latest target; queued callbacks
                    // compare against it and give up once a newer value has arrived.
                    // IsZoomChanging stays true until the stack empties in finally.
                    m_zoomChangeStack.Add(currentZoomValue);

                    OwnerViewModel.Status.PreviewItem.IsZoomChanging = true;
                    m_tempZoomValue = currentZoomValue;
                }

                // When the pointer is not over the slider the new value is still recorded in
                // m_tempZoomValue but nothing is published; element is the slider here, so the
                // null test always passes.
                if ((element != null) && (element.IsMouseOver == false))
                {
                    // マウス操作中でないときは送信しません
                    return;
                }

                // 少し待ってから、値が変わっていなければ送信します
                System.Action<int> dlgt = i_changedValue =>
                {
                    try
                    {
                        if (m_tempZoomValue != i_changedValue)
                        {
                            // 値が変わっているので何もしない
                            return;
                        }
                        // Runs on the element's dispatcher thread, since the delegate was queued
                        // with BeginInvoke, and is followed by a second check of the stored value.
                        Thread.Sleep(50);
                        if (m_tempZoomValue != i_changedValue)
                        {
                            // 値が変わっているので何もしない
                            return;
                        }

                        Action<int> dlgt2 = i_zoomValue =>
                        {
                            if (m_tempZoomValue != i_zoomValue)
                            {
                                // 値が変わっているので何もしない
                                return;
                            }

                            var args = new CDtPreviewArgs(DtPreviewRequest.PreviewSetting,
                                                          DtPreviewWindow.None)
                                           {
                                               Zoom = i_zoomValue,
                                               ZoomType = Status.PreviewItem.ZoomType,
                                               StandardViewProspectZoom = i_zoomValue,
                                               IsBrowserProcess = false,
                                               IsEnabledStandardView = false,
                                               IsEnabledStandardViewWidth = false
                                           };

                            param = args;

                            OwnerViewModel.CommandPublisher.Execute(
                                DtCommandId.SetFileViewThumbnailZoom, true, args);

                        };
                        // Queuing a second Background callback instead of publishing directly lets
                        // pending higher-priority work run once more and possibly replace
                        // m_tempZoomValue before the final check.
                        element.Dispatcher.BeginInvoke(dlgt2, DispatcherPriority.Background, i_changedValue);

                    }
                    catch (Exception e)
                    {
                        // Exceptions in the queued callback are only logged, because the
                        // surrounding try/finally has already finished when it runs.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                };

                // Queued at Background priority, below input, so further slider moves are handled
                // and overwrite m_tempZoomValue before this runs. Example: values 110, 120 and 130
                // arrive quickly; the callbacks for 110 and 120 find m_tempZoomValue = 130 and
                // return, and only 130 is published.
                element.Dispatcher.BeginInvoke(dlgt, DispatcherPriority.Background, currentZoomValue);
            }
            finally
            {
                // This runs right after the callback is queued, so the value leaves the stack and
                // IsZoomChanging is reset when no other value remains, before the delayed publish
                // takes place.
                if (currentZoomValue > 0)
                {
                    // 状態リセット
                    m_zoomChangeStack.Remove(currentZoomValue);
                    if (m_zoomChangeStack.Count < 1)
                    {
                        OwnerViewModel.Status.PreviewItem.IsZoomChanging = false;
                    }
                }
            }
        }

        #endregion

        #region public メソッド
        /// <summary>
        /// ステータスバーの文言を更新します。
        /// </summary>
        /// <param name="i_customer">ステータスバーに表示するカスタマー持ち情報</param>
        public void SetCustomer(string i_customer)
        {
            // カスタマー表示バー
            if (String.IsNullOrEmpty(i_customer))
            {
                // Null or empty text is ignored, leaving any earlier customer text and visibility
                // as they were; this method never hides the customer bar.
                return;
            }

            CustomerText = i_customer;
            // 右側ステータスの表示
            RightStatusVisibility = Visibility.Visible;
            // ラベルの表示
            CustomerVisibility = Visibility.Visible;
        }
        #endregion

        #region private メソッド

        /// <summary>
        /// Dispatches on the name of the changed status property; counts and the crawl time have no
        /// setter, so their names are raised here to make the view re-read them. Names not handled
        /// below are ignored.
        /// </summary>
        private void statusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UserName")
            {
                // ユーザー名表示バー
                if (!String.IsNullOrEmpty(Status.UserName))
                {
                    // 全体表示バー
                    CenterStatusVisibility = Visibility.Visible;
                    // ラベルの表示
                    UserNameVisibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the label's layout space, unlike Collapsed.
                    // CenterStatusVisibility is shared with the crawl-time branch, so whichever
                    // event comes last decides it: a non-empty user name followed by a MinValue
                    // crawl time leaves the center hidden.
                    CenterStatusVisibility = Visibility.Hidden;
                    UserNameVisibility = Visibility.Hidden;
                }
            }
            //検索クロール表示
            else if (e.PropertyName == "SearchCrawlTime")
            {
                // DateTime.MinValue is taken to mean no crawl time is set.
                if (Status.SearchCrawlTime != DateTime.MinValue)
                {
                    // 全体表示バー
                    CenterStatusVisibility = Visibility.Visible;
                    // ラベルの表示
                    SearchCrawlTimeVisibility = Visibility.Visible;
                }
                else
                {
                    CenterStatusVisibility = Visibility.Hidden;
                    SearchCrawlTimeVisibility = Visibility.Hidden;
                }
                // Raised in both branches because SearchCrawlTime is formatted from Status on
                // every read.
                base.NotifyPropertyChanged("SearchCrawlTime");
            }
            // 検索クロール回数表示
            else if (e.PropertyName == "SearchCrawlCount")
            {
                // A count of 0 still shows the counter; only negative counts hide it.
                // RightStatusVisibility is shared with the customer and edit-preview branches.
                if (Status.SearchCrawlCount >= 0)
                {
                    // 右側ステータスの表示
                    RightStatusVisibility = Visibility.Visible;
                    // ラベルの表示
                    SearchCrawlCountVisibility = Visibility.Visible;
                }
                else
                {
                    RightStatusVisibility = Visibility.Hidden;
                    SearchCrawlCountVisibility = Visibility.Hidden;
                }
            }
            //　アイテム数表示
            else if (e.PropertyName == "FileListItems")
            {
                // Search browsers show the count without checking the file list data and without
                // raising MaxItemsCount.
                if (OwnerViewModel.Type == DtBrowserType.Search)
                {
                    ItemsNumVisibility = Visibility.Visible;
                    NotifyPropertyChanged("ItemsCount");
                }
                else if (Status.FileListData != null
                    && Status.FileListData.ParentNode != null)
                {
                    //ファクス控えライブラリでコンソールモードのアイテム数
                    if (CDtCommonViewModelUtility.CheckFaxLibraryActive(OwnerViewModel))
                    {
                        // A fax view item reporting 0 or less collapses the count and returns
                        // before SelectedItemsCount is raised; a missing view item falls through
                        // and the count is shown.
                        if (Status.FileListData.ParentNode.ViewItem != null
                            && Status.FileListData.ParentNode.ViewItem.ItemCount <= 0)
                        {
                            ItemsNumVisibility = Visibility.Collapsed;
                            return;
                        }
                        ItemsNumVisibility = Visibility.Visible;
                        NotifyPropertyChanged("ItemsCount");
                        NotifyPropertyChanged("MaxItemsCount");
                    }
                    else
                    {
                        ItemsNumVisibility = Visibility.Visible;
                        NotifyPropertyChanged("ItemsCount");
                    }
                    NotifyPropertyChanged("SelectedItemsCount");
                }
                else
                {
                    ItemsNumVisibility = Visibility.Collapsed;
                }
            }
            //　アイテム数表示  
            else if (e.PropertyName == "IsSearching")
            {
                // Only search browsers react to IsSearching, re-reading ItemsCount; other browser
                // types keep their current count display.
                if (OwnerViewModel.Type == DtBrowserType.Search)
                {
                    ItemsNumVisibility = Visibility.Visible;
                    NotifyPropertyChanged("ItemsCount");
                }
            }
            //　アイテム数表示
            else if (e.PropertyName == "SelectedFileListItems")
            {
                // Selection changes are ignored when no parent node is set, leaving the count's
                // visibility as it was.
                if (Status.FileListData != null
                    && Status.FileListData.ParentNode != null)
                {
                    ItemsNumVisibility = Visibility.Visible;
                    NotifyPropertyChanged("SelectedItemsCount");
                }

            }
            // 編集プレビュー中表示
            else if (e.PropertyName == "IsEditPreview")
            {
                // Edit preview takes over the right area: the customer label and item count are
                // collapsed and only the edit-preview label is shown.
                if (Status.IsEditPreview)
                {
                    RightStatusVisibility = Visibility.Visible;
                    CustomerVisibility = Visibility.Collapsed;
                    ItemsNumVisibility = Visibility.Collapsed;
                    EditPreviewStatusVisibility = Visibility.Visible;
                }
                else
                {
                    // On leaving edit preview the customer label returns only if text was set, in
                    // which case RightStatusVisibility keeps its current value; the item count
                    // becomes visible whatever its state before.
                    if (String.IsNullOrEmpty(CustomerText))
                    {
                        RightStatusVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        //カスタマー表示
                        CustomerVisibility = Visibility.Visible;
                    }
                    ItemsNumVisibility = Visibility.Visible;
                    EditPreviewStatusVisibility = Visibility.Collapsed;
                }
            }
        }
        #endregion
        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work; a new delegate for the same method and target
        /// compares equal to the one added in the constructor, so that handler is removed.
        /// </summary>
        internal void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                Status.PropertyChanged -= new PropertyChangedEventHandler(statusPropertyChanged);
            }
        }

        #endregion
    }
}
