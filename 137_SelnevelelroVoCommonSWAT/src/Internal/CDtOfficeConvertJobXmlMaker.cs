/*
 * Builds the Job section of a ticket for Word or Excel conversion, using a shared
 * CDtTicketXmlAssistant so that every element belongs to the assistant's current document.
 * ValidateParameter checks the ticket data before any XML is made. AppendJobElement then writes
 * the job type, the input file list, and an image-process block with OCR languages and skew and
 * orientation switches, plus two layout switches for Word only. AppendResourcesElement adds
 * nothing, so CDtTicketXmlCreator drops its empty root-level Resources and the input files appear
 * only under Job.
 */
using System;
using System.Xml;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// iW-DT|Office変換実行のチケットXMLを作成
    /// </summary>
    internal class CDtOfficeConvertJobXmlMaker : IDtJobXmlMaker
    {
        /// <summary>
        /// ログクラス名定義
        /// </summary>
        private const string LOG_CLASS_NAME = nameof(CDtOfficeConvertJobXmlMaker) + ".";

        /// <summary>
        /// XML作成補佐クラスのインスタンス
        /// </summary>
        private CDtTicketXmlAssistant m_xmlAssistant;

        /// <summary>
        /// チケットデータのインスタンス
        /// </summary>
        private CDtOfficeJobTicketData m_ticketData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 外部から使用不可
        /// </remarks>
        private CDtOfficeConvertJobXmlMaker() : base()
        {
        }

        /// <summary>
        /// 初期化処理付き
        /// </summary>
        /// <remarks>外部公開用</remarks>
        public CDtOfficeConvertJobXmlMaker(CDtTicketXmlAssistant i_xmlAssistant, CDtOfficeJobTicketData i_ticketData) : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtOfficeConvertJobXmlMaker), "Argument1 = {0} : Argument2 = {1}", nameof(i_xmlAssistant), i_ticketData);

                m_xmlAssistant = i_xmlAssistant;
                m_ticketData = i_ticketData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtOfficeConvertJobXmlMaker));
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
            // The checks run in this order and stop at the first failure, each raising
            // InvalidOperationException. Null ticket data is tested first so that the property
            // reads below are never made on null.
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

            // Only Word conversion is restricted here: layout off with background-as-image on is
            // rejected, e.g. IsRetainLayout=false with IsRetainBackgroundAsImage=true. For Excel
            // both flags are ignored, and AppendJobElement never writes them.
            if ((m_ticketData.JobType == DtOfficeJobType.WordConversion) && 
                (!m_ticketData.IsRetainLayout) && 
                (m_ticketData.IsRetainBackgroundAsImage))
            {
                throw new InvalidOperationException("レイアウト保持設定OFFの場合は、背景画像設定ONにはできない。");
            }
        }

        /// <summary>
        /// Resources要素を作成
        /// </summary>
        /// <param name="i_parentElement">親要素</param>
        public void AppendResourcesElement(XmlElement i_parentElement)
        {
            // iW-DT|Officeでは利用しない
        }

        /// <summary>
        /// チケットJob要素を作成
        /// </summary>
        /// <param name="i_parentElement">親要素</param>
        public void AppendJobElement(XmlElement i_parentElement)
        {
            // The enum name becomes the keyword, e.g. WordConversion gives a Property named
            // cpk2:JobType whose Value is cpk2:WordConversion. ValidateParameter does not check
            // the job type, so None would be written as cpk2:None.
            XmlElement jobTypeElem = m_xmlAssistant.CreateJobTypePropertyElement(m_ticketData.JobType.ToString());
            i_parentElement.AppendChild(jobTypeElem);

            // Unlike the root-level Resources, this Resources element is nested inside the Job
            // element passed in, with one ContentFile per path in list order.
            XmlElement resouceElem = m_xmlAssistant.CreateResourcesElement();
            m_xmlAssistant.AppendContentFileElement(resouceElem, m_ticketData.ContentFilePathList);
            i_parentElement.AppendChild(resouceElem);

            XmlElement imageProcessElem = m_xmlAssistant.CreateImageProcessTicketElement();
            i_parentElement.AppendChild(imageProcessElem);

            // OCR language options go in before the skew and orientation switches, so the
            // ImageProcessTicket children keep this fixed order.
            m_xmlAssistant.AppendOCRLanguageElement(imageProcessElem, m_ticketData.OCRLanguageList);

            XmlElement skewCorrectionElement = m_xmlAssistant.CreateSkewCorrectionElement(m_ticketData.IsSkewCorrection);
            imageProcessElem.AppendChild(skewCorrectionElement);

            XmlElement orientationCorrectionElem = m_xmlAssistant.CreateOrientationCorrectionElement(m_ticketData.IsOrientationCorrection);
            imageProcessElem.AppendChild(orientationCorrectionElem);

            // レイアウト保持設定と背景画像設定
            if (m_ticketData.JobType == DtOfficeJobType.WordConversion)
            {
                // These two switches are emitted only for Word conversion, each as an On/Off
                // SelectiveParam, so an Excel ticket carries only the OCR language, skew and
                // orientation settings.
                XmlElement retainLayoutElem = m_xmlAssistant.CreateOnOffSelectiveParamElement("RetainLayout", m_ticketData.IsRetainLayout);
                imageProcessElem.AppendChild(retainLayoutElem);

                XmlElement retainBackgroundAsImageElem = m_xmlAssistant.CreateOnOffSelectiveParamElement("RetainBackgroundAsImage", m_ticketData.IsRetainBackgroundAsImage);
                imageProcessElem.AppendChild(retainBackgroundAsImageElem);
            }
        }
    }
}
