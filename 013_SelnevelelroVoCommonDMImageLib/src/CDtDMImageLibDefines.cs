/*
 * Holds the library-wide constants: the logger module ID, the WPF reference DPI used by the pixel
 * conversions, a null format marker, and string.Format templates for logging method arguments and
 * results. It also offers a logger accessor and a helper that turns a message number into a
 * message ID for the log.
 */
using System;

namespace Selnevel.elroVo.Common.DMImageLib
{
    /*************************************************************************************
    /// <summary>
    /// DMImageLib向け定数定義クラス
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// @version   V1.00.00
    /// @note\n
    /// 【メッセージ取得用】\n
    ///  追加・削除の際は、GetMessageID()を修正してください。
    ///*************************************************************************************/
    public static class CDtDMImageLibDefines
    {
        //-------------------------------------------------------------------
        // ロガー用モジュールID定義
        //-------------------------------------------------------------------
        public const string MODULE_ID_SETTING_IMPORT_EXPORT = "DMI";    // 環境設定ImportExport

        ///-------------------------------------------------------------------
        /// <summary>
        /// ロガーの取得
        /// </summary>
        ///-------------------------------------------------------------------
        public static iW.Common.Library.Log.CIwLogger Logger
        {
            get
            {
                // A new lookup is made on every access. The result is not cached here, so callers
                // hold whatever CIwLogManager returns for the "DMI" ID.
                return iW.Common.Library.Log.CIwLogManager.GetLogger( MODULE_ID_SETTING_IMPORT_EXPORT );
            }
        }
        //dpi
        public const double WPFDPI = 96;

        /// <summary>
        /// A const string may be null. Using it as a format argument means "no format".
        /// </summary>
        public const string FORMAT_NONE = null;

        ///-------------------------------------------------------------------
        /// <summary>
        /// メッセージ定数
        /// </summary>
        ///-------------------------------------------------------------------
        public const string FUNCSTART_ARGUMENT_1 = "Argument1 = {0}";
        /// <summary>
        /// Placeholders are numbered from {0}, so the number of values passed must reach the
        /// highest index in the template, or string.Format throws FormatException.
        /// </summary>
        public const string FUNCSTART_ARGUMENT_2 = "Argument1 = {0} : Argument2 = {1}";
        public const string FUNCSTART_ARGUMENT_3 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";
        public const string FUNCSTART_ARGUMENT_4 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";
        public const string FUNCSTART_ARGUMENT_5 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";
        public const string FUNCSTART_ARGUMENT_6 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";
        public const string FUNCEND_RETURN = "Return = {0}";
        public const string FUNCEND_OUT_1 = "Result1 = {0}";
        public const string FUNCEND_OUT_2 = "Result1 = {0} : Result2 = {1}";
        public const string FUNCEND_RETURN_AND_OUT_1 = "Return = {0} : Result1 = {1}";
        public const string FUNCEND_RETURN_AND_OUT_2 = "Return = {0} : Result1 = {1} : Result2 = {2}";

        /// <summary>
        /// 発行再送処理結果からメッセージIDを取得
        /// </summary>
        /// <param name="i_MessageNum">メッセージ番号</param>
        /// <returns>メッセージID</returns>
        /// <remarks>発行再送のメッセージの場合はメッセージ番号は「MG_エラーID」形式になっている</remarks>
        internal static string GetMessageID( string i_MessageNum )
        {
            // Replace removes every "MG_", not only a leading one. For example, "MG_1234" becomes
            // "1234", and "AMG_MG_5" becomes "A5".
            if( false == string.IsNullOrEmpty( i_MessageNum ) )
            {
                //【発行再送向けメッセージ】※ログに出力するためのメッセージ
                return i_MessageNum.Replace( "MG_", "" );
            }
            // Both null and "" lead here, so callers never receive null.
            return string.Empty;
        }
    }
}
