using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// This class manages a dtConverter.iwu file to cabinet.properties information.
    /// </summary>
    class CDtCabinetIwz : CDtAbstractIwz
    {
        #region Constants Fields

        /// <summary>
        /// XmlNode name : PropertyDescriptions. 
        /// </summary>
        private const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

        /// <summary>
        /// XmlNode name : CabinetProperties. 
        /// </summary>
        private const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";

        /// <summary>
        /// dtConverter file name.
        /// </summary>
        public const string IWZC_FILE_NAME = "dtConverter.iwu";

        #endregion

        #region Fields

        /// <summary>XmlNode for CabinetProperties</summary>
        XmlNode m_cabinetPropertiesNode;

        #endregion

        #region Public Methods

        #region Constructor

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="filePath">iwu file path.</param>
        public CDtCabinetIwz(string filePath)
        {
            base.FilePath = filePath;
        }

        #endregion

        #region Override from AbstractIwz

        /// <summary>XmlDocument initialize.</summary>
        public override void LoadToMemory()
        {
            // Stream must be set before this call. Each call builds a new document and drops any
            // earlier in-memory edits.
            base.XmlDoc = new XmlDocument();
            ((XmlDocument)base.XmlDoc).Load(base.Stream);
            // Only the first CabinetProperties element is used. The document must contain one,
            // because the set and get methods use this node without a null check.
            m_cabinetPropertiesNode = ((XmlDocument)base.XmlDoc).GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }

        #endregion

        #region Cabinet Properties

        /// <summary>Set cabinet properties.</summary>
        /// <param name="i_cabinetProperties">cabinet properties</param>
        public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
        {
            foreach (CDtItemProperty itemProperty in i_cabinetProperties)
            {
                // The old element with the same key is removed first so each key appears at most
                // once. A replaced property becomes the last child.
                RemoveItemPropertyElementFromXmlNode(this.m_cabinetPropertiesNode, itemProperty);
                XmlElement insertElement = ConvertItemPropertyToXmlElement(itemProperty, base.XmlDoc) as XmlElement;
                this.m_cabinetPropertiesNode.AppendChild(insertElement);
            }
        }

        /// <summary>Get cabinet properties.</summary>
        /// <param name="i_propertyKey">property key.</param>
        /// <returns>ItemProperty</returns>
        public CDtItemProperty GetCabinetProperty(string i_propertyKey)
        {
            int index = GetPropertyIndex(m_cabinetPropertiesNode, i_propertyKey);
            // A key that is not present gives null, not an exception.
            if (index < 0)
            {
                return null;
            }
            // The index from GetPropertyIndex is applied to this node's ChildNodes, so both must
            // count children the same way.
            return ConvertXmlElementToItemProperty((XmlElement)this.m_cabinetPropertiesNode.ChildNodes[index]);
        }

        #endregion

        #endregion

        #region Private Methods

        #region Inherited from CDtAbstractIwz

        /// <summary>
        /// SetUp the convert library folder.
        /// </summary>
        /// <returns>List folder name for setup.</returns>
        protected override IList<string> GetTemplateFilePath()
        {
            return new List<String>();
        }

        /// <summary>
        /// Create a new dtConverter.iwu.
        /// </summary>
        public override void CreateNewIwz()
        {
            // This class only edits an existing file, so nothing is created here and no template
            // is used.
            return;
        }
        #endregion

        /// <summary>
        /// Getter of template resource path.
        /// </summary>
        protected override string TemplateResource
        {
            get { return String.Empty; }
        }

        #endregion


    }
}
