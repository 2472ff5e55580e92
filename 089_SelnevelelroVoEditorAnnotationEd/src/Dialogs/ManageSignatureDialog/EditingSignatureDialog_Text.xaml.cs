/*
 * Edits the text parts of a signature stamp (upper text, main text and a formatted date) together
 * with its font, size, bold/italic style and color, and reports edits through TextChangedHandler.
 * PrepareTextEdit loads a CDtESealData into the controls. InitializeDateList rebuilds the date
 * combo by rendering DateFormatManager.DateFormatList with DateSettings, so DateFormatManager and
 * the stamp's DateData must be set first or it throws. Control handlers funnel into
 * onTextChangedHandler, which stays silent while m_canRaiseTextChangedHandler is false; this keeps
 * programmatic loading from raising events. DateCombo.Items and m_dateTimeFormat are kept
 * index-aligned so the selection handler can look up a chosen row's date settings by index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    /// <summary>
    /// スタンプの追加/編集可能なコントロールを表すコントロールを表します。
    /// </summary>
    public sealed partial class CDtEditingSignatureDialog_Text : UserControl
    {
        /// <summary>
        /// ボックスのテキストが変更されたときに発生するイベントです。
        /// </summary>
        internal event EventHandler TextChangedHandler;

        /// <summary>
        /// This weight and style pair is captured from the font settings each time
        /// fontCombo_FontFamilyChangedHandler sees a non-null font family.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private FontWeight m_normalWeight;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private FontWeight m_bolderWeight;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private FontStyle m_normalStyle;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private FontStyle m_italicStyle;

        /// <summary>
        /// Holds one entry per DateCombo row, separators included, so DateCombo.SelectedIndex can
        /// index both lists.
        /// </summary>
        private IList<CDtItemData> m_dateTimeFormat;

        /// <summary>
        /// フォント構造を取得します。
        /// </summary>
        public FontStretch TextFontStrech
        {
            get
            {
                // Takes a settings snapshot from FontCombo, applies the Bold and Italic toggle
                // states (a null IsChecked counts as off), and returns its FontStretch.
                CDtTextPropertySettings settings = this.FontCombo.GetFontSettings();
                settings.IsBold = this.BoldButton.IsChecked ?? false;
                settings.IsItalic = this.ItalicButton.IsChecked ?? false;

                return settings.FontStretch;
            }
        }

        /// <summary>
        /// 日付フォーマットを管理するためのマネージャを取得/設定します
        /// </summary>
        public CDtDateFormatManager DateFormatManager { get; set; }

        /// <summary>
        /// 印影に挿入する日付の設定を取得/設定します
        /// </summary>
        public CDtDateSettingsData DateSettings { get; set; }

        /// <summary>
        /// 日付のコンボボックスが初期化されたときの日付を取得します
        /// </summary>
        public DateTime InitializeDateListDateTime { get; private set; }

        /// <summary>
        /// TextChangedイベントを発生させて良いかを表す値を取得します
        /// </summary>
        private bool m_canRaiseTextChangedHandler = true;

        /// <summary>
        /// CDtEditingSignatureDialog_Textクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtEditingSignatureDialog_Text()
        {
            this.InitializeComponent(); // コンポーネントの初期化

            // FindResource throws when a key is missing; a resource that exists but is not a
            // ComboBox becomes null through the as cast.
            this.ColorCombo.ColorItems = this.FindResource("EditSignatureColorCombo") as ComboBox;
            this.SizeCombo.FontItems = this.FindResource("EditSignatureFontSize") as ComboBox;
            this.ColorCombo.MoreColorsButton.Content = this.FindResource("EditSignatureColorButton").ToString();

            // Pointing each label's Target at the inner combo makes the label's access key move
            // focus to that combo.
            this.SizeLabel.Target = this.SizeCombo.FontSizeComboBox;
            this.ColorLabel.Target = this.ColorCombo.ColorComboBox;
            this.FontLabel.Target = this.FontCombo.FontFamilyComboBox;
            
            this.SizeCombo.ShowWarningMessage = true;

            // These are subscribed after InitializeComponent and the combo setup above, so those
            // initial assignments cannot reach the handlers.
            this.FontCombo.FontFamilyChangedHandler += this.fontCombo_FontFamilyChangedHandler;
            this.SizeCombo.FontSizeChangedHandler += this.sizeCombo_FontSizeChangedHandler;
            this.ColorCombo.SelectedColorChangedHandler += this.colorCombo_SelectedColorChangedHandler;

        }

        /// <summary>
        /// 印影を編集する前に必要な初期化処理を行います
        /// </summary>
        /// <param name="textEseal">
        /// 初期化対象のテキスト印影を表す<see cref="CDtESealData"/>クラスのインスタンス
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <param name="textEseal">が指定されていない場合にスローされます。</param>
        /// </exception>
        public void PrepareTextEdit(CDtESealData textEseal)
        {
            if (null == textEseal)
            {
                throw new ArgumentNullException("textEseal", "編集対象の印影が不正です");
            }

            // The previous flag value is saved and restored rather than forced to true, so calls
            // can nest. InitializeDateList, called below, restores false on exit, and only this
            // method's finally brings back the caller's value.
            bool previousCanRaiseTextChangedHandler = this.m_canRaiseTextChangedHandler;
            try
            {
                this.m_canRaiseTextChangedHandler = false;

                // チェックボックスの決定
                this.UpperTextCheckBox.IsChecked = textEseal.IsAddUpperText;
                this.TextCheckBox.IsChecked = textEseal.IsAddText;
                this.DateCheckBox.IsChecked = textEseal.IsAddDate;


                // テキストの設定

                this.SignatureUpperText.Text = textEseal.UpperText;

                this.SignatureText.Text = textEseal.Text;

                // FontSize is stored as text and parsed with the invariant culture, so "10.5"
                // reads as 10.5 under any UI culture. A non-numeric value throws FormatException,
                // and the finally block still restores the flag.
                this.SizeCombo.StampFontSize = double.Parse(textEseal.FontSize, CultureInfo.InvariantCulture);

                // 日付の設定
                this.DateSettings = textEseal.DateData;
                // DateSettings must be assigned before this call, because InitializeDateList
                // throws InvalidOperationException when it or DateFormatManager is null. The list
                // is rendered for the current clock time.
                InitializeDateList(DateTime.Now);

                // ボタンの決定
                var fontStyle = textEseal.ESealFontStyle;
                // BoldItalic checks both buttons. The buttons are only ever set to checked here,
                // so with Normal style they keep whatever state they already had.
                if (fontStyle == ESealFontStyles.Bold ||
                    fontStyle == ESealFontStyles.BoldItalic)
                {
                    this.BoldButton.IsChecked = true;
                }

                if (fontStyle == ESealFontStyles.Italic ||
                    fontStyle == ESealFontStyles.BoldItalic)
                {
                    this.ItalicButton.IsChecked = true;
                }

                // Any change events these assignments raise are swallowed by onTextChangedHandler
                // while the flag is cleared.
                this.ColorCombo.SelectedColor = textEseal.Foreground;
                this.FontCombo.SelectedFontName = textEseal.Win32FontFamilyString;
            }
            finally
            {
                this.m_canRaiseTextChangedHandler = previousCanRaiseTextChangedHandler;
            }
        }

        /// <summary>
        /// 日付のコンボボックスを初期化する
        /// </summary>
        /// <param name="i_currentTime">初期化対象の日付</param>
        public void InitializeDateList(DateTime i_currentTime)
        {
            // Both preconditions are logged before throwing, so the failure appears in the log as
            // well as reaching the caller.
            if (null == this.DateFormatManager)
            {
                var exception = new InvalidOperationException("DateFormatManagerを設定してください");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            if (null == this.DateSettings)
            {
                var exception = new InvalidOperationException("DateSettingsを設定してください");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            
            bool previousCanRaiseTextChangedHandler = this.m_canRaiseTextChangedHandler;
            try
            {
                this.m_canRaiseTextChangedHandler = false;

                // The defaults below and each format's values in the loop are written into this
                // clone, which acts as a scratch object for rendering every row.
                CDtDateSettingsData settings = this.DateSettings.Clone();

                // 情報が抜けているとそれより下のロジックが全滅するため、現在の言語情報を追加する。
                CultureInfo culture = CultureInfo.CurrentCulture;
                // A missing culture or calendar is taken from CultureInfo.CurrentCulture.
                if (string.IsNullOrEmpty(settings.Culture))
                {
                    settings.Culture = culture.ToString();
                }

                if (null == settings.Calendar)
                {
                    settings.Calendar = culture.Calendar;
                }

                // If either designator is null, both are replaced together from the current
                // culture.
                if (settings.AMDesignator == null || settings.PMDesignator == null)
                {
                    settings.AMDesignator = culture.DateTimeFormat.AMDesignator;
                    settings.PMDesignator = culture.DateTimeFormat.PMDesignator;
                }

                // With IsFixedTime true, a stored date or time is kept and only a missing one
                // takes i_currentTime. Otherwise both are overwritten, so the rows show the given
                // moment.
                if (settings.IsFixedTime == true)
                {
                    // 日付が設定されていない場合はここを通る。
                    if (settings.Date == null)
                        settings.Date = i_currentTime;

                    if (settings.Time == null)
                        settings.Time = i_currentTime;
                }
                else
                {
                    settings.Date = i_currentTime;
                    settings.Time = i_currentTime;
                }

                // The target format's identity is captured here because the loop overwrites these
                // fields on settings for every listed format.
                var dateFormat = settings.DateFormat;
                var calendarName = settings.CalendarName;
                var calendarType = settings.CalendarType;
                var culture_name = settings.Culture;
                var AMDesignator = settings.AMDesignator;
                var PMDesignator = settings.PMDesignator;

                // The combo and m_dateTimeFormat are rebuilt from scratch on each call.
                // InitializeDateListDateTime records the moment the rows were rendered for.
                this.DateCombo.Items.Clear();
                this.InitializeDateListDateTime = i_currentTime;
                this.m_dateTimeFormat = new List<CDtItemData>();
                CDtItemData dateItemData = null;

                foreach (var itemData in this.DateFormatManager.DateFormatList)
                {
                    if (itemData.IsSeparator == false)
                    {
                        // Each non-separator entry is rendered with its own format, culture,
                        // calendar and designators, applied on top of the date and time fixed
                        // above.
                        settings.DateFormat = itemData.DateSettingsData.DateFormat;
                        settings.Culture = itemData.DateSettingsData.Culture;
                        settings.SetCalender(itemData.DateSettingsData.CalendarName, itemData.DateSettingsData.CalendarType, itemData.DateSettingsData.Culture);
                        settings.AMDesignator = itemData.DateSettingsData.AMDesignator;
                        settings.PMDesignator = itemData.DateSettingsData.PMDesignator;

                        string dateValue = string.Empty;
                        // An ArgumentOutOfRangeException or an empty string drops the entry from
                        // both the combo and m_dateTimeFormat, which keeps the two lists aligned.
                        try
                        {
                            dateValue = settings.GetDateString();
                        }
                        catch (ArgumentOutOfRangeException tiExceElize)
                        {
                            //ここで文字列取得で例外が発生した場合、追加をしない
                            tiExceElize.ToString();
                        }

                        if (!string.IsNullOrEmpty(dateValue))
                        {
                            // Tag carries the format string, which the selection handler copies
                            // into DateSettings.DateFormat.
                            var item = new CDtItemData(dateValue, false);
                            item.Tag = itemData.DateSettingsData.DateFormat;
                            item.DateSettingsData = itemData.DateSettingsData;
                            this.DateCombo.Items.Add(item);
                            this.m_dateTimeFormat.Add(item);

                            // 指定された日付フォーマットと一致するものがあるかチェックする。
                            if (object.Equals(dateFormat, item.Tag)
                                && string.Equals(culture_name, item.DateSettingsData.Culture)
                                && string.Equals(calendarName, item.DateSettingsData.CalendarName)
                                && string.Equals(calendarType, item.DateSettingsData.CalendarType)
                                && string.Equals(AMDesignator, item.DateSettingsData.AMDesignator)
                                && string.Equals(PMDesignator, item.DateSettingsData.PMDesignator))
                            {
                                // All six captured values must match. If several entries match,
                                // the last one in the list wins.
                                dateItemData = item;
                            }
                        }
                    }
                    else
                    {
                        // A separator becomes a WPF Separator row in the combo, while
                        // m_dateTimeFormat stores the list entry itself so the indexes stay in
                        // step.
                        this.DateCombo.Items.Add(new Separator());
                        this.m_dateTimeFormat.Add(itemData);
                    }
                }

                // 一致する日付フォーマットがない場合、設定ファイルで「DateFormat」に記載されている
                // フォーマットを表示し、その値を選択する。
                if (dateItemData == null && dateFormat != null)
                {
                    // This is the fallback when no listed format matches: the saved format,
                    // culture, calendar and designators are put back on settings and rendered as
                    // an extra row.
                    settings.DateFormat = dateFormat;
                    settings.Culture = culture_name;
                    settings.SetCalender(calendarName, calendarType, culture_name);
                    settings.AMDesignator = AMDesignator;
                    settings.PMDesignator = PMDesignator;

                    // Unlike in the loop, an exception from GetDateString here is not caught; it
                    // leaves the method after the finally restores the flag. DateSettingsData is
                    // not assigned for this row.
                    var item = new CDtItemData(settings.GetDateString(), false);
                    item.Tag = dateFormat;

                    // Inserting at index 0 in both lists keeps them aligned and puts the
                    // configured format first.
                    this.DateCombo.Items.Insert(0, item);
                    dateItemData = item;
                    this.m_dateTimeFormat.Insert(0, item);
                }

                // This is null when nothing matched and DateFormat was null, leaving no row
                // selected. Notifications from the selection change are suppressed by the cleared
                // flag.
                this.DateCombo.SelectedItem = dateItemData;
            }
            finally
            {
                this.m_canRaiseTextChangedHandler = previousCanRaiseTextChangedHandler;
            }
        }

        /// <summary>
        /// コントロールの状態を更新します
        /// </summary>
        private void updateControls()
        {
            // ラベル/テキストボックスの使用/不使用の切り替えを実施

            bool fontControlEnable = false;
            // Font, size and style controls stay enabled while at least one of the three parts is
            // checked. StyleLabel is also dimmed to half opacity when none is.
            if (this.UpperTextCheckBox.IsChecked == true || this.TextCheckBox.IsChecked == true || this.DateCheckBox.IsChecked == true)
            {
                fontControlEnable = true;
                this.StyleLabel.Opacity = 1;
            }
            else
            {
                fontControlEnable = false;
                this.StyleLabel.Opacity = 0.5;
            }

            this.FontLabel.IsEnabled = fontControlEnable;
            this.FontCombo.IsEnabled = fontControlEnable;
            this.SizeLabel.IsEnabled = fontControlEnable;
            this.SizeCombo.IsEnabled = fontControlEnable;
            this.SizeUnitLabel.IsEnabled = fontControlEnable;
            this.StyleLabel.IsEnabled = fontControlEnable;


            // Each part's own controls follow its check box; for example, unchecking DateCheckBox
            // disables DateLabel, DateCombo and DateSettingButton.
            bool upperTextEnable = false;
            if (this.UpperTextCheckBox.IsChecked == true)
            {
                upperTextEnable = true;
            }

            this.UpperTextLabel.IsEnabled = upperTextEnable;
            this.SignatureUpperText.IsEnabled = upperTextEnable;


            bool textEnable = false;
            if (this.TextCheckBox.IsChecked == true)
            {
                textEnable = true;
            }

            this.TextLabel.IsEnabled = textEnable;
            this.SignatureText.IsEnabled = textEnable;


            bool dateEnable = false;
            if (this.DateCheckBox.IsChecked == true)
            {
                dateEnable = true;
            }

            this.DateLabel.IsEnabled = dateEnable;
            this.DateCombo.IsEnabled = dateEnable;
            this.DateSettingButton.IsEnabled = dateEnable;

        }

        #region イベントハンドラ

        /// <summary>
        /// テキストが変更された場合に呼び出されます
        /// </summary>
        /// <param name="i_sender">イベント発行者</param>
        /// <param name="i_args">イベント引数</param>
        private void onTextChangedHandler(object i_sender, EventArgs i_args)
        {
            // The notification is dropped when nobody is subscribed or while loading code has
            // cleared m_canRaiseTextChangedHandler.
            if (this.TextChangedHandler != null && this.m_canRaiseTextChangedHandler)
            {
                this.TextChangedHandler.Invoke(i_sender, i_args);
            }
        }

        /// <summary>
        /// テキストダイアログのチェックが入ったときのハンドラです。
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト。
        /// </param>
        /// <param name="e">
        /// イベントの状態データを格納している <see cref="System.Windows.RoutedEventArgs"/> オブジェクト。
        /// </param>
        private void textCheckBox_CheckedHandler(object sender, RoutedEventArgs e)
        {
            // Enabled states are refreshed before the change is reported.
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());
            this.updateControls();
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// テキストダイアログのチェックが外れたときのハンドラです。
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト。
        /// </param>
        /// <param name="e">
        /// イベントの状態データを格納している <see cref="System.Windows.RoutedEventArgs"/> オブジェクト。
        /// </param>
        private void textCheckBox_UncheckedHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            this.updateControls();
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 日付にチェックが入った時点で呼び出されるハンドラを取得します
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントの状態データを表す<see cref="RoutedEventArgs"/>オブジェクト
        /// </param>
        private void dateCheckBox_CheckedHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());
            this.updateControls();
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 日付のチェックが外れたときのハンドラです
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト。
        /// </param>
        /// <param name="e">
        /// イベントの状態データを格納している <see cref="System.Windows.RoutedEventArgs"/> オブジェクト。
        /// </param>
        private void dateCheckBox_UncheckedHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());
            this.updateControls();
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// signatureTextボックスのTextChangedイベントハンドラです。
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントデータを格納している<see cref="System.Windows.Controls.TextChangedEventArgs"/>オブジェクト
        /// </param>
        private void signatureText_TextChangedHandler(object sender, TextChangedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 日付のコンボボックスの選択アイテムが変更したときに呼び出されるハンドラを取得します
        /// </summary>
        /// <param name="sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントデータを格納している<see cref="SelectionChangedEventArgs"/>オブジェクト
        /// </param>
        private void dateCombo_SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            // A Separator row gives null here, so nothing is copied into DateSettings, but the
            // change is still reported.
            CDtItemData comboItemData = this.DateCombo.SelectedItem as CDtItemData;
            if (comboItemData != null)
            {
                this.DateSettings.DateFormat = comboItemData.Tag.ToString();
            }

            // The index lookup relies on m_dateTimeFormat being index-aligned with DateCombo.Items
            // as built by InitializeDateList. The bound check rejects an index past its end.
            if (comboItemData != null && !string.IsNullOrEmpty(this.DateSettings.DateFormat) && this.DateCombo.SelectedIndex < this.m_dateTimeFormat.Count)
            {
                this.DateSettings.DateFormat = this.m_dateTimeFormat[this.DateCombo.SelectedIndex].Tag.ToString();

                // Fallback rows inserted by InitializeDateList get no DateSettingsData there. For
                // them only the format string is copied, and the current calendar, culture and
                // designators remain.
                if (this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData != null)
                {
                    var cal = CDtDateSettingsData.CreateCalendar(
                        this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.CalendarName.ToString(),
                        this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.CalendarType.ToString(),
                        this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.Culture.ToString());

                    this.DateSettings.Calendar = cal;

                    this.DateSettings.Culture = this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.Culture.ToString();
                    this.DateSettings.AMDesignator = this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.AMDesignator.ToString();
                    this.DateSettings.PMDesignator = this.m_dateTimeFormat[this.DateCombo.SelectedIndex].DateSettingsData.PMDesignator.ToString();
                }
            }

            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 日付設定ボタンのクリックハンドラです。
        /// </summary>
        /// <param name="i_sender">
        /// イベント発行元のオブジェクト
        /// </param>
        /// <param name="io_args">
        /// イベントデータを格納している<see cref="RoutedEventArgs"/>オブジェクト
        /// </param>
        private void dateSettingButtonClickEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            // The dialog edits a clone; DateSettings is replaced by the dialog's Data only when
            // DialogResult is true.
            CDtDateSettingsDialog dialog = new CDtDateSettingsDialog();
            dialog.Data = this.DateSettings.Clone();
            dialog.DateFormatManager = this.DateFormatManager;

            // Window.GetWindow finds the window hosting this control so the dialog is placed
            // relative to it.
            CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, Window.GetWindow(this));

            dialog.ShowDialog();

            CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialog.DialogResult);

            if (dialog.DialogResult == true)
            {
                try
                {
                    this.DateSettings = dialog.Data;

                    DateTime now = DateTime.Now;
                    // For a non-fixed date, the stored date and time are set to the same moment
                    // that InitializeDateList is given below.
                    if (this.DateSettings.IsFixedTime == false)
                    {
                        this.DateSettings.Date = now;
                        this.DateSettings.Time = now;
                    }
                    

                    // Events from rebuilding the list are suppressed. The finally then sets the
                    // flag to true unconditionally and raises one notification for the whole
                    // change, even if InitializeDateList throws.
                    this.m_canRaiseTextChangedHandler = false;
                    this.InitializeDateList(now);
                }
                finally
                {
                    this.m_canRaiseTextChangedHandler = true;
                    this.onTextChangedHandler(i_sender, io_args);
                }
            }
        }

        /// <summary>
        /// 'fontComboの<see cref="CDtFontFamilyCtrl.FontFamilyChangedHandler"/>イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト。</param>
        /// <param name="e">イベントの状態データを格納している<see cref="EventArgs"/>オブジェクト。</param>
        private void fontCombo_FontFamilyChangedHandler(object sender, EventArgs e)
        {
            // フォントが変更されたときのみチェック項目が変更される
            if (this.FontCombo.StampFontFamily != null)
            {
                var settings = this.FontCombo.GetFontSettings();

                // CanSettingBold and CanSettingItalic decide whether each toggle button can be
                // used with the chosen font; the buttons' checked state is left as it is.
                if (settings.CanSettingBold)
                {
                    this.BoldButton.IsEnabled = true;
                }
                else
                {
                    this.BoldButton.IsEnabled = false;
                }

                this.m_normalWeight = settings.WeightNormal;
                this.m_bolderWeight = settings.WeightBold;

                if (settings.CanSettingItalic)
                {
                    this.ItalicButton.IsEnabled = true;
                }
                else
                {
                    this.ItalicButton.IsEnabled = false;
                }

                this.m_normalStyle = settings.StyleNormal;
                this.m_italicStyle = settings.StyleItalic;
            }

            // The change is reported whether or not a font family is set.
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 'sizeCombo'の<see cref="CDtSizeCtrl.FontSizeChangedHandler"/>イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト。</param>
        /// <param name="e">イベントの状態データを格納している<see cref="EventArgs"/>オブジェクト。</param>
        private void sizeCombo_FontSizeChangedHandler(object sender, EventArgs e)
        {
            // Size and color changes are forwarded unchanged through the same suppression check.
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 'colorCombo'の<see cref="CDtColorCtrl.SelectedColorChangedHandler"/>イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクト。</param>
        /// <param name="e">イベントの状態データを格納している<see cref="EventArgs"/>オブジェクト。</param>
        private void colorCombo_SelectedColorChangedHandler(object sender, EventArgs e)
        {
            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 太字ボタンが押された際に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクトです</param>
        /// <param name="e">イベントの状態データを格納したオブジェクトです</param>
        private void boldButton_Click(object sender, RoutedEventArgs e)
        {
            // This only reports the change; the toggle state itself is read later from
            // BoldButton.IsChecked, for example by TextFontStrech.
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            this.onTextChangedHandler(sender, e);
        }

        /// <summary>
        /// 斜めボタンが押された際に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元のオブジェクトです</param>
        /// <param name="e">イベントの状態データを格納したオブジェクトです</param>
        private void italicButton_Click(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());

            this.onTextChangedHandler(sender, e);
        }

        #endregion

    }
}
