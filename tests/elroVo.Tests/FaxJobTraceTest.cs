using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.JobManager.Trace;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The fax job tracer matches a device's communication log to the job's recipients by dial data,
    /// compared by the recipient's number type.
    /// </summary>
    public class FaxJobTraceTest
    {
        [Fact]
        public void TelephoneNumbersMatchWithoutSeparatorsAndUrisMatchWhole()
        {
            Assert.True(CDtTracerUtility.CompareDialData("03-1234-5678", "(03) 1234 5678", DtFaxNumberType.NUMBER));
            Assert.False(CDtTracerUtility.CompareDialData("03-1234-5678", "(03) 1234 5678", DtFaxNumberType.URI));
            Assert.True(CDtTracerUtility.CompareDialData("Fax@Example.jp", "fax@example.jp", DtFaxNumberType.URI));
            Assert.False(CDtTracerUtility.CompareDialData("0312345678", null, DtFaxNumberType.NUMBER));
        }

        [Fact]
        public void APrinterWhoseDriverCheckCannotRunIsNotSupported()
        {
            // The driver check library (DtTU.dll) does not load here, so the check cannot run.
            Assert.NotEqual(DtDriverResult.DR_Success, CDtTracerUtility.CheckPrinterSupported("Office Printer"));
        }
    }
}
