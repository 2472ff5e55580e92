using Selnevel.elroVo.Common.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The items (150 CDtItem) that the libraries hand to the Browser, with their basic properties.
    /// </summary>
    public class CommonDataTest
    {
        [Fact]
        public void ANameSetOnANewItemStaysAfterItsBasicPropertiesAreRead()
        {
            var item = new CDtFileItem("C:/docs/report.pdf");
            item.Name = "report";

            Assert.Contains(item.BasicProperties, p => p.Item == "Selnevel.elroVo.Name");
            Assert.Equal("report", item.Name);
        }
    }
}
