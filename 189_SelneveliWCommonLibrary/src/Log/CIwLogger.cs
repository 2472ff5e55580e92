/*
 * Wraps one native logger handle for a module and turns each log call into a native call, tagged
 * with the caller's source file and line when enabled. Most Log* writers take the same path.
 * IniReload first checks this handle's native reload flag and, if it is set, re-reads the
 * debug-window flag and the section level through updataLocalConfig. The write then goes ahead
 * only if CIwLib.s_logInitCount is positive and the category flag decoded from the level is set.
 * getStackTrace then supplies the file and line, and getMessage formats the text and doubles every
 * '%'. The writers catch and drop every exception, so a logging failure never reaches the caller.
 */
namespace Selnevel.iW.Common.Library.Log
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Selnevel.iW.Common.Library.Control;

    /**
     * .NETログ出力用のラッパークラスです。
     */
    [CLSCompliant(false)]
    public class CIwLogger
    {
        #region 定数
        #region ログレベル
        /// <summary>
        ///  ログのレベルを定義
        /// </summary>
        private enum DtDebugLevel : uint
        {
            /// <summary>
            /// エラーレベルドット
            /// </summary> 
            LevelError                  = 0x1u << (int)ShiftBit.Bit31,

            /// <summary>
            /// ワーニングレベルのドット
            /// </summary>
            levelWarning               = 0x1 << (int)ShiftBit.Bit30,

            /// <summary>
            ///  コメントレベルドット
            /// </summary>
            LevelComment               = 0x1 << (int)ShiftBit.Bit29,

            /// <summary>
            ///  関数の開始終了レベル
            /// </summary>
            LevelFunction              = 0x1 << (int)ShiftBit.Bit28,

            /// <summary>
            /// ローカルメッソドの開始終了
            /// </summary>
            LevelLocalFunction         = 0x1 << (int)ShiftBit.Bit27,

            /// <summary>
            ///  例外レベル
            /// </summary>
            LevelException             = 0x1 << (int)ShiftBit.Bit26,

            /// <summary>
            ///  マネージャーレベル
            /// </summary>
            LevelManager               = 0x1 << (int)ShiftBit.Bit25,

            /// <summary>
            /// パフォーマンスの出力レベル
            /// </summary>
            LevelPerformance           = 0x1 << (int)ShiftBit.Bit24,

            /// <summary>
            /// 情報の出力レベル
            /// </summary>
            LevelInformation           = 0x1 << (int)ShiftBit.Bit23
        }

        /// <summary>
        /// ビットシフトリスト
        /// </summary>
        private enum ShiftBit
        {
            /// <summary>
            /// These are the bit positions createOutputMethodsInfo tests with mask and shift; for
            /// example, Bit28 gives 0x10000000, the function-log flag.
            /// </summary>
            Bit23 = 23,
            Bit24 = 24,
            Bit25 = 25,
            Bit26 = 26,
            Bit27 = 27,
            Bit28 = 28,
            Bit29 = 29,
            Bit30 = 30,
            Bit31 = 31,
        }
        #endregion
        /// <summary>
        /// These are the values used for the native per-handle reload flag. IniReload writes
        /// INI_RELOAD_FALSE after it reloads, so a raised flag is acted on once.
        /// </summary>
        private const uint INI_RELOAD_TRUE = 1;
        private const uint INI_RELOAD_FALSE = 0;

        /// <summary>
        /// コメントログ(LogComment)のレベル。1つのビットが1つのレベルです。
        /// 複数のレベルをまとめたマスクはCIwLogLevelにあります。
        /// </summary>
        public static class LogLevel
        {
            /// <summary>
            /// 注意を要するコメント(エラー、警告、処理の要所)
            /// </summary>
            public const uint LEVEL_CAUTION = 0x0001;

            /// <summary>
            /// 通常のコメント
            /// </summary>
            public const uint LOG_LEVEL_MESSAGE = 0x0002;

            /// <summary>
            /// 詳細のコメント
            /// </summary>
            public const uint Low = 0x0004;

            /// <summary>
            /// デバッグ用のコメント
            /// </summary>
            public const uint Debug = 0x0008;
        }

        #region メソッド名の組み立て
        /// <summary>
        /// クラス名とメソッド名の区切り
        /// </summary>
        public const string WORD_DOT = ".";

        /// <summary>
        /// コンストラクタのメソッド名
        /// </summary>
        public const string ConstructorName = ".ctor";

        /// <summary>
        /// クラス名とメソッド名の区切り (インスタンスから参照する呼び出し元向け)
        /// </summary>
        public string CLASS_METHOD_SEPALATOR { get { return WORD_DOT; } }

        /// <summary>
        /// 引数1つのログ書式
        /// </summary>
        public string LogArgFormat { get { return "Argument1 = {0}"; } }

        /// <summary>
        /// 引数2つのログ書式
        /// </summary>
        public string LogArg2Format { get { return "Argument1 = {0} : Argument2 = {1}"; } }
        #endregion
        #endregion
        #region プロパティ

        /// <summary>
        /// ロガーのハンドル
        /// </summary>
        private IntPtr m_handle;

        /// <summary>
        /// モジュールの識別子
        /// </summary>
        private string m_moduleIdentifier;

        /// <summary>
        /// .NETのソースコードの行数を取得するフラグ
        /// </summary>
        /// <returns>true：行番号を取得する false：行番号を取得しない</returns>
        private bool m_isDebugFlg;

        /// <summary>
        /// Logger毎の出力レベルのコントロール
        /// </summary>
        private uint m_outPutLevel;

        /// <summary>
        /// ログを出力するメソッドを示すフラグクラスの実体。
        /// </summary>
        private LogMethodOutputInfo m_outputFlag = new LogMethodOutputInfo();
        #endregion

        #region 初期化

        /// <summary>
        /// Init状態でしか使わないコンストラクタ
        /// </summary>
        internal CIwLogger()
        {
        }

        /// <summary>
        /// Open時のみ使用するコンストラクタ
        /// </summary>
        /// <param name="i_moduleIdentifier">モジュールの識別子</param>
        internal CIwLogger(string i_moduleIdentifier)
        {
            // The handle comes from the native open for this identifier. The configuration is read
            // at once, so the flags are valid for the first log call without waiting for the
            // reload flag.
            m_moduleIdentifier = i_moduleIdentifier;
            m_handle = NativeMethods.IwLibLogger_Open(m_moduleIdentifier);
            this.updataLocalConfig();
        }
        #endregion

        #region public method

        /// <summary>
        /// パフォーマンス情報の出力(開始)
        /// </summary>
        public void LogPerformanceStart(string i_format, params object[] i_args)
        {
            try
            {
                // IniReload runs first, so a configuration change flagged on the native side takes
                // effect on this very call.
                this.IniReload();
                // Performance output needs bit 24 of the section level, decoded into
                // performanceFlg.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.performanceFlg == true)
                {
                    // getStackTrace reads the frame two levels up, which is the code that called
                    // this public method, so it must be called directly from here.
                    StackTraceInfo info = this.getStackTrace();
                    // The prefix is added before formatting, so a format of "load {0}" with 5 is
                    // written as "START: load 5".
                    i_format = "START: " + i_format;
                    NativeMethods.IwLibLogger_Performance(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// パフォーマンス情報の出力(終了)
        /// </summary>
        public void LogPerformanceEnd(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.performanceFlg == true)
                {
                    StackTraceInfo info = getStackTrace();
                    // This mirrors LogPerformanceStart with an "END: " prefix, so a start and end
                    // pair can be matched in the output by their shared text.
                    i_format = "END: " + i_format;
                    NativeMethods.IwLibLogger_Performance(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// パフォーマンス情報の出力
        /// </summary>
        public void LogPerformance(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.performanceFlg == true)
                {
                    StackTraceInfo info = getStackTrace();
                    // With no prefix the caller's text is formatted and written as it stands.
                    NativeMethods.IwLibLogger_Performance(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// パフォーマンス情報の出力(モジュール一覧)
        /// </summary>
        public void LogPerformanceModuleList(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.performanceFlg == true)
                {
                    StackTraceInfo info = getStackTrace();
                    // This reads the modules currently loaded into this process. The count and the
                    // file names below come from this one collection.
                    ProcessModuleCollection modules = Process.GetCurrentProcess().Modules;

                    // The module count goes in front of the caller's format; 42 modules and the
                    // format "boot" give "ModuleCount=42:boot".
                    i_format = string.Format(System.Globalization.CultureInfo.InvariantCulture, "ModuleCount={0}:", modules.Count) + i_format;

                    // モジュール数
                    NativeMethods.IwLibLogger_Performance(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));

                    // プロセス使用モジュールのフルパス
                    int count = 0;
                    // Each module gets its own entry, numbered from 1 and tagged with the caller's
                    // file and line. These entries are written directly, without getMessage, so
                    // '%' in a path is not doubled.
                    foreach (ProcessModule module in modules)
                    {
                        count++;
                        string moduleLog =
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, "Count={0},Module={1}", count, module.FileName);
                        NativeMethods.IwLibLogger_Performance(info.m_fileName, info.m_line, m_handle, moduleLog);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// バッファリングログをフラッシュする
        /// </summary>
        public void LogFlush()
        {
            try
            {
                if (CIwLib.s_logInitCount > 0)
                {
                    if(m_handle!=null)
                    {
                        // Only this logger's handle is flushed, under the same lock the manager
                        // uses for its global flushes. The logger's configuration is re-read
                        // afterwards.
                        lock (CIwLib.s_syncObject)
                        {
                            // 空文字をFlush
                            NativeMethods.IwLibLogger_Flush(null, 0, m_handle);
                                // The reload follows the flush, so a level change made while
                                // output was buffered applies to the next write.
                                this.updataLocalConfig();
                        }                        
                    }                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// コメントレベルのログ出力
        /// </summary>
        /// <param name="i_level">レベル</param>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogComment(uint i_level, string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // The category bit 29 must be set, and the caller's level must share a bit with
                // the low 16 bits of the section level. With a section level of 0x20000003,
                // LOG_LEVEL_MESSAGE (0x0002) passes, while Debug (0x0008) does not.
                if ((CIwLib.s_logInitCount > 0) && (m_outputFlag.commentFlg == true) && IsLogCommentFlg(m_outPutLevel, i_level))
                {
                    StackTraceInfo info = this.getStackTrace();
                    // The caller's comment level is passed on to the native call along with the
                    // text.
                    NativeMethods.IwLibLogger_Comment(info.m_fileName, info.m_line, m_handle, i_level, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 関数の開始用のログ出力
        /// </summary>
        /// <param name="i_methodName">メソッドの名前。System.Runtime.CompilerServices.CallerMemberNameメソッドから取得する</param>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Function start and end share functionFlg (bit 28), so they are switched on and
                // off together.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.functionFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    // The method name is sent apart from the text. When i_format is left null,
                    // getMessage returns null and only the name is logged.
                    NativeMethods.IwLibLogger_FunctionStart(info.m_fileName, info.m_line, m_handle, i_methodName, getMessage(i_format,
                                                         i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 関数の終了用のログ出力
        /// </summary>
        /// <param name="i_methodName">メソッドの名前。System.Runtime.CompilerServices.CallerMemberNameメソッドから取得する</param>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // This is the same flag test as LogFunctionStart, so an end entry is written
                // whenever a start entry would be.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.functionFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_FunctionEnd(info.m_fileName, info.m_line, m_handle, i_methodName, 0, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// エラーログ出力
        /// </summary>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogError(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Error output needs bit 31 of the section level.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.errorFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_Error(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 警告と思われるログを出力する
        /// </summary>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogWarning(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Warning output needs bit 30 of the section level.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.warningFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_Warning(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// システム例外を記録する
        /// </summary>
        /// <param name="i_ex">例外</param>
        public void LogErrorException(Exception i_ex)
        {
            try
            {
                this.IniReload();
                // A null exception is ignored. Exception output needs bit 26 of the section level.
                if (i_ex != null 
                    && CIwLib.s_logInitCount > 0 
                    && m_outputFlag.exceptionFlg == true)
                {
                    // Unlike the other writers, this takes the caller's file and line even when
                    // the debug flag is off.
                    StackTraceInfo info = getExceptionStackTrace();

                    // スタックトレースを含む例外情報文字列を作成する
                    string fullException = new StringBuilder(i_ex.GetType().FullName)
                        .Append(" : ")
                        .Append(i_ex.Message)
                        .Append(" : ")
                        .Append(i_ex.StackTrace)
                        .ToString();

                    // The text has the form "type : message : stack trace". Passing null args
                    // makes getMessage skip string.Format, so braces in the exception text cannot
                    // break formatting; only '%' is doubled.
                    NativeMethods.IwLibLogger_ExError(info.m_fileName, info.m_line, m_handle, getMessage(fullException, null));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ローカルメイン処理のログ出力・開始
        /// </summary>
        /// <param name="i_methodName">メソッドの名前。System.Runtime.CompilerServices.CallerMemberNameメソッドから取得する</param>
        /// <param name="i_format">出力文字列のフォーマット</param> 
        /// <param name="i_args">可変パラメータ</param> 
        public void LogLocalFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Local function start and end use bit 27 (localFunctionFlg), apart from the bit
                // 28 used by LogFunctionStart.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.localFunctionFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_LocalFunctionStart(info.m_fileName, info.m_line, m_handle, i_methodName, getMessage(i_format,
                                                              i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 
        /// ローカルメインの終了に記録する
        /// </summary>
        /// <param name="i_methodName">メソッドの名前。System.Runtime.CompilerServices.CallerMemberNameメソッドから取得する</param>
        /// <param name="i_format">出力文字列のフォーマット</param> 
        /// <param name="i_args">可変パラメータ</param> 
        public void LogLocalFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // This is the same flag test as LogLocalFunctionStart, so the end entry is written
                // whenever the start entry would be.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.localFunctionFlg == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_LocalFunctionEnd(info.m_fileName, info.m_line, m_handle, i_methodName, 0, getMessage(i_format,i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// メッセージ用のログ出力
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_messageResult">メッセージ結果</param>
        /// <param name="i_format">フォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogMessage(string i_messageID, string i_messageResult, string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // IDがnull、リザルトがnullなら何もしない
                if ((CIwLib.s_logInitCount > 0) && i_messageID != null && i_messageResult != null)
                {
                    // No category flag is tested here, so a message depends only on the init count
                    // and a non-null ID and result. The native call gets the line but no file
                    // name.
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_Message(m_handle, info.m_line, i_messageID, i_messageResult, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 情報用のログ出力
        /// </summary>
        /// <param name="i_format">出力文字列のフォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        public void LogInformation(string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Information output needs bit 23 of the section level.
                if ((CIwLib.s_logInitCount > 0) && m_outputFlag.information == true)
                {
                    StackTraceInfo info = this.getStackTrace();
                    NativeMethods.IwLibLogger_Information(info.m_fileName, info.m_line, m_handle, getMessage(i_format, i_args));
                }
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// ライターログ出力
        ///</summary>
        ///<param name="i_commandID">コマンドID</param>
        ///<param name="i_format">フォーマット</param>
        ///<param name="i_args">可変パラメータ</param>
        /// <remarks>
        /// 第3引数以降の可変パラメータ文字列はハッシュコードに変換する
        /// </remarks>
        public void LogCommand(string i_commandID, string i_format = null, params object[] i_args)
        {
            // The short overload always hashes the arguments.
            this.LogCommand(true, i_commandID, i_format, i_args);
        }

        /// <summary>
        /// ライターログ出力
        /// </summary>
        /// <param name="i_toHashCode">可変パラメータをハッシュコードに変換する</param>
        /// <param name="i_commandID">コマンドID</param>
        /// <param name="i_format">フォーマット</param>
        /// <param name="i_args">可変パラメータ</param>
        /// <remarks>
        /// i_toHashCodeがtrueの場合、第3引数以降の可変パラメータ文字列はハッシュコードに変換する
        /// i_toHashCodeがfalseの場合、第3引数以降の可変パラメータは文字列に変換する
        /// </remarks>
        public void LogCommand(bool i_toHashCode, string i_commandID, string i_format, params object[] i_args)
        {
            try
            {
                this.IniReload();
                // Only the init count is checked; no category flag controls command output.
                if ((CIwLib.s_logInitCount > 0))
                {
                    StackTraceInfo info = this.getStackTrace();
                    // With hashing off, the arguments are formatted as they are.
                    if (i_toHashCode == false)
                    {
                        NativeMethods.IwLibLogger_Command(m_handle, info.m_line, i_commandID, getMessage(i_format, i_args));
                    }
                    else
                    {
                        // newArgs stays null when i_args is null, and getMessage then returns the
                        // format with '%' doubled.
                        object[] newArgs = null;
                        if (i_args != null)
                        {
                            newArgs = new object[i_args.Length];
                            for (int ii = 0; ii < i_args.Length; ++ii)
                            {
                                // Null and value-type arguments pass through unchanged, so an int
                                // 7 is written as 7. Of the reference types, null or empty strings
                                // are also kept as they are.
                                if ((null != i_args[ii]) && !i_args[ii].GetType().IsValueType)
                                {
                                    if ((i_args[ii].GetType().Equals(typeof(string))) && (string.IsNullOrEmpty(i_args[ii] as string)))
                                    {
                                        newArgs[ii] = i_args[ii];
                                    }
                                    else
                                    {
                                        // Any other reference argument is replaced by its
                                        // GetHashCode as eight upper-case hex digits. A negative
                                        // hash appears in its two's-complement form, still eight
                                        // digits long.
                                        newArgs[ii] = i_args[ii].GetHashCode().ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                }
                                else
                                {
                                    newArgs[ii] = i_args[ii];
                                }
                            }
                        }
                        NativeMethods.IwLibLogger_Command(m_handle, info.m_line, i_commandID, getMessage(i_format, newArgs));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 渡された文字列のHashCodeを16進数で返却する
        /// </summary>
        /// <param name="i_value">対象文字列</param>
        /// <returns>HexString</returns>
        public static string GetHashString(string i_value)
        {
            // Null or empty input yields string.Empty. Any other string gives the same eight-digit
            // hex form that LogCommand writes for a hashed string argument.
            string hashCodeStrnig = string.Empty;

            if ((string.IsNullOrEmpty(i_value) == false))
            {
                hashCodeStrnig = i_value.GetHashCode().ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
            }

            return hashCodeStrnig;
        }

        /// <summary>
        /// 関数の開始ログが出力されるか (LogFunctionStart と同じ条件)
        /// </summary>
        public bool IsFunctionStartLog
        {
            get
            {
                this.IniReload();
                // This uses the same test as LogFunctionStart, so a caller can check it before
                // building costly arguments.
                return (CIwLib.s_logInitCount > 0) && m_outputFlag.functionFlg;
            }
        }

        /// <summary>
        /// 関数の終了ログが出力されるか (LogFunctionEnd と同じ条件)
        /// </summary>
        public bool IsFunctionEndLog
        {
            get
            {
                this.IniReload();
                // This repeats IsFunctionStartLog, because start and end share the one flag.
                return (CIwLib.s_logInitCount > 0) && m_outputFlag.functionFlg;
            }
        }

        /// <summary>
        /// コメントログが出力されるか確認する
        /// </summary>
        /// <param name="i_commentLevel">コメントレベル</param>
        /// <returns>true:ログが出力される false:ログが出力されない</returns>
        public bool IsLogCommentFlg(uint i_commentLevel)
        {
            // This uses the level cached at the last reload, without calling IniReload. It ignores
            // the comment category flag and the init count, both of which LogComment also checks.
            return IsLogCommentFlg(m_outPutLevel, i_commentLevel);
        }

        /// <summary>
        /// 呼出し元のクラス名を取得する
        /// </summary>
        /// <returns>呼出し元メソッドを宣言しているクラスの名前</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentClassName()
        {
            // Frame 1 is the caller of this method.
            return new StackFrame(1, false).GetMethod().DeclaringType.Name;
        }

        /// <summary>
        /// 呼出し元の「クラス名.メソッド名」を取得する
        /// </summary>
        /// <returns>呼出し元の「クラス名.メソッド名」</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMethodFullName()
        {
            // NoInlining keeps this method as its own frame, so frame 1 is the caller. The result
            // uses the short class name without its namespace, such as "Foo.Run".
            MethodBase method = new StackFrame(1, false).GetMethod();
            return method.DeclaringType.Name + WORD_DOT + method.Name;
        }

        /// <summary>
        /// 呼出し元メソッド名を取得する。指定の必要なし
        /// </summary>
        /// <param name="i_methodName">この引数の設定は不要</param>
        /// <returns>呼出し元のメソッド名</returns>
        public static string GetMethodName([CallerMemberName] string i_methodName = "")
        {
            // C# fills this default with the calling member's name when the argument is omitted,
            // so the method just returns it.
            return i_methodName;
        }

        /// <summary>
        /// 指定したメソッドの名前を取得する
        /// </summary>
        /// <param name="i_method">メソッド</param>
        /// <returns>メソッド名</returns>
        public static string GetMethodName(MethodBase i_method)
        {
            // A null method throws NullReferenceException here; there is no try block.
            return i_method.Name;
        }
        #endregion

        #region private メソッド

        /// <summary>
        /// スタックトレース情報取得メソッド。m_isDebugFlgがfalseなら行番号・ファイル名はブランクが出力される。
        /// </summary>
        /// <returns>スタックトレース情報</returns>
        private StackTraceInfo getStackTrace()
        {
            StackTraceInfo returnInfo;
            if (m_isDebugFlg)
            {
                returnInfo = new StackTraceInfo();
                // Frame 0 is this method, frame 1 the public log method, and frame 2 its caller;
                // any extra helper in between would shift this. GetFileLineNumber returns 0 when
                // no symbol information is available.
                StackFrame stackFrame = new StackFrame(2, true);
                returnInfo.m_line = (uint)stackFrame.GetFileLineNumber();
                returnInfo.m_fileName = stackFrame.GetFileName();
            }
            else
            {
                returnInfo = new StackTraceInfo();
            }
            return returnInfo;
        }

        /// <summary>
        /// スタックトレース情報取得メソッド
        /// 現在のm_isDebugFlg設定に関係なく常にスタックトレース情報を取得する。
        /// </summary>
        /// <returns>スタックトレース情報</returns>
        private static StackTraceInfo getExceptionStackTrace()
        {
            // This is the same frame depth as getStackTrace, but without the debug-flag check.
            StackTraceInfo returnInfo = new StackTraceInfo();

            // スタックトレース情報を取得
            StackFrame stackFrame = new StackFrame(2, true);

            returnInfo.m_line = (uint)stackFrame.GetFileLineNumber();
            returnInfo.m_fileName = stackFrame.GetFileName();

            return returnInfo;
        }

        /// <summary>
        ///  ログメッセージを整形する
        /// </summary>
        /// <param name="i_format">出力文字列のフォーマット</param> 
        /// <param name="i_args">可変パラメータ</param>         
        /// <returns>ログメッセージ</returns>
        private static string getMessage(string i_format, object[] i_args)
        {
            // A null format is returned as null, and any arguments are ignored.
            if (i_format == null)
            {
                return i_format;
            }
            // Without arguments the format never goes through string.Format, so literal braces
            // survive; "a{b}50%" becomes "a{b}50%%".
            if ((i_args == null) || (i_args.Length == 0))
            {
                // 文字列を整形して、"%"を"%%"に置き換える
                return i_format.Replace("%", "%%");
            }
            // With arguments, "{0}%" and 3 give "3%%". A format that does not match its arguments
            // falls back to the raw format with '%' doubled, instead of throwing.
            try
            {
                // 文字列を整形して、"%"を"%%"に置き換える
                return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                     i_format, i_args).Replace("%", "%%");
            }
            catch (Exception)
            {
                // 文字列を整形して、"%"を"%%"に置き換える
                return i_format.Replace("%", "%%");
            }
        }

        /// <summary>
        /// ログが出力されるDLLの検索結果から出力先を判断するフラグを作成
        /// </summary>
        /// <param name="i_outPutLevel">ログが出力されるDLLの検索結果(uint型)</param>
        internal static LogMethodOutputInfo createOutputMethodsInfo(uint i_outPutLevel)
        {
            // Every flag starts false, so a mode of 0 turns off all category output whatever the
            // level is.
            LogMethodOutputInfo tmpMethodOutputLevel = new LogMethodOutputInfo();

            // This also refreshes the shared CIwLib.s_outPutMode as a side effect, for every
            // logger that reloads.
            CIwLib.s_outPutMode = NativeMethods.IwLibLogger_GetLogMode();
            if(CIwLib.s_outPutMode != 0 )
            {
                // Each category is one high bit. A level of 0x90000001 sets errorFlg (bit 31) and
                // functionFlg (bit 28) and nothing else, while its low 16 bits are left for the
                // comment levels.
                tmpMethodOutputLevel.errorFlg =                   (((i_outPutLevel & 0x80000000) >> 31) == 1) ? true : false;
                tmpMethodOutputLevel.warningFlg =                 (((i_outPutLevel & 0x40000000) >> 30) == 1) ? true : false;
                tmpMethodOutputLevel.commentFlg =                 (((i_outPutLevel & 0x20000000) >> 29) == 1) ? true : false;
                tmpMethodOutputLevel.functionFlg =                (((i_outPutLevel & 0x10000000) >> 28) == 1) ? true : false;
                tmpMethodOutputLevel.localFunctionFlg =           (((i_outPutLevel & 0x08000000) >> 27) == 1) ? true : false;
                tmpMethodOutputLevel.exceptionFlg =               (((i_outPutLevel & 0x04000000) >> 26) == 1) ? true : false;
                tmpMethodOutputLevel.performanceFlg =             (((i_outPutLevel & 0x01000000) >> 24) == 1) ? true : false;
                tmpMethodOutputLevel.information =                 (((i_outPutLevel & 0x00800000) >> 23) == 1) ? true : false;
            }

            return tmpMethodOutputLevel;
        }

        /// <summary>
        /// コメントログが出力されるか確認する
        /// </summary>
        /// <param name="i_outPutLevel">ロガーオブジェクトの出力レベル情報</param>
        /// <param name="i_commentLevel">コメントレベル</param>
        /// <returns>true:ログが出力される false:ログが出力されない</returns>
        internal static bool IsLogCommentFlg(uint i_outPutLevel, uint i_commentLevel)
        {
            // Only the low 16 bits hold comment levels. A mask such as LEVEL_CAUTION | Low
            // (0x0005) returns true if either level is enabled.
            return ((i_outPutLevel & 0xffff) & i_commentLevel) != 0;
        }

        /// <summary>
        /// 各モジュール毎のiw_lib側の設定を、ローカルに設定する
        /// </summary>
        internal void updataLocalConfig()
        {
            // The debug-window flag decides whether getStackTrace captures file and line. Only a
            // native value of 1 counts as on.
            m_isDebugFlg = (NativeMethods.IwLibLogger_GetDebugWindowOutputFlg(m_handle) == 1);

            m_outPutLevel = NativeMethods.IwLibLogger_GetSectionLevel(m_handle);

            // The flag object is rebuilt from the new level and replaced, rather than edited field
            // by field.
            this.m_outputFlag = createOutputMethodsInfo(m_outPutLevel);
        }

        /// <summary>
        /// ログハンドルを明示的にクローズする
        /// </summary>
        internal void closeLogHandle()
        {
            NativeMethods.IwLibLogger_Close(m_handle);
            // Zeroing the field keeps the closed handle value from staying in this logger.
            m_handle = IntPtr.Zero;
        }

        /// <summary>
        /// ログの設定を更新する
        /// </summary>
        internal void IniReload()
        {
            // A normal reload happens only when the native flag asks for it.
            IniReload(false);
        }

        /// <summary>
        /// ログの設定を更新する
        /// ※フラグがONの時にしか設定を更新しないと、
        /// ※CIwLogger.CIwLogger();
        /// ※CIwLogger.LogErrorException(ex);
        /// と呼び出した場合に設定を更新できない、
        /// ※またCIwLogger.CIwLogger();の前に他のDLLでCIwLogger.CIwLogger();を呼んでトレースログを
        /// 出力している場合、ログ設定が更新されていない状態でLogErrorExceptionを呼び出してしまうので
        /// ※引数を設けてinitで新規作成した場合は強制更新するようにした
        /// <param name="forceIniReload">ログ設定を強制更新するかどうか</param>
        /// </summary>
        public void IniReload(bool forceIniReload)
        {
            try
            {
                // A forced reload always re-reads the configuration and clears the native flag,
                // whatever the flag's current value.
                if( forceIniReload == true)
                {
                    // 強制更新する
                    this.updataLocalConfig();
                    NativeMethods.IwLibLogger_SetIniReloadFlg(this.m_handle, CIwLogger.INI_RELOAD_FALSE);
                }
                else
                {
                    // Otherwise the configuration is reloaded only when this handle's native flag
                    // is 1. Clearing it afterwards makes the following calls skip the reload until
                    // the flag is raised again.
                    if (NativeMethods.IwLibLogger_GetIniReloadFlg(this.m_handle) == 1)
                    {
                        // トレースログ設定に更新があったらコンフィグファイルを読み取る
                        this.updataLocalConfig();

                        // フラグをfalseに更新する
                        NativeMethods.IwLibLogger_SetIniReloadFlg(this.m_handle, CIwLogger.INI_RELOAD_FALSE);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 内部クラス定義
        /// <summary>
        /// スタックフレーム情報
        /// </summary>
        private class StackTraceInfo
        {
            /// <summary>
            /// ファイル名
            /// </summary>
            internal string m_fileName;

            /// <summary>
            /// 対象の行数
            /// </summary>
            internal uint m_line;
        }

        /// <summary>
        /// ログを出力するメソッドを示すフラグクラス。
        /// </summary>
        internal class LogMethodOutputInfo
        {
            /// <summary>
            /// エラーログ出力のフラグ。trueならエラーを出力する。
            /// </summary>
            internal bool errorFlg;

            /// <summary>
            /// 警告ログ出力のフラグ。trueなら警告を出力する。
            /// </summary>
            internal bool warningFlg;

            /// <summary>
            /// コメントログ出力のフラグ。trueならコメントを出力する。
            /// </summary>
            internal bool commentFlg;

            /// <summary>
            /// 関数ログ出力のフラグ。trueなら関数開始・終了を出力する。
            /// </summary>
            internal bool functionFlg;

            /// <summary>
            /// ローカル関数ログ出力のフラグ。trueならローカル関数開始・終了を出力する。
            /// </summary>
            internal bool localFunctionFlg;

            /// <summary>
            /// 例外ログ出力のフラグ。trueなら例外を出力する。
            /// </summary>
            internal bool exceptionFlg;

            /// <summary>
            /// パフォーマンスログ出力のフラグ。trueならパフォーマンスを出力する。
            /// </summary>
            internal bool performanceFlg;

            /// <summary>
            /// 情報ログ出力のフラグ。trueなら情報を出力する。
            /// </summary>
            internal bool information;
        }
        #endregion
    }
}
