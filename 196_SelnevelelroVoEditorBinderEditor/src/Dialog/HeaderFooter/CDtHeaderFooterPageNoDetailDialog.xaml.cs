/*
 * Shows a modal dialog that edits the page-number, chapter-number and page-in-chapter-number
 * settings of one header or footer area. ShowDialog stores its arguments, and
 * getHeaderFooterAttribute picks the area and the NumberSettings of its Left part. The three
 * set...Format methods then fill the format lists from the facade agent, and initializeSettings
 * copies the stored values into SettingsData and the panels, in that order. While the dialog is
 * open, checkbox handlers enable the matching panels and focus handlers hold focus in a spin box
 * whose text fails validation. On OK, getSettingsData writes SettingsData back into that
 * NumberSettings object, which is then given to the Left, Center and Right parts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// CDtHeaderFooterPageNoDetailDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtHeaderFooterPageNoDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region Constant Fields

        /// <summary>
        /// Prefix for every log entry written by this class, joined with the method name, for
        /// example "CDtHeaderFooterPageNoDetailDialog.ShowDialog".
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterPageNoDetailDialog";

        #endregion

        #region Private Fields

        /// <summary>
        /// 実行メニュー
        /// </summary>
        private DtHeaderFooterSettingPosition m_commandParameter;

        /// <summary>
        /// ヘッダーフッター属性
        /// </summary>
        private CDtHeaderFooter m_headerFooterAttribute;

        /// <summary>
        /// 文書のヘッダーフッター属性
        /// </summary>
        private CDtHeaderFooterArea m_documentHeaderFooterAttribute;

        /// <summary>
        /// 適用範囲
        /// </summary>
        private CDtHeaderFooterRange m_range;

        /// <summary>
        /// ページ番号属性
        /// </summary>
        private CDtHeaderFooterNumberSettings m_pageNumberSettings;

        /// <summary>
        /// ヘッダー・フッター対象
        /// </summary>
        private DtHeaderFooterSettingType m_headerSettingType;

        /// <summary>
        /// ダイアログ設定データ
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        #endregion
        #region Public Properties

        /// <summary>
        /// 共通設定
        /// </summary>
        public CDtHeaderFooterPageNoDetailData SettingsData { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHeaderFooterPageNoDetailDialog(IDtDialogUtility i_dialogUtility)
        {

            // Any failure while building the window or wiring events is logged and rethrown with
            // throw;, so the caller gets the original exception and stack trace and no half-built
            // dialog is returned.
            try
            {
                // 初期化
                InitializeComponent();

                // バインディング
                DataContext = this;

                // Kept only so the set...Format methods can reach the facade agent. It is not
                // null-checked here, so a null utility first fails when ShowDialog fills the
                // format lists.
                m_dialogUtility = i_dialogUtility;

                //アイコン設定
                this.Icon = CDtUIUtility.GetIcon();

                //設定データ
                SettingsData = new CDtHeaderFooterPageNoDetailData();

                //イベント登録
                SettingsData.IsStartPage.PropertyChanged += changeIsStartPageEventHandler;

                // Each checkbox data object raises PropertyChanged. The handlers react only to
                // IsChecked and switch the matching spin box panel on or off. These subscriptions
                // are made once per dialog instance, before any values are loaded.
                SettingsData.IsStartPageNo.PropertyChanged += changeIsStartPageNoEventHandler;

                SettingsData.IsStartChapter.PropertyChanged += changeIsStartChapterEventHandler;

                SettingsData.IsStartChapterNo.PropertyChanged += changeIsStartChapterNoEventHandler;

                SettingsData.IsStartChapterPageNo.PropertyChanged += changeIsStartChapterPageNoEventHandler;

                // PreviewLostKeyboardFocus fires before focus actually leaves the spin box.
                // Setting Handled to true in that event cancels the focus change, which is how the
                // handlers below keep the user in a box holding an invalid number.
                StartPageUpDownCtrl.PreviewLostKeyboardFocus += startPageUpDownCtrlLostFocusEventHandler;

                StartPageNoUpDownCtrl.PreviewLostKeyboardFocus += startPageNoUpDownCtrlLostFocusEventHandler;

                StartChapterUpDownCtrl.PreviewLostKeyboardFocus += startChapterUpDownCtrlLostFocusEventHandler;

                StartChapterNoUpDownCtrl.PreviewLostKeyboardFocus += startChapterNoUpDownCtrlLostFocusEventHandler;

                StartChapterPageNoUpDownCtrl.PreviewLostKeyboardFocus += startChapterPageNoUpDownCtrlLostFocusEventHandler;
            }
            catch (Exception e)
            {
                // Logged here and rethrown unchanged, so construction errors are not swallowed.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// デバイス設定変更通知後に実行する処理
        /// </summary>
        public void DeviceSettingChange()
        {
            try
            {
                // [Start]Log
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".DeviceSettingChange");

                // A device setting change only clears the IsFunctionable flag declared by
                // CDtFunctionableDialog. No settings or controls of this dialog are touched.
                IsFunctionable = false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // [End]Log
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DeviceSettingChange");
            }
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The text combines the base window's description with SettingsData's own ToString,
            // and it is used in the log lines that print this object.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData: {1}", base.ToString(),
                this.SettingsData
                );
        }

        /// <summary>
        /// ダイアログの表示
        /// </summary>
        /// <param name="i_commandParameter">i_commandParameter</param>
        /// <param name="i_headerFooterAttribute">i_headerFooterAttribute</param>
        /// <param name="i_headerSettingType">i_headerSettingType</param>
        /// <param name="i_range">i_range</param>
        /// <returns>ダイアログ状態</returns>
        public bool? ShowDialog(DtHeaderFooterSettingPosition i_commandParameter, CDtHeaderFooter i_headerFooterAttribute, DtHeaderFooterSettingType i_headerSettingType, CDtHeaderFooterRange i_range)
        {
            // Replaced by the modal result on every path that returns normally. Every failure is
            // rethrown, so this initial value is never handed back on an error path.
            bool? re_result = false;

            try
            {
                // [Start]Log
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ShowDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_commandParameter, i_headerFooterAttribute, i_headerSettingType, i_range);

                // 引数チェック
                if (i_headerFooterAttribute == null)
                {
                    // A null attribute is rejected before any field is assigned, so the fields
                    // keep whatever a previous call left in them.
                    var argEx = new ArgumentNullException("i_headerFooterAttribute");
                    CDtDefines.Logger.LogError("{0}", argEx.Message);
                    throw argEx;
                }

                // These four fields must be set before getHeaderFooterAttribute runs, because it
                // reads them to choose the area and the NumberSettings object.
                m_commandParameter = i_commandParameter;
                m_headerFooterAttribute = i_headerFooterAttribute;
                m_range = i_range;
                m_headerSettingType = i_headerSettingType;
                // After this call, m_documentHeaderFooterAttribute and m_pageNumberSettings point
                // at live objects inside i_headerFooterAttribute. The dialog reads and writes
                // those objects directly rather than a copy.
                getHeaderFooterAttribute();

                //PageNoFormat
                this.setPageNoFormat();

                //ChapterNoFormat
                this.setChapterNoFormat();

                //ChapterPageNoFormat
                this.setChapterPageNoFormat();

                // This must run after the three format lists are filled, because it selects each
                // combo item by matching its ID against the stored format. On an empty list
                // nothing is selected. The parameterless ShowDialog that follows is the window's
                // own modal call, and it blocks until the dialog closes.
                initializeSettings();

                //return
                re_result = this.ShowDialog();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // [End]Log
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ShowDialog");
            }

            // okButtonClickHandler sets DialogResult to true after it writes the settings back. A
            // caller seeing true can therefore rely on the attribute already holding the edited
            // values.
            return re_result;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// ヘッダー・フッター属性を取得
        /// </summary>
        private void getHeaderFooterAttribute()
        {
            // On failure the error is logged and rethrown, so the two fields may keep values from
            // an earlier call.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getHeaderFooterAttribute");

                // Only LayoutedPageHeader and DocumentPageHeader count as header positions. Every
                // other DtHeaderFooterSettingPosition value falls into the footer branch.
                if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {

                    // EntireDocument uses the single document-wide area. Any other setting type
                    // looks up the per-chapter collection with m_range as the key, so m_range must
                    // be present there or the indexer decides the outcome.
                    if (m_headerSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        //文書全体
                        m_documentHeaderFooterAttribute = m_headerFooterAttribute.EntireDocumentHeader;
                    }
                    else
                    {
                        //章毎
                        m_documentHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterHeaders[m_range];
                    }
                    // Only the Left part's NumberSettings is read. The dialog treats it as the
                    // settings for the whole area, and on OK the same object is assigned to Center
                    // and Right as well.
                    m_pageNumberSettings = m_documentHeaderFooterAttribute.Left.NumberSettings;
                }
                else
                {

                    if (m_headerSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        //文書全体
                        m_documentHeaderFooterAttribute = m_headerFooterAttribute.EntireDocumentFooter;
                    }
                    else
                    {
                        //章毎
                        m_documentHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterFooters[m_range];
                    }
                    // The footer branch mirrors the header branch. Left's NumberSettings is read,
                    // and OK later shares it with Center and Right.
                    m_pageNumberSettings = m_documentHeaderFooterAttribute.Left.NumberSettings;
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // [End]Log
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getHeaderFooterAttribute");
            }
        }

        /// <summary>
        /// 期待値の初期化
        /// </summary>
        private void initializeSettings()
        {
            try
            {
                // Re-enables every format combo and checkbox so that a reused dialog starts from a
                // known state. The three chapter panels are enabled here and then set again below
                // from the stored flags, so those flags decide their final state.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeSettings");

                SettingsData.PageNoFormat.IsEnabled = true;

                SettingsData.IsStartPage.IsEnabled = true;

                SettingsData.IsStartPageNo.IsEnabled = true;

                SettingsData.ChapterNoFormat.IsEnabled = true;

                SettingsData.IsStartChapter.IsEnabled = true;

                SettingsData.IsStartChapterNo.IsEnabled = true;

                SettingsData.ChapterPageNoFormat.IsEnabled = true;

                SettingsData.IsStartChapterPageNo.IsEnabled = true;

                StartChapterPanel.IsEnabled = true;

                StartChapterNoPanel.IsEnabled = true;

                StartChapterPageNoPanel.IsEnabled = true;

                //ページ番号
                foreach (CDtPrintSettingsBasicItemData item in this.SettingsData.PageNoFormat.Items)
                {
                    // The stored enum is converted to its integer value and compared with each
                    // item's ID. For example, a format whose value is 2 selects the item whose ID
                    // equals 2. If no ID matches, SelectedItem keeps its previous value, and
                    // getSettingsData later reads SelectedItem.ID from it.
                    int label = Convert.ToInt32(m_pageNumberSettings.PageNumberFormat, CultureInfo.InvariantCulture);
                    if (item.ID.Equals(label))
                    {
                        this.SettingsData.PageNoFormat.SelectedItem = item;
                        break;
                    }
                }
                // The checkbox and its panel are always set together, so the starting-page spin
                // box is editable only while its box is checked.
                if (m_pageNumberSettings.IsSpecifyStartingPage)
                {
                    SettingsData.IsStartPage.IsChecked = true;
                    StartPagePanel.IsEnabled = true;
                }
                else
                {
                    SettingsData.IsStartPage.IsChecked = false;
                    StartPagePanel.IsEnabled = false;
                }
                // The starting-page-number checkbox and its panel follow the same pairing.
                if (m_pageNumberSettings.IsSpecifyStartingPageNumber)
                {
                    SettingsData.IsStartPageNo.IsChecked = true;
                    StartPageNoPanel.IsEnabled = true;
                }
                else
                {
                    SettingsData.IsStartPageNo.IsChecked = false;
                    StartPageNoPanel.IsEnabled = false;
                }
                // The numeric values are copied whatever the checkbox states are. An unchecked box
                // therefore keeps its number, and OK writes that number back unchanged.
                this.SettingsData.StartPageValue = m_pageNumberSettings.StartingPage;
                this.SettingsData.StartPageNoValue = m_pageNumberSettings.StartingPageNumber;

                //章番号
                foreach (CDtPrintSettingsBasicItemData item in this.SettingsData.ChapterNoFormat.Items)
                {
                    // The chapter-number format is matched by casting the enum to int, in the same
                    // way as the page format above.
                    int label = (int)(m_pageNumberSettings.ChapterNumberFormat);
                    if (item.ID.Equals(label))
                    {
                        this.SettingsData.ChapterNoFormat.SelectedItem = item;
                        break;
                    }
                }

                // The chapter checkboxes drive their panels here, which overrides the
                // unconditional enabling done at the top of this method.
                if (m_pageNumberSettings.IsSpecifyStartingChapter)
                {
                    SettingsData.IsStartChapter.IsChecked = true;
                    StartChapterPanel.IsEnabled = true;
                }
                else
                {
                    SettingsData.IsStartChapter.IsChecked = false;
                    StartChapterPanel.IsEnabled = false;
                }
                if (m_pageNumberSettings.IsSpecifyStartingChapterNumber)
                {
                    SettingsData.IsStartChapterNo.IsChecked = true;
                    StartChapterNoPanel.IsEnabled = true;

                }
                else
                {
                    SettingsData.IsStartChapterNo.IsChecked = false;
                    StartChapterNoPanel.IsEnabled = false;
                }

                // The chapter start values are copied regardless of the checkboxes, as the page
                // values were.
                this.SettingsData.StartChapterValue = m_pageNumberSettings.StartingChapter;
                this.SettingsData.StartChapterNoValue = m_pageNumberSettings.StartingChapterNumber;

                //章内通しページ番号
                foreach (CDtPrintSettingsBasicItemData item in this.SettingsData.ChapterPageNoFormat.Items)
                {
                    // The page-in-chapter format is matched by its integer enum value in the same
                    // way.
                    int label = (int)(m_pageNumberSettings.ChapterPageNumberFormat);
                    if (item.ID.Equals(label))
                    {
                        this.SettingsData.ChapterPageNoFormat.SelectedItem = item;
                        break;
                    }
                }
                // The page-in-chapter checkbox sets its panel here, replacing the earlier
                // unconditional enable.
                if (m_pageNumberSettings.IsSpecifyStartingChapterPageNumber)
                {
                    SettingsData.IsStartChapterPageNo.IsChecked = true;
                    StartChapterPageNoPanel.IsEnabled = true;

                }
                else
                {
                    SettingsData.IsStartChapterPageNo.IsChecked = false;
                    StartChapterPageNoPanel.IsEnabled = false;
                }

                // After this last value is copied, each spin box receives the value just loaded
                // into SettingsData as its InitiliazeValue. This runs only after all the values
                // above have been set.
                this.SettingsData.StartChapterPageNoValue = m_pageNumberSettings.StartingChapterPageNumber;

                //初期化
                StartPageUpDownCtrl.InitiliazeValue = this.SettingsData.StartPageValue;
                StartPageNoUpDownCtrl.InitiliazeValue = this.SettingsData.StartPageNoValue;
                StartChapterUpDownCtrl.InitiliazeValue = this.SettingsData.StartChapterValue;
                StartChapterNoUpDownCtrl.InitiliazeValue = this.SettingsData.StartChapterNoValue;
                StartChapterPageNoUpDownCtrl.InitiliazeValue = this.SettingsData.StartChapterPageNoValue;

            }
            catch (Exception e)
            {
                // Logged and rethrown. The window has not been shown yet, so ShowDialog's own
                // catch logs the exception again and passes it to the caller.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeSettings");
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// [開始ページ]のチェックボックスの状態が変更された時の処理
        /// </summary>
        /// <param name="i_ob">イベント発信オブジェクト</param>
        /// <param name="io_args">プロパティ変更イベントの要求データ</param>
        private void changeIsStartPageEventHandler(object i_ob, PropertyChangedEventArgs io_args)
        {
            try
            {
                // The first log entry records the sender and the event data, and the finally block
                // logs the event data again when the handler ends.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeIsStartPageEventHandler", "Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

                // The data object also reports other properties, such as IsEnabled when
                // initializeSettings runs, and those are ignored here. Only changes to IsChecked
                // affect the panel.
                if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED)
                {
                    // Any state other than true disables the panel. This includes a null IsChecked
                    // if the property allows one, and getSettingsData also turns a null into
                    // false.
                    if (this.SettingsData.IsStartPage.IsChecked != true)
                    {
                        this.StartPagePanel.IsEnabled = false;

                    }
                    else
                    {
                        this.StartPagePanel.IsEnabled = true;

                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeIsStartPageEventHandler", "Result1 = {0}", io_args);

            }
        }

        /// <summary>
        /// [開始ページ番号]のチェックボックスの状態が変更された時の処理
        /// </summary>
        /// <param name="i_ob">イベント発信オブジェクト</param>
        /// <param name="io_args">プロパティ変更イベントの要求データ</param>
        private void changeIsStartPageNoEventHandler(object i_ob, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeIsStartPageNoEventHandler", "Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

                // Only IsChecked notifications are handled. Any other property change leaves the
                // starting-page-number panel as it is.
                if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED)
                {
                    // The panel is enabled only for an IsChecked of exactly true.
                    if (this.SettingsData.IsStartPageNo.IsChecked != true)
                    {
                        this.StartPageNoPanel.IsEnabled = false;

                    }
                    else
                    {
                        this.StartPageNoPanel.IsEnabled = true;

                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeIsStartPageNoEventHandler", "Result1 = {0}", io_args);

            }
        }

        /// <summary>
        /// [開始章]のチェックボックスの状態が変更された時の処理
        /// </summary>
        /// <param name="i_ob">イベント発信オブジェクト</param>
        /// <param name="io_args">プロパティ変更イベントの要求データ</param>
        private void changeIsStartChapterEventHandler(object i_ob, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeIsStartChapterEventHandler", "Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

                // This handler follows the same pattern for the starting-chapter checkbox and its
                // panel.
                if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED)
                {
                    // Any value other than true disables StartChapterPanel.
                    if (this.SettingsData.IsStartChapter.IsChecked != true)
                    {
                        this.StartChapterPanel.IsEnabled = false;

                    }
                    else
                    {
                        this.StartChapterPanel.IsEnabled = true;

                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeIsStartChapterEventHandler", "Result1 = {0}", io_args);

            }
        }

        /// <summary>
        /// [開始章番号]のチェックボックスの状態が変更された時の処理
        /// </summary>
        /// <param name="i_ob">イベント発信オブジェクト</param>
        /// <param name="io_args">プロパティ変更イベントの要求データ</param>
        private void changeIsStartChapterNoEventHandler(object i_ob, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeIsStartChapterNoEventHandler", "Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

                // The starting-chapter-number checkbox is handled the same way. Only an IsChecked
                // notification changes StartChapterNoPanel.
                if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED)
                {
                    if (this.SettingsData.IsStartChapterNo.IsChecked != true)
                    {
                        this.StartChapterNoPanel.IsEnabled = false;

                    }
                    else
                    {
                        this.StartChapterNoPanel.IsEnabled = true;

                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeIsStartChapterNoEventHandler", "Result1 = {0}", io_args);

            }
        }

        /// <summary>
        /// [章内開始ページ番号]のチェックボックスの状態が変更された時の処理
        /// </summary>
        /// <param name="i_ob">イベント発信オブジェクト</param>
        /// <param name="io_args">プロパティ変更イベントの要求データ</param>
        private void changeIsStartChapterPageNoEventHandler(object i_ob, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeIsStartChapterPageNoEventHandler", "Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

                // The page-in-chapter checkbox is handled the same way. Only an IsChecked
                // notification changes StartChapterPageNoPanel.
                if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED)
                {
                    // Any value other than true disables StartChapterPageNoPanel.
                    if (this.SettingsData.IsStartChapterPageNo.IsChecked != true)
                    {
                        this.StartChapterPageNoPanel.IsEnabled = false;

                    }
                    else
                    {
                        this.StartChapterPageNoPanel.IsEnabled = true;

                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeIsStartChapterPageNoEventHandler", "Result1 = {0}", io_args);

            }
        }

        /// <summary>
        /// フォーカスが離れたタイミングで入力された数値のチェックを行う。
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">フォーカスイベント引数</param>
        private void startPageUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startPageUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // The check is skipped when focus moves to the Cancel button, so the user can
                // always leave with an invalid value. It is also skipped when the element losing
                // focus is the spin box itself. Because && short-circuits, the message box in
                // checkPageNoLimitValue appears only when both tests pass. On a failed check,
                // Handled cancels the focus move.
                if (io_e.NewFocus != this.HeaderFooterPageNoDetailCancelButton && io_e.OldFocus != this.StartPageUpDownCtrl && !checkPageNoLimitValue(this.StartPageUpDownCtrl))
                {
                    io_e.Handled = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startPageUpDownCtrlLostFocusEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// フォーカスが離れたタイミングで入力された数値のチェックを行う。
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">フォーカスイベント引数</param>
        private void startPageNoUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startPageNoUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // This handler uses the same rule for the starting-page-number spin box: no check
                // when heading to Cancel or when the box itself is the old focus, and a failed
                // check keeps focus in the box.
                if (io_e.NewFocus != this.HeaderFooterPageNoDetailCancelButton && io_e.OldFocus != this.StartPageNoUpDownCtrl && !checkPageNoLimitValue(this.StartPageNoUpDownCtrl))
                {
                    io_e.Handled = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startPageNoUpDownCtrlLostFocusEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// フォーカスが離れたタイミングで入力された数値のチェックを行う。
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">フォーカスイベント引数</param>
        private void startChapterUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startChapterUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // This handler uses the same rule for the starting-chapter spin box. Note that it
                // reuses checkPageNoLimitValue, since that check depends only on the spin box
                // passed to it.
                if (io_e.NewFocus != this.HeaderFooterPageNoDetailCancelButton && io_e.OldFocus != this.StartChapterUpDownCtrl && !checkPageNoLimitValue(this.StartChapterUpDownCtrl))
                {
                    io_e.Handled = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startChapterUpDownCtrlLostFocusEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// フォーカスが離れたタイミングで入力された数値のチェックを行う。
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">フォーカスイベント引数</param>
        private void startChapterNoUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startChapterNoUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // This handler uses the same rule for the starting-chapter-number spin box.
                if (io_e.NewFocus != this.HeaderFooterPageNoDetailCancelButton && io_e.OldFocus != this.StartChapterNoUpDownCtrl && !checkPageNoLimitValue(this.StartChapterNoUpDownCtrl))
                {
                    io_e.Handled = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startChapterNoUpDownCtrlLostFocusEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// フォーカスが離れたタイミングで入力された数値のチェックを行う。
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">フォーカスイベント引数</param>
        private void startChapterPageNoUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".startChapterPageNoUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // This handler uses the same rule for the page-in-chapter spin box.
                if (io_e.NewFocus != this.HeaderFooterPageNoDetailCancelButton && io_e.OldFocus != this.StartChapterPageNoUpDownCtrl && !checkPageNoLimitValue(this.StartChapterPageNoUpDownCtrl))
                {
                    io_e.Handled = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".startChapterPageNoUpDownCtrlLostFocusEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// ダイアログが閉じられるタイミングで呼び出されるイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベント発信者</param>
        /// <param name="io_e">クローズイベント引数</param>
        private void closingEventHandler(object i_sender, CancelEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Detaches the five focus handlers from the spin boxes. After that, a focus change
                // while the window closes no longer runs the range check or shows its warning. The
                // SettingsData PropertyChanged subscriptions are not touched here.
                this.StartPageUpDownCtrl.PreviewLostKeyboardFocus -= startPageUpDownCtrlLostFocusEventHandler;

                this.StartPageNoUpDownCtrl.PreviewLostKeyboardFocus -= startPageNoUpDownCtrlLostFocusEventHandler;

                this.StartChapterUpDownCtrl.PreviewLostKeyboardFocus -= startChapterUpDownCtrlLostFocusEventHandler;

                this.StartChapterNoUpDownCtrl.PreviewLostKeyboardFocus -= startChapterNoUpDownCtrlLostFocusEventHandler;

                this.StartChapterPageNoUpDownCtrl.PreviewLostKeyboardFocus -= startChapterPageNoUpDownCtrlLostFocusEventHandler;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closingEventHandler", "Result1 = {0}", io_e);

            }
        }

        /// <summary>
        /// 設定データを取得する
        /// </summary>
        private void getSettingsData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getSettingsData");

                // Writes every field of the same m_pageNumberSettings object that was read from
                // the area's Left part. Format IDs are cast back to DtHeaderFooterNumberFormat, so
                // each combo item's ID must be a value of that enum.
                m_pageNumberSettings.PageNumberFormat = (DtHeaderFooterNumberFormat)(this.SettingsData.PageNoFormat.SelectedItem.ID);
                // Convert.ToBoolean on the nullable IsChecked gives true only for true. A null
                // state becomes false.
                m_pageNumberSettings.IsSpecifyStartingPage = Convert.ToBoolean(this.SettingsData.IsStartPage.IsChecked, CultureInfo.CurrentCulture);
                m_pageNumberSettings.IsSpecifyStartingPageNumber = Convert.ToBoolean(this.SettingsData.IsStartPageNo.IsChecked, CultureInfo.CurrentCulture);

                // Start values go through Convert.ToInt32, so a null value becomes 0. They are
                // written even when their checkbox is unchecked.
                m_pageNumberSettings.StartingPage = Convert.ToInt32(this.SettingsData.StartPageValue, CultureInfo.CurrentCulture);
                m_pageNumberSettings.StartingPageNumber = Convert.ToInt32(this.SettingsData.StartPageNoValue, CultureInfo.CurrentCulture);

                // The chapter format and its flags are written back in the same way as the page
                // format.
                m_pageNumberSettings.ChapterNumberFormat = (DtHeaderFooterNumberFormat)(this.SettingsData.ChapterNoFormat.SelectedItem.ID);
                m_pageNumberSettings.IsSpecifyStartingChapter = Convert.ToBoolean(this.SettingsData.IsStartChapter.IsChecked, CultureInfo.CurrentCulture);
                m_pageNumberSettings.IsSpecifyStartingChapterNumber = Convert.ToBoolean(this.SettingsData.IsStartChapterNo.IsChecked, CultureInfo.CurrentCulture);

                m_pageNumberSettings.StartingChapter = Convert.ToInt32(this.SettingsData.StartChapterValue, CultureInfo.CurrentCulture);
                m_pageNumberSettings.StartingChapterNumber = Convert.ToInt32(this.SettingsData.StartChapterNoValue, CultureInfo.CurrentCulture);

                // The page-in-chapter format, its flag and its start value are written last, which
                // completes every field that initializeSettings read.
                m_pageNumberSettings.ChapterPageNumberFormat = (DtHeaderFooterNumberFormat)(this.SettingsData.ChapterPageNoFormat.SelectedItem.ID);
                m_pageNumberSettings.IsSpecifyStartingChapterPageNumber = Convert.ToBoolean(this.SettingsData.IsStartChapterPageNo.IsChecked, CultureInfo.CurrentCulture);

                m_pageNumberSettings.StartingChapterPageNumber = Convert.ToInt32(this.SettingsData.StartChapterPageNoValue, CultureInfo.CurrentCulture);

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getSettingsData");
            }



        }

        /// <summary>
        /// [OK]の処理
        /// </summary>
        /// <param name="i_sender">i_sender</param>
        /// <param name="i_e">i_e</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Records the OK command in the command log before the usual method-start entry.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("okButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".okButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Moving focus to the OK button makes the focused spin box raise
                // PreviewLostKeyboardFocus. If its value fails the check, that handler cancels the
                // move, Focus returns false, and nothing is saved or closed.
                if (HeaderFooterPageNoDetailOKButton.Focus())
                {
                    // The values are copied from SettingsData into m_pageNumberSettings, and only
                    // after the focus check has passed.
                    getSettingsData();
                    // One NumberSettings object is assigned to all three parts, so Left, Center
                    // and Right end up sharing the same instance, and a later change through one
                    // is seen by all.
                    m_documentHeaderFooterAttribute.Left.NumberSettings = m_pageNumberSettings;
                    m_documentHeaderFooterAttribute.Center.NumberSettings = m_pageNumberSettings;
                    m_documentHeaderFooterAttribute.Right.NumberSettings = m_pageNumberSettings;
                    // Setting DialogResult closes the modal window and makes ShowDialog return
                    // true.
                    DialogResult = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".okButtonClickHandler");
            }
        }

        /// <summary>
        /// [ダイアログが展開された]イベントのハンドラ。
        /// ダイアログの表示位置を設定し、フォーカスを設定する。
        /// </summary>
        /// <param name="i_sender">i_sender</param>
        /// <param name="i_e">i_e</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Runs when the window has loaded. It places the dialog relative to its Owner and
                // then sets the initial keyboard focus.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // ダイアログを親ウィンドウの座標軸におく
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                // Initial focus goes to the page number format combo box.
                PageNoFormatComboBox.Focus();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler");
            }
        }

        /// <summary>
        /// ページ番号書式を設定
        /// </summary>
        private void setPageNoFormat()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setPageNoFormat");

                // Fetches the format choices from the facade agent reached through
                // m_dialogUtility. The existing Items collection is cleared and refilled in place,
                // so repeated ShowDialog calls on one instance do not pile up duplicate entries.
                ObservableCollection<CDtPrintSettingsBasicItemData> list = this.m_dialogUtility.GetFacadeAccessAgent().GetPageNoDetailFormatAlternative();
                SettingsData.PageNoFormat.Items.Clear();
                foreach (CDtPrintSettingsBasicItemData item in list)
                {
                    SettingsData.PageNoFormat.Items.Add(item);
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setPageNoFormat");
            }
        }

        /// <summary>
        /// 章番号書式を設定
        /// </summary>
        private void setChapterNoFormat()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setChapterNoFormat");

                // The chapter-number choices are loaded from the facade agent and refilled into
                // the existing collection, in the same way as the page format list.
                ObservableCollection<CDtPrintSettingsBasicItemData> list = this.m_dialogUtility.GetFacadeAccessAgent().GetChapterNoDetailFormatAlternative();
                SettingsData.ChapterNoFormat.Items.Clear();
                foreach (CDtPrintSettingsBasicItemData item in list)
                {
                    SettingsData.ChapterNoFormat.Items.Add(item);
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setChapterNoFormat");
            }
        }

        /// <summary>
        /// 章内通しページ番号書式を設定
        /// </summary>
        private void setChapterPageNoFormat()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setChapterPageNoFormat");

                // The page-in-chapter choices come from their own facade call and are refilled in
                // place into ChapterPageNoFormat.
                ObservableCollection<CDtPrintSettingsBasicItemData> list = this.m_dialogUtility.GetFacadeAccessAgent().GetPageInChapterNoDetailFormatAlternative();
                SettingsData.ChapterPageNoFormat.Items.Clear();
                foreach (CDtPrintSettingsBasicItemData item in list)
                {
                    SettingsData.ChapterPageNoFormat.Items.Add(item);
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setChapterPageNoFormat");
            }
        }

        /// <summary>
        /// 入力されたテキストの値のチェックを行う。
        /// </summary>
        private bool checkPageNoLimitValue(CDtCheckInputSpinBox i_spinButton)
        {
            // Stays false unless ValidateText passes. There is no catch block here, so any
            // exception goes up to the calling focus handler, which logs it and rethrows.
            var re_result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".checkPageNoLimitValue", "Argument1 = {0}", i_spinButton);

                // When the text fails ValidateText, a warning is shown whose message key is
                // MG_BND_0038 and whose code is built from ParsetOverRangeWarning. The text then
                // goes through the spin box's RoundText, and focus and selection return to the box
                // so the user can type over the value.
                if (!i_spinButton.ValidateText())
                {
                    CDtMessageBox.ShowMessageBox(this, "MG_BND_0038", CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)));
                    i_spinButton.RoundText();

                    // Focus and SelectAll are applied after the message box has closed, so the
                    // caret ends up back in the spin box that failed.
                    i_spinButton.Focus();
                    i_spinButton.SelectAll();
                }
                else
                {
                    // Only text that passes ValidateText gives true, which lets the focus change
                    // go ahead.
                    re_result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".checkPageNoLimitValue", "Return = {0}", re_result);
            }

            // The result is false after a failed check, and the calling handler then marks the
            // focus event as handled.
            return re_result;
        }


        #endregion
    }
}
