/*
 * Shows a modal dialog where the user picks a one-based start and end chapter for a per-chapter
 * header or footer, then writes that range into a sorted dictionary keyed by zero-based ranges.
 * Callers construct it with a dialog utility, then call ShowDialog with the setting position, the
 * header/footer setting and, when editing, the existing range and an index other than -1.
 * ShowDialog selects the header or footer dictionary, pre-fills the spin boxes and opens the
 * window. Focus-loss handlers on both spin boxes block invalid text before focus can leave. The OK
 * handler checks order and overlap with other ranges before it adds or replaces the entry and sets
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using IdtDialogUtility = Selnevel.elroVo.Editor.Binder.Editor.ViewModel.IDtDialogUtility;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// CDtHeaderFooterChapterSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtHeaderFooterChapterSettingDialog : CDtFunctionableDialog, IDeviceSettingChange
    {       
        #region Constant and Readonly Fields

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterChapterSettingDialog";

        /// <summary>
        /// 初期値
        /// </summary>
        private const int START_CHAPTER_VALUE = 1;

        /// <summary>
        /// 終了章最大値
        /// </summary>
        private const int END_CHAPTER_MAX = 9999;

        #endregion

        #region Fields
        /// <summary>
        /// コマンド引数
        /// </summary>
        private DtHeaderFooterSettingPosition m_commandParameter;

        /// <summary>
        /// ヘッダーフッター設定
        /// </summary>
        private CDtHeaderFooter m_headerFooterAttribute;

        /// <summary>
        /// 印刷設定の章単位ヘッダーフッター
        /// </summary>
        private CDtHeaderFooterRange m_range;

        /// <summary>
        /// 印刷設定の章単位ヘッダーフッターのインデックス
        /// </summary>
        private int m_index;

        /// <summary>
        /// 印刷設定の章単位ヘッダーフッター
        /// </summary>
        private SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> m_chapterHeaderFooterAttribute;

        /// <summary>
        /// ダイアログユーティリティ
        /// </summary>
        private IdtDialogUtility m_dialogUtility;

        #endregion
        #region Properties

        /// <summary>
        /// 設定情報プロパティです
        /// </summary>
        public CDtHeaderFooterChapterSettingData SettingsData { get; set; }

        /// <summary>
        /// 更新した章単位ヘッダーフッターの範囲
        /// </summary>
        public CDtHeaderFooterRange UpdatedRange { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="i_dialogUtility">ダイアログユーティリティ</param>
        public CDtHeaderFooterChapterSettingDialog(IdtDialogUtility i_dialogUtility)
        {
            // The constructor only prepares the window. The dictionary, mode and initial values
            // are set by the ShowDialog overload below, so opening the window another way leaves
            // m_chapterHeaderFooterAttribute null, and the OK handler's foreach would then throw
            // NullReferenceException.
            try
            {
                // 関数トレースログ(関数開始)
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterChapterSettingDialog.CDtHeaderFooterChapterSettingDialog", "Argument1 = {0}", new object[] { i_dialogUtility });
                InitializeComponent();

                // Bindings on this window resolve against its own properties, such as
                // SettingsData, which is created a few lines below.
                DataContext = this;
                this.m_dialogUtility = i_dialogUtility;

                // アイコンを設定します。
                this.Icon = CDtUIUtility.GetIcon();

                // DEVNOTE: 設定情報プロパティ初期化
                this.SettingsData = new CDtHeaderFooterChapterSettingData();
                // UpdatedRange is replaced only when an existing entry is edited and confirmed
                // with OK. After a new entry is added, it still holds this empty instance.
                this.UpdatedRange = new CDtHeaderFooterRange();

                // ハンドラを登録
                this.ChapterFromUpDownCtrl.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.chapterFromUpDownCtrlLostFocusEventHandler);
                // The Preview event is used so the check runs before focus actually moves; a
                // handler that marks it handled keeps focus in the spin box. closingEventHandler
                // removes exactly these two subscriptions.
                this.ChapterToUpDownCtrl.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.chapterToUpDownCtrlUpDownCtrlLostFocusEventHandler);
            }
            catch (Exception l_exception)
            {
                // Logs the failure and rethrows with throw; so the caller sees the original stack
                // trace, while the finally block still writes the end trace.
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(関数終了)
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterChapterSettingDialog.CDtHeaderFooterChapterSettingDialog");
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// [INTERFACE] 外部設定情報変更メソッドです
        /// </summary>
        public void DeviceSettingChange()
        {
            try
            {
                // 関数トレースログ(関数開始)
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterChapterSettingDialog.DeviceSettingChange");

                // Clearing the IsFunctionable flag inherited from CDtFunctionableDialog is the
                // only reaction this dialog has to an external setting change.
                this.IsFunctionable = false;
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(関数終了)
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterChapterSettingDialog.DeviceSettingChange");
            }
        }

        /// <summary>
        /// デバッグ用文字列に変換します
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
        public override string ToString()
        {
            // ReSharper disable NonLocalizedString
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData: {1}", base.ToString(), SettingsData);
            // ReSharper restore NonLocalizedString
        }

        /// <summary>
        /// 章単位ヘッダーフッター規設定ダイアログを表示します
        /// </summary>
        /// <param name="i_commandParameter">ヘッダーフッター設定位置</param>
        /// <param name="i_headerFooterAttribute">印刷設定のヘッダーフッター</param>
        /// <param name="i_range">印刷設定の章単位ヘッダーフッターの範囲</param>
        /// <param name="i_index">印刷設定の章単位ヘッダーフッターのインデックス</param>
        /// <returns>設定に変更があった場合は true/なければ false</returns>
        [SecurityCritical]
        public bool? ShowDialog(DtHeaderFooterSettingPosition i_commandParameter, CDtHeaderFooter i_headerFooterAttribute, CDtHeaderFooterRange i_range = null, int i_index = -1)
        {
            // Holds whatever base.ShowDialog returns; it is true when the OK handler set
            // DialogResult to true after all its checks passed.
            bool? l_ret = false;
            try
            {
                // 関数トレースログ(関数開始)
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterChapterSettingDialog.ShowDialog");

                // A null setting is rejected before any field is assigned, so state left from an
                // earlier call is not partly overwritten.
                if (i_headerFooterAttribute == null)
                {
                    //エラートレースログ
                    ArgumentNullException l_exception = new ArgumentNullException("i_headerFooterAttribute");
                    // The message is logged before the throw, and the catch below logs the same
                    // exception a second time before rethrowing it.
                    CDtDefines.Logger.LogError("{0}", new object[] { l_exception.Message });

                    //例外を投げる
                    throw l_exception;
                }

                // These fields must be stored before getHeaderFooterAttribute and
                // initializeSettings run, because both methods read them.
                m_commandParameter = i_commandParameter;

                // 印刷設定
                m_headerFooterAttribute = i_headerFooterAttribute;

                // Without a caller range a fresh one is used. When a range is passed, the OK
                // handler writes the saved bounds of a new entry into that same object, and in
                // edit mode it is the key searched for with ==.
                if (i_range == null)
                {
                    this.m_range = new CDtHeaderFooterRange();
                }
                else
                {
                    this.m_range = i_range;
                }

                // -1 selects new-entry mode; any other value selects edit mode. The number itself
                // is never used to index anything here.
                this.m_index = i_index;

                // 章単位ヘッダーフッター設定を取得します。
                this.getHeaderFooterAttribute();

                // 設定を初期化します。
                this.initializeSettings();

                // ダイアログを表示します。
                l_ret = base.ShowDialog();
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(関数終了)
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterChapterSettingDialog.ShowDialog");
            }
            return l_ret;
        }
        #endregion
        #region Methods（Private）
        /// <summary>
        /// 章単位ヘッダーフッター設定を取得します。
        /// </summary>
        private void getHeaderFooterAttribute()
        {
            // Chooses the per-chapter dictionary the dialog works on: both header positions map to
            // EveryChapterHeaders, and every other position maps to EveryChapterFooters.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.getHeaderFooterAttribute");
                int l_count = 1;

                // ヘッダー/フッター設定を取得
                if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader)
                {
                    m_chapterHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterHeaders;
                }
                else if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageFooter)
                {
                    m_chapterHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterFooters;
                }
                else if (m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    m_chapterHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterHeaders;
                }
                else
                {
                    // Any position not matched above, including both footer positions, falls
                    // through to the footer dictionary.
                    m_chapterHeaderFooterAttribute = m_headerFooterAttribute.EveryChapterFooters;
                }

                if (l_count == 0)
                {
                    throw new InvalidOperationException("印刷設定に「ヘッダーフッター」属性が存在しない");
                }
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.getHeaderFooterAttribute");
            }
        }

        /// <summary>
        /// ヘッダーフッターページ番号設定を初期化する。
        /// </summary>
        private void initializeSettings()
        {
            // Sets the header- or footer-specific title and comment, then computes the one-based
            // chapter numbers shown in the spin boxes. Dictionary keys hold zero-based chapters,
            // so each shown value is a key bound plus 1.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.initializeSettings");

                // Both spin boxes are enabled on every call, whatever state they were left in.
                this.ChapterFromUpDownCtrl.IsEnabled = true;
                this.ChapterToUpDownCtrl.IsEnabled = true;

                string l_title = string.Empty;
                string l_comment = string.Empty;

                // Uses the same header test as getHeaderFooterAttribute, so the title and the
                // chosen dictionary agree.
                if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader
                    || m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    // The resource text is passed as the format string with no arguments.
                    l_title = string.Format(
                        CultureInfo.CurrentCulture,
                        this.m_dialogUtility.ResourceManager.FindResource("CHAPTER_UNIT_HEADER_DLG_TITLE").ToString());

                    l_comment = string.Format(
                        CultureInfo.CurrentCulture,
                        this.m_dialogUtility.ResourceManager.FindResource("CHAPTER_UNIT_HEADER_DLG_LABEL_COMMENT").ToString());
                }
                else
                {
                    l_title = string.Format(
                        CultureInfo.CurrentCulture,
                        this.m_dialogUtility.ResourceManager.FindResource("CHAPTER_UNIT_FOOTER_DLG_TITLE").ToString());

                    l_comment = string.Format(
                        CultureInfo.CurrentCulture,
                        this.m_dialogUtility.ResourceManager.FindResource("CHAPTER_UNIT_FOOTER_DLG_LABEL_COMMENT").ToString());
                }

                Title = l_title;
                // The comment text from the resources goes into CommentLabel, and the title goes
                // into the window caption.
                CommentLabel.Content = l_comment;

                // New-entry mode proposes a two-chapter range starting right after the highest
                // existing end.
                if (this.m_index == -1)
                {
                    if (this.m_chapterHeaderFooterAttribute.Count > 0)
                    {
                        // Every key is scanned for the largest End instead of relying on the
                        // dictionary's sort order; with no larger End, the value stays 0.
                        int l_endValue = 0;
                        foreach (CDtHeaderFooterRange l_range in m_chapterHeaderFooterAttribute.Keys)
                        {
                            if (l_endValue < l_range.End)
                            {
                                l_endValue = l_range.End;
                            }
                        }

                        // Example: largest End 4 (chapter 5 one-based) gives From = 4 + 2 = 6, the
                        // chapter right after 5, and To = 7. When End + 1 reaches 9999, for
                        // example End 9998, the proposal falls back to chapters 1 to 2.
                        if ((l_endValue + 1) >= END_CHAPTER_MAX)
                        {
                            this.SettingsData.FromChapterValue = START_CHAPTER_VALUE;
                            this.SettingsData.ToChapterValue = START_CHAPTER_VALUE + 1;
                        }
                        else
                        {
                            this.SettingsData.FromChapterValue = l_endValue + 2;
                            this.SettingsData.ToChapterValue = this.SettingsData.FromChapterValue + 1;
                        }
                    }
                    else
                    {
                        // With an empty dictionary, the proposal is chapters 1 to 2.
                        this.SettingsData.FromChapterValue = START_CHAPTER_VALUE;
                        this.SettingsData.ToChapterValue = this.SettingsData.FromChapterValue + 1;
                    }
                }
                else
                {
                    // Edit mode finds the key that compares equal to m_range with == and shows its
                    // bounds one-based. If no key matches, SettingsData keeps the values it
                    // already held.
                    foreach (CDtHeaderFooterRange l_range in m_chapterHeaderFooterAttribute.Keys)
                    {
                        if (l_range == this.m_range)
                        {
                            // Example: a key with Start 2 and End 4 is shown as chapters 3 to 5.
                            this.SettingsData.FromChapterValue = l_range.Start + 1;
                            this.SettingsData.ToChapterValue = l_range.End + 1;
                            // The loop stops at the first match, so at most one key feeds the spin
                            // boxes.
                            break;
                        }
                    }
                }

                // Both branches end here, feeding the spin boxes their starting values from
                // SettingsData.
                this.ChapterFromUpDownCtrl.InitiliazeValue = this.SettingsData.FromChapterValue;
                this.ChapterToUpDownCtrl.InitiliazeValue = this.SettingsData.ToChapterValue;
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.initializeSettings");
            }
        }

        /// <summary>
        /// 開始章・終了章の最大値チェック機能
        /// </summary>
        /// <param name="i_spinButton">スピンコントロール</param>
        /// <returns>結果</returns>
        private bool checkChapterLimitValue(CDtCheckInputSpinBox i_spinButton)
        {
            // Returns true when the spin box text passes ValidateText. Otherwise it warns with
            // MG_BND_0180, rounds the text, refocuses the box, selects its text and returns false,
            // so the caller can block the focus change.
            bool l_ret = false;

            // There is no catch here, so an exception reaches the caller without an error log
            // entry, though the end trace is still written.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.checkChapterLimitValue", "Argument1 = {0}", i_spinButton);

                // 有効な文字以外が入力されている時
                if (!i_spinButton.ValidateText())
                {
                    // メッセージ文を表示
                    //## MG_BND_0180	章の指定可能範囲は 1 ～ 9999 です。
                    CDtMessageBox.ShowMessageBox(this, "MG_BND_0180", new string[] { CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)) });

                    // RoundText runs before Focus and SelectAll, so the corrected text is what
                    // ends up selected.
                    i_spinButton.RoundText();
                    i_spinButton.Focus();

                    // 入力値を選択
                    i_spinButton.SelectAll();
                }
                else
                {
                    l_ret = true;
                }
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.checkChapterLimitValue", "Return = {0}", l_ret);
            }

            return l_ret;
        }

        /// <summary>
        /// 開始章のフォーカス変更時の処理
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="io_e">イベント変数</param>
        private void chapterFromUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            // Validates the start chapter when focus is leaving it. The check is skipped when
            // focus is moving to the Cancel button, so the dialog can always be abandoned with bad
            // input, and also when OldFocus is the spin box itself.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.chapterFromUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // 戻るボタンを押下した場合は何もしない。
                if (io_e.NewFocus != this.HeaderFooterChapterSettingCancelButton && io_e.OldFocus != this.ChapterFromUpDownCtrl)
                {
                    if (!this.checkChapterLimitValue(this.ChapterFromUpDownCtrl))
                    {
                        // In WPF, handling PreviewLostKeyboardFocus cancels the focus change. This
                        // keeps focus in the box and makes the OK handler's Focus() call return
                        // false.
                        io_e.Handled = true;
                    }
                }
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.chapterFromUpDownCtrlLostFocusEventHandler");
            }
        }

        /// <summary>
        /// 終了章のフォーカス変更時の処理
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="io_e">イベント変数</param>
        private void chapterToUpDownCtrlUpDownCtrlLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            // Same rules as the start-chapter handler, applied to the end-chapter spin box.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.chapterToUpDownCtrlUpDownCtrlLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // 戻るボタンを押下した場合は何もしない。
                if (io_e.NewFocus != this.HeaderFooterChapterSettingCancelButton && io_e.OldFocus != this.ChapterToUpDownCtrl)
                {
                    if (!this.checkChapterLimitValue(this.ChapterToUpDownCtrl))
                    {
                        io_e.Handled = true;
                    }
                }
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.chapterToUpDownCtrlUpDownCtrlLostFocusEventHandler");
            }
        }

        /// <summary>
        /// 閉じる処理が実行された場合に行われる処理
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="io_e">イベント変数</param>
        private void closingEventHandler(object i_sender, CancelEventArgs io_e)
        {
            // Removes the two focus handlers added in the constructor. A new delegate for the same
            // method and target compares equal, so -= removes the original subscription. Closing
            // is never cancelled here.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // ハンドラ登録解除
                this.ChapterFromUpDownCtrl.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.chapterFromUpDownCtrlLostFocusEventHandler);
                this.ChapterToUpDownCtrl.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.chapterToUpDownCtrlUpDownCtrlLostFocusEventHandler);
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.closingEventHandler");
            }
        }

        /// <summary>
        /// 「OK」押下
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="i_e">イベント変数</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The OK flow moves focus to OK to force the spin boxes' focus validation, then checks
            // order, then overlap, then saves and closes. If any step fails, DialogResult stays
            // unset and the dialog stays open.
            try
            {
                // Writes a command log entry naming this method before the usual function trace.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("okButtonClickHandler"), string.Empty);

                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.okButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Starts true and is cleared by any failed check; each later step runs only while
                // it is still true.
                bool l_isValueChange = true;

                // If a spin box rejects its text, its handler cancels the focus move and Focus()
                // returns false, so the save is skipped with no further message.
                if (HeaderFooterPageNoDetailOKButton.Focus())
                {
                    // 開始章が終了章より大きい場合、メッセージを表示。
                    if (this.SettingsData.FromChapterValue > this.SettingsData.ToChapterValue)
                    {
                        //## MG_BND_0047	章範囲指定エラー
                        CDtMessageBox.ShowMessageBox(this, "MG_BND_0047", new string[] { CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)) });
                        // Focus returns to the start chapter with its text selected for
                        // correction.
                        FocusManager.SetFocusedElement(this, this.ChapterFromUpDownCtrl);
                        this.ChapterFromUpDownCtrl.SelectAll();
                        l_isValueChange = false;
                    }

                    // 編集したページ範囲は他の章と別重複チェック
                    if (l_isValueChange)
                    {
                        // The overlap check works in zero-based terms: the spin values minus 1 are
                        // compared with every other key's Start and End, with all bounds
                        // inclusive.
                        foreach (CDtHeaderFooterRange l_range in m_chapterHeaderFooterAttribute.Keys)
                        {
                            // In edit mode the entry being edited is skipped, so a range is not
                            // compared with its own old bounds.
                            if (m_index != -1 && l_range == m_range)
                            {
                                continue;
                            }

                            // 他の章の開始章が編集した範囲内にある
                            if ((this.SettingsData.FromChapterValue - 1) <= l_range.Start
                                && (this.SettingsData.ToChapterValue - 1) >= l_range.Start)
                            {
                                // Example: chapters 4–6 (zero-based 3–5) against a key 4–8 is
                                // rejected because 3 <= 4 and 5 >= 4.
                                l_isValueChange = false;
                            }

                            // 他の章の終了章が編集した範囲内にある
                            if (l_isValueChange)
                            {
                                if ((this.SettingsData.FromChapterValue - 1) <= l_range.End
                                    && (this.SettingsData.ToChapterValue - 1) >= l_range.End)
                                {
                                    // Example: zero-based 5–9 against a key 2–6 is rejected
                                    // because the key's Start is outside but its End 6 lies within
                                    // 5–9.
                                    l_isValueChange = false;
                                }
                            }

                            // 編集したページ範囲が他の章内にある
                            if (l_isValueChange)
                            {
                                if ((this.SettingsData.FromChapterValue - 1) > l_range.Start
                                    && (this.SettingsData.ToChapterValue - 1) < l_range.End)
                                {
                                    // Catches an edited range lying wholly inside another key,
                                    // which the two checks above miss. Strict comparisons suffice
                                    // because a shared start or end is already caught above.
                                    // Example: edited 4–4 against key 2–6.
                                    l_isValueChange = false;
                                }
                            }
                        }

                        // One message covers any overlap found; the loop keeps running after a
                        // failure, but nothing sets the flag back to true.
                        if (!l_isValueChange)
                        {
                            //## MG_BND_0180	章の指定可能範囲は 1 ～ 9999 です。
                            CDtMessageBox.ShowMessageBox(this, "MG_BND_0180", new string[] { CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)) });
                            FocusManager.SetFocusedElement(this, this.ChapterFromUpDownCtrl);
                            this.ChapterFromUpDownCtrl.SelectAll();
                        }
                    }

                    // 値を保存
                    if (l_isValueChange)
                    {
                        // For a new entry, a Header or Footer area is created to match the
                        // position and added under the zero-based range.
                        if (m_index == -1)
                        {
                            CDtHeaderFooterRange l_range = new CDtHeaderFooterRange();
                            CDtHeaderFooterArea l_attribute = null;

                            l_range.Start = this.SettingsData.FromChapterValue - 1;
                            l_range.End = this.SettingsData.ToChapterValue - 1;

                            if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                l_attribute = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Header);
                            }
                            else
                            {
                                l_attribute = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Footer);
                            }

                            // SortedDictionary.Add throws ArgumentException if a key comparing
                            // equal is already present; the catch below logs and rethrows it.
                            m_chapterHeaderFooterAttribute.Add(l_range, l_attribute);

                            // The saved bounds are copied into m_range, which is the caller's own
                            // object when one was passed to ShowDialog, so the caller can read the
                            // new range.
                            this.m_range.Start = l_range.Start;
                            this.m_range.End = l_range.End;
                        }
                        else
                        {
                            // For an edit, the key matching m_range is replaced by a new range.
                            // Its area is cloned and stored under the new key, and UpdatedRange
                            // gives the caller the new bounds.
                            CDtHeaderFooterArea l_attribute = null;

                            foreach (CDtHeaderFooterRange l_range in m_chapterHeaderFooterAttribute.Keys)
                            {
                                if (l_range == this.m_range)
                                {
                                    CDtHeaderFooterRange l_newRange = new CDtHeaderFooterRange();
                                    l_newRange.Start = this.SettingsData.FromChapterValue - 1;
                                    l_newRange.End = this.SettingsData.ToChapterValue - 1;

                                    this.UpdatedRange = l_newRange;

                                    l_attribute = m_chapterHeaderFooterAttribute[l_range].Clone() as CDtHeaderFooterArea;

                                    // Remove comes before Add so that a new range equal to the old
                                    // one, such as unchanged bounds, does not hit a duplicate key.
                                    m_chapterHeaderFooterAttribute.Remove(l_range);
                                    m_chapterHeaderFooterAttribute.Add(l_newRange, l_attribute);
                                    // The break is required because the dictionary was changed
                                    // inside the foreach, and continuing the enumeration would
                                    // throw InvalidOperationException.
                                    break;
                                }
                            }
                        }

                        // Setting DialogResult on a modal window closes it and makes
                        // base.ShowDialog in ShowDialog return true.
                        this.DialogResult = true;
                    }
                }
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.okButtonClickHandler");
            }
        }

        /// <summary>
        /// ダイアログがロードされたときの処理
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="i_e">イベント変数</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Positions the window relative to Owner and puts the caret in the start-chapter box
            // with its text selected, so typing replaces the proposed value.
            try
            {
                // 関数トレースログ(ローカル関数開始)
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterChapterSettingDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // ウィンドウ表示位置変更
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                // 開始章をフォーカス出来るようにする
                this.ChapterFromUpDownCtrl.Focus();

                // 値を選択
                this.ChapterFromUpDownCtrl.SelectAll();
            }
            catch (Exception l_exception)
            {
                CDtDefines.Logger.LogErrorException(l_exception);
                throw;
            }
            finally
            {
                // 関数トレースログ(ローカル関数終了)
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterChapterSettingDialog.loadedEventHandler");
            }
        }
        #endregion
    }
}
