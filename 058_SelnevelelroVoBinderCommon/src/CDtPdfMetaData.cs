/*
 * Supplies PDF author and creator values that are read once, through the static constructor, when
 * the type is first used. Defaults are set first: the author is the current user name and the
 * creator is a fixed product string. If a settings XML file exists in the component's local
 * application data folder, the text of an Author element in it replaces the default author. Any
 * failure while reading is swallowed, so callers get either the defaults or whatever was read
 * before the failure.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// PDFメタデータ情報を開くクラス。
    /// </summary>
    public static class CDtPdfMetaData
    {
        #region 定数
        /// <summary>
        /// File name that read appends to the component's local application data path.
        /// </summary>
        private const string SETTINGS_FILE = "PdfPropertySettings.xml";
        /// <summary>
        /// Of these keys, only KEY_AUTHOR is matched against the settings file; the others are only
        /// exposed as constants here.
        /// </summary>
        public const string KEY_TITLE = "Title";
        public const string KEY_AUTHOR = "Author";
        public const string KEY_CREATOR = "Creator";
        public const string KEY_PRODUCER = "Producer";
        private const string VALUE_CREATOR = "Selnevel Desktop";
        #endregion

        #region プロパティ
        /// <summary>
        /// Author:作者
        /// </summary>
        public static string Author { get; private set; }

        /// <summary>
        /// Cretaor:作成者
        /// </summary>
        public static string Creator { get; private set; }
        #endregion

        /// <summary>
        /// 静的コンストラクタ。
        /// </summary>
        static CDtPdfMetaData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfMetaData." + MethodBase.GetCurrentMethod().Name);
                // Runs once per application domain. Because read catches its own errors,
                // exceptions that reach the catch below come from logging, and rethrowing them
                // from a static constructor makes the type fail to initialize.
                read();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfMetaData." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 設定情報の読み込み
        /// <summary>
        /// 設定情報を読み出す。
        /// </summary>
        private static void read()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPdfMetaData."+MethodBase.GetCurrentMethod().Name);

                // デフォルトの設定（xmlがない/xmlが読めないときの値）
                Author = Environment.UserName;
                // Creator is set only here, so the settings file cannot change it.
                Creator = VALUE_CREATOR;

                string path = String.Format(
                     CultureInfo.InvariantCulture,
                     "{0}\\{1}",
                     CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral),
                     SETTINGS_FILE);
                // Holds the name of the most recent start tag. It is not cleared at end tags, so
                // each text node is matched to the last element opened before it.
                string element = string.Empty;
                if (File.Exists(path))
                {
                    using (XmlTextReader reader = CDtXmlSerializer.Read(path, false))
                    {
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    element = reader.Name;
                                    break;

                                case XmlNodeType.Text:
                                    switch (element)
                                    {
                                        // If several Author elements hold text, the last one read
                                        // wins; for example, Author entries "A" and then "B" leave
                                        // Author as "B". An empty Author element produces no text
                                        // node, so the default value stays.
                                        case KEY_AUTHOR:
                                            Author = reader.Value;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // このクラスで例外がでるときには、デフォルトの値が設定される。
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPdfMetaData."+MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
