/*
 * Checks that a job ticket written from image-correction data with a manual rotation switches skew
 * and orientation correction off and rounds the angle to one decimal. Each test writes its own
 * temporary XML ticket, reads it back and looks up parameters by name, and Dispose removes the
 * file.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Common.SWAT;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The job ticket that the image correction hands to the SWAT engine (swat.dll itself is not here).
    /// </summary>
    public class SwatJobTicketTest : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives each run its own ticket
        /// file.
        /// </summary>
        private readonly string m_ticketPath = Path.Combine(Path.GetTempPath(), "p3-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            // File.Delete does not throw when the file was never written.
            File.Delete(m_ticketPath);
        }

        [Fact]
        public void ARotationSetByHandTurnsTheAutomaticCorrectionsOffAndRoundsTheAngle()
        {
            var ticketData = new CDtImageJobTicketData
            {
                JobType = DtImageJobType.ImageCorrect,
                IsSkewCorrection = true,
                IsOrientationCorrection = true,
                IsManualRotation = true,
                ManualRotation = 12.34,
            };

            CDtJobTicketCreator.CreateJobTicket(ticketData, m_ticketPath);

            var ticket = new XmlDocument();
            ticket.Load(m_ticketPath);
            Assert.Equal("csik2:Off", param(ticket, "csik2:SkewCorrection"));
            Assert.Equal("csik2:Off", param(ticket, "csik2:OrientationCorrection"));
            // 12.34 is expected as 12.3, formatted with the current culture so the decimal
            // separator matches.
            Assert.Equal((12.3).ToString(), param(ticket, "csik2:ImageRotation"));
        }

        /// <summary>The option or value of the ticket's parameter of that name.</summary>
        private static string param(XmlDocument i_ticket, string i_name)
        {
            // Takes the first child element of the element whose name attribute matches; a missing
            // parameter makes this throw a NullReferenceException.
            return i_ticket.SelectSingleNode("//*[@name='" + i_name + "']/*").InnerText;
        }
    }
}
