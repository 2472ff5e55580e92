/*
 * Checks ConvertFile's argument checks: a timeout of 0 gives ArgumentException, and with a timeout
 * of 60, a source path that cannot exist, a fresh GUID name in the temp folder, gives
 * FileNotFoundException.
 */
using System;
using System.IO;
using Selnevel.elroVo.Writer.FileConvert;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Rules of the writer file convert part (044) that a conversion to PDF rests on.</summary>
    public class WriterFileConvertTest
    {
        [Fact]
        public void ConvertFileRefusesAZeroTimeoutAndAMissingSourceBeforeLookingForTheWriter()
        {
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx");
            using (CDtFileConverter converter = new CDtFileConverter())
            {
                // The source is missing here too, so the timeout check must come first.
                Assert.Throws<ArgumentException>(() => converter.ConvertFile(0, false, source, source + ".pdf", null));
                Assert.Throws<FileNotFoundException>(() => converter.ConvertFile(60, false, source, source + ".pdf", null));
            }
        }
    }
}
