/*
 * Turns a job ticket data object into a complete ticket XmlDocument. The constructor pairs one new
 * CDtTicketXmlAssistant with the job-specific maker returned by CDtJobXmlMakerFactory, passing the
 * same assistant so both work in one document. CreateXml resets the document, lets the maker fill
 * a Resources element and a Job element, and attaches each to the root only when it received
 * children.
 */
using System;
using System.Xml;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// ジョブチケットXML作成クラス
    /// </summary>
    internal class CDtTicketXmlCreator
    {
        /// <summary>
        /// ログクラス名定義
        /// </summary>
        private const string LOG_CLASS_NAME = nameof(CDtTicketXmlCreator) + ".";

        /// <summary>
        /// XML作成補佐クラスのインスタンス
        /// </summary>
        private CDtTicketXmlAssistant m_xmlAssistant;

        /// <summary>
        /// 仕事チケットXML作成用クラスのインスタンス
        /// </summary>
        private IDtJobXmlMaker m_jobMaker;

        /// <summary>
        /// フィールドの初期化をしない場合のために、空でも作っておく
        /// </summary>
        private CDtTicketXmlCreator() : base()
        {
            // DO_NOTHING
        }

        /// <summary>
        /// 初期化をする場合はこちら
        /// </summary>
        public CDtTicketXmlCreator(CDtJobTicketData i_ticketData) : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtTicketXmlCreator), "Argument1 = {0}", i_ticketData);

                // Null data is rejected before the factory is called, and the finally block still
                // logs the end of the constructor.
                if (i_ticketData is null)
                {
                    // 引数にnullが指定されています
                    throw new ArgumentNullException(nameof(i_ticketData));
                }

                m_xmlAssistant = new CDtTicketXmlAssistant();
                m_jobMaker = CDtJobXmlMakerFactory.GetInstance(m_xmlAssistant, i_ticketData);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtTicketXmlCreator));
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
        /// XML作成
        /// </summary>
        /// <returns>作成したチケットXml</returns>
        public XmlDocument CreateXml()
        {
            XmlDocument ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + nameof(CreateXml));

                // Xmlドキュメント作成
                m_xmlAssistant.InitializeXml();

                // Resources要素を作成
                XmlElement resourceElem = m_xmlAssistant.CreateResourcesElement();

                // ジョブ必要なチケット部生成
                m_jobMaker.AppendResourcesElement(resourceElem);

                // An empty Resources is left out of the ticket. With the office and searchable-PDF
                // makers it is always empty, since their AppendResourcesElement adds nothing.
                if (resourceElem.HasChildNodes)
                {
                    m_xmlAssistant.AppendRootChild(resourceElem);
                }

                // ジョブ要素を作成
                XmlElement jobElem = m_xmlAssistant.CreateJobElement();

                // ジョブ必要なチケット部生成
                m_jobMaker.AppendJobElement(jobElem);

                // The same rule holds for Job: if the maker added nothing, the ticket contains
                // only the root.
                if (jobElem.HasChildNodes)
                {
                    m_xmlAssistant.AppendRootChild(jobElem);
                }

                // チケットを返す
                ret = m_xmlAssistant.GetXmlDocument();
            }
            finally
            {
                // This runs both on success and when an exception is thrown. After an exception
                // ret is still null, so null is logged and the exception propagates.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + nameof(CreateXml), "Return = {0}", ret);
            }

            return ret;
        }
    }
}
