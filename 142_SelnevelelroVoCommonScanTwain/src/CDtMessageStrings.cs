/*
 * Singleton that loads message definitions once and turns a message key plus arguments into a
 * ready CDtMessageData. The constructor loads the localized message file first and the original
 * file second into one CDtProperties. Loading keeps the first entry per key, so localized texts
 * win and the original file fills in any keys the localized one lacks. GetPropertyData fetches a
 * copy of the entry and fills its placeholders. It logs rather than throws when the key is
 * missing, the text is empty or formatting fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// 文言情報取得クラス
    /// </summary>
    public sealed class CDtMessageStrings
    {
        #region プライベートメンバ変数

        /// <summary> プロパティファイル置き場</summary>
        private CDtProperties m_messageStrings;

        #endregion


        /// <summary> ロガーオブジェクト </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MST");


        /// <summary>
        /// CDtMessageStrings型のインスタンス
        /// </summary>
        private static readonly CDtMessageStrings s_instance =
                        new CDtMessageStrings();

        /// <summary>
        /// CDtMessageStrings型のインスタンスを取得する
        /// </summary>
        public static CDtMessageStrings Instance
        {
            // The shared instance is created by the static field initializer, so its files are
            // loaded when the class is first used.
            get { return s_instance; }
        }
        /// <summary>
        /// CDtMessageData型の情報を取得するプロパティ
        /// </summary>
        /// <param name="i_key">取得したいプロパティのキー</param>
        /// <param name="args">取得したいプロパティの動的文字列</param>
        /// <returns></returns>
        internal CDtMessageData GetPropertyData(string i_key, params object[] args)
        {
            // Never returns null for a missing key: that case yields an empty CDtMessageData after
            // logging an error.
            try
            {
                // メソッド開始のロギング
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Key={0}", i_key);

                // 指定キーがなかった場合はエラーと出し、空のCDtMessageDataのままreturnする。
                CDtMessageData property = m_messageStrings.GetScanMessageProperty(i_key);
                if (property == null)
                {
                    s_logger.LogError("Message(Key={0}) not found at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    property = new CDtMessageData();
                    return property;
                }

                // Messageが空の場合にエラーを出して、Messageを空にしてreturnする。
                string messageText = property.Message;
                if (string.IsNullOrEmpty(messageText))
                {
                    s_logger.LogError("Message(Key={0}) is empty at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    property.Message = string.Empty;
                    return property;
                }

                //// MG_FLV_0001、MG_SCN_0001は「{0}」を置き換えるのみとする
                if (i_key.Equals("MG_FLV_0001") || i_key.Equals("MG_SCN_0001"))
                {
                    // These two keys only swap the literal {0} for args[0], which must be a
                    // string; any other braces in their text are left as they are, where
                    // string.Format would treat them as format items.
                    property.Message = messageText.Replace(@"{0}", (string)args[0]);
                    return property;
                }

                // 引数にしたがってMessageを作成する（失敗したら元のメッセージそのままを使用して、returnする）
                try
                {
                    // Formats with the current thread culture; for example a text of "Failed
                    // ({0})" with the argument "MST02010" becomes "Failed (MST02010)".
                    property.Message = string.Format(Thread.CurrentThread.CurrentCulture, messageText, args);
                }
                catch (ArgumentNullException exception)
                {
                    s_logger.LogErrorException(exception);
                    s_logger.LogError("Argument(Key={0}) is null at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // The unformatted text is kept, so the shown message has its placeholders
                    // unfilled instead of being empty.
                    property.Message = messageText;
                }
                catch (FormatException exception)
                {
                    s_logger.LogErrorException(exception);
                    s_logger.LogError("Format Error(Key={0}) at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    property.Message = messageText;
                }
                return property;
            }
            finally
            {
                // Runs on every return path, including the early returns for a missing key or
                // empty text.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMessageStrings()
        {
            try
            {
                // Created before any load, so the instance has a store even if both files fail.
                m_messageStrings = new CDtProperties();

                String localizeString = CDtTwainControllerConstants.LocaleFilePath;
                String originalString = CDtTwainControllerConstants.OriginalLocaleFilePath;

                // When both paths name the same file, ignoring case, only the original is read.
                if (!localizeString.Equals(originalString, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        m_messageStrings.loadMessages(localizeString);
                    }
                    catch (Exception exception)
                    {
                        s_logger.LogErrorException(exception);
                        // A failed localized load discards whatever it had added, so the original
                        // file is loaded into a fresh, empty store rather than over a partial one.
                        m_messageStrings = new CDtProperties();
                    }
                }
                // Failures here are caught below and only logged; the singleton then serves
                // whatever entries loaded before the error, and missing keys come back as empty
                // messages.
                m_messageStrings.loadMessages(originalString);
            }
            catch (ArgumentException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (System.Security.SecurityException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (XmlException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (XPathException exception)
            {
                s_logger.LogErrorException(exception);
            }
        }
    }
}
