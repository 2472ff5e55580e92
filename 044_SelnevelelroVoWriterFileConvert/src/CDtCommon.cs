/*
 * Defines the API exception type and the converter's shared constants and helpers. CDtAPIException
 * carries a Windows error code: setting ErrorCode also copies it into the inherited return code,
 * and the code appears in serialized data and in ToString. CDtCommon holds the writer and port
 * names, path limits, wait and access constants, and the print and printto verbs. It also has the
 * extension lists, a verb probe that the application converter uses to decide on printto, and an
 * error logger that prefixes the result name.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.elroVo.Common.Utility;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// 例外クラス
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class CDtAPIException : CIwException
    {
        #region 定数/定型構造体
        /// <summary>
        /// Default message for every constructor that takes no message argument.
        /// </summary>
        private const string MESSAGE = "APIがエラーを返却しました";
        #endregion

        #region プロパティ
        /// <summary>
        /// Backing field, always written through the ErrorCode setter so the inherited return code
        /// stays in step.
        /// </summary>
        private uint _errorCode;

        /// <summary>
        /// Windowsで返却されるエラーコードを取得または設定する。
        /// </summary>
        public uint ErrorCode
        {
            [ExcludeFromCodeCoverage]
            get
            {
                return this._errorCode;
            }
            [ExcludeFromCodeCoverage]
            set
            {
                this._errorCode = value;
                // Convert.ToInt32 throws OverflowException for codes above int.MaxValue, e.g.
                // 0x80000000, so such a code cannot be assigned.
                this._returnCode = Convert.ToInt32(this._errorCode);
            }
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        public CDtAPIException() : base(MESSAGE, "WCM", 3) { }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_errorCode">Windowsで返却されるエラーコードを指定する。</param>
        public CDtAPIException(
            uint i_errorCode) : base(MESSAGE, "WCM")
        {
            // Assigned through the property so the return code is set as well.
            this.ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_exception">内部例外情報を格納する。</param>
        public CDtAPIException(
            Exception i_exception) : base(MESSAGE, i_exception, "WCM", 3) { }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_message">例外メッセージを指定する。</param>
        public CDtAPIException(
            string i_message) : base(i_message, "WCM", 3) { }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_message">例外メッセージを指定する。</param>
        /// <param name="i_errorCode">Windowsで返却されるエラーコードを指定する。</param>
        public CDtAPIException(
            string i_message,
            uint i_errorCode) : base(i_message, "WCM")
        {
            this.ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_message">例外メッセージを指定する。</param>
        /// <param name="i_exception">内部例外情報を格納する。</param>
        public CDtAPIException(
            string i_message,
            Exception i_exception) : base(i_message, i_exception, "WCM", 3) { }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_errorCode">Windowsで返却されるエラーコードを指定する。</param>
        /// <param name="i_exception">内部例外情報を格納する。</param>
        public CDtAPIException(
            uint i_errorCode,
            Exception i_exception)
            : base(MESSAGE, i_exception, "WCM")
        {
            this.ErrorCode = i_errorCode;
        }

        /// <summary>
        /// 例外情報を返却します
        /// </summary>
        /// <param name="info">情報を格納する。</param>
        /// <param name="context">ストリーム情報を格納する。</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // A null info throws ArgumentNullException; otherwise the base data is written first,
            // then _errorCode under its field name.
            if (info != null)
            {
                base.GetObjectData(info, context);
                info.AddValue("_errorCode", this._errorCode);
            }
            else
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// 例外情報を文字列で返却します
        /// </summary>
        /// <returns>例外情報</returns>
        public override string ToString()
        {
            // Appends the numeric error code to the base text, formatted with the current culture.
            return String.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                "Base: {0} ErrorCode: {1}",
                                base.ToString(),
                                this.ErrorCode);
        }
        #endregion
    }    

    /// <summary>
    /// データ操作クラス
    /// </summary>
    internal static class CDtCommon
    {
        #region 定数
        public const string WRITER_NAME = "Selnevel Desktop Document Writer";

        public const string WRITER_PORT = "CPFPort";

        /// <summary>
        /// Source paths may be 260 plus 511, i.e. 771 characters, longer than the 260 allowed for
        /// targets.
        /// </summary>
        internal const int DT_MAX_SOURCE_PATH_LENGTH = 260 + 511;

        internal const int DT_MAX_TARGET_PATH_LENGTH = 260;

        private const int MAX_PATH_LENGTH = 260;

        private const int MAX_DRIVE_LENGTH = 3;

        private const int MAX_DIRECTORY_LENGTH = 256;

        private const int MAX_FILE_NAME_LENGTH = 256;

        private const int MAX_EXTENTION_LENGTH = 256;

        internal const int MAX_COMPUTER_NAME_LENGTH = 15;

        private const uint STANDARD_RIGHTS_READ = 0x00020000u;

        private const uint TOKEN_QUERY = 0x00000008u;

        /// <summary>
        /// Combines 0x00020000 and 0x00000008 into 0x00020008.
        /// </summary>
        internal const uint TOKEN_READ = (STANDARD_RIGHTS_READ | TOKEN_QUERY);

        internal const uint WAIT_OBJECT_0 = ((uint)0x00000000u);

        internal const uint WAIT_INFINITE = 0xFFFFFFFF;

        internal const uint WAIT_ABANDONED = ((uint)0x00000080u);

        /// <summary>
        /// Compared with WaitForSingleObject's return in the application converter to detect the
        /// 60-second timeout.
        /// </summary>
        internal const uint WAIT_TIMEOUT = ((uint)0x00000102u);

        internal const uint STATUS_WAIT_0 = ((uint)0x00000000u);

        /// <summary>
        /// Posted to the launched application's window to ask it to close.
        /// </summary>
        internal const uint WM_CLOSE = 0x0010;

        /// <summary>
        /// print prints to the default printer; printto takes a printer name as its parameter.
        /// </summary>
        internal const string VERB_PRINT = "print";

        internal const string VERB_PRINTTO = "printto";

        /// <summary>
        /// Reports whether a shell verb is registered for the file. It reads the file's verbs
        /// through ProcessStartInfo.Verbs and matches them ignoring case. A match still returns
        /// false when CDtStoreAppFileAssociation.IsAssociatedStoreApp reports the file, and any
        /// exception is logged and yields false.
        /// </summary>
        internal static bool IsAvailableVerb(
            string i_fileName,
            string i_verb)
        {
            bool isAvailableVerb = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1}", i_fileName, i_verb);

                if (!string.IsNullOrEmpty(i_fileName) || !string.IsNullOrEmpty(i_verb))
                {
                    System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                    processStartInfo.FileName = i_fileName;

                    // Verbs come from the file's registered association, so a file with no
                    // association yields no match and the result stays false.
                    if (processStartInfo.Verbs != null)
                    {
                        foreach (string verb in processStartInfo.Verbs)
                        {
                            if (verb.Equals(i_verb, StringComparison.OrdinalIgnoreCase))
                            {
                                if (!CDtStoreAppFileAssociation.IsAssociatedStoreApp(i_fileName))
                                {
                                    isAvailableVerb = true;
                                }
                                // Stops at the first matching verb whether or not the Store-app
                                // check allowed it.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                isAvailableVerb = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isAvailableVerb);
            }

            return isAvailableVerb;
        }

        /// <summary>
        /// Extensions are upper case with their leading dot.
        /// </summary>
        public static readonly string[] NOT_SUPPORT_EXTENSIONS = { ".EXE", ".COM", ".DLL", ".OCX", ".LNK", ".SYS", ".DRV", ".AVI", ".WAV", ".LZH", ".ZIP", ".CAB" };

        /// <summary>
        /// Upper-case extensions with leading dot for print-to-command documents.
        /// </summary>
        public static readonly string[] PRINT_TO_COMMAND_EXTENSIONS = { ".SXC", ".SXD", ".SXG", ".SXI", ".SXM", ".SXW" };

        /// <summary>
        /// Parsing "FFFFFFFF" in base 16 into UInt32 gives 0xFFFFFFFF, the value of WAIT_INFINITE,
        /// so it compares equal to a uint time-out of that value.
        /// </summary>
        internal static uint INFINITE = Convert.ToUInt32("FFFFFFFF", 16);
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// Writes one error line of the form LogDtFcnvConvertError.&lt;result&gt;:&lt;message&gt;,
        /// e.g. "LogDtFcnvConvertError.ApplicationNotFound:" for an empty message.
        /// </summary>
        internal static void LogDtFcnvConvertError(
             DtFileConvertErrorResult i_result, String i_message)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1}", i_result, i_message);
                String log = "LogDtFcnvConvertError." + i_result.ToString();
                CDtDefines.LOGGER.LogError(log + ":" + i_message);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
