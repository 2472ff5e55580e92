/*
 * Shows the editor's message boxes and builds error and warning code strings. The static
 * CDtCommonMessageBox adds this editor's message file name and caption to each call, then passes
 * it to CDtMessageBoxBase. Each message-ID call first loads the message file, then shows the box
 * through CDtMessageBoxHelper. For a Window owner, the box is re-parented onto the window that
 * should be in front. A Window owner that is hidden or null is dropped, and the box is shown
 * without one. A separate path shows a literal string with an icon chosen from the error type.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.Library.UI;
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Interop;


namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Internal 
{
    /// <summary>
    /// Static entry point that adds this editor's message file and caption to each call, so callers
    /// only give an owner, a message ID and arguments.
    /// </summary>
    public static class CDtCommonMessageBox
    {
        #region 変数

        /// <summary>
        /// メッセージファイルパス
        /// </summary>
        private static string s_MessageFileName = "ms_elrovo_integrate_editor.xml";
        /// <summary>
        /// 共通のタイトル
        /// </summary>
        private static string s_Caption = Application.Current.TryFindResource(Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines.EditorNameGlossaryID) as string;

        #endregion


        #region 公開メソッド
        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {

            // The caption is read once, when the type is first used, with TryFindResource. A
            // missing resource, or one that is not a string, gives a null caption here instead of
            // throwing.
            return 
                CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のIntPtr</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBox(IntPtr i_owner, string i_messageID, params string[] i_args)
        {

            // Same as the Window overload, but for a native window handle. That path does not look
            // for an active owned window and does not check visibility.
            return
                CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
        }


        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値。</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, ref bool i_checkBoxResult, string i_messageID, params string[] i_args)
        {

            // The ref flag is sent in as the check box's starting state and overwritten with the
            // state the user left it in.
            return
                CDtMessageBoxBase.ShowMessageBoxBase(i_owner, ref i_checkBoxResult, i_messageID, s_MessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のIntPtr</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値。</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBox(IntPtr i_owner, ref bool i_checkBoxResult, string i_messageID, params string[] i_args)
        {

            return
                CDtMessageBoxBase.ShowMessageBoxBase(i_owner, ref i_checkBoxResult, i_messageID, s_MessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// [エラーID]にモジュールID、復帰値を設定します。
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値。</param>
        /// <returns>エラーコード。</returns>
        public static string FormatErrorCode(string i_moduleID, int i_returnCode)
        {
            // Only adds an "E" in front; see CDtMessageBoxBase.FormatErrorCode for how the string
            // is built.
            return CDtMessageBoxBase.FormatErrorCode(i_moduleID, i_returnCode);
        }

        /// <summary>
        /// [警告ID]にモジュールID、復帰値を設定します。
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値。</param>
        /// <returns>警告コード。</returns>
        public static string FormatWarningCode(string i_moduleID, int i_returnCode)
        {
            // Only adds a "W" in front; see CDtMessageBoxBase.FormatWarningCode for how the string
            // is built.
            return CDtMessageBoxBase.FormatWarningCode(i_moduleID, i_returnCode);
        }
        #endregion

        #region 公開メソッド

        #region エラーコード指定

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_type">エラーの種類</param>
        /// <param name="i_owner">Windowの参照（親Window）。</param>
        /// <param name="i_message">表示するメッセージ</param>
        /// <returns>メッセージボックスの戻り値。</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, string i_message)
        {
            // Shows a literal message, not one looked up by ID, so no message file is loaded on
            // this path.
            return CDtMessageBoxBase.ShowWithString(i_type, i_owner, i_message);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_type">エラーの種類</param>
        /// <param name="i_owner">Windowの参照（親Window）。</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値</param>
        /// <param name="i_message">表示するメッセージ</param>
        /// <returns>メッセージボックスの戻り値。</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, ref bool i_checkBoxResult, string i_message)
        {
            // As the overload above, but the check box state goes in and comes back through the
            // ref argument.
            return CDtMessageBoxBase.ShowWithString(i_type, i_owner, ref i_checkBoxResult, i_message);
        }
        #endregion
        #endregion
     
    }

    /// <summary>
    /// Shared implementation. Callers pass the message file and caption, so other editors can reuse
    /// it with their own resources.
    /// </summary>
    public class CDtMessageBoxBase
    {
        #region 定数
        /// <summary>
        /// エラー起動文字
        /// </summary>
        private const string ERROR_INITIAL = "E";

        /// <summary>
        /// 警告起動文字
        /// </summary>
        private const string WARNING_INITIAL = "W";
        #endregion


        #region メソッド

        #region 公開メソッド
        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値。</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_MessageFileName">メッセージファイル名。</param>
        /// <param name="i_Caption">タイトル名。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBoxBase(Window i_owner, ref bool i_checkBoxResult, string i_messageID, string i_MessageFileName, string i_Caption, params string[] i_args)
        {
            // Starts at 0 so the end-of-function log has a value to write when showing the box
            // throws.
            DtMessageResult ret = 0;
            try
            {
                // The arguments array is logged as a whole object, not item by item.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_owner, i_messageID, i_args);

                //メッセージファイルを読み込む
                loadMessageFile(i_MessageFileName, i_Caption);

                //引数のIntPtrのウィンドウが親ウィンドウでありモーダル、かつ、そのWindowに対してShowDialogを呼んでいないと表示されない
                if (i_owner != null)
                {
                    // Moves the owner to the window that should really parent a modal box, such as
                    // an open owned dialog. The box is then not hidden behind it.
                    i_owner = getActiveWindow(i_owner);
                    // An invisible owner cannot act as a modal parent, so it is replaced with
                    // null. ShowMessageBoxWithOwner then takes its ownerless path.
                    if (!i_owner.IsVisible)
                    {
                        i_owner = null;
                    }
                }

                // The error code is always empty from here, so ShowMessageBoxWithOwner never adds
                // a code to the arguments on this path.
                CDtMessageBoxResultData messageResult = ShowMessageBoxWithOwner(i_owner, i_checkBoxResult, i_messageID, "", i_Caption, i_args);
                //戻り値をセットする。
                ret = messageResult.MessageResult;

                // Writes the user's check box choice back to the caller's ref variable. This
                // happens only when the box returned normally.
                i_checkBoxResult = messageResult.CheckBoxResult;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のIntPtr</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値。</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_MessageFileName">メッセージファイル名。</param>
        /// <param name="i_Caption">タイトル名。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBoxBase(IntPtr i_owner, ref bool i_checkBoxResult, string i_messageID, string i_MessageFileName, string i_Caption, params string[] i_args)
        {
            // Created up front so the finally block can log MessageResult even if the box throws
            // before a result comes back.
            CDtMessageBoxResultData ret = new CDtMessageBoxResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_owner, i_messageID, i_args);

                //メッセージファイルを読み込む
                loadMessageFile(i_MessageFileName, i_Caption);

                
                // The handle-owned box is shown inside this using block, so the helper object's
                // Dispose runs even when the box throws.
                using (new CDtDisableModelessWindow(i_owner))
                {
                    // The helper takes the handle directly as owner. No search for an active
                    // window or visibility check is done for handles.
                    ret = CDtMessageBoxHelper.ShowMessageBox(i_owner, i_checkBoxResult, i_messageID, i_args);
                }

                // Copies the check box state back only on a normal return; after an exception the
                // caller's value is left as it was.
                i_checkBoxResult = ret.CheckBoxResult;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", ret.MessageResult);
            }

            return ret.MessageResult;
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_MessageFileName">メッセージファイル名。</param>
        /// <param name="i_Caption">タイトル名。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBoxBase(Window i_owner, string i_messageID, string i_MessageFileName, string i_Caption, params string[] i_args)
        {
            // Convenience overload: the check box starts unchecked and its result is thrown away.
            bool checkBox = false;
            return ShowMessageBoxBase(i_owner, ref checkBox, i_messageID, i_MessageFileName, i_Caption, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親のIntPtr</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_MessageFileName">メッセージファイル名。</param>
        /// <param name="i_Caption">タイトル名。</param>
        /// <param name="i_args">パラメータ。</param>
        /// <returns>メッセージの戻り値。</returns>
        public static DtMessageResult ShowMessageBoxBase(IntPtr i_owner, string i_messageID, string i_MessageFileName, string i_Caption, params string[] i_args)
        {
            // Handle version of the overload above: the check box starts unchecked and its result
            // is thrown away.
            bool checkBox = false;
            return ShowMessageBoxBase(i_owner, ref checkBox, i_messageID, i_MessageFileName, i_Caption, i_args);
        }

        /// <summary>
        /// [エラーID]にモジュールID、復帰値を設定します。
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値。</param>
        /// <returns>エラーコード。</returns>
        public static string FormatErrorCode(string i_moduleID, int i_returnCode)
        {
            // Starts empty so the finally log has a value to write if building the string throws.
            String result = String.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // Joins "E", the module ID and the return code as text, in that order. For
                // example, module "AB" with code 12 gives "EAB12". The number uses the current
                // culture, so in most cultures -5 gives "EAB-5". A null module ID adds nothing.
                result = ERROR_INITIAL + i_moduleID + i_returnCode.ToString(CultureInfo.CurrentCulture);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// [警告ID]にモジュールID、復帰値を設定します。
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値。</param>
        /// <returns>警告コード。</returns>
        public static string FormatWarningCode(string i_moduleID, int i_returnCode)
        {
            String result = String.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // Same layout as the error code, but with "W" in front. For example, module "AB"
                // with code 3 gives "WAB3".
                result = WARNING_INITIAL + i_moduleID + i_returnCode.ToString(CultureInfo.CurrentCulture);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;

        }

        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_type">エラーの種類</param>
        /// <param name="i_owner">Windowを参照（親Window）。</param>
        /// <param name="checkBoxResult">チェックボックスの戻り値</param>
        /// <param name="i_message">表示するメッセージ</param>
        /// <returns>メッセージボックスの結果値</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, ref bool checkBoxResult, string i_message)
        {
            CDtMessageBoxResultData ret = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_type, i_owner, i_message);

                string imageName = string.Empty;

                // Picks the icon name from the error type. Any value outside the three listed
                // types falls to the default and shows the Error icon.
                switch (i_type)
                {
                    //情報
                    case DtResultErrorType.Information:
                        imageName = "Information";
                        break;
                    //警告
                    case DtResultErrorType.Warning:
                        imageName = "Warning";
                        break;
                    // エラー
                    case DtResultErrorType.Error:
                        imageName = "Error";
                        break;
                    default:
                        imageName = "Error";
                        break;
                }


                // Here the caption is read with FindResource each call, not from a cached field. A
                // missing resource therefore throws here instead of giving a null caption.
                CDtMessageData messageData = new CDtMessageData();
                //メッセージを設定。
                messageData.Message = i_message;
                //タイトルを設定。
                messageData.Caption = Application.Current.FindResource(Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines.EditorNameGlossaryID) as string;
                //ボタンの種類 "OK"を設定
                messageData.ButtonType = "OK";
                //表示するアイコン 種類に合ったアイコンを設定
                messageData.ImageName = imageName;
                //デフォルトのボタン動作
                messageData.DefaultResultValue = "OK";
                //チェックボックス表示Default
                messageData.CheckBoxDefault = checkBoxResult;

                // With an owner, the box is parented and shown inside the helper's using scope.
                // With no owner, it is shown with no parent and without that scope.
                if (i_owner != null)
                {
                    using (new CDtDisableModelessWindow(i_owner))
                    {
                        ret = CDtMessageBoxHelper.ShowMessageBox(i_owner, messageData);
                    }
                }
                else
                {
                    // Ownerless display: there is no visibility check or dummy window here, unlike
                    // the message-ID path.
                    ret = CDtMessageBoxHelper.ShowMessageBox(messageData);

                }

                // Returns the final check box state through the ref argument.
                checkBoxResult = ret.CheckBoxResult;
                //ShowMessageBox関数の結果を返します
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", ret.MessageResult);
            }
            return ret.MessageResult;
        }
        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_type">エラーの種類</param>
        /// <param name="i_owner">Windowを参照（親Window）。</param>
        /// <param name="i_message">表示するメッセージ</param>
        /// <returns>メッセージボックスの結果値</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, string i_message)
        {
            bool checkBoxResult = false;
            // The check box starts unchecked and its final state is not returned.
            return ShowWithString(i_type, i_owner, ref checkBoxResult, i_message);
        }

        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_owner">Windowを参照（親Window）。</param>
        /// <param name="i_resultData">戻り値の構造体</param>
        /// <param name="i_Caption">メッセージボックスにの間に表示する文字</param>
        /// <returns>メッセージボックスの結果値</returns>
        public static DtMessageResult ShowMessageBoxBase(Window i_owner, CDtResultData i_resultData, string i_Caption)
        {
            // A null owner returns the default result without showing anything, unlike the other
            // overloads, which fall back to an ownerless box.
            if (i_owner == null)
            {
                return default(DtMessageResult);
            }
            // Stays empty if the error type is none of the three listed cases, since this switch
            // has no default branch.
            string imageName = string.Empty;
            //種別にしたがって、メッセージボックスのアイコンを設定
            switch(i_resultData.ErrorType)
            {
                case DtResultErrorType.Error:
                    imageName = "Error";
                    break;
                case DtResultErrorType.Information:
                    imageName = "Information";
                    break;
                case DtResultErrorType.Warning:
                    imageName = "Warning";
                    break;
            }

            //ShowMessageに引数として渡す構造体
            CDtMessageData messageData = new CDtMessageData();
            // Only ErrorMessage is shown; the other fields of the result data are not used for
            // display.
            messageData.Message = i_resultData.ErrorMessage;
            messageData.Caption = i_Caption;
            messageData.ButtonType = "OK";
            messageData.ImageName = imageName;
            messageData.DefaultResultValue = "OK";
            messageData.CheckBoxDefault = messageData.CheckBoxDefault;

            //ShowMessageBoxを呼ぶ戻り値を受ける構造体
            CDtMessageBoxResultData messageResult = new CDtMessageBoxResultData();

            // The box is always shown with the given owner inside the helper's using scope.
            using (new CDtDisableModelessWindow(i_owner))
            {
                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_owner, messageData);
            }
            
            //変換したボタンの結果値を返します。
            return messageResult.MessageResult;
        }

        #endregion
        #region 非公開メソッド

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">親Window</param>
        /// <param name="i_checkBoxDefault">チェックボックスデフォルト値</param>
        /// <param name="i_messageID">Resource IDのメッセージ</param>
        /// <param name="i_errorCode">エラーコード(xx)</param>
        /// <param name="i_Caption">タイトル</param>
        /// <param name="i_param">パラメータ</param>
        /// <returns>チェックボックス値とメッセージ戻り値構造体</returns>
        private static CDtMessageBoxResultData ShowMessageBoxWithOwner(Window i_owner, bool i_checkBoxDefault, string i_messageID, string i_errorCode, string i_Caption, params string[] i_param)
        {
            // Returned as is if no branch below assigns a result.
            CDtMessageBoxResultData messageResult = new CDtMessageBoxResultData();
            if (i_owner == null)
            {
                Window dummyWindow = null;
                var currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                var apartmentState = currentDispatcher.Thread.GetApartmentState();
                // The dummy window is made only when this thread is not the application's main
                // dispatcher thread and is STA. WPF windows can only be created on STA threads. On
                // the main UI thread, or on an MTA thread, dummyWindow stays null.
                if (!Application.Current.Dispatcher.Equals(currentDispatcher) && apartmentState == ApartmentState.STA)
                {
                    // 非UIスレッドで呼ばれた場合
                    dummyWindow = new Window();
                    dummyWindow.ShowInTaskbar = true;
                    dummyWindow.Title = i_Caption;
                    dummyWindow.WindowStyle = WindowStyle.None;
                    dummyWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                    dummyWindow.Top = -100;     // 表示されないように画面外へ配置。
                    dummyWindow.Left = -100;    // 表示されないように画面外へ配置。
                    dummyWindow.Width = 0;      // 表示の影響を極力抑えるため、サイズを 0 に設定。
                    dummyWindow.Height = 0;     // 表示の影響を極力抑えるため、サイズを 0 に設定。
                    dummyWindow.Topmost = true; // 常に最前面に表示されるように設定しておく。
                    dummyWindow.Show();         // メッセージを最前面に表示させるためにウインドウを表示しておく。
                    // Topmost was only needed while Show brought the window forward. It is cleared
                    // so the dummy does not keep windows of other applications behind it.
                    dummyWindow.Topmost = false;
                }
                try
                {
                    // dummyWindow may be null here (on the main UI thread or an MTA thread), and
                    // the helper object is still constructed and disposed.
                    using (new CDtDisableModelessWindow(dummyWindow))
                    {
                        //引数なし
                        if (i_param == null || i_param.Length == 0)
                        {
                            //errorCodeはnullか否か確認
                            if (!string.IsNullOrEmpty(i_errorCode))
                            {
                                // With no format arguments, a non-empty error code is passed as
                                // its own argument, not as an array item.
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_checkBoxDefault, i_messageID, i_errorCode);
                            }
                            else
                            {
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_checkBoxDefault, i_messageID);

                            }
                        }
                        //引数あり
                        else
                        {
                            if (string.IsNullOrEmpty(i_errorCode))
                            {
                                // No error code, so the caller's arguments are passed unchanged.
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_checkBoxDefault, i_messageID, i_param);
                            }
                            else
                            {
                                //i_errorCodeを引数に追加する
                                string[] newParam = new string[i_param.Length + 1];
                                // Adds the error code as the last format argument. For example,
                                // arguments {"a","b"} and code "E12" become {"a","b","E12"}, so
                                // the message text can use it as the third placeholder.
                                i_param.CopyTo(newParam, 0);
                                newParam[i_param.Length] = i_errorCode;
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_checkBoxDefault, i_messageID, newParam);
                            }
                        }
                    }
                }
                finally
                {
                    // Closed in finally so the off-screen window is removed even when showing the
                    // box throws.
                    if (dummyWindow != null)
                    {
                        dummyWindow.Close();
                    }
                }
            }
            else
            {
                // Owned path: no dummy window is needed because the owner already gives the box a
                // parent.
                using (new CDtDisableModelessWindow(i_owner))
                {
                    //引数なし
                    if (i_param == null || i_param.Length == 0)
                    {
                        // Unlike the ownerless branch, the error code is passed here even when it
                        // is empty.
                        messageResult = CDtMessageBoxHelper.ShowMessageBox(i_owner, i_checkBoxDefault, i_messageID, i_errorCode);
                    }
                    //引数あり
                    else
                    {
                       
                            if (string.IsNullOrEmpty(i_errorCode))
                            {
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_owner, i_checkBoxDefault, i_messageID, i_param);
                            }
                            else
                            {
                                //i_errorCodeを引数に追加する
                                string[] newparam = new string[i_param.Length + 1];
                                i_param.CopyTo(newparam, 0);
                                newparam[i_param.Length] = i_errorCode;
                                // Same argument extension as the ownerless branch, but the owner
                                // is passed to the helper.
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(i_owner, i_checkBoxDefault, i_messageID, newparam);
                            }
                              
                        }
                }

            }
            // Holds the button result and the check box state together; the caller splits them.
            return messageResult;
        }

        /// <summary>
        /// Xmlを読み込みます。
        /// </summary>
        /// <param name="i_MessageFileName">メッセージファイル</param>
        /// <param name="i_Caption">タイトル</param>
        private static void loadMessageFile(string i_MessageFileName, string i_Caption)
        {


            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Called before every message-ID display, with the caller's file and caption, so
                // each caller's message file is in place before its ID is looked up.
                CDtMessageBoxHelper.LoadXml(i_MessageFileName, i_Caption);
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// 現在アクティブなのWindowを取得
        /// </summary>
        /// <param name="mainWindow">親のWindow</param>
        /// <returns>アクティブなWindow</returns>
        private static Window getActiveWindow(Window mainWindow)
        {
            // Null in, null out, so the recursion below can take any owned window.
            if (mainWindow == null)
            {
                return null;
            }

            // An active window is returned as it is; only an inactive one has its owned windows
            // searched.
            Window activeWindow = mainWindow;
            if (!mainWindow.IsActive)
            {
                // Only windows this one owns are searched, in the order of the OwnedWindows
                // collection.
                WindowCollection ownedWindows = mainWindow.OwnedWindows;
                int nWindowCount = ownedWindows.Count;

                if( 0 < nWindowCount )
                {
                    bool bIsEqual = false;
                    for (int i = 0; i < nWindowCount; ++i)
                    {
                        // Owned windows that are not modeless (style not None) and not active stop
                        // the search. For example, an inactive main window owning an inactive
                        // bordered dialog returns that dialog.
                        Window ownedWindow = ownedWindows[i];

                        // 表示中のウィンドウ(モードレスウィンドウ)は対象外.
                        if ((ownedWindow.WindowStyle != WindowStyle.None) && (!ownedWindow.IsActive))
                        {
                            activeWindow = ownedWindow;
                            break;
                        }
                        else
                        {
                            // Otherwise the search goes down into this owned window's own owned
                            // windows. For an active owned window, the recursion just returns the
                            // same window.
                            activeWindow = getActiveWindow(ownedWindow);
                            // The loop goes on to the next sibling only if the recursion found
                            // nothing deeper, that is, it returned the same window.
                            bIsEqual = (ownedWindow.Equals(activeWindow));

                            if (bIsEqual == false)
                            {
                                // A deeper window was found, so it is kept and the search stops.
                                break;
                            }
                        }
                    }                    
                }
            }

            // If every owned window was searched without a hit, this holds the last owned window
            // visited; with no owned windows it is the window passed in.
            return activeWindow;
        }
        #endregion 非公開メソッド

        #endregion メソッド

    }
}
