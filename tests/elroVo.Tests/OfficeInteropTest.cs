using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.OfficeInterop;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The Office print managers that the file conversion to PDF drives (Office is not installed here).
    /// </summary>
    public class OfficeInteropTest
    {
        [Fact]
        public void ExcelThatCannotStartIsReportedAsAStartupFailureWithItsCause()
        {
            var ex = Assert.Throws<CDtStartupException>(() => new CDtPrintManagerExcel());

            Assert.IsType<COMException>(ex.InnerException);
        }
    }
}
