/*
 * Loads the cabinet settings file dtConverter.iwu as XML and turns its PropertyDescriptions and
 * CabinetProperties sections into item property objects. OpenFile first confirms the file is
 * listed in its directory, matching case-insensitively, and raises not-found or access exceptions;
 * it then hands over to the base class, which provides Stream. LoadToMemory parses that stream and
 * caches the first element of each section. GetPropertyDescriptions and GetCabinetProperties
 * enumerate those cached elements, so they need LoadToMemory to have run. Creating new files is
 * not supported, and no template files are supplied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using System.Xml;
namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Loader for dtConverter.iwu
    /// </summary>
    class CDtIwuLoader : CDtAbstractIwz
    {
        #region private const

        /// <summary>
        /// PropertyDescriptions
        /// </summary>
        private const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

        /// <summary>
        /// CabinetProperties
        /// </summary>
        private const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";

        /// <summary>
        /// IWZC path
        /// </summary>
        public const string IWZC_FILE_NAME = "dtConverter.iwu";

        #endregion

        #region private field
        private XmlNode m_propertyDescriptionNode;

        private XmlNode m_cabinetPropertiesNode;

        /// <summary>
        /// Text type name in an XmlElement object (attribute)
        /// </summary>
        protected const string AttributeNameTextType = "TextType";

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="filePath">Iwz path</param>
        public CDtIwuLoader(string filePath)
        {
            // FilePath is the base-class property that IsIwzFileExist and the base open logic both
            // read.
            FilePath = filePath;
        }

        /// <summary>
        /// Open the file.
        /// </summary>
        /// <param name="i_iwzFileOpenMode">Open mode of the file.</param>
        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // The existence check runs before the base open, so a missing file raises the
            // product's own not-found exceptions.
            IsIwzFileExist();
            base.OpenFile(i_iwzFileOpenMode);
        }

        /// <summary>
        /// Read the document into a memory
        /// </summary>
        public override void LoadToMemory()
        {
            // Stream is supplied by the base class once OpenFile has succeeded.
            XmlDoc = new XmlDocument();
            ((XmlDocument)XmlDoc).Load(Stream);

            // The indexer yields the first matching element anywhere in the document, or null when
            // there is none; the Get methods below enumerate these cached nodes and need them to
            // be present.
            m_cabinetPropertiesNode = ((XmlDocument)XmlDoc).GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
            m_propertyDescriptionNode = ((XmlDocument)XmlDoc).GetElementsByTagName(XMLNODE_PROPERTY_DESCRIPTIONS)[0];
            m_cabinetPropertiesNode = ((XmlDocument)XmlDoc).GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }

        /// <summary>
        /// iwz存在チェック
        /// </summary>
        public void IsIwzFileExist()
        {
            try
            {
                // The directory is listed rather than the file probed directly, so the match is
                // decided by the comparison below; a missing directory surfaces as
                // DirectoryNotFoundException and is handled further down.
                string[] fileList = Directory.GetFiles(Path.GetDirectoryName(FilePath));
                // The path is normalized with CDtCommonFunctions.ReplaceEnFromSlash before it is
                // compared with the listed entries.
                string record = CDtCommonFunctions.ReplaceEnFromSlash(FilePath);

                foreach (string path in fileList)
                {
                    // Because the comparison ignores case, an entry spelled DTCONVERTER.IWU still
                    // matches dtConverter.iwu.
                    if (path.Equals(record, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                string parentDirectory = Path.GetDirectoryName(FilePath);
                // A network path whose parent directory cannot be seen is reported as a missing
                // library root rather than a missing iwu file.
                if (CDtWNetFunctions.IsNetworkDrive(FilePath) && !Directory.Exists(parentDirectory))
                {
                    // ネットワーク接続でルートじゃないっぽい
                    throw CDtDMSNotFoundException.NewInstance("library root not found. path=" + parentDirectory);
                }
                else
                {
                    // A warning is logged before the iwu-not-found exception is thrown.
                    CDtCnvLogging.Instance.LogWarning("IsIwzFileExist Not Found iwu File[{0}]", FilePath);
                    throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + FilePath);
                }
            }
            catch (UnauthorizedAccessException ex) // アクセス権
            {
                // The original exception is kept as the inner exception of the product exception.
                throw CDtUnauthorizedAccessException.NewInstance(ex.Message, ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw CDtDMSNotFoundException.NewInstance("directory not found.", ex);
            }
            catch (IOException ex)
            {
                // Other IOExceptions are only logged, and the method returns normally, so OpenFile
                // goes on to base.OpenFile.
                CDtCnvLogging.Instance.LogWarning("IsIwzFileExist throws IOException. ex={0}message={1}", ex.GetType().FullName, ex.Message);
            }
        }

        /// <summary>
        /// テンプレートファイルのパスリスト
        /// </summary>
        protected override IList<string> GetTemplateFilePath()
        {
            return new List<string>();
        }

        /// <summary>
        /// Create a new IWZ file.
        /// </summary>
        public override void CreateNewIwz()
        {
            // Every call throws.
            throw CDtDMSNotImplementedException.NewInstance("CreateNewIwz is not supported.");
        }

        /// <summary>
        /// テンプレートファイルのリソースパス
        /// </summary>
        protected override string TemplateResource
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// PropertyDefinitionsを取得する
        /// </summary>
        public CDtCabinetItemPropertyDefinition GetPropertyDescriptions()
        {
            List<CDtItemProperty> ItemPropertyBases = new List<CDtItemProperty>();
            List<CDtItemProperty> ExtendedPropertyBases = new List<CDtItemProperty>();

            // The definition is constructed with both lists before the loop fills them.
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition = new CDtCabinetItemPropertyDefinition(ItemPropertyBases, ExtendedPropertyBases);

            // Each child of the PropertyDescriptions node is treated as an XmlElement and
            // converted without its value.
            foreach (XmlElement element in m_propertyDescriptionNode)
            {
                CDtItemProperty prop = ConvertXmlElementToItemPropertyWithoutValue(element);
                // The attribute is looked up in the element's own namespace.
                string textTypeName = element.GetAttribute(AttributeNameTextType, element.NamespaceURI);

                // A value written as DtTextType.Name is reduced to Name so that Enum.TryParse can
                // read it.
                if (textTypeName.StartsWith("DtTextType.", StringComparison.Ordinal))
                {
                    textTypeName = textTypeName.Substring("DtTextType.".Length);
                }

                DtTextType textType;
                // A missing or unrecognized name leaves TextType as the conversion set it.
                if (Enum.TryParse<DtTextType>(textTypeName, out textType))
                {
                    prop.TextType = textType;
                }

                // 組み込みプロパティか判断
                if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    ItemPropertyBases.Add(prop);
                }
                else
                {
                    ExtendedPropertyBases.Add(prop);
                }
            }
            return i_itemPropertyDefinition;


        }

        /// <summary>
        /// CabinetPropertiesを取得する
        /// </summary>
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            List<CDtItemProperty> cabinetItemPropertys = new List<CDtItemProperty>();
            foreach (XmlElement element in m_cabinetPropertiesNode)
            {
                // Unlike the descriptions, cabinet properties are converted with their values, and
                // document order is kept.
                CDtItemProperty prop = ConvertXmlElementToItemProperty(element);

                cabinetItemPropertys.Add(prop);
            }
            return cabinetItemPropertys;
        }

    }
}
