/*
 * Chooses the XML maker for a ticket from the ticket's runtime type, and for image tickets also
 * from JobType, then validates the maker before returning it. Each private helper casts the ticket
 * with as and returns null when it doesn't apply. Any null result ends in NotImplementedException,
 * so callers get either a validated maker or an exception.
 */
using System;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// IDtJobXmlMakerを生成するファクトリークラスです。
    /// </summary>
    internal static class CDtJobXmlMakerFactory
    {
        /// <summary>
        /// チケットデータに対応するジョブチケット生成オブジェクトを取得します。
        /// </summary>
        /// <param name="i_xmlAssistant">チケット生成アシスタント。</param>
        /// <param name="i_ticketData">チケットデータ。</param>
        /// <returns>ジョブチケット生成オブジェクト。</returns>
        public static IDtJobXmlMaker GetInstance(
            CDtTicketXmlAssistant i_xmlAssistant, CDtJobTicketData i_ticketData)
        {
            IDtJobXmlMaker retJobXmlMaker = null;
            // The type tests run in the order PDF, image, Office; a null ticket fails every test.
            if (i_ticketData is CDtPdfJobTicketData)
            {
                retJobXmlMaker = getPdfInstance(i_xmlAssistant, i_ticketData);
            }
            else if (i_ticketData is CDtImageJobTicketData)
            {
                retJobXmlMaker = getImageInstance(i_xmlAssistant, i_ticketData);
            }
            else if (i_ticketData is CDtOfficeJobTicketData)
            {
                retJobXmlMaker = getOfficeInstance(i_xmlAssistant, i_ticketData);
            }

            // ValidateParameter runs before the maker is handed out, so a maker that rejects its
            // data throws here rather than later, during XML building.
            if (retJobXmlMaker != null)
            {
                retJobXmlMaker.ValidateParameter();
            }
            else
            {
                // Reached for a null ticket, for a ticket type with no branch here, or for an
                // image ticket whose JobType is neither ImageCorrect nor RotateDetection.
                throw new NotImplementedException("未対応のチケットデータです。");
            }

            return retJobXmlMaker;
        }

        /// <summary>
        /// 文字付きPDFの生成を行うインスタンスを生成します。
        /// </summary>
        /// <param name="i_xmlAssistant">チケット生成アシスタント。</param>
        /// <param name="i_ticketData">チケットデータ。</param>
        /// <returns>文字付きPDFのジョブチケット生成オブジェクト。</returns>
        private static IDtJobXmlMaker getPdfInstance(
            CDtTicketXmlAssistant i_xmlAssistant, CDtJobTicketData i_ticketData)
        {
            IDtJobXmlMaker retJobXmlMaker = null;
            // After the type test in GetInstance this cast can't yield null, but a null result
            // would still be handled by returning null.
            var ticketData = i_ticketData as CDtPdfJobTicketData;
            if (ticketData != null)
            {
                retJobXmlMaker = new CDtSearchablePdfJobXmlMaker(i_xmlAssistant, ticketData);
            }

            return retJobXmlMaker;
        }

        /// <summary>
        /// 画像補正ジョブの生成を行うインスタンスを生成します。
        /// </summary>
        /// <param name="i_xmlAssistant">チケット生成アシスタント。</param>
        /// <param name="i_ticketData">チケットデータ。</param>
        /// <returns>画像補正ジョブのジョブチケット生成オブジェクト。</returns>
        private static IDtJobXmlMaker getImageInstance(
            CDtTicketXmlAssistant i_xmlAssistant, CDtJobTicketData i_ticketData)
        {
            IDtJobXmlMaker retJobXmlMaker = null;
            var ticketData = i_ticketData as CDtImageJobTicketData;
            if (ticketData != null)
            {
                // Any other JobType value leaves the result null, which GetInstance reports as
                // NotImplementedException.
                if (ticketData.JobType == DtImageJobType.ImageCorrect)
                {
                    retJobXmlMaker =
                        new CDtImageCorrectJobXmlMaker(i_xmlAssistant, ticketData);
                }
                else if (ticketData.JobType == DtImageJobType.RotateDetection)
                {
                    retJobXmlMaker =
                        new CDtImageRotateDetectionXmlMaker(i_xmlAssistant, ticketData);
                }
            }

            return retJobXmlMaker;
        }

        /// <summary>
        /// Officeジョブの生成を行うインスタンスを生成します。
        /// </summary>
        /// <param name="i_xmlAssistant">チケット生成アシスタント。</param>
        /// <param name="i_ticketData">チケットデータ。</param>
        /// <returns>Officeジョブのジョブチケット生成オブジェクト。</returns>
        private static IDtJobXmlMaker getOfficeInstance(
            CDtTicketXmlAssistant i_xmlAssistant, CDtJobTicketData i_ticketData)
        {
            IDtJobXmlMaker retJobXmlMaker = null;
            var ticketData = i_ticketData as CDtOfficeJobTicketData;
            if (ticketData != null)
            {
                // The Office maker receives the cast ticket, so it works with the Office-specific
                // properties.
                retJobXmlMaker = new CDtOfficeConvertJobXmlMaker(i_xmlAssistant, ticketData);
            }

            return retJobXmlMaker;
        }
    }
}
