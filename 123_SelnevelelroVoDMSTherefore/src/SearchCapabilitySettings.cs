using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Search capability of a Therefore library: attribute search (through the category's search
    /// conditions) and simple search; no full-text and no direct attribute search.
    /// </summary>
    internal class SearchCapabilitySettings
    {
        #region Fields
        /// <summary>
        /// search capability
        /// </summary>
        private readonly CDtXmlSerializableDictionary m_searchCapability;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchCapabilitySettings"/> class.
        /// </summary>
        public SearchCapabilitySettings()
        {
            m_searchCapability = new CDtXmlSerializableDictionary();
            m_searchCapability["CanAttributeSearch"] = true;
            m_searchCapability["CanAttributeSearchDirectly"] = false;
            m_searchCapability["CanFullTextSearch"] = false;
            m_searchCapability["CanSimpleSearch"] = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets serialized format (XML) search capability.
        /// </summary>
        public string SerializedSearchCapability
        {
            get
            {
                var serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
                var builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(new StringWriter(builder)))
                {
                    serializer.Serialize(writer, m_searchCapability);
                }
                return builder.ToString();
            }
        }
        #endregion
    }
}
