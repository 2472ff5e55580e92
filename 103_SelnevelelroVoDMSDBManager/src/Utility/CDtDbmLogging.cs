/*
 * Wraps one CIwLogger for the module id DMS.DBM behind a lazily created singleton. The static
 * LogFunctionStart and LogFunctionEnd overloads first call GetInstance, because the private
 * constructor is what assigns the static s_logger they write through. They then name their caller
 * from the stack as Class#Method and swallow any error. Instance methods forward to the same
 * logger and also pass the message to Debug, whose overloads write nothing. Console output goes to
 * the writer captured when the instance is built, while LogDbParameters and GetClassMethodName
 * help callers describe commands and methods.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.DBManager.DAO;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// データベースマネージャーが使用するログ機能を提供します。
    /// </summary>
    public class CDtDbmLogging
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        private const String MODULE_ID = "DMS.DBM";

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger;

        /// <summary>
        /// シングルトン対応ロック用オブジェクト
        /// </summary>
        private static Object s_lock = new Object();

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        private static CDtDbmLogging s_instance = null;

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        /// <returns>CDtDbmLogging</returns>
        public static CDtDbmLogging GetInstance()
        {
            // Double-checked locking: once the instance exists, callers skip the lock. The second
            // test inside the lock stops two threads that both saw null from building two
            // instances.
            if (s_instance == null)
            {
                lock (s_lock)
                {
                    if (s_instance == null)
                    {
                        // Construction also sets the static s_logger, so anything using s_logger
                        // directly has to pass through this line first.
                        s_instance = new CDtDbmLogging();
                    }
                }
            }

            return s_instance;
        }

        /// <summary>
        /// Console.Out is read once, when the singleton is built, so a later Console.SetOut does
        /// not redirect the Console methods below.
        /// </summary>
        private TextWriter m_con = System.Console.Out;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDbmLogging()
        {
            s_logger = CIwLogManager.GetLogger(MODULE_ID);
            // Both fields refer to the same logger; instance methods use m_logger and static ones
            // use s_logger.
            m_logger = s_logger;
        }

        /// <summary>
        /// ロギング開始メッセージを出力
        /// </summary>
        public static void LogFunctionStart()
        {
            // The catch below discards any exception, so logging can never make the caller fail;
            // on such an error nothing is logged.
            try
            {
                GetInstance();

                // Frame 0 is this method and frame 1 is its caller, so a call from Foo.Bar logs
                // Foo#Bar. Passing false skips reading file and line information.
                StackFrame callingFrame = new StackFrame(1, false);
                System.Reflection.MethodBase method = callingFrame.GetMethod();
                s_logger.LogFunctionStart(method.ReflectedType.Name + "#" + method.Name, String.Empty);
                Debug("Start " + method.ReflectedType.Name + "#" + method.Name);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// ロギング終了メッセージを出力
        /// </summary>
        public static void LogFunctionEnd()
        {
            try
            {
                GetInstance();

                // Same caller lookup as LogFunctionStart. The End prefix carries extra spaces so
                // it is as wide as Start.
                StackFrame callingFrame = new StackFrame(1, false);
                System.Reflection.MethodBase method = callingFrame.GetMethod();
                s_logger.LogFunctionEnd(method.ReflectedType.Name + "#" + method.Name, String.Empty);
                Debug("End   " + method.ReflectedType.Name + "#" + method.Name);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 指定されたフォーマット文字列および引数を使用して、ロギング開始メッセージを出力します。
        /// </summary>
        /// <param name="format">フォーマット文字列。</param>
        /// <param name="args">出力対象文字列中に存在するフォーマットアイテムのオブジェクト配列。</param>
        public static void LogFunctionStart(String format, params Object[] args)
        {
            try
            {
                GetInstance();

                StackFrame callingFrame = new StackFrame(1, false);
                System.Reflection.MethodBase method = callingFrame.GetMethod();
                // The caller name goes first, and the format and its args are passed on unchanged,
                // so placeholders such as {0} still index into args.
                s_logger.LogFunctionStart(method.ReflectedType.Name + "#" + method.Name, format, args);
                Debug("Start " + method.ReflectedType.Name + "#" + method.Name + " " + format, args);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 指定されたフォーマット文字列および引数を使用して、ロギング終了メッセージを出力します。
        /// </summary>
        /// <param name="format">フォーマット文字列。</param>
        /// <param name="args">出力対象文字列中に存在するフォーマットアイテムのオブジェクト配列。</param>
        public static void LogFunctionEnd(String format, params Object[] args)
        {
            try
            {
                GetInstance();

                StackFrame callingFrame = new StackFrame(1, false);
                System.Reflection.MethodBase method = callingFrame.GetMethod();
                s_logger.LogFunctionEnd(method.ReflectedType.Name + "#" + method.Name, format, args);
                Debug("End   " + method.ReflectedType.Name + "#" + method.Name + " " + format, args);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// ログレベルが有効かどうかを確認する
        /// </summary>
        /// <param name="i_level">ログレベル</param>
        /// <returns>比較結果</returns>
        public Boolean IsLogCommentFlg(UInt32 i_level)
        {
            // Lets callers test a level before building costly messages, as LogDbParameters does
            // with level 2.
            return m_logger.IsLogCommentFlg(i_level);
        }

        /// <summary>
        /// Level指定されたフォーマットと引数によるコメントメッセージをロギングする
        /// </summary>
        /// <param name="i_level">ログのレベルを指定する</param>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">フォーマット対象引数</param>
        public void LogComment(UInt32 i_level, String i_format, params Object[] i_args)
        {
            // Forwards to the logger; the following Debug call writes nothing.
            m_logger.LogComment(i_level, i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数によるInformationログをロギング
        /// </summary>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">引数</param>
        public void LogInformation(String i_format, params Object[] i_args)
        {
            m_logger.LogInformation(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数によるWarningログをロギング
        /// </summary>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">引数</param>
        public void LogWarning(String i_format, params Object[] i_args)
        {
            m_logger.LogWarning(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数によるErrorログをロギング
        /// </summary>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">引数</param>
        public void LogError(String i_format, params Object[] i_args)
        {
            m_logger.LogError(i_format, i_args);
            Debug(i_format, i_args);
        }

        /// <summary>
        /// 指定された例外情報によるErrorログをロギング
        /// </summary>
        /// <param name="i_ex">例外情報</param>
        public void LogErrorException(System.Exception i_ex)
        {
            m_logger.LogErrorException(i_ex);
            Debug(i_ex);
        }

        /// <summary>
        /// 指定されたフォーマットと引数によるExtendsの関数終了ログをロギング
        /// </summary>
        /// <param name="i_methodName">クラスメソッド名。</param>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">フォーマット対象引数</param>
        public void LogLocalFunctionEnd(String i_methodName, String i_format = null, params Object[] i_args)
        {
            // Unlike the level methods above, the local-function and performance methods call no
            // Debug overload. i_format defaults to null here.
            m_logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数によるExtendsの関数開始ログをロギング
        /// </summary>
        /// <param name="i_methodName">クラスメソッド名</param>
        /// <param name="i_format">フォーマット文字列</param>
        /// <param name="i_args">引数</param>
        public void LogLocalFunctionStart(String i_methodName, String i_format = null, params Object[] i_args)
        {
            m_logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数を使用して、パフォーマンスロギング開始メッセージを出力します。
        /// </summary>
        /// <param name="i_format">フォーマット文字列。</param>
        /// <param name="i_args">出力対象文字列中に存在するフォーマットアイテムのオブジェクト配列。</param>
        public void LogPerformanceStart(String i_format, params Object[] i_args)
        {
            m_logger.LogPerformanceStart(i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数を使用して、パフォーマンスロギングメッセージを出力します。
        /// </summary>
        /// <param name="i_format">フォーマット文字列。</param>
        /// <param name="i_args">出力対象文字列中に存在するフォーマットアイテムのオブジェクト配列。</param>
        public void LogPerformance(String i_format, params Object[] i_args)
        {
            m_logger.LogPerformance(i_format, i_args);
        }

        /// <summary>
        /// 指定されたフォーマットと引数を使用して、パフォーマンスロギング終了メッセージを出力します。
        /// </summary>
        /// <param name="i_format">フォーマット文字列。</param>
        /// <param name="i_args">出力対象文字列中に存在するフォーマットアイテムのオブジェクト配列。</param>
        public void LogPerformanceEnd(String i_format, params Object[] i_args)
        {
            m_logger.LogPerformanceEnd(i_format, i_args);
        }

        /// <summary>
        /// このログに、すべてのバッファをクリアさせます。
        /// </summary>
        public void LogFlush()
        {
            m_logger.LogFlush();
        }

        #region Debug 用の処理

        /// <summary>
        /// デバッグ出力用（何も出力しない）
        /// </summary>
        /// <param name="i_format">出力文字列</param>
        /// <param name="i_args">引数</param>
        public static void Debug(String i_format, params Object[] i_args)
        {
        }

        /// <summary>
        /// デバッグ出力用（何も出力しない）
        /// </summary>
        /// <param name="value">出力文字列</param>
        public static void Debug(Object value)
        {
        }
        
        #endregion

        /// <summary>
        /// コンソールに出力する
        /// </summary>
        /// <param name="i_format">文字列</param>
        /// <param name="i_args">引数</param>
        public void Console(String i_format, params Object[] i_args)
        {
            // Writes through the TextWriter captured in m_con; i_format follows String.Format
            // rules with i_args.
            m_con.WriteLine(i_format, i_args);
        }

        /// <summary>
        /// コンソールに出力する
        /// </summary>
        /// <param name="value">値</param>
        public void Console(String value)
        {
            m_con.WriteLine(value);
        }

        /// <summary>
        /// コンソールに出力する
        /// </summary>
        /// <param name="value">値</param>
        public void Console(Object value)
        {
            // An object is written via its ToString; null writes an empty line.
            m_con.WriteLine(value);
        }

        /// <summary>
        /// コマンドのパラメータをログに出力する
        /// </summary>
        /// <param name="i_className">クラス名</param>
        /// <param name="i_dbParams">DBパラメータ情報</param>
        public void LogDbParameters(String i_className, DbParameterCollection i_dbParams)
        {
            // Level 2 is tested first, so the message string is built only when that level is
            // enabled.
            if (m_logger.IsLogCommentFlg(2))
            {
                StringBuilder message = new StringBuilder();
                message.Append(i_className + " - ");
                message.Append("DbParameters : ");
                // A null collection still logs the class name and label, with no entries after
                // them.
                if (i_dbParams != null)
                {
                    foreach (DbParameter dbp in i_dbParams)
                    {
                        // Entries are appended without a separator. For class Foo with @id=5 and
                        // @name=abc the message is Foo - DbParameters : @id=[5]@name=[abc], and a
                        // null value shows as []. InvariantCulture keeps numbers and dates
                        // independent of the machine's culture.
                        message.Append(String.Format(CultureInfo.InvariantCulture,
                            "{0}=[{1}]", dbp.ParameterName, dbp.Value));
                    }
                }
                m_logger.LogComment(2, message.ToString());
            }
        }

        /// <summary>
        /// 呼び出し元メソッドを含むクラスメソッド名の文字列を取得する
        /// </summary>
        /// <returns>クラスメソッド名</returns>
        public static string GetClassMethodName()
        {
            // 2 skips frame 0 (the int overload) and frame 1 (this method), leaving the method
            // that called this overload.
            return GetClassMethodName(2);
        }

        /// <summary>
        /// 呼び出し元メソッドを含むクラスメソッド名の文字列を取得する
        /// </summary>
        /// <param name="skipFrames">スキップするフレーム数</param>
        /// <returns>クラスメソッド名</returns>
        public static string GetClassMethodName(int skipFrames)
        {
            // With skipFrames 1 the int overload names its direct caller. A count past the top of
            // the stack gives a frame with no method.
            StackFrame callingFrame = new StackFrame(skipFrames, false);
            System.Reflection.MethodBase method = callingFrame.GetMethod();
            if (method == null)
            {
                // A missing method becomes an empty string rather than an exception.
                return "";
            }

            // Static methods are joined with # and instance methods with ., e.g. Foo#Create versus
            // Foo.Run. LogFunctionStart and LogFunctionEnd use # in both cases.
            if (method.IsStatic)
            {
                return method.ReflectedType.Name + "#" + method.Name;
            }
            else
            {
                return method.ReflectedType.Name + "." + method.Name;
            }
        }
    }
}
