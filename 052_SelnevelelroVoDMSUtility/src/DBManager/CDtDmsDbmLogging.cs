/*
 * Wraps one CIwLogger for module DMS.DBM behind a singleton that is created on first use. The
 * static LogFunctionStart and LogFunctionEnd find the calling method on the stack, label it
 * Type#Method and pass that label on. The instance methods forward level, format and arguments to
 * the same logger, and several of them also echo the text to Debug. The static helpers call
 * GetInstance themselves, so the shared logger exists before they use it. The Console overloads
 * write straight to the output writer captured when the instance is made.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Data.Common;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Utility.DBManager
{
    /// <summary>
    /// DMSDBMログ出力クラス
    /// 
    /// DMS-DBMで使用する。
    /// 機能はCIwLoggerとほぼ同じ。
    /// 
    /// *置き場ないのでCommonに置くけど、
    /// DBM環境以外では使われないのでやむを得ない。
    /// </summary>
    public class CDtDmsDbmLogging
    {
        /// <summary>
        /// Module ID passed to CIwLogManager.GetLogger; every message from this class goes to the
        /// logger of this module.
        /// </summary>
        private const string MODULE_ID = "DMS.DBM";

        /// <summary>
        /// Static copy of the logger, used by the static helpers. It stays null until the first
        /// instance is built, which is why each static helper calls GetInstance first.
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// インスタンス 遅延評価
        /// </summary>
        /// <returns></returns>
        public static CDtDmsDbmLogging GetInstance()
        {
            // Double-checked locking. The unlocked test skips the lock once the instance exists.
            // The second test, under the lock, stops two threads that both saw null from each
            // building an instance and fetching the logger twice.
            if (s_instance == null)
            {
                lock (s_lock)
                {
                    if (s_instance == null)
                    {
                        s_instance = new CDtDmsDbmLogging();
                    }
                }
            }
            return s_instance;
        }
        /// <summary>
        /// Lock object for creating the instance. Static field initializers run before it can be
        /// used in GetInstance, even though it is declared after that method.
        /// </summary>
        private static Object s_lock = new Object();
        private static CDtDmsDbmLogging s_instance = null;

        private CIwLogger m_logger;

        /// <summary>
        /// Captures Console.Out when the instance is created. The Console overloads keep writing to
        /// this writer even if standard output is later redirected with Console.SetOut.
        /// </summary>
        private TextWriter m_con = System.Console.Out;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDmsDbmLogging()
        {
            // Both fields receive the same logger: the static field serves the static helpers and
            // the instance field serves the instance methods.
            s_logger = CIwLogManager.GetLogger(MODULE_ID);
            m_logger = s_logger;
        }

        /// <summary>
        /// メソッド開始FLOWログ
        /// </summary>
        public static void LogFunctionStart()
        {
            // Any exception, including a failed stack lookup, is swallowed so that flow logging
            // never breaks the calling method.
            try
            {
                GetInstance();

                // Frame 1 is the method that called this helper; frame 0 would be the helper
                // itself. For a caller Foo.Bar the label is Foo#Bar, whether the caller is static
                // or not.
                MethodBase l_mbase = (new StackFrame(1, false)).GetMethod();
                s_logger.LogFunctionStart(
                    l_mbase.ReflectedType.Name + "#" + l_mbase.Name, string.Empty);
                Debug("Start " + l_mbase.ReflectedType.Name + "#" + l_mbase.Name);
            }
            catch
            {
            }
        }

        /// <summary>
        /// メソッド終了FLOWログ
        /// </summary>
        public static void LogFunctionEnd()
        {
            try
            {

                GetInstance();

                // Uses the same caller lookup as LogFunctionStart, so the start and end entries of
                // one method carry the same Type#Method label.
                MethodBase l_mbase = (new StackFrame(1, false)).GetMethod();
                s_logger.LogFunctionEnd(
                    l_mbase.ReflectedType.Name + "#" + l_mbase.Name, string.Empty);
                Debug("End   " + l_mbase.ReflectedType.Name + "#" + l_mbase.Name);
            }
            catch
            {
            }
		}		

        /// <summary>
        /// メソッド開始FLOWログ
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void LogFunctionStart(string format, params Object[] args)
        {
            try
            {

                GetInstance();

                // The label is passed as the method name, and the caller's format and arguments go
                // through unchanged. The Debug echo puts the label in front of the format.
                MethodBase l_mbase = (new StackFrame(1, false)).GetMethod();
                s_logger.LogFunctionStart(
                    l_mbase.ReflectedType.Name + "#" + l_mbase.Name, format, args);
                Debug("Start " + l_mbase.ReflectedType.Name + "#" + l_mbase.Name + " " + format, args);
            }
            catch 
            {
            }
		}		

        /// <summary>
        /// メソッド終了FLOWログ
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void LogFunctionEnd(string format, params Object[] args)
        {
            try
            {

                GetInstance();

                MethodBase l_mbase = (new StackFrame(1, false)).GetMethod();
                s_logger.LogFunctionEnd(
                    l_mbase.ReflectedType.Name + "#" + l_mbase.Name, format, args);
                Debug("End   " + l_mbase.ReflectedType.Name + "#" + l_mbase.Name + " " + format, args);
             }
            catch
            {
            }
        }

        /// <summary>
        /// レベルが有効か判定
        /// </summary>
        /// <param name="i_level"></param>
        /// <returns></returns>
        public bool IsLogCommentFlg(uint i_level)
        {
            // Lets callers test whether a comment level is enabled before building costly message
            // text, as LogDbParameters does for level 2.
            return m_logger.IsLogCommentFlg(i_level);
        }

        /// <summary>
        /// コメントログ
        /// </summary>
        /// <param name="i_level"></param>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogComment(uint i_level, string i_format, params Object[] i_args)
        {
            // Forwards to the logger with the level, then echoes the unformatted text and
            // arguments to Debug; the echo carries no level.
            m_logger.LogComment(i_level, i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 情報ログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogInformation(string i_format, params Object[] i_args)
        {
            m_logger.LogInformation(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 警告ログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogWarning(string i_format, params Object[] i_args)
        {
            m_logger.LogWarning(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// エラーログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogError(string i_format, params Object[] i_args)
        {
            m_logger.LogError(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 例外エラーログ
        /// </summary>
        /// <param name="i_ex"></param>
        public void LogErrorException(System.Exception i_ex)
        {
            m_logger.LogErrorException(i_ex);
            Debug(i_ex);
        }

        /// <summary>
        /// メソッド終了ログ
        /// </summary>
        /// <param name="i_methodName"></param>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogLocalFunctionEnd(string i_methodName, string i_format = null, params Object[] i_args)
        {
            // Takes the method name as an argument instead of reading it from the stack. The
            // format defaults to null, and unlike the static helpers nothing is echoed to Debug.
            m_logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// メソッド開始ログ
        /// </summary>
        /// <param name="i_methodName"></param>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogLocalFunctionStart(string i_methodName, string i_format = null, params Object[] i_args)
        {
            m_logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 実行時間開始ログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogPerformanceStart(string i_format, params Object[] i_args)
        {
            // The three performance calls forward straight to the logger, with no Debug echo.
            m_logger.LogPerformanceStart(i_format, i_args);
        }

        /// <summary>
        /// 実行時間ログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogPerformance(string i_format, params Object[] i_args)
        {
            m_logger.LogPerformance(i_format, i_args);
        }

        /// <summary>
        /// 実行時間終了ログ
        /// </summary>
        /// <param name="i_format"></param>
        /// <param name="i_args"></param>
        public void LogPerformanceEnd(string i_format, params Object[] i_args)
        {
            m_logger.LogPerformanceEnd(i_format, i_args);
        }

        /// <summary>
        /// ログバッファのフラッシュ
        /// </summary>
        public void LogFlush()
        {
            // Forwards the flush request; this class keeps no buffer of its own.
            m_logger.LogFlush();
        }

        /// <summary>
        /// デバッグ用ログ
        /// </summary>
        public static void Debug(string i_format, params Object[] i_args)
        {
        }

        /// <summary>
        /// デバッグ用ログ
        /// </summary>
        public static void Debug(Object value)
        {
        }

        /// <summary>
        /// デバッグ用ログ
        /// </summary>
        public void Console(string i_format, params Object[] i_args)
        {
            // Uses TextWriter.WriteLine(format, args), so the format must be valid composite
            // formatting or a FormatException is thrown.
            m_con.WriteLine(i_format, i_args);
        }

        /// <summary>
        /// デバッグ用ログ
        /// </summary>
        public void Console(string value)
        {
            m_con.WriteLine(value);
        }

        /// <summary>
        /// デバッグ用ログ
        /// </summary>
        public void Console(Object value)
        {
            m_con.WriteLine(value);
        }

        /// <summary>
        /// DbParameters
        /// </summary>
        /// <param name="i_className"></param>
        /// <param name="i_dbParams"></param>
        public void LogDbParameters(string i_className, DbParameterCollection i_dbParams)
        {
            // The text is built only when level 2 is enabled, so the loop over the parameters
            // costs nothing otherwise.
            if (m_logger.IsLogCommentFlg(2) == true)
            {
                StringBuilder l_sb = new StringBuilder();

                l_sb.Append(i_className + " - ");
                l_sb.Append("DbParameters : ");
                if (i_dbParams != null)
                {
                    foreach (DbParameter l_param in i_dbParams)
                    {
                        // Entries follow one another with no separator. Parameters @id=5 and
                        // @name=abc give "Cls - DbParameters : @id=[5]@name=[abc]", and a null
                        // collection logs only the header. The invariant culture formats numbers
                        // and dates the same on every machine.
                        l_sb.Append(string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}=[{1}]",
                            l_param.ParameterName,
                            l_param.Value));
                    }
                }

                m_logger.LogComment(2, l_sb.ToString());
            }
        }        

        /// <summary>
        /// クラスメソッド
        /// </summary>
        /// <returns></returns>
        public static string GetClassMethodName()
        {
            // Skipping 2 frames steps over this overload and GetClassMethodName(int), landing on
            // the method that called GetClassMethodName().
            return GetClassMethodName(2);
        }

        /// <summary>
        /// クラスメソッド
        /// </summary>
        /// <param name="skipFrames"></param>
        /// <returns></returns>
        public static string GetClassMethodName(int skipFrames)
        {
            // カレントメソッドの2つ外を取る             
            MethodBase l_mbase = (new StackFrame(skipFrames, false)).GetMethod();
            // A skip count deeper than the stack gives no method, so an empty string is returned
            // instead of throwing.
            if (l_mbase == null)
            {
                return "";
            }
            else if (l_mbase.IsStatic == true)
            {
                // Static methods are labelled Type#Method and instance methods Type.Method. A
                // static Foo.Run gives Foo#Run, while an instance Foo.Run gives Foo.Run.
                return l_mbase.ReflectedType.Name + "#" + l_mbase.Name;
            }
            else
            {
                return l_mbase.ReflectedType.Name + "." + l_mbase.Name;
            }
        }

    }
}
