using System.IO;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.OfficeInterop;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Watching an Office file that was opened for auto check-in until it is closed (Office is not installed here).
    /// </summary>
    public class OfficeClosedMonitorTest
    {
        [Fact]
        public void AWorkbookWhoseExcelCannotStartIsReportedAsAStartupFailure()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            File.WriteAllText(path, "x");
            try
            {
                var ex = Assert.Throws<CDtStartupException>(() =>
                    CDtOfficeApplicationClosedMonitor.OfficeApplicationClosedMonitor(path, DtOfficeApplicationType.Excel, (p, e) => { }));

                Assert.IsType<COMException>(ex.InnerException);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AReadOnlyFileIsNotWatchedAsItsEditsCouldNotBeSaved()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");
            File.WriteAllText(path, "x");
            File.SetAttributes(path, FileAttributes.ReadOnly);
            try
            {
                Assert.Throws<CDtReadOnlyException>(() =>
                    CDtOfficeApplicationClosedMonitor.OfficeApplicationClosedMonitor(path, DtOfficeApplicationType.Word, (p, e) => { }));
            }
            finally
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }
    }
}
