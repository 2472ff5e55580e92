/*
 * Backs the object palette panel of the annotation editor. It exposes lazily created commands for
 * the load event, double-clicks on add buttons and drag-and-drop into the favorites area. It holds
 * the expanded state of five palette groups, which is read from the settings store on the first
 * load. It also computes the palette's allowed height range from the live visual tree. The status
 * view model and the work pane view model are passed in by the constructor. The favorites drop and
 * continuous-insert mode are delegated to them. Dispose releases the work pane view model and
 * drops the status view model reference.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    using MessageResult = Selnevel.elroVo.Library.UI.DtMessageResult;


    /// <summary>
    /// Notifies bound views through NotifyPropertyChanged from CDtViewModelBase and owns the work
    /// pane operation view model for disposal.
    /// </summary>
    internal class CDtObjectPalletViewModel : CDtViewModelBase, IDisposable
    {
        #region Constant
        /// <summary>
        /// コンテンツのオフセット
        /// </summary>
        private const double CONTENTS_OFFSET = 5;
        #endregion 

        #region Field
        /// <summary>
        /// DisposeFlag
        /// </summary>
        private Boolean m_disposed;

        /// <summary>
        /// 開閉状態パラメータ読み込みフラグ
        /// </summary>
        private bool m_isExpandedConfigurationDataLoaded;

        /// <summary> 追加ボタン ダブルクリックイベントに割り当てるコマンド </summary>
        ICommand _addAnnotationButtonDoubleClickCommand;

        /// <summary> お気に入り エリアのドラッグ・ドロップに使うコマンド </summary>
        ICommand _favoriteDragDropCommand;

        /// <summary>Annotation編集データViewModel</summary>
        CDtAnnotationStatusViewModel _annotationStatusViewModel;

        /// <summary>作業領域操作ViewModel</summary>
        CDtPrepareWorkPaneOperationViewModel _prepareWorkPaneOperationViewModel;

        /// <summary> 「選択」エリアが展開されているかどうかの状態 </summary>
        Boolean? _isSelectGroupExpanded;

        /// <summary> 「オブジェクト」エリアが展開されているかどうかの状態 </summary>
        Boolean? _isObjectGroupExpanded;

        /// <summary> 「スタンプ」エリアが展開されているかどうかの状態 </summary>
        Boolean? _isStampGroupExpanded;

        /// <summary> 「手書き文字」エリアが展開されているかどうかの状態 </summary>
        Boolean? _isManuscriptTextGroupExpanded;

        /// <summary> 「お気に入り」エリアが展開されているかどうかの状態 </summary>
        Boolean? _isFavoriteGroupExpanded;

        /// <summary> オブジェクトパレットボーダーの幅 </summary>
        Thickness _objectPalletBorderThickness;

        /// <summary>
        /// オブジェクトパレットの最小サイズ(デフォルトは 改良前と同じとする)
        /// </summary>
        private double _objectPalletMinHeight = Double.NaN;

        /// <summary>
        /// オブジェクトパレットの最大サイズ(デフォルトは 改良前と同じとする)
        /// </summary>
        private double _objectPalletMaxHeight = Double.NaN;

        /// <summary> 「ロード」ボタンに割り当てるコマンド </summary>
        CDtIntegrateRelayCommand _loadedCommand;
        #endregion

        #region Bind Target Propertys

        /// <summary> 追加ボタン ダブルクリックイベントに割り当てるコマンド（読み込み専用）
        /// </summary>
        public ICommand AddAnnotationButtonDoubleClickCommand
        {
            get
            {
                // Created on first access and reused afterwards; this relay command has no
                // can-execute check, so double-clicks are always accepted.
                if (_addAnnotationButtonDoubleClickCommand == null)
                {
                    _addAnnotationButtonDoubleClickCommand =
                      new CDtIntegrateRelayCommand(addAnnotationButtonDoubleClickExecute);
                }
                return _addAnnotationButtonDoubleClickCommand;
            }
        }

        /// <summary> お気に入り エリアのドラッグ・ドロップに使うコマンド（読み込み専用）
        /// </summary>
        public ICommand FavoriteDragDropCommand
        {
            get
            {
                if (_favoriteDragDropCommand == null)
                {
                    // The first read needs a non-null status view model, because its
                    // ParameterForRelayCommandCanExecute is passed to the command alongside the
                    // execute and can-execute handlers.
                    _favoriteDragDropCommand =
                      new CDtIntegrateRelayCommand(
                        favoriteDragDropExcute, canFavoriteDragDropExecute,
                        _annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }
                return _favoriteDragDropCommand;
            }
        }

        /// <summary>
        /// Annotation編集データViewModel
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return _annotationStatusViewModel;
            }
        }

        /// <summary>
        /// 作業領域操作ViewModel
        /// </summary>
        public CDtPrepareWorkPaneOperationViewModel PrepareWorkPaneOperationViewModel
        {
            get
            {
                return _prepareWorkPaneOperationViewModel;
            }
        }

        /// <summary> 「選択」エリアが展開されているかどうかの状態 </summary>
        public Boolean? IsSelectGroupExpanded
        {
            get
            {
                return _isSelectGroupExpanded;
            }
            set
            {
                // A null assignment is ignored, so the group starts as null until
                // readIsExpandedSetting runs and afterwards only switches between true and false.
                // The same rule holds for the other four group properties.
                if (_isSelectGroupExpanded != value)
                {
                    if ((value != null) && value.HasValue)
                    {
                        _isSelectGroupExpanded = value;
                        NotifyPropertyChanged("IsSelectGroupExpanded");
                    }
                }
            }
        }

        /// <summary> 「オブジェクト」エリアが展開されているかどうかの状態 </summary>
        public Boolean? IsObjectGroupExpanded
        {
            get
            {
                return _isObjectGroupExpanded;
            }
            set
            {
                // Same null-ignoring rule as IsSelectGroupExpanded.
                if (_isObjectGroupExpanded != value)
                {
                    if ((value != null) && value.HasValue)
                    {
                        _isObjectGroupExpanded = value;
                        NotifyPropertyChanged("IsObjectGroupExpanded");
                    }
                }
            }
        }

        /// <summary> 「スタンプ」エリアが展開されているかどうかの状態 </summary>
        public Boolean? IsStampGroupExpanded
        {
            get
            {
                return _isStampGroupExpanded;
            }
            set
            {
                // Same null-ignoring rule as IsSelectGroupExpanded.
                if (_isStampGroupExpanded != value)
                {
                    if ((value != null) && value.HasValue)
                    {
                        _isStampGroupExpanded = value;
                        NotifyPropertyChanged("IsStampGroupExpanded");
                    }
                }
            }
        }

        /// <summary> 「手書き文字」エリアが展開されているかどうかの状態 </summary>
        public Boolean? IsManuscriptTextGroupExpanded
        {
            get
            {
                return _isManuscriptTextGroupExpanded;
            }
            set
            {
                // Same null-ignoring rule as IsSelectGroupExpanded.
                if (_isManuscriptTextGroupExpanded != value)
                {
                    if ((value != null) && value.HasValue)
                    {
                        _isManuscriptTextGroupExpanded = value;
                        NotifyPropertyChanged("IsManuscriptTextGroupExpanded");
                    }
                }
            }
        }

        /// <summary> 「お気に入り」エリアが展開されているかどうかの状態 </summary>
        public Boolean? IsFavoriteGroupExpanded
        {
            get
            {
                return _isFavoriteGroupExpanded;
            }
            set
            {
                // Same null-ignoring rule as IsSelectGroupExpanded.
                if (_isFavoriteGroupExpanded != value)
                {
                    if ((value != null) && value.HasValue)
                    {
                        _isFavoriteGroupExpanded = value;
                        NotifyPropertyChanged("IsFavoriteGroupExpanded");
                    }
                }
            }
        }

        /// <summary>
        /// オブジェクトパレットの最小高さを取得／設定する
        /// </summary>
        public Double ObjectPalletMinHeight
        {
            get { return _objectPalletMinHeight; }
            set
            {
                // Assigning an equal value raises no notification.
                if (_objectPalletMinHeight != value)
                {
                    _objectPalletMinHeight = value;
                    NotifyPropertyChanged("ObjectPalletMinHeight");
                }
            }
        }

        /// <summary>
        /// オブジェクトパレットの最大高さを取得／設定する
        /// </summary>
        public Double ObjectPalletMaxHeight
        {
            get { return _objectPalletMaxHeight; }
            set
            {
                if (_objectPalletMaxHeight != value)
                {
                    _objectPalletMaxHeight = value;
                    NotifyPropertyChanged("ObjectPalletMaxHeight");
                }
            }
        }

        /// <summary> オブジェクトパレットセットボーダーの幅を取得／設定する </summary>
        public Thickness ObjectPalletBorderThickness
        {
            get
            {
                return _objectPalletBorderThickness;
            }
            set
            {
                // Thickness compares all four sides, so a change to any one side raises the
                // notification; GetHeightRange reads only Top and Bottom.
                if (_objectPalletBorderThickness != value)
                {
                    _objectPalletBorderThickness = value;
                    NotifyPropertyChanged("ObjectPalletBorderThickness");
                }
            }
        }

        #endregion Bind Target Propertys

        #region Constructor
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtObjectPalletViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_statusViewModel">Annotation編集データViewModel</param>
        /// <param name="i_prepareWorkPaneOperationViewModel">作業領域操作ViewModel</param>
        internal CDtObjectPalletViewModel(
          CDtAnnotationStatusViewModel i_statusViewModel,
          CDtPrepareWorkPaneOperationViewModel i_prepareWorkPaneOperationViewModel)
            : this()
        {
            // Both view models are kept as given without null checks; the private parameterless
            // constructor leaves them null.
            _annotationStatusViewModel = i_statusViewModel;
            _prepareWorkPaneOperationViewModel = i_prepareWorkPaneOperationViewModel;
        }
        #endregion Constructor

        #region Load Overwrite Command Property Implemention

        /// <summary> 「ロード」ボタンに割り当てるコマンド（読み込み専用）</summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // Built once, on first access, and bound to loadedExecute.
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedExecute, false);
                }
                return _loadedCommand;
            }
        }
        #endregion Load Overwrite Command Property Implemention 

        #region Load Overwrite Command Excute Implemention
        /// <summary>
        /// ロード時処理
        /// </summary>
        /// <param name="i_parameter">Relay イベント引数</param>
        private void loadedExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                  GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "i_parameter={0}", i_parameter);

                // 初回出力時のみ
                if (m_isExpandedConfigurationDataLoaded != true)
                {
                    readIsExpandedSetting();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                  GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion Load Overwrite Command Excute Implemention 

        #region Function

        /// <summary>
        /// オブジェクトパレットの高さに対する値の取得
        /// </summary>
        /// <param name="i_element">領域の高さを求めるUIエレメント</param>
        /// <returns>領域の高さ</returns>
        internal CDtRange GetHeightRange(DependencyObject i_element)
        {
            CDtRange returnRange = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                 GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                  string.Empty, null);
                //作成時最小高さ
                double rangeMinimumHeight = 0;
                //作成時最大高さ
                double rangeMaximumHeight = 0;
                // The grid is looked up by name from the given element. Its fifth child, at index
                // 4, must be the favorites ContentControl, because the next statement casts it and
                // later code dereferences it.
                Grid objectPalletGrid = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Grid>(
                  i_element, "ObjectPalletGrid");

                //お気に入りエリアオブジェクトの取得
                ContentControl favoriteContentControl =
                  objectPalletGrid.Children[4] as ContentControl;

                // Only an expanded favorites area adds list-based height to the minimum and
                // maximum; when collapsed both stay 0 apart from the header added below.
                if (IsFavoriteGroupExpanded == true)
                {
                    #region 最大最小値取得

                    //お気に入りのアイテム取得
                    ListView favoriteListView =
                      CDtCommonUIControlsUtility.
                      FindDependencyObjectFromChild<ListView>(favoriteContentControl);

                    // Without a ListView the whole block is skipped, so neither margin, expander
                    // padding nor CONTENTS_OFFSET is added.
                    if (favoriteListView!=null)
                    {
                        // The first generated item container serves as the size reference for all
                        // favorites. It is null when the list is empty or the container has not
                        // been generated yet.
                        DependencyObject favoriteObje = favoriteListView.
                            ItemContainerGenerator.ContainerFromIndex(0);
                        //あるサイズのFav,のサイズが取れない
                        //最大最小はListView押し出しのWrapPanelのサイズ
                        FrameworkElement referenceItem = null;
                        WrapPanel referenceWrapPanel = null;
                        //取得出来ている。
                        if (favoriteObje != null)
                        {
                            referenceItem = favoriteObje as FrameworkElement;
                            // The WrapPanel is searched upward from that container, so it is the
                            // panel that actually lays out the items.
                            referenceWrapPanel = CDtCommonUIControlsUtility.
                                FindDependencyObjectFromParent<WrapPanel>(favoriteObje);
                        }

                        // The minimum is room for two items, and the maximum extra is what the
                        // panel holds beyond that. For example, an item 40 high gives 80; a panel
                        // 300 high gives minimum 80 and maximum 220; a panel only 60 high gives
                        // minimum 60 and maximum 0.
                        double referenceHeight = 0;
                        //WrapPanelがある時、かつ最小が取得できている。
                        if (referenceWrapPanel != null && referenceItem != null)
                        {

                            //2アイテム入る高さを計算
                            referenceHeight = referenceItem.ActualHeight * 2;

                            //WrapPanelがある時 得られた最大が最小アイテムの2倍より大きい
                            if (referenceWrapPanel.ActualHeight > referenceHeight)
                            {
                                //最小最大が取れている
                                rangeMinimumHeight = referenceHeight;
                                rangeMaximumHeight =
                                  referenceWrapPanel.ActualHeight - referenceHeight;
                            }
                            else
                            {
                                //そうでない時は最小値求めるだけ
                                rangeMinimumHeight = referenceWrapPanel.ActualHeight;
                            }

                            //プラス　WrapPanelに対し、Margin取得
                            WrapPanel favoriteWrapPanel =
                              CDtCommonUIControlsUtility.FindDependencyObjectFromChild<WrapPanel>(favoriteContentControl);
                            // This WrapPanel is searched downward from the favorites control, and
                            // its vertical margin is added to the minimum only.
                            rangeMinimumHeight +=
                              favoriteWrapPanel.Margin.Top + favoriteWrapPanel.Margin.Bottom;
                        }

                        //ここまで最大、最小値ともに求めることができた。

                        //プラスお気に入り部分の expander の枠を取得しているので取得
                        object favoriteExpandSite =
                          favoriteContentControl.Template.FindName(
                            "ExpandSite", favoriteContentControl);
                        // Stays 0 unless the template has a Border named ExpandSite.
                        double favoriteExpandSiteHeight = 0;
                        if (favoriteExpandSite != null)
                        {
                            Border favoriteExpandSiteBorder = favoriteExpandSite as Border;

                            if (favoriteExpandSiteBorder != null)
                            {
                                // The Border's vertical padding plus the palette border's top and
                                // bottom thickness, both added to the minimum.
                                favoriteExpandSiteHeight =
                                favoriteExpandSiteBorder.Padding.Top + favoriteExpandSiteBorder.Padding.Bottom +
                                ObjectPalletBorderThickness.Top + ObjectPalletBorderThickness.Bottom;
                            }
                        }

                        //高さ加算
                        rangeMinimumHeight += favoriteExpandSiteHeight;
                        // Added whenever the ListView was found, even when no reference item
                        // existed and the two-item part stayed 0.
                        rangeMinimumHeight += CONTENTS_OFFSET;
                    }

                    #endregion
                }
                //お気に入りのヘッダーの取得
                if (favoriteContentControl.Visibility == Visibility.Visible)
                {
                    // The header height is added whenever the favorites control is visible,
                    // whether its list is expanded or not. It is taken from a RowDefinition named
                    // HeaderRow in the template and is 0 if none is found.
                    object favoriteHeader =
                    favoriteContentControl.Template.
                    FindName("HeaderRow", favoriteContentControl);
                    double favoriteHeaderHeight = 0;
                    if (favoriteHeader != null)
                    {
                        RowDefinition favoriteHeaderRow = favoriteHeader as RowDefinition;
                        if (favoriteHeaderRow != null)
                        {
                            favoriteHeaderHeight = favoriteHeaderRow.ActualHeight;
                        }
                    }

                    rangeMinimumHeight += favoriteHeaderHeight;
                }

                // The four other group expanders are found by name. Their ActualHeight includes
                // their content when expanded, so each one adds its full current height to the
                // minimum.
                Expander objectPalletSelectExpander =
                  CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Expander>(
                    objectPalletGrid, "SelectGroupExpander");

                //オブジェクトパレットのオブジェクトExpanderを取得
                Expander objectPalletObjectExpander =
                  CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Expander>(
                    objectPalletGrid, "ObjectGroupExpander");

                Expander objectPalletStampExpander =
                  CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Expander>(
                    objectPalletGrid, "StampGroupExpander");

                Expander objectPalletManuscriptTextExpander =
                  CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Expander>(
                    objectPalletGrid, "ManuscriptTextGroupExpander");

                //ヘッダをふくめた領域の算出
                returnRange = new CDtRange();
                // For example, expander heights summing to 300 and a rangeMinimumHeight of 120
                // give Min 420; with rangeMaximumHeight 220, Max becomes 640.
                returnRange.Min =
                  objectPalletSelectExpander.ActualHeight +
                  objectPalletObjectExpander.ActualHeight +
                  objectPalletStampExpander.ActualHeight +
                  objectPalletManuscriptTextExpander.ActualHeight + rangeMinimumHeight;
                returnRange.Max = returnRange.Min + rangeMaximumHeight;

                //非常識な値が設定されないように調整
                if (returnRange.Max < returnRange.Min)
                {
                    // Keeps Max at least Min, so callers always get a non-inverted range.
                    returnRange.Max = returnRange.Min;
                }
            }
            finally
            {
                // Logged in finally, so if a lookup throws, the exception propagates and the
                // logged value is null.
                CDtDefines.LOGGER.LogFunctionEnd(
                 GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                 "return = {0}", returnRange);
            }

            return returnRange;
        }

        /// <summary>
        /// 「追加」ボタンのダブルクリックイベントハンドラ。
        /// ダブルクリックした際、そのボタンを連続追加モードにする。
        /// </summary>
        /// <param name="i_parameter">イベント引数（Mouse ダブルクリックイベントのもの）</param>
        private void addAnnotationButtonDoubleClickExecute(object i_parameter)
        {
            // The parameter must carry MouseButtonEventArgs, because Handled is set on it without
            // a null check at the end.
            MouseButtonEventArgs mouseButtonEventArgs =
                CDtTriggerActionUtility.GetEventArgs<MouseButtonEventArgs>(i_parameter);
            ToggleButton toggleButton =
                CDtTriggerActionUtility.GetAssociatedObject<ToggleButton>(i_parameter);

            CDtSplitButton splitButton =
                CDtTriggerActionUtility.GetAssociatedObject<CDtSplitButton>(i_parameter);

            // A plain ToggleButton takes priority; the split button is checked only when no
            // ToggleButton is associated. Either way, continuous insert is switched on only if the
            // button is already checked at the double-click.
            if (toggleButton != null)
            {
                // コンボボックスなしの単体「追加」ボタンの場合
                if (toggleButton.IsChecked == true)
                {
                    // 連続追加モードに移行
                    AnnotationStatusViewModel.AnnotationEdit.IsInsertSequence = true;
                }
            }
            else if (splitButton != null && splitButton.IsChecked == true)
            {
                // コンボボックスつきの「追加」ボタンの場合
                // 連続追加モードに移行
                AnnotationStatusViewModel.AnnotationEdit.IsInsertSequence = true;
            }

            // Marked handled in every case, checked or not, so the double-click does not continue
            // routing to other handlers.
            mouseButtonEventArgs.Handled = true;
            return;
        }

        /// <summary>
        /// 「お気に入り」ドラッグ・ドロップ処理実行。
        /// </summary>
        /// <param name="i_parameter">イベント引数（プロパティ変化イベントのもの ）</param>
        private void favoriteDragDropExcute(Object i_parameter)
        {
            // Parameters that are not CDtDragDropArgs are ignored silently.
            CDtDragDropArgs dragDropArgs = i_parameter as CDtDragDropArgs;

            if (dragDropArgs != null)
            {
                CDtFavoriteDragDropExecutor.Drop(
                    AnnotationStatusViewModel.UserDataManager.FavoriteDataManager,
                    dragDropArgs
                    );
            }
            return;
        }

        /// <summary>
        /// 「お気に入り」ドラッグ・ドロップ処理が実行可能かどうか判定
        /// </summary>
        /// <param name="i_parameter">イベント引数（プロパティ変化イベントのもの ）</param>
        /// <returns>実行可能ならtrue</returns>
        private Boolean canFavoriteDragDropExecute(Object i_parameter)
        {
            // Stays false for any parameter that is not CDtDragDropArgs; otherwise CanDrop decides
            // against the favorites data manager.
            Boolean canExecute = false;
            CDtDragDropArgs dragDropArgs = i_parameter as CDtDragDropArgs;

            if (dragDropArgs != null)
            {
                // 判定は委任
                canExecute =
                    CDtFavoriteDragDropExecutor.CanDrop(
                    AnnotationStatusViewModel.UserDataManager.FavoriteDataManager,
                    dragDropArgs
                    );
            }
            return canExecute;
        }

        /// <summary>
        ///  グループ展開状態の保持データ読込
        /// </summary>
        private void readIsExpandedSetting()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                                                        MethodInfo.GetCurrentMethod().Name, null,
                                                        null);
                // A new settings reader is created on each call; this method runs once per
                // instance, from loadedExecute.
                IDtSettingData setting = new CDtSettingData();

                // Initial values per group: Select false, the other four true. Each is then
                // replaced by the stored string read below.
                String isSelectGroupExpanded = Boolean.FalseString;
                String isObjectGroupExpanded = Boolean.TrueString;
                String isStampGroupExpanded = Boolean.TrueString;
                String isManuscriptTextGroupExpanded = Boolean.TrueString;
                String isFavoriteGroupExpanded = Boolean.TrueString;

                isSelectGroupExpanded = setting.Read(SettingDatas.IsSelectGroupExpanded);
                isObjectGroupExpanded = setting.Read(SettingDatas.IsObjectGroupExpanded);
                isStampGroupExpanded = setting.Read(SettingDatas.IsStampGroupExpanded);
                isManuscriptTextGroupExpanded = setting.Read(SettingDatas.IsManuscriptTextGroupExpanded);
                isFavoriteGroupExpanded = setting.Read(SettingDatas.IsFavoriteGroupExpanded);

                // Convert.ToBoolean returns false for a null string and throws FormatException for
                // text other than true or false. On such a failure the remaining groups are not
                // assigned and keep their previous values, which are null on the first load.
                IsSelectGroupExpanded = Convert.ToBoolean(isSelectGroupExpanded, 
                    System.Globalization.CultureInfo.InvariantCulture);
                IsObjectGroupExpanded = Convert.ToBoolean(isObjectGroupExpanded, 
                    System.Globalization.CultureInfo.InvariantCulture);
                IsStampGroupExpanded = Convert.ToBoolean(isStampGroupExpanded, 
                    System.Globalization.CultureInfo.InvariantCulture);
                IsManuscriptTextGroupExpanded = Convert.ToBoolean(isManuscriptTextGroupExpanded, 
                    System.Globalization.CultureInfo.InvariantCulture);
                IsFavoriteGroupExpanded = Convert.ToBoolean(isFavoriteGroupExpanded,
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception exc)
            {
                // Read and parse failures are only logged; the palette keeps going with the group
                // states assigned so far.
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                // Set even after a failure, so loadedExecute will not retry the read.
                m_isExpandedConfigurationDataLoaded = true;
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                                                      MethodInfo.GetCurrentMethod().Name,
                    "IsSelectGroupExpanded: {0}, IsObjectGroupExpanded: {1}, IsStampGroupExpanded: {2}, " +
                     "IsManuscriptTextGroupExpanded: {3}, IsFavoriteGroupExpanded: {4}",
                    IsSelectGroupExpanded,IsObjectGroupExpanded, IsStampGroupExpanded,
                     IsManuscriptTextGroupExpanded, IsFavoriteGroupExpanded);
            }
        }
        #endregion Function

        #region Dispose
        /// <summary>
        /// Dispose メソッド
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because all cleanup happens in Dispose(true).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposeをオーバーライド
        /// </summary>
        /// <param name="i_disposing">メモリ上の参照をクリアするかどうかフラグ</param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            // Only the explicit disposing path does work, and m_disposed turns any further call
            // into a no-op.
            if (i_disposing && !m_disposed)
            {
                //作業領域操作ViewModel廃棄
                if (PrepareWorkPaneOperationViewModel != null)
                {
                    // The work pane view model is owned here and disposed, then cleared.
                    _prepareWorkPaneOperationViewModel.Dispose();
                    _prepareWorkPaneOperationViewModel = null;
                }

                //Annotation編集データViewModel廃棄
                if (AnnotationStatusViewModel != null)
                {
                    // The status view model reference is only dropped, not disposed, so whoever
                    // created it keeps responsibility for its cleanup.
                    _annotationStatusViewModel = null;
                }
                m_disposed = true;
            }
        }
        #endregion Dispose
    }
}
