/*
 * Backs the annotation list panel of the navigation pane. It wraps the status view model's
 * annotation source collection in a display collection ordered by location, and builds one display
 * item per annotation through createDisplayItem. Visibility comes from filterPredicate, which
 * combines the global annotation display switch, the per-type toggle entries and the free-text
 * filtering word. Selection runs both ways: the select command pushes the list choice to the page
 * view, and the SelectedAnnotationChanged handler reflects other panes back into the list, with
 * flags that stop the two from feeding each other. The constructor subscribes to five status
 * events, which Dispose removes. All display items share one expansion-state dictionary, which the
 * collection-change handler keeps in step with the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// ナビゲーションアノテーションリストパネルの ViewModel クラス
    /// </summary>
    internal class CDtNavigationAnnotationListViewModel : CDtViewModelBase, IDisposable
    {
        #region 定数

        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtNavigationAnnotationListViewModel";

        #endregion 定数

        #region 列挙型

        /// <summary>
        /// アノテーション種類
        /// </summary>
        public enum AnnotationFilterTypes
        {
            /// <summary>すべて</summary>
            All,
            /// <summary>テキストアノテーション</summary>
            Text,
            /// <summary>テキストボックス</summary>
            TextBox,
            /// <summary>テキストメモ</summary>
            TextMemo,
            /// <summary>直線</summary>
            Line,
            /// <summary>四角形の枠</summary>
            RectAngle,
            /// <summary>円の枠</summary>
            Ellipse,
            /// <summary>多角形の枠</summary>
            Polygon,
            /// <summary>折れ線</summary>
            Polyline,
            /// <summary>フリーライン</summary>
            Ink,
            /// <summary>マーカー</summary>
            Marker,
            /// <summary>四角形の転記枠</summary>
            MaskRectAngle,
            /// <summary>円の転記枠</summary>
            MaskEllipse,
            /// <summary>画像</summary>
            Image,
            /// <summary>テキスト印面</summary>
            TextStamp,
            /// <summary>名前印面</summary>
            NameStamp,
            /// <summary>日時印面</summary>
            DateStamp,
            /// <summary>画像印面</summary>
            ImageStamp,
            /// <summary>日付印面</summary>
            SimpleDateStamp,
            /// <summary>付箋</summary>
            StickyNote,
            /// <summary>ハイライト</summary>
            Highlight,
            /// <summary>下線</summary>
            Underline,
            /// <summary>打ち消し線</summary>
            Strikethrough,
            /// <summary>ノート</summary>
            TextNote,
            /// <summary>その他</summary>
            Unknown
        }

        #endregion 列挙型

        #region メンバー変数

        /// <summary>
        /// 表示項目のコレクション
        /// </summary>
        private CDtNavigationDisplayItemCollection<CDtAbstractAnnotationInfo> m_displayItemCollection;

        /// <summary>
        /// Maps each filter type to its label from application resources. It is filled by
        /// setAnnotationTypesString at the end of the constructor, and read once, in enumeration
        /// order, when AnnotationFilterDataList is first built. Code elsewhere treats the first
        /// entry of that list as All.
        /// </summary>
        private IDictionary<AnnotationFilterTypes, string> m_annotationTypesString;
        /// <summary>
        /// Backing field of AnnotationStatusViewModel. Dispose sets it straight to null after
        /// unhooking the events, without a change notification.
        /// </summary>
        private CDtAnnotationStatusViewModel _annotationStatusViewModel;
        /// <summary>
        /// Holds the list's current selection. Both setters cast with "as", so any value that is
        /// not a display item is stored as null.
        /// </summary>
        private CDtNavigationAnnotationDisplayItem _selectedAnnotation;
        private CDtNavigationAnnotationDisplayItem _focusedAnnotation;
        /// <summary>
        /// Backing field for IsViewSourceUpdating, which notifies the view only when the value
        /// actually changes.
        /// </summary>
        private bool _isViewSourceUpdating;
        /// <summary>
        /// Converting filterPredicate to a delegate makes a new instance on every assignment. So
        /// the ReferenceEquals check in the setter fails each time and AnnotationViewFilter raises
        /// a change, which lets the view reapply the same predicate after filter inputs change.
        /// </summary>
        private Predicate<object> _annotationViewFilter;
        private bool _isFiltered;
        /// <summary>
        /// Delay in milliseconds between typing a word and filtering. The setter clamps it to zero
        /// or more.
        /// </summary>
        private int _filterTimeSpan;
        private bool _isFilteringEnabled;
        /// <summary>
        /// Starts true, so the search box can take focus until a tab switch turns this off for a
        /// moment.
        /// </summary>
        private bool _serchBarTextBoxFocusable = true;
        /// <summary>
        /// True only while some type entries, but not All, are switched on. filterPredicate reads
        /// it to decide whether to check per-type entries at all.
        /// </summary>
        private bool _isFilteredByAnnotationType;

        /// <summary>
        /// ナビゲーションのExpanderの展開状態
        /// </summary>
        private CDtLooseDictionary<CDtAbstractAnnotationInfo, bool> m_isExpandedItem;

        /// <summary>
        /// アノテーションを選択し終わっていないか
        /// </summary>
        private bool m_isExecutingSelectCommand;

        /// <summary>
        /// アノテーションの選択を別のパネルに反映しているか
        /// </summary>
        private bool m_isRefrectingSelectOnOtherPane;

        /// <summary>
        /// アノテーションの再選択を行っているか
        /// </summary>
        private bool m_isReselecting;

        /// <summary>
        /// Created lazily by the AnnotationFilterDataList getter, one entry per filter type. Index
        /// 0 is the All entry, and the other methods rely on that with First() and Skip(1).
        /// </summary>
        private ObservableCollection<CDtFilterData> _annotationFilterDataList;

        /// <summary>
        /// Starts empty, so IsFiltered starts false and filterPredicate skips the word test.
        /// </summary>
        private string _filteringWord = string.Empty;

        /// <summary>
        /// The command fields below are created lazily by their getters. The ones built from
        /// AnnotationStatusViewModel need it to be non-null when the view first binds to them.
        /// </summary>
        private CDtIntegrateRelayCommand _selectAnnotationCommand;

        /// <summary>
        /// Delete, Cut and Copy are not handled here. They are routed commands fetched from the
        /// status view model's RoutedCommandManager, so the list runs the same commands as the
        /// editor.
        /// </summary>
        private ICommand _deleteAnnotationCommand;

        private ICommand _cutCommand;

        private ICommand _copyCommand;

        private CDtIntegrateRelayCommand _updateListCommand;

        private CDtIntegrateRelayCommand _clearFilteringWordCommand;

        private CDtIntegrateRelayCommand _tabControlSelectionChangedCommand;

        /// <summary>破棄済みかどうか</summary>
        private bool m_disposed;

        #endregion メンバー変数

        #region プロパティ

        /// <summary>アノテーションステータスViewModel</summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get { return _annotationStatusViewModel; }
            set
            {
                // The view is notified only when a different instance is assigned.
                if (_annotationStatusViewModel != value)
                {
                    _annotationStatusViewModel = value;
                    NotifyPropertyChanged("AnnotationStatusViewModel");
                }
            }
        }

        /// <summary>
        /// ビューリスト
        /// </summary>
        public IEnumerable ViewSource
        {
            // Exposes the display collection itself, already sorted and limited to items
            // createDisplayItem accepted. This is null if the source collection was null at
            // construction, and after Dispose.
            get { return m_displayItemCollection; }
        }

        /// <summary>
        /// 選択されたアノテーション
        /// </summary>
        public object SelectedAnnotation
        {
            get { return _selectedAnnotation; }
            set
            {
                // Compares by reference, so setting the same display item again raises no
                // notification and does not disturb the selection logic bound to it.
                if (!ReferenceEquals(_selectedAnnotation, value))
                {
                    // Anything that is not a display item, including an item from another list,
                    // becomes null here.
                    _selectedAnnotation = value as CDtNavigationAnnotationDisplayItem;
                    NotifyPropertyChanged("SelectedAnnotation");
                }
            }
        }

        /// <summary>
        /// フォーカスされたアノテーション
        /// </summary>
        public object FocusedAnnotation
        {
            get { return _focusedAnnotation; }
            set
            {
                // Same pattern as SelectedAnnotation: the item is compared by reference and stored
                // through an "as" cast.
                if (!ReferenceEquals(_focusedAnnotation, value))
                {
                    _focusedAnnotation = value as CDtNavigationAnnotationDisplayItem;
                    NotifyPropertyChanged("FocusedAnnotation");
                }
            }
        }

        /// <summary>
        /// ビューソースの更新中かどうか
        /// </summary>
        public bool IsViewSourceUpdating
        {
            get { return _isViewSourceUpdating; }
            set
            {
                if (_isViewSourceUpdating != value)
                {
                    _isViewSourceUpdating = value;
                    NotifyPropertyChanged("IsViewSourceUpdating");
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込み条件
        /// </summary>
        public Predicate<object> AnnotationViewFilter
        {
            get { return _annotationViewFilter; }
            private set
            {
                // The check is by delegate reference, and each filterPredicate conversion is a new
                // delegate. So every assignment of this.filterPredicate in this class notifies,
                // even though the method stays the same.
                if (!ReferenceEquals(_annotationViewFilter, value))
                {
                    _annotationViewFilter = value;
                    NotifyPropertyChanged("AnnotationViewFilter");
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込みワード
        /// </summary>
        public string FilteringWord
        {
            get { return _filteringWord; }
            set
            {
                // string.Equals with no comparer is ordinal, so changing only letter case still
                // counts as a change and refilters.
                if (!string.Equals(_filteringWord, value))
                {
                    _filteringWord = value;
                    NotifyPropertyChanged("FilteringWord");
                    // IsFiltered follows the word: "abc" makes it true, and both "" and null make
                    // it false.
                    this.IsFiltered = !string.IsNullOrEmpty(_filteringWord);
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込み条件されているかどうか
        /// </summary>
        public bool IsFiltered
        {
            get { return _isFiltered; }
            set
            {
                if (!Equals(this._isFiltered, value))
                {
                    this._isFiltered = value;
                    this.NotifyPropertyChanged("IsFiltered");
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込み時の表示までの時間
        /// </summary>
        public int FilterTimeSpan
        {
            get { return _filterTimeSpan; }
            set
            {
                // Negative values are clamped rather than rejected. For example, -50 is stored as
                // 0, and 0 is also what clearWord sets for a moment.
                int filterTimeSpan = value;
                if (filterTimeSpan < 0) { filterTimeSpan = 0; }
                // A value that ends up the same after clamping raises no notification.
                if (!Equals(this._filterTimeSpan, filterTimeSpan))
                {
                    this._filterTimeSpan = filterTimeSpan;
                    this.NotifyPropertyChanged("FilterTimeSpan");
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込みが可能かどうか
        /// </summary>
        public bool IsFilteringEnabled
        {
            get { return _isFilteringEnabled; }
            set
            {
                // Turned on and off by commonAccessDisplayAnnotationChangedEventHandler to follow
                // the global annotation display switch.
                if (!Equals(this._isFilteringEnabled, value))
                {
                    this._isFilteringEnabled = value;
                    this.NotifyPropertyChanged("IsFilteringEnabled");
                }
            }
        }

        /// <summary>
        /// 検索バーのテキストボックスにフォーカスができるかどうか
        /// </summary>
        public bool SerchBarTextBoxFocusable
        {
            get { return _serchBarTextBoxFocusable; }
            set
            {
                if (this._serchBarTextBoxFocusable != value)
                {
                    this._serchBarTextBoxFocusable = value;
                    this.NotifyPropertyChanged("SerchBarTextBoxFocusable");
                }
            }
        }

        /// <summary>
        /// アノテーション種類での絞り込みをしているかどうか
        /// </summary>
        public bool IsFilteredByAnnotationType
        {
            get { return _isFilteredByAnnotationType; }
            set
            {
                var isFilteredByAnnotationType = value;

                // A request for true is turned down when All is already on, since all types are
                // then shown anyway. For example, setting true while entry 0 is visible stores
                // false. This check only runs once the filter predicate has been set in the
                // constructor.
                if (isFilteredByAnnotationType)
                {
                    if (this._annotationViewFilter != null)
                    {
                        // Reading AnnotationFilterDataList may build the list here for the first
                        // time. That needs m_annotationTypesString to be filled already.
                        var isAllAnnotationSelected = this.AnnotationFilterDataList.First().IsVisible;

                        if (isAllAnnotationSelected)
                        {
                            isFilteredByAnnotationType = false;
                        }
                    }
                }

                // Notifies only when the stored value, after the All check, changes.
                if (!Equals(this._isFilteredByAnnotationType, isFilteredByAnnotationType))
                {
                    this._isFilteredByAnnotationType = isFilteredByAnnotationType;
                    this.NotifyPropertyChanged("IsFilteredByAnnotationType");
                }
            }
        }

        /// <summary>
        /// アノテーション絞り込み条件のリスト
        /// </summary>
        public ObservableCollection<CDtFilterData> AnnotationFilterDataList
        {
            get
            {
                // Built on first access. Each entry starts hidden, and then entry 0 (All) is
                // switched on, so a new panel shows every type.
                if (_annotationFilterDataList == null)
                {
                    _annotationFilterDataList = new ObservableCollection<CDtFilterData>();
                    // The list order follows the key order of m_annotationTypesString.
                    // setAnnotationTypesString adds All first, which puts All at index 0.
                    foreach (AnnotationFilterTypes key in this.m_annotationTypesString.Keys)
                    {
                        _annotationFilterDataList.Add(new CDtFilterData(key, this.m_annotationTypesString[key], false));
                    }
                    _annotationFilterDataList.First().IsVisible = true;
                }

                return _annotationFilterDataList;
            }
        }

        /// <summary>
        /// アノテーションを選択するコマンド
        /// </summary>
        public ICommand SelectAnnotationCommand
        {
            get
            {
                if (_selectAnnotationCommand == null)
                {
                    // The third argument comes from the status view model. It is passed as well to
                    // the tab-selection command below.
                    _selectAnnotationCommand = new CDtIntegrateRelayCommand(
                        this.selectAnnotationExecute,
                        this.selectAnnotationCanExecute,
                        this.AnnotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return _selectAnnotationCommand;
            }
        }

        /// <summary>
        /// 削除コマンド
        /// </summary>
        public ICommand DeleteAnnotationCommand
        {
            get
            {
                if (_deleteAnnotationCommand == null)
                {
                    // Fetched once and cached. Later changes to the routed command manager do not
                    // reach this property.
                    _deleteAnnotationCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(DtCommandList.Delete);
                }

                return _deleteAnnotationCommand;
            }
        }

        /// <summary>
        /// カットコマンド
        /// </summary>
        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(DtCommandList.Cut);
                }

                return _cutCommand;
            }
        }

        /// <summary>
        /// コピーコマンド
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(DtCommandList.Copy);
                }

                return _copyCommand;
            }
        }

        /// <summary>
        /// リストを更新するコマンド
        /// </summary>
        public ICommand UpdateListCommand
        {
            get
            {
                if (_updateListCommand == null)
                {
                    // Has no CanExecute delegate. updateListExecute accepts both a null parameter
                    // and a filter entry.
                    _updateListCommand = new CDtIntegrateRelayCommand(this.updateListExecute);
                }

                return _updateListCommand;
            }
        }

        /// <summary>
        /// 検索文字をクリアするコマンド
        /// </summary>
        public ICommand ClearFilteringWordCommand
        {
            get
            {
                if (_clearFilteringWordCommand == null)
                {
                    // Goes through clearWord rather than setting FilteringWord directly, so the
                    // word is cleared with the filter delay set to zero.
                    _clearFilteringWordCommand = new CDtIntegrateRelayCommand(this.clearWord);
                }

                return _clearFilteringWordCommand;
            }
        }

        /// <summary>
        /// タブの選択変更時のコマンド
        /// </summary>
        public ICommand TabControlSelectionChangedCommand
        {
            get
            {
                if (_tabControlSelectionChangedCommand == null)
                {
                    _tabControlSelectionChangedCommand = new CDtIntegrateRelayCommand(
                        this.tabControlSelectionChangedExecute,
                        this.tabControlSelectionChangedCanExecute,
                        this.AnnotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return _tabControlSelectionChangedCommand;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_annotationStatusViewModel">アノテーションステータスViewModel</param>
        public CDtNavigationAnnotationListViewModel(CDtAnnotationStatusViewModel i_annotationStatusViewModel)
        {
            // Set through the property, so a change notification is raised before any of the
            // guarded setup below runs.
            AnnotationStatusViewModel = i_annotationStatusViewModel;

            // m_disposed is read by Dispose and by tabControlSelectionChangedCanExecute.
            m_disposed = false;

            // アノテーションソースコレクションが生成されているかを判定する
            if (AnnotationStatusViewModel.AnnotationSourceCollection != null)
            {
                // フィルタ可能プロパティを初期化する
                this.IsFilteringEnabled = this.AnnotationStatusViewModel.Common.DisplayedAnnotation;

                // アノテーションソースコレクションの変更を監視する
                AnnotationStatusViewModel.AnnotationSourceCollection.CollectionChanged += this.annotationCollectionChangedEventHandler;
                // Each subscription here has a matching removal in Dispose. An event added here
                // without removing it there would keep this view model reachable from the status
                // view model.
                AnnotationStatusViewModel.Common.DisplayAnnotationChanged += this.commonAccessDisplayAnnotationChangedEventHandler;
                AnnotationStatusViewModel.Selection.SelectedAnnotationChanged += this.selectedAnnotationChanged;
                AnnotationStatusViewModel.PageEdited += pageEditedEventHandler;
                AnnotationStatusViewModel.Search.SearchFoundManuscriptEvent += this.searchFoundManuscriptEventHandler;

                // アノテーションフィルターを設定
                AnnotationViewFilter = this.filterPredicate;
                
                // フィルタリング時間の取得
                FilterTimeSpan = CDtFilteringHelper.GetFilterTimeSpan();

                // Clears the three re-entrancy flags that coordinate selectAnnotationExecute and
                // selectedAnnotationChanged.
                this.m_isExecutingSelectCommand = false;
                this.m_isRefrectingSelectOnOtherPane = false;
                this.m_isReselecting = false;

                // Expansion states are keyed through the shared annotation equality comparer. A
                // new annotation instance that the comparer calls equal therefore keeps its
                // expanded or collapsed state.
                this.m_isExpandedItem = new CDtLooseDictionary<CDtAbstractAnnotationInfo, bool>(CDtSourceManager.AnnotationEqualityComparer);
                // Given the equality comparer, the location comparer and the live source
                // collection, so the items follow the source and keep location order.
                this.m_displayItemCollection = new CDtNavigationDisplayItemCollection<CDtAbstractAnnotationInfo>(
                    CDtSourceManager.AnnotationEqualityComparer,
                    CDtSourceManager.AnnotationComparerByLocation,
                    AnnotationStatusViewModel.AnnotationSourceCollection);
                // Must be set before the reset below, which builds the items through
                // createDisplayItem. That method returns null for annotations the list excludes.
                m_displayItemCollection.CreateDisplayItem = this.createDisplayItem;
                // Builds the display items once for the annotations already in the source.
                m_displayItemCollection.ResetDisplayItemCollection();

                // Fills the label dictionary last. AnnotationFilterDataList is lazy, so it only
                // needs this done before the view first reads the filter list.
                this.setAnnotationTypesString();
            }
            else
            {
                // NOP
            }
        }

        /// <summary>
        ///　廃棄するメソッド
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup and then skips finalization. This class has no finalizer of
            // its own, but a derived one could.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///　廃棄するメソッド
        /// </summary>
        /// <param name="i_disposing">廃棄フラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // A second Dispose call does nothing, because m_disposed is checked first.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    if (this.m_displayItemCollection != null)
                    {
                        // Disposes and drops the display collection, so ViewSource returns null
                        // afterwards.
                        this.m_displayItemCollection.Dispose();
                        this.m_displayItemCollection = null;
                    }

                    if (this.AnnotationStatusViewModel != null)
                    {
                        // Removes every handler the constructor added. CollectionChanged is only
                        // removed when the source collection still exists.
                        this.AnnotationStatusViewModel.Search.SearchFoundManuscriptEvent -= searchFoundManuscriptEventHandler;
                        if (this.AnnotationStatusViewModel.AnnotationSourceCollection != null)
                        {
                            this.AnnotationStatusViewModel.AnnotationSourceCollection.CollectionChanged -= annotationCollectionChangedEventHandler;
                        }
                        this.AnnotationStatusViewModel.Selection.SelectedAnnotationChanged -= selectedAnnotationChanged;
                        this.AnnotationStatusViewModel.PageEdited -= pageEditedEventHandler;
                        this.AnnotationStatusViewModel.Common.DisplayAnnotationChanged -= commonAccessDisplayAnnotationChangedEventHandler;

                        // Set on the field rather than through the property, so no
                        // property-changed event reaches bindings during teardown.
                        this._annotationStatusViewModel = null;
                    }
                    else
                    {
                        // NOP
                    }

                    // Set only on the disposing path. From then on
                    // tabControlSelectionChangedCanExecute returns false.
                    m_disposed = true;
                }
                else
                {
                    // NOP
                }
            }
            else
            {
                // 破棄済みの場合、処理なし
            }

        }

        #endregion コンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// 現状態のClassインスタンスの文字列を返します。
        /// </summary>
        /// <returns>現状態のClassインスタンスの文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Builds a one-line dump of the panel state for logging. Most values are read through
            // their properties.
            sb.Append("AnnotationStatusViewModel : ").Append(this.AnnotationStatusViewModel);
            sb.Append(", ViewSource : ").Append(this.ViewSource);
            sb.Append(", SelectedAnnotation : ").Append(this.SelectedAnnotation);
            sb.Append(", IsViewSourceUpdating : ").Append(this.IsViewSourceUpdating);
            sb.Append(", AnnotationViewFilter : ").Append(this.AnnotationViewFilter);
            sb.Append(", FilteringWord : ").Append(this.FilteringWord);
            sb.Append(", IsFiltered : ").Append(this.IsFiltered);
            sb.Append(", IsFilteringEnabled : ").Append(this.IsFilteringEnabled);
            sb.Append(", FilterTimeSpan : ").Append(this.FilterTimeSpan);
            sb.Append(", IsFilteredByAnnotationType : ").Append(this.IsFilteredByAnnotationType);
            // Reads the field rather than the property, so calling ToString never builds the
            // filter list.
            sb.Append(", AnnotationFilterDataList : ").Append(this._annotationFilterDataList);
            return sb.ToString();
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// アノテーション表示 ON/OFF 切替の通知を受け取る。
        /// </summary>
        /// <param name="i_sender">送信元。</param>
        /// <param name="i_args">引数。</param>
        private void commonAccessDisplayAnnotationChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                // Logging of the start and end of the handler wraps the body in try/finally, so
                // the end entry is written even if the body throws.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".commonAccessDisplayAnnotationChangedEventHandler",
					"Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // フィルタリング可能フラグの変更
                this.IsFilteringEnabled = this.AnnotationStatusViewModel.Common.DisplayedAnnotation;
                // 非表示の場合
                if (!this.AnnotationStatusViewModel.Common.DisplayedAnnotation)
                {
                    // When annotations are hidden, the word and the list selection are cleared, so
                    // nothing stays filtered or selected that the user cannot see.
                    this.FilteringWord = string.Empty;
                    this.SelectedAnnotation = null;
                }

                // アノテーションフィルターを設定
                this.AnnotationViewFilter = this.filterPredicate;
            }
            finally
            {
                // Written in the finally block, which pairs it with the start entry.
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commonAccessDisplayAnnotationChangedEventHandler",
					null);
            }
        }

        /// <summary>
        /// アノテーションコレクションの変更通知のイベントハンドラ。
        /// 展開状態を保持するDictionaryがコレクションの内容と同期しているかを判定し、
        /// 展開状態を保持するDictionaryのKeyとなっているアノテーションが削除された場合、Keyを削除します。
        /// </summary>
        /// <param name="i_sender">
        /// イベント送信元オブジェクト
        /// </param>
        /// <param name="i_args">
        /// イベント引数
        /// </param>
        private void annotationCollectionChangedEventHandler(
            object i_sender,
            NotifyCollectionChangedEventArgs i_args)
        {
            // 引数チェック
            // ※すべての情報が取れない場合は同期をとる術がないため何もしない
            if (i_args != null)
            {
                // Add and Move need no work: a new annotation has no stored state yet, and a moved
                // item is still the same key.
                switch (i_args.Action)
                {
                    // 追加
                    case NotifyCollectionChangedAction.Add:
                        // NOP
                        break;

                    // 移動
                    case NotifyCollectionChangedAction.Move:
                        // NOP
                        break;

                    // 置換
                    case NotifyCollectionChangedAction.Replace:
                        // 置換後のアノテーションでキーが変わっていたら置換後のアノテーションを展開状態を保持するDictionaryのKeyにします。
                        for (int i = 0; i < i_args.OldItems.Count; i++)
                        {
                            // Old and new items are paired by index, so OldItems[i] is taken to be
                            // replaced by NewItems[i].
                            CDtAbstractAnnotationInfo oldItem = i_args.OldItems[i] as CDtAbstractAnnotationInfo;
                            CDtAbstractAnnotationInfo newItem = i_args.NewItems[i] as CDtAbstractAnnotationInfo;
                            // The stored state is moved only when the comparer sees a different
                            // key. If old and new compare equal, the existing entry already serves
                            // the new item through the loose comparer.
                            if (!CDtSourceManager.AnnotationEqualityComparer.Equals(oldItem, newItem)
                                && this.m_isExpandedItem.ContainsKey(oldItem))
                            {
                                // The new key is written before the old one is removed. For
                                // example, an expanded state stored under the old item is carried
                                // over to the new item, and only then is the old entry removed.
                                this.m_isExpandedItem[newItem] = this.m_isExpandedItem[oldItem];
                                this.m_isExpandedItem.Remove(oldItem);
                            }
                        }

                        break;

                    // 削除
                    case NotifyCollectionChangedAction.Remove:
                        // Each removed annotation loses its entry, so the dictionary does not keep
                        // states for annotations that no longer exist.
                        foreach (CDtAbstractAnnotationInfo oldItem in i_args.OldItems.Cast<CDtAbstractAnnotationInfo>())
                        {
                            if (m_isExpandedItem.ContainsKey(oldItem))
                            {
                                this.m_isExpandedItem.Remove(oldItem);
                            }
                            else
                            {
                                // NOP
                            }
                        }

                        break;

                    // 再設定（内容の大幅な変更など）
                    case NotifyCollectionChangedAction.Reset:
                        // A Reset gives no list of old items, so all stored expansion states are
                        // dropped at once.
                        this.m_isExpandedItem.Clear();
                        break;

                    default:
                        // Do nothing.
                        break;
                }
            }
            else
            {
                // NOP
            }
        }

        /// <summary>
        /// アノテーション選択切り替わり時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">
        /// イベント送信元オブジェクト
        /// </param>
        /// <param name="i_args">
        /// イベント引数
        /// </param>
        private void selectedAnnotationChanged(
            object i_sender,
            CDtSelectedAnnotationChangedEventArgs i_args)
        {
            // 選択コマンドの実行中でない場合のみ、他のパネルでの選択を反映する
            if (i_args != null && !m_isExecutingSelectCommand)
            {
                try
                {
                    // While this flag is set, selectAnnotationExecute returns without acting. So a
                    // list selection change caused by reflecting another pane is not pushed back
                    // out as a new selection.
                    this.m_isRefrectingSelectOnOtherPane = true;

                    // Any incoming selection list, even an empty one, first clears the list's own
                    // selection.
                    if (i_args.AnnotationViewModelList != null && this.SelectedAnnotation != null)
                    {
                        this.SelectedAnnotation = null;
                    }
                    else
                    {
                        // NOP
                    }

                    // A list item is reselected only in SearchAnnotation mode and only for a
                    // non-empty selection. Otherwise the list is simply left cleared.
                    if (i_args.AnnotationViewModelList != null && i_args.AnnotationViewModelList.Count > 0 &&
                        this.AnnotationStatusViewModel != null && this.AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SearchAnnotation)
                    {
                        // Looks for the first source annotation that is on the current page and
                        // has the ID of the first selected view model. Only that first view model
                        // is reflected.
                        CDtAbstractAnnotationInfo annotationInfo =
                            this.AnnotationStatusViewModel.AnnotationSourceCollection.
                            FirstOrDefault(delegate(CDtAbstractAnnotationInfo a)
                            {
                                return this.AnnotationStatusViewModel.Common.CurrentPageIndex.Equals(a.PageNumber) &&
                                    i_args.AnnotationViewModelList.First().ID.Equals(a.AnnotationID);
                            });

                        if (annotationInfo != null)
                        {
                            // Maps the annotation to its display item. If the display collection
                            // returns no item for it, the setter's "as" cast leaves the selection
                            // null.
                            SelectedAnnotation = this.m_displayItemCollection.GetDisplayItem(annotationInfo);
                        }
                        else
                        {
                            // NOP
                        }
                    }
                    else
                    {
                        // NOP
                    }

                    // The return still runs the finally block, so the reflection flag is always
                    // cleared, on normal exit and on exceptions alike.
                    return;
                }
                finally
                {
                    this.m_isRefrectingSelectOnOtherPane = false;
                }
            }
            else
            {
                // NOP
            }

        }

        /// <summary>
        /// ページが編集された時のイベント
        /// </summary>
        /// <param name="i_sender">
        /// イベントの送信元
        /// </param>
        /// <param name="i_args">
        /// イベント引数
        /// </param>
        private void pageEditedEventHandler(object i_sender, EventArgs i_args)
        {
            // Any page edit clears the list selection, since the selected display item may no
            // longer match the page.
            SelectedAnnotation = null;
        }

        /// <summary>
        /// 検索アノテーション検索完了イベント
        /// </summary>
        /// <param name="i_sender">
        /// イベントの送信元
        /// </param>
        /// <param name="i_args">
        /// イベント引数
        /// </param>
        private void searchFoundManuscriptEventHandler(object i_sender, EventArgs i_args)
        {
            // Finding a search result on a page also clears the list selection.
            SelectedAnnotation = null;
        }

        /// <summary>
        /// アノテーションを選択します
        /// </summary>
        /// <param name="i_parameter">
        /// 選択したアノテーション
        /// </param>
        private void selectAnnotationExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectAnnotationExecute",
					"Argument1 = {0}", i_parameter);

                // Does nothing while another pane's selection is being reflected or a reselect is
                // in progress. Either case would otherwise send the selection back in a loop.
                if ((this.AnnotationStatusViewModel != null) && !m_isRefrectingSelectOnOtherPane && !this.m_isReselecting)
                {
                    // Makes selectedAnnotationChanged ignore the selection events that the calls
                    // below raise.
                    this.m_isExecutingSelectCommand = true;

                    if (this.SelectedAnnotation != null)
                    {
                        // Uses the field, not the property, because the property is typed as
                        // object.
                        CDtAbstractAnnotationInfo sourceItem = _selectedAnnotation.SourceItem;
                        int pageNumber = sourceItem.PageNumber;
                        uint annotationID = sourceItem.AnnotationID;

                        // Moves to the annotation's page first, so the selection and the scroll
                        // below act on the page that is shown.
                        if (this.AnnotationStatusViewModel.Common.CurrentPageIndex != pageNumber)
                        {
                            this.AnnotationStatusViewModel.Common.SetCurrentPageWithSelectPage(pageNumber);
                        }
                        else
                        {
                            // NOP
                        }

                        // Gets every drawing item of the group that holds this annotation, so
                        // choosing one list entry selects the whole group.
                        IList<CDtAbstractAnnotationDrawingInfo> group = this.AnnotationStatusViewModel.
                            GetAnnotationOnWholeGroup(sourceItem.PageNumber, new List<uint> { annotationID });

                        // Any pending add and area-select modes are cancelled and the old
                        // selection is dropped before the group is selected. The order avoids
                        // mixing the new selection with a half-finished operation.
                        this.AnnotationStatusViewModel.CancelAddAnnotation();
                        this.AnnotationStatusViewModel.CancelSelectAreaMode();
                        this.AnnotationStatusViewModel.Selection.UnSelectAll(false);
                        this.AnnotationStatusViewModel.Selection.Select(group, DtGroupDrawingMode.Group, true, true);
                        // Scrolls the chosen annotation into view by its ID, marked as a user-made
                        // selection.
                        this.AnnotationStatusViewModel.Selection.BringIntoView
                            (DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, annotationID, DtBringIntoViewTrigger.UserSelect);

                        return;
                    }
                    else
                    {
                        // An empty list selection clears the selection on the page too. This call
                        // passes true, where the replace path above passes false.
                        this.AnnotationStatusViewModel.Selection.UnSelectAll(true);
                        return;
                    }
                }
                else
                {
                    // NOP
                }
            }
            finally
            {
                // Reset in finally, so an early return or an exception never leaves either flag
                // stuck at true. A stuck flag would block later selections.
                this.m_isExecutingSelectCommand = false;
                this.m_isReselecting = false;

                CDtDefines.LOGGER.LogLocalFunctionEnd(
					LOG_CLASS_NAME + ".selectAnnotationExecute",
					null);
            }
        }

        /// <summary>
        /// アノテーションが選択可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">
        /// 選択したアノテーション
        /// </param>
        /// <returns>
        /// アノテーションが選択可能かどうか
        /// </returns>
        private bool selectAnnotationCanExecute(object i_parameter)
        {
            // Selection is refused while the status view model is gone, or while IsInsertTracking
            // is true.
            bool canExecute = false;

            // AnnotationStatusViewModelが存在するかつアノテーションの移動トラッキングが行われていないかを判定する
            if ((this.AnnotationStatusViewModel != null) && !this.AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking)
            {
                canExecute = true;
            }
            else
            {
                // NOP
            }

            return canExecute;
        }

        /// <summary>
        /// パネルのリストを更新する
        /// </summary>
        /// <param name="i_parameter">
        /// 選択された絞り込み条件
        /// </param>
        private void updateListExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateListExecute",
					"Argument1 = {0}", i_parameter);

				// A null parameter just reapplies the filter. A filter entry first updates the
				// toggle states, and may report that nothing changed.
				bool isUpdate = true;
                if (i_parameter != null)
                {
                    CDtFilterData targetType = i_parameter as CDtFilterData;
                    // The "as" cast is not checked for null. A non-null parameter of another type
                    // would reach updateAnnotationFilterDataList as null.
                    isUpdate = updateAnnotationFilterDataList(targetType);
                }
                if (isUpdate)
                {
                    // アノテーションフィルターを設定
                    this.AnnotationViewFilter = this.filterPredicate;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
					LOG_CLASS_NAME + ".updateListExecute", null);
            }
        }

        /// <summary>
        /// 検索文字をクリアする
        /// ※ マウスボタンダウンによる検索スタートタイマーキャンセルの挙動と合わせるため
        /// </summary>
        /// <param name="i_parameter">
        /// 指定パラメーター。使用しない。
        /// </param>
        private void clearWord(object i_parameter)
        {
            // The current delay is saved so it can be restored after the clear. For example, with
            // 300 the value goes 300 to 0, then the word is cleared, then it goes back to 300.
            int timeSpan = this.FilterTimeSpan;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".clearWord",
					"Argument1 = {0}", i_parameter);

                // The word changes while the delay is 0. The finally block restores the delay even
                // if the word change throws.
                this.FilterTimeSpan = 0;
                this.FilteringWord = string.Empty;
            }
            finally
            {
                this.FilterTimeSpan = timeSpan;

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clearWord",
					null);
            }
        }

        /// <summary>
        /// アノテーション絞り込み条件選択ボタンの Checked、Unchecked の状態を同期させます。
        /// </summary>
        /// <param name="i_targetType">アノテーションフィルターデータ</param>
        /// <returns>絞り込み条件を更新するかどうか</returns>
        private bool updateAnnotationFilterDataList(CDtFilterData i_targetType)
        {
            // Keeps the toggle group consistent. All is on exactly when no other type is on. The
            // return value tells the caller whether the filter needs to be reapplied.
            bool isUpdateFilter = true;
            if (i_targetType.AnnotationFilterType == AnnotationFilterTypes.All)
            {
                // Choosing All while it is off switches every other entry off and All on, and ends
                // type filtering.
                if (!i_targetType.IsVisible)
                {
                    // Skip(1) leaves out entry 0, the All entry itself.
                    foreach (var annotationFilterData in this.AnnotationFilterDataList.Skip(1))
                    {
                        annotationFilterData.IsVisible = false;
                    }

                    i_targetType.IsVisible = true;
                    this.IsFilteredByAnnotationType = false;
                }
                else
                {
                    // 自身(すべての場合)がisVisible=trueの場合はフィルターの変更なし
                    isUpdateFilter = false;
                }
            }
            else
            {
                // Other entries are flipped here. For example, with All on, clicking Line turns
                // Line on and leaves one visible type, so All goes off and type filtering starts.
                i_targetType.IsVisible = !i_targetType.IsVisible;
                // When the flip leaves no other type on, for example when Line is clicked again,
                // All comes back on and type filtering stops, so the list is never left empty by
                // its toggles.
                if (this.AnnotationFilterDataList.Skip(1).Count(a => a.IsVisible) == 0)
                {
                    // 他全てがisVisible=falseの場合、すべてを選択したことにする
                    this.AnnotationFilterDataList.First().IsVisible = true;
                    this.IsFilteredByAnnotationType = false;
                }
                else
                {
                    this.AnnotationFilterDataList.First().IsVisible = false;
                    // This setter reads entry 0, which has just been set to false, so the value
                    // true is kept.
                    this.IsFilteredByAnnotationType = true;
                }
            }

            return isUpdateFilter;
        }

        /// <summary>
        /// 各アノテーション文言を設定
        /// </summary>
        private void setAnnotationTypesString()
        {
            // Entries are added in an order that differs from the enum in places: DateStamp comes
            // before NameStamp. The filter list follows this order. A missing or non-string
            // resource gives a null label.
            this.m_annotationTypesString = new Dictionary<AnnotationFilterTypes, string>();
            this.m_annotationTypesString.Add(AnnotationFilterTypes.All, Application.Current.TryFindResource("GL_ANO_0003_0043") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Text, Application.Current.TryFindResource("PalletTextLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.TextBox, Application.Current.TryFindResource("PalletTextBoxLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.TextMemo, Application.Current.TryFindResource("PalletTextMemoLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Line, Application.Current.TryFindResource("PalletLineLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.RectAngle, Application.Current.TryFindResource("PalletRectLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Ellipse, Application.Current.TryFindResource("PalletEllipseLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Polygon, Application.Current.TryFindResource("GL_ANO_0029_0001") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Polyline, Application.Current.TryFindResource("GL_ANO_0030_0001") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Ink, Application.Current.TryFindResource("GL_ANO_0031_0001") as string);
			this.m_annotationTypesString.Add(AnnotationFilterTypes.Marker, Application.Current.TryFindResource("PalletMarkerLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.MaskRectAngle, Application.Current.TryFindResource("PalletMaskRectLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.MaskEllipse, Application.Current.TryFindResource("PalletMaskEllipseLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Image, Application.Current.TryFindResource("PalletImageLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.TextStamp, Application.Current.TryFindResource("PalletTextStampLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.DateStamp, Application.Current.TryFindResource("GL_ANO_0017_0052") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.NameStamp, Application.Current.TryFindResource("GL_ANO_0017_0053") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.ImageStamp, Application.Current.TryFindResource("PalletImageStampLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.SimpleDateStamp, Application.Current.TryFindResource("PalletDateStampLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.StickyNote, Application.Current.TryFindResource("GL_ANO_0032_0001") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Highlight, Application.Current.TryFindResource("PalletHighlightLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Underline, Application.Current.TryFindResource("PalletUnderlineLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Strikethrough, Application.Current.TryFindResource("PalletStrikethroughLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.TextNote, Application.Current.TryFindResource("PalletTextNoteLabel") as string);
            this.m_annotationTypesString.Add(AnnotationFilterTypes.Unknown, Application.Current.TryFindResource("PalletOtherLabel") as string);
        }

        /// <summary>
        /// タブコントロールの表示タブの変更通知を受け取る。
        /// </summary>
        /// <param name="i_parameter">選択されたタブのパラメータ</param>
        private void tabControlSelectionChangedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".tabControlSelectionChangedExecute",
					"Argument1 = {0}", i_parameter);

                // The parameter is taken to be trigger args that wrap SelectionChangedEventArgs.
                // The casts are not null-checked, so any other parameter throws.
                var eventArgs = ((i_parameter as CDtTriggerActionCommandArgs).EventArgs) as SelectionChangedEventArgs;
                bool isSelectedAnnotationNavigationTabItem = false;
                // Source is checked because selection-changed events from nested selectors can
                // bubble up to the tab control's handler.
                var navigationTabControl = eventArgs.Source as TabControl;
                if (navigationTabControl != null)
                {
                    isSelectedAnnotationNavigationTabItem = isSelectedAnnotationNavigationTab(navigationTabControl);
                }

                if (isSelectedAnnotationNavigationTabItem)
                {
                    // Focus to the search box is blocked for a moment when the annotation tab is
                    // shown. It is re-enabled by a dispatcher call at Input priority, which runs
                    // after queued work of higher priority, such as data binding and rendering.
                    this.SerchBarTextBoxFocusable = false;
                    Action enableSearchBarTextBoxFocusableAction =
                        new Action(enableSearchBarTextBoxFocusable);
                    CDtUIUtility.GetDispatcher().BeginInvoke(enableSearchBarTextBoxFocusableAction,
                        System.Windows.Threading.DispatcherPriority.Input, null);
                }
                else
                {
                    // NOP
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
					LOG_CLASS_NAME + ".tabControlSelectionChangedExecute", null);
            }
        }

        /// <summary>
        /// 表示タブ変更コマンドが実行可能か判定する
        /// </summary>
        /// <param name="i_parameter">選択されたタブのパラメータ</param>
        /// <returns>タブの変更が可能かどうか</returns>
        private bool tabControlSelectionChangedCanExecute(object i_parameter)
        {
            // Stops the tab-change command from running on a disposed instance.
            return !m_disposed;
        }

        /// <summary>
        /// アノテーションから表示項目を生成します。
        /// </summary>
        /// <param name="i_item">
        /// 表示項目の元となるアノテーション
        /// </param>
        /// <returns>生成した表示項目（表示対象外の場合はnull）</returns>
        private CDtNavigationAnnotationDisplayItem createDisplayItem(CDtAbstractAnnotationInfo i_item)
        {
            // 「エラー」と「印面」は表示対象から除外
            CDtNavigationAnnotationDisplayItem returnValue = null;
            // Returns null for a null annotation, while the source is marked invalid, and for
            // Signature and Stamp types. So those never appear in the list or reach the filter.
            if (i_item != null &&
                !AnnotationStatusViewModel.IsSourceInvalid &&
                !s_excludeAnnotationTypes.Contains(i_item.AppAnnotationType))
            {
                // Every item shares the one expansion dictionary and the two lookup delegates. Its
                // state therefore lives here, not in the item, and survives when items are
                // rebuilt.
                returnValue = new CDtNavigationAnnotationDisplayItem(
                    i_item,
                    this.m_isExpandedItem,
                    this.getAnnotationComment,
                    this.getAnnotationLogo);
            }
            else
            {
                // NOP
            }
            return returnValue;
        }

        /// <summary>
        /// アノテーション一覧のフィルタ条件を精査します。
        /// </summary>
        /// <param name="i_item">
        /// フィルタ条件を精査するアノテーション
        /// </param>
        /// <returns>
        /// true=条件に合致／false=条件に合致しない
        /// </returns>
        private bool filterPredicate(object i_item)
        {
            // Non-display items are never shown. Turning off the global annotation display hides
            // every item before either filter is checked.
            bool canDisplay = false;
            CDtNavigationAnnotationDisplayItem item = i_item as CDtNavigationAnnotationDisplayItem;
            if (item != null)
            {
                canDisplay = this.AnnotationStatusViewModel.Common.DisplayedAnnotation;

                // アノテーションの種類でフィルタリングしている場合
                if (canDisplay && this.IsFilteredByAnnotationType)
                {
                    // Finds the non-All entries whose type table holds the item's type or whose
                    // stamp style equals the item's. Marker maps to AnnotationTypes.TextBox,
                    // TextNote to TextStamp, and StickyNote to both TextMemo and StickyNote. All
                    // and NameStamp have no type mapping.
                    CDtFilterData[] filterArray =
                        (from a in this.AnnotationFilterDataList.Skip(1)   // [0]は「アノテーションすべて」のため除外
                         where (s_filterAnnotationTypesList.ContainsKey(a.AnnotationFilterType) &&
                                s_filterAnnotationTypesList[a.AnnotationFilterType].Contains(item.AppAnnotationType)) ||
                               (s_filterStampTypeList.ContainsKey(a.AnnotationFilterType) &&
                                (s_filterStampTypeList[a.AnnotationFilterType] == item.StampStyle))
                         select a).ToArray();

                    if (filterArray.Length > 0)
                    {
                        // When several entries match, only the first in list order decides. For
                        // example, a Line item whose Line entry is off is hidden, even if another
                        // entry also matches.
                        canDisplay = filterArray[0].IsVisible;
                    }
                    else
                    {
                        // While type filtering is on, an item that matches no entry is hidden.
                        canDisplay = false;
                    }
                }

                // アノテーション文字列でフィルタリングしていた場合
                if (canDisplay && !string.IsNullOrEmpty(_filteringWord))
                {
                    // アノテーション文字列が合致するか
                    canDisplay = CDtFilteringHelper.GetCanDisplay(item, this._filteringWord);
                }
            }
            else
            {
                // NOP
            }

            return canDisplay;
        }

        /// <summary>
        /// アノテーションの種別ごとにデータの格納先が異なるAnnotationInfoから、
        /// 表示用のモデルに表示するための説明文を取り出します。
        /// </summary>
        /// <param name="i_item">説明文を取り出すアノテーション</param>
        /// <returns>アノテーションの説明文</returns>
        private string getAnnotationComment(CDtAbstractAnnotationInfo i_item)
        {
            // An empty string is returned when the status view model is gone, for example after
            // Dispose. An empty string is still non-null, so CommentText caches it.
            string commentStr = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getAnnotationComment",
					"Argument1 = {0}", i_item);

                if (AnnotationStatusViewModel != null)
                {
                    // Each non-empty comment string is followed by a line break, and null or empty
                    // ones are skipped. For example, "a", "" and "b" build "a", newline, "b",
                    // newline.
                    StringBuilder annotationCommentString = CDtAnnotationUIUtility.
                        GetAnnotationCommentStrings(i_item).Aggregate(new StringBuilder(),
                        (b, c) => (string.IsNullOrEmpty(c)) ? b : b.AppendLine(c));

                    if (annotationCommentString.Length > 0)
                    {
                        // Cuts the final line break by the length of Environment.NewLine. The
                        // example above becomes "a", newline, "b", with no line break after "b".
                        commentStr = annotationCommentString.ToString(0, annotationCommentString.Length - Environment.NewLine.Count());
                    }
                    else
                    {
                        // NOP
                    }
                }
                else
                {
                    // NOP
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getAnnotationComment",
					"Return = {0}", commentStr);
            }

            return commentStr;
        }

        /// <summary>
        /// アノテーションの種別ごとにデータの格納先が異なるAnnotationInfoのうちスタンプ型のものから、
        /// 表示用のモデルに表示するためのロゴパスを取り出します。
        /// </summary>
        /// <param name="i_item">ロゴパスを取り出すアノテーション</param>
        /// <returns>アノテーションのロゴパス</returns>
        private string getAnnotationLogo(CDtAbstractAnnotationInfo i_item)
        {
            string logoPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getAnnotationLogo",
					"Argument1 = {0}", i_item);

                // The path stored on a stamp annotation is preferred when it is non-empty.
                CDtStampAnnotationInfo stampAnnotationInfo = i_item as CDtStampAnnotationInfo;
                if (stampAnnotationInfo != null)
                {
                    logoPath = stampAnnotationInfo.LogoFilePath;
                }
                else
                {
                    // NOP
                }

                if (string.IsNullOrEmpty(logoPath) && (AnnotationStatusViewModel != null))
                {
                    // Otherwise the status view model is asked for the logo by page and annotation
                    // ID. This covers non-stamp items and stamps with no stored path.
                    logoPath = AnnotationStatusViewModel.GetAnnotationLogoImage(i_item.PageNumber, i_item.AnnotationID);
                }
                else
                {
                    // NOP
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getAnnotationLogo",
					"Return = {0}", logoPath);
            }

            return logoPath;
        }

        /// <summary>
        /// 表示されているタブコントロールがアノテーションナビゲーションのタブコントロールであるかどうかを返します。
        /// </summary>
        /// <param name="i_navigationTabControl">表示されているナビゲーションのタブコントロール</param>
        /// <returns>表示されているタブコントロールがナビゲーション、かつアノテーションナビゲーションであるかどうか</returns>
        private bool isSelectedAnnotationNavigationTab(TabControl i_navigationTabControl)
        {
            bool is_annotation_navigation = false;
            // Both the editing mode key and the tab ID are compared as exact, ordinal strings. Any
            // other mode or tab gives false.
            if (this.AnnotationStatusViewModel.Common.EditingModeManager.CurrentEditingModeKey == "Annotation")
            {
                CDtNavigationTabItem navigationTabItem =
                    i_navigationTabControl.SelectedItem as CDtNavigationTabItem;
                CDtNavigationTabItemViewModel viewModel = null;
                if (navigationTabItem != null)
                {
                    viewModel = navigationTabItem.DataContext as CDtNavigationTabItemViewModel;
                }
                if ((viewModel != null)
                    && ("AnnotationNavigationTabItem" == viewModel.NavigationTabID))
                {
                    is_annotation_navigation = true;
                }
            }

            return is_annotation_navigation;
        }

        /// <summary>
        /// 検索バーのテキストボックスにフォーカスを可能な状態にする
        /// </summary>
        private void enableSearchBarTextBoxFocusable()
        {
            // Runs later through the dispatcher and undoes the block set in
            // tabControlSelectionChangedExecute.
            this.SerchBarTextBoxFocusable = true;
        }

        #endregion プライベートメソッド

        #region 定数メンバー
        /// <summary>
        /// 表示リストから除外するアノテーションの種類のリスト
        /// </summary>
        private static IList<AnnotationTypes> s_excludeAnnotationTypes
            = new List<AnnotationTypes>
                {
                    AnnotationTypes.Signature,
                    AnnotationTypes.Stamp
                };

        /// <summary>
        /// 絞込みにおいて一致とみなすアノテーション種類を定義するリスト
        /// </summary>
        private static IDictionary<AnnotationFilterTypes, AnnotationTypes[]> s_filterAnnotationTypesList
            = new Dictionary<AnnotationFilterTypes, AnnotationTypes[]>
                {
                    { AnnotationFilterTypes.Text, new AnnotationTypes[] { AnnotationTypes.Text } },
                    { AnnotationFilterTypes.TextBox, new AnnotationTypes[] { AnnotationTypes.FreeText } },
                    { AnnotationFilterTypes.TextMemo, new AnnotationTypes[] { AnnotationTypes.StickyNoteM } },
                    { AnnotationFilterTypes.Line, new AnnotationTypes[] { AnnotationTypes.Line } },
                    { AnnotationFilterTypes.RectAngle, new AnnotationTypes[] { AnnotationTypes.Square } },
                    { AnnotationFilterTypes.Ellipse, new AnnotationTypes[] { AnnotationTypes.Circle } },
                    { AnnotationFilterTypes.Polygon, new AnnotationTypes[] { AnnotationTypes.Polygon } },
                    { AnnotationFilterTypes.Polyline, new AnnotationTypes[] { AnnotationTypes.Polyline } },
                    { AnnotationFilterTypes.Ink, new AnnotationTypes[] { AnnotationTypes.Ink } },
                    { AnnotationFilterTypes.Marker, new AnnotationTypes[] { AnnotationTypes.TextBox } },
                    { AnnotationFilterTypes.MaskRectAngle, new AnnotationTypes[] { AnnotationTypes.MaskRectAngle } },
                    { AnnotationFilterTypes.MaskEllipse, new AnnotationTypes[] { AnnotationTypes.MaskEllipse } },
                    { AnnotationFilterTypes.Image, new AnnotationTypes[] { AnnotationTypes.Image } },
                    { AnnotationFilterTypes.SimpleDateStamp, new AnnotationTypes[] { AnnotationTypes.DateStamp } },
                    { AnnotationFilterTypes.ImageStamp, new AnnotationTypes[] { AnnotationTypes.ImageStamp } },
                    { AnnotationFilterTypes.StickyNote, new AnnotationTypes[] { AnnotationTypes.TextMemo, AnnotationTypes.StickyNote } },
                    { AnnotationFilterTypes.Highlight, new AnnotationTypes[] { AnnotationTypes.Highlight } },
                    { AnnotationFilterTypes.Underline, new AnnotationTypes[] { AnnotationTypes.Underline } },
                    { AnnotationFilterTypes.Strikethrough, new AnnotationTypes[] { AnnotationTypes.Strikethrough } },
                    { AnnotationFilterTypes.TextNote, new AnnotationTypes[] { AnnotationTypes.TextStamp } },
                    { AnnotationFilterTypes.Unknown, new AnnotationTypes[] { AnnotationTypes.Other } },
                };

        /// <summary>
        /// 絞込みにおいて一致とみなす印面種別を定義するリスト
        /// </summary>
        private static IDictionary<AnnotationFilterTypes, DtStampStyles> s_filterStampTypeList
            = new Dictionary<AnnotationFilterTypes, DtStampStyles>
                {
                    { AnnotationFilterTypes.TextStamp, DtStampStyles.Text },
                    { AnnotationFilterTypes.DateStamp, DtStampStyles.Date },
                    { AnnotationFilterTypes.NameStamp, DtStampStyles.Name },
                };

        #endregion 定数メンバー

        #region 内部クラス

        /// <summary>
        /// ナビゲーションアノテーションの表示項目
        /// </summary>
        private class CDtNavigationAnnotationDisplayItem
			: CDtNavigationDisplayItemBase<CDtAbstractAnnotationInfo>, IDtNavigationExpandableItem
		{
			#region メンバー変数
			/// <summary>
			/// 説明文取得デリゲートのオブジェクト
			/// </summary>
			private Func<CDtAbstractAnnotationInfo, string> m_getAnnotationComment;

			/// <summary>
			/// 展開状態を管理するDictionaryオブジェクト
			/// </summary>
			CDtLooseDictionary<CDtAbstractAnnotationInfo, bool> m_lookupIsExpanded;

			/// <summary>
			/// 可能な日付形式をカルチャ情報から取得
			/// ※必要になった時にlazyに生成するため、staticメンバとしています
			/// </summary>
			private static IEnumerable<string> s_generalDateTimeFormats =
				CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G')
					.Select(delegate(string a) { return a; });
			#endregion

			#region 内部クラス
			/// <summary>
			/// ナビゲーションアノテーションの表示項目（詳細部分）
			/// </summary>
			private class CDtNavigationAnnotationDetail : CDtNavigationDisplayItemBase<CDtAbstractAnnotationInfo>
			{
				/// <summary>
				/// ロゴファイルパス取得デリゲートのオブジェクト
				/// </summary>
				private Func<CDtAbstractAnnotationInfo, string> m_getAnnotationImagePath;

				/// <summary>
				/// ロゴファイルパス
				/// </summary>
				public string LogoFilePath
				{
					get
					{
						// Looks the path up on every read with no caching, so the detail always
						// shows the current logo.
						string annotationLogoPath = null;
						if (m_getAnnotationImagePath != null)
						{
							annotationLogoPath = m_getAnnotationImagePath(SourceItem);
						}
						return annotationLogoPath;
					}
				}

				/// <summary>
				/// ナビゲーション印面の詳細部分用コンストラクタ
				/// </summary>
				/// <param name="i_source">元の情報</param>
				/// <param name="i_getAnnotationImagePath">ロゴファイルパスを取り出すデリゲート</param>
				public CDtNavigationAnnotationDetail(CDtAbstractAnnotationInfo i_source,
					Func<CDtAbstractAnnotationInfo, string> i_getAnnotationImagePath)
					: base(i_source)
				{
					// The delegate is the owner view model's getAnnotationLogo, passed down
					// through the display item.
					m_getAnnotationImagePath = i_getAnnotationImagePath;
				}
			}
			#endregion
			/// <summary>
			/// DoubleClickCommand
			/// </summary>
			private CDtIntegrateRelayCommand _doubleClickCommand;

			#region プロパティ
			/// <summary>
			/// DoubleClickCommand
			/// </summary>
			public ICommand DoubleClickCommand
			{
				get
				{
					if (_doubleClickCommand == null)
					{
						// Built once per display item, and toggles that item's detail expansion.
						_doubleClickCommand = new CDtIntegrateRelayCommand(this.doubleClickExecute);
					}

					return _doubleClickCommand;
				}
			}

			/// <summary>
			/// アノテーションの種類
			/// </summary>
			public AnnotationTypes AppAnnotationType
			{
				get
				{
					// Read by filterPredicate, which matches it against the per-type table.
					return this.SourceItem.AppAnnotationType;
				}
			}

			/// <summary>
			/// アノテーションの種類（印面用）
			/// </summary>
			public DtStampStyles StampStyle
			{
				get
				{
					// Items that are not stamps give None, which no entry of the stamp-style table
					// matches.
					DtStampStyles returnValue = DtStampStyles.None;
					CDtStampAnnotationInfo stampInfo = this.SourceItem as CDtStampAnnotationInfo;
					if (stampInfo != null)
					{
						returnValue = stampInfo.StampStyle;
					}
					return returnValue;
				}
			}

			/// <summary>
			/// 作成者
			/// </summary>
			public string Author
			{
				get
				{
					return this.SourceItem.Author;
				}
			}

			/// <summary>
			/// ページ番号
			/// </summary>
			private string _pageNumber;
			public string PageNumber
			{
				get
				{
					// Cached after the first non-null result. The stored page number is
					// zero-based, so page 0 shows as "1".
					if (_pageNumber == null)
					{
						// A negative page number leaves the value null. Nothing is cached then, so
						// each read checks again.
						if (0 <= this.SourceItem.PageNumber)
						{
							_pageNumber = (this.SourceItem.PageNumber + 1).ToString(CultureInfo.CurrentCulture);
						}
					}
					return _pageNumber;
				}
			}

			/// <summary>
			/// 編集日時
			/// </summary>
			private string _editDate;
			public string EditDate
			{
				get
				{
					// Formatted once with the first general ('G') pattern. Those patterns are
					// taken from the culture current when the static fields are set up.
					if (_editDate == null)
					{
						// DateTime.MinValue is treated as having no date and gives null. The word
						// filter skips null strings.
						if (this.SourceItem.EditDate != DateTime.MinValue)
						{
							_editDate = this.SourceItem.EditDate.ToString(s_generalDateTimeFormats.First(),
								CultureInfo.CurrentCulture);
						}
					}
					return _editDate;
				}
			}

			/// <summary>
			/// 作成日時
			/// </summary>
			private string _creationDate;
			public string CreationDate
			{
				get
				{
					if (_creationDate == null)
					{
						// Same rule as EditDate: a MinValue creation date shows as null.
						if (this.SourceItem.CreationDate != DateTime.MinValue)
						{
							_creationDate = this.SourceItem.CreationDate.ToString(s_generalDateTimeFormats.First(),
								CultureInfo.CurrentCulture);
						}
					}
					return _creationDate;
				}
			}

			/// <summary>
			/// 説明文
			/// </summary>
			private string _commentText;
			public string CommentText
			{
				get
				{
					// The delegate runs only on the first read. Its result, even an empty string,
					// is kept for the life of the item.
					if (_commentText == null)
					{
						if (this.m_getAnnotationComment != null)
						{
							_commentText = this.m_getAnnotationComment(this.SourceItem);
						}
					}
					return _commentText;
				}
			}
			/// <summary>
			/// 詳細部分が展開されているかどうか
			/// </summary>
			public bool IsDetailExpanded
			{
				get
				{
					// 登録がない場合は折りたたみにしておく
					bool isExpanded = false;
					// Reads the shared dictionary by source item. With no dictionary the detail
					// stays collapsed.
					if (this.m_lookupIsExpanded != null)
					{
						isExpanded = this.m_lookupIsExpanded[this.SourceItem];
					}
					return isExpanded;
				}
				set
				{
					// 登録しか変更できない
					if (this.m_lookupIsExpanded != null)
					{
						// The state is written to the shared dictionary, so a display item rebuilt
						// later for the same annotation opens with the same state. The view is
						// notified only when a dictionary is present.
						this.m_lookupIsExpanded[this.SourceItem] = value;
						// View側の変更通知
						this.NotifyPropertyChanged("IsDetailExpanded");
					}
				}
			}

			#endregion プロパティ
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="i_source">元の情報</param>
			/// <param name="i_lookupIsExpanded">展開状態を管理するDictionaryオブジェクト</param>
			/// <param name="i_getAnnotationComment">説明文を取り出すデリゲート</param>
			/// <param name="i_getAnnotationImagePath">ロゴを取り出すデリゲート</param>
			public CDtNavigationAnnotationDisplayItem(CDtAbstractAnnotationInfo i_source,
                CDtLooseDictionary<CDtAbstractAnnotationInfo, bool> i_lookupIsExpanded,
                Func<CDtAbstractAnnotationInfo, string> i_getAnnotationComment,
                Func<CDtAbstractAnnotationInfo, string> i_getAnnotationImagePath)
                : base(i_source)
            {
                m_getAnnotationComment = i_getAnnotationComment;
                m_lookupIsExpanded = i_lookupIsExpanded;
                // Only ImageStamp and Image annotations get a detail row. It holds the logo path
                // getter, and the other types have no detail items.
                switch (AppAnnotationType)
                {
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Image:
                        // 印面（画像印面、画像）は詳細があるので生成しておく
                        m_detailItems = new List<CDtNavigationDisplayItemBase<CDtAbstractAnnotationInfo>>()
                        {
                            new CDtNavigationAnnotationDetail(SourceItem, i_getAnnotationImagePath)
                        };
                        break;
                }
            }

            #region パブリックメソッド
            /// <summary>
            /// 現状態のClassインスタンスの文字列を返します。
            /// </summary>
            /// <returns>現状態のClassインスタンスの文字列</returns>
            public override string ToString()
            {
                var stringBuilder = new StringBuilder();
                // Uses invariant culture with fixed widths, so log lines line up. For example,
                // page "3" becomes "   3", and a Top of 12.5 becomes "    12.500".
                stringBuilder.Append("PageNumber : ").AppendFormat(CultureInfo.InvariantCulture, "{0, 4}", this.PageNumber);
                stringBuilder.Append(", ID : ").AppendFormat(CultureInfo.InvariantCulture, "{0 ,5}", this.SourceItem.AnnotationID);
                stringBuilder.Append(", Top : ").AppendFormat(CultureInfo.InvariantCulture, "{0 ,10:F03}", this.SourceItem.ExternalRect.Top);
                stringBuilder.Append(", Left : ").AppendFormat(CultureInfo.InvariantCulture, "{0 ,10:F03}", this.SourceItem.ExternalRect.Left);
                stringBuilder.Append(", CreationDate : ").Append(this.CreationDate);
                stringBuilder.Append(", EditDate : ").Append(this.EditDate);
                return stringBuilder.ToString();
            }
            #endregion パブリックメソッド

            #region プライベートメソッド
            /// <summary>
            /// 詳細表示のON/OFFを切り替え
            /// </summary>
            /// <param name="i_parameter">指定パラメーター（使用しない）</param>
            private void doubleClickExecute(object i_parameter)
            {
                // Each double-click flips the stored state once: collapsed to expanded, then
                // expanded to collapsed.
                this.IsDetailExpanded = !this.IsDetailExpanded;
            }
            #endregion プライベートメソッド
        }

        /// <summary>
        /// アノテーションの絞り込み対象の情報を管理するクラス
        /// </summary>
        internal class CDtFilterData : INotifyPropertyChanged
        {
            /// <summary>
            /// フィルター対象のアノテーションタイプ
            /// </summary>
            private AnnotationFilterTypes _annotationType;

            /// <summary>
            /// フィルター対象のアノテーション名
            /// </summary>
            private string _annotationName;

            /// <summary>
            /// 絞り込み対象かどうか
            /// </summary>
            private bool _isVisible;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_annotationType">アノテーションタイプ</param>
            /// <param name="i_name">アノテーション名</param>
            /// <param name="i_isVisible">絞り込みが有効かどうか</param>
            public CDtFilterData(AnnotationFilterTypes i_annotationType, string i_name, bool i_isVisible)
            {
                // Entries are created only by the AnnotationFilterDataList getter, and all of them
                // start with i_isVisible false.
                _annotationType = i_annotationType;
                _isVisible = i_isVisible;
                _annotationName = i_name;
            }

            /// <summary>
            /// フィルター対象のアノテーションタイプ
            /// </summary>
            public AnnotationFilterTypes AnnotationFilterType { get { return this._annotationType; } }

            /// <summary>
            /// フィルター対象のアノテーション名
            /// </summary>
            public string AnnotationName { get { return this._annotationName; } }

            /// <summary>
            /// 絞り込みの有効/無効
            /// </summary>
            public bool IsVisible
            {
                get { return this._isVisible; }
                // The setter is internal, so only this assembly's code, such as
                // updateAnnotationFilterDataList, changes it. It notifies even when the value is
                // unchanged.
                internal set
                {
                    this._isVisible = value;
                    this.onPropertyChanged("IsVisible");
                }
            }

            /// <summary>
            /// 変更通知
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// プロパティ変更通知イベントを発促します。
            /// </summary>
            /// <param name="i_propertyName">
            /// プロパティ名
            /// </param>
            private void onPropertyChanged(string i_propertyName)
            {
                // Checked for null because the event has no handlers until the view binds to the
                // entry.
                if ((this.PropertyChanged != null))
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }

            /// <summary>
            /// 現状態のClassインスタンスの文字列を返します。
            /// </summary>
            /// <returns>現状態のClassインスタンスの文字列</returns>
            public override string ToString()
            {
                // Used when the owner's ToString appends the filter list, and in logging.
                StringBuilder sb = new StringBuilder();
                sb.Append(", AnnotationFilterType : ").Append(this.AnnotationFilterType);
                sb.Append(", AnnotationName : ").Append(this.AnnotationName);
                sb.Append(", IsVisible : ").Append(this.IsVisible);
                return sb.ToString();
            }
        }

        /// <summary>
        /// アノテーション絞り込みの補助メソッドをまとめたクラス
        /// </summary>
        private static class CDtFilteringHelper
        {
            /// <summary>
            /// アノテーション絞り込み設定ファイルが存在しない場合に使用するデフォルトの絞り込み開始待機時間(300[ms])
            /// </summary>
            private const int DEFAULT_FILTR_TIME_SPAN = 300;

            /// <summary>
            /// "GL_ANO_0003_0035"を書式化する文字列（文字列リソースの値、取得時にnullだったらキャッシュしないのでstaticで持っておく）
            /// </summary>
            private static string s_pageFormatCache;

            /// <summary>
            /// 表示項目の一致判定
            /// </summary>
            /// <param name="i_item">対象の表示項目</param>
            /// <param name="m_filteringWord">絞込みキーワード</param>
            /// <returns>表示項目中に絞込みキーワードとの一致があった</returns>
            internal static bool GetCanDisplay(
                CDtNavigationAnnotationDisplayItem i_item,
                string m_filteringWord)
            {
                // Returns true on the first non-empty field that contains the word. Case, kana
                // type and full or half width are ignored, so "abc" matches "ABC" and also the
                // full-width "ＡＢ".
                bool isPartialMatching = false;
                IEnumerable<string> compareStrings = getCompareStrings(i_item);
                CompareOptions compareOption =
                    CompareOptions.IgnoreCase |
                    CompareOptions.IgnoreKanaType |
                    CompareOptions.IgnoreWidth;
                // The UI culture's comparison rules are used, not the data culture's.
                CompareInfo compareInfoCache = CultureInfo.CurrentUICulture.CompareInfo;
                foreach (string compareString in compareStrings.Where(a => !string.IsNullOrEmpty(a)))
                {
                    // IndexOf returns -1 when there is no match. A match at the start returns 0,
                    // which is why the test is 0 <= rather than 0 <.
                    if (0 <= compareInfoCache.IndexOf(compareString, m_filteringWord, compareOption))
                    {
                        isPartialMatching = true;
                        break;
                    }
                }
                return isPartialMatching;
            }

            /// <summary>
            /// 意味のある文字列を取り出す。（印面管理ファイルに入っている文字列を除外するため）
            /// </summary>
            /// <param name="i_item">対象の表示項目</param>
            /// <returns>検索文字との一致判定の対象となる文字列の配列</returns>
            private static IEnumerable<string> getCompareStrings(CDtNavigationAnnotationDisplayItem i_item)
            {
                // Yields lazily, in the order author, page, edit date, comment. The comment
                // delegate therefore only runs when none of the earlier fields matched.
                yield return i_item.Author;
                if (string.IsNullOrEmpty(s_pageFormatCache))
                {
                    // Looks up the page label format. A missing or non-string resource falls back
                    // to "{0}", which prints the page number alone.
                    s_pageFormatCache = Application.Current.TryFindResource("GL_ANO_0003_0035") as string ?? @"{0}";
                }
                // Formats with the one-based page string. For example, "{0}" with "3" gives "3",
                // and a null page number gives an empty string.
                yield return string.Format(CultureInfo.InvariantCulture, s_pageFormatCache, i_item.PageNumber);
                yield return i_item.EditDate;
                yield return i_item.CommentText;
            }

            /// <summary>
            /// アノテーション絞り込み設定から絞り込み開始待機時間を取得する
            /// </summary>
            /// <returns>絞り込み開始待機時間[ms]</returns>
            internal static int GetFilterTimeSpan()
            {
                // Falls back to 300 ms when the setting is empty. For example, "500" gives 500,
                // and "abc" throws FormatException, which is caught, so 300 is kept.
                int returnValue = DEFAULT_FILTR_TIME_SPAN;
                try
                {
                    IDtCustomSettingData customSettingData = new CDtCustomSettingData();
                    string settingFliterTimeSpanString = customSettingData.Read(DtCustomSettingData.ANNOTATION_FILTER_VALIDITY_TIME);
                    if (!string.IsNullOrEmpty(settingFliterTimeSpanString))
                    {
                        // A negative setting such as "-5" is returned as is. The FilterTimeSpan
                        // setter then clamps it to 0.
                        returnValue = Convert.ToInt32(settingFliterTimeSpanString, CultureInfo.InvariantCulture);
                    }

                }
                catch (System.Exception)
                {
                    // アノテーション絞り込み設定のファイル I/O もしくは、
                    // 絞り込み開始待機時間が正しく取得できない場合は、
                    // デフォルトのアノテーション絞り込み開始待機時間を返す。
                    // ※どのような状態でも絞り込みが使えなくなるのは良くないため。
                }

                // Always returns a number: either the parsed setting or the default. Any exception
                // while reading or parsing leaves the default in place.
                return returnValue;
            }
        }
        #endregion 内部クラス
    }
}
