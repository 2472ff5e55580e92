/*
 * Asks for a section ID and a numeric password, checks them locally, verifies them through the
 * document model's output interface and, on success, stores them there. The caller passes the
 * model to the constructor and may set AccountID and Password, which the Loaded handler copies
 * into the controls. On OK the handler copies the controls into Data, runs
 * checkeInputSectionManagementPassword and then checkSectionManagementPassword, which calls
 * verifyDepartmentAccount. After a success, setDepartmentAccount stores the values and
 * DialogResult becomes true. While IsDetectDeviceChange is true, verification messages are
 * suppressed and the window closes instead.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.SectionManagementPasswordDialog
{
    /// <summary>
    /// CDtSectionManagementPasswordDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtSectionManagementPasswordDialog : Window
    {
        #region - Constant Strings -
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSectionManagementPasswordDialog";
        #endregion

        #region - Private Members -
        /// <summary>
        /// Data INotifyPropertyChanged
        /// </summary>
        private CDtSectionManagementPasswordData _data = null;
        /// <summary>
        /// 同梱資料アクセスインターフェイスを持ったDesktopDocumentModel
        /// </summary>
        private CDtDesktopDocumentModel _desktopDocumentModel = null;
        /// <summary>
        /// Shift_JISエンコーディング
        /// </summary>
        private static System.Text.Encoding s_SjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
        #endregion
        #region - Constructors/Destructors -
        /// <summary>
        /// デフォルトの初期化を抑制します
        /// </summary>
        private CDtSectionManagementPasswordDialog()
        {
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// <param name="i_desktopDocumentModel">同梱資料アクセスインターフェイスを持ったDesktopDocumentModel</param>
        /// </summary>
        public CDtSectionManagementPasswordDialog(
            CDtDesktopDocumentModel i_desktopDocumentModel)
        {
            try
            {
                this._data = new CDtSectionManagementPasswordData();
                // The model is kept for DocumentOutput and its TaskScheduler, which are both read
                // only when OK is pressed.
                this._desktopDocumentModel = i_desktopDocumentModel;
                // Designer構築
                InitializeComponent();
            }
            catch(Exception ex)
            {
                // Errors while building the window are logged and rethrown, so the caller receives
                // the original exception.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }
        #endregion
        #region - Public Methods -
        /// <summary>
        /// 文字列表示
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // AccountID and Password are written as empty strings, so the stored ID and password
            // never appear in the result; Data's own ToString leaves its values out in the same
            // way.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} Data: {1} " +
                "IsVerifyAccountDetectDeviceChange: {2} " +
                "AccountID: {3} Password: {4} IsDetectDeviceChange: {5}",
                base.ToString(),
                this.Data,
                this.IsVerifyAccountDetectDeviceChange,
                string.Empty,
                string.Empty,
                this.IsDetectDeviceChange);
        }
        #endregion
        #region - Public Properties -
        /// <summary>
        /// Model
        /// </summary>
        public CDtSectionManagementPasswordData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion
        #region - Private Properties -
        /// <summary>
        /// 同梱資料アクセスインターフェイスを持ったDesktopDocumentModelを取得します。
        /// </summary>
        private CDtDesktopDocumentModel DesktopDocumentModel
        {
            get { return this._desktopDocumentModel; }
        }
        /// <summary>
        /// デバイス出力アクセス（DocumentOutput）を取得します
        /// </summary>
        private IDtDocumentOutput DocumentOutput
        {
            // Fetches the output interface from the model on every access; both
            // verifyDepartmentAccount and setDepartmentAccount reach it only through this
            // property.
            get { return this._desktopDocumentModel.GetDocumentOutputInterface(); }
        }
        #endregion

        #region - Private Members -
        /// <summary>
        /// 部門管理情報確認中のフラグです。
        /// </summary>
        private bool _isVerifyAccountDetectDeviceChange = false;
        #endregion

        #region - Public Properties -
        /// <summary>
        /// 特に処理がない場合、falseとなる。
        /// 部門管理情報確認中は、trueになる。
        /// </summary>
        public bool IsVerifyAccountDetectDeviceChange
        {
            // Tells callers whether a verification is running; only checkSectionManagementPassword
            // sets it to true, and every exit from that method resets it to false.
            get { return this._isVerifyAccountDetectDeviceChange; }
            private set
            {
                this._isVerifyAccountDetectDeviceChange = value;
            }
        }

        /// <summary>
        /// アカウントID
        /// </summary>
        public string AccountID
        {
            // Prefill value for the section ID box, which setDefaultValue copies into the control
            // when the window loads; the OK handler does not write back to it.
            set;
            get;
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password
        {
            // Prefill value for the password box, applied the same way as AccountID.
            set;
            get;
        }

        /// <summary>
        /// IsDetectDeviceChange
        /// </summary>
        public bool IsDetectDeviceChange
        {
            // The Loaded handler sets this to false, so a value assigned before the window loads
            // is overwritten. While it is true, verification failures show no message and OK
            // closes the window without setting DialogResult.
            set;
            get;
        }
        #endregion

        #region - Private Methods -
        /// <summary>
        /// 入力セクションチェック
        /// </summary>
        private bool checkeInputSectionManagementPassword()
        {
            // Starts true and any of the four checks below may clear it; the first check always
            // runs, and each later check runs only while the result is still true.
            var isResult = true;
            // セクションチェック
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.checkeInputSectionManagementPassword");
                //chek1 サロゲート文字を含んでいたら理由は問わずOUT
                for (int i = 0; i < this.Data.SectionIDText.Length; i++)
                {
                    // char.IsSurrogate is true for either half of a surrogate pair, so any
                    // character outside the Basic Multilingual Plane, such as an emoji, rejects
                    // the ID at its first half.
                    if (char.IsSurrogate(this.Data.SectionIDText[i]))
                    {
                        isResult = false;
                        break;
                    }
                }
                //chek2: バイト数チェック
                if (isResult)
                {
                    // An empty ID leaves strInfo.String empty and is rejected in the else branch
                    // below, so an ID is required.
                    System.Globalization.StringInfo strInfo = new System.Globalization.StringInfo(this.Data.SectionIDText);
                    if (!String.IsNullOrEmpty(strInfo.String))
                    {
                        for (int i = 0; i < strInfo.LengthInTextElements; i++)
                        {

                            // Each one-character piece is encoded as Shift_JIS. Characters that
                            // take two bytes there, such as full-width letters or hiragana, reject
                            // the ID, while ASCII letters and digits take one byte. Example:
                            // "AB12" gives 1, 1, 1, 1 and passes, but "Ａ1" gives 2 at the first
                            // character and fails.
                            int byteCount = s_SjisEnc.GetByteCount(strInfo.String.Substring(i, 1));
                            //2バイト系文字が含まれていたらOUT
                            if (byteCount == 2)
                            {
                                isResult = false;
                                break;
                            }

                        }
                    }
                    else
                    {
                        isResult = false;
                    }
                }
                //chek3: 数字もしくは英字以外はNG
                if(isResult)
                {
                    // 数字、英大文字、英小文字 かの判定
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(this.Data.SectionIDText,
                        "^[0-9a-zA-Z]+$", RegexOptions.None);
                    // The pattern requires one or more ASCII digits or letters between start and
                    // end, so an ID such as "AB-12" or "AB 12" fails.
                    if (!m.Success)
                    {
                        isResult = false;
                    }

                }
                // The password is checked only when it is not empty, so an empty password passes
                // the local checks and is sent for verification. A non-empty one must be all
                // digits: "0123" passes and "12a" fails.
                if(isResult && !String.IsNullOrEmpty(this.Data.InputPasswordBox))
                {
                    //パスワードは数値
                   
                    System.Text.RegularExpressions.Match passwordMatch = System.Text.RegularExpressions.Regex.Match(this.Data.InputPasswordBox,
                        "^[0-9]+$");
                    if (!passwordMatch.Success)
                    {
                        isResult = false;
                    }
                }
               
                
            }
            finally
            {
                // This logs the result even if reading SectionIDText throws; such an exception is
                // not caught here and reaches the OK handler's general catch.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.checkeInputSectionManagementPassword",
                    "Return = {0}", isResult);
            }
            return isResult;
        }

  
        /// <summary>
        /// 部署管理者パスワードチェック
        /// </summary>
        private bool checkSectionManagementPassword()
        {
            bool isResult = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.checkSectionManagementPassword");
                // Marks the verification as running; the finally block below resets it on every
                // exit, including the rethrow path.
                this.IsVerifyAccountDetectDeviceChange = true;
                try
                {
                    // Verifies the values the OK handler has just copied into Data.
                    isResult = verifyDepartmentAccount(Data.SectionIDText, Data.InputPasswordBox);

                    // When IsDetectDeviceChange is true no message is shown, and the caller acts
                    // on the returned value alone.
                    if (!IsDetectDeviceChange)
                    {
                        if (!isResult)
                        {
                            this.IsVerifyAccountDetectDeviceChange = false;
                            CDtCommonMessageBox.ShowMessageBox(this,
                                "MG_ITE_0063", CDtCommonMessageBox.FormatErrorCode("ICU", 81)); // "認証に失敗しました。\n入力内容に誤りがあります。"
                        }
                    }
                }
                catch (CDtDeviceException ex)
                {
                    // A device error thrown by verifyDepartmentAccount leaves isResult false, so
                    // the OK handler sees a failed verification instead of the exception.
                    CDtDefines.Logger.LogErrorException(ex);
                    this.IsVerifyAccountDetectDeviceChange = false;
                    if (!IsDetectDeviceChange)
                    {
                        CDtCommonMessageBox.ShowMessageBox(this,
                            "MG_ITE_0064", CDtCommonMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode)); // "認証に失敗しました。\nエラーコード：{0}"
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown to the OK handler, which shows the
                // unexpected-error message.
                CDtDefines.Logger.LogErrorException(ex);
                this.IsVerifyAccountDetectDeviceChange = false;
                throw;
            }
            finally
            {
                // Reset here as well as in the branches above, so the flag is false whichever way
                // the method ends.
                this.IsVerifyAccountDetectDeviceChange = false;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.checkSectionManagementPassword", "Return = {0}",
                  isResult);
            }
            return isResult;
        }
        #endregion

        #region - Private Callback Methods -
        /// <summary>
        /// OKボタンのClickイベント処理です。
        /// </summary>
        /// <param name="i_sender">イベント元</param>
        /// <param name="io_e">RoutedEventArgs</param>
        private void oKButtonClickEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("oKButtonClickEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.oKButtonClickEventHandler",
                "Argument1 = {0} : Argument2 = {1}",
                i_sender, io_e);

               // Tracks whether the flow continues; it first reflects the local input checks and
               // is then replaced by the verification result.
               bool isSuccess = true;
               
                //入力値をDATAにセットする
                Data.InputPasswordBox = InputPasswordBox.Password;
                // The control values are copied into Data before validation because both check
                // methods read Data, not the controls.
                Data.SectionIDText = SectionIDText.Text;

                // A failed local check shows the input error, returns focus to the ID box and
                // skips verification entirely.
                if (!checkeInputSectionManagementPassword())
                {
                    CDtCommonMessageBox.ShowMessageBox(this,
                           "MG_ITE_0062", CDtCommonMessageBox.FormatErrorCode("ICU", 81)); // "認証に失敗しました。\n入力内容に誤りがあります。"
                    SectionIDText.Focus();
                    isSuccess = false;
                }
                if (isSuccess)
                {
                    // 成功／失敗で戻り値が変わる。
                    isSuccess = checkSectionManagementPassword();
                    // IsDetectDeviceChange true of false
                    if (!IsDetectDeviceChange)
                    {
                        // A failed verification has already been reported inside
                        // checkSectionManagementPassword, so only the focus moves back to the ID
                        // box and the window stays open.
                        if (!isSuccess)
                        {
                            SectionIDText.Focus();
                        }
                        else
                        {
                            
                            //部門管理情報に対して、設定を行う
                            setDepartmentAccount(Data.SectionIDText, Data.InputPasswordBox);
                            // On a window shown with ShowDialog, setting DialogResult closes it
                            // and makes ShowDialog return true; this is reached only if
                            // setDepartmentAccount returned without throwing.
                            this.DialogResult = true;

                        }

                    }
                    else
                    {
                        // When IsDetectDeviceChange is true, the window closes after verification
                        // whether it succeeded or not, and DialogResult is not set.
                        this.Close();
                    }
                }
                
            }
            catch (CDtDeviceException ex)
            {
                // Device exceptions from verification are caught inside
                // checkSectionManagementPassword, so one arriving here comes from elsewhere in
                // this handler, such as setDepartmentAccount; the window stays open without a
                // DialogResult.
                CDtDefines.Logger.LogErrorException(ex);
                this.IsVerifyAccountDetectDeviceChange = false;
                if (!IsDetectDeviceChange)
                {
                    CDtCommonMessageBox.ShowMessageBox(this,
                        "MG_ITE_0065", CDtCommonMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode)); // "認証に失敗しました。\nエラーコード：{0}"
                    SectionIDText.Focus();
                }
            }
            catch (Exception ex)
            {
                this.IsVerifyAccountDetectDeviceChange = false;
                CDtDefines.Logger.LogErrorException(ex);                
                // Unexpected errors always report the fixed code built from "ICU" and 85, whatever
                // the exception was, and leave the dialog open.
                string errorCode = CDtCommonMessageBox.FormatErrorCode("ICU", 85); // 85
                CDtCommonMessageBox.ShowMessageBox(this,
                       "MG_ITE_0028", errorCode); // "予期せぬエラーが発生しました。\nエラーコード：@1"
                SectionIDText.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.oKButtonClickEventHandler",
                    "Return = {0} : Result1 = {1}",
                    io_e);
            }
        }


       
        /// <summary>
        /// ダイアログ表示時の初期化処理です。
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">RoutedEventArgs</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.loadedEventHandler",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_e);

                // 前回値設定
                this.setDefaultValue();
                // IsDetectDeviceChange begin
                this.IsDetectDeviceChange = false;
                // ダイアログ起動位置の設定
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                // Runs after the prefill and positioning, so the user can type into the ID box
                // straight away.
                Keyboard.Focus(SectionIDText);
            }
            catch (Exception ex)
            {
                // Errors during loading are reported as the unexpected-error message and not
                // rethrown, so the dialog is still shown.
                this.IsVerifyAccountDetectDeviceChange = false;
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtCommonMessageBox.FormatErrorCode("ICU", 85); // 85
                CDtCommonMessageBox.ShowMessageBox(this,
                       "MG_ITE_0028", errorCode); // "予期せぬエラーが発生しました。\nエラーコード：@1"
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.loadedEventHandler",
                    "Return = {0} : Result1 = {1}",
                    io_e);
            }
        }
        #endregion
        #region - Internal and Private Methods -
        /// <summary>
        /// ダイアログ表示時に、アカウントIDとパスワードの前回値を表示します。
        /// </summary>
        private void setDefaultValue()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.setDefaultValue");
                // Copies the caller's prefill values into the controls; the Data object is not
                // touched until OK is pressed.
                SectionIDText.Text = AccountID;
                InputPasswordBox.Password = Password;

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.setDefaultValue");
            }
        }

        /// <summary>
        /// 同梱資料用
        /// 認証機能を実行します。
        /// </summary>
        /// <param name="i_accountID">アカウントID</param>
        /// <param name="i_passWord">パスワード</param>
        private bool verifyDepartmentAccount(string i_accountID, string i_passWord)
        {
            // The result leaves the lambda through this captured local: the method returns
            // whatever the action has assigned by the time RunNew returns, and false if it has
            // assigned nothing.
            bool isVerified = false;
            try
            {
                // The ID and password arguments are logged as empty strings, so their values do
                // not appear in the log.
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.verifyDepartmentAccount",
                    "Argument1 = {0} : Argument2 = {1}",
                    string.Empty, string.Empty);

                // Taskの生成
                Action action = new Action(() =>
                {
                    // The action calls the output interface's VerifyDepartmentAccount with the ID
                    // and password passed to this method.
                    isVerified =  DocumentOutput.VerifyDepartmentAccount(
                        i_accountID,
                        i_passWord);
                });
                // Taskの実行
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.verifyDepartmentAccount", "Return = {0}", isVerified);
            }
            return isVerified;
        }

        /// <summary>
        /// 同梱資料用
        /// アカウント情報の設定を行います
        /// </summary>
        /// <param name="i_accountID">アカウントID</param>
        /// <param name="i_passWord">パスワード</param>
        private void setDepartmentAccount(string i_accountID, string i_passWord)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSectionManagementPasswordDialog.setDepartmentAccount",
                    "Argument1 = {0} : Argument2 = {1}",
                    string.Empty, string.Empty);

                // Taskの生成
                Action action = new Action(() =>
                {
                    // Stores the verified ID and password through the output interface; the OK
                    // handler calls this only after verification succeeded and only while
                    // IsDetectDeviceChange is false.
                    DocumentOutput.SetDepartmentAccount(i_accountID, i_passWord);
                });

                // Taskの実行
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);                
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd("CDtSectionManagementPasswordDialog.setDepartmentAccount");
            }
        }
        #endregion
    }
}
