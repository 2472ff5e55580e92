/*
 * Builds ticket XML piece by piece. InitializeXml creates a new document with a UTF-8 declaration
 * and a JobTicket root, and every other method makes elements in that document, so InitializeXml
 * must run before any of them. Elements use two namespaces: common framework parts such as
 * Property, Value, Resources and ContentFile, and image-processing parts such as
 * ImageProcessTicket, SelectiveParam, Option and ValueParam. Keywords in name attributes and text
 * get a cpk2: or csik2: prefix as plain strings. Callers create and assemble elements, attach the
 * top-level ones with AppendRootChild and read the result with GetXmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// チケットXML作成補佐クラス
    /// </summary>
    internal class CDtTicketXmlAssistant
    {
        /// <summary>
        /// JobTicketのバージョン番号
        /// </summary>
        private const string JOB_TICKET_VERSION = "200000";

        /// <summary>
        /// imageProcessTicketのバージョン番号
        /// </summary>
        private const string IMAGE_PROCESS_TICKET_VERSION = "200000";

        /// <summary>
        /// common framework名前空間: prefix
        /// </summary>
        private const string PREFIX_CPF2 = "cpf2";

        /// <summary>
        /// common framework名前空間: uri
        /// </summary>
        private const string URI_CPF2 = "http://www.selnevel.com/ns/dp/cpc/v200/common/cptfw";

        /// <summary>
        /// common frameworkキーワード用: prefix
        /// </summary>
        private const string PREFIX_CPK2 = "cpk2";

        /// <summary>
        /// image framework名前空間: prefix
        /// </summary>
        private const string PREFIX_CSIF2 = "csif2";

        /// <summary>
        /// image framework名前空間: uri
        /// </summary>
        private const string URI_CSIF2 = "http://www.selnevel.com/ns/dp/cpc/v200/common/csitfw";

        /// <summary>
        /// image frameworkキーワード名前空間: prefix
        /// </summary>
        private const string PREFIX_CSIK2 = "csik2";

        /// <summary>
        /// csctfw名前空間: prefix
        /// </summary>
        private const string PREFIX_CSCF2 = "cscf2";

        /// <summary>
        /// csctfw名前空間: uri
        /// </summary>
        private const string URI_CSCF2 = "http://www.selnevel.com/ns/dp/cpc/v200/common/csctfw";

        /// <summary>
        /// チケット作成に使用するXmlDocumentクラスのインスタンス
        /// </summary>
        private XmlDocument m_xmlDocument;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTicketXmlAssistant() : base()
        {
            // DO_NOTHING
        }

        /// <summary>
        /// ToStringメソッドのオーバライド
        /// </summary>
        /// <returns>クラス名</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void InitializeXml()
        {
            // Each call discards the previous document. AppendChild rejects elements made from the
            // old document with ArgumentException, because they belong to a different document, so
            // build a ticket only after the last InitializeXml.
            m_xmlDocument = new XmlDocument();

            XmlDeclaration declaration = m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            m_xmlDocument.AppendChild(declaration);

            // The root is created through the common framework helper, so it is written with the
            // cpf2 prefix and then receives the version attribute.
            XmlElement jobTicketElem = createCommonFrameworkElement("JobTicket");
            m_xmlDocument.AppendChild(jobTicketElem);

            // バージョン情報
            jobTicketElem.SetAttribute("version", JOB_TICKET_VERSION);

            // 属性情報
            var list = new List<Tuple<string, string>>();
            // These three pairs are declared on the root, so the prefixed elements below resolve
            // there instead of each carrying its own declaration. The keyword prefixes cpk2 and
            // csik2 are not in this list.
            list.Add(new Tuple<string, string>(PREFIX_CPF2, URI_CPF2));
            list.Add(new Tuple<string, string>(PREFIX_CSIF2, URI_CSIF2));
            list.Add(new Tuple<string, string>(PREFIX_CSCF2, URI_CSCF2));

            // ルート属性追加
            foreach (Tuple<string, string> tup in list)
            {
                // Attributes in the reserved xmlns namespace become namespace declarations, e.g.
                // prefix cpf2 yields xmlns:cpf2 with the URI as its value.
                XmlAttribute attr = m_xmlDocument.CreateAttribute("xmlns", tup.Item1, "http://www.w3.org/2000/xmlns/");
                attr.Value = tup.Item2;
                jobTicketElem.Attributes.Append(attr);
            }
        }

        /// <summary>
        /// 作成したチケットを取得
        /// </summary>
        /// <returns>作成したチケットXml</returns>
        public XmlDocument GetXmlDocument()
        {
            // Returns the live document, not a copy, so later Append calls still change what the
            // caller holds until InitializeXml replaces it.
            return m_xmlDocument;
        }

        /// <summary>
        /// ルートノードの子要素に対し、追加するXml要素を追加します
        /// </summary>
        /// <param name="i_appendNode">追加するノード</param>
        public void AppendRootChild(XmlNode i_appendNode)
        {
            // DocumentElement is the JobTicket root made by InitializeXml, and children appear in
            // call order.
            m_xmlDocument.DocumentElement.AppendChild(i_appendNode);
        }

        /// <summary>
        /// チケットのジョブ要素を作成
        /// </summary>
        /// <returns>ジョブ要素</returns>
        public XmlElement CreateJobElement()
        {
            return createCommonFrameworkElement("Job");
        }

        /// <summary>
        /// チケットのリソース要素を作成
        /// </summary>
        /// <returns>リソース要素</returns>
        public XmlElement CreateResourcesElement()
        {
            return createCommonFrameworkElement("Resources");
        }

        /// <summary>
        /// 仕事が何かを指定する要素を作成
        /// </summary>
        /// <param name="i_jobType">指定するジョブタイプ</param>
        /// <returns>ジョブタイプを指定する要素</returns>
        public XmlElement CreateJobTypePropertyElement(string i_jobType)
        {
            // Produces a Property named cpk2:JobType with one Value child, e.g. i_jobType
            // PDFConversion gives the text cpk2:PDFConversion.
            XmlElement propertyElem = createCommonFrameworkElement("Property");
            propertyElem.SetAttribute("name", createCommonKeyword("JobType"));
            XmlElement valueElem = createCommonFrameworkElement("Value");
            valueElem.InnerText = createCommonKeyword(i_jobType);
            propertyElem.AppendChild(valueElem);

            return propertyElem;
        }

        /// <summary>
        /// 全ページを対象とするために、PageRange要素を作成
        /// </summary>
        /// <param name="i_page">総ページ数</param>
        /// <returns>PageRange要素</returns>
        public XmlElement CreatePageRangeElement(int i_page)
        {
            XmlElement pageRangeElem = createCommonFrameworkElement("Property");
            pageRangeElem.SetAttribute("name", createCommonKeyword("PageRange"));
            XmlElement valueElem = createCommonFrameworkElement("Value");
            // InvariantCulture keeps the number independent of the thread's culture, e.g. 12 is
            // always written as 12. The value is not range-checked, so 0 or a negative number is
            // written as given.
            valueElem.InnerText = i_page.ToString(CultureInfo.InvariantCulture);
            pageRangeElem.AppendChild(valueElem);
            return pageRangeElem;
        }

        /// <summary>
        /// resources要素のcontentFile要素を追記
        /// </summary>
        /// <param name="i_parentElement">親エレメント</param>
        /// <param name="i_filePathList">入力ファイルパスリスト</param>
        public void AppendContentFileElement(XmlElement i_parentElement, IList<string> i_filePathList)
        {
            // Adds one ContentFile per path, in list order, with the path as raw text. An empty
            // list adds nothing, and duplicate paths are written twice.
            foreach (string path in i_filePathList)
            {
                XmlElement contentFileElem = createCommonFrameworkElement("ContentFile");
                contentFileElem.InnerText = path;
                i_parentElement.AppendChild(contentFileElem);
            }
        }

        /// <summary>
        /// 画像処理要素を作成
        /// </summary>
        /// <returns>画像処理要素</returns>
        public XmlElement CreateImageProcessTicketElement()
        {
            // The version attribute is set right after creation, so every ImageProcessTicket
            // carries it.
            XmlElement ret = createImageFrameworkElement("ImageProcessTicket");
            // バージョン情報
            ret.SetAttribute("version", IMAGE_PROCESS_TICKET_VERSION);

            return ret;
        }

        /// <summary>
        /// 画像処理要素の選択型パラメーター要素を作成
        /// </summary>
        /// <param name="i_selectiveParamName">作成する選択型パラメータ名（enumなどで定義しておき、渡してください）</param>
        /// <returns>選択型パラメーター要素</returns>
        public XmlElement CreateSelectiveParamElement(string i_selectiveParamName)
        {
            XmlElement selectiveParamElem = createImageFrameworkElement("SelectiveParam");
            // 属性追加
            selectiveParamElem.SetAttribute("name", createImageKeyword(i_selectiveParamName));

            return selectiveParamElem;
        }

        /// <summary>
        /// 選択型パラメータのOn/Offを指定するOption要素を作成
        /// </summary>
        /// <param name="i_value">On:true/Off:false</param>
        /// <returns>Option要素</returns>
        public XmlElement CreateOnOffOptionElement(bool i_value)
        {
            XmlElement optionElem = createImageFrameworkElement("Option");

            string optionValue = string.Empty;
            if (i_value)
            {
                // true gives csik2:On and false gives csik2:Off, and no other text is possible.
                optionValue = createImageKeyword("On");
            }
            else
            {
                optionValue = createImageKeyword("Off");
            }

            optionElem.InnerText = optionValue;

            return optionElem;
        }

        /// <summary>
        /// 選択型パラメータのOptionキーワードを指定するOption要素を作成
        /// </summary>
        /// <param name="i_value">キーワード</param>
        /// <returns>Option要素</returns>
        private XmlElement CreateKeywordOptionElement(string i_value)
        {
            XmlElement optionElem = createImageFrameworkElement("Option");
            // Any string is prefixed as given, e.g. Japanese becomes csik2:Japanese. It is not
            // checked against a known list.
            optionElem.InnerText = createImageKeyword(i_value);
            return optionElem;
        }

        /// <summary>
        /// 選択型パラメータのOn/Offを指定するSelectiveParam要素を作成
        /// </summary>
        /// <param name="i_selectiveParamName">指定する選択型パラメータ名（enumなどに定義しておき渡してください）</param>
        /// <param name="i_value">On:true/Off:false</param>
        /// <returns>SelectiveParam要素</returns>
        public XmlElement CreateOnOffSelectiveParamElement(string i_selectiveParamName, bool i_value)
        {
            // Combines the two helpers, e.g. (SkewCorrection, true) yields a SelectiveParam named
            // csik2:SkewCorrection that contains the Option csik2:On.
            XmlElement selectiveParamElem = CreateSelectiveParamElement(i_selectiveParamName);
            XmlElement optionElem = CreateOnOffOptionElement(i_value);
            selectiveParamElem.AppendChild(optionElem);

            return selectiveParamElem;
        }

        /// <summary>
        /// 値型パラメータを指定するValueParam要素を作成
        /// </summary>
        /// <param name="i_paramName">パラメータ名（enumなどで定義しておき渡してください）</param>
        /// <param name="i_value">値</param>
        /// <returns>ValueParam要素</returns>
        public XmlElement CreateValueParamElement(string i_paramName, object i_value)
        {
            XmlElement valueParamElem = createImageFrameworkElement("ValueParam");
            valueParamElem.SetAttribute("name", createImageKeyword(i_paramName));

            // The child Value uses the common framework namespace even though ValueParam is in the
            // image namespace, matching the Value made by the Property builders.
            XmlElement valueElem = createCommonFrameworkElement("Value");
            // The text comes from the object's own ToString, so its format follows the runtime
            // type and, for culture-sensitive types, the current culture, unlike the invariant
            // form in CreatePageRangeElement.
            valueElem.InnerText = i_value.ToString();
            valueParamElem.AppendChild(valueElem);

            return valueParamElem;
        }

        /// <summary>
        /// 画像処理要素に、OCR解析言語を追記
        /// </summary>
        /// <param name="i_parentElement">OCR要素が追加される親エレメントのインスタンス</param>
        /// <param name="i_ocrList">指定OCR言語リスト</param>
        public void AppendOCRLanguageElement(XmlElement i_parentElement, IList<DtSwatOCRLanguage> i_ocrList)
        {
            // A null or empty list adds no element at all, rather than an empty OCRLanguage
            // parameter.
            if ((i_ocrList is object) && 0 < i_ocrList.Count)
            {
                // 要素作成
                XmlElement ocrLanguageElem = CreateSelectiveParamElement("OCRLanguage");

                // OCR言語指定
                foreach (DtSwatOCRLanguage lang in i_ocrList)
                {
                    // Enum names become keywords, e.g. [Japanese, English] gives two Options,
                    // csik2:Japanese then csik2:English, in list order. Duplicates are not
                    // removed.
                    XmlElement ocrValueElem = CreateKeywordOptionElement(lang.ToString());
                    ocrLanguageElem.AppendChild(ocrValueElem);
                }

                // 親要素に追記
                i_parentElement.AppendChild(ocrLanguageElem);
            }
        }

        /// <summary>
        /// 画像処理要素に追加する、傾き検知の要素を作成
        /// </summary>
        /// <param name="i_value">使用する場合 = true/使用しない場合 = false</param>
        /// <returns>傾き検知要素</returns>
        public XmlElement CreateSkewCorrectionElement(bool i_value)
        {
            // 要素作成
            return CreateOnOffSelectiveParamElement("SkewCorrection", i_value);
        }

        /// <summary>
        /// 画像処理要素に追加する、向き確認の要素を作成
        /// </summary>
        /// <param name="i_value">使用する場合 = true/使用しない場合 = false</param>
        /// <returns>向き確認要素</returns>
        public XmlElement CreateOrientationCorrectionElement(bool i_value)
        {
            return CreateOnOffSelectiveParamElement("OrientationCorrection", i_value);
        }

        /// <summary>
        /// このクラスで使用するcommon frameworkフレームワークの名前空間で、コンテンツ記述に用いる要素を作成
        /// </summary>
        /// <param name="i_localName">ローカル名</param>
        /// <returns>common frameworkで使用するXml要素指定</returns>
        private XmlElement createCommonFrameworkElement(string i_localName)
        {
            // This uses m_xmlDocument, so it throws NullReferenceException if InitializeXml has
            // not run. CreateElement with a prefix and URI writes names such as cpf2:Job.
            return m_xmlDocument.CreateElement(PREFIX_CPF2, i_localName, URI_CPF2);
        }

        /// <summary>
        /// このクラスで使用するcommon frameworkキーワード名前空間のキーワードを作成
        /// </summary>
        /// <param name="i_value">キーワード</param>
        /// <returns>キーワードに、名前空間プレフィックスを付加した値を返す</returns>
        private static string createCommonKeyword(string i_value)
        {
            // This is only string concatenation: the prefix is not bound as a namespace in the
            // document and is simply part of the text, e.g. JobType becomes cpk2:JobType.
            return PREFIX_CPK2 + ":" + i_value;
        }

        /// <summary>
        /// このクラスで使用するimage frameworkフレームワークの名前空間で、コンテンツ記述に用いる要素を作成
        /// </summary>
        /// <param name="i_localName">ローカル名</param>
        /// <returns>image frameworkで使用するXml要素指定</returns>
        private XmlElement createImageFrameworkElement(string i_localName)
        {
            // Follows the same pattern as createCommonFrameworkElement with the csif2 prefix, and
            // has the same need for InitializeXml to run first.
            return m_xmlDocument.CreateElement(PREFIX_CSIF2, i_localName, URI_CSIF2);
        }

        /// <summary>
        /// このクラスで使用するimage frameworkキーワード名前空間のキーワードを作成
        /// </summary>
        /// <param name="i_value">キーワード </param>
        /// <returns>キーワードに、名前空間プレフィックスを付加した値を返す</returns>
        private static string createImageKeyword(string i_value)
        {
            return PREFIX_CSIK2 + ":" + i_value;
        }
    }
}
