/*
 * Builds the Job section of a ticket for searchable-PDF conversion, using a shared
 * CDtTicketXmlAssistant so that all elements belong to the assistant's current document.
 * ValidateParameter requires ticket data, at least one input path and at least one OCR language.
 * AppendJobElement then writes a fixed job type, the input files and an image-process block with
 * OCR languages and skew and orientation switches. AppendResourcesElement adds nothing, so
 * CDtTicketXmlCreator drops the empty root Resources.
 */
using System;
using System.Xml;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// iW-DT|Searchable PDF化実行のチケットXMLを作成
    /// </summary>
    internal class CDtSearchablePdfJobXmlMaker : IDtJobXmlMaker
    {
        /// <summary>
        /// ログクラス名定義
        /// </summary>
        private const string LOG_CLASS_NAME = nameof(CDtSearchablePdfJobXmlMaker) + ".";

        /// <summary>
        /// XML作成補佐クラスのインスタンス
        /// </summary>
        private CDtTicketXmlAssistant m_xmlAssistant;

        /// <summary>
        /// チケットデータのインスタンス
        /// </summary>
        private CDtPdfJobTicketData m_ticketData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 外部から使用不可
        /// </remarks>
        private CDtSearchablePdfJobXmlMaker() : base()
        {
        }

        /// <summary>
        /// 初期化処理付き
        /// </summary>
        /// <remarks>外部公開用</remarks>
        public CDtSearchablePdfJobXmlMaker(CDtTicketXmlAssistant i_xmlAssistant, CDtPdfJobTicketData i_ticketData) : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtSearchablePdfJobXmlMaker), "Argument1 = {0} : Argument2 = {1}", nameof(i_xmlAssistant), i_ticketData);

                m_xmlAssistant = i_xmlAssistant;
                m_ticketData = i_ticketData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtSearchablePdfJobXmlMaker));
            }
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
        /// 引数チェック
        /// </summary>
        public void ValidateParameter()
        {
            // Checks stop at the first failure with InvalidOperationException. Null ticket data is
            // tested first, so the list counts below are never read from null.
            if (m_ticketData is null)
            {
                throw new InvalidOperationException("チケットデータが設定されていない、またはデータの形式が不正。");
            }

            if (m_ticketData.ContentFilePathList.Count == 0)
            {
                throw new InvalidOperationException("入力ファイルパスが指定されていない。");
            }

            if (m_ticketData.OCRLanguageList.Count == 0)
            {
                throw new InvalidOperationException("OCR言語が指定されていない。");
            }
        }

        /// <summary>
        /// Resources要素を作成
        /// </summary>
        /// <param name="i_parentElement">親要素</param>
        public void AppendResourcesElement(XmlElement i_parentElement)
        {
            // iW-DT|Searchable PDFでは利用しない
        }

        /// <summary>
        /// チケットJob要素を作成
        /// </summary>
        /// <param name="i_parentElement">親要素</param>
        public void AppendJobElement(XmlElement i_parentElement)
        {
            // The job type does not come from the ticket data. It is always this keyword, written
            // as a Property named cpk2:JobType with the Value cpk2:PDFConversion.
            const string jobTypeString = "PDFConversion";

            XmlElement jobTypeElem = m_xmlAssistant.CreateJobTypePropertyElement(jobTypeString);
            i_parentElement.AppendChild(jobTypeElem);
            
            // Input files are nested in a Resources element inside Job, one ContentFile per path
            // in list order, e.g. two paths give two ContentFile children.
            XmlElement resouceElem = m_xmlAssistant.CreateResourcesElement();
            m_xmlAssistant.AppendContentFileElement(resouceElem, m_ticketData.ContentFilePathList);
            i_parentElement.AppendChild(resouceElem);
            
            XmlElement imageProcessElem = m_xmlAssistant.CreateImageProcessTicketElement();
            i_parentElement.AppendChild(imageProcessElem);
            
            // When ValidateParameter has run first, the language list is non-empty, so an
            // OCRLanguage SelectiveParam is always added. The assistant itself silently skips a
            // null or empty list.
            m_xmlAssistant.AppendOCRLanguageElement(imageProcessElem, m_ticketData.OCRLanguageList);

            XmlElement skewCorrectionElem = m_xmlAssistant.CreateSkewCorrectionElement(m_ticketData.IsSkewCorrection);
            imageProcessElem.AppendChild(skewCorrectionElem);

            XmlElement orientationCorrectionElem = m_xmlAssistant.CreateOrientationCorrectionElement(m_ticketData.IsOrientationCorrection);
            imageProcessElem.AppendChild(orientationCorrectionElem);
        }
    }
}
