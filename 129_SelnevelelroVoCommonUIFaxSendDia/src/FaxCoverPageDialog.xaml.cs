/*
 * Shows a modal window for editing fax cover page settings and writes the accepted values back
 * into a CDtFaxCoverPageInfo object. The constructor unpacks an object array holding a
 * CDtFaxCoverPage, a recipient count and an optional preset CDtFaxCoverPageInfo, then initData
 * fills the template list, mode combo box, item checkboxes and sender text boxes. When a preset is
 * present, every read and write goes to it; otherwise they go to the info returned by the cover
 * page object. Mode changes are checked against a per-mode recipient limit, and text fields are
 * checked for byte length when focus leaves them, when their checkbox is cleared, and again on OK.
 * Only the OK handler writes values back; the Closing handler sets a flag that stops focus-loss
 * checks once the window starts closing.
 */
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FaxCoverPageDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtFaxCoverPageDialog : Window
    {
        #region ローカル変数

        /// <summary>
        /// ファクスカバーページ設定情報
        /// </summary>
        private CDtFaxCoverPage m_faxCoverPage;

        /// <summary>
        /// クローズフラグ
        /// </summary>
        private bool m_close;

        /// <summary>
        /// ファクス宛先数
        /// </summary>
        private int m_recipientNum;

        /// <summary>
        /// カバーページ選択モード
        /// </summary>
        private int m_coverPageModeSelected;

        /// <summary>
        /// ファクスカバーページ事前設定情報
        /// </summary>
        private CDtFaxCoverPageInfo m_presetCoverPageInfo;

        #endregion

        #region ファクス宛先記載選択

        /// <summary>
        /// 送信者 名前選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_SENDERNAME = 0x00000001;

        /// <summary>
        /// 送信者 ファクス番号選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_SENDERNUMBER = 0x00000002;

        /// <summary>
        /// 送信者 会社名選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_SENDERCOMPANY = 0x00000004;

        /// <summary>
        /// 送信者 部課名選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_SENDERDEPARTMENT = 0x00000008;

        /// <summary>
        /// 宛先 名前選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_RECIPIENTNAME = 0x00000010;

        /// <summary>
        /// 宛先 ファクス番号選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_RECIPIENTNUMBER = 0x00000020;

        /// <summary>
        /// 宛先 会社名選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_RECIPIENTCOMPANY = 0x00000040;

        /// <summary>
        /// 宛先 部課名選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_RECIPIENTDEPARTMENT = 0x00000080;

        /// <summary>
        /// ファクス先方通知メッセージ選択フラグ
        /// </summary>
        [CLSCompliant(false)] public const uint CDM_FAX_DESCRIBE_NOTICE = 0x00000100;

        #endregion
          
        #region 初期化

        /// <summary>
        /// 事前設定情報が存在するかどうか
        /// </summary>
        private bool IsPresetExists
        {
            // Every reader and writer of cover page info branches on this, so the same object is
            // loaded in initData and updated in saveCheckBoxData and the OK handler.
            get
            {
                // The preset comes from the third element of the constructor's array, so a missing
                // or wrongly typed element leaves it null.
                return m_presetCoverPageInfo != null;
            }
        }

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public new bool? DialogResult { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <param name="i_individualData">個別の引数</param>
        public CDtFaxCoverPageDialog(Window i_ownerWindow, object[] i_individualData)
        {
            // Construction order matters: components must exist before the dialog properties are
            // applied, and fields must be unpacked before initData reads them.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // メインデータ用コンポーネントを初期化
                this.InitializeComponent();
                // This sets the property declared with new, not Window.DialogResult, so it does
                // not change what base.ShowDialog returns; inside this class it is assigned only
                // here.
                this.DialogResult = false;

                // ダイアログのプロパティを設定
                CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

                // Index of the recipient count in the argument array; element 0 is the cover page
                // object and element 2 is the preset.
                int arge = 1;
                // With a null array, every field keeps its default: no cover page object, zero
                // recipients and no preset.
                if (i_individualData != null)
                {
                    // Element 0 is kept only if it is a CDtFaxCoverPage; otherwise m_faxCoverPage
                    // stays null.
                    if (i_individualData[0] != null)
                    {
                        var faxCoverPage = i_individualData[0] as CDtFaxCoverPage;
                        if (faxCoverPage != null)
                        {
                            m_faxCoverPage = faxCoverPage;
                        }
                    }
                    // Element 1 is unboxed directly, so it must be a boxed int; a null or other
                    // type throws here, and the array must hold at least three elements.
                    m_recipientNum = (int)i_individualData[arge];
                    // The as cast means a null or non-matching element 2 simply leaves no preset,
                    // so the dialog edits the cover page object's own info.
                    m_presetCoverPageInfo = i_individualData[2] as CDtFaxCoverPageInfo;
                }
                // ファクスカバーページ設定画面初期化
                initData();

                // 初期フォーカス設定
                m_coverPageComboBox.Focus();
            }
            finally
            {
                // Logged in finally so the end entry is written even when initialization throws.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// モーダルダイアログを表示する
        /// </summary>
        /// <returns>表示されたダイアログの DialogResult プロパティの値を返す</returns>
        public new bool? ShowDialog()
        {
            // Stays null only if base.ShowDialog throws, in which case the exception propagates
            // and this value is only logged.
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The return value is the window's own DialogResult, which is separate from the
                // property declared with new on this class.
                dialogResult = base.ShowDialog();
            }
            finally
            {
                // Logs the hidden property separately from the value returned by the base call;
                // the two can differ.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", DialogResult);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }
            // Callers get the base window's result, not the value of this class's DialogResult
            // property.
            return dialogResult;
        }

        /// <summary>
        /// ファクスカバーページ設定初期化
        /// </summary>
        private void initData()
        {
            // Must run after m_faxCoverPage is set by the constructor, since every step here reads
            // it.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // カバーページテンプレート選択用コンボボックスを初期化
                IList<string> templates = m_faxCoverPage.GetCoverPageTemplateName();
                // Defaults to the first template when no name matches SelectedTemplate.
                int indexSelected = 0;
                // For templates A, B, C with SelectedTemplate "C", the loop adds all three and
                // leaves indexSelected at 2.
                for (int i = 0; i < templates.Count; ++i)
                {
                    string template = templates[i];
                    m_templateComboBox.Items.Add(template);
                    // Plain string equality, so a difference in case or spacing means no match and
                    // the first entry is selected.
                    if (template == m_faxCoverPage.SelectedTemplate)
                    {
                        indexSelected = i;
                    }
                }
                // Set after all items are added so the index refers to the full list.
                m_templateComboBox.SelectedIndex = indexSelected;

                // With no templates, these two mode items are disabled so they cannot be chosen in
                // the mode combo box.
                if (templates.Count == 0)
                {
                    m_coverPageEveryItem.IsEnabled = false;
                    m_coverPageAllItem.IsEnabled = false;
                }

                // The same choice between preset and cover page info is made in saveCheckBoxData
                // and the OK handler, so load and save use one object.
                CDtFaxCoverPageInfo coverPageInfo = IsPresetExists ? m_presetCoverPageInfo : m_faxCoverPage.GetFaxCoverPageInfo();

                //　カバーページ選択モード初期化
                m_coverPageComboBox.SelectionChanged += selectionChangedEventHandler;
                // The handler is attached first, so this assignment runs
                // selectionChangedEventHandler when the index changes; during that call
                // m_coverPageModeSelected is still 0, so a rejected initial mode falls back to
                // index 0.
                m_coverPageComboBox.SelectedIndex = coverPageInfo.CoverPageMode;
                // Read back from the combo box, so it holds any fallback the handler applied; it
                // is assigned only here, so later rejected choices return to this mode, not to the
                // last accepted one.
                m_coverPageModeSelected = m_coverPageComboBox.SelectedIndex;

                // All checkbox, text and enable setup is skipped when there is no info object.
                if (coverPageInfo != null)
                {
                    // ファクス宛先記載選択を初期化
                    initCheckBox(m_fromNameCheckBox, CDM_FAX_DESCRIBE_SENDERNAME);
                    // Each call tests one bit of the mask; a box is only ever cleared here, so a
                    // set bit leaves the checked state it already had.
                    initCheckBox(m_fromNumberCheckBox, CDM_FAX_DESCRIBE_SENDERNUMBER);
                    initCheckBox(m_fromCompanyCheckBox, CDM_FAX_DESCRIBE_SENDERCOMPANY);
                    initCheckBox(m_fromDepartmentCheckBox, CDM_FAX_DESCRIBE_SENDERDEPARTMENT);
                    initCheckBox(m_toNameCheckBox, CDM_FAX_DESCRIBE_RECIPIENTNAME);
                    initCheckBox(m_toNumberCheckBox, CDM_FAX_DESCRIBE_RECIPIENTNUMBER);
                    initCheckBox(m_toCompanyCheckBox, CDM_FAX_DESCRIBE_RECIPIENTCOMPANY);
                    initCheckBox(m_toDepartmentCheckBox, CDM_FAX_DESCRIBE_RECIPIENTDEPARTMENT);

                    // 送信者情報初期化
                    m_fromNameTextBox.Text = coverPageInfo.FromName;
                    // FromNumber is used only when it has text and FromNumberEx is empty. For
                    // example, FromNumber "123" with an empty FromNumberEx shows "123"; when both
                    // have text, FromNumberEx wins.
                    if ((!String.IsNullOrEmpty(coverPageInfo.FromNumber)) && String.IsNullOrEmpty(coverPageInfo.FromNumberEx))
                    {
                        m_fromNumberTextBox.Text = coverPageInfo.FromNumber;
                    }
                    else
                    {
                        // This branch also covers both being empty, which leaves the text box
                        // empty or null.
                        m_fromNumberTextBox.Text = coverPageInfo.FromNumberEx;
                    }
                    // Company, department and comment are copied as stored, with no fallback.
                    m_fromCompanyTextBox.Text = coverPageInfo.FromCompany;
                    m_fromDepartmentTextBox.Text = coverPageInfo.FromDepartment;

                    // そのほかの通知事項を初期化
                    m_commentTextBox.Text = coverPageInfo.Comment;

                    // Runs after the checkboxes are set, because the enabled state of each sender
                    // text box follows its checkbox.
                    initEnabled();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// チェックボックス初期化
        /// </summary>
        /// <param name="checkBox">ファクス記載選択チェックボックス</param>
        /// <param name="COM_FAX_DESCRIBE_RECIPIENT">ファクス記載選択フラグ</param>
        private void initCheckBox(CheckBox checkBox, uint COM_FAX_DESCRIBE_RECIPIENT)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Without a cover page object the checkbox is left as it is.
                if (m_faxCoverPage == null)
                {
                    return;
                }

                // The mask is read again on every call; with no preset, GetFaxCoverPageInfo is
                // called each time.
                uint faxDescriptionMask = IsPresetExists ? m_presetCoverPageInfo.FaxDescriptionMask : m_faxCoverPage.GetFaxCoverPageInfo().FaxDescriptionMask;
                // The box is cleared only when the flag bit is missing. With mask 0x1FF and flag
                // 0x01 the result is 0x01, so nothing changes; with mask 0x1FE it is 0, so the box
                // is cleared.
                if ((faxDescriptionMask & COM_FAX_DESCRIBE_RECIPIENT) != COM_FAX_DESCRIBE_RECIPIENT)
                {
                    checkBox.IsChecked = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 各項目の有効無効を初期化
        /// </summary>
        private void initEnabled()
        {
            // Called from initData and after each accepted mode change, so it recomputes every
            // control's enabled state from the current mode and checkboxes.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ファクスカバーページ設定画面各項目有効無効
                bool enabled = false;
                // Mode index 0 disables every sender field, checkbox, label, the template list and
                // the comment box.
                if (m_coverPageComboBox.SelectedIndex == 0)
                {
                    enabled = false;
                    m_fromNameTextBox.IsEnabled = false;
                    m_fromNumberTextBox.IsEnabled = false;
                    m_fromCompanyTextBox.IsEnabled = false;
                    m_fromDepartmentTextBox.IsEnabled = false;
                }
                else
                {
                    // In any other mode the checkboxes and labels are enabled, but each sender
                    // text box also needs its checkbox ticked.
                    enabled = true;
                    // An indeterminate (null) checkbox counts as ticked, the same rule
                    // saveCheckBoxData uses.
                    m_fromNameTextBox.IsEnabled = m_fromNameCheckBox.IsChecked ?? true;
                    m_fromNumberTextBox.IsEnabled = m_fromNumberCheckBox.IsChecked ?? true;
                    m_fromCompanyTextBox.IsEnabled = m_fromCompanyCheckBox.IsChecked ?? true;
                    m_fromDepartmentTextBox.IsEnabled = m_fromDepartmentCheckBox.IsChecked ?? true;
                }
                // These follow only the mode, not the checkboxes; recipient checkboxes have no
                // text box to enable.
                m_fromNameLabel.IsEnabled = enabled;
                m_fromCompanyLabel.IsEnabled = enabled;
                m_fromDepartmentLabel.IsEnabled = enabled;
                m_fromFaxNumberLabel.IsEnabled = enabled;
                m_commentLabel.IsEnabled = enabled;
                m_templateComboBox.IsEnabled = enabled;
                m_fromNameCheckBox.IsEnabled = enabled;
                m_fromNumberCheckBox.IsEnabled = enabled;
                m_fromCompanyCheckBox.IsEnabled = enabled;
                m_fromDepartmentCheckBox.IsEnabled = enabled;
                m_toNameCheckBox.IsEnabled = enabled;
                m_toNumberCheckBox.IsEnabled = enabled;
                m_toCompanyCheckBox.IsEnabled = enabled;
                m_toDepartmentCheckBox.IsEnabled = enabled;
                m_commentTextBox.IsEnabled = enabled;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion 初期化

        #region OK処理

        /// <summary>
        /// チェックボックスのデータを保存
        /// </summary>
        /// <param name="checkBox">ファクス記載選択チェックボックス</param>
        /// <param name="CDM_FAX_DESCRIBE_RECIPIENT">ファクス記載選択フラグ</param>
        private void saveCheckBoxData(CheckBox checkBox, uint CDM_FAX_DESCRIBE_RECIPIENT)
        {
            try
            {
                // Called once per checkbox from the OK handler after validation has passed.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Resolves to the same object that the OK handler then fills with text values.
                CDtFaxCoverPageInfo coverPageInfo = IsPresetExists ? m_presetCoverPageInfo : m_faxCoverPage.GetFaxCoverPageInfo();

                // A null (indeterminate) state counts as checked, so that item's bit is set.
                if (checkBox.IsChecked ?? true)
                {
                    // OR keeps the other items' bits unchanged.
                    coverPageInfo.FaxDescriptionMask |= CDM_FAX_DESCRIBE_RECIPIENT;
                }
                else
                {
                    // Clears just this item's bit; for example, 0x1FF with the department flag
                    // 0x08 becomes 0x1F7. The notice bit 0x100 is never passed here, so it keeps
                    // its current value.
                    coverPageInfo.FaxDescriptionMask &= ~CDM_FAX_DESCRIBE_RECIPIENT;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信者 名前 入力チェック
        /// </summary>
        /// <param name="isShowMessage">エラーメッセージ表示有無</param>
        /// <returns>true=Error、false=No Error</returns>
        private bool isErrorFromName(bool isShowMessage)
        {
            // The byte limit for the sender name is 85; IsByteCountOver decides how the text is
            // counted.
            if (CDtFaxSendDialogCommon.IsByteCountOver(m_fromNameTextBox.Text, 85))
            {
                // The silent form (false) is used by the checkbox handlers, which only need the
                // result.
                if (isShowMessage)
                {
                    string msgId = "UFX06001";
                    // The message ID is passed as a format argument to the MG_OTB_0052 message.
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0052", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    // Focus returns to the box so the user can shorten the text at once.
                    Keyboard.Focus(m_fromNameTextBox);
                }
                // The result does not depend on isShowMessage; only the message and the focus
                // change do.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 送信者 会社名  入力チェック
        /// </summary>
        /// <param name="isShowMessage">エラーメッセージ表示有無</param>
        /// <returns>true=Error、false=No Error</returns>
        private bool isErrorFromCompany(bool isShowMessage)
        {
            // The company name limit is 40 bytes.
            if (CDtFaxSendDialogCommon.IsByteCountOver(m_fromCompanyTextBox.Text, 40))
            {
                if (isShowMessage)
                {
                    string msgId = "UFX06003";
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0054", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    Keyboard.Focus(m_fromCompanyTextBox);
                }
                // Same contract as isErrorFromName: true means invalid whether or not a message is
                // shown.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 送信者 部課名組織名 入力チェック
        /// </summary>
        /// <param name="isShowMessage">エラーメッセージ表示有無</param>
        /// <returns>true=Error、false=No Error</returns>
        private bool isErrorFromDepartment(bool isShowMessage)
        {
            // The department limit is also 40 bytes.
            if (CDtFaxSendDialogCommon.IsByteCountOver(m_fromDepartmentTextBox.Text, 40))
            {
                if (isShowMessage)
                {
                    string msgId = "UFX06005";
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0056", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    Keyboard.Focus(m_fromDepartmentTextBox);
                }
                // Returning true stops the OK handler before any value is saved.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 送信者 FAX番号 入力チェック
        /// </summary>
        /// <param name="isShowMessage">エラーメッセージ表示有無</param>
        /// <returns>true=Error、false=No Error</returns>
        private bool isErrorFromFaxNumber(bool isShowMessage)
        {
            // バイト数チェック
            if (CDtFaxSendDialogCommon.IsByteCountOver(m_fromNumberTextBox.Text, 120))
            {
                // The length check runs first, so an overlong value that also has non-ASCII
                // characters reports only the length message.
                if (isShowMessage)
                {
                    string msgId = "UFX06007";
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0058", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    Keyboard.Focus(m_fromNumberTextBox);
                }
                // Returns without the ASCII check, so at most one message is shown per call.
                return true;
            }
            // AsciiCodeチェック
            if (!CDtFaxSendDialogCommon.IsValueOfAscII(m_fromNumberTextBox.Text))
            {
                // The second rule: all characters must pass IsValueOfAscII, with its own message
                // and ID.
                if (isShowMessage)
                {
                    string msgId = "UFX06008";
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0059", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    Keyboard.Focus(m_fromNumberTextBox);
                }
                return true;
            }
            // Passes only when both the 120-byte limit and the ASCII rule hold.
            return false;
        }

        /// <summary>
        /// そのほかの通知事項入力チェック
        /// </summary>
        /// <param name="isShowMessage">エラーメッセージ表示有無</param>
        /// <returns>true=Error、false=No Error</returns>
        private bool isErrorComment(bool isShowMessage)
        {
            // The free-text comment allows up to 255 bytes.
            if (CDtFaxSendDialogCommon.IsByteCountOver(m_commentTextBox.Text, 255))
            {
                if (isShowMessage)
                {
                    string msgId = "UFX06009";
                    CDtMessageData date = CDtMessageBoxHelper.GetMessageData("MG_OTB_0070", new object[] { msgId });
                    CDtMessageBoxHelper.ShowMessageBox(this, date);
                    Keyboard.Focus(m_commentTextBox);
                }
                // Like the other checks, focus moves to the comment box when a message is shown.
                return true;
            }
            return false;
        }

        /// <summary>
        /// OKボタン押下イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Validates all fields, then saves the template, the flag mask and the sender text
            // into one info object before closing.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 入力チェックNGの場合、OKしない
                if (isErrorFromName(true) || isErrorFromCompany(true) || isErrorFromDepartment(true)
                    || isErrorFromFaxNumber(true) || isErrorComment(true))
                {
                    // The || chain stops at the first failure, so only one message appears,
                    // checked in the order name, company, department, fax number, comment; the
                    // dialog stays open with nothing saved.
                    return;
                }

                // 選択されたテンプレートを保存
                m_faxCoverPage.SelectedTemplate = m_templateComboBox.Text;

                // saveCheckBoxData resolves the same object, so mask and text updates land
                // together.
                CDtFaxCoverPageInfo coverPageInfo = IsPresetExists ? m_presetCoverPageInfo : m_faxCoverPage.GetFaxCoverPageInfo();

                // ファクス宛先記載選択を保存
                saveCheckBoxData(m_fromNameCheckBox, CDM_FAX_DESCRIBE_SENDERNAME);
                // Each call sets or clears one bit; the mask is changed only after every
                // validation has passed.
                saveCheckBoxData(m_fromNumberCheckBox, CDM_FAX_DESCRIBE_SENDERNUMBER);
                saveCheckBoxData(m_fromCompanyCheckBox, CDM_FAX_DESCRIBE_SENDERCOMPANY);
                saveCheckBoxData(m_fromDepartmentCheckBox, CDM_FAX_DESCRIBE_SENDERDEPARTMENT);
                saveCheckBoxData(m_toNameCheckBox, CDM_FAX_DESCRIBE_RECIPIENTNAME);
                saveCheckBoxData(m_toNumberCheckBox, CDM_FAX_DESCRIBE_RECIPIENTNUMBER);
                saveCheckBoxData(m_toCompanyCheckBox, CDM_FAX_DESCRIBE_RECIPIENTCOMPANY);
                saveCheckBoxData(m_toDepartmentCheckBox, CDM_FAX_DESCRIBE_RECIPIENTDEPARTMENT);

                // 送信者情報を保存
                coverPageInfo.CoverPageMode = (short)m_coverPageComboBox.SelectedIndex;
                // The template name is stored both on the cover page object, just above, and in
                // the info object.
                coverPageInfo.TemplateName = m_templateComboBox.Text;
                coverPageInfo.FromName = m_fromNameTextBox.Text;
                // FromNumber is cleared and the typed number goes to FromNumberEx, so the next
                // initData shows FromNumberEx.
                coverPageInfo.FromNumber = string.Empty;
                coverPageInfo.FromCompany = m_fromCompanyTextBox.Text;
                coverPageInfo.FromDepartment = m_fromDepartmentTextBox.Text;
                coverPageInfo.Comment = m_commentTextBox.Text;
                // Stored even when its checkbox is cleared; the mask bit records whether the item
                // is used.
                coverPageInfo.FromNumberEx = m_fromNumberTextBox.Text;
                // Cleared on every save.
                coverPageInfo.Notice = "";// 拡張で未使用

                // Close raises Closing, and windowClosing then sets m_close so focus-loss checks
                // stop showing messages.
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キャンセルボタン押下イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // All writes happen in the OK handler, so closing here discards every edit; the
            // focus-loss handlers skip validation when focus moves to the cancel button.
            this.Close();
        }

        #endregion OK処理

        #region ファクスカバーページ設定コントロールイベント

        /// <summary>
        /// ファクスカバーページ設定の送信者 名前チェックボックスのクリックイベントハンドラ
        /// 送信者 名前のチェックボックスのチェック状態有無によって、テキストボックスの状態は変わる
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void fromNameCheckBoxClickEventHandler(object sender, RoutedEventArgs e)
        {
            // チェックして、FAXカバーページ設定 送信者 名前のチェック有無チェック
            if ((m_fromNameCheckBox.IsChecked == false) && isErrorFromName(false))
            {
                // 文字数エラーの場合、チェック不可
                m_fromNameCheckBox.IsChecked = true;
                // Click runs after the toggle, so false means the user just cleared the box; if
                // the text fails the silent check, the box is ticked again and the text box stays
                // enabled for correction.
                return;
            }
            // チェックボックスのチェック有無より、テキストボックスの状態を変更
            m_fromNameTextBox.IsEnabled = m_fromNameCheckBox.IsChecked ?? true;
            // The label follows the checkbox here, while initEnabled ties labels only to the mode.
            m_fromNameLabel.IsEnabled = m_fromNameCheckBox.IsChecked ?? true;
        }

        /// <summary>
        /// ファクスカバーページ設定の送信者 会社名チェックボックスのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void fromCompanyCheckBoxClickEventHandler(object sender, RoutedEventArgs e)
        {
            // チェックして、FAXカバーページ設定 送信者 会社名のチェック有無チェック
            if ((m_fromCompanyCheckBox.IsChecked == false) && isErrorFromCompany(false))
            {
                // 文字数エラーの場合、チェック不可
                m_fromCompanyCheckBox.IsChecked = true;
                // Same rule for the company name: an over-limit value cannot be switched off until
                // it is shortened.
                return;
            }
            // チェックボックスのチェック有無より、テキストボックスの状態を変更
            m_fromCompanyTextBox.IsEnabled = m_fromCompanyCheckBox.IsChecked ?? true;
            // Label and text box are enabled or disabled together.
            m_fromCompanyLabel.IsEnabled = m_fromCompanyCheckBox.IsChecked ?? true;
        }

        /// <summary>
        /// ファクスカバーページ設定の送信者 部課名組織名チェックボックスのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void fromDepartmentCheckBoxClickEventHandler(object sender, RoutedEventArgs e)
        {
            // チェックして、FAXカバーページ設定 送信者 部課名組織名のチェック有無チェック
            if ((m_fromDepartmentCheckBox.IsChecked == false) && isErrorFromDepartment(false))
            {
                // 文字数エラーの場合、チェック不可
                m_fromDepartmentCheckBox.IsChecked = true;
                // Same rule for the department, using its 40-byte check.
                return;
            }
            // チェックボックスのチェック有無より、テキストボックスの状態を変更
            m_fromDepartmentTextBox.IsEnabled = m_fromDepartmentCheckBox.IsChecked ?? true;
            // Label and text box follow the checkbox.
            m_fromDepartmentLabel.IsEnabled = m_fromDepartmentCheckBox.IsChecked ?? true;
        }

        /// <summary>
        ///ファクスカバーページ設定の送信者 FAX番号チェックボックスのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RoutedEventArgs型</param>
        private void fromNumberCheckBoxClickEventHandler(object sender, RoutedEventArgs e)
        {
            // 文字数制限
            if ((m_fromNumberCheckBox.IsChecked == false) && isErrorFromFaxNumber(false))
            {
                // 文字数エラーの場合、チェック不可
                m_fromNumberCheckBox.IsChecked = true;
                // isErrorFromFaxNumber also applies the ASCII rule, so non-ASCII text blocks
                // clearing this box as well.
                return;
            }
            // チェックボックスのチェック有無より、テキストボックスの状態を変更
            m_fromNumberTextBox.IsEnabled = m_fromNumberCheckBox.IsChecked ?? true;
            // The fax number label is named differently from the others but follows the same rule.
            m_fromFaxNumberLabel.IsEnabled = m_fromNumberCheckBox.IsChecked ?? true;
        }

        /// <summary>
        /// 送信者情報利用モードイベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">selectionChangedEvent型</param>
        private void selectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // The list is indexed by mode, so it needs one entry for each item in the mode combo
            // box.
            IList<short> maxRecipientNumList = m_faxCoverPage.GetMaxRecipientNumList();

            // For example, a mode limit of 1 with 3 recipients gives 1 < 3, so the mode is
            // rejected; equal counts are allowed.
            if (maxRecipientNumList[m_coverPageComboBox.SelectedIndex] < m_recipientNum)
            {
                string msgId = "UFX06010";
                ComboBoxItem selectItem = m_coverPageComboBox.SelectedItem as ComboBoxItem;
                // The message receives the mode item's text, its limit and the message ID; the
                // item is expected to be a ComboBoxItem.
                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0075", new object[] { selectItem.Content, maxRecipientNumList[m_coverPageComboBox.SelectedIndex], msgId });
                CDtMessageBoxHelper.ShowMessageBox(this, data);
                // Setting the index raises this handler again with the earlier mode, which is
                // checked again and then runs initEnabled.
                m_coverPageComboBox.SelectedIndex = m_coverPageModeSelected;
                return;
            }

            // Runs only for an accepted mode, refreshing which controls can be edited.
            initEnabled();
        }

        /// <summary>
        /// 送信者 名前 フォーカス喪失イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">KeyboardFocusChangedEventArgs型</param>
        private void fromNameTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Validation is skipped when focus goes nowhere, moves to the cancel button, or the
            // window is closing, so cancelling or closing does not show a length message.
            if ((e.NewFocus != null) && !e.NewFocus.Equals(m_cancelButton) && (!m_close))
            {
                // The result is ignored; this only shows the message and returns focus to the box.
                isErrorFromName(true);
            }
        }
        /// <summary>
        /// 送信者 会社名 フォーカス喪失イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">KeyboardFocusChangedEventArgs型</param>
        private void fromCompanyTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same guard as for the name box.
            if ((e.NewFocus != null) && !e.NewFocus.Equals(m_cancelButton) && (!m_close))
            {
                // Shows the company length message, if any, and keeps focus on the box.
                isErrorFromCompany(true);
            }
        }

        /// <summary>
        /// 送信者 部課名組織名 フォーカス喪失イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">KeyboardFocusChangedEventArgs型</param>
        private void fromDepartmentTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same guard, so moving to the cancel button skips the check.
            if ((e.NewFocus != null) && !e.NewFocus.Equals(m_cancelButton) && (!m_close))
            {
                // Shows the department length message, if any.
                isErrorFromDepartment(true);
            }
        }

        /// <summary>
        /// 送信者 FAX番号 フォーカス喪失イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">KeyboardFocusChangedEventArgs型</param>
        private void fromNumberTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same guard as the other sender boxes.
            if ((e.NewFocus != null) && !e.NewFocus.Equals(m_cancelButton) && (!m_close))
            {
                // Can show either the length message or the ASCII message, whichever fails first.
                isErrorFromFaxNumber(true);
            }
        }

        /// <summary>
        /// そのほかの通知事項 フォーカス喪失イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">KeyboardFocusChangedEventArgs型</param>
        private void commentTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same guard for the comment box.
            if ((e.NewFocus != null) && !e.NewFocus.Equals(m_cancelButton) && (!m_close))
            {
                // Shows the 255-byte limit message, if exceeded.
                isErrorComment(true);
            }
        }

        /// <summary>
        /// ダイアログ閉じるボタン押下イベントハンドラ
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">CancelEventArgs型</param>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            // Set once and never reset; the close is not cancelled, so any later focus-loss events
            // skip validation.
            m_close = true;
        }

        #endregion
    }

    /// <summary>
    /// ファクスカバーページ情報
    /// </summary>
    public class CDtFaxCoverPageInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxCoverPageInfo()
        {
            // ORs all nine flags, so the default mask is 0x1FF and a new info object starts with
            // every item, including the notice, turned on.
            FaxDescriptionMask = CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_NOTICE | CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_RECIPIENTDEPARTMENT | CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_RECIPIENTCOMPANY
                | CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_RECIPIENTNUMBER| CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_RECIPIENTNAME| CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_SENDERDEPARTMENT
                | CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_SENDERCOMPANY| CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_SENDERNUMBER| CDtFaxCoverPageDialog.CDM_FAX_DESCRIBE_SENDERNAME;
        }
        /// <summary>
        /// ファクス記載選択
        /// </summary>
        [CLSCompliant(false)] public uint FaxDescriptionMask { get; set; }
        /// <summary>
        /// 送信者 名前
        /// </summary>
        public string FromName { get; set; }
        /// <summary>
        /// 送信者 FAX番号
        /// </summary>
        public string FromNumber { get; set; }
        /// <summary>
        /// 送信者 会社名
        /// </summary>
        public string FromCompany { get; set; }
        /// <summary>
        /// 送信者 部課名組織名
        /// </summary>
        public string FromDepartment { get; set; }
        /// <summary>
        /// ファクス先方へのメッセージ
        /// </summary>
        public string Notice { get; set; }
        /// <summary>
        /// そのほかの通知事項
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// テンプレート
        /// </summary>
        public string TemplateName { get; set; }
        /// <summary>
        /// カバーページ選択モード
        /// </summary>
        public short CoverPageMode { get; set; }
        /// <summary>
        /// 送信者 FAX番号(+付)
        /// </summary>
        public string FromNumberEx { get; set; }
    }
}
