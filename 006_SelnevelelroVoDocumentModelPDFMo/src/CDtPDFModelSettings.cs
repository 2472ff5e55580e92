/*
 * Reads two on/off flags that control PDF creation, loading them once from a settings file when
 * the class is first used. The static constructor runs once per application domain, before the
 * first access to either property, and calls readSettings. readSettings sets both properties to
 * their defaults and then, if PdfModelSettings.xml exists in the "DocumentModel" common
 * application data folder, reads the file in a single forward pass with XmlTextReader. It
 * remembers the name of the most recent element and applies any following text of exactly "ON" or
 * "OFF" to the property with the same name. Read errors are logged as warnings and not rethrown.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// iWork DTのPDF ModelのSetting値. 静的クラス
    /// </summary>
    public static class CDtPDFModelSettings
    {
        #region Constants

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFModelSettings";

        /// <summary>
        /// 設定ファイル名
        /// </summary>
        private const string SETTINGS_FILE = "PdfModelSettings.xml";

        /// <summary>
        /// Defaults apply when the file is absent, when an element is missing, or when its text is
        /// anything other than exactly "ON" or "OFF". The comparison is case-sensitive, so "on" is
        /// ignored.
        /// </summary>
        private const bool IS_CORRECT_PDF_OF_WRITER_W_DEFAULT = true;
        private const bool IS_INSERT_INTERNALIZE_DEFAULT = false;

        #endregion Constants

        /// <summary>
        /// [プロパティ] PDF作成時にWriterW専用の補正機能をONにするか OFFにするか、設定可能 Get/Set
        /// </summary>
        public static bool IsCorrectPdfOfWriterW
        {
            // The private setter means only readSettings changes the value, and it runs only from
            // the static constructor, so edits to the file after first use are not picked up.
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ] PDF作成時に独立スタンプ（Ver1互換）を埋め込むかどうか、設定可能 Get/Set
        /// </summary>
        public static bool IsInsertInternalize
        {
            get;
            private set;
        }

        /// <summary>
        /// [コンストラクタ] elroVo.DocumentModel.PDFModel.CDtPDFModelSettingsクラスの新しいインスタンスを初期化します。
        /// </summary>
        static CDtPDFModelSettings()
        {
            // An exception that leaves a static constructor makes the type unusable with a
            // TypeInitializationException on every later access. readSettings handles its own
            // errors, so failures reaching this catch come from outside that call, such as the
            // logging calls.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelSettings.CDtPDFModelSettings", null);
                readSettings();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelSettings.CDtPDFModelSettings", null);
            }
        }

        #region PRIVATE メソッド

        /// <summary>
        /// PdfModelSettings.xmlを読み込む
        /// </summary>
        private static void readSettings()
        {
            try
            {
                // Defaults are assigned before the file is touched, so a missing file or a failure
                // partway through still leaves defined values. Values read before a failure are
                // kept.
                IsCorrectPdfOfWriterW = IS_CORRECT_PDF_OF_WRITER_W_DEFAULT;
                IsInsertInternalize = IS_INSERT_INTERNALIZE_DEFAULT;

                // path作成
                var path = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("DocumentModel"), SETTINGS_FILE);

                // The last start-element name is kept and text nodes are matched against it. For
                // example, <IsInsertInternalize>ON</IsInsertInternalize> sets the name, and its
                // text "ON" then sets IsInsertInternalize to true. If an element appears twice,
                // the later text wins.
                string strXmlName = string.Empty;
                if (File.Exists(path))
                {
                    using (var reader = new XmlTextReader(path))
                    {
                        // The DTD is ignored and no resolver is set, so the reader loads no
                        // external DTD or entity resources.
                        reader.DtdProcessing = DtdProcessing.Ignore;
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    strXmlName = reader.Name;
                                    break;

                                case XmlNodeType.Text:
                                    switch (strXmlName)
                                    {
                                        case "IsCorrectPdfOfWriterW":
                                            switch (reader.Value)
                                            {
                                                case "OFF":
                                                    IsCorrectPdfOfWriterW = false;
                                                    break;

                                                case "ON":
                                                    IsCorrectPdfOfWriterW = true;
                                                    break;
                                            }

                                            break;

                                        case "IsInsertInternalize":
                                            switch (reader.Value)
                                            {
                                                case "OFF":
                                                    IsInsertInternalize = false;
                                                    break;

                                                case "ON":
                                                    IsInsertInternalize = true;
                                                    break;
                                            }

                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged as a warning and swallowed so that type initialization
                // continues with the current values.
                CDtDefines.LOGGER.LogWarning(e.ToString());
            }
        }
        #endregion PRIVATE メソッド
    }
}
