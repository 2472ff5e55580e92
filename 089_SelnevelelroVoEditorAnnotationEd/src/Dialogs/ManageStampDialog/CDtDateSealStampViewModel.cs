/*
 * View model for the date-seal stamp editor, with upper text, date and lower text blocks, built on
 * a stamp view-model base whose properties it fills and reads. PrepareTextEdit loads a settings
 * object into those properties while preview updates are suppressed, then triggers one preview
 * update at the end. Commands, each created on the first get of its property, handle the text
 * boxes, the date settings dialog, the date-format and border combo boxes, and the font dialog;
 * they write back into the same shared state (DateSettings, the three block view models,
 * BaseColor, StampBoxType, stamp size). The font command snapshots the blocks and stamp size first
 * so a cancelled dialog can be rolled back, and the edit mode decides whether stamp size or font
 * size may be edited.
 */
using System;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// 日付印ViewModelクラス
    /// </summary>
    public class CDtDateSealStampViewModel : CDtStampViewModelBase
    {
        ///============================================================
        /// フィールド
        ///============================================================

        /// <summary>
        /// マルチライン化するTextBox.TextChangeコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _textBoxTextChangeCommand = null;

        /// <summary>
        /// 日付設定ダイアログを開くコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _stampMiddleDateButtonCommand = null;

        /// <summary>
        /// 文字列書式ComboBox.SelectionChange時のコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _stampMiddleComboBoxSelectionChangedCommand = null;

        /// <summary>
        /// 枠(ComboBox)SelectionChangedCommand
        /// </summary>
        private CDtIntegrateRelayCommand _borderComboBoxSelectionChangedCommand = null;

        /// <summary>
        /// 文字フォント編集ダイアログ起動コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _showFontSettingsDialogCommand = null;

        /// <summary>
        /// フォントサイズの有効／無効状態
        /// </summary>
        private bool m_fontSizeEnabled = true;

        /// <summary>
        /// スタンプサイズの有効／無効状態
        /// </summary>
        private bool m_stampSizeEnabled = true;

        ///============================================================
        /// プロパティ
        ///============================================================
        /// <summary>
        /// フォントサイズの有効／無効状態を取得・設定します。
        /// </summary>
        public bool FontSizeEnabled
        {
            get
            {
                return this.m_fontSizeEnabled;
            }

            set
            {
                // A notification is raised only on a real change, so PrepareTextEdit can assign
                // the same value again without an extra PropertyChanged.
                if (!this.m_fontSizeEnabled.Equals(value))
                {
                    this.m_fontSizeEnabled = value;
                    // The string must match the property name exactly, or bindings on
                    // FontSizeEnabled will not refresh.
                    this.NotifyPropertyChanged("FontSizeEnabled");
                }
            }
        }

        /// <summary>
        /// スタンプサイズの有効／無効状態を取得・設定します。
        /// </summary>
        public bool StampSizeEnabled
        {
            get
            {
                return this.m_stampSizeEnabled;
            }

            set
            {
                // Same change check as FontSizeEnabled: assigning an equal value raises no
                // notification.
                if (!this.m_stampSizeEnabled.Equals(value))
                {
                    this.m_stampSizeEnabled = value;
                    // The string must match the property name exactly, or bindings on
                    // StampSizeEnabled will not refresh.
                    this.NotifyPropertyChanged("StampSizeEnabled");
                }
            }
        }


        ///============================================================
        /// コンストラクタ
        ///============================================================
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtDateSealStampViewModel()
        {
            // 初期化時にはプレビュー更新を行わない
            this.IgnoreNotifyUpdatePreview = true;

            // スタンプ機能の種類を初期化
            this.StampType = StampTypes.DateSealStamp;

            // スタンプのサイズを変更されるようにする
            this.CanEditStampSize = true;

            // スタンプ長方形サイズの表示
            this.StampSizeVisibility = System.Windows.Visibility.Visible;
            // A date seal uses only the rectangular width and height inputs, so the diameter input
            // is hidden.
            this.StampSizeDiameterVisibility = System.Windows.Visibility.Collapsed;
            // スタンプ上下／左右余白の表示
            this.PaddingLabelVisibility = System.Windows.Visibility.Collapsed;
            // The padding inputs are hidden for this stamp type, though PrepareTextEdit still
            // loads the padding values.
            this.PaddingTopBottomAndLeftRightVisibility = System.Windows.Visibility.Collapsed;
            this.PaddingTopBottomLeftRightVisibility = System.Windows.Visibility.Collapsed;

            // フォントサイズ変更不可
            this.m_fontSizeEnabled = false;
            // スタンプサイズ変更可
            this.m_stampSizeEnabled = true;
        }


        ///============================================================
        /// メソッド
        ///============================================================
        /// <summary>
        /// 日付印編集開始時の情報を元に、日付印編集に必要なプロパティの設定を行う。
        /// </summary>
        /// <param name="i_settings">設定情報</param>
        /// <param name="i_dateFormatManager">日付書式管理</param>
        /// <param name="i_editMode">編集モード</param>
        [CLSCompliant(false)]
        public void PrepareTextEdit(
            CDtTextStampAnnotationSettings i_settings,
            CDtDateFormatManager i_dateFormatManager,
            DtStampEditMode i_editMode)
        {
            // 指定チェック
            if (i_settings == null)
            {
                // The exception is created first so its message can be logged before it is thrown;
                // the same pattern is used below.
                ArgumentNullException agmNullEx = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", agmNullEx.Message);
                throw agmNullEx;
            }

            // Both arguments are required; i_editMode is a value type and needs no check.
            if (i_dateFormatManager == null)
            {
                ArgumentNullException agmNullEx = new ArgumentNullException("i_dateFormatManager");
                CDtDefines.LOGGER.LogError("{0}", agmNullEx.Message);
                throw agmNullEx;
            }

            // ビューに反映する
            this.IgnoreNotifyUpdatePreview = true;
            // The finally block always turns preview suppression off again and sends one preview
            // update, even if reading a setting throws, for example when BlockSettingList has
            // fewer entries than the part indexes used.
            try
            {
                // ShowDateSettingsDialog later replaces this value when its dialog is confirmed,
                // and the date commands read and change it.
                this.DateSettings = i_settings.DateData;
                this.DateFormatManager = i_dateFormatManager;
                this.CanPreview = i_settings.CanPreview;
                // BlockSettingList is indexed by CDtDateSealSettingParts cast to int, so the list
                // order must follow that enum: upper, date, lower.
                this.UseUpper = i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockUpper].IsUse;
                // Null or empty text becomes string.Empty, so UpperText is never null after
                // loading.
                if (!string.IsNullOrEmpty(i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockUpper].Text))
                {
                    this.UpperText = i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockUpper].Text;
                }
                else
                {
                    this.UpperText = string.Empty;
                }
                // Each block gets its own view model; CanUpdatePreview and IsEnabledFontName later
                // check these per block.
                this.UpperBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockUpper]);

                // The date block carries only its use flag and block view model; its content comes
                // from DateSettings.
                this.UseDate = i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockDate].IsUse;
                this.MiddleBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockDate]);

                // The lower block is loaded the same way as the upper block, including the
                // empty-text handling.
                this.UseLower = i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockLower].IsUse;
                if (!string.IsNullOrEmpty(i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockLower].Text))
                {
                    this.LowerText = i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockLower].Text;
                }
                else
                {
                    this.LowerText = string.Empty;
                }
                this.LowerBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[(int)CDtDateSealSettingParts.BlockLower]);

                // 共通項目
                this.BaseColor = i_settings.ShapeSettings.LineColor;
                // Opacity becomes a transparency percentage. Decimal keeps the result exact: with
                // ColorOpacity 0.8 the value is 1.0 − 0.8 = 0.2, giving 20, where double
                // subtraction would give 0.19999999999999996.
                var transparency = 1.0m - (decimal)(i_settings.ColorOpacity);
                this.Transparency = Convert.ToDouble(transparency * 100);
                this.StampBoxType = i_settings.StampBoxType;
                // Only the DateStamp annotation type is shown vertically; every other type is
                // horizontal.
                this.StampDirection =
                    (i_settings.AnnotationType == AnnotationTypes.DateStamp)
                        ? DtTextOrientation.Vertical
                        : DtTextOrientation.Horizontal;
                // Stored setting values pass through ConvertToUnit before they reach the size and
                // padding properties.
                this.PaddingLeftRight = ConvertToUnit(i_settings.PaddingLeftRight);
                this.PaddingTopBottom = ConvertToUnit(i_settings.PaddingTopBottom);
                this.StampSizeHorizontal = ConvertToUnit(i_settings.BoxSize.Width);
                this.StampSizeVertical = ConvertToUnit(i_settings.BoxSize.Height);

                // Adding or EditingAndSave allows stamp size edits and locks font size; every
                // other mode does the reverse.
                if (i_editMode == DtStampEditMode.Adding || i_editMode == DtStampEditMode.EditingAndSave)
                {
                    // 新規追加と追加後の再編集時はスタンプサイズのみ変更可とする
                    this.StampSizeEnabled = true;
                    this.FontSizeEnabled = false;
                }
                else
                {
                    this.StampSizeEnabled = false;
                    this.FontSizeEnabled = true;
                }

                // Called last, after the enabled flags are set, with the edit mode and the stored
                // box size.
                this.updateStampSizeType(i_editMode, i_settings.BoxSize);
            }
            finally
            {
                // プレビュー更新再開
                this.IgnoreNotifyUpdatePreview = false;
                // まとめてプレビューを更新する
                this.NotifyUpdatePreview();
            }
        }

        /// <summary>
        /// 日付設定ダイアログを表示します。
        /// </summary>
        /// <param name="i_window">親ウィンドウ</param>
        /// <returns>ダイアログのOK／NG</returns>
        public bool? ShowDateSettingsDialog(System.Windows.DependencyObject i_window)
        {
            // The dialog works on a clone, so cancelling leaves the current DateSettings as it
            // was; only OK replaces it.
            var dialog = new CDtDateSettingsDialog();
            dialog.Data = this.DateSettings.Clone();
            dialog.DateFormatManager = this.DateFormatManager;

            // オーナーウィンドウ内に表示する
            CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, System.Windows.Window.GetWindow(i_window));

            // The dialog is modal; execution continues only after it closes.
            var dialogResult = dialog.ShowDialog();

            if (dialogResult == true)
            {
                this.DateSettings = dialog.Data;
            }

            // ダイアログ結果をログに記録
            CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName,
                "Result[{0}]", dialog.DialogResult);

            // The returned value is the dialog's own DialogResult, the same value tested above.
            return dialog.DialogResult;
        }

        /// <summary>
        /// プレビュー更新可能かを判断します。
        /// </summary>
        /// <returns></returns>
        internal override bool CanUpdatePreview()
        {
            // 0のときはすべて選択不可
            bool canUpdatePreview = false;

            // Preview is allowed only if every block in use has a non-empty font name; unused
            // blocks are skipped, and short-circuiting means their view model is not read.
            // Example: upper unused, date font set, lower used with an empty font gives false.
            if (this.UseUpper == false || !string.IsNullOrEmpty(this.UpperBlockViewModel.FontName))
            {
                if (this.UseDate == false || !string.IsNullOrEmpty(this.MiddleBlockViewModel.FontName))
                {
                    if (this.UseLower == false || !string.IsNullOrEmpty(this.LowerBlockViewModel.FontName))
                    {
                        canUpdatePreview = true;
                    }
                }
            }

            return canUpdatePreview;
        }

        /// <summary>
        /// フォント設定ボタン有効／無効判断
        /// </summary>
        /// <returns>
        /// Trueの場合有効
        /// </returns>
        internal override bool IsEnabledFontName()
        {
            // 0のときはすべて選択不可
            var result = false;
            // Same per-block rule as CanUpdatePreview, but it checks each block's
            // IsEnabledFontName instead of its font name.
            if (this.UseUpper == false || this.UpperBlockViewModel.IsEnabledFontName)
            {
                if (this.UseDate == false || this.MiddleBlockViewModel.IsEnabledFontName)
                {
                    if (this.UseLower == false || this.LowerBlockViewModel.IsEnabledFontName)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        


        #region コマンド定義

        /// <summary>
        /// マルチライン化するTextBox.TextChangeコマンドを取得します。
        /// </summary>
        public System.Windows.Input.ICommand TextBoxTextChangeCommand
        {
            get
            {
                // The command is created on the first get and the same instance is returned
                // afterwards; the other command properties follow this pattern.
                if (this._textBoxTextChangeCommand == null)
                {
                    this._textBoxTextChangeCommand = new CDtIntegrateRelayCommand(this.textBoxTextChangeExecute);
                }
                return this._textBoxTextChangeCommand;
            }
        }

        /// <summary>
        /// マルチライン化するTextBox.TextChange時のイベント
        /// </summary>
        /// <param name="i_parameter">
        /// 複数引数を受け取れる用にするため、EventTriggerに指定する共通の引数。
        /// </param>
        private void textBoxTextChangeExecute(Object i_parameter)
        {
            // The parameter is the shared EventTrigger argument, from which the source TextBox and
            // a string naming the block are taken.
            var txtBox = CDtTriggerActionUtility.GetAssociatedObject<System.Windows.Controls.TextBox>(i_parameter);
            var partsName = CDtTriggerActionUtility.GetParameter<string>(i_parameter);

            if (txtBox != null)
            {
                // Only "Upper" and "Lower" are handled; the date block has no free-text box, and
                // any other name is ignored.
                switch (partsName)
                {
                    case "Upper":
                        this.UpperText = txtBox.Text;
                        break;
                    case "Lower":
                        this.LowerText = txtBox.Text;
                        break;
                }
            }
        }

        /// <summary>
        /// 日付設定表示コマンドを取得します。
        /// </summary>
        public System.Windows.Input.ICommand StampMiddleDateButtonCommand
        {
            get
            {
                if (this._stampMiddleDateButtonCommand == null)
                {
                    this._stampMiddleDateButtonCommand = new CDtIntegrateRelayCommand(this.stampMiddleDateButtonExecute);
                }
                return this._stampMiddleDateButtonCommand;
            }
        }

        /// <summary>
        /// 日付設定表示コマンドを実行する
        /// </summary>
        /// <param name="i_parameter">
        /// 日付設定は2つの親(Border、MainWindow)を持っているので、
        /// MainWindow、日付書式ComboBoxを渡す
        /// </param>
        private void stampMiddleDateButtonExecute(Object i_parameter)
        {
            // DateSettings must already be set, normally by PrepareTextEdit, because the dialog
            // clones it and the code below changes it.
            if (this.DateSettings == null)
            {
                var argNullEx = new InvalidOperationException("DateSettingsを設定してください");
                CDtDefines.LOGGER.LogError("{0}", argNullEx.Message);
                throw argNullEx;
            }
            // The parameter must be an object array of at least two elements: the main window at
            // index 0 and the date-format ComboBox at index 1.
            var s = i_parameter as Object[];
            if (s == null)
            {
                InvalidOperationException invalidOperationEx = new InvalidOperationException("i_parameterを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidOperationEx.Message);
                throw invalidOperationEx;
            }
            var mainWindow = s[0] as System.Windows.Window;
            if (mainWindow == null)
            {
                var invalidOperationEx = new InvalidOperationException("i_parameterを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidOperationEx.Message);
                throw invalidOperationEx;
            }
            var dateTimeFormat = s[1] as System.Windows.Controls.ComboBox;
            if (dateTimeFormat == null)
            {
                var invalidOperationEx = new InvalidOperationException("i_parameterを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidOperationEx.Message);
                throw invalidOperationEx;
            }

            // The list and preview are refreshed only when the dialog is confirmed; on cancel
            // nothing changes.
            if (this.ShowDateSettingsDialog(mainWindow) == true)
            {
                // The current time is read once, so the stored date, the stored time and the
                // rebuilt format list all use the same instant.
                var newDateTime = System.DateTime.Now;
                // Without a fixed time, the stamp follows the current moment; with a fixed time,
                // the values chosen in the dialog are kept.
                if (this.DateSettings.IsFixedTime == false)
                {
                    this.DateSettings.Date = newDateTime;
                    this.DateSettings.Time = newDateTime;
                }
                // The format ComboBox list is rebuilt from the new instant so its sample strings
                // match the updated settings.
                InitializeDateList(newDateTime, dateTimeFormat);  
                this.NotifyUpdatePreview();
            }
        }

        /// <summary>
        /// 文字列書式ComboBox.SelectionChangedCommandを取得します。
        /// </summary>
        public System.Windows.Input.ICommand StampMiddleComboBoxSelectionChangedCommand
        {
            get
            {
                if (this._stampMiddleComboBoxSelectionChangedCommand == null)
                {
                    this._stampMiddleComboBoxSelectionChangedCommand
                        = new CDtIntegrateRelayCommand(this.stampMiddleComboBoxSelectionChangedExecute);
                }
                return this._stampMiddleComboBoxSelectionChangedCommand;
            }
        }

        /// <summary>
        /// 文字列書式コンボボックスのSelectionChangedイベントコマンドを実行する
        /// </summary>
        /// <param name="i_parameter">
        /// 複数引数を受け取れる用にするため、EventTriggerに指定する共通の引数。
        /// </param>
        private void stampMiddleComboBoxSelectionChangedExecute(Object i_parameter)
        {
            // If no ComboBox is found, selectItem stays null and selectIndex stays 0, so only the
            // preview mode and preview update below take effect.
            var comboBox = CDtTriggerActionUtility.GetAssociatedObject<System.Windows.Controls.ComboBox>(i_parameter);

            // SelectItemからTag値
            CDtItemData selectItem = null;
            var selectIndex = 0;
            if (comboBox != null)
            {
                selectItem = comboBox.SelectedItem as CDtItemData;
                selectIndex = comboBox.SelectedIndex;
            }

            if (selectItem != null)
            {
                // The selected item's Tag becomes the date format string.
                this.DateSettings.DateFormat = selectItem.Tag.ToString();
            }

            // The list entry at the same index replaces the format and, when present, supplies
            // calendar and culture data; the index check keeps it inside DateTimeFormat. The
            // DateTimeFormat list is assumed to follow the ComboBox item order.
            if (selectItem != null && string.IsNullOrEmpty(this.DateSettings.DateFormat) == false
                && selectIndex < this.DateTimeFormat.Count)
            {
                this.DateSettings.DateFormat = this.DateTimeFormat[selectIndex].Tag.ToString();

                // Calendar, culture and AM/PM designators change only for entries that carry
                // DateSettingsData; otherwise the previous values stay.
                if (this.DateTimeFormat[selectIndex].DateSettingsData != null)
                {
                    var cal = CDtDateSettingsData.CreateCalendar(
                                this.DateTimeFormat[selectIndex].DateSettingsData.CalendarName.ToString(),
                                this.DateTimeFormat[selectIndex].DateSettingsData.CalendarType.ToString(),
                                this.DateTimeFormat[selectIndex].DateSettingsData.Culture.ToString());
                    this.DateSettings.Calendar = cal;
                    this.DateSettings.Culture = this.DateTimeFormat[selectIndex].DateSettingsData.Culture.ToString();
                    this.DateSettings.AMDesignator = this.DateTimeFormat[selectIndex].DateSettingsData.AMDesignator.ToString();
                    this.DateSettings.PMDesignator = this.DateTimeFormat[selectIndex].DateSettingsData.PMDesignator.ToString();
                }
            }

            // サイズの自動調整時にはプレビュー表示を変更する
            this.PreviewMode = this.StampSizeType;

            // Unlike the text-box command, this handler always sends an explicit preview update.
            this.NotifyUpdatePreview();
        }

        /// <summary>
        /// 枠(ComboBox)SelectionChangedCommandを取得します。
        /// </summary>
        public System.Windows.Input.ICommand BorderComboBoxSelectionChangedCommand
        {
            get
            {
                if (_borderComboBoxSelectionChangedCommand == null)
                {
                    _borderComboBoxSelectionChangedCommand =
                        new CDtIntegrateRelayCommand(this.borderComboBoxSelectionChangedExecute);
                }
                return _borderComboBoxSelectionChangedCommand;
            }
        }

        /// <summary>
        /// 枠(ComboBox)SelectionChangedCommandを実行する
        /// <param name="i_parameter">
        /// 複数引数を受け取れる用にするため、EventTriggerに指定する共通の引数。</param>
        /// </summary>
        private void borderComboBoxSelectionChangedExecute(Object i_parameter)
        {
            // The associated object is used without a null check; a selection that is not a
            // ComboBoxItem gives null, and nothing is changed.
            var comboBoxItem =
                CDtTriggerActionUtility.GetAssociatedObject<System.Windows.Controls.ComboBox>(
                    i_parameter).SelectedItem as System.Windows.Controls.ComboBoxItem;

            if (comboBoxItem != null)
            {
                // The Tag is matched against each StampBoxTypes name; for example a Tag of "None"
                // selects StampBoxTypes.None. A Tag matching no name leaves StampBoxType
                // unchanged.
                string tag = comboBoxItem.Tag.ToString();
                foreach (StampBoxTypes stampBoxType in Enum.GetValues(typeof(StampBoxTypes)))
                {
                    string stampBoxTypeStr = stampBoxType.ToString();
                    if (tag == stampBoxTypeStr)
                    {
                        //枠設定時、「背景色」が「透明」かつ
                        //「枠の配置」が「なし」の場合に変更時、
                        //「プレビュー可」等の条件を関する場合は、
                        //「背景色」の値を「文字色」の値に変更する
                        if (stampBoxType != StampBoxTypes.None
                            && this.StampBoxType == StampBoxTypes.None
                            && this.CanPreview == true
                            && System.Windows.Media.Color.Equals(
                                ((object)this.BaseColor as System.Windows.Media.SolidColorBrush).Color,
                                System.Windows.Media.Colors.Transparent))
                        {
                            //「背景色」を「文字色」に変更する
                            CDtStampBlockViewModel mergedBlockViewModel
                                = this.GetMergedBlockViewModel();
                            // The merged block's foreground color is used when available;
                            // otherwise the stroke color comes from the application resource,
                            // which must hold a Color, or the cast fails.
                            if (mergedBlockViewModel.Foreground != null)
                            {
                                System.Windows.Media.SolidColorBrush sb
                                    = (object)mergedBlockViewModel.Foreground
                                    as System.Windows.Media.SolidColorBrush;
                                // A new brush is built from the color instead of reusing the
                                // block's brush instance.
                                this.BaseColor
                                    = new System.Windows.Media.SolidColorBrush(
                                        sb.Color);
                            }
                            else
                            {
                                this.BaseColor
                                    = new System.Windows.Media.SolidColorBrush(
                                        (System.Windows.Media.Color)
                                        System.Windows.Application.Current.FindResource(
                                        "TextStampBeginData_StrokeColor"));
                            }
                        }
                        // Assigned after the color change, because the condition above reads the
                        // old StampBoxType value.
                        this.StampBoxType = stampBoxType;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 文字フォント編集ダイアログ起動コマンドを取得します。
        /// </summary>
        public System.Windows.Input.ICommand ShowFontSettingsDialogCommand
        {
            get
            {
                if (_showFontSettingsDialogCommand == null)
                {
                    _showFontSettingsDialogCommand = new CDtIntegrateRelayCommand(this.showFontSettingsDialogCommandExecute);
                }
                return this._showFontSettingsDialogCommand;
            }
        }

        /// <summary>
        /// 文字フォント編集ダイアログ起動コマンド実行時の動作を定義します。
        /// </summary>
        /// <param name="i_parameter">
        /// ショートカットキーからフォント設定表示を行う場合はWindow、行わない場合はButtonが渡されます。
        /// </param>
        private void showFontSettingsDialogCommandExecute(object i_parameter)
        {
            // The outer finally always resets TargetBlock to All, even if the dialog or the
            // restore step throws.
            try
            {
                // The parameter must be an object array holding a Window at index 0 and a boxed
                // DtTargetBlock at index 1; any other type at index 1 makes the cast throw.
                var parameters = i_parameter as object[];
                var target = parameters[0] as System.Windows.Window;
                var targetBlock = (DtTargetBlock)parameters[1];

                System.Nullable<bool> dialogResult = null;

                // コマンドはイベントと異なり、自動的にTargetBlockはリセットされないため、明示的にリセットしてから処理する
                this.TargetBlock = DtTargetBlock.None;

                // 元の状態を保持しておく
                CDtStampBlockViewModel origUpperModel = null;
                CDtStampBlockViewModel origMiddleModel = null;
                CDtStampBlockViewModel origLowerModel = null;

                // Snapshots are taken by Clone so changes made through the dialog to the live
                // block models can be undone on cancel.
                if (this.UpperBlockViewModel != null)
                {
                    origUpperModel = this.UpperBlockViewModel.Clone();
                }

                if (this.MiddleBlockViewModel != null)
                {
                    origMiddleModel = this.MiddleBlockViewModel.Clone();
                }

                if (this.LowerBlockViewModel != null)
                {
                    origLowerModel = this.LowerBlockViewModel.Clone();
                }

                // Stamp size is saved too, because it is restored alongside the blocks on cancel.
                var origWidth = this.StampSizeHorizontal;
                var origHeight = this.StampSizeVertical;

                // コマンドではTargetBlockはExecute通知を行わないため、明示的に設定しておく
                TargetBlock = targetBlock;
                // The dialog receives this view model and the target block, so its edits land on
                // this view model's properties.
                var editFontDialog = new CDtStampFontSettingDialog(this, this.TargetBlock);
                try
                {
                    // プレビュー更新を行わない
                    this.IgnoreNotifyUpdatePreview = true;
                    // The dialog is prepared with preview updates suppressed, so setting up its
                    // initial values causes no preview refresh.
                    editFontDialog.PrepareTextEdit();
                }
                finally
                {
                    // プレビュー更新を再開
                    this.IgnoreNotifyUpdatePreview = false;
                }

                // オーナーウィンドウ内に表示する
                CDtCommonUIControlsUtility.SetWindowStartupLocation(editFontDialog, target);

                // The dialog is shown modally, placed inside the target window.
                dialogResult = editFontDialog.ShowDialog();

                // ダイアログ結果をログに記録
                CDtDefines.LOGGER.LogCommand(false, editFontDialog.GetType().FullName,
                    "Result[{0}]", dialogResult);

                // Rollback happens only for an explicit false result.
                if (dialogResult == false)
                {
                        try
                        {
                            // キャンセル時は元の状態に戻しておく
                            this.IgnoreNotifyUpdatePreview = true;
                            if (origUpperModel != null)
                            {
                                // The snapshot is cloned again rather than assigned, and
                                // blockPropertyChangedEventHandler is subscribed on the restored
                                // instance so its later changes still reach this view model.
                                this.UpperBlockViewModel = origUpperModel.Clone();
                                this.UpperBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
                            }

                            if (origMiddleModel != null)
                            {
                                this.MiddleBlockViewModel = origMiddleModel.Clone();
                                this.MiddleBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
                            }

                            if (origLowerModel != null)
                            {
                                this.LowerBlockViewModel = origLowerModel.Clone();
                                this.LowerBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
                            }

                            // The original stamp size is put back along with the blocks.
                            this.StampSizeHorizontal = origWidth;
                            this.StampSizeVertical = origHeight;

                            // フォントだけを変更した場合、プレビュー更新を行わないと表示が元に戻らないため明示的に変更通知する
                            this.NotifyPropertyChanged("FontSettings");
                            // Font-only changes would not otherwise make the display revert, so
                            // these notifications are raised by hand.
                            this.NotifyPropertyChanged("FontSize");
                            this.NotifyPropertyChanged("Foreground");

                            // プレビュー更新時の表示をサイズ調整に設定
                            this.PreviewMode = DtTextStampSizings.SpecifiedFontSize;
                        }
                        finally
                        {
                            // プレビュー更新再開
                            this.IgnoreNotifyUpdatePreview = false;
                            // With suppression lifted, one preview update shows the restored
                            // state.
                            this.NotifyUpdatePreview();
                        }
                }
            }
            finally
            {
                // 終了時にはTargetBlockをリセットして編集対象をすべて表示する
                TargetBlock = DtTargetBlock.All;
            }
        }
        #endregion
    }
}
