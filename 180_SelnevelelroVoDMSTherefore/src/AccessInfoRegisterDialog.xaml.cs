/*
 * Runs a dialog that registers the access information of one library: its path, its ID, a display
 * name, and a pair of 16x16 connect and disconnect icons. The Browse button opens the connection
 * manager's own dialog and splits the chosen cabinet path into a server part and a last segment,
 * which fill the two text boxes. The icon buttons either import a scaled bitmap into a field or
 * clear it back to the default. OK validates the path and name, builds CDtLibraryAccessInfo with
 * "on" and "off" icon entries and closes with DialogResult true on success. ConnectionManager must
 * be set before Browse or OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// AccessInfoRegisterDialog.xaml の相互作用ロジック
    /// </summary>
    [CDtClassId(5, 1, 2)]
    public sealed partial class CDtAccessInfoRegisterDialog : Window
    {
        /// <summary>
        /// 登録情報
        /// </summary>
        public CDtLibraryAccessInfo AccessInformation { get; private set; }

        /// <summary>
        /// キャビネット入力検証
        /// </summary>
        internal CDtLibraryValidator LibraryValidator { get; set; }

        /// <summary>
        /// Therefore接続
        /// </summary>
        internal IDtConnectionManager ConnectionManager { get; set; }

        /// <summary>
        /// Connect時のアイコン画像セット
        /// </summary>
        internal BitmapImage IconImage_ON
        {
            // A non-null value set here is treated by createLibraryAccessInfo as a user icon,
            // which it saves to its own file when OK is pressed; leaving it null keeps the default
            // connect icon.
            set { m_iconImage_ON = value; }
        }

        /// <summary>
        /// Disconnect時のアイコン画像セット
        /// </summary>
        internal BitmapImage IconImage_OFF
        {
            // Works the same way as IconImage_ON, but for the disconnect icon saved under the
            // "off" key.
            set { m_iconImage_OFF = value; }
        }

        /// <summary>
        /// Connect時のイメージ
        /// </summary>
        private BitmapImage m_iconImage_ON;

        /// <summary>
        /// Disconnect時のイメージ
        /// </summary>
        private BitmapImage m_iconImage_OFF;

        /// <summary>
        /// 捜査画像パス
        /// </summary>
        private string m_initialDirectory_originalImage;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_glResourceDic">リソース辞書オブジェクト</param>
        /// <exception cref="CDtDMSException">i_glResourceDic is null.</exception>
        public CDtAccessInfoRegisterDialog(ResourceDictionary i_glResourceDic)
        {
            // The check comes before InitializeComponent, so a null dictionary fails before any UI
            // is built.
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("CDtAccessInfoRegisterDialog:Argument parameter is null");
            }

            this.InitializeComponent();
            // The icon import handlers read captions and file filters from MergedDictionaries[0],
            // so they depend on this dictionary being the first merged entry.
            this.Resources.MergedDictionaries.Add(i_glResourceDic);
            this.ButtonBrowse.Focus();
            // Sets the OK button from the text boxes' initial contents, so the dialog opens with
            // OK disabled while either box is empty.
            this.changeOKButtonEnabled();
            this.m_initialDirectory_originalImage = null;
        }

        /// <summary>
        /// OKボタンClickイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Logs the raw, untrimmed text of both boxes; validation below works on the trimmed
            // values.
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonOK_Click"), 
                "Operated dialog = [{0}], Input Therefore Library Path = [{1}], LibraryName = [{2}]", 
                    this.Title, this.TextBoxLibraryURL.Text, this.TextBoxLibraryName.Text);

            try
            {
                // Trimming means a path with leading or trailing spaces is checked and stored
                // without them. When the path is a duplicate, the method returns without closing,
                // so the user can correct it in the still-open dialog.
                string libraryPath = this.TextBoxLibraryURL.Text.Trim();
                if(CDtLibraryValidator.IsDuplicatedPath(libraryPath))
                {
                    return;
                }

                string libraryName = this.TextBoxLibraryName.Text.Trim();
                // An invalid name also returns early; the dialog stays open and nothing has been
                // created or saved yet.
                if(!CDtLibraryValidator.IsValidLibraryName(libraryName))
                {
                    return;
                }

                // The ID comes from the protocol handler, not from a text box. After a successful
                // Browse it holds the selected cabinet's ID; after a failed Browse it holds the
                // value restored there.
                string libraryId = ConnectionManager.ProtocolHandler.CabinetId;

                //Create AccessInfo.
                if(!this.createLibraryAccessInfo(libraryPath, libraryId, libraryName))
                {
                    //Failure.
                    IDictionary<string, CDtIconData> icon_set = this.AccessInformation == null ? null : ((IDictionary<string, object>)this.AccessInformation.IconGroupEx) as IDictionary<string, CDtIconData>;
                    // AccessInformation can already be set when creation fails partway, for
                    // example after the "on" icon was stored but saving the "off" icon threw.
                    // icon_set is null when no access info exists or when the group does not
                    // implement the typed dictionary, and then nothing is removed.
                    if(icon_set != null)
                    {
                        //Remove icon.
                        if(icon_set.ContainsKey("on") && icon_set["on"].IsUserIcon)
                        {
                            // Deletes only icons that createLibraryAccessInfo saved as user files;
                            // default icon paths are never removed.
                            CDtIconManager.RemoveUserIcon(icon_set["on"].Path);
                        }
                        if(icon_set.ContainsKey("off") && icon_set["off"].IsUserIcon)
                        {
                            CDtIconManager.RemoveUserIcon(icon_set["off"].Path);
                        }
                    }
                }
                else
                {
                    //Succeed.
                    this.DialogResult = true;
                }

                // The dialog closes on both success and failure. On failure DialogResult is left
                // unset, so ShowDialog returns false, and an error message has already been shown
                // by createLibraryAccessInfo.
                this.Close();
            }
            finally
            {
                // Runs even on the early validation returns above, so every start log entry gets a
                // matching end entry.
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonOK_Click"), 
                    "Operated dialog = [{0}]", this.Title);
            }
        }     

        /// <summary>
        /// キャンセルボタンクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonCancel_Click"),
                "Operated Dialog = [{0}]", this.Title);
            // Closes without setting DialogResult, so the caller's ShowDialog returns false.
            Close();
            CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonCancel_Click"),
                "Operated Dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// Browseボタンクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonBrowse_Click"),
                "Operated dialog = [{0}]", this.Title);

            // Starts as empty strings so the catch block has defined values to restore even if
            // reading the handler throws.
            var currentCabinetPath = string.Empty;
            var currentCabinetId = string.Empty;
            try
            {
                currentCabinetPath = this.ConnectionManager.ProtocolHandler.CabinetPath;
                currentCabinetId = this.ConnectionManager.ProtocolHandler.CabinetId;
                // Clears both values so that whatever the handler holds after the connection
                // dialog comes only from the user's new choice.
                this.ConnectionManager.ProtocolHandler.CabinetPath = string.Empty;
                this.ConnectionManager.ProtocolHandler.CabinetId = string.Empty;

                // Cancelling the connection dialog, or any other failure in this block, leads to
                // the catch below.
                this.ConnectionManager.ConnectWithThereforeDialog(this);

                // Both helpers split at the last "/". For example, "host/dir/Sales" gives category
                // "Sales" and serverPath "host/dir". A path with no "/" makes getServerName throw,
                // which also lands in the catch.
                string category = getCategoryName(this.ConnectionManager.ProtocolHandler.CabinetPath);
                string serverPath = getServerName(this.ConnectionManager.ProtocolHandler.CabinetPath);

                // Replaces the last segment with the cabinet ID. For example, "host/dir/Sales"
                // with ID "12" becomes "host/dir/12". If the path was empty, serverPath is null
                // and the result is "/12".
                this.ConnectionManager.ProtocolHandler.CabinetPath = serverPath + "/" + this.ConnectionManager.ProtocolHandler.CabinetId;

                //set inputed path.
                this.TextBoxLibraryURL.Text = this.ConnectionManager.ProtocolHandler.CabinetPath;
                // Setting both boxes raises TextChanged, which re-enables OK once both are
                // non-empty.
                this.TextBoxLibraryName.Text = category;
            }
            catch
            {
                // Puts back the path and ID held before Browse, so a cancelled selection leaves
                // the handler as it was. The null check keeps the catch itself from throwing when
                // no manager was set.
                if(this.ConnectionManager != null)
                {
                    this.ConnectionManager.ProtocolHandler.CabinetPath = currentCabinetPath;
                    this.ConnectionManager.ProtocolHandler.CabinetId = currentCabinetId;
                }

                // Every exception from the block is logged as a cancel, whatever its cause.
                CDtLogging.LogComment("ThereforeDialog is canceled.");
            }
            finally
            {
                if(this.ConnectionManager != null)
                {
                    // Disconnects in every case. The path and ID written above stay in the handler
                    // for ButtonOK_Click to read.
                    this.ConnectionManager.Disconnect(DtDisconnectReason.UserClosing);
                }

                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonBrowse_Click"),
                "Operated dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Connect用アイコン選択ボタンのクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonConnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonConnectImageImport_Click"),
                "Operated Dialog = [{0}]", this.Title);
            try
            {
                // The initial instance is replaced at once by the helper's result, which may be
                // null; a null result leaves the current icon and folder unchanged.
                CDtBitmapImage retValue = new CDtBitmapImage();
                retValue = CDtIconManager.CreateScaledImage(
                    i_resolutionX: 16,
                    i_resolutionY: 16,
                    i_caption: this.Resources.MergedDictionaries[0]["GL_LIB_0003_0001"].ToString(),  //"Select a Bitmap Image"
                    i_filter: this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),   //"Bitmap Images (*.bmp)|*.bmp"
                    i_initialDirectory: m_initialDirectory_originalImage);

                //Display specified icon if import Connect icon is succeeded.
                if (retValue != null)
                {
                    // The folder is shared with the disconnect import, so the next file dialog
                    // from either button opens where the last successful import came from.
                    this.m_initialDirectory_originalImage = retValue.initialDirectory;
                    m_iconImage_ON = retValue.bitmapImage;
                    // Shows only a preview here; nothing is saved to disk until OK succeeds.
                    this.ImageConnect.Source = m_iconImage_ON;
                }

                // The finally block still writes the end log after this return.
                return;
            }
            // このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtInvalidOperationException invalidOperationException)
            {
                //Applicationを使用するWindowsアカウントではこの操作を実行できません
                CDtLogging.LogErrorException(invalidOperationException);
                // The connect import uses error codes EDMT070040 to 043, one per catch, while the
                // disconnect import uses 050 to 053. This keeps the two buttons' failures
                // distinguishable in logs and messages.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "EDMT070040");
            }
            //このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているためs。
            catch (CDtPathTooLongException pathTooLongException)
            {
                //パスの長さが特定の制限を超えています
                CDtLogging.LogErrorException(pathTooLongException);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "EDMT070041");
            }
            //このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtItemNotFoundException ex)
            {
                //指定したロケーションに当該パスがありません
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "EDMT070042");
            }
            catch (CDtDMSException ex)
            {
                //Internal Error
                CDtLogging.LogErrorException(ex);
                // This general catch stays after the more specific ones, so those keep their own
                // message codes.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "EDMT070043");
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonConnectImageImport_Click"),
                "Operated Dialog = [{0}]", this.Title);
            }
        }
        
        /// <summary>
        /// Connect用デフォルトアイコンボタンのクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonDefaultConnectImage_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonDefaultConnectImage_Click"),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                // Shows the default icon as a preview. Clearing the field below is what makes OK
                // store the default path with IsUserIcon false.
                this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, 16, 16);

                m_iconImage_ON = null;
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonDefaultConnectImage_Click"),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Disconnect用アイコン選択ボタンのクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonDisconnectImageImport_Click(object sender, RoutedEventArgs e)
        {       
            // Mirrors the connect import, but uses caption key GL_LIB_0003_0002 and updates the
            // disconnect icon.
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonDisconnectImageImport_Click"),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                CDtBitmapImage retValue = new CDtBitmapImage();
                retValue = CDtIconManager.CreateScaledImage(
                    i_resolutionX: 16,
                    i_resolutionY: 16,
                    i_caption: this.Resources.MergedDictionaries[0]["GL_LIB_0003_0002"].ToString(),  //"Select a Bitmap Image"
                    i_filter: this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),   //"Bitmap Images (*.bmp)|*.bmp"
                    i_initialDirectory: m_initialDirectory_originalImage);

                //Display specified icon if import Disconnect icon is succeeded.
                if (retValue != null)
                {
                    // Writes the same shared folder field as the connect import.
                    this.m_initialDirectory_originalImage = retValue.initialDirectory;
                    m_iconImage_OFF = retValue.bitmapImage;
                    this.ImageDisconnect.Source = m_iconImage_OFF;
                }

                return;
            }
            // このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtInvalidOperationException invalidOperationException)
            {
                //Applicationを使用するWindowsアカウントではこの操作を実行できません
                CDtLogging.LogErrorException(invalidOperationException);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "EDMT070050");
            }
            //このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtPathTooLongException pathTooLongException)
            {
                //パスの長さが特定の制限を超えています
                CDtLogging.LogErrorException(pathTooLongException);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "EDMT070051");
            }
            //このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtItemNotFoundException ex)
            {
                //指定したロケーションに当該パスがありません
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "EDMT070052");
            }
            catch (CDtDMSException ex)
            {
                //Internal Error
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "EDMT070053");
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonDisconnectImageImport_Click"), 
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Disconnect用デフォルトアイコンボタンのクリックイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">ルーテッドイベント引数</param>
        private void ButtonDefaultDisconnectImage_Click(object sender, RoutedEventArgs e)
        {   
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ButtonDefaultDisconnectImage_Click"),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                // Like the connect reset: shows the default off icon, and the null field below
                // makes OK use DEFAULT_ICON_PATH_OFF.
                this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, 16, 16);

                m_iconImage_OFF = null;
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ButtonDefaultDisconnectImage_Click"), 
                    "Operated Dialog = [{0}]", this.Title);
            }
        }


        /// <summary>
        /// テキストボックスのテキスト変更時のイベント
        /// </summary>
        /// <param name="sender">WPFオブジェクト</param>
        /// <param name="e">WPF</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fires on each edit in either box, so the OK state always follows the current text.
            this.changeOKButtonEnabled();
        }

        /// <summary>
        /// OKボタン活性・非活性の切り替え
        /// </summary>
        private void changeOKButtonEnabled()
        {
            // The check uses IsNullOrEmpty, not whitespace, so a box holding only spaces still
            // enables OK; ButtonOK_Click then trims the value before validating it.
            bool isInvalidPath = string.IsNullOrEmpty(this.TextBoxLibraryURL.Text);
            bool isInvalidName = string.IsNullOrEmpty(this.TextBoxLibraryName.Text);
            // OKボタンを活性に
            this.ButtonOK.IsEnabled = !isInvalidPath && !isInvalidName;
        }

        /// <summary>
        /// 登録した情報をもとにアクセス情報を生成
        /// </summary>
        /// <param name="i_libraryPath">ライブラリバス</param>
        /// <param name="i_libraryId">ライブラリID</param>
        /// <param name="i_libraryName">ライブラリ名</param>
        /// <returns>生成成功ならtrue、失敗ならfalse</returns>
        private bool createLibraryAccessInfo(string i_libraryPath, string i_libraryId, string i_libraryName)
        {
            // ArgumentException and UriFormatException from the access-info property setters are
            // wrapped as CDtArgumentException by the inner catches. The outer catches handle it
            // and return false.
            try
            {
                //Create AccessInfo.
                try
                {
                    this.AccessInformation = createCabinetAccessInfomation(i_libraryPath, i_libraryId, i_libraryName);
                }
                catch(ArgumentException ex)
                {
                    throw CDtArgumentException.NewInstance("i_libraryPath path is ArgumentException.",ex);
                }
                catch (UriFormatException ex)
                {
                    throw CDtArgumentException.NewInstance("i_libraryPath path is UriFormatException.", ex);
                }

                //Set Connecting Image
                CDtIconData iCDtIconData_ON;
                // SaveScaledImage writes the user icon to its own file and throws on failure. That
                // throw skips the rest and reaches the catches below, with AccessInformation
                // already assigned.
                if (m_iconImage_ON != null)
                {
                    //User icon. if failed,throws Exception.
                    String iconPath_On = CDtIconManager.SaveScaledImage(m_iconImage_ON);

                    iCDtIconData_ON = new CDtIconData(iconPath_On);
                    iCDtIconData_ON.IsUserIcon = true;
                }
                else
                {
                    //Default icon.
                    iCDtIconData_ON = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_ON);
                    // A default icon is recorded with IsUserIcon false, so the cleanup in
                    // ButtonOK_Click never deletes the shared default file.
                    iCDtIconData_ON.IsUserIcon = false;
                }

                //Set On Icon.
                ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["on"] = iCDtIconData_ON;

                //Set Diconnecting Image
                CDtIconData iCDtIconData_OFF;
                // If saving this off icon throws, the "on" entry is already in the icon group.
                // ButtonOK_Click then removes that saved "on" file, if it is a user icon.
                if(m_iconImage_OFF != null)
                {
                    //User icon.
                    String iconPath_OFF = CDtIconManager.SaveScaledImage(m_iconImage_OFF);
                    
                    iCDtIconData_OFF = new CDtIconData(iconPath_OFF);
                    iCDtIconData_OFF.IsUserIcon = true;
                }
                else
                {
                    //Default icon.
                    iCDtIconData_OFF = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_OFF);
                    iCDtIconData_OFF.IsUserIcon = false;
                }

                //Set Off Icon.
                ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["off"] = iCDtIconData_OFF;
                // True only after both icon entries are in the group.
                return true;
            }
            // このExpetionはすでにWPFがダイアログと一緒に投げているはずなので到達しない。ここまで到達したとすればダイアログでのイベント集めがWPFのフレームワーク側で行われなくなっているため。
            catch (CDtUnauthorizedAccessException uae)
            {
                //Do not have authority.
                CDtLogging.LogErrorException(uae);
                // Each failure kind logs the exception and shows its own message; execution then
                // falls through to return false.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0220", "EDMT070040");
            }
            catch (CDtDiskFullException df)
            {
                //No space in save directory
                CDtLogging.LogErrorException(df);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0213", "EDMT070041");
            }            
            catch (CDtDMSException dd)
            {
                //Internal Error
                CDtLogging.LogErrorException(dd);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0214","EDMT070042");
            }
            catch (CDtArgumentException ddd)
            {
                //Argument Error
                CDtLogging.LogErrorException(ddd);
                // Catches the CDtArgumentException wrapped by the inner catches, plus any thrown
                // directly by the helpers.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "EDMT070043");
            }

            // Reached only after one of the catches above has shown a message, so callers need not
            // report the failure again.
            return false;
        }

        /// <summary>
        /// 入力値をもとにLibraryアクセス情報を作成する
        /// </summary>
        /// <param name="i_location">ライブラリパス</param>
        /// <param name="i_categoryId">ライブラリID</param>
        /// <param name="i_name">ライブラリ名</param>
        /// <returns>Libraryアクセス情報</returns>
        private static CDtLibraryAccessInfo createCabinetAccessInfomation(string i_location, string i_categoryId, string i_name)
        {
            // Maps the location to LibraryRootPath, the ID to LibraryId and the name to
            // DisplayName; the icon entries are added afterwards by createLibraryAccessInfo.
            CDtLibraryAccessInfo accessInfomation = new CDtLibraryAccessInfo()
            {
                LibraryRootPath = i_location,
                LibraryId = i_categoryId,
                DisplayName = i_name,
            };
            return accessInfomation;
        }

        /// <summary>
        /// サーバ名を取得する
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <returns>サーバ名</returns>
        private static string getServerName(string i_cabinetPath)
        {
            // An empty or null path returns null, which becomes the empty prefix in the "/"+ID
            // path built by Browse.
            if (!string.IsNullOrEmpty(i_cabinetPath))
            {
                // Keeps everything before the last "/". For example, "host/dir/Sales" gives
                // "host/dir". With no "/" present, LastIndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException.
                return i_cabinetPath.Substring(0, i_cabinetPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
            }
            return null;
        }

        /// <summary>
        /// カテゴリ名を取得する
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <returns>カテゴリ名</returns>
        private static string getCategoryName(string i_cabinetPath)
        {
            if(!string.IsNullOrEmpty(i_cabinetPath))
            {
                // Keeps everything after the last "/". For example, "host/dir/Sales" gives
                // "Sales". With no "/" present, the index is -1 + 1 = 0, so the whole string is
                // returned.
                return i_cabinetPath.Substring(i_cabinetPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
            }
            return null;
        }
    }
}
