/*
 * Checks a ticket data object and an output path, has the XML creator build the ticket document
 * from the data, and saves that document to the path. Entry, exit and any exception are logged,
 * and the exception is rethrown unchanged.
 */
using System;

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.SWAT.Internal;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// ジョブチケット生成モジュールです。
    /// </summary>
    public static class CDtJobTicketCreator
    {
        /// <summary>
        /// SWAT関連のログ記録クラス名を示すフォーマットです。
        /// 一度しか使用しないが定数として宣言していた方が記録時にクラス名を使用するための
        /// 定数を宣言していることが分かりやすい。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtJobTicketCreator.";

        /// <summary>
        /// ジョブチケットを生成します。
        /// </summary>
        /// <param name="i_ticketData">チケットデータ。</param>
        /// <param name="i_outputTicketPath">生成するチケットの保存先。</param>
        public static void CreateJobTicket(
            CDtJobTicketData i_ticketData, string i_outputTicketPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtJobTicketCreator.CreateJobTicket",
                    "Argument1 = {0} : Argument2 = {1}", i_ticketData, i_outputTicketPath);
                if (i_ticketData == null)
                {
                    throw new ArgumentNullException("i_ticketData");
                }

                // An empty string is rejected the same as null, so nothing is built or written
                // without a destination.
                if (string.IsNullOrEmpty(i_outputTicketPath))
                {
                    throw new ArgumentException("チケット保存先が指定されていない",
                        "i_outputTicketPath");
                }

                var ticketCreator = new CDtTicketXmlCreator(i_ticketData);
                var ticketXmlDoc = ticketCreator.CreateXml();
                // When the creator returns no document, nothing is saved and the call still ends
                // normally, so this method gives callers no sign that no file was written.
                if (ticketXmlDoc != null)
                {
                    CIwFile.Save(ticketXmlDoc, i_outputTicketPath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so every start entry gets a matching end
                // entry.
                CDtDefines.LOGGER.LogFunctionEnd("CDtJobTicketCreator.CreateJobTicket");
            }
        }
    }
}
