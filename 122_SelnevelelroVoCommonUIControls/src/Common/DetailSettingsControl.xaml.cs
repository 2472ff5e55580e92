/*
 * Shows the export range options for an export and turns the selected range option into a mode, an
 * editable flag and an explanatory text. Parent views set and read the dependency properties. The
 * control's own grid binds to the plain properties, which raise PropertyChanged. The option list
 * depends on SupportedExportType. It is built and cached on first read, so SupportedExportType
 * must be set before then. When the selection command runs, executeExportRangeSelectionChange
 * reads SelectedExportRangeIndex and sets CurrentOutputRangeMode, IsSettingExportRange and
 * Comment. Reading an empty Comment also runs that logic, so the first binding read fills the
 * text.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// CDtDetailSettingsControl.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtDetailSettingsControl : UserControl, INotifyPropertyChanged
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtDetailSettingsControl()
        {
            // for glossary
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");

            // m_controlGrid is created by InitializeComponent, so it must run before the
            // DataContext assignment below.
            this.InitializeComponent();

            // Bindings inside the grid then resolve against this control's own properties, not the
            // DataContext a parent passes down.
            this.m_controlGrid.DataContext = this;
        }
        #endregion

        #region Properties
        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected OnPropertyChanged[for INotifyPropertyChanged]
        /// </summary>
        /// <param name="name">string[PropertyName]</param>
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// IsSupportedExportRange
        /// </summary>
        public bool IsSupportedExportRange
        {
            get
            {
                return (bool)this.GetValue(IsSupportedExportRangeProperty);
            }

            set
            {
                this.SetValue(IsSupportedExportRangeProperty, value);
            }
        }

        /// <summary>
        /// 現在の設定範囲を表すプロパティです。
        /// </summary>
        public DtOutputRangeMode CurrentOutputRangeMode
        {
            get
            {
                return (DtOutputRangeMode)this.GetValue(CurrentOutputRangeModeProperty);
            }

            set
            {
                this.SetValue(CurrentOutputRangeModeProperty, value);
            }
        }

        /// <summary>
        /// 設定するあめのコマンド
        /// </summary>
        public ICommand DetailSettingCommand
        {
            get
            {
                return (ICommand)this.GetValue(DetailSettingCommandProperty);
            }

            set
            {
                this.SetValue(DetailSettingCommandProperty, value);
            }
        }

        /// <summary>
        /// 詳細設定ボタン表示
        /// </summary>
        public bool IsVisibleDetailSetting
        {
            get
            {
                return (bool)this.GetValue(IsVisibleDetailSettingProperty);
            }

            set
            {
                this.SetValue(IsVisibleDetailSettingProperty, value);
            }
        }

        /// <summary>
        /// 範囲指定式
        /// </summary>
        public string ExportRange
        {
            get
            {
                return (string)this.GetValue(ExportRangeProperty);
            }

            set
            {
                this.SetValue(ExportRangeProperty, value);
            }
        }


        /// <summary>
        /// IsExportRangeSelectAll
        /// </summary>

        public bool IsExportRangeSelectAll
        {
            get
            {
                return (bool)this.GetValue(IsExportRangeSelectAllProperty);
            }
            set
            {
                this.SetValue(IsExportRangeSelectAllProperty, value);
            }

        }

        /// <summary>
        /// for Export
        /// </summary>
        public DtDetailSettingsControlType SupportedExportType
        {
            get
            {
                return (DtDetailSettingsControlType)this.GetValue(SupportedExportTypeProperty);
            }

            set
            {
                this.SetValue(SupportedExportTypeProperty, value);
            }
        }

        /// <summary>
        /// DetailSettingMinHeight
        /// </summary>
        public double DetailSettingMinHeight
        {
            get
            {
                if (this.IsSupportedExportRange)
                {
                    // The value is computed on every read from IsSupportedExportRange: 80 when
                    // range selection is supported, otherwise 0.
                    return 80;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 出力範囲指定オプション項目
        /// </summary>
        public Collection<CDtExportTypeItem> ExportRangeTypes
        {
            get
            {
                // The list is built once and cached, so a later change to SupportedExportType does
                // not rebuild it. For Pdf it is [DtAll, DtIndex, DtSearch]. For Office, Tiff and
                // Jpeg it is [DtAll, DtRange]. For any other type it holds only DtAll.
                if (this._exportRangeTypes == null)
                {
                    this._exportRangeTypes = new Collection<CDtExportTypeItem>();
                    // Labels come from glossary resources. TryFindResource returns null for a
                    // missing key, so a label can be null.
                    this._exportRangeTypes.Add(new CDtExportTypeItem(DtOutputRangeMode.DtAll, Application.Current.TryFindResource("GL_CUC_0003_0002") as string));
                    // The entries added here fix the meaning of each index.
                    // SelectedExportRangeIndex and executeExportRangeSelectionChange both depend
                    // on this order.
                    switch (this.SupportedExportType)
                    {
                        case DtDetailSettingsControlType.Pdf:
                            this._exportRangeTypes.Add(new CDtExportTypeItem(DtOutputRangeMode.DtIndex, Application.Current.TryFindResource("GL_CUC_0003_0011") as string));
                            this._exportRangeTypes.Add(new CDtExportTypeItem(DtOutputRangeMode.DtSearch, Application.Current.TryFindResource("GL_CUC_0003_0003") as string));
                            break;

                        case DtDetailSettingsControlType.Office:
                        case DtDetailSettingsControlType.Tiff:
                        case DtDetailSettingsControlType.Jpeg:
                            this._exportRangeTypes.Add(new CDtExportTypeItem(DtOutputRangeMode.DtRange, Application.Current.TryFindResource("GL_CUC_0003_0008") as string));
                            break;
                    }
                }

                return this._exportRangeTypes;
            }
        }

        /// <summary>
        /// 出力範囲指定オプション項目
        /// </summary>
        public int SelectedExportRangeIndex
        {
            get
            {
                return this._selectedExportRangeIndex;
            }

            set
            {
                // Setting the index only raises change notification. The mode and comment update
                // only when the selection command runs or when Comment is read while empty.
                if (this._selectedExportRangeIndex != value)
                {
                    this._selectedExportRangeIndex = value;
                    this.OnPropertyChanged("SelectedExportRangeIndex");
                }
            }
        }

        /// <summary>
        /// Gets or sets CommentLabel
        /// </summary>
        public string Comment
        {
            get
            {
                // ステータスの設定
                if (String.IsNullOrEmpty(this._comment) && this.IsSupportedExportRange)
                {
                    this.executeExportRangeSelectionChange(null);
                }

                return this._comment;
            }

            set
            {
                if (this._comment != value)
                {
                    this._comment = value;
                    // Notification is raised only on a real change, which avoids repeated binding
                    // updates when the same text is set again.
                    this.OnPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// 検索条件情報を操作可能かどうか
        /// </summary>
        public bool IsSettingExportRange
        {
            get
            {
                return this._isSettingExportRange;
            }

            set
            {
                if (this._isSettingExportRange != value)
                {
                    this._isSettingExportRange = value;
                    // Bindings in the grid use this flag to enable or disable range input.
                    this.OnPropertyChanged("IsSettingExportRange");
                }
            }
        }

        /// <summary>
        /// ExportRangeSelectionChangedCommand
        /// </summary>
        public ICommand ExportRangeSelectionChangedCommand
        {
            get
            {
                if (this.m_exportRangeSelectionChangedCommand == null)
                {
                    // The command is created once on first read. Its parameter is passed through,
                    // but executeExportRangeSelectionChange ignores it.
                    this.m_exportRangeSelectionChangedCommand = new CDtRelayCommand(this.executeExportRangeSelectionChange);
                }

                return this.m_exportRangeSelectionChangedCommand;
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// This is null until ExportRangeTypes is first read, then it holds the cached option list.
        /// </summary>
        Collection<CDtExportTypeItem> _exportRangeTypes = null;

        /// <summary>
        /// 出力範囲指定オプション項目
        /// </summary>
        private int _selectedExportRangeIndex = 0;

        // ステータスの設定
        private string _comment = String.Empty;

        /// <summary>
        /// 検索条件情報を操作可能かどうか
        /// </summary>
        private bool _isSettingExportRange = false;

        /// <summary>
        /// 出力範囲指定コンボボックスの選択項目変更コマンド。
        /// </summary>
        private ICommand m_exportRangeSelectionChangedCommand;

        /// <summary>
        /// 出力範囲指定コンボボックスの選択項目変更処理
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void executeExportRangeSelectionChange(object param)
        {
            // An index outside the list disables range editing and leaves the mode and comment as
            // they were. For example, the Office list has a count of 2, so index 2 fails because 2
            // < 3.
            if (this.ExportRangeTypes == null || this.SelectedExportRangeIndex < 0 || this.ExportRangeTypes.Count < this.SelectedExportRangeIndex + 1)
            {
                this.IsSettingExportRange = false;
                return;
            }

            // This writes a dependency property, so parent bindings on CurrentOutputRangeMode see
            // the newly selected mode.
            this.CurrentOutputRangeMode = this.ExportRangeTypes[this.SelectedExportRangeIndex].OutputRangeMode;

            // The DtAll option needs no range input. Its comment depends on the export type, and
            // for types not listed below the comment is left unchanged.
            if (this.CurrentOutputRangeMode == DtOutputRangeMode.DtAll)
            {
                this.IsSettingExportRange = false;

                switch (this.SupportedExportType)
                {
                    case DtDetailSettingsControlType.Pdf:
                        this.Comment = Application.Current.TryFindResource("GL_CUC_0003_0006") as string;
                        break;

                    case DtDetailSettingsControlType.Office:
                    case DtDetailSettingsControlType.Tiff:
                    case DtDetailSettingsControlType.Jpeg:
                        this.Comment = Application.Current.TryFindResource("GL_CUC_0003_0009") as string;
                        break;
                }

                return;
            }

            // Every option other than DtAll enables range input.
            this.IsSettingExportRange = true;

            switch (this.SupportedExportType)
            {
                case DtDetailSettingsControlType.Pdf:
                    // On the Pdf list, DtIndex has its own text. Any other mode, which on that
                    // list is DtSearch, gets the search text.
                    if (this.CurrentOutputRangeMode == DtOutputRangeMode.DtIndex)
                    {
                        this.Comment = Application.Current.TryFindResource("GL_CUC_0003_0012") as string;
                    }
                    else
                    {
                        this.Comment = Application.Current.TryFindResource("GL_CUC_0003_0007") as string;
                    }
                    break;

                case DtDetailSettingsControlType.Office:
                // Office, Tiff and Jpeg offer only DtRange besides DtAll, so they share one text.
                case DtDetailSettingsControlType.Tiff:
                case DtDetailSettingsControlType.Jpeg:
                    this.Comment = Application.Current.TryFindResource("GL_CUC_0003_0010") as string;
                    break;
            }
        }
        #endregion

        #region DependencyProperties
        /// <summary>
        /// 上の「検索条件に合う範囲」を表す依存プロパティです。
        /// </summary>
        public static readonly DependencyProperty IsSupportedExportRangeProperty = DependencyProperty.Register("IsSupportedExportRange", typeof(bool), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// 現在の設定範囲を表す依存プロパティです。
        /// </summary>
        public static readonly DependencyProperty CurrentOutputRangeModeProperty = DependencyProperty.Register("CurrentOutputRangeMode", typeof(DtOutputRangeMode), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata());

        /// <summary>
        /// 設定するあめのコマンド
        /// </summary>
        public static readonly DependencyProperty DetailSettingCommandProperty = DependencyProperty.Register("DetailSettingCommand", typeof(ICommand), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 詳細設定画面表示
        /// </summary>
        public static readonly DependencyProperty IsVisibleDetailSettingProperty = DependencyProperty.Register("IsVisibleDetailSetting", typeof(bool), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// export_range
        /// </summary>
        public static readonly DependencyProperty ExportRangeProperty = DependencyProperty.Register("ExportRange", typeof(string), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// is_export_all
        /// </summary>
        public static readonly DependencyProperty IsExportRangeSelectAllProperty = DependencyProperty.Register("IsExportRangeSelectAll", typeof(bool), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// 出力種別
        /// </summary>
        public static readonly DependencyProperty SupportedExportTypeProperty = DependencyProperty.Register("SupportedExportType", typeof(DtDetailSettingsControlType), typeof(CDtDetailSettingsControl), new FrameworkPropertyMetadata(DtDetailSettingsControlType.Pdf));
        #endregion
    }
}
