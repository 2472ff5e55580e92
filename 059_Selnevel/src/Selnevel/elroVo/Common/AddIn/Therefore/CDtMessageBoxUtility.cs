/*
 * Shows error and confirmation dialogs whose text comes from the loaded resource file. An error
 * code string is mapped through a fixed table to a message resource key, and the message is
 * fetched from the "message" section. Literal \n sequences become line breaks, and a %s or %1
 * placeholder is replaced by the code itself. The caption is the product name from the "glossary"
 * section. The static Resource field is shared by all calls and must hold a loaded CDtResource
 * before text can be looked up. ShowMessageBox falls back to a fixed English text when Resource is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// All members are static, so the class keeps no per-instance state.
    /// </summary>
    internal class CDtMessageBoxUtility
    {
        /// メッセージエラーコードと
        /// 標準Resourceの対応を持つMap
        private static readonly Dictionary<string, string> s_errorMessageMap = initializeErrorMessageMap();

        /// <summary>FormsのMessageBoxメソッドに与えるオーナー引数</summary>
        private const int FORMS_MESSAGE_BOX_OWNER_OPTION = 0;

        /// <summary>
        /// GetErorMessageで該当するエラーコードがなかった場合のResourceのKeyに用いられるエラーコード文字列
        /// 内部エラーと同じとみなす。
        /// </summary>
        private const string INTERNAL_ERROR = "Internal Error.";

        #region Resource IDとして使用する定数

        /// <summary>
        /// 製品名を表すリソースを参照するキー
        /// </summary>
        private const string GL_PRODUCT_NAME_ID = "GL_MAT_0000_0001";

        /// <summary>
        /// "システムエラー"を表すリソースを参照するキー
        /// 用語推奨ならびに、
        /// GetErrorMessageで該当するエラーコードがなかった場合のResourceのID
        /// </summary>
        private const string MG_INTERNAL_ERROR_ID = "MG_MAT_0006";

        #endregion Resource IDとして使用する定数

        /// <summary>ResourceUtility</summary>
        public static CDtResource Resource;

        /// ユーザへMessageBoxによってメッセージを通知する。
        public static void ShowMessageBox(string i_errorCode, MessageBoxIcon i_icon)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(
                                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                    MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_errorCode);

                // リソースデータがロードされていない場合
                if (Resource == null)
                {
                    // Without resources, the caption comes from the product info and the body is
                    // the fixed text "Internal Error.". The error code and the caller's icon are
                    // not shown; the icon is always Error.
                    string message = CIwAppEnvironment.GetProductInfo().ProductName;
                    // Casting 0 to MessageBoxOptions passes no options.
                    MessageBox.Show(INTERNAL_ERROR,
                        message,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)FORMS_MESSAGE_BOX_OWNER_OPTION);
                }
                else
                {
                    // The code is first resolved to a resource key, then the stored "\n" escapes
                    // are expanded, then the code is substituted. Example: "MAT0401301" maps to
                    // MG_MAT_0005. If that message reads "Launch failed (%s)", the box shows
                    // "Launch failed (MAT0401301)".
                    MessageBox.Show(replaceErrorCode(Resource.GetResourceString("message", GetErrorMessage(i_errorCode)).Replace("\\n", Environment.NewLine), i_errorCode),
                        Resource.GetResourceString("glossary", GL_PRODUCT_NAME_ID),
                        MessageBoxButtons.OK,
                        i_icon,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)FORMS_MESSAGE_BOX_OWNER_OPTION);
                }
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                        MethodBase.GetCurrentMethod().Name);
            }
        }

        /// ユーザへMessageBoxによってメッセージを通知する。
        public static bool ShowConfirmationMessageBox(string i_errorCode, MessageBoxIcon i_icon)
        {
            // Unlike ShowMessageBox, this method has no fallback for a null Resource, so resources
            // must already be loaded.
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(
                                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                    MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_errorCode);

                // Yes and No are offered, with Yes as the default button. The method returns true
                // only when the user picks Yes.
                return MessageBox.Show(replaceErrorCode(Resource.GetResourceString("message", GetErrorMessage(i_errorCode)).Replace("\\n", Environment.NewLine), i_errorCode),
                                       Resource.GetResourceString("glossary", GL_PRODUCT_NAME_ID),
                                       MessageBoxButtons.YesNo,
                                       i_icon,
                                       MessageBoxDefaultButton.Button1,
                                       (MessageBoxOptions)FORMS_MESSAGE_BOX_OWNER_OPTION)
                                       == DialogResult.Yes;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                        MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エラーコードマップを初期化する。
        /// </summary>
        /// <returns>エラーコードとメッセージのマップ</returns>
        private static Dictionary<string, string> initializeErrorMessageMap()
        {
            // Keys are full error code strings and values are message resource keys. Many codes
            // share one message; for example, every MAT0401 code listed goes to MG_MAT_0005. Keys
            // must be unique or the initializer throws when the class is first used, and lookup is
            // exact and case-sensitive.
            return new Dictionary<string, string>{

                {"MAT0306110",             "MG_MAT_0001"},
                {"MAT0201101",             "MG_MAT_0002"},

                {"MAT0301001",             "MG_MAT_0003"},
                {"MAT0301102",             "MG_MAT_0003"},
                {"MAT0301103",             "MG_MAT_0003"},
                {"MAT0301104",             "MG_MAT_0003"},
                {"MAT0301105",             "MG_MAT_0003"},
                {"MAT0301106",             "MG_MAT_0003"},
                {"MAT0301107",             "MG_MAT_0003"},
                {"MAT0301108",             "MG_MAT_0003"},
                {"MAT0302102",             "MG_MAT_0003"},
                {"MAT0302103",             "MG_MAT_0003"},
                {"MAT0302104",             "MG_MAT_0003"},
                {"MAT0302105",             "MG_MAT_0003"},
                {"MAT0302106",             "MG_MAT_0003"},
                {"MAT0302107",             "MG_MAT_0003"},
                {"MAT0302108",             "MG_MAT_0003"},
                {"MAT030103008",             "MG_MAT_0003"},
                {"MAT030103007",             "MG_MAT_0003"},
                {"MAT030101004",             "MG_MAT_0003"},
                {"MAT030101003",             "MG_MAT_0003"},
                {"MAT030199999",             "MG_MAT_0003"},
                {"MAT0304001",             "MG_MAT_0004"},
                {"MAT030401003",             "MG_MAT_0004"},
                {"MAT030401004",             "MG_MAT_0004"},
                {"MAT030499999",             "MG_MAT_0004"},

                {"MAT0401001",             "MG_MAT_0005"},
                {"MAT0401301",             "MG_MAT_0005"},
                {"MAT0401302",             "MG_MAT_0005"},
                {"MAT0401303",             "MG_MAT_0005"},
                {"MAT0401304",             "MG_MAT_0005"},
                {"MAT0401305",             "MG_MAT_0005"},
                {"MAT0000001",             MG_INTERNAL_ERROR_ID},  // 内部エラー
                {"MAT030501003",           "MG_MAT_0007"},
                {"MAT030503005",           "MG_MAT_0007"},
                {"MAT030599999",           "MG_MAT_0007"},
                {"MAT030102001",             "MG_MAT_0009"},
                {"MAT030103003",           "MG_MAT_0010"},
                {"MAT030403003",           "MG_MAT_0010"},
                {"MAT030503003",           "MG_MAT_0010"},
                {"MAT030403004",           "MG_MAT_0011"},
                {"MAT030503004",           "MG_MAT_0011"},
                {"MAT030103009",           "MG_MAT_0012"},
                {"MAT030403009",           "MG_MAT_0012"},
                {"MAT030402001",           "MG_MAT_0013"},
            };
        }

        /// <summary>
        /// displayResourcedEditorMessageで使用するエラーコードからリソースを参照する際のIDを取得する。<br/>
        /// エラーコードとリソースIDのMapから該当エラーIDを探す。
        /// 見つからなかったときは、システムエラーリソースのIDを返す。
        /// </summary>
        /// <param name="i_errorCode">エラーコード文字列</param>
        /// <returns>リソースを参照する際のID</returns>
        public static string GetErrorMessage(string i_errorCode)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_errorCode);

                string errorMessage = null;

                try
                {
                    // The indexer throws KeyNotFoundException for an unknown code. That exception
                    // is caught, so an unmapped code such as "MAT9999999" falls back to
                    // MG_INTERNAL_ERROR_ID ("MG_MAT_0006").
                    errorMessage = s_errorMessageMap[i_errorCode];
                }
                catch (KeyNotFoundException)
                {
                    // エラーコードから引けなかった場合はシステムエラーを渡す。
                    errorMessage = MG_INTERNAL_ERROR_ID;
                }
                // The result is a resource key, not display text. Callers pass it to
                // CDtResource.GetResourceString with the "message" section.
                return errorMessage;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only one placeholder style is applied. If %s is present, every %s is replaced and any %1
        /// is left as it is; %1 is used only when there is no %s. A message with neither comes back
        /// unchanged. Example: "Code: %1" with "MAT0401301" gives "Code: MAT0401301".
        /// </summary>
        private static string replaceErrorCode(string message, string i_errorCode)
        {
            // エラーコードの置換処理
            if (message.Contains("%s"))
            {
                // 置換(%sは置換文字列)
                message = message.Replace("%s", i_errorCode);
            }
            else if (message.Contains("%1"))
            {
                // 置換(%1は置換文字列)
                message = message.Replace("%1", i_errorCode);
            }

            return message;
        }
    }
}
