namespace Selnevel.elroVo.DMS.Therefore
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// ログを記録する静的クラスです。
    /// </summary>
    [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP0100:AdvancedNamingRules", Justification = "Okay.")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Check Later.")]
    internal class CDtLogging
    {
        /// <summary>
        /// 通常の時に使われるコメントログレベル値定数です。
        /// </summary>
        private const uint NORMAL_COMMENTLOG_LEVEL = 2;

        /// <summary>
        /// log の実体です。
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// object to lock
        /// </summary>
        private static object s_sync = new object();

        /// <summary>
        /// インスタンスが生成されないように privateメソッドをもちます。
        /// </summary>
        private CDtLogging()
        {
        }

        /// <summary>
        /// Gets logger.
        /// </summary>
        /// <value>Get logger.</value>
        private static CIwLogger logger
        {
            get
            {
                // The lock makes concurrent first calls create only one logger.
                lock (s_sync)
                {
                        // 遅延初期化します。
                        if (s_logger == null)
                        {
                            s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
                        }
                }

                return s_logger;
            }
        }

        #region public methods

        /// <summary>
        /// 関数開始開始フラグを出力します。
        /// </summary>
        /// <param name="i_methodName">メソッド名</param>
        /// <param name="i_format">Format string for after i_methodName.</param>
        /// <param name="i_args">Arguments for i_format.</param>
        public static void LogFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 関数終了フラグを出力します。
        /// </summary>
        /// <param name="i_methodName">メソッド名</param>
        /// <param name="i_format">Format string for after i_methodName.</param>
        /// <param name="i_args">Arguments for i_format.</param>
        public static void LogFunctionEnd(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// コメントログを出力します。
        /// </summary>
        /// <param name="i_format">Format string.</param>
        /// <param name="i_args">Arguments for i_format.</param>
        public static void LogComment(string i_format, params object[] i_args)
        {
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// エラーコメントログを出力します。
        /// </summary>
        /// <param name="i_classType">logger を利用するメインクラスの型</param>
        /// <param name="i_message">Message to output.</param>
        /// <param name="i_sequenceNumber">用途ごとに設定してあるシーケンス番号</param>
        /// <returns>メッセージと共に表示するエラー番号を返します。</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "i_classType cannot be null.")]
        public static uint LogErrorComment(Type i_classType, string i_message, uint i_sequenceNumber)
        {
            uint sequenceNumber = i_sequenceNumber;
            // The sequence must fit in one byte; example: 300 becomes 0, while 1 stays 1.
            if (sequenceNumber > 255)
            {
                sequenceNumber = 0;
            }

            // include exception error:
            uint errorId = getErrorId(i_classType);
            // The sequence number is merged into the low bits of the class error id. With no class
            // id attribute the id is uint.MaxValue, so the result stays 0xffffffff whatever the
            // sequence.
            errorId |= sequenceNumber;

            // Error comments use level 1, while ordinary comments use level 2. The id is printed
            // as eight hex digits, for example 0xffffffff.
            logger.LogComment(1u, "SP AccessInfo Plugin Error ID:0x{0:x8}, Message:{1}", errorId, i_message);

            return errorId;
        }

        /// <summary>
        /// エラーログを出力します。
        /// </summary>
        /// <param name="i_ex">例外オブジェクト</param>
        public static void LogErrorException(Exception i_ex)
        {
            logger.LogErrorException(i_ex);
        }
        #endregion

        #region private metods

        /// <summary>
        /// エラー ID を作成します。
        /// </summary>
        /// <param name="i_classType">logger を利用するメインクラスの型</param>
        /// <returns>エラー ID</returns>
        private static uint getErrorId(Type i_classType)
        {
            // uint.MaxValue is returned when the type has no CDtClassIdAttribute.
            uint errorId = uint.MaxValue;
            foreach (var att in Attribute.GetCustomAttributes(i_classType, typeof(CDtClassIdAttribute)))
            {
                var classIdAtt = att as CDtClassIdAttribute;
                if (classIdAtt != null)
                {
                    // The first class id attribute found decides the error id.
                    return classIdAtt.ErrorId;
                }
            }

            return errorId;
        }

        #endregion
    }
}
