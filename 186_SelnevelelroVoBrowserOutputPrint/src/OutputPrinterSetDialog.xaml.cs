/*
 * Runs a modal WPF dialog for adding or editing one printer icon, storing the result in a
 * CDtOutputPrinterIconInfo that the caller reads back through IconInfo after a true DialogResult.
 * The constructor loads limits, the remote UI header and file-filter text from shared singletons,
 * then takes the icon info, the printer names and an add/edit flag from the dialog data and runs
 * either the add or the edit initialisation. Checked, SelectionChanged and focus handlers keep the
 * preview images, enabled states and derived text in step while the user edits. The OK handler
 * validates first, and only if every check passes does updateIconInfo copy the controls back into
 * the icon info, replacing its template settings with defaults when they are unusable. Several
 * initialisation steps set control values that fire these handlers, so the order of assignments
 * decides which value finally shows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Library.UI;
using swf = System.Windows.Forms;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// 出力バープリンター設定ダイアログのプレゼンターロジッククラス
    /// </summary>
    public sealed partial class CDtOutputPrinterSetDialog : CDtDialogBase
    {
        #region field
        /// <summary>
        /// プリンター情報
        /// </summary>
        private CDtOutputPrinterIconInfo m_iconInfo;

        /// <summary>
        /// クローズフラグ
        /// </summary>
        private bool m_close;

        /// <summary>
        /// デバイスマネージャー
        /// </summary>
        private CDtOutputDeviceManager m_deviceManager;

        /// <summary>
        /// 画像ファイルパス入力文字数制限値
        /// </summary>
        private int m_maxImageFilePathLength;

        /// <summary>
        /// 表示名入力文字数制限値
        /// </summary>
        private int m_maxDisplayLength;

        /// <summary>
        /// 画像ファイルダイアログタイトル
        /// </summary>
        private string m_imageDialogTitle = string.Empty;

        /// <summary>
        /// 画像ファイルダイアログフィルター
        /// </summary>
        private string m_imageDialogFilter = string.Empty;

        /// <summary>
        /// リモートUIヘッダー
        /// </summary>
        private string m_remoteUIHeader = string.Empty;
        #endregion

        #region constructor
        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        /// <param name='i_dialogData'>ダイアログデータ</param>
        public CDtOutputPrinterSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent so that resource lookups
            // made while the XAML is loaded can find the shared styles.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            this.InitializeComponent();
            // The device manager is kept in a field because the printer selection handler and
            // updateIconInfo both query it for the currently selected printer.
            this.m_deviceManager = CDtOutputDeviceManager.GetInstance();
            var barData = CDtOutputBarData.GetInstance();
            this.m_remoteUIHeader = barData.GetStringData(DtOutputBarStringData.RemoteUIHeader);
            // This limit is used in three places: truncating a printer name copied into the
            // display name, the focus-loss check and the OK check.
            this.m_maxDisplayLength =
                barData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);
            this.m_maxImageFilePathLength =
                barData.GetNumericData(DtOutputBarNumericData.MaxIconImagePathLength);

            var localizeData = CDtOutputBarLocalizeData.GetInstance();
            this.m_imageDialogTitle = localizeData.GetProperty("GL_OTB_0016_0001");
            var filterInfo = localizeData.GetProperty("GL_OTB_0016_0002");
            // The filter combines the localized description with this fixed list of image
            // extensions, and the result is later assigned to OpenFileDialog.Filter.
            this.m_imageDialogFilter = CDtBrowserUtility.GetFilterString
                (filterInfo, "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");
            this.m_printerNameBox.Focus();

            // With null dialog data, or IndividualData that is not an object array, nothing below
            // runs, m_iconInfo stays null and the dialog opens with empty controls.
            var individualData = i_dialogData == null
                ? null
                : i_dialogData.IndividualData as object[];

            if (individualData != null)
            {
                // The array must hold at least three elements in this order: icon info, printer
                // name list, add flag. A wrong type at index 0 or 1 gives null, not an exception.
                this.m_iconInfo = individualData[0] as CDtOutputPrinterIconInfo;
                var printerNames = individualData[1] as IList<string>;
                // When index 2 holds anything other than a boxed bool, addFlag is null and the
                // dialog takes the edit path.
                bool? addFlag = individualData[2] as bool?;

                if (addFlag == true)
                {
                    this.initializeAtAdd(printerNames);
                }
                else
                {
                    this.initializeAtEdit(printerNames);
                }
            }
        }
        #endregion

        #region property

        ///<summary>
        /// プリンター情報プロパティ
        /// </summary>
        public CDtOutputPrinterIconInfo IconInfo
        {
            get
            {
                return this.m_iconInfo;
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// OKボタンのClickイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The checks run in this order and stop at the first failure. Only that check shows
            // its message and moves focus to its box, and the dialog stays open.
            if (this.IsImageFilePathLengthOver() || this.IsDisplayNameLengthOver()
                || this.IsUrlStringError())
            {
                return;
            }
            // Any messages that updateIconInfo shows are warnings only. It has already adjusted
            // the icon info by then, and the dialog still closes with a true result.
            this.updateIconInfo();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// CancelButtonのClickイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 画像ラジオボタンのCheckedイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void imageButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name);

                // A null IsChecked counts as selected because the test is != false. The
                // default-image branch wins when both radio buttons report that state.
                if (this.m_defaultImageButton.IsChecked != false)
                {
                    this.m_userImagePathLabel.IsEnabled = false;
                    this.m_userImagePathBox.IsEnabled = false;
                    // The default image path is the data folder constant and DefaultImageFile
                    // joined by plain string concatenation, with no separator added. It requires
                    // m_iconInfo to be set.
                    this.m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage
                        (CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                        + this.m_iconInfo.DefaultImageFile);
                }
                else if (this.m_userImageButton.IsChecked != false)
                {
                    this.m_userImagePathLabel.IsEnabled = true;
                    this.m_userImagePathBox.IsEnabled = true;

                    // The preview is only tried for a non-empty path to an existing file, so a
                    // path typed before the switch is shown straight away if it is valid.
                    if (!string.IsNullOrEmpty(this.m_userImagePathBox.Text)
                        && File.Exists(this.m_userImagePathBox.Text))
                    {
                        this.m_iconImage.Source =
                            CDtOutputBarCommon.CreateBitmapImage(this.m_userImagePathBox.Text);
                    }
                    else
                    {
                        this.m_iconImage.Source = null;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                this.m_iconImage.Source = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                     MethodBase.GetCurrentMethod().DeclaringType.Name
                     + CDtBrowserConstants.STRING_PERIOD
                     + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 参照ボタンのClickイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void referenceButtonClickHandler(object sender, RoutedEventArgs e)
        {
            var ofd = getOpenFileDialog();
            ofd.Title = this.m_imageDialogTitle;
            ofd.Multiselect = false;
            // CheckFileExists is off, so the dialog accepts a name typed for a file that does not
            // exist. The existence check further down then decides whether a preview appears.
            ofd.CheckFileExists = false;
            swf::DialogResult result;

            // The dialog starts in the folder of the current path when there is one. A malformed
            // path raises ArgumentException, and a path that is too long raises
            // PathTooLongException, which is an IOException. Either is logged and the dialog opens
            // in its default folder.
            if (!string.IsNullOrEmpty(this.m_userImagePathBox.Text))
            {
                try
                {
                    ofd.InitialDirectory = Path.GetDirectoryName
                        (this.m_userImagePathBox.Text);
                }
                catch (System.ArgumentException ae)
                {
                    CDtDefines.Logger.LogErrorException(ae);
                }
                catch (IOException ie)
                {
                    CDtDefines.Logger.LogErrorException(ie);
                }
            }

            try
            {
                // A filter string without matching description and pattern pairs makes the setter
                // throw ArgumentException. That is logged and the dialog opens without a filter.
                ofd.Filter = this.m_imageDialogFilter;
            }
            catch (System.ArgumentException ae)
            {
                CDtDefines.Logger.LogErrorException(ae);
            }

            try
            {
                result = ofd.ShowDialog();
            }
            catch (System.InvalidCastException ae)
            {
                CDtDefines.Logger.LogErrorException(ae);
                // When ShowDialog fails, the handler returns without changing the path box or the
                // preview.
                return;
            }

            if (result == swf.DialogResult.OK)
            {
                try
                {
                    // The chosen name is written to the box before the radio buttons are checked,
                    // so the user-image Checked handler, if it fires next, previews this new path.
                    this.m_userImagePathBox.Text = ofd.FileName;

                    // The preview is only refreshed here when the user-image option is already
                    // selected. Otherwise checking it raises its Checked event, and this code
                    // loads no preview itself.
                    if (this.m_userImageButton.IsChecked.Value)
                    {
                        try
                        {
                            if (File.Exists(ofd.FileName))
                            {
                                this.m_iconImage.Source =
                                    CDtOutputBarCommon.CreateBitmapImage(ofd.FileName);
                            }
                            else
                            {
                                this.m_iconImage.Source = null;
                            }
                        }
                        catch (CDtOutputBarException)
                        {
                            this.m_iconImage.Source = null;
                        }
                    }
                    else
                    {
                        this.m_userImageButton.IsChecked = true;
                    }
                }
                catch (PathTooLongException ple)
                {
                    CDtDefines.Logger.LogErrorException(ple);
                    var errorCode = CDtOutputBarException.GetErrorCode("001");
                    CDtMessageData errorMessage =
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                }
            }
        }

        /// <summary>
        /// プリンター名のSelectionChangedイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void printerNameBoxSelectionChangedHandler(
            object sender, SelectionChangedEventArgs e)
        {
            // Items are added as strings by setPrinterNames, so the cast only yields null when
            // nothing is selected, and then no field is touched.
            var printerName = this.m_printerNameBox.SelectedItem as string;

            if (printerName != null)
            {
                // The printer name is cut to the display limit. For example, with a limit of 20, a
                // 25-character name fills the box with its first 20 characters.
                if (printerName.Length > this.m_maxDisplayLength)
                {
                    this.m_displayNameBox.Text = printerName.Substring(
                        0, this.m_maxDisplayLength);
                }
                else
                {
                    this.m_displayNameBox.Text = printerName;
                }

                // This call is made before the address lookup. Any value it returns is ignored
                // here.
                this.m_deviceManager.GetTargetPrinterInfo(printerName);

                var address = this.m_deviceManager.GetTargetDeviceAddress(printerName);

                // The remote UI box always starts with the header. A known address is appended
                // directly after it, and with no address the box holds the header alone, which
                // IsUrlStringError accepts as empty.
                if (!string.IsNullOrEmpty(address))
                {
                    this.m_remoteUIBox.Text = this.m_remoteUIHeader + address;
                }
                else
                {
                    this.m_remoteUIBox.Text = this.m_remoteUIHeader;
                }

                // The status checkbox is enabled only for printers that the device manager accepts
                // as targets. updateIconInfo checks both the enabled state and the device again
                // before saving the tick.
                if (this.m_deviceManager.IsTargetDevice(printerName))
                {
                    this.m_deviceStatusBox.IsEnabled = true;
                }
                else
                {
                    this.m_deviceStatusBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// DisplayNameのLostKeyboardFocusイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void displayNameBoxLostKeyBoardFocusHandler(
            object sender, KeyboardFocusChangedEventArgs e)
        {
            // Validation is skipped when focus goes to the Cancel button, when it leaves the
            // application (NewFocus is null) or while the window is closing, so cancelling never
            // shows a length message.
            if (e.NewFocus != null
                && !e.NewFocus.Equals(this.m_cancelButton) && !this.m_close)
            {
                this.IsDisplayNameLengthOver();
            }
        }

        /// <summary>
        /// RemoteUIのLostKeyboardFocusイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void remoteUIBoxLostKeyBoardFocusHandler(
            object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same guard as the display name handler, so an incomplete URL does not raise a
            // message when the user cancels or closes.
            if (e.NewFocus != null
                && !e.NewFocus.Equals(this.m_cancelButton) && !this.m_close)
            {
                this.IsUrlStringError();
            }
        }

        /// <summary>
        /// ウィンドウのClosingイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void windowClosingHandler(object sender, CancelEventArgs e)
        {
            // Set when closing begins so that focus-loss events raised while the window is torn
            // down skip validation.
            this.m_close = true;
        }

        /// <summary>
        /// コメント編集枠の「参照」ボタンクリックイベント
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void templateSelectButtonClickedHandler(object sender, RoutedEventArgs e)
        {
            
            // This flag stays false on every path that should leave the template controls cleared:
            // OK with a template that is not enabled, and every exception. The finally block reads
            // it.
            bool isSetTempateFlag = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name);

                //テンプレート選択ダイアログを表示
                var templateDialog = new CDtTemplateSelectDialog();
                // The template dialog is modal and owned by this window. Its initialisation and
                // close failures come back as the specific exception types caught below.
                var templateDialogResult = templateDialog.ShowTemplateSelectDialog(this);


                //Ok
                if (templateDialogResult == DtTemplateDialogResult.OK)
                {
                    CDtTemplateItem selectedTemplate = templateDialog.SelectedTempateItem;
                    // The template name, file name and icon path are written into the icon info
                    // before the enabled check, so they are kept even when the controls are then
                    // cleared.
                    this.m_iconInfo.TemplateName = selectedTemplate.Name;
                    this.m_iconInfo.TemplateFileName = System.IO.Path.GetFileName(selectedTemplate.FilePath);
                    // The template icon image is handed to the printer manager, and the string it
                    // returns is stored as the path that later previews load from.
                    this.m_iconInfo.TemplateImageFilePath = CDtOutputPrinterManager.CreateTemplateIcon(selectedTemplate.Icon);

                    //テンプレート情報更新
                    if (this.m_iconInfo.IsEnabledTemplate)
                    {
                        // Checking the box here also raises templateBoxCheckedHandler, which loads
                        // the preview from the path stored above. The next lines then set the same
                        // controls directly and show the dialog's own icon image.
                        this.m_templateBox.IsChecked = true;
                        this.m_templatePathLabel.IsEnabled = true;
                        this.m_templatePathBox.IsEnabled = true;
                        this.m_templatePathBox.Text = this.m_iconInfo.TemplateName;
                        this.m_binderDisplayBox.IsEnabled = true;
                        this.m_templateImage.Source = selectedTemplate.Icon;
                        isSetTempateFlag = true;
                    }
                }
                else
                {
                    // A cancelled template dialog counts as success, so the controls keep whatever
                    // state they had before the button was pressed.
                    isSetTempateFlag = true;
                }
            }
            catch (CDtTemplateDialogInitializeFailedException err)
            {
                CDtDefines.Logger.LogErrorException(err);
                this.m_templateBox.IsChecked = false;
                var errorCode = CDtOutputBarException.GetErrorCode("011");
                var errorMessage = CDtOutputBarException.GetErrorMessage(
                "MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
            }
            catch (CDtTemplateDialogCloseFailedException err)
            {
                CDtDefines.Logger.LogErrorException(err);
                this.m_templateBox.IsChecked = false;

                var errorCode = CDtOutputBarException.GetErrorCode("021");
                var errorMessage = CDtOutputBarException.GetErrorMessage(
                "MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
            }
            catch (CDtOutputBarException err)
            {
                CDtDefines.Logger.LogErrorException(err);
                this.m_templateBox.IsChecked = false;
                // Output bar exceptions carry their own prepared message data, so it is shown as
                // it is instead of building a new code.
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, err.ErrorMessageData);
            }
            catch (System.Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);
                this.m_templateBox.IsChecked = false;

                var errorCode = CDtOutputBarException.GetErrorCode("031");
                var errorMessage = CDtOutputBarException.GetErrorMessage(
                "MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
            }
            finally
            {
                // Runs after every catch as well as after a disabled template, so each failure
                // path leaves the template controls unticked, disabled and without a preview.
                if(!isSetTempateFlag)
                {
                    this.m_templateBox.IsChecked = false;
                    this.m_templatePathLabel.IsEnabled = false;
                    this.m_templatePathBox.IsEnabled = false;
                    this.m_binderDisplayBox.IsEnabled = false;
                    this.m_templateImage.Source = null;
                }

                CDtDefines.Logger.LogFunctionEnd(
                      MethodBase.GetCurrentMethod().DeclaringType.Name
                      + CDtBrowserConstants.STRING_PERIOD
                      + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バインダーボックスCheckedイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void templateBoxCheckedHandler(object sender, RoutedEventArgs e)
        {
            this.m_templatePathLabel.IsEnabled = true;
            this.m_templatePathBox.IsEnabled = true;
            this.m_binderDisplayBox.IsEnabled = true;
            // The annotation text uses the normal control text colour while templates are on and
            // the grey text colour while they are off, matching the enabled state of the controls
            // beside it.
            this.m_annotationEditorTextBlock.Foreground = System.Windows.SystemColors.ControlTextBrush;

            try
            {
                // The preview is always reloaded from the stored template image path. When that
                // path cannot be loaded, the error is logged and the preview stays empty.
                this.m_templateImage.Source =
                    CDtOutputBarCommon.CreateBitmapImage(this.m_iconInfo.TemplateImageFilePath);
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_templateImage.Source = null;
            }
        }

        /// <summary>
        /// バインダーボックスUncheckedイベントハンドラ
        /// </summary>
        /// <param name='sender'>イベント発火源</param>
        /// <param name='e'>イベントパラメータ</param>
        private void templateBoxUncheckedHandler(object sender, RoutedEventArgs e)
        {
            this.m_templatePathLabel.IsEnabled = false;
            this.m_templatePathBox.IsEnabled = false;
            this.m_binderDisplayBox.IsEnabled = false;
            this.m_annotationEditorTextBlock.Foreground = System.Windows.SystemColors.GrayTextBrush;

            this.m_templateImage.Source = null;
        }
        #endregion

        #region initialize
        /// <summary>
        /// ダイアログの新規作成時の初期化
        /// </summary>
        /// <param name='printerNames'>プリンター名のリスト</param>
        private void initializeAtAdd(IList<string> printerNames)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name);

                // Printer names must be added before setDefaultPrinter, which only selects from
                // items already in the combo box. The selection it makes fires the
                // SelectionChanged handler, which fills the display name and remote UI boxes.
                this.setPrinterNames(printerNames);
                this.setDefaultPrinter();
                // Checking the default image radio button fires its Checked handler, which loads
                // the default icon preview from m_iconInfo.
                this.m_defaultImageButton.IsChecked = true;
                this.m_binderDisplayBox.IsChecked = false;
                // Ticking the template box fires templateBoxCheckedHandler first. The block below
                // then sets the final preview state, so it must stay after this line.
                this.m_templateBox.IsChecked = true;    
                this.m_templatePathBox.Text = this.m_iconInfo.TemplateName;
                
                // Only an enabled template keeps a preview. Otherwise the image loaded by the
                // Checked handler is cleared again.
                if (this.m_iconInfo.IsEnabledTemplate)
                {
                    try
                    {
                        this.m_templateImage.Source =
                            CDtOutputBarCommon.CreateBitmapImage(this.m_iconInfo.TemplateImageFilePath);
                    }
                    catch (CDtOutputBarException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        this.m_templateImage.Source = null;
                    }
                }
                else
                {
                    this.m_templateImage.Source = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name
                        + CDtBrowserConstants.STRING_PERIOD
                        + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ダイアログの編集編集時の初期化
        /// </summary>
        /// <param name='printerNames'>プリンター名のリスト</param>
        private void initializeAtEdit(IList<string> printerNames)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name);

                // Entries are appended in list order without clearing, and a null list throws
                // before any control is set.
                this.setPrinterNames(printerNames);

                // Selecting the saved printer fires the SelectionChanged handler, which overwrites
                // the display name and remote UI text and sets the status box's enabled state. The
                // saved remote UI and display name are assigned after it, so the stored values
                // win.
                if (this.m_printerNameBox.Items.Contains(this.m_iconInfo.PrinterName))
                {
                    this.m_printerNameBox.SelectedItem = this.m_iconInfo.PrinterName;
                    this.m_deviceStatusBox.IsChecked = this.m_iconInfo.IsDisplayStatus;
                    this.m_remoteUIBox.Text = this.m_iconInfo.RemoteUI;
                }
                else
                {
                    // When the saved printer is no longer in the list, the user is told and a
                    // default printer is chosen instead. The saved status flag and remote UI are
                    // then not restored.
                    var errorCode =
                        CDtOutputBarException.GetErrorCode("041");
                    CDtMessageData errorMessage =
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0013", errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                    this.setDefaultPrinter();
                }

                // The stored display name replaces the text the selection handler derived from the
                // printer name, so a custom name survives editing.
                this.m_displayNameBox.Text = this.m_iconInfo.DisplayName;
                // The path is set before a radio button is checked so the Checked handler previews
                // the stored user image.
                this.m_userImagePathBox.Text = this.m_iconInfo.UserImagePath;

                if (this.m_iconInfo.IsDefaultImage)
                {
                    this.m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    this.m_userImageButton.IsChecked = true;
                }

                this.m_binderDisplayBox.IsChecked = this.m_iconInfo.IsBinderDisplay;

                // With templates off, only the stored name is shown, and no preview is loaded.
                if (this.m_iconInfo.IsBinder  == false)
                {
                    this.m_templatePathBox.Text = this.m_iconInfo.TemplateName;
                    this.m_templateImage.Source = null;
                }
                else
                {
                    //テンプレートファイル確認
                    bool isExistTemplateFile = false;
                    // An empty template file name counts as a missing file. Any exception from the
                    // existence check is logged and also treated as missing.
                    if (string.IsNullOrEmpty(this.m_iconInfo.TemplateFileName) == false)
                    {
                        try
                        {
                            isExistTemplateFile = CDtTemplateSelectDialog.DoesExist(this.m_iconInfo.TemplateFileName);
                        }
                        catch (System.Exception e) {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                    
                    if (isExistTemplateFile)
                    {
                        //テンプレートフォルダ名が変更されている可能性があるので確認して情報更新
                        CDtOutputPrinterManager.UpdateTemplateName(ref this.m_iconInfo);  
                        this.m_templatePathBox.Text = this.m_iconInfo.TemplateName;
                        // Whether a preview is loaded here depends on IsEnabledTemplate, as this
                        // condition states. The template box assignment at the end of the method
                        // can still reload the preview through its Checked handler.
                        if (this.m_iconInfo.IsEnabledTemplate == false)
                        {
                            try
                            {
                                this.m_templateImage.Source =
                                    CDtOutputBarCommon.CreateBitmapImage(this.m_iconInfo.TemplateImageFilePath);
                            }
                            catch (CDtOutputBarException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                this.m_templateImage.Source = null;
                            }
                        }
                        else {
                            this.m_templateImage.Source = null;
                        }
                    }
                    else
                    {
                        //テンプレートファイルが確認できない場合は警告を出してデフォルトのテンプレートっぽい情報をセット
                        var errorCode =
                            CDtOutputBarException.GetErrorCode("051");

                        // The user is warned first, and then the icon info is replaced by the
                        // object SetDefaultTemplate returns, with templates switched on.
                        CDtMessageData errorMessage =
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0084", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                        try
                        {
                            this.m_iconInfo = CDtOutputPrinterManager.SetDefaultTemplate(this.m_iconInfo);
                            this.m_iconInfo.IsBinder = true;
                        }
                        catch (CDtOutputBarException err)
                        {
                            // When even the default template cannot be applied, templates are
                            // switched off and every template field is set to null, so the box is
                            // unticked at the end and no stale name remains.
                            CDtDefines.Logger.LogErrorException(err);
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, err.ErrorMessageData);
                            this.m_iconInfo.IsBinder = false;
                            this.m_iconInfo.TemplateName = null;
                            this.m_iconInfo.TemplateFileName = null;
                            this.m_iconInfo.TemplateImageFilePath = null;
                        }

                        this.m_templatePathBox.Text = this.m_iconInfo.TemplateName;
                        // A null or invalid template image path ends in the catch block, which
                        // leaves the preview empty.
                        try
                        {
                            this.m_templateImage.Source =
                                CDtOutputBarCommon.CreateBitmapImage(this.m_iconInfo.TemplateImageFilePath);
                        }
                        catch (CDtOutputBarException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            this.m_templateImage.Source = null;
                        }
                    }
                }
                //イベント起動
                this.m_templateBox.IsChecked = null;
                // Setting the box to null first makes this assignment a real state change, so the
                // Checked or Unchecked handler always runs and brings the controls and preview in
                // line with IsBinder, even when the value did not change.
                this.m_templateBox.IsChecked = this.m_iconInfo.IsBinder;

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name
                        + CDtBrowserConstants.STRING_PERIOD
                        + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region method
        /// <summary>
        /// プリンター一覧をコンボボックスにセット
        /// </summary>
        /// <param name='printerNames'>プリンター名一覧</param>
        private void setPrinterNames(IList<string> printerNames)
        {
            // Duplicate names are added twice, and nothing is removed first, so calling this twice
            // appends the list again.
            foreach (string name in printerNames)
            {
                this.m_printerNameBox.Items.Add(name);
            }
        }

        /// <summary>
        /// デフォルトプリンターを設定
        /// </summary>
        private void setDefaultPrinter()
        {
            // With an empty list nothing is selected, and the printer selection handler does not
            // fill any field.
            if (this.m_printerNameBox.Items.Count != 0)
            {
                // A new PrintDocument's PrinterSettings refer to the system default printer. Its
                // name is only used when it matches an item exactly, and otherwise the first
                // printer is chosen.
                var defaultPrinter = getPrintDocument().PrinterSettings.PrinterName;

                if (this.m_printerNameBox.Items.Contains(defaultPrinter))
                {
                    this.m_printerNameBox.SelectedItem = defaultPrinter;
                }
                else
                {
                    this.m_printerNameBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// プリントドキュメントを作成
        /// </summary>
        /// <returns>PrintDocumentオブジェクト</returns>
        private static PrintDocument getPrintDocument()
        {
            // A fresh instance is created on each call, and nothing in this class keeps or
            // disposes it.
            return new PrintDocument();
        }

        /// <summary>
        /// プリンター情報を更新
        /// </summary>
        private void updateIconInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name);

                // Null when no printer is selected, which can happen when the list given to the
                // dialog was empty.
                this.m_iconInfo.PrinterName = this.m_printerNameBox.SelectedItem as string;

                // The status flag is saved only when the checkbox is enabled and the device
                // manager still accepts the printer. In every other case it is saved as false,
                // with a warning if the user had ticked it.
                if (this.m_deviceStatusBox.IsEnabled
                    && this.m_deviceManager.IsTargetDevice(this.m_iconInfo.PrinterName))
                {
                    this.m_iconInfo.IsDisplayStatus = this.m_deviceStatusBox.IsChecked.Value;
                }
                else
                {
                    if (this.m_deviceStatusBox.IsChecked.Value)
                    {
                        var errorCode =
                            CDtOutputBarException.GetErrorCode("061");
                        CDtMessageData errorMessage =
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0019", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                    }

                    this.m_iconInfo.IsDisplayStatus = false;
                }

                this.m_iconInfo.DisplayName = this.m_displayNameBox.Text;

                if (this.m_userImageButton.IsChecked.Value)
                {
                    // A user image needs a non-empty path to an existing file. Otherwise the user
                    // is warned and the stored path becomes null, although the dialog still
                    // closes.
                    if (this.m_userImagePathBox.Text.Length == 0
                        || !File.Exists(this.m_userImagePathBox.Text))
                    {
                        var errorCode =
                            CDtOutputBarException.GetErrorCode("071");
                        CDtMessageData errorMessage =
                            CDtOutputBarException.GetErrorMessage("MG_OTB_0020", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                        this.m_iconInfo.UserImagePath = null;
                    }
                    else
                    {
                        try
                        {
                            // Loading the preview also tests that the file is a readable image.
                            // The path is stored only if the load succeeds.
                            this.m_iconImage.Source =
                                CDtOutputBarCommon.CreateBitmapImage(this.m_userImagePathBox.Text);
                            this.m_iconInfo.UserImagePath = this.m_userImagePathBox.Text;
                        }
                        catch (CDtOutputBarException err)
                        {
                            // When the exception has no error code, a code is derived from the
                            // exception itself and paired with a generic image message before it
                            // is shown.
                            if (string.IsNullOrEmpty(err.ErrorCode))
                            {
                                err.ErrorCode = CDtOutputBarException.GetErrorCode(err);
                                err.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0021", err.ErrorCode);
                            }

                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, err.ErrorMessageData);
                            this.m_iconInfo.UserImagePath = null;
                        }
                    }
                }
                else
                {
                    this.m_iconInfo.UserImagePath = null;
                }

                // The remote UI is saved trimmed, so surrounding spaces accepted by the URL check
                // are not stored.
                this.m_iconInfo.RemoteUI = this.m_remoteUIBox.Text.Trim();
                this.m_iconInfo.IsBinderDisplay = this.m_binderDisplayBox.IsChecked.Value;
                this.m_iconInfo.IsBinder = this.m_templateBox.IsChecked.Value;
                // A ticked template box whose template is not enabled is replaced by the default
                // template after a warning. If that fails, templates are switched off and the
                // template fields are set to null, the same fallback the edit initialisation uses.
                if (this.m_iconInfo.IsBinder == true && this.m_iconInfo.IsEnabledTemplate == false)
                {
                    //無効な設定で保存されてしまうのでデフォルトの設定を適用
                    var errorCode =
                        CDtOutputBarException.GetErrorCode("081");

                    CDtMessageData errorMessage =
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0084", errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                    try
                    {
                        // The assignment can replace m_iconInfo with a different object. The
                        // IconInfo property returns whichever object is held when the dialog
                        // closes.
                        this.m_iconInfo = CDtOutputPrinterManager.SetDefaultTemplate(this.m_iconInfo);
                        this.m_iconInfo.IsBinder = true;
                    }
                    catch (CDtOutputBarException err)
                    {
                        CDtDefines.Logger.LogErrorException(err);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, err.ErrorMessageData);
                        this.m_iconInfo.IsBinder = false;
                        this.m_iconInfo.TemplateName = null;
                        this.m_iconInfo.TemplateFileName = null;
                        this.m_iconInfo.TemplateImageFilePath = null;
                    }
                }
           }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CDtBrowserConstants.STRING_PERIOD
                    + MethodBase.GetCurrentMethod().Name); 
            }
        }

        /// <summary>
        /// 画像ファイルパスの文字数が制限値を超えているかどうかを判定
        /// </summary>
        /// <returns>bool値</returns>
        private bool IsImageFilePathLengthOver()
        {
            // The limit applies only while the user image option is selected (null counts as
            // selected). A path exactly at the limit passes: with a limit of 260, 261 characters
            // fail.
            if (this.m_userImageButton.IsChecked != false && this.m_userImagePathBox.Text.Length
                    > this.m_maxImageFilePathLength)
            {
                var errorCode =
                    CDtOutputBarException.GetErrorCode("091");
                CDtMessageData errorMessage =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                this.m_userImagePathBox.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 表示名の文字数が制限値を超えているかどうかを判定
        /// </summary>
        /// <returns>bool値</returns>
        private bool IsDisplayNameLengthOver()
        {
            // Length equal to the limit is allowed. When it fails, focus returns to the box so the
            // user can shorten the name.
            if (this.m_displayNameBox.Text.Length > this.m_maxDisplayLength)
            {
                var errorCode =
                    CDtOutputBarException.GetErrorCode("101");
                CDtMessageData errorMessage =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0017", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                this.m_displayNameBox.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// テンプレート名の文字数が制限値を越えているかどうかを判定
        /// </summary>
        /// <returns>bool値</returns>
        private bool IsTemplateNameLengthOver()
        {
            if (this.m_displayNameBox.Text.Length > this.m_maxDisplayLength)
            {
                var errorCode =
                    CDtOutputBarException.GetErrorCode("111");
                CDtMessageData errorMessage =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0017", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                this.m_displayNameBox.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// リモートUIテキストボックスが正しいフォーマットかどうかを判定
        /// </summary>
        /// <returns>bool値</returns>
        private bool IsUrlStringError()
        {
            if (this.m_remoteUIBox.Text != null)
            {
                var text = this.m_remoteUIBox.Text.Trim();

                // The header on its own, or an empty box, means no URL was entered and is not an
                // error. Text is trimmed first, so surrounding spaces do not affect the result.
                if (string.IsNullOrEmpty(text) || text == this.m_remoteUIHeader)
                {
                    return false;
                }

                // Any other text must pass the shared URL format check. On failure the user sees a
                // message and focus returns to the remote UI box.
                if (!CDtOutputBarCheckCommon.IsUrlString(text))
                {
                    var errorCode =
                        CDtOutputBarException.GetErrorCode("121");
                    CDtMessageData errorMessage =
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0062", errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, errorMessage);
                    this.m_remoteUIBox.Focus();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// OpenFileDialogクラスのオブジェクトを作成
        /// </summary>
        /// <returns>
        /// OpenFileDialogクラスのオブジェクト
        /// </returns>
        private static swf::OpenFileDialog getOpenFileDialog()
        {
            // A new Windows Forms dialog is created on each call, and the caller sets its title,
            // filter and start folder.
            return new swf::OpenFileDialog();
        }
        #endregion
    }
}
