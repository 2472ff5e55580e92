/*
 * Shows a modal dialog where the user types a name, sees a preview of the resulting file name, and
 * gets the trimmed name back through InputFileName when OK passes validation. The constructor
 * loads saved window geometry from an XML settings file, reads six caller-supplied values from
 * IndividualData to set up the preview, and fills the history list used for completion. Each edit
 * rebuilds the preview with the same format rules, and both OK and focus loss reject forbidden
 * characters. Any close first sets a flag that stops focus-loss validation, then writes the
 * window's top, left and width back to the user settings file, which ShowDialog reads to place the
 * window next time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>名前を付けて保存ダイアログクラス</summary>
    public partial class CDtInputFileNameDialog : CDtDialogBase
    {
        /// <summary>
        /// Set only by the OK handler after validation, so it stays null when the dialog is
        /// cancelled or closed another way.
        /// </summary>
        private string m_inputFileName;                         //!< 入力名

        /// <summary>
        /// Path or name from IndividualData[0]; its name without extension feeds the preview
        /// format, and its extension is appended when m_isShowExtension is true. An empty value
        /// turns the preview off.
        /// </summary>
        private string m_baseFileName = string.Empty;           //!< 基本ファイル名
        /// <summary>
        /// Composite format from IndividualData[1]; with m_isUseBaseFileName it receives {0} as the
        /// base name and {1} as the input, otherwise only {0} as the input.
        /// </summary>
        private string m_fileNameFormat = string.Empty;         //!< ファイル名整形書式
        private bool m_isShowExtension = true;                  //!< 拡張子表示フラグ
        /// <summary>
        /// Raised at the start of Closing so the focus-loss handler skips its validation messages
        /// while the window is going away.
        /// </summary>
        private bool m_closing;                                 //!< 名称指定ダイアログを閉じるかどうかフラグ
        private bool m_isUseBaseFileName;                       //!< 基本ファイル名使用フラグ

        /// <summary>
        /// Holds the saved top, left and width; filled by loadDialogSettingFile, read by ShowDialog
        /// and written back by saveInputFileNameDialogXmlDocument.
        /// </summary>
        private CDtInputFileNameDialogXmlDocument m_inputFileNameDialogXmlDocument; //!< 入力ファイル名ダイアログ

        private const string DOWN_ARROW_IMAGE_FILE = "obar_editmove_down_arrow.png";    //!< 下矢印イメージファイル

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtInputFileNameDialog(CDtDialogData i_dialogData) : base(i_dialogData)
        {
            // 共通リソースを取得
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            // The shared dictionary is merged before this call so that resources referenced from
            // the XAML can be resolved while the controls are built.
            InitializeComponent();

            // フォーカスが外れたときのイベントハンドラを追加
            m_fileNameInputTextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.fileNameInputTextBoxLostKeyboardFocusEventHanlder);
            // Closing is hooked here so that every close route, whether OK, Cancel or the title
            // bar, saves the window geometry.
            this.Closing += new CancelEventHandler(this.inputFileNameDialogClosingEventHandler);

            // ダイアログ設定ファイルロード
            this.loadDialogSettingFile();

            // OK starts disabled unless the text box already holds non-blank text; the
            // text-changed handler keeps this in step afterwards.
            string inputString = m_fileNameInputTextBox.Text.Trim();
            if (string.IsNullOrEmpty(inputString.Trim()))
            {
                m_okButton.IsEnabled = false;
            }
            else
            {
                m_okButton.IsEnabled = true;
            }

            // IndividualData is used only when it is an object array of exactly six items: base
            // file name, format, base-name flag, folder path, extension flag and glossary key. Any
            // other shape keeps the defaults and leaves the preview empty.
            object[] individualData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (individualData != null && individualData.Length == 6)
            {
                m_baseFileName = individualData[0] as string;
                m_fileNameFormat = individualData[1] as string;
                m_isUseBaseFileName = (bool)individualData[2];
                m_folderPathTextBlock.Text = individualData[3] as string;
                m_folderPathToolTipTextBlock.Text = individualData[3] as string;
                m_isShowExtension = (bool)individualData[4];
                string settingGlossaryKey = individualData[5] as string;
                // Both the base name and the format must be non-empty for the base-name box and
                // the preview to be filled.
                if (!string.IsNullOrEmpty(m_baseFileName) && !string.IsNullOrEmpty(m_fileNameFormat))
                {
                    try
                    {
                        // 拡張子を含んでいるかどうかで基本ファイル名取得方法を変更
                        if (m_isShowExtension)
                        {
                            // For example, a base of C:\work\report.txt shows report.txt here, or
                            // report when extensions are hidden.
                            m_baseFileNameTextBox.Text = Path.GetFileName(m_baseFileName);
                        }
                        else
                        {
                            m_baseFileNameTextBox.Text = Path.GetFileNameWithoutExtension(m_baseFileName);
                        }
                    }
                    catch (ArgumentException exception)
                    {
                        // Path methods throw ArgumentException on invalid path characters; the box
                        // is then left empty instead of stopping construction.
                        CDtDefines.Logger.LogErrorException(exception);
                        m_baseFileNameTextBox.Text = string.Empty;
                    }

                    try
                    {
                        string fileName = null;
                        // Same preview rule as inputTextChangedEventHandler. With format {0}_{1},
                        // base report.txt and input draft, this yields report_draft, then
                        // report_draft.txt when the extension is shown.
                        if (m_isUseBaseFileName)
                        {
                            //ファイル名フォーマット追加
                            fileName = string.Format(CultureInfo.CurrentCulture, m_fileNameFormat, Path.GetFileNameWithoutExtension(m_baseFileName), inputString);
                        }
                        else
                        {
                            fileName = string.Format(CultureInfo.CurrentCulture, m_fileNameFormat, inputString);
                        }

                        // 拡張子を含めるかどうかでファイル名を作成
                        if (m_isShowExtension)
                        {
                            //ファイル名に拡張子を加える
                            fileName += Path.GetExtension(m_baseFileName);
                        }

                        m_fileNameTextBox.Text = fileName;
                    }
                    catch (Exception exception2)
                    {
                        // Any exception here, including a FormatException from a format that
                        // refers to a missing argument, clears the preview instead of failing
                        // construction.
                        CDtDefines.Logger.LogErrorException(exception2); 
                        m_fileNameTextBox.Text = string.Empty;
                    }
                }

                // A glossary entry, when found, overrides the description and the input label;
                // empty fields in it keep the XAML text.
                if (!string.IsNullOrEmpty(settingGlossaryKey))
                {
                    CDtCustomGlossaryData customGlossaryData = CDtUserSettings.CustomGlossaryXmlDocument.GetCustomGlossaryData(settingGlossaryKey);
                    if (customGlossaryData != null)
                    {
                        if (!string.IsNullOrEmpty(customGlossaryData.DialogLabel))
                        {
                            m_descriptionTextBlock.Text = customGlossaryData.DialogLabel;
                        }

                        if (!string.IsNullOrEmpty(customGlossaryData.InputNamaLabel))
                        {
                            m_fileNameInputLabel.Text = customGlossaryData.InputNamaLabel;
                        }
                    }
                }
            }

            // 入力補完をON/OFFする
            bool isIntelliSenseValid = CDtUserSettings.IntelliSenseXmlDocument.IsIntelliSenseValid;
            // The checkbox and the text box both start from the saved completion setting. Checkbox
            // changes apply at once but are stored only on OK.
            m_isUseIntellisenseCheckBox.IsChecked = isIntelliSenseValid;
            m_fileNameInputTextBox.IsIntelliSenseValid = isIntelliSenseValid;
            // The saved history list supplies the completion candidates.
            m_fileNameInputTextBox.SetIntelliSenseList(CDtUserSettings.IntelliSenseXmlDocument.GetIntelliSenseList());

            // ↓イメージをセット
            try
            {
                // A failed image load is logged and leaves the arrow blank rather than stopping
                // the dialog.
                m_downArrowImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DOWN_ARROW_IMAGE_FILE) as ImageSource;
            }
            catch (CDtOutputBarException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                m_downArrowImage.Source = null;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>入力されたファイル名を取得します</summary>
        ///
        /// <returns>入力されたファイル名</returns>
        [Pure]
        public string InputFileName
        {
            [Pure]
            get { return m_inputFileName; }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>ウィンドウソースが初期化されたイベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "サイズ変更イベントを発行させない為に有る。")]
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            // 最小化ボタンを削除する
            CDtBrowserUtility.DisableMinimizeButton(this);
        }

        /// <summary>ウィンドウ非アクティブイベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void dialogDeactivatedEventHander(object sender, EventArgs e)
        {
            // Losing activation, moving and resizing all close the history popup, so it does not
            // stay open apart from the text box.
            if (m_fileNameInputTextBox.HistoryPopUp.IsOpen)
            {
                m_fileNameInputTextBox.HistoryPopUp.IsOpen = false;
            }
        }

        /// <summary>位置変更イベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void dialogLocationChangedEventHandler(object sender, EventArgs e)
        {
            if (m_fileNameInputTextBox.HistoryPopUp.IsOpen)
            {
                m_fileNameInputTextBox.HistoryPopUp.IsOpen = false;
            }
        }

        /// <summary>描画フロー終了時のイベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void dialogContentRenderedEventHadler(object sender, EventArgs e)
        {
            // Focus is set once the content has rendered, when the text box can take keyboard
            // focus.
            m_fileNameInputTextBox.SetFocus();
        }

        /// <summary>サイズ変更イベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void dialogSizeChangedHander(object sender, SizeChangedEventArgs e)
        {
            if (m_fileNameInputTextBox.HistoryPopUp.IsOpen)
            {
                m_fileNameInputTextBox.HistoryPopUp.IsOpen = false;
            }
        }

        /// <summary>「OK」ボタンを押したときのイベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // 入力文字列に使用不可文字が含まれていないかチェック
            if (!CDtOutputBarCheckCommon.CheckRestrict(m_fileNameInputTextBox.Text))
            {
                // On a forbidden character, the message lists the disallowed characters, the text
                // is cleared and focus returns to the box. The dialog stays open and
                // m_inputFileName is unchanged.
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0132", "~\"#%&*:<>?/\\{|}\\t\\n", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                CDtMessageBoxHelper.ShowMessageBox(messageData);
                m_fileNameInputTextBox.Text = null;
                m_fileNameInputTextBox.SetFocus();
                return;
            }

            // 文字列に使用不可文字が含まれていないかチェック
            if (!CDtOutputBarCheckCommon.CheckRestrictChineseNumeralZero(m_fileNameInputTextBox.Text))
            {
                // A second check rejects the 〇 character in the same way, with its own error code.
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0132", "〇", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                CDtMessageBoxHelper.ShowMessageBox(messageData);
                m_fileNameInputTextBox.Text = null;
                m_fileNameInputTextBox.SetFocus();
                return;
            }

            // 入力されたファイル名を返す
            m_inputFileName = m_fileNameInputTextBox.Text.Trim();

            // The history is updated only for a non-empty name and only when the saved list is a
            // List<string>. The name is removed and then re-added so it appears once, at the end,
            // as the newest entry; for example [a, b, c] with input b becomes [a, c, b].
            System.Collections.Generic.List<string> intelliSenseList = CDtUserSettings.IntelliSenseXmlDocument.GetIntelliSenseList() as System.Collections.Generic.List<string>;
            bool isIntelliSenseValid = CDtUserSettings.IntelliSenseXmlDocument.IsIntelliSenseValid;

            if (!string.IsNullOrEmpty(m_inputFileName) && intelliSenseList != null)
            {
                if (intelliSenseList.Contains(m_inputFileName))
                {
                    intelliSenseList.Remove(m_inputFileName);
                }

                intelliSenseList.Add(m_inputFileName);

                CDtUserSettings.IntelliSenseXmlDocument.SetIntelliSenseList(intelliSenseList);
                // The checkbox state is stored together with the list so that one save writes
                // both.
                CDtUserSettings.IntelliSenseXmlDocument.IsIntelliSenseValid = m_isUseIntellisenseCheckBox.IsChecked.Value;
                CDtUserSettings.SaveIntelliSenseLisyFile();
            }
            else if (isIntelliSenseValid != m_isUseIntellisenseCheckBox.IsChecked.Value)
            {
                // Without a history update, the settings file is rewritten only when the checkbox
                // differs from the saved setting.
                CDtUserSettings.IntelliSenseXmlDocument.IsIntelliSenseValid = m_isUseIntellisenseCheckBox.IsChecked.Value;
                CDtUserSettings.SaveIntelliSenseLisyFile();
            }

            // Result must be set before Close, because ShowDialog returns it once the window has
            // closed.
            Result = DtBrowserDialogResult.OK;
            Close();
        }

        /// <summary>「キャンセル」ボタンを押したときのイベントのハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Cancel leaves m_inputFileName null and saves no history, but the Closing handler
            // still saves the window geometry.
            Result = DtBrowserDialogResult.Cancel;
            Close();
        }

        /// <summary>COntentで指定した文字列が入力された時のイベントハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void inputTextChangedEventHandler(object sender, EventArgs e)
        {
            // Runs on every edit: OK is enabled only for non-blank text, and the preview is
            // rebuilt with the constructor's rules.
            string inputString = m_fileNameInputTextBox.Text.Trim();
            if (string.IsNullOrEmpty(inputString.Trim()))
            {
                m_okButton.IsEnabled = false;
            }
            else
            {
                m_okButton.IsEnabled = true;
            }

            if (!string.IsNullOrEmpty(m_baseFileName) && !string.IsNullOrEmpty(m_fileNameFormat))
            {
                try
                {
                    string fileName = null;
                    if (m_isUseBaseFileName)
                    {
                        //ファイル名フォーマット追加
                        fileName = string.Format(CultureInfo.CurrentCulture, m_fileNameFormat, Path.GetFileNameWithoutExtension(m_baseFileName), inputString);
                    }
                    else
                    {
                        // If the format uses {1} while only one argument is passed, string.Format
                        // throws FormatException and the preview is cleared.
                        fileName = string.Format(CultureInfo.CurrentCulture, m_fileNameFormat, inputString);
                    }

                    // 拡張子を含める場合は拡張子を追加する
                    if (m_isShowExtension)
                    {
                        //ファイル名に拡張子を加える
                        fileName += Path.GetExtension(m_baseFileName);
                    }

                    m_fileNameTextBox.Text = fileName;
                }
                catch (FormatException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    m_fileNameTextBox.Text = string.Empty;
                }
            }
        }

        /// <summary>ダイアログを閉じているときの処理</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void inputFileNameDialogClosingEventHandler(object sender, CancelEventArgs e)
        {
            // The flag is raised before saving so that any focus change caused by the close is not
            // validated.
            m_closing = true;

            // Geometry is saved on every close, whatever Result holds.
            this.saveInputFileNameDialogXmlDocument();
        }

        /// <summary>入力文字列の指定したコンポーネントからフォーカスが外れた時のイベントハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "例外危険を回避する為に必要。")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "複雑度は正常な解析結果だが、これ以上分割すると保守性が悪化する為。")]
        private void fileNameInputTextBoxLostKeyboardFocusEventHanlder(object sender, KeyboardFocusChangedEventArgs e)
        {
            // ダイアログを閉じるための処理かどうかの確認
            if (e.NewFocus != null && !e.NewFocus.Equals(m_cancelButton) && !m_closing)
            {
                // 入力文字列に使用不可文字が含まれていないかチェック
                if (!CDtOutputBarCheckCommon.CheckRestrict(m_fileNameInputTextBox.Text))
                {
                    // Validation on focus loss runs only when focus moves to some element other
                    // than Cancel and the dialog is not closing, so pressing Cancel never shows an
                    // error. Its error codes differ from those in the OK handler.
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0132", "~\"#%&*:<>?/\\{|}\\t\\n", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                    CDtMessageBoxHelper.ShowMessageBox(messageData);
                    m_fileNameInputTextBox.Text = null;
                    m_fileNameInputTextBox.SetFocus();
                }
                // 文字列に使用不可文字が含まれていないかチェック
                else if (!CDtOutputBarCheckCommon.CheckRestrictChineseNumeralZero(m_fileNameInputTextBox.Text))
                {
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0132", "〇", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                    CDtMessageBoxHelper.ShowMessageBox(messageData);
                    m_fileNameInputTextBox.Text = null;
                    m_fileNameInputTextBox.SetFocus();
                }
            }

            // The history popup stays open when focus moves into the popup, its list box or one of
            // its ListBoxItem entries, so an entry can be picked; any other new focus target
            // closes it.
            if (m_fileNameInputTextBox.HistoryPopUp.IsOpen && e.NewFocus != null && !e.NewFocus.Equals(m_fileNameInputTextBox.HistoryPopUp) && !e.NewFocus.Equals(m_fileNameInputTextBox.HistoryListBox) && !e.NewFocus.GetType().Equals(typeof(ListBoxItem)))
            {
                m_fileNameInputTextBox.HistoryPopUp.IsOpen = false;
            }
        }

        /// <summary>入力テキストボックスのフォーカスを取得する処理</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801:RemoveUnusedParameters", MessageId = "e")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "ANSICodeRule的に不存在チェックは不要。")]
        private void fileNameInputTextBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // The access key sends focus to the inner text box of the composite input control.
            m_fileNameInputTextBox.InputTextBox.Focus();
        }

        /// <summary>Intellisenseをチェックした時のイベントハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801:RemoveUnusedParameters", MessageId = "e")]
        private void intellisenseCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Completion is toggled immediately; the setting is persisted only by the OK handler.
            m_fileNameInputTextBox.IsIntelliSenseValid = true;
        }

        /// <summary>Intellisenseのチェックを外した時のイベントハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801:RemoveUnusedParameters", MessageId = "e")]
        private void intellisenseUncheckedEventHandler(object sender, RoutedEventArgs e)
        {
            m_fileNameInputTextBox.IsIntelliSenseValid = false;
        }

        #endregion

        #region パブリックメソッド

        /// <summary>ダイアログを表示する</summary>
        ///
        /// <returns>ダイアログが閉じられたときの結果</returns>
        public DtBrowserDialogResult ShowDialog()
        {
            // ViewPointの取得
            var viewPoint = CDtUIViewModelUtility.GetWindowViewPoint(m_inputFileNameDialogXmlDocument.DialogWidth, MinHeight, m_inputFileNameDialogXmlDocument.DialogTop, m_inputFileNameDialogXmlDocument.DialogLeft, true);

            // The position is a point computed from the saved width, top and left, with MinHeight
            // as the height. Manual startup is needed for Top and Left to take effect.
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Top = viewPoint.Y;
            this.Left = viewPoint.X;

            // ウィンドウ幅の設定
            if (m_inputFileNameDialogXmlDocument.DialogWidth > 0)
            {
                // A saved width of zero or less keeps the width defined in XAML.
                this.Width = m_inputFileNameDialogXmlDocument.DialogWidth;
            }

            ((Window)this).ShowDialog();

            // The base Window.ShowDialog is called through a cast because this method hides it,
            // and a direct ShowDialog() call would recurse. Result holds whatever the OK or Cancel
            // handler set.
            return Result;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>ダイアログ設定ファイル(XMLファイル)をロードする</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "例外危険を回避する為に必要。")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "複雑度は正常な解析結果だが、これ以上分割すると保守性が悪化する為。")]
        private void loadDialogSettingFile()
        {
            // The user's file is preferred. When it is missing, the default file is used, and when
            // it fails to load, the default file is loaded instead.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultInputFileNameDialog.xml";
                string userFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_INPUT_FILENAME_DIALOG_XML_FILE_PATH;

                // The document object is created before any load is attempted, so ShowDialog and
                // the save step have an object even when loading fails.
                m_inputFileNameDialogXmlDocument = new CDtInputFileNameDialogXmlDocument();

                try
                {
                    if (File.Exists(userFilePath))
                    {
                        m_inputFileNameDialogXmlDocument.SetInitialNodeData(userFilePath);
                    }
                    else
                    {
                        m_inputFileNameDialogXmlDocument.SetInitialNodeData(defaultFilePath);
                    }
                }
                catch (CDtBrowserXmlLoadException)
                {
                    // A DirectoryNotFoundException or FileNotFoundException from either load is
                    // swallowed below, and the document keeps whatever data it already had.
                    m_inputFileNameDialogXmlDocument.SetInitialNodeData(defaultFilePath);
                }
            }
            catch (DirectoryNotFoundException)
            {
                //ディレクトリが見つからない場合は何もしない
            }
            catch (FileNotFoundException)
            {
                //ファイルが見つからない場合は何もしない
            }
            finally
            {
                // The end entry is logged even when loading throws.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>入力ファイル名ダイアログのXMLドキュメントを保存する</summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "複雑度は正常な解析結果だが、これ以上分割すると保守性が悪化する為。")]
        private void saveInputFileNameDialogXmlDocument()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
                string savePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_INPUT_FILENAME_DIALOG_XML_FILE_PATH;

                // Recreated when missing so that geometry can always be written.
                if (m_inputFileNameDialogXmlDocument == null)
                {
                    m_inputFileNameDialogXmlDocument = new CDtInputFileNameDialogXmlDocument();
                }

                m_inputFileNameDialogXmlDocument.DialogTop = this.Top;
                m_inputFileNameDialogXmlDocument.DialogLeft = this.Left;
                m_inputFileNameDialogXmlDocument.DialogWidth = this.Width;

                // No exception is caught here; only the closing log entry in finally runs before
                // an exception reaches the Closing handler.
                m_inputFileNameDialogXmlDocument.SaveInputFileNameDialogXmlDocument(savePath);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion
    }
}
