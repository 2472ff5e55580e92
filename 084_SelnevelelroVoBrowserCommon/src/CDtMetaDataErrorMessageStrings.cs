/*
 * Loads localized metadata error message formats from an XML file in the common localize folder
 * into a key-to-format dictionary, and formats them on request. The single instance is created on
 * first read of Instance, and its constructor reads the whole file at once; later lookups touch
 * only the dictionary. GetErrorMessage looks up a key and fills its format with the given
 * arguments under the current thread culture. When the key is missing or formatting fails, it logs
 * the problem and returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /*! 
     *  \brief メタデータエラーメッセージリソース管理用クラス
     * 
     * シングルトンパターン
     */
    /// <summary>
    /// メタデータエラーメッセージリソース管理用クラス
    /// シングルトンパターン
    /// </summary>
    /// <seealso cref="File App/Common/UserData/Localize/ja/MetaDataErrorMessageStrings.xml"/>
    public sealed class CDtMetaDataErrorMessageStrings
    {
        /* [Protect Methods and Variables] */
        /*! \brief LocalizeフォルダのXMLファイルのパス
         * パスの値はCIwAppEnvironment.GetCommonAppDataPath(@"Common", LocaleType.Current);
         * + Path.DirectorySeparatorCharです。
         */
        static readonly string LOCALIZE_XML_DATA_FOLDER_PATH
            = CIwAppEnvironment.GetCommonAppDataPath(@"Common", LocaleType.Current) + Path.DirectorySeparatorChar;

        /*! \brief MetaDataErrorMessageStrings.xml
         * ファイル名のみを定義しています
         */
        public const string ERROR_MESSAGE_STRINGS_XML_FILE_NAME = @"MetaDataErrorMessageStrings.xml";

        /*! \brief xml属性名
         * 
         */
        public const string ERROR_MESSAGE_XMLATTRIBUTE_UID = @"x:Uid";

        /*! \brief インスタンス
         * シングルトンパターン
         */
        private static CDtMetaDataErrorMessageStrings s_instance
            = null;

        /*! \brief キーに対するエラー文字列の辞書
         * 
         */
        private Dictionary<string, string> m_messages;

        /* [Accessor] */
        /*! \brief インスタンス
        * シングルトンパターン
        */
        public static CDtMetaDataErrorMessageStrings Instance
        {
            get
            {
                // The instance is created lazily on first access and then reused for the life of
                // the process.
                if (s_instance == null)
                {
                    // If the constructor throws, nothing is assigned. The exception reaches the
                    // caller of Instance, and the next read tries to load again.
                    s_instance = new CDtMetaDataErrorMessageStrings();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// シングルトンパターン
        /// </summary>
        /// <exception cref="ArgumentException">
        ///目的 path 空の文字列 ("")、または NULL を含む
        ///</exception>

        /// <exception cref="IOException">
        ///発生する可能性のある例外の種類は次のとおりです。PathTooLongException (mscorlib のバージョン 4.0 以降で使用できます)、IOException
        ///</exception>

        /// <exception cref="NotSupportedException">
        ///発生する可能性のある例外の種類は次のとおりです。PathTooLongException (mscorlib のバージョン 4.0 以降で使用できます)
        ///</exception>
        /// <exception cref="SecurityException">
        ///呼び出し元に、パスを読み取るための正しいアクセス許可がありません。サポートされているすべてのオペレーティング システムでこの例外がスローされます。  (2.0 までのアセンブリ バージョン)。Windows NT を使用している場合、呼び出し元に、ファイルを格納しているフォルダを検証する権限を与えることで、この問題は回避できます。
        ///</exception>
        /// <exception cref="UnauthorizedAccessException">
        ///パスが正しい形式ではない。
        ///</exception>
        /// <exception cref="XmlException">
        ///XMLの解析エラー</exception>
        private CDtMetaDataErrorMessageStrings()
        {
            try
            {
                // The dictionary is created before loading so it exists for the loader to fill.
                this.m_messages = new Dictionary<string, string>();

                // The folder path already ends with a directory separator, so the file name is
                // appended directly.
                string configFilePath = LOCALIZE_XML_DATA_FOLDER_PATH + ERROR_MESSAGE_STRINGS_XML_FILE_NAME;

                //設定データの読み込み
                this.loadMetaDataErrorMessages(configFilePath);
            }
            catch (ArgumentException e)
            {
                // Each handler logs and rethrows the same exception with its stack intact.
                // Exception types not listed here are not logged and propagate unchanged.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (NotSupportedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (SecurityException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (XmlException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// エラーメッセージの取得
        /// フォーマット対応
        /// </summary>
        public string GetErrorMessage(string i_key, params Object[] args)
        {
            string format = null;
            // A missing key leaves format null and leads to the logged not-found branch.
            if (this.m_messages.ContainsKey(i_key))
            {
                format = this.m_messages[i_key];
            }

            if (format == null)
            {
                CDtDefines.Logger.LogError("Error Message(Key={0}) not found at {1}.",
                                           i_key,
                                           MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                           + MethodBase.GetCurrentMethod().Name);

                // Callers get an empty string, not null or an exception, for an unknown key.
                return "";
            }
            else
            {
                string errorMessage = "";
                try
                {
                    // For example, a stored format '{0} is too long' with the argument 'Title'
                    // gives 'Title is too long'. Formatting uses the current thread culture, so
                    // numbers and dates follow that culture.
                    errorMessage = string.Format(Thread.CurrentThread.CurrentCulture, format, args);
                }
                catch (ArgumentNullException e)
                {
                    // Format errors are logged and swallowed, and errorMessage keeps its empty
                    // initial value.
                    CDtDefines.Logger.LogErrorException(e);
                    CDtDefines.Logger.LogError("Argument(Key={0}) is null at {1}.",
                                               i_key,
                                               MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                               + MethodBase.GetCurrentMethod().Name);

                }
                catch (FormatException e)
                {
                    // Raised, for example, when the format refers to {1} but only one argument was
                    // passed.
                    CDtDefines.Logger.LogErrorException(e);
                    CDtDefines.Logger.LogError("Format Error(Key={0}) at {1}.",
                                               i_key,
                                               MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                               + MethodBase.GetCurrentMethod().Name);
                }
                return errorMessage;
            }

        }

        /// <summary>
        /// 設定データをファイルから読み込む
        /// 中身はメタデータエラーメッセージデータ
        /// MetaDataErrorMessageStrings.xml
        /// </summary>
        private void loadMetaDataErrorMessages(string i_errorFilePath)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // Fills xmlDocument from the file; it is passed by ref so the loader may replace the
            // instance.
            CDtXmlFileAccess.Load(ref xmlDocument, i_errorFilePath, false);

            XmlNode parentNode = xmlDocument.DocumentElement;

            // Without a root element nothing is loaded and the dictionary stays empty, so every
            // lookup returns an empty string.
            if (parentNode != null)
            {
                XmlNodeList childNodeList = parentNode.ChildNodes;

                foreach (XmlNode childNode in childNodeList)
                {
                    // Only direct children of the root are read. Each is keyed by its x:Uid
                    // attribute, and its text content is the format.
                    XmlNode codeAttribute = childNode.Attributes.GetNamedItem(CDtMetaDataErrorMessageStrings.ERROR_MESSAGE_XMLATTRIBUTE_UID);
                    string value = childNode.InnerText;

                    if (codeAttribute != null && value != null)
                    {
                        // On a duplicate key the first entry in the file wins and later ones are
                        // skipped, since Dictionary.Add would throw on a repeated key.
                        if (!this.m_messages.ContainsKey(codeAttribute.Value))
                        {
                            this.m_messages.Add(codeAttribute.Value, value);
                        }
                    }
                }
            }
        }
    }
}
