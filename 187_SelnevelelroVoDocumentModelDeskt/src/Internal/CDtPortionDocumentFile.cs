/*
 * Holds the description of a partial document: paths to a manuscript file and a composition file,
 * a model ID, a composition kind, a list of composition page indexes and a signature-state flag.
 * Save writes the object through CDtXmlSerializer under a PortionDocument root, and Load reads
 * such a file back. As an IDtXmlSerializable, the class writes its six child elements in
 * SerializeXml and reads them by name in DeserializeXml. Reading fails if any of the six is
 * absent. Errors are logged and then rethrown rather than swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using Selnevel.elroVo.DocumentModel.Common;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    /// 部分ドキュメントファイルクラス
    /// </summary>
    internal class CDtPortionDocumentFile : IDtXmlSerializable
    {
        #region Field

        /// <summary>ログ出力に使用するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtPortionDocumentFile";

        /// <summary>
        /// These names are the on-disk element names shared by serialization and deserialization.
        /// Changing one makes previously saved files fail in DeserializeXml with
        /// InvalidDataException.
        /// </summary>
        private const string XML_TAG_ROOT = "PortionDocument";
        private const string XML_TAG_MANUSCRIPT_FILE = "ManuscriptFile";
        private const string XML_TAG_COMPOSITION_FILE = "CompositionFile";
        private const string XML_TAG_MODEL_ID = "ModelId";
        private const string XML_TAG_COMPOSITION_KIND = "CompositionKind";
        private const string XML_TAG_COMPOSITION_INDEX_LIST = "CompositionIndexList";
        /// <summary>
        /// The string value, not the constant's name, is what appears in the file, so the element
        /// is written and read as HasInvalidatedSignatures.
        /// </summary>
        private const string XML_TAG_HAD_INVALIDATED_SIGNATURES = "HasInvalidatedSignatures";
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: AvoidExcessiveComplexity", Justification = "iFix5改修対象外")]
        public CDtPortionDocumentFile()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// 原稿ファイル
        /// </summary>
        public string ManuscriptFile
        {
            // The properties are plain auto-properties with no validation; strings and the list
            // stay null until assigned or deserialized.
            get;
            set;
        }

        /// <summary>
        /// 組成物ファイル
        /// </summary>
        public string CompositionFile
        {
            get;
            set;
        }

        /// <summary>
        /// モデルのID
        /// </summary>
        public string Modelld
        {
            // The property is spelled Modelld, and that spelling is also used in the ToString
            // label.
            get;
            set;
        }

        /// <summary>
        /// 組成物の種別
        /// </summary>
        public DtCompositionKind CompositionKind
        {
            get;
            set;
        }

        /// <summary>
        /// 組成物ページインデックスリスト
        /// </summary>
        public List<int> CompositionIndexList
        {
            // The setter stores the caller's list reference as is, so later changes to that list
            // show through this property.
            get;
            set;
        }

        /// <summary>
        /// 署名状態
        /// </summary>
        public bool HasInvalidatedSignatures
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// XMLをロードする
        /// </summary>
        /// <param name="i_filePath">The file path.</param>
        /// <returns>
        /// ロードした情報
        /// </returns>
        public static CDtPortionDocumentFile Load(string i_filePath)
        {
            // Open reads the file and ToObject converts its root element. The as-cast returns
            // null, instead of throwing, when the result is not a CDtPortionDocumentFile.
            return CDtXmlSerializer.ToObject(CDtXmlSerializer.Open(i_filePath), XML_TAG_ROOT) as CDtPortionDocumentFile;
        }

        /// <summary>
        /// XMLに保存する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        public void Save(string i_filePath)
        {
            var stringBuilder = new StringBuilder();

            // The root element is built from this object.
            stringBuilder.Append(CDtXmlSerializer.ToXml(XML_TAG_ROOT, this));

            // XML用ファイルに保存する
            CDtXmlSerializer.Save(i_filePath, stringBuilder.ToString());
        }

        /// <summary>
        /// 文字列情報出力
        /// </summary>
        /// <returns>要素全ての値の文字列</returns>
        public override string ToString()
        {
            string log = string.Empty;

            try
            {
                var result = new StringBuilder();
                // base is object here, so this prints the fully qualified type name.
                result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                result.AppendFormat(CultureInfo.CurrentCulture, ", ManuscriptFile: {0}", ManuscriptFile);
                result.AppendFormat(CultureInfo.CurrentCulture, ", CompositionFile: {0}", CompositionFile);
                result.AppendFormat(CultureInfo.CurrentCulture, ", Modelld: {0}", Modelld);
                result.AppendFormat(CultureInfo.CurrentCulture, ", CompositionKind: {0}", CompositionKind);
                // List<int> does not override ToString, so this shows the list's type name rather
                // than its indexes.
                result.AppendFormat(CultureInfo.CurrentCulture, ", CompositionIndexList: {0}", CompositionIndexList);
                result.AppendFormat(CultureInfo.CurrentCulture, ", HasInvalidatedSignatures: {0}", HasInvalidatedSignatures);

                log = result.ToString();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            return log;
        }
        #endregion

        #region IDtXmlSerializable メンバ

        /// <summary>
        /// XML化
        /// </summary>
        /// <returns>A XML</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: AvoidExcessiveComplexity", Justification = "iFix5改修対象外")]
        public string SerializeXml()
        {
            StringBuilder retVal = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SerializeXml", null);

                retVal = new StringBuilder();
                // Elements are written in a fixed order. DeserializeXml looks each one up by tag
                // name, so the order only affects how the file looks.
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_MANUSCRIPT_FILE, ManuscriptFile));
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_COMPOSITION_FILE, CompositionFile));
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_MODEL_ID, Modelld));
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_COMPOSITION_KIND, CompositionKind));
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_COMPOSITION_INDEX_LIST, CompositionIndexList));
                retVal.Append(CDtXmlSerializer.ToXml(XML_TAG_HAD_INVALIDATED_SIGNATURES, HasInvalidatedSignatures));
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // A placeholder is logged instead of the generated XML, keeping the log short.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SerializeXml", "Return = {0}", "(...)");
            }

            return retVal != null ? retVal.ToString() : null;
        }

        /// <summary>
        /// XMLからオブジェクトに変換する
        /// </summary>
        /// <param name="i_element">The element.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: AvoidExcessiveComplexity", Justification = "iFix5改修対象外")]
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeserializeXml", "Argument1 = {0}", i_element);

                // Every field follows the same steps: look up the element by tag, throw
                // InvalidDataException if it is null, then cast it to the property type.
                string elementName = XML_TAG_MANUSCRIPT_FILE;
                object element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                        string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                // The cast requires ToObject to return a string. Any other type raises
                // InvalidCastException, which the catch below logs and rethrows.
                ManuscriptFile = (string)element;

                elementName = XML_TAG_COMPOSITION_FILE;
                element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                       string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                CompositionFile = (string)element;

                elementName = XML_TAG_MODEL_ID;
                element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                       string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                // The model ID is required like the file paths; a missing ModelId element stops
                // deserialization here.
                Modelld = (string)element;

                elementName = XML_TAG_COMPOSITION_KIND;
                element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                       string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                // Unboxing succeeds only if ToObject returns a value of the matching boxed enum
                // type.
                CompositionKind = (DtCompositionKind)element;

                elementName = XML_TAG_COMPOSITION_INDEX_LIST;
                element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                       string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                // The list returned by ToObject is stored directly, without a copy.
                CompositionIndexList = (List<int>)element;

                elementName = XML_TAG_HAD_INVALIDATED_SIGNATURES;
                element = CDtXmlSerializer.ToObject(i_element, elementName);
                if (element == null)
                {
                    throw new InvalidDataException(
                       string.Format(CultureInfo.CurrentCulture, LOG_CLASS_NAME + LOG_CLASS_NAME + ".DeserializeXml: Element[{0}]が見つかりませんでした。", elementName));
                }

                // The last required element; reaching the end means all six properties were
                // replaced.
                HasInvalidatedSignatures = (bool)element;
            }
            catch (Exception exception)
            {
                // Properties assigned before the failing element keep their new values. For
                // example, with CompositionKind missing, the two file paths and the model ID are
                // already overwritten when the exception leaves.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // Logs the end of the call whether deserialization succeeded or threw.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeserializeXml");
            }
        }
        #endregion
    }
}
