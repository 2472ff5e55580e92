using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Fax.DAO.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.Utility;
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

        [Fact]
        public void TheDiffCrawlerTakesTheExtensionOffAnUpperCaseIwfuFile()
        {
            // The find returned a fax file whose extension is in upper case.
            var findData = new CDtFindData();
            typeof(CDtFindData).GetField("m_fullPath", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(findData, Path.Combine(Path.GetTempPath(), "2026", "12", "14", "123.IWFU"));
            typeof(CDtFindData).GetField("m_lastWriteTime", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(findData, DateTime.Now.ToFileTime());

            var item = (CDtDbmItemInfo)typeof(CDtDaoDiffCrawler).GetMethod("getItemInfo", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { findData });

            Assert.Equal("123", item.FaxFileName);
        }
    }
}
