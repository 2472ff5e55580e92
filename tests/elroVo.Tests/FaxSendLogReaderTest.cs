using Selnevel.elroVo.DMS.DBManager.Fax.DAO.ProtocolHandler;
using Selnevel.iW.FaxSendLog.IReader;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The fax send log reader that 077 CIwFaxSendLogReader gets from 115's factory: the DB manager's send
    /// history reader (102), built in the core, with no plug-in DLL beside the caller.
    /// </summary>
    [Collection("CIwLib")]
    public class FaxSendLogReaderTest
    {
        [Fact]
        public void TheSendHistoryReaderIsCreatedFromTheCore()
        {
            IDtSendLogReader reader = new CIwFaxSendLogReaderFactory().Create();

            Assert.IsType<CDtSendHistoryReaderDB>(reader);
        }
    }
}
