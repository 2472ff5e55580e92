/*
 * Provides the logging used around access calls. WriteLog writes a start or end entry tagged with
 * a time-based id, and on start it also writes one line per argument, labelled with the called
 * method's parameter type and name. WriteExceptionLog writes an exception and then each inner
 * exception, one nesting layer at a time. Both methods swallow IOException and
 * NullReferenceException, so a logging problem does not interrupt the caller. The constants 3 and
 * 4 and both level constants are not read by this code.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// ログコントローラクラスです。
    /// </summary>
    public static class CDtAccessLogging
    {
        /// <summary>
        /// ロギング関数の開始処理引数
        /// </summary>
        public const int LOG_FUNCTION_START = 1;

        /// <summary>
        /// ロギング関数の終了処理引数
        /// </summary>
        public const int LOG_FUNCTION_END = 2;

        /// <summary>
        /// ロギング関数の開始処理引数
        /// </summary>
        private const int LOG_LOCAL_FUNCTION_START = 3;

        /// <summary>
        /// ロギング関数の終了処理引数
        /// </summary>
        private const int LOG_LOCAL_FUNCTION_END = 4;


        /// <summary>
        /// ロギング種別定義
        /// (レベルが高くなるにつれ多くの情報が表示される。)
        /// </summary>
        public const int LOG_LEVEL_IIDMS = 1;

        /// <summary>
        /// ロギング種別定義
        /// (レベルが高くなるにつれ多くの情報が表示される。)
        /// </summary>
        public const int LOG_LEVEL_IIDMS_METHODCALL = 2;

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("IIDMS.ACCESS");


        /// <summary>
        /// ロギング処理を行います。
        /// </summary>
        /// <param name="i_logType">ロギング種別</param>
        /// <param name="i_methodBase">メソッドベース</param>
        /// <param name="i_param">引数</param>
        internal static void WriteLog(int i_logType, MethodBase i_methodBase, params object[] i_param)
        {
            // Any other exception type, such as a mismatch between the argument count and the
            // parameter count, is not caught and reaches the caller.
            try
            {
                //------------------------
                // メソッド引数情報の取得
                //------------------------
                ParameterInfo[] argsInfo = i_methodBase.GetParameters();

                //-------------------
                // 時間情報の取得
                //-------------------
                DateTime dt = DateTime.Now;
                // The fields are appended without padding. For example, 14:03:09.120 gives
                // "1439120". The id is computed again on each call, so a start entry and its
                // matching end entry normally carry different ids.
                string dateId = new StringBuilder().Append(dt.Hour).Append(dt.Minute).Append(dt.Second).Append(dt.Millisecond).ToString();

                //--------------------
                // 関数開始/終了ロギング
                //--------------------
                if (LOG_FUNCTION_START == i_logType)
                {
                    // 開始処理
                    s_logger.LogFunctionStart(i_methodBase.Name, dateId + " -Req");
                    // Argument lines reuse this start entry's id, with "-Arg" appended, to tie
                    // them to the request.
                    logArgument(dateId, argsInfo, i_param);
                }
                else if (LOG_FUNCTION_END == i_logType)
                {
                    // 終了処理
                    s_logger.LogFunctionEnd(i_methodBase.Name, dateId + " -Req");
                }
            }
            catch (IOException)
            {
                //-------------------
                // ロギングエラー
                //-------------------
                // 無視
            }
            catch (NullReferenceException)
            {
                //--------------------
                // パラメータ不正
                //--------------------
                // 無視
            }
        }
        
        /// <summary>
        /// 値を文字列バッファへ設定する
        /// </summary>
        /// <param name="value">設定データ</param>
        /// <param name="stb">文字列バッファ</param>
        private static void SettingValue(object value, StringBuilder stb)
        {
            // A null argument is written as the text null instead of throwing.
            if (null == value)
            {
                stb.Append("null");
                return;
            }

            // The logged text is whatever the value's own ToString returns.
            stb.Append(value.ToString());
        }

        /// <summary>
        /// コンソール画面ロギング主処理:引数を出力する
        /// </summary>
        /// <param name="dateId">シリアルID</param>
        /// <param name="infos">メソッド引数情報</param>
        /// <param name="args">メソッドの値の配列</param>
        private static void logArgument(string dateId, ParameterInfo[] infos, params object[] args)
        {
            // The i-th value is labelled with the i-th parameter. For example,
            // IsValidLibraryName("abc") logs "Arg[0] = (String libraryName):[abc]". Trailing
            // parameters with no value passed are simply not logged.
            if (null != args)
            {
                StringBuilder stb;

                for (int i = 0; i < args.Length; i++)
                {
                    stb = new StringBuilder();

                    stb.Append("Arg[").Append(i).Append("]").Append(" = (")
                        .Append(infos[i].ParameterType.Name)
                        .Append(" ")
                        .Append(infos[i].Name)
                        .Append("):[");
                    SettingValue(args[i], stb);
                    stb.Append("]");

                    // Each argument line is written as a function-start entry, so it appears at
                    // the same log level as the start line it follows.
                    s_logger.LogFunctionStart(dateId + "-Arg", stb.ToString());
                }
            }
        }

        /// <summary>
        /// 例外情報を出力する
        /// </summary>
        /// <param name="i_logger">ロガー</param>
        /// <param name="i_header">ヘッダ</param>
        /// <param name="i_exception">例外情報</param>
        /// <param name="i_layer">階層数</param>
        internal static void WriteExceptionLog(CIwLogger i_logger, string i_header, System.Exception i_exception, int i_layer)
        {
            // The layer number marks the nesting depth. A header "CreateTo:X" becomes
            // "CreateTo:X[0]" for the outer exception and "CreateTo:X[1]" for its inner one.
            string head = new StringBuilder(i_header).Append("[").Append(i_layer).Append("]").ToString();
            try
            {
                //--------------
                // 例外Header
                //--------------
                i_logger.LogError(new StringBuilder().Append(head).Append("=====").Append(i_exception.GetType().ToString()).Append("====").ToString());
                i_logger.LogError(new StringBuilder().Append(head).Append("MESS:").Append(i_exception.Message).ToString());
                i_logger.LogError(new StringBuilder().Append(head).Append("SORC:").Append(i_exception.Source).ToString());

                // The native error code is added only for Win32Exception and its subclasses.
                Win32Exception win32Exception = i_exception as Win32Exception;
                if (null != win32Exception)
                {
                    i_logger.LogError(new StringBuilder().Append(head).Append("NativeErrorCode:").Append(win32Exception.NativeErrorCode).ToString());
                }

                // After the summary lines, the logger is given the whole exception to write in its
                // own format.
                i_logger.LogErrorException(i_exception);

                //------------------------
                // 内部例外が存在する場合
                //------------------------
                if (null != i_exception.InnerException)
                {
                    // The recursion uses the original header with layer + 1, and it ends when an
                    // exception has no inner exception.
                    WriteExceptionLog(i_logger, i_header, i_exception.InnerException, i_layer + 1);
                }
            }
            catch (IOException)
            {
                //-------------------
                // ロギングエラー
                //-------------------
                // 無視
            }
            catch (NullReferenceException)
            {
                //--------------------
                // パラメータ不正
                //--------------------
                // 無視
            }
        }
    }
}
