/*
 * Reads a cabinet's library settings and holds them in read-only properties. ReadSettingFile first
 * opens dtConverter.iwu in the cabinet's local folder through CDtIwuLoader to get the property
 * definitions, the cabinet properties and the hidden flag. It then loads a name-restriction XML
 * from an embedded resource. All the properties stay at their defaults until ReadSettingFile has
 * completed. The private constructor means an instance can only be made with a cabinet path.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Collections.Generic;

using System.Xml.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Xml file loader for settings file.
    /// </summary>
    [CDtClassIdAttribute(5, 03, 11)]
    internal class CDtLibrarySettingXmlLoader
    {
        #region private field

        /// <summary>
        /// m_cabinetPath
        /// </summary>
        private string m_cabinetPath;

        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        private CDtLibrarySettingXmlLoader()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_cabinetPath">Path of the default cabinet</param>
        public CDtLibrarySettingXmlLoader(string i_cabinetPath)
        {
            // The stored path is a cabinet identifier, which is converted to a local folder each
            // time the file is read.
            m_cabinetPath = i_cabinetPath;
        }
        #endregion

        #region public prop

        /// <summary>
        /// ItemPropertyDefinition
        /// </summary>
        public CDtCabinetItemPropertyDefinition ItemProertyDefinition { get; private set; }

        /// <summary>
        /// CabinetProperties
        /// </summary>
        public IList<CDtItemProperty> CabinetProperties { get; private set; }

        /// <summary>
        /// Name Restrict
        /// </summary>
        public string NameRestrict { get; private set; }

        /// <summary>
        /// Whether the iwu file is hidden
        /// </summary>
        public bool IsIwuHidden { get; private set; }
        #endregion

        #region public method

        /// <summary>
        /// Setting File Read
        /// </summary>
        /// <param name="i_glResourceDic">glossary ResourceDictionary</param>
        public void ReadSettingFile(ResourceDictionary i_glResourceDic)
        {
            // The iwu file is read first; if it throws, NameRestrict is never loaded.
            ReadPropertyDefinitionsFromXml(i_glResourceDic);
            ReadNameRestrictFromXml();
        }
        #endregion

        #region private method

        /// <summary>
        /// Property deinitions Read
        /// </summary>
        /// <param name="i_glResourceDic">glossary ResourceDictionary</param>
        private void ReadPropertyDefinitionsFromXml(ResourceDictionary i_glResourceDic)
        {
            string cabinetIdPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(m_cabinetPath);

            // The iwu file is expected directly inside the cabinet's local folder.
            CDtIwuLoader loader = new CDtIwuLoader(cabinetIdPath + Path.DirectorySeparatorChar + CDtIwuLoader.IWZC_FILE_NAME);
            // CloseFile sits in the finally block, so it runs even when opening or loading throws.
            try
            {
                // The glossary dictionary is handed to the loader before the file is opened.
                loader.SetGlossaryResourceDictionary(i_glResourceDic);
                // The order Open, then LoadToMemory, then the Get calls is required, because the
                // Get methods read nodes cached by LoadToMemory.
                loader.OpenFile(DtIwzFileOpenMode.Read);
                loader.LoadToMemory();

                ItemProertyDefinition = loader.GetPropertyDescriptions();
                CabinetProperties = loader.GetCabinetProperties();

                 IsIwuHidden=loader.IsHidden;
			}
            finally
            {
                loader.CloseFile();
            }
        }

        /// <summary>
        /// Value set to NameRestrict
        /// </summary>
        private void ReadNameRestrictFromXml()
        {
            XDocument xDocument = null;
            Stream stream = null;

            try
            {
                // The XML comes from a resource embedded in this assembly, not from the cabinet.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Selnevel.elroVo.DMS.DMConvert.Template.NameRestrict.xml");
                using (TextReader textReader = new StreamReader(stream))
                {
                    // The StreamReader now owns the stream; clearing the local variable stops the
                    // finally block from disposing it a second time, while the stream is still
                    // disposed if the reader could not be created.
                    stream = null;
                    xDocument = XDocument.Load(textReader, LoadOptions.PreserveWhitespace);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
            // XDocument.ToString omits the XML declaration, so the declaration text is put in
            // front of the document text.
            NameRestrict = xDocument.Declaration.ToString() + xDocument.ToString(); //デフォルトのXmlDeclarationがDocumentTypeが間違っているので、再設定する。
        }
        #endregion
    }
}
