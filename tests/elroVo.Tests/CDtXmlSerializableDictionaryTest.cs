using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The settings dictionary that item properties and search conditions are saved through.
    /// </summary>
    public class CDtXmlSerializableDictionaryTest
    {
        [Fact]
        public void SavedDictionaryReadsBackEqual()
        {
            var saved = new CDtXmlSerializableDictionary { { "Name", "report" }, { "Pages", 12 } };
            var serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            var writer = new StringWriter();
            serializer.Serialize(writer, saved);

            var read = (CDtXmlSerializableDictionary)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(saved, read);
            Assert.Equal(12, read["Pages"]);
            read["Pages"] = 13;
            Assert.NotEqual(saved, read);
        }

        [Fact]
        public void AnEmptyDictionaryIsReadWithoutTakingWhatFollowsIt()
        {
            var reader = XmlReader.Create(new StringReader("<Settings><CDtXmlSerializableDictionary /><Next /></Settings>"));
            reader.ReadStartElement("Settings");
            var read = new CDtXmlSerializableDictionary();

            read.ReadXml(reader);

            Assert.Empty(read);
            Assert.Equal("Next", reader.LocalName);
        }
    }
}
