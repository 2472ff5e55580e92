/*
 * Loads, checks, fills in and saves metadata XML documents whose file names end in ".iwc".
 * LoadMetaData and SaveMetaData share one path. The document is parsed and validated against an
 * embedded XSD, then checkSchema checks it against the restriction rules from GetMetaDataRestrict,
 * and only then is it wrapped in a CDtMetaDataInfo or written back to disk. checkSchema both
 * checks and edits the document: a missing optional element or attribute is inserted with a
 * default, and each rule broken becomes a CDtMetaDataException built by createMetaDataException
 * with a numbered error code. The restriction data and the time-out day count are read once into
 * static fields and reused by every later call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// MetaDataのXML構造を扱うユーティリティクラス
    /// </summary>
    public static class CDtMetaDataUtility
    {
        #region MetaData Tag

        /// <summary>
        /// メタデータ拡張子
        /// </summary>
        public const string METADATA_EXTENSION = "iwc";

        /// <summary>
        /// MetaDataノードの名前
        /// </summary>
        public const string ELEMENT_METADATA = "MetaData";

        /// <summary>
        /// MetaDataノードのTransferTypeノードの名前
        /// </summary>
        public const string ELEMENT_TRANSFER_TYPE = "TransferType";

        /// <summary>
        /// MetaDataノードのVersionノードの名前
        /// </summary>
        public const string ELEMENT_VERSION = "Version";

        /// <summary>
        /// MetaDataノードのDocumentIDノードの名前
        /// </summary>
        public const string ELEMENT_DOCUMENT_ID = "DocumentID";

        /// <summary>
        /// MetaDataノードのCreatedDateノードの名前
        /// </summary>
        public const string ELEMENT_CREATED_DATA = "CreatedDate";

        /// <summary>
        /// MetaDataノードのTimeOutDateノードの名前
        /// </summary>
        public const string ELEMENT_TIME_OUT_DATA = "TimeOutDate";

        /// <summary>
        /// MetaDataノードのDocumentPathノードの名前
        /// </summary>
        public const string ELEMENT_DOCUMENT_PATH = "DocumentPath";

        /// <summary>
        /// MetaDataノードのConvertノードの名前
        /// </summary>
        public const string ELEMENT_CONVERT = "Convert";

        /// <summary>
        /// MetaDataノードのConvertノードのVert値:original名前
        /// </summary>
        public const string CONVERT_VALUE_ORIGINAL = "original";

        /// <summary>
        /// MetaDataノードのConvertノードのVert値: pdf名前
        /// </summary>
        public const string CONVERT_VALUE_PDF = "pdf";

        /// <summary>
        /// MetaDataノードのConvertノードの属性:Type名前
        /// </summary>
        public const string CONVERT_ATTRIBUTE_TYPE_PRE = "pre";

        /// <summary>
        /// MetaDataノードのConvertノードの属性:Type名前
        /// </summary>
        public const string CONVERT_ATTRIBUTE_TYPE_POST = "post";

        /// <summary>
        /// MetaDataノードのDocumentNameノードの名前
        /// </summary>
        public const string ELEMENT_DOCUMENT_NAME = "DocumentName";

        /// <summary>
        /// MetaDataノードのCircularCommentノードの名前
        /// </summary>
        public const string ELEMENT_CIRCULAR_COMMENT = "CircularComment";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの名前
        /// </summary>
        public const string ELEMENT_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのNameノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_NAME = "Name";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのValueノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_VALUE = "Value";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのTypeノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_TYPE = "Type";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのDisplayNameノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME = "DisplayName";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのVisibleノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_VISIBLE = "Visible";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのEditableノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_EDITABLE = "Editable";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのRequiredノードの名前
        /// </summary>
        public const string PROPERTY_DESCRIPTIONS_ELEMENT_REQUIRED = "Required";


        /// <summary>
        /// 属性名: Type
        /// </summary>
        public const string ATTRIBUTE_NAME_TYPE = "Type";

        /// <summary>
        /// Typeの属性名: Multiple
        /// </summary>
        public const string ATTRIBUTE_NAME_MULTIPLE = "Multiple";

        /// <summary>
        /// Typeの属性名: DateOnly
        /// </summary>
        public const string ATTRIBUTE_NAME_DATE_ONLY = "DateOnly";

        /// <summary>
        /// Typeの属性名: MaxLength
        /// </summary>
        public const string ATTRIBUTE_NAME_MAX_LENGTH = "MaxLength";

        /// <summary>
        /// Typeの属性名: DecimalCount
        /// </summary>
        public const string ATTRIBUTE_NAME_DECIMAL_COUNT = "DecimalCount";

        /// <summary>
        /// Typeの属性名: MaxValue
        /// </summary>
        public const string ATTRIBUTE_NAME_MAX_VALUE = "MaxValue";

        /// <summary>
        /// Typeの属性名: MinValue
        /// </summary>
        public const string ATTRIBUTE_NAME_MIN_VALUE = "MinValue";

        /// <summary>
        /// MetaDataノードのPropertyDescriptionsノードの子ノードのTypeノードの値: System.String
        /// </summary>
        public const string TYPE_SYSTEM_STRING = "System.String";

        /// <summary>
        /// Typeノードの値: System.DateTime
        /// </summary>
        public const string TYPE_SYSTEM_DATETIME = "System.DateTime";

        /// <summary>
        /// Typeノードの値: System.Double
        /// </summary>
        public const string TYPE_SYSTEM_DOUBLE = "System.Double";

        /// <summary>
        /// Typeノードの値: System.Boolean
        /// </summary>
        public const string TYPE_SYSTEM_BOOLEAN = "System.Boolean";

        /// <summary>
        /// Typeノードの値: System.Decimal
        /// </summary>
        public const string TYPE_SYSTEM_DECIMAL = "System.Decimal";

        /// <summary>
        /// Typeの属性(MaxLength)のデフォルト値
        /// </summary>
        public const string DEFAULT_MAX_LENGTH = "15";

        /// <summary>
        /// Typeの属性(DecimalCount)のデフォルト値
        /// </summary>
        public const string DEFAULT_DECIMAL_COUNT = "2";

        #endregion

        #region Fields

        /// <summary>
        /// MetaDataの制約情報
        /// </summary>
        private static CDtRestrictData s_metaDataRestrict;

        /// <summary>
        /// 回収期限の有効日数
        /// </summary>
        private static int? s_timeOutDays;

        #endregion

        #region Properties

        /// <summary>
        /// メタデータ拡張子を取得する
        /// </summary>
        public static string MetaDataExtension
        {
            // The constant has no leading dot, so one is added here; LoadMetaData compares file
            // names against this dotted form, so "report.IWC" passes and "report.xiwc" fails.
            get { return "." + METADATA_EXTENSION; }
        }

        /// <summary>
        /// 回収期限の有効日数
        /// </summary>
        public static int TimeOutDays
        {
            get
            {
                // s_timeOutDays stays null only until the first read; after that every call
                // returns the cached number without reading the properties again.
                if (!s_timeOutDays.HasValue)
                {
                    try
                    {
                        // The default is stored before the property lookup, so if GetProperty or
                        // int.Parse throws one of the exceptions caught below, the default stays
                        // cached and is returned instead of the error.
                        s_timeOutDays = CDtMetaDataProperties.UNIFLOW_TIME_OUT_DAYS_DEFAULT_VALUE;
                        string value = CDtMetaDataProperties.Instance.GetProperty("UniFlow.TimeOut.Days", CDtMetaDataProperties.UNIFLOW_TIME_OUT_DAYS_DEFAULT_VALUE.ToString(CultureInfo.InvariantCulture));
                        // The property text is parsed with the invariant culture; for example a
                        // stored value of "30" makes later TimeOutDate defaults 30 days after
                        // CreatedDate, while "30.5" or an empty text throws FormatException and
                        // leaves the default in place.
                        s_timeOutDays = int.Parse(value, CultureInfo.InvariantCulture);
                    }
                    catch (ArgumentNullException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (FormatException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (OverflowException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (InvalidOperationException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
                // Safe to read .Value here because the field was given the default value above
                // before anything could fail.
                return s_timeOutDays.Value;
            }
        }

        #endregion // Properties

        #region Methods (Public)

        /// <summary>
        /// MetaDataを読み込む
        /// </summary>
        /// <param name="i_metaDataFilePath">MetaDataのファイルパス</param>
        /// <returns>MetaDataの情報保持クラスのインスタンス</returns>
        public static CDtMetaDataInfo LoadMetaData(string i_metaDataFilePath)
        {
            // Checks the argument, then builds and validates the document, checks it against the
            // restriction data with no items relaxed, and wraps it in a CDtMetaDataInfo. The outer
            // finally logs the end of the call on every exit, normal or thrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMetaDataUtility." + CIwLogger.GetMethodName("LoadMetaData"), null, null);

                // 引数チェック
                if (string.IsNullOrEmpty(i_metaDataFilePath))
                {
                    throw new ArgumentException("i_metaDataFilePath argument is null or Empty.");
                }

                // iwc拡張子チェック
                if (!i_metaDataFilePath.EndsWith(CDtMetaDataUtility.MetaDataExtension, StringComparison.OrdinalIgnoreCase))
                {
                    // The test ignores case, so both "a.iwc" and "a.IWC" pass; a null or empty
                    // path was already rejected above.
                    throw new ArgumentException("i_metaDataFilePath is not iwc.");
                }

                // 絶対パスチェック
                if (!Path.IsPathRooted(i_metaDataFilePath))
                {
                    // A relative path is refused because checkDocumentPath resolves DocumentPath
                    // against the directory of this file, and that resolution needs the metadata
                    // file's own location to be absolute.
                    throw new ArgumentException("i_metaDataFilePath argument is not absolute path.");
                }

                // The order is fixed: the XSD validation inside createXmlDocument runs before
                // checkSchema, so checkSchema can read required elements such as Version and
                // DocumentID without testing them for null first.
                try
                {
                    // XML文書読込み
                    XmlDocument newMetaData = createXmlDocument(i_metaDataFilePath);

                    //　メタデータ制限情報取得
                    CDtRestrictData metaDataRestrict = GetMetaDataRestrict();

                    //　スキーマチェック
                    checkSchema(newMetaData, metaDataRestrict, i_metaDataFilePath, DtUnSchemaCheckedItem.None);

                    // 情報保持クラスのインスタンス生成
                    return CDtMetaDataInfo.createInstance(i_metaDataFilePath, newMetaData);
                }
                catch (UriFormatException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // URI, format and XPath failures are treated as bad input and rethrown as
                    // ArgumentException with the original kept as the inner exception. A
                    // FormatException thrown by bool.Parse or int.Parse inside checkTypeTag ends
                    // up here too.
                    throw new ArgumentException(exception.Message, exception);
                }
                catch (FormatException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw new ArgumentException(exception.Message, exception);
                }
                catch (XPathException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw new ArgumentException(exception.Message, exception);
                }
                catch (XmlException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // A document that is not well-formed XML gets error code 1, which
                    // createMetaDataException turns into a syntax-error exception. Because no
                    // document is passed, setMetaDataExceptionProperties reloads the file to read
                    // its identifying fields.
                    throw createMetaDataException(i_metaDataFilePath, null, exception, 1, "MG_MDE_0001", exception.Message);
                }
                catch (XmlSchemaException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // An XSD validation failure gets error code 2, which becomes a
                    // schema-validation exception; as with code 1, no document is passed, so the
                    // file is read again to fill in the exception's details.
                    throw createMetaDataException(i_metaDataFilePath, null, exception, 2, "MG_MDE_0002", exception.Message);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMetaDataUtility." + CIwLogger.GetMethodName("LoadMetaData"), null, null);
            }
        }

        /// <summary>
        /// XmlDocumentを作る
        /// </summary>
        /// <param name="i_metaDataFilePath">MetaData File Path</param>
        /// <returns>XmlDocument</returns>
        private static XmlDocument createXmlDocument(string i_metaDataFilePath)
        {
            // Counts retries after a locked-file IOException; it starts at zero for each call, so
            // separate loads do not share a retry budget.
            int count = 0;

            // The loop ends only by returning a validated document or by throwing; each pass
            // creates a fresh XmlDocument and schema reader, so a retry never reuses a half-loaded
            // document.
            while (true)
            {
                try
                {
                    XmlDocument newMetaData = new XmlDocument();
                    XmlSchemaSet schemas = null;

                    Stream xsdStream = null;
                    try
                    {
                        // Xsdのストリームオブジェクト取得
                        xsdStream = typeof(CDtMetaDataUtility).Assembly.GetManifestResourceStream("Selnevel.elroVo.Browser.Common.MetaDataSchema.xsd");

                        // XmlReaderの設定
                        XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                        // This setting is placed on the schema set's settings object, but the
                        // document reader below is created with null settings; the validation that
                        // counts is the explicit Validate call after Load.
                        xmlReaderSettings.ValidationType = ValidationType.Schema;

                        using (XmlReader schemaReader = XmlReader.Create(xsdStream))
                        {
                            // Ownership of the stream passes to schemaReader, whose using block
                            // disposes it. Clearing the local keeps the finally block from
                            // disposing it a second time. If XmlReader.Create throws before this
                            // line, the finally block still releases the stream.
                            xsdStream = null;

                            // Passing null as the namespace makes the schema set take the target
                            // namespace declared inside the XSD itself.
                            xmlReaderSettings.Schemas.Add(null, schemaReader);

                            // Opening the metadata file here is what can throw the locked-file
                            // IOException handled below. Any IOException is raised before the
                            // document is loaded, so a retry starts from a clean state.
                            using (XmlReader xmlReader = XmlReader.Create(i_metaDataFilePath, null))
                            {
                                newMetaData.Load(xmlReader);
                                schemas = xmlReaderSettings.Schemas;
                                // The schema set is kept on the document as well as used here, so
                                // later code such as SaveMetaData can call Validate on the same
                                // document again without loading the XSD.
                                newMetaData.Schemas = schemas;
                                // With a null handler, the first validation error is thrown as an
                                // exception derived from XmlSchemaException, and LoadMetaData maps
                                // it to error code 2.
                                newMetaData.Validate(null);
                            }
                        }
                        return newMetaData;
                    }
                    finally
                    {
                        // This only runs the dispose when ownership never passed to schemaReader,
                        // for example when creating the schema reader itself failed.
                        if (xsdStream != null)
                        {
                            xsdStream.Dispose();
                        }
                    }
                }
                catch (IOException ioeforFileLocked)
                {
                    // Retries only when CheckFileLockedException matches and fewer than 10 retries
                    // have been made. That gives at most 11 attempts in all, with 500 ms between
                    // them, so about 5 seconds of waiting before the error is passed on.
                    if (CDtMetaDataUtility.CheckFileLockedException(ioeforFileLocked) && count < 10)
                    {
                        // 10回までファイルに対してAccessを試みる
                        System.Threading.Thread.Sleep(500);
                        count++;
                        continue;
                    }
                    // Any other IOException, or a locked file after the last retry, is rethrown
                    // with its original stack trace and leaves LoadMetaData uncaught.
                    throw;
                }
            }
        }

        /// <summary>
        /// FileLockedExceptionチェック
        /// </summary>
        /// <param name="i_exception">Exception</param>
        /// <returns>チェック結果</returns>
        public static bool CheckFileLockedException(Exception i_exception)
        {
            // Returns true only for an IOException whose HRESULT equals the fixed value tested
            // below. Any other exception type, including null, gives false because the "as" cast
            // yields null.
            bool isLocked = false;

            IOException ioException = i_exception as IOException;
            // Marshal.GetHRForException reads the HRESULT carried by the exception; only this one
            // value counts as a lock, and any other I/O error is reported as not locked.
            if ((ioException != null) && (System.Runtime.InteropServices.Marshal.GetHRForException(ioException) == -2147024864))
            {
                isLocked = true;
            }
            return isLocked;
        }

        /// <summary>
        /// スキーマチェック
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_metaDataRestrictData">MetaDataRestrictData</param>
        /// <param name="i_metaDataFilePath">MetaData File Path</param>
        /// <param name="i_unSchemaCheckedItem">項目軽減チェックのID</param>
        private static void checkSchema(XmlDocument i_xmlDocument, CDtRestrictData i_metaDataRestrictData, string i_metaDataFilePath, DtUnSchemaCheckedItem i_unSchemaCheckedItem)
        {
            // Works through the root's children in a fixed order: TransferType, Version,
            // DocumentID, Convert, DocumentPath, CreatedDate, TimeOutDate, DocumentName,
            // CircularComment, then each PropertyDescriptions element. Elements are inserted with
            // InsertAfter next to an earlier sibling; a null anchor would put the new node first,
            // so each anchor is handled before the element placed after it. The first rule broken
            // throws, and any defaults added before that stay in the document.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMetaDataUtility." + CIwLogger.GetMethodName("checkSchema"), null, null);

                // 引数チェック
                if (i_xmlDocument == null)
                {
                    throw new ArgumentNullException("i_xmlDocument", "i_xmlDocument argument is null.");
                }
                if (i_metaDataRestrictData == null)
                {
                    throw new ArgumentNullException("i_metaDataRestrictData", "i_metaDataRestrictData argument is null.");
                }

                // ルート要素
                XmlElement metaData = i_xmlDocument.DocumentElement;
                // An XmlDocument that was never loaded has no root; this is reported as an
                // argument error, not as a metadata error code.
                if (metaData == null)
                {
                    throw new ArgumentNullException("i_xmlDocument", "i_xmlDocument.DocumentElement is not found.");
                }

                // TransferTypeチェック
                DtTransferType transferType = checkTransferType(metaData, i_metaDataFilePath, i_xmlDocument);

                // Version
                string version = metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_VERSION).InnerText;
                // Only major version 1 is accepted: "1.0" and "1.23" pass, while "2.0" or "10.1"
                // fail with code 9 and the version text as the message argument.
                if (!version.StartsWith("1.", StringComparison.OrdinalIgnoreCase))
                {
                    // Every metadata error code from here on produces a schema-validation
                    // exception, because createMetaDataException gives the syntax-error type only
                    // to code 1.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 9, "MG_MDE_0009", version);
                }

                // DocumentID
                checkDocumentID(metaData, i_metaDataFilePath, i_xmlDocument);


                // Convert属性のTYPEタグチェック
                if (metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CONVERT) == null)
                {
                    // A missing Convert element means "original"; it is placed right after
                    // DocumentPath, where the DocumentName step below expects to find it as its
                    // anchor.
                    XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.ELEMENT_CONVERT);
                    element.InnerText = CDtMetaDataUtility.CONVERT_VALUE_ORIGINAL;
                    metaData.InsertAfter(element, metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_PATH));
                }
                else
                {
                    // An existing Convert element is checked and, for "pdf", may receive a default
                    // Type attribute.
                    checkConvertTag(metaData, i_metaDataFilePath, i_xmlDocument);
                }

                // DocumentPathチェック
                string documentPath = checkDocumentPath(metaData, i_metaDataFilePath, i_xmlDocument, i_metaDataRestrictData, i_unSchemaCheckedItem);

                // CreatedDateチェック
                string createdDate = metaData.SelectSingleNode(ELEMENT_CREATED_DATA).InnerText;
                DateTime dateTime;
                // CreatedDate must be in the round-trip "o" pattern; RoundtripKind keeps the Kind
                // it carries (UTC, local or unspecified), and that Kind matters when TimeOutDate
                // is derived below.
                if (!DateTime.TryParseExact(createdDate, "o", null, DateTimeStyles.RoundtripKind, out dateTime))
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 4, "MG_MDE_0004", createdDate);
                }

                // TimeOutDateチェック
                if (metaData.SelectSingleNode(ELEMENT_TIME_OUT_DATA) == null)
                {
                    // The default deadline is CreatedDate plus TimeOutDays, converted to UTC. For
                    // example, with 14 days, a local CreatedDate becomes the UTC instant 14 days
                    // later, so the clock time written may differ from CreatedDate's by the local
                    // offset.
                    DateTime timeOutDate = dateTime.AddDays(TimeOutDays).ToUniversalTime();
                    XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.ELEMENT_TIME_OUT_DATA);
                    element.InnerText = CDtMetaDataInfo.ConvertItemPropertyValueToString(timeOutDate);
                    // The new TimeOutDate goes directly after CreatedDate.
                    metaData.InsertAfter(element, metaData.SelectSingleNode(ELEMENT_CREATED_DATA));
                }
                else
                {
                    string timeOutDate = metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_TIME_OUT_DATA).InnerText;
                    DateTime timeOutDateTime;
                    // An existing TimeOutDate is only checked for the round-trip format. It is not
                    // compared with CreatedDate, so a deadline earlier than the creation time
                    // still passes.
                    if (!DateTime.TryParseExact(timeOutDate, "o", null, DateTimeStyles.RoundtripKind, out timeOutDateTime))
                    {
                        throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 37, "MG_MDE_0037", timeOutDate);
                    }
                }

                // DocumentNameチェック
                string documentName = null;
                // DocumentName is taken from the file-name part of the resolved document path when
                // the element is missing or empty. For example, DocumentPath "sub\\a.pdf" gives
                // "a.pdf". When the DocumentPath check is relaxed, the raw relative text is used,
                // which still yields its last segment.
                if (metaData.SelectSingleNode(ELEMENT_DOCUMENT_NAME) == null)
                {
                    XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.ELEMENT_DOCUMENT_NAME);
                    // The new element is placed after Convert, which the Convert step above has
                    // already made sure exists.
                    documentName = Path.GetFileName(documentPath);
                    element.InnerText = documentName;
                    metaData.InsertAfter(element, metaData.SelectSingleNode(ELEMENT_CONVERT));
                }
                else if (string.IsNullOrEmpty(metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_NAME).InnerText))
                {
                    // An empty DocumentName is overwritten in place, so the saved document always
                    // carries a name that checkDocumentName has tested.
                    documentName = Path.GetFileName(documentPath);
                    metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_NAME).InnerText = documentName;
                }
                else
                {
                    documentName = metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_NAME).InnerText;
                }
                // Whether the name came from the file or from the document, it goes through the
                // same title and file-name rules.
                checkDocumentName(documentName, i_metaDataFilePath, i_xmlDocument, i_metaDataRestrictData);

                // CircularCommentチェック
                if (metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CIRCULAR_COMMENT) == null)
                {
                    // CircularComment is only filled in or checked for Circularity documents; for
                    // UniFlow a missing one stays missing and an existing one is left unchecked.
                    // The inserted element is empty and sits after DocumentName.
                    if (DtTransferType.Circularity.Equals(transferType))
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.ELEMENT_CIRCULAR_COMMENT);
                        metaData.InsertAfter(element, metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_NAME));
                    }
                }
                else if (DtTransferType.Circularity.Equals(transferType))
                {
                    // The comment is checked with the same length rule as document version
                    // comments; going over the limit gives code 25, with the allowed maximum as
                    // the message argument.
                    string circularComment = metaData.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CIRCULAR_COMMENT).InnerText;
                    try
                    {
                        i_metaDataRestrictData.DocumentVersionCommentCheck(circularComment);
                    }
                    catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException exception)
                    {
                        throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 25, "MG_MDE_0025", exception.VersionCommentMaxLength);
                    }
                }

                // プロパティ拡張アイテムチェック
                Collection<string> nameStringCollection = new Collection<string>();
                // Each PropertyDescriptions element is handled on its own. Inside one, the
                // children are completed in the order Value, Type, DisplayName, Visible, Editable,
                // Required, so each new child can be inserted after the one handled just before
                // it.
                foreach (XmlNode propertyDescriptions in metaData.SelectNodes(CDtMetaDataUtility.ELEMENT_PROPERTY_DESCRIPTIONS))
                {
                    // A missing Value becomes an empty element after Name, so checkTypeTag can
                    // always read a Value text, empty in this case.
                    if (propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VALUE) == null)
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VALUE);
                        propertyDescriptions.InsertAfter(element, propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_NAME));
                    }

                    string nameString = propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_NAME).InnerText;
                    // Names are compared with ordinary case-sensitive string equality, so "Price"
                    // twice fails with code 26 while "Price" and "price" are both allowed.
                    if (nameStringCollection.Contains(nameString))
                    {
                        throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 26, "MG_MDE_0026", nameString);
                    }
                    else
                    {
                        nameStringCollection.Add(nameString);
                    }

                    // Type is checked and defaulted before DisplayName, because a new DisplayName
                    // element is inserted after the Type element.
                    checkTypeTag(nameString, propertyDescriptions, i_metaDataFilePath, i_xmlDocument, i_metaDataRestrictData, transferType);

                    // A missing DisplayName is set to the Name text; for example Name "Price" with
                    // no DisplayName gets DisplayName "Price". An empty one is filled the same way
                    // below.
                    if (propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME) == null)
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME);
                        element.InnerText = propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_NAME).InnerText;
                        propertyDescriptions.InsertAfter(element, propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE));
                    }
                    else if (string.IsNullOrEmpty(propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME).InnerText))
                    {
                        propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME).InnerText = propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_NAME).InnerText;
                    }

                    // Visible defaults to "true", written in lower case after DisplayName; an
                    // existing Visible value is not checked here.
                    if (propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VISIBLE) == null)
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VISIBLE);
                        // true.ToString() gives "True"; lowering it gives "true", which matches
                        // the casing of other boolean texts written to the document.
                        element.InnerText = true.ToString().ToLower();
                        propertyDescriptions.InsertAfter(element, propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_DISPLAY_NAME));
                    }

                    if (propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_EDITABLE) == null)
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_EDITABLE);
                        element.InnerText = true.ToString().ToLower();
                        propertyDescriptions.InsertAfter(element, propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VISIBLE));
                    }

                    // Required is the one flag whose default is "false"; like Visible and
                    // Editable, an existing value is left as it is.
                    if (propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_REQUIRED) == null)
                    {
                        XmlElement element = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_REQUIRED);
                        element.InnerText = false.ToString().ToLower();
                        propertyDescriptions.InsertAfter(element, propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_EDITABLE));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMetaDataUtility." + CIwLogger.GetMethodName("checkSchema"), null, null);
            }
        }

        /// <summary>
        /// TransferTypeタグチェック
        /// </summary>
        /// <param name="i_metaDataElement">TransferType Element</param>
        /// <param name="i_metaDataFilePath">MetaData File Path</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <returns>DtTransferType</returns>
        private static DtTransferType checkTransferType(XmlElement i_metaDataElement, string i_metaDataFilePath, XmlDocument i_xmlDocument)
        {
            // A missing TransferType counts as UniFlow. A present one must match an enum member
            // name exactly, including case, so "uniflow" fails with code 8.
            DtTransferType transferType = DtTransferType.UniFlow;
            if (i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_TRANSFER_TYPE) != null)
            {
                string typeString = i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_TRANSFER_TYPE).InnerText;

                if (typeString.Equals(DtTransferType.Circularity.ToString()))
                {
                    transferType = DtTransferType.Circularity;
                }
                else if (typeString.Equals(DtTransferType.UniFlow.ToString()))
                {
                    transferType = DtTransferType.UniFlow;
                }
                else
                {
                    // The offending text is passed as the message argument so that the error shows
                    // the value that was found.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 8, "MG_MDE_0008", typeString);
                }
            }
            return transferType;
        }

        /// <summary>
        /// DocumentIDチェック
        /// </summary>
        /// <param name="i_metaDataElement">MetaData Element</param>
        /// <param name="i_metaDataFilePath">MetaData File Pacth</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        private static void checkDocumentID(XmlElement i_metaDataElement, string i_metaDataFilePath, XmlDocument i_xmlDocument)
        {
            // DocumentID must parse as a Guid. Any of the formats the Guid constructor accepts
            // will do, with or without braces or hyphens; an empty text throws FormatException and
            // becomes code 3.
            string documentId = i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_ID).InnerText;
            try
            {
                // The Guid is created only to test the text and is not kept;
                // setMetaDataExceptionProperties parses it again when an error is built.
                new Guid(documentId);
            }
            catch (ArgumentNullException)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 3, "MG_MDE_0003", documentId);
            }
            catch (FormatException)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 3, "MG_MDE_0003", documentId);
            }
            catch (OverflowException)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 3, "MG_MDE_0003", documentId);
            }
        }

        /// <summary>
        /// Convert属性のTYPEタグチェック
        /// </summary>
        /// <param name="i_metaDataElement">MetaData Element</param>
        /// <param name="i_metaDataFilePath">MetaData File Pacth</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        private static void checkConvertTag(XmlElement i_metaDataElement, string i_metaDataFilePath, XmlDocument i_xmlDocument)
        {
            // Convert must be exactly "original" or "pdf"; the comparison is case-sensitive, so
            // "PDF" fails with code 11.
            string convertString = i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CONVERT).InnerText;

            if (!CDtMetaDataUtility.CONVERT_VALUE_ORIGINAL.Equals(convertString) && !CDtMetaDataUtility.CONVERT_VALUE_PDF.Equals(convertString))
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 11, "MG_MDE_0011", convertString);
            }
            else if (CDtMetaDataUtility.CONVERT_VALUE_PDF.Equals(convertString))
            {
                // For "pdf" a missing Type attribute is added as "pre"; "original" needs no Type
                // and any Type it has is left unchecked.
                if (i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CONVERT).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_TYPE] == null)
                {
                    XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_TYPE);
                    attribute.Value = CDtMetaDataUtility.CONVERT_ATTRIBUTE_TYPE_PRE;
                    i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CONVERT).Attributes.Append(attribute);
                }
                else
                {
                    // The value is taken from the first attribute of the Convert element, which
                    // must be exactly "pre" or "post", or the check fails with code 12.
                    string convertTypeString = i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_CONVERT).Attributes[0].InnerText;

                    if (!CDtMetaDataUtility.CONVERT_ATTRIBUTE_TYPE_PRE.Equals(convertTypeString) && !CDtMetaDataUtility.CONVERT_ATTRIBUTE_TYPE_POST.Equals(convertTypeString))
                    {
                        throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 12, "MG_MDE_0012", convertTypeString);
                    }
                }
            }
        }

        /// <summary>
        /// DocumentPathチェック
        /// </summary>
        /// <param name="i_metaDataElement">MetaData Element</param>
        /// <param name="i_metaDataFilePath">MetaData File Pacth</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_metaDataRestrictData">MetaDataRestrictData</param>
        /// <param name="i_unSchemaCheckedItem">項目軽減チェックのID</param>
        /// <returns>DocumentPath</returns>
        private static string checkDocumentPath(XmlElement i_metaDataElement, string i_metaDataFilePath, XmlDocument i_xmlDocument, CDtRestrictData i_metaDataRestrictData, DtUnSchemaCheckedItem i_unSchemaCheckedItem)
        {
            // Returns the path that later steps use. Normally that is the absolute path, after
            // checking that the file exists, lies under the metadata file's folder and fits the
            // length limit. When DocumentPath is the relaxed item, it is the raw relative text,
            // unchecked.
            string metaDataFileDirectory = Path.GetDirectoryName(i_metaDataFilePath);
            string relativeDocumentPath = i_metaDataElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_PATH).InnerText;
            string documentPath = null;

            // The relaxed mode is only reachable through SaveMetaData's second overload;
            // LoadMetaData always passes None.
            if (DtUnSchemaCheckedItem.DocumentPath.Equals(i_unSchemaCheckedItem))
            {
                CDtDefines.Logger.LogWarning("DocumentPath does not check. RelativeDocumentPath[{0}] at {1}", relativeDocumentPath, "CDtMetaDataUtility." + CIwLogger.GetMethodName("checkDocumentPath"));
                // The unconverted text is returned as it is, and DocumentName derives its default
                // from it.
                documentPath = relativeDocumentPath;
            }
            else
            {
                try
                {
                    // 相対パスを絶対パスに変換
                    documentPath = CDtMetaDataUtility.ConvertRelativePathToFullPath(metaDataFileDirectory, relativeDocumentPath);
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // An empty DocumentPath, or characters that Path.GetFullPath refuses, end up
                    // here as code 10.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 10, "MG_MDE_0010", documentPath);
                }
                catch (NotSupportedException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 10, "MG_MDE_0010", documentPath);
                }
                catch (PathTooLongException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // A path too long for the platform is reported with the same code 14 as one
                    // over the configured LocationMaxLength, and the configured maximum is shown
                    // in both cases.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 14, "MG_MDE_0014", i_metaDataRestrictData.LocationMaxLength);
                }

                // 指定したファイルが存在しない
                if (!System.IO.File.Exists(documentPath))
                {
                    // The resolved file must exist on disk when the metadata is loaded or saved;
                    // otherwise code 10 is raised with the full path.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 10, "MG_MDE_0010", documentPath);
                }

                // 文書ファイルがメタデータファイルと同一フォルダにない
                if (!documentPath.StartsWith(metaDataFileDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    // The directory plus a trailing separator is used as the prefix so that a
                    // sibling folder with a longer name does not pass. For example, with the
                    // metadata in C:\docs, "sub\a.pdf" resolves to C:\docs\sub\a.pdf and passes,
                    // while "..\docs2\a.pdf" resolves to C:\docs2\a.pdf and fails with code 34.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 34, "MG_MDE_0034", documentPath);
                }

                // パス長チェック
                if (i_metaDataRestrictData.LocationMaxLength < documentPath.Length)
                {
                    // The length check uses the full resolved path, not the relative text stored
                    // in the element.
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 14, "MG_MDE_0014", i_metaDataRestrictData.LocationMaxLength);
                }
            }
            return documentPath;
        }

        /// <summary>
        /// DocumentNameチェック
        /// </summary>
        /// <param name="documentName">Document Name</param>
        /// <param name="i_metaDataFilePath">MetaData File Pacth</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_metaDataRestrictData">MetaDataRestrictData</param>
        private static void checkDocumentName(string documentName, string i_metaDataFilePath, XmlDocument i_xmlDocument, CDtRestrictData i_metaDataRestrictData)
        {
            // Two rule sets are run in turn. Over-length titles are rejected with code 35, and
            // other title errors are only logged. In the file-name rules, length errors are only
            // logged, while forbidden substrings, prefixes, suffixes, repeats or whole names map
            // to codes 15 to 19.
            try
            {
                // 文書タイトルチェック
                i_metaDataRestrictData.DocumentTitleCheck(documentName);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException exception)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 35, "MG_MDE_0035", exception.DocumentTitleMaxLength);
            }
            catch (CIwException exception)
            {
                // Other errors from the title check are logged and ignored, so the file-name check
                // below still runs.
                CDtDefines.Logger.LogErrorException(exception);
            }

            // The same name is checked as a file name, because it becomes the document's name and
            // its extension rules apply to it too.
            try
            {
                // ファイル名チェック
                i_metaDataRestrictData.FileNameCheck(documentName);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException exception)
            {
                // Length errors from the file-name rules are tolerated: they are logged and the
                // name is accepted.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CDtInvalidPartStringException exception)
            {
                // Each forbidden-string exception carries the piece of text that matched, which
                // becomes the message argument.
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 15, "MG_MDE_0015", exception.InvalidPartString);
            }
            catch (CDtInvalidPrefixStringException exception)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 16, "MG_MDE_0016", exception.InvalidPrefixString);
            }
            catch (CDtInvalidPostfixStringException exception)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 17, "MG_MDE_0017", exception.InvalidPostfixString);
            }
            catch (CDtInvalidContinuedStringException exception)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 18, "MG_MDE_0018", exception.InvalidContinuedString);
            }
            catch (CDtInvalidPerfectStringException exception)
            {
                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 19, "MG_MDE_0019", exception.InvalidPerfectString);
            }
            catch (CDtNameOrExtensionMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CDtInvalidExtensionException exception)
            {
                // Extension errors are sorted by their inner exception into codes 20 to 24, the
                // extension counterparts of 15 to 19. If the inner exception is none of these five
                // types, the error is only swallowed, and the name is accepted.
                CDtInvalidPartStringException invalidPartString = exception.InnerException as CDtInvalidPartStringException;
                if (invalidPartString != null)
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 20, "MG_MDE_0020", invalidPartString.InvalidPartString);
                }
                CDtInvalidPrefixStringException invalidPrefixString = exception.InnerException as CDtInvalidPrefixStringException;
                if (invalidPrefixString != null)
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 21, "MG_MDE_0021", invalidPrefixString.InvalidPrefixString);
                }
                CDtInvalidPostfixStringException invalidPostfixString = exception.InnerException as CDtInvalidPostfixStringException;
                if (invalidPostfixString != null)
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 22, "MG_MDE_0022", invalidPostfixString.InvalidPostfixString);
                }
                CDtInvalidContinuedStringException invalidContinuedString = exception.InnerException as CDtInvalidContinuedStringException;
                if (invalidContinuedString != null)
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 23, "MG_MDE_0023", invalidContinuedString.InvalidContinuedString);
                }
                CDtInvalidPerfectStringException invalidPerfectString = exception.InnerException as CDtInvalidPerfectStringException;
                if (invalidPerfectString != null)
                {
                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 24, "MG_MDE_0024", invalidPerfectString.InvalidPerfectString);
                }
            }
        }

        /// <summary>
        /// Typeタグチェック
        /// </summary>
        /// <param name="i_nameString">NameString</param>
        /// <param name="i_propertyDescriptions">PropertyDescriptions Element</param>
        /// <param name="i_metaDataFilePath">MetaData File Pacth</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_metaDataRestrictData">MetaDataRestrictData</param>
        /// <param name="i_transferType">TransferType</param>
        private static void checkTypeTag(string i_nameString, XmlNode i_propertyDescriptions, string i_metaDataFilePath, XmlDocument i_xmlDocument, CDtRestrictData i_metaDataRestrictData, DtTransferType i_transferType)
        {
            // A missing Type is added as System.String with Multiple="true", after Value. In that
            // case the Value text is not checked against any length rule.
            if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE) == null)
            {
                XmlElement typeElement = i_xmlDocument.CreateElement(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE);
                typeElement.InnerText = CDtMetaDataUtility.TYPE_SYSTEM_STRING;
                XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_MULTIPLE);
                attribute.Value = true.ToString().ToLower();
                typeElement.Attributes.Append(attribute);
                i_propertyDescriptions.InsertAfter(typeElement, i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VALUE));
            }
            else
            {
                // Value and Type are read as text. An empty Value is allowed for DateTime,
                // Boolean, Double and Decimal, which only check non-empty values.
                string valueString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_VALUE).InnerText;
                string typeString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).InnerText;

                // The match is exact and case-sensitive, so "system.string" does not count as a
                // string type and goes to the default branch.
                switch (typeString)
                {
                    case CDtMetaDataUtility.TYPE_SYSTEM_STRING:
                        // Multiple defaults to "true" and that default is written back. An
                        // existing value goes through bool.Parse, which accepts "true" or "false"
                        // in any case and throws FormatException for anything else, such as "1".
                        string multipleString = "true";
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MULTIPLE] == null)
                        {
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_MULTIPLE);
                            attribute.Value = true.ToString().ToLower();
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        else
                        {
                            multipleString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MULTIPLE].Value;
                        }

                        bool multiple = bool.Parse(multipleString);
                        if (multiple)
                        {
                            // メタデータの物理制約チェック
                            try
                            {
                                // A multiple-line string is limited by the version-comment length
                                // rule; going over it gives code 27 with the property name.
                                i_metaDataRestrictData.DocumentVersionCommentCheck(valueString);
                            }
                            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException exception)
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 27, "MG_MDE_0027", i_nameString);
                            }
                        }
                        else
                        {
                            // メタデータの物理制約チェック
                            try
                            {
                                // A single-line string is limited by the title length rule
                                // instead; going over it gives code 28 with the property name.
                                i_metaDataRestrictData.DocumentTitleCheck(valueString);
                            }
                            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException exception)
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 28, "MG_MDE_0028", i_nameString);
                            }
                        }
                        break;
                    case CDtMetaDataUtility.TYPE_SYSTEM_DATETIME:
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            DateTime dateTime;
                            // Dates must use the round-trip "o" pattern, the same as CreatedDate;
                            // otherwise code 5 is raised with the raw value.
                            if (!DateTime.TryParseExact(valueString, "o", null, DateTimeStyles.RoundtripKind, out dateTime))
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 5, "MG_MDE_0005", valueString);
                            }

                            // メタデータの物理制約チェック(DateTime範囲)
                            try
                            {
                                // A throwaway property holding only the parsed date is built so
                                // that the shared extension-property range rule can be applied; a
                                // date outside the allowed range gives code 29.
                                CDtItemProperty item = new CDtItemProperty(string.Empty, typeof(DateTime), dateTime, string.Empty, string.Empty, true, true, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, true, true, true);
                                IList<CDtItemProperty> propertyList = new List<CDtItemProperty>();
                                propertyList.Add(item);
                                i_metaDataRestrictData.ExtendPropertyCheck(propertyList);
                            }
                            catch (Selnevel.elroVo.Common.Utility.CDtDateTimeRangeOverException exception)
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 29, "MG_MDE_0029", i_nameString);
                            }
                        }

                        // DateOnly属性チェック
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_DATE_ONLY] == null)
                        {
                            // DateOnly defaults to "true"; an existing DateOnly value is neither
                            // parsed nor checked.
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_DATE_ONLY);
                            attribute.Value = true.ToString().ToLower();
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        break;
                    case CDtMetaDataUtility.TYPE_SYSTEM_BOOLEAN:
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            bool result;
                            // bool.TryParse accepts "true" or "false" in any case, with
                            // surrounding spaces, and rejects "yes" or "1" with code 6.
                            if (!bool.TryParse(valueString, out result))
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 6, "MG_MDE_0006", valueString);
                            }
                        }
                        break;
                    case CDtMetaDataUtility.TYPE_SYSTEM_DOUBLE:
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            double result;
                            // Doubles are parsed with the invariant culture, where '.' is the
                            // decimal point and ',' may group thousands. For example "1,234.5"
                            // becomes 1234.5. A value out of the configured range gives code 30.
                            if (!double.TryParse(valueString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 7, "MG_MDE_0007", valueString);
                            }

                            // メタデータの物理制約チェック(数値範囲)
                            try
                            {
                                CDtItemProperty item = new CDtItemProperty(string.Empty, typeof(Double), result, string.Empty, string.Empty, true, true, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, true, true, true);
                                IList<CDtItemProperty> propertyList = new List<CDtItemProperty>();
                                propertyList.Add(item);
                                i_metaDataRestrictData.ExtendPropertyCheck(propertyList);
                            }
                            catch (Selnevel.elroVo.Common.Utility.CDtNumberRangeOverException exception)
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 30, "MG_MDE_0030", i_nameString);
                            }
                        }
                        break;
                    case CDtMetaDataUtility.TYPE_SYSTEM_DECIMAL:
                        // Decimal is only allowed for Circularity documents; a UniFlow document
                        // using it fails with code 13.
                        if (DtTransferType.UniFlow.Equals(i_transferType))
                        {
                            throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 13, "MG_MDE_0013", typeString);
                        }

                        //　MaxLength属性の無い場合、Element存在チェック
                        string maxLengthString = CDtMetaDataUtility.DEFAULT_MAX_LENGTH;
                        // The MaxLength, DecimalCount, MaxValue and MinValue defaults are written
                        // back even when Value is empty, so every Decimal Type ends up carrying
                        // all four attributes.
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_LENGTH] == null)
                        {
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_LENGTH);
                            attribute.Value = maxLengthString;
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        else
                        {
                            maxLengthString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_LENGTH].Value;
                        }

                        //　DecimalCount属性の無い場合、Element存在チェック
                        string decimalCountString = CDtMetaDataUtility.DEFAULT_DECIMAL_COUNT;
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_DECIMAL_COUNT] == null)
                        {
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_DECIMAL_COUNT);
                            attribute.Value = decimalCountString;
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        else
                        {
                            decimalCountString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_DECIMAL_COUNT].Value;
                        }

                        //　MaxValue属性の無い場合、Element存在チェック
                        string maxValueString = decimal.MaxValue.ToString(CultureInfo.InvariantCulture);
                        // The defaults are decimal.MaxValue and decimal.MinValue in invariant
                        // text, so with no explicit bounds only the digit limits can reject a
                        // value.
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_VALUE] == null)
                        {
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_VALUE);
                            attribute.Value = maxValueString;
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        else
                        {
                            maxValueString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MAX_VALUE].Value;
                        }

                        //　MinValue属性の無い場合、Element存在チェック
                        string minValueString = decimal.MinValue.ToString(CultureInfo.InvariantCulture);
                        if (i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MIN_VALUE] == null)
                        {
                            XmlAttribute attribute = i_xmlDocument.CreateAttribute(CDtMetaDataUtility.ATTRIBUTE_NAME_MIN_VALUE);
                            attribute.Value = minValueString;
                            i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes.Append(attribute);
                        }
                        else
                        {
                            minValueString = i_propertyDescriptions.SelectSingleNode(CDtMetaDataUtility.PROPERTY_DESCRIPTIONS_ELEMENT_TYPE).Attributes[CDtMetaDataUtility.ATTRIBUTE_NAME_MIN_VALUE].Value;
                        }

                        // An empty Decimal value skips parsing and range checks, but the attribute
                        // defaults above have already been added.
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            //　decimal型にパース
                            decimal result;
                            // Same invariant parsing as Double; unparsable text gives code 38. For
                            // example, "12,345.67" parses, while "12.345,67" does not parse as
                            // intended.
                            if (decimal.TryParse(valueString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                            {
                                // メタデータの物理制約チェック(数値範囲)
                                try
                                {
                                    CDtItemProperty item = new CDtItemProperty(string.Empty, typeof(decimal), result, string.Empty, string.Empty, true, true, DtItemProprtyType.EXTENSION_ITEM_PROPERTY, true, true, true);
                                    // The attribute texts are parsed only here, and only when a
                                    // value is present. A non-numeric attribute such as
                                    // MaxLength="abc" throws FormatException, which is not one of
                                    // the two exceptions caught below.
                                    item.MaxLength = int.Parse(maxLengthString, CultureInfo.InvariantCulture);
                                    item.DecimalCount = int.Parse(decimalCountString, CultureInfo.InvariantCulture);
                                    item.MaxValue = decimal.Parse(maxValueString, CultureInfo.InvariantCulture);
                                    item.MinValue = decimal.Parse(minValueString, CultureInfo.InvariantCulture);
                                    IList<CDtItemProperty> propertyList = new List<CDtItemProperty>();
                                    propertyList.Add(item);
                                    i_metaDataRestrictData.ExtendPropertyCheck(propertyList);
                                }
                                catch (Selnevel.elroVo.Common.Utility.CDtNumberRangeOverException exception)
                                {
                                    // A value outside MinValue..MaxValue gives code 39, with both
                                    // bounds and the property name as message arguments.
                                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 39, "MG_MDE_0039", exception.MinNumberStr, exception.MaxNumberStr, i_nameString);
                                }
                                catch (Selnevel.elroVo.Common.Utility.CDtNumberDigitOverException exception)
                                {
                                    // Too many integer or fractional digits gives code 40, with
                                    // the allowed counts and the property name as message
                                    // arguments.
                                    throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, exception, 40, "MG_MDE_0040", exception.Int32Count.ToString(), exception.DecimalCount.ToString(), i_nameString);
                                }
                            }
                            else
                            {
                                throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 38, "MG_MDE_0038", valueString);
                            }
                        }
                        break;
                    default:
                        // Types not listed above are rejected for UniFlow with code 13 but
                        // accepted without checks for Circularity.
                        if (DtTransferType.UniFlow.Equals(i_transferType))
                        {
                            throw createMetaDataException(i_metaDataFilePath, i_xmlDocument, null, 13, "MG_MDE_0013", typeString);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// MetaData例外を作る
        /// </summary>
        /// <param name="i_metaDataFilePath">MetaData File Path</param>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_errorCode">HRESULT Code</param>
        /// <param name="i_errorMessageId">Error message id</param>
        /// <param name="i_args">Arguments</param>
        /// <returns>MetaData exception.</returns>
        private static CDtMetaDataException createMetaDataException(string i_metaDataFilePath, XmlDocument i_xmlDocument, Exception i_innerException, int i_errorCode, string i_errorMessageId, params object[] i_args)
        {
            // The message is looked up by its identifier and formatted with the given arguments,
            // so each call site's argument order has to match its message.
            string errorMessage = CDtMetaDataErrorMessageStrings.Instance.GetErrorMessage(i_errorMessageId, i_args);
            CDtMetaDataException exception = null;
            // Code 1 is the only syntax-error code; every other code, including 2 for XSD
            // failures, gives a schema-validation exception.
            if (1 == i_errorCode)
            {
                exception = new CDtMetaDataSyntaxErrorException(errorMessage, i_innerException, "MCM", i_errorCode);
            }
            else
            {
                exception = new CDtMetaDataSchemaValidationException(errorMessage, i_innerException, "MCM", i_errorCode);
            }
            // Details about the file are added to the exception before it is returned; callers
            // throw the result themselves.
            setMetaDataExceptionProperties(i_xmlDocument, i_metaDataFilePath, exception);
            return exception;
        }

        /// <summary>
        /// MetaData例外プロパティ設定
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument</param>
        /// <param name="i_metaDataFilePath">MetaData File Path</param>
        /// <param name="o_metaDataException">MetaData exception</param>
        private static void setMetaDataExceptionProperties(XmlDocument i_xmlDocument, string i_metaDataFilePath, CDtMetaDataException o_metaDataException)
        {
            // Fills in MetaDataFilePath, TransferType, DocumentId and DocumentPath as far as the
            // document allows. Every failure here is logged and swallowed, so building an error
            // never raises a second exception in its place.
            XmlDocument xmlDocument = i_xmlDocument;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMetaDataUtility." + CIwLogger.GetMethodName("setMetaDataExceptionProperties"), null, null);

                o_metaDataException.MetaDataFilePath = i_metaDataFilePath;

                // For codes 1 and 2 no document is passed, so the file is loaded again without
                // validation. If that load fails, the outer catch leaves the exception with only
                // its file path set.
                if (xmlDocument == null)
                {
                    xmlDocument = new XmlDocument();
                    CDtXmlFileAccess.Load(ref xmlDocument, i_metaDataFilePath, false);
                }

                // TransferType
                try
                {
                    // TransferTypeタグが無い場合、UniFlowDTMにする
                    if (xmlDocument.DocumentElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_TRANSFER_TYPE) == null)
                    {
                        // Matches checkTransferType's rule that a missing TransferType means
                        // UniFlow.
                        o_metaDataException.TransferType = DtTransferType.UniFlow;
                    }
                    else
                    {
                        string typeString = xmlDocument.DocumentElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_TRANSFER_TYPE).InnerText;
                        // Enum.Parse with ignoreCase false is case-sensitive like
                        // checkTransferType. A bad name throws and is logged, leaving TransferType
                        // at the exception's own initial value.
                        o_metaDataException.TransferType = (DtTransferType)Enum.Parse(typeof(DtTransferType), typeString, false);
                    }
                }
                catch (Exception exception)
                {
                    // Each field has its own try block so that a bad TransferType does not stop
                    // DocumentId and DocumentPath from being filled in.
                    CDtDefines.Logger.LogErrorException(exception);
                }

                // DocumentId
                try
                {
                    // A bad or missing DocumentID leaves DocumentId unset but still lets
                    // DocumentPath be read below.
                    string documentId = xmlDocument.DocumentElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_ID).InnerText;
                    o_metaDataException.DocumentId = new Guid(documentId);
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }

                // DocumentPath
                o_metaDataException.DocumentPath = xmlDocument.DocumentElement.SelectSingleNode(CDtMetaDataUtility.ELEMENT_DOCUMENT_PATH).InnerText;
            }
            catch (Exception exception)
            {
                // DocumentPath has no inner guard; if it is missing, the error lands here and only
                // the fields set before it remain.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMetaDataUtility." + CIwLogger.GetMethodName("setMetaDataExceptionProperties"), null, null);
            }
        }

        /// <summary>
        /// MetaDataを保存する
        /// </summary>
        /// <param name="i_metaDataInfo">MetaDataの情報が格納されたクラスのインスタンス</param>
        /// <exception cref="ArgumentException">引数が不正</exception>
        /// <exception cref="ArgumentNullException">引数がnull</exception>
        /// <exception cref="InvalidOperationException">内部でのメソッドコールが不正な状態で起動</exception>
        /// <exception cref="IOException">入出力エラーが発生した場合。</exception>
        public static void SaveMetaData(CDtMetaDataInfo i_metaDataInfo)
        {
            // The plain overload relaxes nothing, so DocumentPath is fully resolved and checked,
            // as in LoadMetaData.
            SaveMetaData(i_metaDataInfo, DtUnSchemaCheckedItem.None);
        }

        /// <summary>
        /// MetaDataを保存する
        /// </summary>
        /// <param name="i_metaDataInfo">MetaDataの情報が格納されたクラスのインスタンス</param>
        /// <param name="i_unSchemaCheckedItem">項目軽減チェックのID</param>
        /// <exception cref="ArgumentException">引数が不正</exception>
        /// <exception cref="ArgumentNullException">引数がnull</exception>
        /// <exception cref="InvalidOperationException">内部でのメソッドコールが不正な状態で起動</exception>
        /// <exception cref="IOException">入出力エラーが発生した場合。</exception>
        public static void SaveMetaData(CDtMetaDataInfo i_metaDataInfo, DtUnSchemaCheckedItem i_unSchemaCheckedItem)
        {
            // Saves only after the document passes, in order, the write-access test, XSD
            // validation, and checkSchema with the given relaxed item. Nothing is written if any
            // step throws. checkSchema may add defaults to the document before it is saved.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMetaDataUtility." + CIwLogger.GetMethodName("SaveMetaData"), null, null);

                // 引数チェック
                if (i_metaDataInfo == null)
                {
                    // A null argument is reported as ArgumentException, not ArgumentNullException.
                    throw new ArgumentException("i_metaData argument is null.");
                }

                // 必須パラメータ
                if (string.IsNullOrEmpty(i_metaDataInfo.MetaDataFilePath))
                {
                    throw new InvalidOperationException("MetaDataFilePath is null or Empty.");
                }

                // 読込まれているか
                if ((i_metaDataInfo.XmlDocument == null) || typeof(XmlDocument).Equals(i_metaDataInfo.XmlDocument))
                {
                    // A CDtMetaDataInfo without a document has nothing to save; a missing path has
                    // already been rejected above.
                    throw new InvalidOperationException("MetaData is not Loaded.");
                }

                // The return value is not used; the call is made so that a file that cannot be
                // opened for read and write throws before any validation or writing. The file must
                // already exist because FileMode.Open is used.
                CDtMetaDataUtility.CanSaveMetaData(i_metaDataInfo.MetaDataFilePath);

                // スキーマチェック
                XmlDocument newMetaData = i_metaDataInfo.XmlDocument as XmlDocument;
                // Validation uses the schemas already attached to the document, as set when
                // createXmlDocument loaded it, and throws an XmlSchemaException subtype on the
                // first error. That exception becomes code 2 below.
                newMetaData.Validate(null);

                //　メタデータ制限情報取得
                CDtRestrictData metaDataRestrict = CDtMetaDataUtility.GetMetaDataRestrict();

                //　スキーマチェック
                checkSchema(newMetaData, metaDataRestrict, i_metaDataInfo.MetaDataFilePath, i_unSchemaCheckedItem);

                //　MetaDataファイルの保存
                CDtXmlFileAccess.SaveXmlDocument(i_metaDataInfo.XmlDocument, i_metaDataInfo.MetaDataFilePath, false);
            }
            catch (XPathException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // As in LoadMetaData, XPath failures are rethrown as argument errors.
                throw new ArgumentException(exception.Message, exception);
            }
            catch (NotSupportedException exception)
            {
                // FileStreamのCanWriteがfalseなら
                CDtDefines.Logger.LogErrorException(exception);
                // A NotSupportedException from the file access is turned into IOException, as the
                // method's documented exceptions promise.
                throw new IOException(exception.Message, exception);
            }
            catch (XmlException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (i_metaDataInfo == null)
                {
                    i_metaDataInfo = CDtBrowserUtility.ValidateArgument<CDtMetaDataInfo>(i_metaDataInfo, "i_metaDataInfo");
                }
                // No document is passed, so the exception's details are read again from the file
                // on disk, which still holds the last saved version, not the in-memory edits.
                throw createMetaDataException(i_metaDataInfo.MetaDataFilePath, null, exception, 1, "MG_MDE_0001", exception.Message);
            }
            catch (XmlSchemaException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (i_metaDataInfo == null)
                {
                    i_metaDataInfo = CDtBrowserUtility.ValidateArgument<CDtMetaDataInfo>(i_metaDataInfo, "i_metaDataInfo");
                }
                // Validation failures on save get the same code 2 as on load.
                throw createMetaDataException(i_metaDataInfo.MetaDataFilePath, null, exception, 2, "MG_MDE_0002", exception.Message);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMetaDataUtility." + CIwLogger.GetMethodName("SaveMetaData"), null, null);
            }
        }

        /// <summary>
        /// ファイルを保存できるかどうかを確認する。
        /// </summary>
        /// <param name="i_saveFilePath">保存ファイルパス</param>
        public static bool CanSaveMetaData(string i_saveFilePath)
        {
            // Either returns true or throws. File.Open throws, for example, IOException when
            // another process holds the file, or UnauthorizedAccessException when the path is
            // read-only, so false is never returned.
            try
            {
                bool isOpen = false;
                using (FileStream stream = File.Open(i_saveFilePath, FileMode.Open, FileAccess.ReadWrite))
                {
                    isOpen = true;
                }
                // The stream is closed at once by the using block; only the ability to open it is
                // tested.
                return isOpen;
            }
            catch (NotSupportedException exception)
            {
                // A path format the platform cannot handle is reported as an argument error.
                throw new ArgumentException(exception.Message, exception);
            }
        }

        /// <summary>
        /// 相対パスを絶対パスに変換
        /// </summary>
        /// <param name="i_currentDirectory">現在のディレクトリ</param>
        /// <param name="i_relativePath">相対パス</param>
        /// <returns>絶対パス</returns>
        public static string ConvertRelativePathToFullPath(string i_currentDirectory, string i_relativePath)
        {
            // 引数チェック
            if (string.IsNullOrEmpty(i_currentDirectory))
            {
                // Both parts must be non-empty; an empty DocumentPath reaches this check from
                // checkDocumentPath and becomes code 10 there.
                throw new ArgumentException("Argument i_currentDirectory is null or empty.");
            }

            if (string.IsNullOrEmpty(i_relativePath))
            {
                throw new ArgumentException("Argument i_relativePath is null or empty.");
            }

            // The parts are joined with a separator and normalized by Path.GetFullPath, which
            // resolves "." and "..". For example "C:\docs" with "..\x.pdf" gives "C:\x.pdf", which
            // checkDocumentPath then rejects as outside the folder.
            return Path.GetFullPath(i_currentDirectory + Path.DirectorySeparatorChar + i_relativePath);
        }

        /// <summary>
        /// MetaDataの物理制約情報を取得する
        /// </summary>
        /// <returns>CDtRestrictData</returns>
        [CLSCompliant(false)]
        public static CDtRestrictData GetMetaDataRestrict()
        {
            // Builds the restriction data once from CDtMetaDataRestricts and returns the same
            // cached instance to every later caller.
            try
            {
                //　メタデータ制限情報取得
                if (s_metaDataRestrict == null)
                {
                    // Only the first successful construction is kept; a null field means nothing
                    // has been built yet, or the last attempt failed.
                    s_metaDataRestrict = new CDtRestrictData(CDtMetaDataRestricts.GetRestrictsString());
                }

                return s_metaDataRestrict;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // The cache is cleared on failure, so the next call tries to build the data again
                // instead of returning a broken instance.
                s_metaDataRestrict = null;

                // Every failure, whatever its type, is rethrown as IOException with the original
                // as the inner exception. That IOException leaves LoadMetaData and SaveMetaData
                // without being mapped to a metadata error code.
                throw new IOException("MetaDataRestrict.xml failed to load.", exception);
            }
        }

        #endregion
    }
}
