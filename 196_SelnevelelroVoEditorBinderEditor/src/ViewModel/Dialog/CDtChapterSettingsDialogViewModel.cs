using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// 章単位の印刷設定ダイアログのViewModelです。
    /// </summary>
    public class CDtChapterSettingsDialogViewModel : CDtDialogViewModelBase
    {
        #region 定数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtChapterSettingsDialogViewModel";

        /// <summary>
        /// ビューの初期化が完了したかを示すプロパティ名を表します。
        /// </summary>
        private const string PROPERTY_NAME_INITIALIZE_COMPLETE = "InitializeComplete";

        /// <summary>
        /// 機能継続可能かを示すプロパティ名を表します。
        /// </summary>
        private const string PROPERTY_NAME_IS_FUNCTIONABLE = "IsFunctionable";

        /// <summary>
        /// 印刷設定タブの表示状態を表します。
        /// </summary>
        private const string PROPERTY_NAME_PRINT_TAB_VISIBILITY = "PrintSettingsTabVisibility";

        #endregion

        #region フィールド

        /// <summary>
        /// 印刷設定を変更できるかを表します。
        /// false:できない。true:できる。
        /// </summary>
        private bool m_canEdit;

        /// <summary>
        /// 印刷設定の適用を変更できるかを表します。
        /// false:できない。true:できる。
        /// </summary>
        private bool m_canApply;

        /// <summary>
        /// ステータスのViewModelを表します。
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>
        /// 対象章のインデックスを表します。
        /// </summary>
        private int m_targetChapterIndex = -1;

        /// <summary>
        /// 印刷設定の適用対象の章のインデックスリストを表します。
        /// </summary>
        private IList<int> m_applyTargetChapterIndexList;

        /// <summary>
        /// ドキュメントのカラー設定を表します。
        /// </summary>
        private DtColorMode m_documentColorMode = DtColorMode.Color;

        #endregion

        #region 初期化プロパティ

        /// <summary>
        /// ビューの初期化が完了したかを表します。
        /// </summary>
        private bool _initializeComplete;

        /// <summary>
        /// 印刷設定タブの表示状態を表します。
        /// </summary>
        private Visibility _printSettingsTabVisibility = Visibility.Collapsed;

        /// <summary>
        /// 印刷設定コントロールデータユーティリティを取得します。
        /// </summary>
        private CDtPrintSettingsControlDataUtility _printSettingsControlDataUtility;

        /// <summary>
        /// 印刷設定で使用できる章設定キーと属性IDのテーブルを取得します。
        /// </summary>
        private IDictionary<DtBindingSourceKey, IList<DtAttribute>> _tableOfUseChapterSettingsKeyAndAttributeID;

        #endregion

        #region バインディングプロパティ

        /// <summary>
        /// 章ごとの印刷設定を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUsePaperSettings;

        /// <summary>
        /// 用紙サイズを取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _paperSize;

        /// <summary>
        /// 用紙方向を取得します。
        /// </summary>
        private CDtSelectableControlData<DtPaperOrient> _paperOrient;

        /// <summary>
        /// ページレイアウトを使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUsePageLayout;

        /// <summary>
        /// ページレイアウトを取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _pageLayout;

        /// <summary>
        /// ページレイアウト順を取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _pageLayoutOrder;

        /// <summary>
        /// 境界線を取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _borderline;

        /// <summary>
        /// 枠付き印刷を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseManuscriptSettings;

        /// <summary>
        /// 印刷範囲に合わせて拡大縮小を取得します。
        /// </summary>
        private CDtToggleButtonControlData _scaleAccordingPrintArea;

        /// <summary>
        /// 印刷範囲を取得します。
        /// </summary>
        private CDtSelectableControlData<DtPrintAreaType> _printAreaType;

        /// <summary>
        /// 割り付け順を取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _manuscriptArrange;

        /// <summary>
        /// 印刷方法を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUsePrintStyle;

        /// <summary>
        /// 印刷方法を取得します。
        /// </summary>
        private CDtToggleButtonControlData _printStyle;

        /// <summary>
        /// カラー設定を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseColorMode;

        /// <summary>
        /// カラー設定を取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _colorMode;

        /// <summary>
        /// ステープルの設定を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseStaple;

        /// <summary>
        /// ステープルを取得します。
        /// </summary>
        private CDtToggleButtonControlData _staple;

        /// <summary>
        /// 給紙段を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUsePaperSource;

        /// <summary>
        /// 給紙段を取得します。
        /// </summary>
        private CDtPrintSettingsBasicItemsControlData _paperSource;

        /// <summary>
        /// 挿入設定を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseInsertSheet;

        /// <summary>
        /// 挿入タブをつけるかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _insertTab;

        /// <summary>
        /// 挿入を行うかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _insertedSheet;

        /// <summary>
        /// 挿入面の印刷方法を取得します。
        /// </summary>
        private CDtToggleButtonControlData _insertedSheetPrintMode;

        /// <summary>
        /// ページヘッダを使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseLayuotedPageHeader;

        /// <summary>
        /// ページフッタを使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseLayuotedPageFooter;

        /// <summary>
        /// 文書ページヘッダを使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseDocumentPageHeader;

        /// <summary>
        /// 文書ページフッタを使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseDocumentPageFooter;

        /// <summary>
        /// ヘッダに印刷する設定を取得します。
        /// </summary>
        private CDtToggleButtonControlData _layoutedPageHeaderMode;

        /// <summary>
        /// フッタに印刷する設定を取得します。
        /// </summary>
        private CDtToggleButtonControlData _layoutedPageFooterMode;

        /// <summary>
        /// ヘッダに通し番号を印刷するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _layoutedPageHeaderCountMode;

        /// <summary>
        /// フッタに通し番号を印刷するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _layoutedPageFooterCountMode;

        /// <summary>
        /// ヘッダに印刷する設定を取得します。
        /// </summary>
        private CDtToggleButtonControlData _documentPageHeaderMode;

        /// <summary>
        /// フッタに印刷する設定を取得します。
        /// </summary>
        private CDtToggleButtonControlData _documentPageFooterMode;

        /// <summary>
        /// ヘッダに通し番号を印刷するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _documentPageHeaderCountMode;

        /// <summary>
        /// フッタに通し番号を印刷するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _documentPageFooterCountMode;

        /// <summary>
        /// スタンプの設定を使用するかを取得します。
        /// </summary>
        private CDtToggleButtonControlData _isUseStamp;

        /// <summary>
        /// ページスタンプ（スタンプ未割り当ての場所への印刷設定）を取得します。
        /// </summary>
        private CDtToggleButtonControlData _printPageStamp;

        #endregion

        #region コマンド

        /// <summary>
        /// チェックボックスのクリックコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _clickCheckBoxCommand;

        /// <summary>
        /// ラジオボタンのクリックコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _clickRadioButtonCommand;

        /// <summary>
        /// 章ごとの印刷設定を使用するのコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _useChapterSettingsCommand;

        /// <summary>
        /// コンボボックスの選択変更が実行されたイベントのコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _selectedChangedComboBoxCommand;

        /// <summary>
        /// ダイアログのOKボタンのクリックコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _clickOKButtonCommand;

        /// <summary>
        /// ダイアログのCloseコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _closedCommand;

        /// <summary>
        /// ダイアログの適用ボタンのクリックコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _applyCommand;

        /// <summary>
        /// ビューのLoadedコマンドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        #endregion 

        #region コンストラクタ

        /// <summary>
        /// 章単位の印刷設定ダイアログのViewModelクラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtChapterSettingsDialogViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// 章単位の印刷設定ダイアログのViewModelクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">ステータスのViewModel</param>
        public CDtChapterSettingsDialogViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            // Entry and exit logging wrap the assignment in try/finally, so the end marker is
            // written even when logging the start fails.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, "Argument1 = {0}", i_binderStatusViewModel);

                // Each command getter, every facade call and both index helpers go through this
                // field. The private parameterless constructor never assigns it, so only an
                // instance built here has a usable status view model.
                m_binderStatusViewModel = i_binderStatusViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, null);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ビューの初期化が完了したかを表します。
        /// </summary>
        public bool InitializeComplete
        {
            get
            {
                return _initializeComplete;
            }

            set
            {
                _initializeComplete = value;
                // Notifies under the constant property name. initializeData sets this to true as
                // its last step, so a binding on it sees true only after every control has been
                // filled.
                NotifyPropertyChanged(PROPERTY_NAME_INITIALIZE_COMPLETE);
            }
        }

        /// <summary>
        /// 印刷設定コントロールデータユーティリティを表します。
        /// </summary>
        private CDtPrintSettingsControlDataUtility PrintSettingsControlDataUtility
        {
            get
            {
                // Built on first read. Building it reads every control-data property through
                // createTableOfBindingSourceKeyAndControlData, which creates any control data not
                // yet made, so the utility and the public properties start out sharing the same
                // instances.
                if (_printSettingsControlDataUtility == null)
                {
                    // The utility is given two tables: binding key to attribute, and binding key
                    // to control data. It captures the instances that exist at this moment, so a
                    // control-data property replaced later through its setter is not seen by
                    // lookups such as TryConvertControlDataFromAttributeID.
                    _printSettingsControlDataUtility = new CDtPrintSettingsControlDataUtility(
                        createTableOfBindingSourceKeyAndAttributeID(),
                        createTableOfBindingSourceKeyAndControlData());
                }

                return _printSettingsControlDataUtility;
            }
        }

        /// <summary>
        /// 印刷設定で使用できる章設定キーと属性IDのテーブルを表します。
        /// </summary>
        private IDictionary<DtBindingSourceKey, IList<DtAttribute>> TableOfUseChapterSettingsKeyAndAttributeID
        {
            get
            {
                // Built once from static data and shared by initializeUseChaterSettings,
                // tryConvertAttributeIDListFromUseChapterSettingsKey and
                // tryConvertUseChapterSettingsControlDataFromAttributeID, so all three see the
                // same grouping of attributes under each "use" key.
                if (_tableOfUseChapterSettingsKeyAndAttributeID == null)
                {
                    _tableOfUseChapterSettingsKeyAndAttributeID = createTableOfUseChapterSettingsKeyAndAttributeID();
                }

                return _tableOfUseChapterSettingsKeyAndAttributeID;
            }
        }

        /// <summary>
        /// 印刷設定タブの表示状態を取得および設定します。
        /// </summary>
        public Visibility PrintSettingsTabVisibility
        {
            get
            {
                return _printSettingsTabVisibility;
            }

            set
            {
                _printSettingsTabVisibility = value;
                // initializeTabSettings sets this during initialization. The field starts as
                // Collapsed, so the tab stays hidden until Loaded has run.
                NotifyPropertyChanged(PROPERTY_NAME_PRINT_TAB_VISIBILITY);
            }
        }

        /// <summary>
        /// 章ごとの印刷設定を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUsePaperSettings
        {
            get
            {
                // Each control-data getter creates its object on first read and tags it with a
                // binding source key. That key is how the utility maps a control back to its
                // attribute or group, so the key passed here must match the one used when the
                // table is built.
                if (_isUsePaperSettings == null)
                {
                    _isUsePaperSettings = new CDtToggleButtonControlData(DtBindingSourceKey.IsUsePaperSettings);
                }

                return _isUsePaperSettings;
            }

            set
            {
                // The setter swaps the instance without any change notification. Once
                // PrintSettingsControlDataUtility has been built, the tables keep the earlier
                // instance.
                _isUsePaperSettings = value;
            }
        }

        /// <summary>
        /// 用紙サイズを取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PaperSize
        {
            get
            {
                if (_paperSize == null)
                {
                    // Paper size is a basic-items control. Its Items list is filled by
                    // updateAlternative and its selection is set by ID in updateSelection.
                    // updataPaperOrientSelection also reads Items[0] from it, so this list must be
                    // loaded before the orientation is chosen.
                    _paperSize = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PaperSize);
                }

                return _paperSize;
            }

            set
            {
                _paperSize = value;
            }
        }

        /// <summary>
        /// 用紙方向を取得および設定します。
        /// </summary>
        public CDtSelectableControlData<DtPaperOrient> PaperOrient
        {
            get
            {
                if (_paperOrient == null)
                {
                    // Unlike the basic-items controls, this selectable control holds a
                    // DtPaperOrient value in SelectedItem. updataPaperOrientSelection writes to it
                    // and getSelectedValueOfControlData reads from it directly.
                    _paperOrient = new CDtSelectableControlData<DtPaperOrient>(DtBindingSourceKey.PaperOrient);
                }

                return _paperOrient;
            }

            set
            {
                _paperOrient = value;
            }
        }

        /// <summary>
        /// ページレイアウトを使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUsePageLayout
        {
            get
            {
                if (_isUsePageLayout == null)
                {
                    _isUsePageLayout = new CDtToggleButtonControlData(DtBindingSourceKey.IsUsePageLayout);
                }

                return _isUsePageLayout;
            }

            set
            {
                _isUsePageLayout = value;
            }
        }

        /// <summary>
        /// ページレイアウトを取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PageLayout
        {
            get
            {
                if (_pageLayout == null)
                {
                    // Page layout is read back from the facade, not from this control, when
                    // updateState decides whether to show the order and borderline controls and
                    // when updateSelection optimizes the layout order.
                    _pageLayout = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PageLayout);
                }

                return _pageLayout;
            }

            set
            {
                _pageLayout = value;
            }
        }

        /// <summary>
        /// ページレイアウト順を取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PageLayoutOrder
        {
            get
            {
                if (_pageLayoutOrder == null)
                {
                    // The visibility of this control is set in updateState along with Borderline:
                    // it is collapsed for a one-up layout and shown otherwise.
                    _pageLayoutOrder = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PageLayoutOrder);
                }

                return _pageLayoutOrder;
            }

            set
            {
                _pageLayoutOrder = value;
            }
        }

        /// <summary>
        /// 境界線を取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData Borderline
        {
            get
            {
                if (_borderline == null)
                {
                    _borderline = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.Borderline);
                }

                return _borderline;
            }

            set
            {
                _borderline = value;
            }
        }

        /// <summary>
        /// 枠付き印刷を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseManuscriptSettings
        {
            get
            {
                if (_isUseManuscriptSettings == null)
                {
                    _isUseManuscriptSettings = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseManuscriptSettings);
                }

                return _isUseManuscriptSettings;
            }

            set
            {
                _isUseManuscriptSettings = value;
            }
        }

        /// <summary>
        /// 割付順を取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ManuscriptArrange
        {
            get
            {
                if (_manuscriptArrange == null)
                {
                    _manuscriptArrange = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ManuscriptArrange);
                }

                return _manuscriptArrange;
            }

            set
            {
                _manuscriptArrange = value;
            }
        }

        /// <summary>
        /// 印刷範囲に合わせて拡大縮小を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData ScaleAccordingPrintArea
        {
            get
            {
                if (_scaleAccordingPrintArea == null)
                {
                    // This is a toggle control. When updateSelection receives null, it reads the
                    // chapter's effective value for this attribute, while every other toggle reads
                    // only the chapter's own value.
                    _scaleAccordingPrintArea = new CDtToggleButtonControlData(DtBindingSourceKey.ScaleAccordingPrintArea);
                }

                return _scaleAccordingPrintArea;
            }

            set
            {
                _scaleAccordingPrintArea = value;
            }
        }

        /// <summary>
        /// 印刷範囲を取得および設定します。
        /// </summary>
        public CDtSelectableControlData<DtPrintAreaType> PrintAreaType
        {
            get
            {
                if (_printAreaType == null)
                {
                    // This selectable enum control is handled by attribute in updateSelection and
                    // getSelectedValueOfControlData, not by control type.
                    _printAreaType = new CDtSelectableControlData<DtPrintAreaType>(DtBindingSourceKey.PrintAreaType);
                }

                return _printAreaType;
            }

            set
            {
                // This is the only control-data setter that compares and notifies. Object.Equals
                // tolerates null on either side, and the notification fires only when a different
                // instance is assigned.
                if (!Object.Equals(_printAreaType, value))
                {
                    _printAreaType = value;
                    NotifyPropertyChanged("PrintAreaType");
                }
            }
        }

        /// <summary>
        /// 印刷方法を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUsePrintStyle
        {
            get
            {
                if (_isUsePrintStyle == null)
                {
                    _isUsePrintStyle = new CDtToggleButtonControlData(DtBindingSourceKey.IsUsePrintStyle);
                }

                return _isUsePrintStyle;
            }

            set
            {
                _isUsePrintStyle = value;
            }
        }

        /// <summary>
        /// 印刷方法を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData PrintStyle
        {
            get
            {
                if (_printStyle == null)
                {
                    // Print style is read from the facade when updateSelection optimizes the page
                    // layout order, so a change here reaches the order only through the conflict
                    // result.
                    _printStyle = new CDtToggleButtonControlData(DtBindingSourceKey.PrintStyle);
                }

                return _printStyle;
            }

            set
            {
                _printStyle = value;
            }
        }

        /// <summary>
        /// カラー設定を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseColorMode
        {
            get
            {
                if (_isUseColorMode == null)
                {
                    _isUseColorMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseColorMode);
                }

                return _isUseColorMode;
            }

            set
            {
                _isUseColorMode = value;
            }
        }

        /// <summary>
        /// カラー設定を取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ColorMode
        {
            get
            {
                if (_colorMode == null)
                {
                    // The selected color mode goes through the Items check in updateSelection: a
                    // Color or Monochrome value that is not in the list falls back to the first
                    // item.
                    _colorMode = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ColorMode);
                }

                return _colorMode;
            }

            set
            {
                _colorMode = value;
            }
        }

        /// <summary>
        /// ステープルの設定を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseStaple
        {
            get
            {
                if (_isUseStaple == null)
                {
                    _isUseStaple = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseStaple);
                }

                return _isUseStaple;
            }

            set
            {
                _isUseStaple = value;
            }
        }

        /// <summary>
        /// ステープルを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData Staple
        {
            get
            {
                if (_staple == null)
                {
                    _staple = new CDtToggleButtonControlData(DtBindingSourceKey.Staple);
                }

                return _staple;
            }

            set
            {
                _staple = value;
            }
        }

        /// <summary>
        /// 給紙段を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUsePaperSource
        {
            get
            {
                if (_isUsePaperSource == null)
                {
                    _isUsePaperSource = new CDtToggleButtonControlData(DtBindingSourceKey.IsUsePaperSource);
                }

                return _isUsePaperSource;
            }

            set
            {
                _isUsePaperSource = value;
            }
        }

        /// <summary>
        /// 給紙段を取得および設定します。
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PaperSource
        {
            get
            {
                if (_paperSource == null)
                {
                    _paperSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PaperSource);
                }

                return _paperSource;
            }

            set
            {
                _paperSource = value;
            }
        }

        /// <summary>
        /// 挿入を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseInsertSheet
        {
            get
            {
                if (_isUseInsertSheet == null)
                {
                    _isUseInsertSheet = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseInsertSheet);
                }

                return _isUseInsertSheet;
            }

            set
            {
                _isUseInsertSheet = value;
            }
        }

        /// <summary>
        /// 挿入タブをつけるかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData InsertTab
        {
            get
            {
                if (_insertTab == null)
                {
                    // The binding key InsertTab is mapped to the attribute TabPaper in
                    // createTableOfBindingSourceKeyAndAttributeID, so lookups by attribute use
                    // TabPaper for this control.
                    _insertTab = new CDtToggleButtonControlData(DtBindingSourceKey.InsertTab);
                }

                return _insertTab;
            }

            set
            {
                _insertTab = value;
            }
        }

        /// <summary>
        /// 挿入を行うかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData InsertedSheet
        {
            get
            {
                if (_insertedSheet == null)
                {
                    _insertedSheet = new CDtToggleButtonControlData(DtBindingSourceKey.InsertedSheet);
                }

                return _insertedSheet;
            }

            set
            {
                _insertedSheet = value;
            }
        }

        /// <summary>
        /// 挿入面の印刷方法を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData InsertedSheetPrintMode
        {
            get
            {
                if (_insertedSheetPrintMode == null)
                {
                    _insertedSheetPrintMode = new CDtToggleButtonControlData(DtBindingSourceKey.InsertedSheetPrintMode);
                }

                return _insertedSheetPrintMode;
            }

            set
            {
                _insertedSheetPrintMode = value;
            }
        }

        /// <summary>
        /// ページヘッダを使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseLayoutedPageHeader
        {
            get
            {
                if (_isUseLayuotedPageHeader == null)
                {
                    // The backing field is spelled differently from the property, but it stores
                    // the same instance the property returns and that ToString prints under the
                    // property's name.
                    _isUseLayuotedPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseLayoutedPageHeader);
                }

                return _isUseLayuotedPageHeader;
            }

            set
            {
                _isUseLayuotedPageHeader = value;
            }
        }

        /// <summary>
        /// ページフッタを使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseLayoutedPageFooter
        {
            get
            {
                if (_isUseLayuotedPageFooter == null)
                {
                    _isUseLayuotedPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseLayoutedPageFooter);
                }

                return _isUseLayuotedPageFooter;
            }

            set
            {
                _isUseLayuotedPageFooter = value;
            }
        }

        /// <summary>
        /// 文書ページヘッダを使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseDocumentPageHeader
        {
            get
            {
                if (_isUseDocumentPageHeader == null)
                {
                    _isUseDocumentPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseDocumentPageHeader);
                }

                return _isUseDocumentPageHeader;
            }

            set
            {
                _isUseDocumentPageHeader = value;
            }
        }

        /// <summary>
        /// 文書ページフッタを使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseDocumentPageFooter
        {
            get
            {
                if (_isUseDocumentPageFooter == null)
                {
                    _isUseDocumentPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseDocumentPageFooter);
                }

                return _isUseDocumentPageFooter;
            }

            set
            {
                _isUseDocumentPageFooter = value;
            }
        }

        /// <summary>
        /// ヘッダに印刷する設定を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageHeaderMode
        {
            get
            {
                if (_layoutedPageHeaderMode == null)
                {
                    // The property is named for the mode but keyed as IsHeaderLayoutedPage. That
                    // is the same key under which the control-data table registers it and the key
                    // that maps to the attribute IsHeaderLayoutedPage.
                    _layoutedPageHeaderMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderLayoutedPage);
                }

                return _layoutedPageHeaderMode;
            }

            set
            {
                _layoutedPageHeaderMode = value;
            }
        }

        /// <summary>
        /// フッタに印刷する設定を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageFooterMode
        {
            get
            {
                if (_layoutedPageFooterMode == null)
                {
                    _layoutedPageFooterMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterLayoutedPage);
                }

                return _layoutedPageFooterMode;
            }

            set
            {
                _layoutedPageFooterMode = value;
            }
        }

        /// <summary>
        /// ヘッダに通し番号を印刷するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageHeaderCountMode
        {
            get
            {
                if (_layoutedPageHeaderCountMode == null)
                {
                    _layoutedPageHeaderCountMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderLayoutedPageCount);
                }

                return _layoutedPageHeaderCountMode;
            }

            set
            {
                _layoutedPageHeaderCountMode = value;
            }
        }

        /// <summary>
        /// フッタに通し番号を印刷するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageFooterCountMode
        {
            get
            {
                if (_layoutedPageFooterCountMode == null)
                {
                    _layoutedPageFooterCountMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterLayoutedPageCount);
                }

                return _layoutedPageFooterCountMode;
            }

            set
            {
                _layoutedPageFooterCountMode = value;
            }
        }

        /// <summary>
        /// ヘッダに印刷する設定を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData DocumentPageHeaderMode
        {
            get
            {
                if (_documentPageHeaderMode == null)
                {
                    _documentPageHeaderMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderDocumentPage);
                }

                return _documentPageHeaderMode;
            }

            set
            {
                _documentPageHeaderMode = value;
            }
        }

        /// <summary>
        /// フッタに印刷する設定を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData DocumentPageFooterMode
        {
            get
            {
                if (_documentPageFooterMode == null)
                {
                    _documentPageFooterMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterDocumentPage);
                }

                return _documentPageFooterMode;
            }

            set
            {
                _documentPageFooterMode = value;
            }
        }

        /// <summary>
        /// ヘッダに通し番号を印刷するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData DocumentPageHeaderCountMode
        {
            get
            {
                if (_documentPageHeaderCountMode == null)
                {
                    _documentPageHeaderCountMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderDocumentPageCount);
                }

                return _documentPageHeaderCountMode;
            }

            set
            {
                _documentPageHeaderCountMode = value;
            }
        }

        /// <summary>
        /// フッタに通し番号を印刷するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData DocumentPageFooterCountMode
        {
            get
            {
                if (_documentPageFooterCountMode == null)
                {
                    _documentPageFooterCountMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterDocumentPageCount);
                }

                return _documentPageFooterCountMode;
            }

            set
            {
                _documentPageFooterCountMode = value;
            }
        }

        /// <summary>
        /// スタンプの設定を使用するかを取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData IsUseStamp
        {
            get
            {
                if (_isUseStamp == null)
                {
                    _isUseStamp = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseStamp);
                }

                return _isUseStamp;
            }

            set
            {
                _isUseStamp = value;
            }
        }

        /// <summary>
        /// ページスタンプ（スタンプ未割り当ての場所への印刷設定）を取得および設定します。
        /// </summary>
        public CDtToggleButtonControlData PrintPageStamp
        {
            get
            {
                if (_printPageStamp == null)
                {
                    // The binding key PrintPageStamp maps to the attribute Stamp, and Stamp is
                    // also the only member of the IsUseStamp group.
                    _printPageStamp = new CDtToggleButtonControlData(DtBindingSourceKey.PrintPageStamp);
                }

                return _printPageStamp;
            }

            set
            {
                _printPageStamp = value;
            }
        }

        #region コマンドプロパティ

        /// <summary>
        /// チェックボックスのクリックコマンドを取得します。
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "印刷設定のON/OFFをDtAttribute型のboolに乗せて返ってくるため。")]
        public ICommand ClickCheckBoxCommand
        {
            get
            {
                if (_clickCheckBoxCommand == null)
                {
                    // Created once. The execute and can-execute delegates are paired with the
                    // common status view model, and can-execute returns false while m_canEdit is
                    // false or the parameter is null.
                    _clickCheckBoxCommand = new CDtIntegrateRelayCommand(
                        clickCheckBoxExecute,
                        clickCheckBoxCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _clickCheckBoxCommand;
            }
        }

        /// <summary>
        /// ラジオボタンのクリックコマンドを取得します。
        /// </summary>
        public ICommand ClickRadioButtonCommand
        {
            get
            {
                if (_clickRadioButtonCommand == null)
                {
                    // Shares its can-execute rule with the check box command, so radio clicks that
                    // arrive while updateData is refreshing selections are refused.
                    _clickRadioButtonCommand = new CDtIntegrateRelayCommand(
                        clickRadioButtonExecute,
                        clickRadioButtonCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _clickRadioButtonCommand;
            }
        }

        /// <summary>
        /// 章ごとの印刷設定を使用するのコマンドを取得します。
        /// </summary>
        public ICommand UseChapterSettingsCommand
        {
            get
            {
                if (_useChapterSettingsCommand == null)
                {
                    // Drives the group check boxes. Checking one copies the displayed values into
                    // the chapter, and unchecking one removes the whole group from the chapter.
                    _useChapterSettingsCommand = new CDtIntegrateRelayCommand(
                        useChapterSettingsExecute,
                        useChapterSettingsCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _useChapterSettingsCommand;
            }
        }

        /// <summary>
        /// コンボボックスの選択変更が実行されたイベントのコマンドを取得します。
        /// </summary>
        public ICommand SelectedChangedComboBoxCommand
        {
            get
            {
                if (_selectedChangedComboBoxCommand == null)
                {
                    // Combo box selection changes come back through this command. The m_canEdit
                    // gate stops selections made in code during initialization or refresh from
                    // being written back as user edits.
                    _selectedChangedComboBoxCommand = new CDtIntegrateRelayCommand(
                        selectedChangedComboBoxExecute,
                        selectedChangedComboBoxCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _selectedChangedComboBoxCommand;
            }
        }

        /// <summary>
        /// ダイアログのOKボタンのクリックコマンドを取得します。
        /// </summary>
        public ICommand ClickOKButtonCommand
        {
            get
            {
                if (_clickOKButtonCommand == null)
                {
                    // No can-execute delegate is given, so this command's availability does not
                    // depend on m_canEdit or m_canApply.
                    _clickOKButtonCommand = new CDtIntegrateRelayCommand(
                         clickOKButtonExecute);
                }

                return _clickOKButtonCommand;
            }
        }

        /// <summary>
        /// ダイアログのCloseコマンドを取得します。
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (_closedCommand == null)
                {
                    // This command only asks the facade to cancel all print settings; closing the
                    // dialog itself is left to the view.
                    _closedCommand = new CDtIntegrateRelayCommand(
                         closeCommandExecute);
                }

                return _closedCommand;
            }
        }

        /// <summary>
        /// ダイアログの適用ボタンのクリックコマンドを取得します。
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                {
                    // Availability follows m_canApply, which updateData sets after each edit and
                    // apply clears after a successful apply.
                    _applyCommand = new CDtIntegrateRelayCommand(
                        applyExecute,
                        applyCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _applyCommand;
            }
        }

        /// <summary>
        /// ビューのLoadedコマンドを取得します。
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // Running this command triggers initializeData, which fills every control.
                    // Until it has run, the controls show their default, unfilled state.
                    _loadedCommand = new CDtIntegrateRelayCommand(
                         loadedCommandExecute, false);
                }

                return _loadedCommand;
            }
        }

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表す文字列。</returns>
        public override String ToString()
        {
            String info = String.Empty;

            try
            {
                // Reads backing fields instead of properties, so calling ToString never creates
                // control data or tables as a side effect. Entries not yet created appear as null.
                info = CIwToStringFormatter.Format(CultureInfo.CurrentCulture, new object[]
                {
                    "Base", base.ToString(),
                    "PrintSettingsControlDataUtility", _printSettingsControlDataUtility,
                    "TableOfUseChapterSettingsKeyAndAttributeID", _tableOfUseChapterSettingsKeyAndAttributeID,
                    PROPERTY_NAME_PRINT_TAB_VISIBILITY, _printSettingsTabVisibility,
                    "IsUsePaperSettings", _isUsePaperSettings,
                    "PaperSize", _paperSize,
                    "PaperOrient", _paperOrient,
                    "IsUsePageLayout", _isUsePageLayout,
                    "PageLayout", _pageLayout,
                    "PageLayoutOrder", _pageLayoutOrder,
                    "Borderline", _borderline,
                    "IsUseManuscriptSettings", _isUseManuscriptSettings,
                    "ScaleAccordingPrintArea", _scaleAccordingPrintArea,
                    "PrintAreaType", _printAreaType,
                    "ManuscriptArrange", _manuscriptArrange,
                    "IsUsePrintStyle", _isUsePrintStyle,
                    "PrintStyle", _printStyle,
                    "IsUseColorMode", _isUseColorMode,
                    "ColorMode", _colorMode,
                    "IsUseStaple", _isUseStaple,
                    "Staple", _staple,
                    "IsUsePaperSource", _isUsePaperSource,
                    "PaperSource", _paperSource,
                    "IsUseInsertSheet", _isUseInsertSheet,
                    "InsertTab", _insertTab,
                    "InsertedSheet", _insertedSheet,
                    "InsertedSheetPrintMode", _insertedSheetPrintMode,
                    "IsUseLayoutedPageHeader", _isUseLayuotedPageHeader,
                    "IsUseLayoutedPageFooter", _isUseLayuotedPageFooter,
                    "IsUseDocumentPageHeader", _isUseDocumentPageHeader,
                    "IsUseDocumentPageFooter", _isUseDocumentPageFooter,
                    "LayoutedPageHeaderMode", _layoutedPageHeaderMode,
                    "LayoutedPageFooterMode", _layoutedPageFooterMode,
                    "LayoutedPageHeaderCountMode", _layoutedPageHeaderCountMode,
                    "LayoutedPageFooterCountMode", _layoutedPageFooterCountMode,
                    "DocumentPageHeaderMode", _documentPageHeaderMode,
                    "DocumentPageFooterMode", _documentPageFooterMode,
                    "DocumentPageHeaderCountMode", _documentPageHeaderCountMode,
                    "DocumentPageFooterCountMode", _documentPageFooterCountMode,
                    "IsUseStamp", _isUseStamp,
                    "PrintPageStamp", _printPageStamp
                });
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged after the local reset.
                info = String.Empty;
                throw;
            }

            return info;
        }

        /// <summary>
        /// ダイアログの情報を取得し初期化します。
        /// </summary>
        private void initializeData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeData", null);
                // Editing stays off for the whole chain, so combo box and radio changes caused by
                // filling controls are refused by the can-execute checks instead of being written
                // to the chapter.
                m_canEdit = false;
                // The document-level color mode is cached here. checkColorSettings tests this
                // cache, not a fresh read, and apply refreshes it after each successful apply.
                m_documentColorMode = (DtColorMode)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ColorMode);
                // The order matters. Choice lists are loaded before selections, because a
                // selection is made by ID from Items and the paper-orientation fallback reads
                // PaperSize.Items[0]. Enabled states come next, and the group check boxes come
                // last.
                initializeTabSettings();
                initializeAlternalive();
                initializeSelection();
                initializeState();
                initializeUseChaterSettings();
                // Reached only when every step succeeds. An exception skips it, and
                // loadedCommandExecute shows the error with this flag still false.
                InitializeComplete = true;
            }
            finally
            {
                // Editing is turned back on in finally, so a failed initialization still leaves
                // the edit commands usable.
                m_canEdit = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeData", null);
            }
        }

        /// <summary>
        /// タブの表示、非表示の初期化を行います。
        ///  </summary>
        private void initializeTabSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeTabSettings", null);

                var printMode = m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintMode();
                // Only the application print mode shows the print-settings tab; every other mode
                // collapses it.
                if (DtPrintMode.ApplicationMode.Equals(printMode))
                {
                    PrintSettingsTabVisibility = Visibility.Visible;
                }
                else
                {
                    PrintSettingsTabVisibility = Visibility.Collapsed;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeTabSettings", null);
            }
        }

        /// <summary>
        /// 印刷設定の選択肢の初期化を行います。
        ///  </summary>
        private void initializeAlternalive()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeAlternalive", null);

                // Walks the utility's binding-key-to-attribute table. updateAlternative skips any
                // attribute whose control is not a basic-items control or that has no alternative
                // kind, so only list-type controls are reloaded.
                foreach (var bindingSourceKeyAndAttribute in PrintSettingsControlDataUtility.TableOfBindingSourceKeyAndAttributeID)
                {
                    updateAlternative(bindingSourceKeyAndAttribute.Value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeAlternalive", null);
            }
        }

        /// <summary>
        /// 印刷設定の選択の初期化を行います。
        ///  </summary>
        private void initializeSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeSelection", null);

                foreach (var bindingSourceKeyAndAttribute in PrintSettingsControlDataUtility.TableOfBindingSourceKeyAndAttributeID)
                {
                    // Passing null tells updateSelection to read the current value from the facade
                    // instead of using a supplied value.
                    updateSelection(bindingSourceKeyAndAttribute.Value, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeSelection", null);
            }
        }

        /// <summary>
        /// 印刷設定の状態の初期化を行います。
        /// </summary>
        private void initializeState()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeState", null);

                // 対象章の設定を取得
                var targetChapterIndex = getTargetChapterIndex();

                // 有効状態か
                foreach (var chapterValue in m_binderStatusViewModel.GetFacadeAccessAgent().GetUsableChapterAttributes(targetChapterIndex))
                {
                    // The facade's usable-attribute map drives IsEnabled for each listed
                    // attribute. Attributes with no control data are skipped inside updateState.
                    updateState(chapterValue.Key, chapterValue.Value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeState", null);
            }
        }

        /// <summary>
        /// チェックボックスの有効化の初期化を行います。
        ///  </summary>
        private void initializeUseChaterSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeUseChaterSettings", null);

                // 対象章の設定を取得
                var targetChapterIndex = getTargetChapterIndex();

                // Fetched once, outside the loop, and reused for every group.
                var usableChapterAttributes = m_binderStatusViewModel.GetFacadeAccessAgent().GetUsableChapterAttributes(targetChapterIndex);

                foreach (var useChapterSettingsKeyAndAttributeID in TableOfUseChapterSettingsKeyAndAttributeID)
                {
                    var useChapterSettingsKey = useChapterSettingsKeyAndAttributeID.Key;
                    var attributes = useChapterSettingsKeyAndAttributeID.Value;
                    var useChapterSettings = false;
                    var isEnabled = false;

                    foreach (var attribute in attributes)
                    {
                        // A group's box is checked if any attribute in the group has a
                        // chapter-level value, meaning GetChapterValue is non-null. For example,
                        // in the page-layout group, a chapter that sets only Borderline still
                        // checks IsUsePageLayout.
                        if (!useChapterSettings && m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValue(targetChapterIndex, attribute) != null)
                        {
                            useChapterSettings = true;
                        }

                        // The group is enabled if any of its attributes is present in the usable
                        // map with true. An attribute mapped to false leaves isEnabled false, so
                        // the next attribute can still enable the group. For example, PaperSize
                        // absent and PaperOrient true gives enabled.
                        if (!isEnabled && usableChapterAttributes.ContainsKey(attribute))
                        {
                            isEnabled = usableChapterAttributes[attribute];
                        }
                    }

                    // The `as` cast returns null for a control that is not a toggle, and that
                    // group is then left unchanged.
                    var targetControlData = PrintSettingsControlDataUtility.TryConvertControlDataFromItemKey(useChapterSettingsKey) as CDtToggleButtonControlData;

                    if (targetControlData != null)
                    {
                        targetControlData.IsChecked = useChapterSettings;
                        targetControlData.IsEnabled = isEnabled;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeUseChaterSettings", null);
            }
        }

        /// <summary>
        /// ダイアログ情報の更新をビューに反映させます。
        /// </summary>
        /// <param name="i_chapterConflictResult">印刷設定の競合結果</param>
        private void updateData(CDtConflictResultSet.CDtPrintSettingsConflictResult i_chapterConflictResult)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateData", "Argument1 = {0}", i_chapterConflictResult);

                // A null result or one without conflicts refreshes nothing. The finally block
                // still runs, so even that case re-enables editing and turns Apply on.
                if (i_chapterConflictResult != null && i_chapterConflictResult.IsConflict)
                {
                    // Editing is turned off while controls are being refreshed, so selection
                    // changes made here are not sent back as new edits.
                    m_canEdit = false;
                    foreach (CDtConflictResultSet.CDtAttributeConflictResult attributeConflictResult in i_chapterConflictResult.ConflictResultSet)
                    {
                        var attributeID = attributeConflictResult.AttributeID;

                        // 変更された代替候補をビューで更新
                        if (attributeConflictResult.IsChangedAlternative)
                        {
                            // A changed candidate list is reloaded before the selection update
                            // below, so the selection is made against the new Items.
                            updateAlternative(attributeID);
                        }

                        // Kept in a local because the page-layout-order case below can force a
                        // refresh even when the facade reports no value change.
                        var isChangedValue = attributeConflictResult.IsChangedValue;

                        // 区切り線、ページレイアウト順
                        if (!isChangedValue && attributeID == DtAttribute.PageLayoutOrder)
                        {
                            // GetValue returns null when paper orientation is not in this conflict
                            // set; the null check covers that case.
                            var paperOrient = i_chapterConflictResult.GetValue(DtAttribute.PaperOrient);
                            if (paperOrient != null && paperOrient.IsChangedValue)
                            {
                                var targetChapterIndex = getTargetChapterIndex();
                                // When the orientation changed and the chapter's effective layout
                                // is two-up, the order is re-selected so updateSelection runs
                                // OptimizePageLayoutOrder against the new orientation.
                                if ((DtPageLayout)m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, DtAttribute.PageLayout) == DtPageLayout.TwoUp)
                                {
                                    isChangedValue = true;
                                }
                            }
                        }

                        // 変更された設定値をビューで更新
                        if (isChangedValue)
                        {
                            updateSelection(attributeID, attributeConflictResult.AfterValue);
                        }

                        // 変更された有効状態をビューで更新
                        if (attributeConflictResult.IsValid.HasValue)
                        {
                            // IsValid is nullable. A state is applied only when the facade reports
                            // one for this attribute.
                            updateState(attributeID, attributeConflictResult.IsValid.Value);
                        }

                        // 変更された章ごとの印刷設定の使用をビューで更新
                        if (attributeConflictResult.BeforeValue == null && attributeConflictResult.AfterValue != null ||
                            attributeConflictResult.BeforeValue != null && attributeConflictResult.AfterValue == null)
                        {
                            // Reached only when exactly one of the before and after values is
                            // null, meaning the attribute gained or lost a chapter-level value.
                            // Both null or both non-null leave the group box as it is.
                            updateUseChapterSettings(attributeConflictResult.AttributeID, attributeConflictResult.BeforeValue, attributeConflictResult.AfterValue);
                        }
                    }
                }
            }
            finally
            {
                m_canEdit = true;
                // Apply is enabled after every refresh attempt, including the no-conflict case and
                // the case where the loop threw.
                m_canApply = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateData", null);
            }
        }

        /// <summary>
        /// 選択肢の更新を行います。
        /// </summary>
        /// <param name="i_targetAttribute">対象の属性</param>
        private void updateAlternative(DtAttribute i_targetAttribute)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateAlternative", "Argument1 = {0}", i_targetAttribute);

                // Returns null for an attribute with no registered control, and the method then
                // does nothing.
                var controlData = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(i_targetAttribute);
                if (controlData != null)
                {
                    var itemsControlData = controlData as CDtPrintSettingsBasicItemsControlData;
                    // Only basic-items controls whose attribute converts to an alternative kind
                    // have choice lists loaded from the facade. Toggles and the two selectable
                    // enum controls keep their own fixed choices.
                    if (itemsControlData != null && CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(i_targetAttribute))
                    {
                        var targetChapterIndex = getTargetChapterIndex();
                        var alternativeKind = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(i_targetAttribute);
                        // The candidate list is requested for the target chapter, so it can differ
                        // between chapters of the same document.
                        var alternative = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterPrintSettingsAlternative(targetChapterIndex, alternativeKind);

                        // Replaces the control's Items with the facade's alternatives. Selection
                        // is handled separately by updateSelection.
                        CDtPrintSettingsControlDataUtility.UpdatePrintSettingsBasicItems(itemsControlData, alternative);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateAlternative", null);
            }
        }

        /// <summary>
        /// 設定値の更新を行います。
        /// </summary>
        /// <param name="i_targetAttribute">対象の属性</param>
        /// <param name="i_value">設定値</param>
        private void updateSelection(DtAttribute i_targetAttribute, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateSelection", "Argument1 = {0} : Argument2 = {1}", i_targetAttribute, i_value);

                // 対象章の設定を取得
                var targetChapterIndex = getTargetChapterIndex();

                // Paper orientation leaves early because its control holds an enum, not a list of
                // items, and its fallback when no value is given depends on the document's paper
                // size.
                if (i_targetAttribute == DtAttribute.PaperOrient)
                {
                    updataPaperOrientSelection(i_targetAttribute, i_value, targetChapterIndex);
                    return;
                }

                var controlData = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(i_targetAttribute);
                if (controlData != null)
                {
                    var itemsControlData = controlData as CDtPrintSettingsBasicItemsControlData;
                    if (itemsControlData != null)
                    {
                        // With no value supplied, the value is read through
                        // GetChapterValueWithDocumentValue for the chapter.
                        if (i_value == null)
                        {
                            i_value = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, i_targetAttribute);
                        }

                        // 区切り線、ページレイアウト順
                        if (i_targetAttribute == DtAttribute.PageLayoutOrder)
                        {
                            // Orientation, print style and layout come from the facade, not from
                            // the controls, so the optimization sees the chapter's stored
                            // effective values.
                            var paperOrient = (DtPaperOrient)m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, DtAttribute.PaperOrient);
                            var printStyle = (DtPrintStyle)m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, DtAttribute.PrintStyle);
                            var pageLayout = (DtPageLayout)m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, DtAttribute.PageLayout);
                            DtPageLayoutOrder? optimizedOrder = CDtPrintSettingsUtility.OptimizePageLayoutOrder(paperOrient, printStyle, pageLayout, (DtPageLayoutOrder)i_value);

                            // A null result means no adjustment, and the requested order is kept.
                            // A value replaces it before selection.
                            if (optimizedOrder.HasValue)
                            {
                                i_value = optimizedOrder.Value;
                            }
                        }

                        // マルチ用紙未対応
                        if ((i_targetAttribute == DtAttribute.PaperSize && CDtMixedPaperInformation.IsMixedPaper((int)i_value)) ||
                            (i_targetAttribute == DtAttribute.ColorMode && (DtColorMode)i_value == DtColorMode.Color) ||
                            (i_targetAttribute == DtAttribute.ColorMode && (DtColorMode)i_value == DtColorMode.Monochrome))
                        {
                            // For mixed paper sizes and for the Color or Monochrome color modes,
                            // the value may be missing from the current list, so membership is
                            // checked by ID. For example, Items IDs {3, 5} and value 4 gives no
                            // match, and value becomes 3.
                            var selectableItems = itemsControlData.Items;
                            var isExistListItem = false;
                            foreach (var selectableItem in selectableItems)
                            {
                                // Compared as Int32, so the value must unbox to int here.
                                if ((Int32)i_value == selectableItem.ID)
                                {
                                    isExistListItem = true;
                                    break;
                                }
                            }

                            if (!isExistListItem)
                            {
                                // The fallback takes the first list entry, which assumes Items is
                                // not empty when this case is reached.
                                i_value = selectableItems[0].ID;
                            }
                        }

                        // 選択
                        CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(itemsControlData, (Int32)i_value);
                    }

                    // 枠付き印刷（値の変更は不要）
                    var toggleButtonControlData = controlData as CDtToggleButtonControlData;
                    // Toggle controls take a separate path from basic-items controls. Because the
                    // two types differ, at most one of the two branches acts on a given control.
                    if (toggleButtonControlData != null)
                    {
                        if (i_value == null)
                        {
                            // Only this toggle falls back to the effective value. The others read
                            // only the chapter's own value, so an attribute with no chapter-level
                            // value passes null to CheckPrintSettingsToggleButton.
                            if (i_targetAttribute == DtAttribute.ScaleAccordingPrintArea)
                            {
                                i_value = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, i_targetAttribute);
                            }
                            else
                            {
                                i_value = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValue(targetChapterIndex, i_targetAttribute);
                            }
                        }

                        CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton(toggleButtonControlData, i_targetAttribute, i_value);
                    }

                    // 印刷範囲
                    if (i_targetAttribute == DtAttribute.PrintAreaType)
                    {
                        // Print area is matched by attribute regardless of control type, and its
                        // enum value is placed straight into SelectedItem.
                        if (i_value == null)
                        {
                            i_value = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, i_targetAttribute);
                        }

                        this.PrintAreaType.SelectedItem = (DtPrintAreaType)i_value;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateSelection", null);
            }
        }

        private void updataPaperOrientSelection(DtAttribute i_targetAttribute, object i_value, int i_targetChapterIndex)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "updataPaperOrientSelection", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetAttribute, i_value, i_targetChapterIndex);
                // A supplied value always wins. The lookups below run only when the caller passed
                // null.
                var paperOrient = i_value;
                if (paperOrient == null)
                {
                    // The chapter's own orientation is used first. The document-based fallback
                    // runs only when the chapter has none.
                    paperOrient = m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValue(i_targetChapterIndex, i_targetAttribute);
                    if (paperOrient == null)
                    {
                        var paperSize = (int)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PaperSize);
                        var documentPaperOrient = (DtPaperOrient)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(i_targetAttribute);
                        // For a mixed paper size, the orientation shown depends on the small-paper
                        // component and whether the parts share an orientation. A plain paper size
                        // uses the document orientation unchanged.
                        if (CDtMixedPaperInformation.IsMixedPaper(paperSize))
                        {
                            var IsSamePaperOrient = CDtMixedPaperInformation.IsSamePaperOrient(paperSize);
                            var paperSizeID = CDtMixedPaperInformation.GetFixedPaperSizeID(paperSize, DtComponentMixedPaper.SmallPaper);
                            // Reads the first paper-size choice, so alternatives must already be
                            // loaded. initializeData guarantees this by calling
                            // initializeAlternalive before initializeSelection.
                            var defaultPaperSize = PaperSize.Items[0].ID;
                            // When the parts differ in orientation and the small paper's fixed
                            // size ID differs from the first choice, the opposite of the document
                            // orientation is shown. For example, a Landscape document gives
                            // Portrait.
                            if (!IsSamePaperOrient && paperSizeID != defaultPaperSize)
                            {
                                if (DtPaperOrient.Landscape.Equals(documentPaperOrient))
                                {
                                    paperOrient = DtPaperOrient.Portrait;
                                }
                                else
                                {
                                    paperOrient = DtPaperOrient.Landscape;
                                }
                            }
                            else
                            {
                                // When the parts share an orientation, or the small paper matches
                                // the first choice, the document orientation is shown as is.
                                paperOrient = documentPaperOrient;
                            }
                        }
                        else
                        {
                            paperOrient = documentPaperOrient;
                        }
                    }
                }
                // The value is unboxed to the enum, so a supplied non-null value must be a
                // DtPaperOrient.
                PaperOrient.SelectedItem = (DtPaperOrient)paperOrient;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "updataPaperOrientSelection", null);
            }
        }

        /// <summary>
        /// 有効状態の更新を行います。
        /// </summary>
        /// <param name="i_targetAttribute">対象の属性</param>
        /// <param name="isValid">有効状態</param>
        private void updateState(DtAttribute i_targetAttribute, bool isValid)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateState", "Argument1 = {0} : Argument2 = {1}", i_targetAttribute, isValid);

                var controlData = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(i_targetAttribute);
                if (controlData != null)
                {
                    // The enabled state is set first for every attribute with a control. The block
                    // below also changes visibility, but only for the layout order.
                    controlData.IsEnabled = isValid;

                    if (DtAttribute.PageLayoutOrder.Equals(i_targetAttribute))
                    {
                        var targetChapterIndex = getTargetChapterIndex();
                        var pageLayout = (DtPageLayout)m_binderStatusViewModel.GetFacadeAccessAgent().GetChapterValueWithDocumentValue(targetChapterIndex, DtAttribute.PageLayout);
                        // The layout is read from the facade. A one-up layout collapses both the
                        // order and borderline controls, and any other layout shows both.
                        if (pageLayout == DtPageLayout.OneUp)
                        {
                            PageLayoutOrder.Visibility = Visibility.Collapsed;
                            Borderline.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            PageLayoutOrder.Visibility = Visibility.Visible;
                            Borderline.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateState", null);
            }
        }

        /// <summary>
        /// チェックボックスの有効状態の更新を行います。
        /// </summary>
        /// <param name="i_attribute">属性</param>
        /// <param name="i_beforeValue">更新前の設定値</param>
        /// <param name="i_afterValue">更新後の設定値</param>
        private void updateUseChapterSettings(DtAttribute i_attribute, object i_beforeValue, object i_afterValue)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateUseChapterSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_attribute, i_beforeValue, i_afterValue);

                // Finds the group that contains the attribute and returns its toggle, or null when
                // the attribute belongs to no group.
                var targetControlData = tryConvertUseChapterSettingsControlDataFromAttributeID(i_attribute);
                if (targetControlData != null)
                {
                    // Null means no transition. Unset to set gives true, and set to unset gives
                    // false. For example, removing a chapter ColorMode (before Color, after null)
                    // unchecks IsUseColorMode.
                    bool? targetValidValue = null;
                    if (i_beforeValue == null && i_afterValue != null)
                    {
                        targetValidValue = true;
                    }
                    else if (i_beforeValue != null && i_afterValue == null)
                    {
                        targetValidValue = false;
                    }

                    // 設定値が変更されていた場合
                    if (targetValidValue != null && !Object.Equals(targetControlData.IsChecked, targetValidValue))
                    {
                        // IsChecked is written only when it differs from the target state.
                        targetControlData.IsChecked = targetValidValue;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateUseChapterSettings", null);
            }
        }

        /// <summary>
        /// ビューのLoadedコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void loadedCommandExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedCommandExecute", "Argument1 = {0}", i_parameter);

                // Runs the whole initialization chain; see initializeData for the order and the
                // m_canEdit handling.
                initializeData();
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory and restore-impossible exceptions are logged and rethrown. Every
                // other exception is logged, shown in the common error box, and not rethrown.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // The box shows a fixed message with an error code taken from the exception when
                // it is a CIwException.
                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedCommandExecute", null);
            }
        }

        /// <summary>
        /// チェックボックスのクリックコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void clickCheckBoxExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickCheckBoxExecute", "Argument1 = {0}", i_parameter);

                // Any parameter that is not a toggle check parameter is ignored without writing
                // anything.
                var parameter = i_parameter as CDtEnumerationToggleButtonCheckParameter;

                if (parameter != null)
                {
                    // The command parameter carries the attribute ID. A non-DtAttribute value
                    // raises an invalid-cast exception, which lands in the general handler and the
                    // error box.
                    DtAttribute attributeID = (DtAttribute)parameter.CommandParameter;
                    // Converts the view-side value to the model type for this attribute. A null
                    // result writes nothing.
                    object settingValue = CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(attributeID, parameter.Value);

                    if (settingValue != null)
                    {
                        // Writes the one attribute to the target chapter and refreshes the view
                        // from the returned conflict result.
                        setChapterPrintSetting(attributeID, settingValue);
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                // This handler also lets CDtStatusInconsistentException propagate, while the
                // other edit handlers show it in the message box below.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Exceptions not listed above are logged and reported through the common error box
                // instead of propagating.
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickCheckBoxExecute", null);
            }
        }

        /// <summary>
        /// チェックボックスのクリックコマンドが実行可能かを表します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param> 
        /// <returns>true:コマンド実行可能。false:コマンド実行不可能。</returns>
        private Boolean clickCheckBoxCanExecute(Object i_parameter)
        {
            // False during initialization and during updateData refreshes, and false for a null
            // parameter.
            return m_canEdit && i_parameter != null;
        }

        /// <summary>
        /// ラジオボタンのクリックコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void clickRadioButtonExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickRadioButtonExecute", "Argument1 = {0}", i_parameter);

                // The trigger arguments wrap the click event, and their CommandParameter holds the
                // behavior parameter with the attribute and the clicked value. Any other shape is
                // ignored.
                var args = i_parameter as CDtTriggerActionCommandArgs;
                if (args != null)
                {
                    var parameter = args.CommandParameter as CDtPrintSettingsBehaviorParameter;

                    if (parameter != null)
                    {
                        // The behavior's Attribute is cast to DtAttribute, so a different type
                        // raises an invalid-cast exception that the general handler reports.
                        var attributeID = (DtAttribute)parameter.Attribute;
                        var settingValue = parameter.Value;

                        // 値設定済みかを取得
                        var useBasicControlData = (Int32)getSelectedValueOfControlData(attributeID);

                        // 2重実行ガード
                        if (settingValue != null && (Int32)settingValue != useBasicControlData)
                        {
                            // Writes only when the clicked value differs from the current
                            // selection, comparing as Int32. For example, with 2 selected,
                            // clicking 2 writes nothing and clicking 1 writes 1. This means the
                            // current selection must be non-null for the cast above.
                            setChapterPrintSetting(attributeID, settingValue);
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // As with the other edit commands, unexpected exceptions are logged and shown in
                // the error box, and no state is rolled back here.
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickRadioButtonExecute", null);
            }
        }

        /// <summary>
        /// ラジオボタンのクリックコマンドが実行可能かを表します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param> 
        /// <returns>true:コマンド実行可能。false:コマンド実行不可能。</returns>
        private Boolean clickRadioButtonCanExecute(Object i_parameter)
        {
            // Same gate as the check box command: editing must be allowed and a parameter must be
            // present.
            return m_canEdit && i_parameter != null;
        }

        /// <summary>
        /// 章ごとの印刷設定を使用するのコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void useChapterSettingsExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".useChapterSettingsExecute", "Argument1 = {0}", i_parameter);

                var triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;

                if (triggerActionArgs != null)
                {
                    // The new check state is read from the CheckBox that raised the event, not
                    // from the control data, because the control's IsChecked may not be updated
                    // yet.
                    var eventArgs = triggerActionArgs.EventArgs as RoutedEventArgs;
                    var isChecked = (eventArgs.Source as CheckBox).IsChecked.Value;
                    // The command parameter is the group's toggle control data, and its ItemKey
                    // identifies the group.
                    var useChapterSettingsKey = triggerActionArgs.CommandParameter as CDtToggleButtonControlData;
                    if (useChapterSettingsKey != null)
                    {
                        // Returns the group's own list from the table, or null for a key that is
                        // not a group, in which case nothing happens.
                        var attributeIDs = tryConvertAttributeIDListFromUseChapterSettingsKey(useChapterSettingsKey.ItemKey);
                        if (attributeIDs != null)
                        {
                            // Checking copies the values currently shown in the dialog into the
                            // chapter. Unchecking removes every attribute of the group from the
                            // chapter.
                            if (isChecked)
                            {
                                // 対象章の設定を取得
                                var targetChapterIndex = getTargetChapterIndex();

                                // 関連する属性を書き込む設定値を取得
                                var usableChapterAttributes = m_binderStatusViewModel.GetFacadeAccessAgent().GetUsableChapterAttributes(targetChapterIndex);
                                // Values are collected so the whole group is written in one
                                // SetChapterValues call, which yields one conflict result for the
                                // refresh.
                                IDictionary<DtAttribute, object> setValueList = new Dictionary<DtAttribute, object>();
                                foreach (var attributeID in attributeIDs)
                                {
                                    var attributeIsEnabled = false;
                                    // An attribute missing from the usable map is treated as
                                    // disabled.
                                    if (!usableChapterAttributes.TryGetValue(attributeID, out attributeIsEnabled))
                                    {
                                        attributeIsEnabled = false;
                                    }

                                    // Paper orientation and layout order are written even when
                                    // disabled. Every other attribute is written only when the
                                    // facade reports it usable.
                                    if ((DtAttribute.PaperOrient.Equals(attributeID) || DtAttribute.PageLayoutOrder.Equals(attributeID)) || attributeIsEnabled)
                                    {
                                        // Starts from the control's selected value. The
                                        // orientation rules below may replace or clear it.
                                        var value = getSelectedValueOfControlData(attributeID);
                                        if (DtAttribute.PaperOrient.Equals(attributeID))
                                        {
                                            // For a mixed paper size at document level,
                                            // orientation is left out of the write by clearing the
                                            // value.
                                            if (CDtMixedPaperInformation.IsMixedPaper((int)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PaperSize)))
                                            {
                                                value = null;
                                            }
                                            else
                                            {
                                                // When the selected paper-size ID is 0, the
                                                // orientation is taken from the chapter's first page
                                                // instead of the control.
                                                if ((Int32)getSelectedValueOfControlData(DtAttribute.PaperSize) == 0)
                                                {
                                                    var pageIndex = targetChapterIndex;
                                                    // The target chapter index is passed to
                                                    // GetFirstPageIndexInChapter. A result of -1 or
                                                    // below means no page was found.
                                                    var firstPageIndex = m_binderStatusViewModel.GetFacadeAccessAgent().GetFirstPageIndexInChapter(pageIndex);
                                                    if (firstPageIndex > -1)
                                                    {
                                                        var pageSize = m_binderStatusViewModel.GetFacadeAccessAgent().GetPageSize(firstPageIndex);
                                                        // Width not greater than height gives Portrait, so a
                                                        // square page counts as Portrait. For example, 210
                                                        // by 297 gives Portrait and 297 by 210 gives
                                                        // Landscape.
                                                        if (pageSize.Width <= pageSize.Height)
                                                        {
                                                            value = DtPaperOrient.Portrait;
                                                        }
                                                        else
                                                        {
                                                            value = DtPaperOrient.Landscape;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With no page to measure, the orientation falls
                                                        // back to Portrait.
                                                        value = DtPaperOrient.Portrait;
                                                    }
                                                }
                                            }
                                        }

                                        // Null values are skipped, so those attributes are absent
                                        // from the write. The dictionary may end up empty and is
                                        // still sent.
                                        if (value != null)
                                        {
                                            setValueList.Add(attributeID, value);
                                        }
                                    }
                                }

                                // Sends the collected values and refreshes the view through
                                // updateData.
                                setChapterPrintSettings(setValueList);
                            }
                            else
                            {
                                // Removes the chapter-level values for the entire group and
                                // refreshes from the returned result.
                                removeChapterPrintSettings(attributeIDs);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".useChapterSettingsExecute", null);
            }
        }

        /// <summary>
        /// 章ごとの印刷設定を使用するのコマンドが実行可能かを表します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>true:コマンド実行可能。false:コマンド実行不可能。</returns>
        private Boolean useChapterSettingsCanExecute(Object i_parameter)
        {
            // Same gate as the other edit commands.
            return m_canEdit && i_parameter != null;
        }

        /// <summary>
        /// コンボボックスの選択変更が実行されたイベントのコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void selectedChangedComboBoxExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectedChangedComboBoxExecute", "Argument1 = {0}", i_parameter);

                CDtPrintSettingsBasicItemData selectItemData = null;
                var triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
                if (triggerActionArgs != null)
                {
                    SelectionChangedEventArgs eventArgs = null;
                    eventArgs = triggerActionArgs.EventArgs as SelectionChangedEventArgs;
                    // Only the first added item is used. An event that only removes items does
                    // nothing.
                    if (eventArgs != null && eventArgs.AddedItems.Count > 0)
                    {
                        selectItemData = eventArgs.AddedItems[0] as CDtPrintSettingsBasicItemData;
                    }
                }

                if (selectItemData != null)
                {
                    // Maps the item's binding key back to its attribute. An unmapped key yields
                    // null and nothing is written.
                    var attributeID = PrintSettingsControlDataUtility.TryConvertAttributeIDFromItemKey(selectItemData.ItemKey);
                    if (attributeID != null)
                    {
                        // Writes the selected item's ID as the chapter value.
                        setChapterPrintSetting(attributeID.Value, selectItemData.ID);
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectedChangedComboBoxExecute", null);
            }
        }

        /// <summary>
        /// コンボボックスの選択変更が実行されたイベントのコマンドが実行可能かを表します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>true:コマンド実行可能。false:コマンド実行不可能。</returns>
        private Boolean selectedChangedComboBoxCanExecute(Object i_parameter)
        {
            // This gate is what keeps combo box selections made by updateSelection from being
            // written back while m_canEdit is false.
            return m_canEdit && i_parameter != null;
        }

        /// <summary>
        /// ダイアログのOKボタンのクリックコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void clickOKButtonExecute(Object i_parameter)
        {
            // Starts as true. If apply throws, the value stays true, so after the error box the
            // finally block still closes the dialog.
            var result = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickOKButtonExecute", "Argument1 = {0}", i_parameter);

                // apply returns false only when checkColorSettings stops the operation, for
                // example when the user answers No.
                result = apply();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                if (result)
                {
                    // The dialog closes in every case except a false result from apply, including
                    // after a rethrown exception.
                    DialogClose = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickOKButtonExecute", null);
            }
        }

        /// <summary>
        /// ダイアログの適用ボタンのクリックコマンドの実行を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void applyExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "applyExecute", "Argument1 = {0}", i_parameter);

                // The result is ignored. Apply leaves the dialog open whether or not the color
                // check passed.
                apply();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                showCommonExeptionErrorMessage(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "applyExecute", null);
            }
        }

        /// <summary>
        /// ダイアログの適用ボタンのクリックコマンドが実行可能かを表します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>true:コマンド実行可能。false:コマンド実行不可能。</returns>
        private Boolean applyCanExecute(Object i_parameter)
        {
            // Starts false, becomes true after any edit refresh, and returns to false after a
            // successful apply.
            return m_canApply;
        }

        /// <summary>
        /// ダイアログに編集された情報でドキュメントの印刷設定を設定します。
        /// </summary>
        /// <returns>true:正常終了。false:異常終了。</returns>
        private bool apply()
        {
            var result = true;

            // カラー設定の整合性をチェック、実行
            result = checkColorSettings();

            if (result)
            {
                // Pushes the edited chapter settings to every selected chapter.
                applyChapterPrintSettings();

                // Refreshes the cached document color mode after applying, so the next color check
                // compares against the current document value.
                m_documentColorMode = (DtColorMode)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ColorMode);
                // Apply is disabled until the next edit refresh turns it back on.
                m_canApply = false;
            }

            return result;
        }

        /// <summary>
        /// ダイアログの右上の閉じるボタンクリック時に実行される処理。変更をキャンセルしてから閉じる
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        [SuppressMessage("IwDotNetAnalyzer.CSharp.Platform.Naming.Rules", "IW1003:CatchexceptionsIndividually", Justification = "共通例外処理のため")]
        private void closeCommandExecute(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closeCommandExecute", "Argument1 = {0}", i_parameter);

                // 設定の変更をキャンセル
                m_binderStatusViewModel.GetFacadeAccessAgent().CancelAllPrintSettings();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Unlike the edit commands, the close handler shows no error box and rethrows
                // every exception after logging it.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closeCommandExecute", null);
            }
        }

        /// <summary>
        /// 対象章に印刷設定を計算して設定します。
        /// </summary>
        /// <param name="i_attribute">印刷設定の属性</param>
        /// <param name="i_value">印刷設定の設定値</param>
        private void setChapterPrintSetting(DtAttribute i_attribute, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setChapterPrintSetting", "Argument1 = {0} : Argument2 = {1}", i_attribute, i_value);

                // Every single-value edit targets the cached chapter index.
                var targetChapterIndex = getTargetChapterIndex();
                // The facade returns a conflict result describing which attributes changed in
                // value, alternatives or validity. updateData uses it to refresh only those
                // controls.
                var result = m_binderStatusViewModel.GetFacadeAccessAgent().SetChapterValue(targetChapterIndex, i_attribute, i_value);

                updateData(result);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setChapterPrintSetting", null);
            }
        }

        /// <summary>
        /// 対象章に印刷設定を計算して設定します。
        /// </summary>
        /// <param name="i_setValueList">設定値リスト</param>
        private void setChapterPrintSettings(IDictionary<DtAttribute, object> i_setValueList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setChapterPrintSettings", "Argument1 = {0}", i_setValueList);

                var targetChapterIndex = getTargetChapterIndex();

                // The batch form lets the facade resolve the group's values together, returning
                // one conflict result.
                var result = m_binderStatusViewModel.GetFacadeAccessAgent().SetChapterValues(targetChapterIndex, i_setValueList);

                updateData(result);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setChapterPrintSettings", null);
            }
        }

        /// <summary>
        /// 対象章に印刷設定を計算して除去します。
        /// </summary>
        /// <param name="i_attributeList">印刷設定の属性リスト</param>
        private void removeChapterPrintSettings(IList<DtAttribute> i_attributeList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removeChapterPrintSettings", "Argument1 = {0}", i_attributeList);

                var targetChapterIndex = getTargetChapterIndex();

                // Removal also returns a conflict result. Its after values are null, which
                // unchecks the group box through updateUseChapterSettings.
                var result = m_binderStatusViewModel.GetFacadeAccessAgent().RemoveChapterValues(targetChapterIndex, i_attributeList);

                updateData(result);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removeChapterPrintSettings", null);
            }
        }

        /// <summary>
        /// 印刷設定の適用処理を行います。
        /// </summary>
        private void applyChapterPrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".applyChapterPrintSettings", null);

                // The source chapter is the cached target index, and the destination list is the
                // cached selection.
                var targetChapterIndex = getTargetChapterIndex();
                var applyTargetChapterIndexList = getApplyTargetChapterIndexList();
                // The change is executed with the apply operation type through the executor,
                // together with the status view model's save manager.
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtChapterPrintSettingsChange(
                    m_binderStatusViewModel.GetFacadeAccessAgent(),
                    CDtChapterPrintSettingsChange.DtOperationType.Apply,
                    targetChapterIndex,
                    applyTargetChapterIndexList),
                    m_binderStatusViewModel.SaveManager);

                // Raised after the change executes.
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".applyChapterPrintSettings", null);
            }
        }

        /// <summary>
        /// 対象の章のインデックスを取得します。
        /// </summary>
        /// <returns>対象の章のインデックス</returns>
        private int getTargetChapterIndex()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTargetChapterIndex", null);
                // -1 marks "not computed yet". Once set, the value is cached, so later changes to
                // the tree selection do not move the dialog to another chapter. With no selection,
                // it stays -1 and is searched again on every call.
                if (m_targetChapterIndex == -1)
                {
                    foreach (var i in m_binderStatusViewModel.GetDocumentTreeSelectedIndexes())
                    {
                        // Keeps the smallest selected index. For example, selected {5, 2, 8} gives
                        // 5, then 2, and 8 is ignored, so the result is 2.
                        if (m_targetChapterIndex < 0 || m_targetChapterIndex > i)
                        {
                            m_targetChapterIndex = i;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getTargetChapterIndex", "Return = {0}", m_targetChapterIndex);
            }

            return m_targetChapterIndex;
        }

        /// <summary>
        /// 印刷設定の適用処理を行うターゲットの章のインデックスのリストを取得します。
        /// </summary>
        /// <returns>適用処理を行うターゲットの章のインデックスのリスト</returns>
        private IList<int> getApplyTargetChapterIndexList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTargetChapterIndex", null);
                // Copied once into a new list in the order returned, so later tree selection
                // changes do not alter which chapters apply touches.
                if (m_applyTargetChapterIndexList == null)
                {
                    var selectedIndexes = m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    m_applyTargetChapterIndexList = new List<int>(selectedIndexes);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getTargetChapterIndex", "Return = {0}", m_applyTargetChapterIndexList);
            }

            return m_applyTargetChapterIndexList;
        }

        /// <summary>
        /// 指定された属性の印刷設定情報の値を取得します。
        /// </summary>
        /// <param name="i_attribute">印刷設定の属性</param>
        /// <returns>印刷設定値</returns>
        private object getSelectedValueOfControlData(DtAttribute i_attribute)
        {
            object value = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getSelectedValueOfControlData", "Argument1 = {0}", i_attribute);

                // May return null for an attribute with no control, in which case the value stays
                // null unless one of the enum cases below applies.
                var controlData = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(i_attribute);

                var itemsControlData = controlData as CDtPrintSettingsBasicItemsControlData;
                if (itemsControlData != null)
                {
                    // Requires a selected item, because the ID is read from SelectedItem.
                    value = itemsControlData.SelectedItem.ID;
                }

                var toggleButtonControlData = controlData as CDtToggleButtonControlData;
                if (toggleButtonControlData != null)
                {
                    // The toggle's view value is converted to the model type, so the result
                    // matches what clickCheckBoxExecute would write.
                    value = CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(i_attribute, toggleButtonControlData.SelectedItem);
                }

                // 用紙方向 なぜかの属性のままバインドしています。
                if (i_attribute == DtAttribute.PaperOrient)
                {
                    // The enum selection overrides anything set above for paper orientation.
                    value = PaperOrient.SelectedItem;
                }
                else if (i_attribute == DtAttribute.PrintAreaType)
                {
                    // Print area is read the same way, from its enum selection.
                    value = PrintAreaType.SelectedItem;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getSelectedValueOfControlData", "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// 共通例外のエラーメッセージを表示する。
        /// </summary>
        /// <param name="i_exception">出力例外</param>
        private static void showCommonExeptionErrorMessage(Exception i_exception)
        {
            // エラーメッセージ表示
            var moduleId = "BND";
            // Default module and code, used when the exception is not a CIwException.
            var returnCode = 30;
            var commonException = i_exception as CIwException;

            if (commonException != null)
            {
                // For a CIwException, its own module ID and return code replace the defaults.
                moduleId = commonException._ModuleId;
                returnCode = commonException._ReturnCode;
            }

            var topWinHandle = getTopWindowHandle();
            // Shows the common error message, owned by the current top window, with the formatted
            // module and code.
            CDtMessageBox.ShowMessageBox(topWinHandle, "MG_BND_0076", CDtMessageBox.FormatErrorCode(moduleId, returnCode));
        }

        /// <summary>
        /// トップウィンドウのハンドルを取得
        /// </summary>
        /// <returns>トップウィンドウのハンドル</returns>
        private static IntPtr getTopWindowHandle()
        {
            // The top window of the current thread's window is used as the owner for the dialog's
            // message boxes.
            return CDtCommonUIControlsUtility.GetTopWindowHandle(CDtUIUtility.GetCurrentThreadWindow());
        }

        /// <summary>
        /// カラー設定の整合性をチェックします。
        /// </summary>
        /// <returns>true:続行可能。false:続行不可。</returns>
        private bool checkColorSettings()
        {
            var result = true;

            var facade = m_binderStatusViewModel.GetFacadeAccessAgent();

            // 対象章の設定を取得
            var targetChapterIndex = getTargetChapterIndex();

            // カラー設定が使用設定に
            if (facade.GetChapterValue(targetChapterIndex, DtAttribute.ColorMode) != null)
            {
                // Checks run only when the target chapter has its own color mode. Otherwise the
                // method returns true right away.
                if (m_documentColorMode == DtColorMode.Color)
                {
                    // The cached document mode is tested, not a fresh read. When it is Color, a
                    // confirmation is shown: Yes continues, No stops, and any other answer leaves
                    // the result true.
                    var messageResult = CDtMessageBox.ShowMessageBox(getTopWindowHandle(), "MG_BND_0130", string.Empty);
                    // When IsFunctionable is false after the box, the apply is stopped whatever
                    // the answer was.
                    if (IsFunctionable)
                    {
                        if (messageResult == DtMessageResult.Yes)
                        {
                            result = true;
                        }
                        else if (messageResult == DtMessageResult.No)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }

                if (result)
                {
                    // When no chapter page color mode exists and the document print style is
                    // Booklet, an informational message is shown. It stops the apply only when
                    // IsFunctionable is false afterwards.
                    if (!facade.IsExistChapterPageColorMode())
                    {
                        var printStyle = (DtPrintStyle)facade.GetDocumentValue(DtAttribute.PrintStyle);
                        if (printStyle == DtPrintStyle.Booklet)
                        {
                            CDtMessageBox.ShowMessageBox(getTopWindowHandle(), "MG_BND_0219", string.Empty);
                            if (!IsFunctionable)
                            {
                                result = false;
                            }
                        }
                    }
                }
            }

            // true means apply may proceed, and false means nothing is written.
            return result;
        }

        /// <summary>
        /// CDtUseChapterSettingsKeyから属性IDリストへの変換を行います。
        /// </summary>
        /// <param name="i_useChapterSettingsKey">章ごとの印刷設定のキー</param>
        /// <returns>属性IDリスト</returns>
        private IList<DtAttribute> tryConvertAttributeIDListFromUseChapterSettingsKey(DtBindingSourceKey i_useChapterSettingsKey)
        {
            IList<DtAttribute> attributeIDList = null;

            // A linear scan over the 13 groups that returns the table's own list instance, so
            // callers share it rather than a copy.
            foreach (var useChapterSettingsKeyAndAttributeID in TableOfUseChapterSettingsKeyAndAttributeID)
            {
                if (useChapterSettingsKeyAndAttributeID.Key.Equals(i_useChapterSettingsKey))
                {
                    attributeIDList = useChapterSettingsKeyAndAttributeID.Value;
                    break;
                }
            }

            return attributeIDList;
        }

        /// <summary>
        /// 属性IDから章ごとの印刷設定の使用フラグへの変換を行います。
        /// </summary>
        /// <param name="i_attribute">属性</param>
        /// <returns>章ごとの印刷設定の使用フラグ</returns>
        private CDtToggleButtonControlData tryConvertUseChapterSettingsControlDataFromAttributeID(DtAttribute i_attribute)
        {
            CDtToggleButtonControlData useChapterSettingsControlData = null;
            foreach (var useChapterSettingsKeyAndAttributeID in TableOfUseChapterSettingsKeyAndAttributeID)
            {
                // Each attribute belongs to at most one group in the table below, so the first
                // match is the only match.
                if (useChapterSettingsKeyAndAttributeID.Value.Contains(i_attribute))
                {
                    // Resolves the group key to its toggle control data through the utility, and
                    // returns null when that key's control is not a toggle.
                    useChapterSettingsControlData = PrintSettingsControlDataUtility.TryConvertControlDataFromItemKey(useChapterSettingsKeyAndAttributeID.Key) as CDtToggleButtonControlData;
                    break;
                }
            }

            return useChapterSettingsControlData;
        }

        /// <summary>
        /// バインディングのItemKeyから印刷設定の属性へのテーブルを作成します。
        /// </summary>
        /// <returns>バインディングのItemKeyから印刷設定の属性へのテーブル</returns>
        private static IDictionary<DtBindingSourceKey, DtAttribute> createTableOfBindingSourceKeyAndAttributeID()
        {
            // Maps the 24 value-bearing binding keys to attributes. Dictionary.Add throws on a
            // repeated key, so each key appears once. The 13 group keys are left out, so they
            // never resolve to an attribute.
            var tableOfBindingSourceKeyAndAttributeID = new Dictionary<DtBindingSourceKey, DtAttribute>();
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperSize, DtAttribute.PaperSize);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperOrient, DtAttribute.PaperOrient);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PageLayout, DtAttribute.PageLayout);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PageLayoutOrder, DtAttribute.PageLayoutOrder);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.Borderline, DtAttribute.Borderline);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ManuscriptArrange, DtAttribute.ManuscriptArrange);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ScaleAccordingPrintArea, DtAttribute.ScaleAccordingPrintArea);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PrintAreaType, DtAttribute.PrintAreaType);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PrintStyle, DtAttribute.PrintStyle);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ColorMode, DtAttribute.ColorMode);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.Staple, DtAttribute.Staple);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperSource, DtAttribute.PaperSource);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.InsertTab, DtAttribute.TabPaper);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.InsertedSheet, DtAttribute.InsertedSheet);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.InsertedSheetPrintMode, DtAttribute.InsertedSheetPrintMode);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsHeaderLayoutedPage, DtAttribute.IsHeaderLayoutedPage);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsFooterLayoutedPage, DtAttribute.IsFooterLayoutedPage);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsHeaderLayoutedPageCount, DtAttribute.IsHeaderLayoutedPageCount);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsFooterLayoutedPageCount, DtAttribute.IsFooterLayoutedPageCount);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsHeaderDocumentPage, DtAttribute.IsHeaderDocumentPage);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsFooterDocumentPage, DtAttribute.IsFooterDocumentPage);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsHeaderDocumentPageCount, DtAttribute.IsHeaderDocumentPageCount);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.IsFooterDocumentPageCount, DtAttribute.IsFooterDocumentPageCount);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PrintPageStamp, DtAttribute.Stamp);
            return tableOfBindingSourceKeyAndAttributeID;
        }

        /// <summary>
        /// バインディングのItemKeyと印刷設定コントロールデータのテーブルを作成します。
        /// </summary>
        /// <returns>バインディングのItemKeyと印刷設定コントロールデータのテーブル</returns>
        private IDictionary<DtBindingSourceKey, CDtItemsControlData> createTableOfBindingSourceKeyAndControlData()
        {
            // Registers 37 controls: the 13 group toggles and the 24 value controls. Reading each
            // property here creates its instance, which is why this method is not static.
            var tableOfBindingSourceKeyAndControlData = new Dictionary<DtBindingSourceKey, CDtItemsControlData>();
            // The group toggles are registered alongside the value controls, so
            // TryConvertControlDataFromItemKey can resolve both kinds.
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUsePaperSettings, IsUsePaperSettings);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperSize, PaperSize);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperOrient, PaperOrient);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUsePageLayout, IsUsePageLayout);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PageLayout, PageLayout);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PageLayoutOrder, PageLayoutOrder);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.Borderline, Borderline);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseManuscriptSettings, IsUseManuscriptSettings);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ManuscriptArrange, ManuscriptArrange);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ScaleAccordingPrintArea, ScaleAccordingPrintArea);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PrintAreaType, PrintAreaType);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUsePrintStyle, IsUsePrintStyle);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PrintStyle, PrintStyle);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseColorMode, IsUseColorMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ColorMode, ColorMode);

            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseStaple, IsUseStaple);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.Staple, Staple);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUsePaperSource, IsUsePaperSource);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperSource, PaperSource);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseInsertSheet, IsUseInsertSheet);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.InsertTab, InsertTab);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.InsertedSheet, InsertedSheet);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.InsertedSheetPrintMode, InsertedSheetPrintMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseLayoutedPageHeader, IsUseLayoutedPageHeader);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseLayoutedPageFooter, IsUseLayoutedPageFooter);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseDocumentPageHeader, IsUseDocumentPageHeader);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseDocumentPageFooter, IsUseDocumentPageFooter);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsHeaderLayoutedPage, LayoutedPageHeaderMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsFooterLayoutedPage, LayoutedPageFooterMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsHeaderLayoutedPageCount, LayoutedPageHeaderCountMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsFooterLayoutedPageCount, LayoutedPageFooterCountMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsHeaderDocumentPage, DocumentPageHeaderMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsFooterDocumentPage, DocumentPageFooterMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsHeaderDocumentPageCount, DocumentPageHeaderCountMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsFooterDocumentPageCount, DocumentPageFooterCountMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.IsUseStamp, IsUseStamp);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PrintPageStamp, PrintPageStamp);
            return tableOfBindingSourceKeyAndControlData;
        }

        /// <summary>
        /// バインディングのItemKeyと添えられた属性IDリストのテーブルを作成します。
        /// </summary>
        /// <returns>バインディングのItemKeyと添えられた属性IDリストのテーブル</returns>
        private static IDictionary<DtBindingSourceKey, IList<DtAttribute>> createTableOfUseChapterSettingsKeyAndAttributeID()
        {
            // Defines 13 groups. Each group's check box governs the listed attributes, and no
            // attribute is listed in more than one group.
            var tableOfUseChapterSettingsKeyAndAttributeID = new Dictionary<DtBindingSourceKey, IList<DtAttribute>>();
            // Paper size and orientation form one group, so checking it writes both and unchecking
            // it removes both.
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUsePaperSettings, new List<DtAttribute>() { DtAttribute.PaperSize, DtAttribute.PaperOrient });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUsePageLayout, new List<DtAttribute>() { DtAttribute.PageLayout, DtAttribute.PageLayoutOrder, DtAttribute.Borderline });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseManuscriptSettings, new List<DtAttribute>() { DtAttribute.ScaleAccordingPrintArea, DtAttribute.PrintAreaType, DtAttribute.ManuscriptArrange });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUsePrintStyle, new List<DtAttribute>() { DtAttribute.PrintStyle });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseColorMode, new List<DtAttribute>() { DtAttribute.ColorMode });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseStaple, new List<DtAttribute>() { DtAttribute.Staple });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUsePaperSource, new List<DtAttribute>() { DtAttribute.PaperSource });
            // The insert group uses the attribute TabPaper for the InsertTab control, matching the
            // key-to-attribute table above.
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseInsertSheet, new List<DtAttribute>() { DtAttribute.TabPaper, DtAttribute.InsertedSheet, DtAttribute.InsertedSheetPrintMode });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseLayoutedPageHeader, new List<DtAttribute>() { DtAttribute.IsHeaderLayoutedPage, DtAttribute.IsHeaderLayoutedPageCount });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseLayoutedPageFooter, new List<DtAttribute>() { DtAttribute.IsFooterLayoutedPage, DtAttribute.IsFooterLayoutedPageCount });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseDocumentPageHeader, new List<DtAttribute>() { DtAttribute.IsHeaderDocumentPage, DtAttribute.IsHeaderDocumentPageCount });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseDocumentPageFooter, new List<DtAttribute>() { DtAttribute.IsFooterDocumentPage, DtAttribute.IsFooterDocumentPageCount });
            tableOfUseChapterSettingsKeyAndAttributeID.Add(DtBindingSourceKey.IsUseStamp, new List<DtAttribute>() { DtAttribute.Stamp });

            // The returned dictionary is cached by TableOfUseChapterSettingsKeyAndAttributeID and
            // is not rebuilt.
            return tableOfUseChapterSettingsKeyAndAttributeID;
        }
        #endregion
    }
}
