/*
 * Reads and writes PDF and TIFF output settings kept as an XML list of Item elements, each holding
 * a property name and a value string. Loading walks an element's items through setProperty into a
 * CDtPdfSettingXmlData and wraps it in a CDtPdfSettingsData or CDtTiffSettingsData, depending on
 * the setting type. Saving reads the stored items the same way. isSavePdfSetting or
 * isSaveTiffSetting then compares them with the current settings, copies the settings in and
 * reports a change; only then does createRootNode build the full item set for the type, existing
 * items get new values and missing ones are moved in. getDataFromProperty is the inverse of
 * setProperty, so names and formats must stay matched in both, and InitializePdfSetting prepares
 * the folder and an empty Items root.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.IO;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    /// <summary>
    /// Utility Class for Save/Load PDF Setting XML File.
    /// </summary>
    public static class CDtPdfSettingXmlUtility
    {
        #region Private Define
        /// <summary>
        /// PDF Setting Properties( for XML Data ).
        /// </summary>
        private const string PDF_SETTING_PROPERTY_SELECTED_COMPRESSION = "Selected Compression";
        /// <summary>
        /// These strings are the property attribute values stored in the XML. setProperty,
        /// getDataFromProperty and createRootNode match them with exact, case-sensitive
        /// string.Equals, and their spacing differs from name to name. Changing the text of one
        /// would leave items already saved under the old text unrecognised.
        /// </summary>
        private const string PDF_SETTING_PROPERTY_REQUIRE_PASSWORD = "Require Password";
        private const string PDF_SETTING_PROPERTY_SELECTED_COMPATIBILITY = "Selected Compatibility";
        private const string PDF_SETTING_PROPERTY_REQUIRE_OPEN_PASSWORD = "Require OpenDocumentPassword";
        private const string PDF_SETTING_PROPERTY_REQUIRE_EDIT_PASSWORD = "Require EditDocumentPassword";
        private const string PDF_SETTING_PROPERTY_SELECTED_PRINTING_ALLOWED = "Selected PrintingAllowed";
        private const string PDF_SETTING_PROPERTY_SELECTED_CHANGE_ALLOWED = "Selected ChangeAllowed";
        private const string PDF_SETTING_PROPERTY_SELECTED_COPY_CONTENTS = "Selected CopyContents";
        private const string PDF_SETTING_PROPERTY_CONVERT_IMAGEDPDF = "Convert ImagedPdf";
        private const string PDF_SETTING_PROPERTY_IMAGED_SELECTED_COLOR = "Imaged SelectedColor";
        private const string PDF_SETTING_PROPERTY_IMAGED_SELECTED_COMPRESSION = "Imaged SelectedCompression";
        private const string PDF_SETTING_PROPERTY_IMAGED_SELECTED_RESOLUTION = "Imaged SelectedResolution";
        private const string TIFF_SETTING_PROPERTY_CONVERT_TYPE = "Tiff ConvertType";
        private const string TIFF_SETTING_PROPERTY_SELECTED_COLOR = "Tiff SelectedColor";
        private const string TIFF_SETTING_PROPERTY_SELECTED_COMPRESSION = "Tiff SelectedCompression";
        private const string TIFF_SETTING_PROPERTY_SELECTED_RESOLUTION = "Tiff SelectedResolution";
        private const string TIFF_SETTING_PROPERTY_DRAW_ANNOTATION = "Tiff DrawAnnotation";
        private const string PDF_SETTING_PROPERTY_IS_LINEARIZED = "IsLinearized";
        private const string PDF_SETTING_PROPERTY_IS_UNEMBEDDED_FONT = "IsUnembeddedFont";
        private const string PDF_SETTING_PROPERTY_IS_TEXT_RECOGNIZE = "IsTextRecognize";
        private const string PDF_SETTING_PROPERTY_SELECTED_OCRLANGUAGE = "Selected OCRLanguage";
        private const string PDF_SETTING_PROPERTY_IS_ORIENTATION_CORRECTION = "IsOrientationCorrection";
        private const string PDF_SETTING_PROPERTY_IS_SKEW_CORRECTION = "IsSkewCorrection";
        /// <summary>
        /// The PDF/A version item is the one written last by createRootNode for every setting type.
        /// </summary>
        private const string PDF_SETTING_PROPERTY_CONVERT_PDFA_VERSION = "Convert PdfA Version";
        /// <summary>
        /// Root Element 
        /// </summary>
        private const string PDF_XMLNODE_ITEMS = "Items";
        /// <summary>
        /// Element
        /// </summary>
        private const string PDF_XMLNODE_ITEM = "Item";
        /// <summary>
        /// Attribute Property
        /// </summary>
        private const string PDF_XMLNODE_PROPERTY = "property";
        /// <summary>
        /// Attribute Value
        /// </summary>
        private const string PDF_XMLNODE_VALUE = "value";
        #endregion

        #region public Method
        /// <summary>
        /// Convert XML data to structure data.
        /// </summary>
        /// <param name="i_xPathNavigable">XML data(XmlElement).</param>
        /// <returns>structure data(CDtPdfSettingsData).</returns>
        public static CDtPdfSettingsData ConvertToPdfSettingsData( IXPathNavigable i_xPathNavigable )
        {
            // With MaskImagedPdf the other overload builds a CDtPdfSettingsData, so the as cast
            // here returns that object rather than null; failures arrive as
            // CDtPdfSettingException.
            return ConvertToPdfSettingsData( i_xPathNavigable, DtTiffSettingType.MaskImagedPdf ) as CDtPdfSettingsData;
        }

        /// <summary>
        /// Convert XML data to structure data.
        /// </summary>
        /// <param name="i_xPathNavigable">XML data(XmlElement).</param>
        /// <param name="i_settingType">PDF Setting Type.</param>
        /// <returns>structure data(CDtPdfSettingsData).</returns>
        public static object ConvertToPdfSettingsData( IXPathNavigable i_xPathNavigable, DtTiffSettingType i_settingType )
        {
            // The finally block below logs the end even when the conversion throws, so start and
            // end entries always pair up.
            CDtPdfSettingCommon.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_xPathNavigable {0}, i_settingType {1}", i_xPathNavigable, i_settingType.ToString() );
            // Stays null until one of the four construction branches runs; if an exception is
            // thrown, the end log records null.
            object result = null;
            try
            {
                // None is rejected first; the ArgumentException is caught below and rethrown
                // wrapped in CDtPdfSettingException, so callers never see it bare.
                if ( i_settingType.Equals( DtTiffSettingType.None ) )
                {
                    throw new ArgumentException( "i_settingType is DtTiffSettingType.None" );
                }
                // Starts from the defaults of CDtPdfSettingXmlData; each stored item overwrites
                // one field, and fields with no item keep their default.
                CDtPdfSettingXmlData xmlData = new CDtPdfSettingXmlData();
                // Anything that is not an XmlElement, including null or an XmlDocument, takes the
                // default branch and still yields a settings object.
                XmlElement element = i_xPathNavigable as XmlElement;
                if ( element == null )
                {
                    // Only TiffConvert yields CDtTiffSettingsData; every other accepted type
                    // yields CDtPdfSettingsData, here and in the parsed branch below.
                    if ( i_settingType.Equals( DtTiffSettingType.TiffConvert ) )
                    {
                        result = new CDtTiffSettingsData( i_settingType, xmlData );
                    }
                    else
                    {
                        result = new CDtPdfSettingsData( i_settingType, xmlData );
                    }
                }
                else
                {
                    // Every child must be an element carrying both property and value attributes.
                    // For a comment or text child Attributes is null, and a missing attribute
                    // leaves a null node whose Value access throws. Either way the whole load ends
                    // with CDtPdfSettingException instead of skipping that item.
                    foreach ( XmlNode child in element.ChildNodes )
                    {
                        XmlNode propertyNode = child.Attributes.GetNamedItem( PDF_XMLNODE_PROPERTY );
                        XmlNode valueNode = child.Attributes.GetNamedItem( PDF_XMLNODE_VALUE );
                        // setProperty ignores names it does not know; text that fails int.Parse,
                        // bool.Parse or Enum.Parse throws and aborts the load.
                        setProperty( propertyNode.Value, valueNode.Value, xmlData );
                    }
                    if ( i_settingType.Equals( DtTiffSettingType.TiffConvert ) )
                    {
                        result = new CDtTiffSettingsData( i_settingType, xmlData );
                    }
                    else
                    {
                        result = new CDtPdfSettingsData( i_settingType, xmlData );
                    }
                }
            }
            catch ( Exception ex )
            {
                // Every failure, including the None check and parse errors, is logged and rethrown
                // wrapped, with the original kept as the inner exception.
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
                throw new CDtPdfSettingException( "ConvertToPdfSettingsData", ex );
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "resultData {0}", result );
            }
            return result;
        }

        /// <summary>
        /// Convert structure data to XML element.
        /// </summary>
        /// <param name="i_settingsData">structure data(CDtPdfSettingsData).</param>
        /// <param name="io_xPathNavigable">XML element(XmlElement).</param>
        /// <returns>information If Changed Data then true else false.</returns>
        public static bool ConvertToXmlElement( CDtPdfSettingsData i_settingsData, ref IXPathNavigable io_xPathNavigable )
        {
            // Delegates with MaskImagedPdf, which the middle overload maps to convert type Detail.
            return ConvertToXmlElement( i_settingsData, DtTiffSettingType.MaskImagedPdf, ref io_xPathNavigable );
        }

        /// <summary>
        /// Convert structure data to XML element.
        /// </summary>
        /// <param name="i_settingsData">structure data(CDtPdfSettingsData or CDtTiffSettingsData).</param>
        /// <param name="i_settingType">PDF Setting Type.</param>
        /// <param name="io_xPathNavigable">XML element(XmlElement).</param>
        /// <returns>information If Changed Data then true else false.</returns>
        public static bool ConvertToXmlElement( object i_settingsData, DtTiffSettingType i_settingType, ref IXPathNavigable io_xPathNavigable )
        {
            // TiffConvert maps to convert type None; every other setting type gets
            // Detail. Detail is not excluded in createRootNode, so through this overload
            // ImagedPdf also gets the TIFF items.
            DtPdfConvertType convertType = DtTiffSettingType.TiffConvert.Equals( i_settingType ) ? DtPdfConvertType.None : DtPdfConvertType.Detail;
            return ConvertToXmlElement( i_settingsData, i_settingType, convertType, ref io_xPathNavigable );
        }

        /// <summary>
        /// Convert structure data to XML element.
        /// </summary>
        /// <param name="i_settingsData">structure data(CDtPdfSettingsData or CDtTiffSettingsData).</param>
        /// <param name="i_settingType">PDF Setting Type.</param>
        /// <param name="i_convertType">convert Type.</param>
        /// <param name="io_xPathNavigable">XML element(XmlElement).</param>
        /// <returns>information If Changed Data then true else false.</returns>
        public static bool ConvertToXmlElement( object i_settingsData, DtTiffSettingType i_settingType, DtPdfConvertType i_convertType, ref IXPathNavigable io_xPathNavigable )
        {
            CDtPdfSettingCommon.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_settingsData {0}, i_settingType {1}, io_xPathNavigable {2}", i_settingsData, i_settingType, io_xPathNavigable );
            // The value returned to the caller: true only when the current settings differ from
            // what the element held, and it stays false for None.
            bool isSave = false;
            try
            {
                XmlElement element = io_xPathNavigable as XmlElement;
                // The target must already be an XmlElement; null or an XmlDocument raises
                // ArgumentNullException, which the outer catch wraps.
                if ( element == null )
                {
                    throw new ArgumentNullException( "io_xPathNavigable" );
                }

                // This first pass rebuilds what the element currently stores, so the comparison
                // below is made against the saved XML and not against another in-memory copy.
                CDtPdfSettingXmlData xmlData = new CDtPdfSettingXmlData();
                // Marks a stored item that could not be read; the element is then rewritten even
                // if no setting changed.
                bool isException = false;
                foreach ( XmlNode child in element.ChildNodes )
                {
                    XmlNode propertyNode = child.Attributes.GetNamedItem( PDF_XMLNODE_PROPERTY );
                    XmlNode valueNode = child.Attributes.GetNamedItem( PDF_XMLNODE_VALUE );
                    // Here a bad value or missing attribute does not abort the save. The failure
                    // is logged and reading stops, so items after it are not read and their fields
                    // keep the defaults unless the comparison below overwrites them.
                    try
                    {
                        setProperty( propertyNode.Value, valueNode.Value, xmlData );
                    }
                    catch ( Exception ex )
                    {
                        CDtPdfSettingCommon.Logger.LogErrorException( ex );
                        isException = true;
                        break;
                    }
                }

                // Both helpers report a difference and also copy the current settings into
                // xmlData, so after this step xmlData holds exactly the values that will be
                // written.
                if ( DtTiffSettingType.TiffConvert.Equals( i_settingType ) )
                {
                    // The object is cast with as; data of the other class becomes null, the
                    // helper's first member access throws, and the outer catch wraps it.
                    isSave = isSaveTiffSetting( i_settingsData as CDtTiffSettingsData, xmlData );
                }
                else if ( !DtTiffSettingType.None.Equals( i_settingType ) )
                {
                    // Every type other than TiffConvert and None takes the PDF comparison; with
                    // None no comparison runs and isSave stays false.
                    isSave = isSavePdfSetting( i_settingsData as CDtPdfSettingsData, xmlData );
                }
                // When neither flag is set the element is left untouched. A rewrite forced only by
                // an unreadable item still returns false.
                if ( isSave || isException )
                {
                    // createRootNode builds a detached Items node with the complete item list for
                    // this setting and convert type, valued from xmlData; it serves only as a
                    // source of items the element lacks.
                    XmlNode rootNode = createRootNode( i_settingType, i_convertType, element, xmlData );
                    // Keyed by property name. createRootNode emits each name once, so Add never
                    // meets a duplicate key.
                    var originalItemChildNodeList = new Dictionary<string, XmlNode>();
                    foreach(XmlNode child in rootNode.ChildNodes)
                    {
                        // Every node made by createNode has a property attribute, so
                        // childPropertyNode is not null here.
                        var childPropertyNode = child.Attributes.GetNamedItem(PDF_XMLNODE_PROPERTY);
                        originalItemChildNodeList.Add(childPropertyNode.Value, child);
                    }

                    foreach ( XmlNode child in element.ChildNodes )
                    {
                        // Existing items are updated in place and keep their order. Children with
                        // no property attribute are skipped, and an item whose name
                        // getDataFromProperty does not know gets an empty value.
                        XmlNode propertyNode = child.Attributes.GetNamedItem( PDF_XMLNODE_PROPERTY );
                        if ( propertyNode == null )
                        {
                            continue;
                        }
                        ( ( XmlElement )child ).SetAttribute( PDF_XMLNODE_VALUE, getDataFromProperty( propertyNode.Value, xmlData ) );
                        // Names already present are dropped from the dictionary, so what remains
                        // are the items the element lacks.
                        if(originalItemChildNodeList.ContainsKey(propertyNode.Value))
                        {
                            originalItemChildNodeList.Remove(propertyNode.Value);
                        }
                    }
                    // The remaining items are moved into the element after the existing ones.
                    // Looping over the dictionary values instead of rootNode.ChildNodes keeps the
                    // loop off the live child list that RemoveChild shrinks. Example: an ImagedPdf
                    // element without the four OCR items gains them here while searchable PDF is
                    // enabled.
                    if(originalItemChildNodeList.Count > 0)
                    {
                        foreach(XmlNode child in originalItemChildNodeList.Values)
                        {
                            // Detached from the temporary root first and then appended, so each
                            // moved item ends up under the element once.
                            rootNode.RemoveChild(child);
                            element.AppendChild(child);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // Save failures are logged and wrapped the same way as load failures, with the
                // cause kept as the inner exception.
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
                throw new CDtPdfSettingException( "ConvertToXmlElement", ex );
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "isSave {0}", isSave );
            }
            return isSave;
        }

        /// <summary>
        /// Initialize PDF setting environment.
        /// </summary>
        /// <remarks>
        /// Exception Catch(not call Function).
        /// </remarks>
        /// <param name="i_folder">PDF setting save folder path.</param>
        /// <param name="io_xPathNavigable">PDF setting data.</param>
        public static void InitializePdfSetting( string i_folder, IXPathNavigable io_xPathNavigable )
        {
            // Unlike the converters, this method swallows the four listed exception types after
            // logging them and returns normally; any other exception type still propagates.
            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null );
                // Directory.Exists returns false for null or an invalid path, so such input
                // reaches CreateDirectory, whose ArgumentException, ArgumentNullException
                // included, is caught below.
                if ( !Directory.Exists( i_folder ) )
                {
                    CDtPdfSettingCommon.Logger.LogComment( 15, "CreateDirectory:{0} at {1}", i_folder, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                    // CreateDirectory also creates any missing parent folders in the path.
                    Directory.CreateDirectory( i_folder );
                }
                // Only an XmlDocument is initialised; an XmlElement or null passes through
                // unchanged.
                XmlDocument document = io_xPathNavigable as XmlDocument;
                // A document that already has any child, even only a declaration or comment, is
                // left as it is; an empty one gets a bare Items root element that
                // ConvertToXmlElement can accept as its target.
                if ( document != null && !document.HasChildNodes )
                {
                    // A null namespace gives an unqualified Items element, the same name
                    // createRootNode uses for its root.
                    document.AppendChild( document.CreateNode( XmlNodeType.Element, PDF_XMLNODE_ITEMS, null ) );
                }
            }
            catch ( ArgumentException ex )
            {
                // Logged only; the caller gets no signal that the folder may still be missing.
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
            }
            catch ( IOException ex )
            {
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
            }
            catch ( NotSupportedException ex )
            {
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
            }
            catch ( UnauthorizedAccessException ex )
            {
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }
        #endregion

        #region Private Methof
        /// <summary>
        /// Builds a detached Items element with one Item per property relevant to the setting and
        /// convert type, in a fixed order, each valued from i_xmlData. Twelve items are always
        /// present. ImagedPdf and TiffConvert add three imaged items, five TIFF items unless the
        /// convert type is HighCompression, Searchable or Password, and four OCR items while
        /// searchable PDF is enabled. Example: ImagedPdf with Detail and searchable on gives 12 + 3
        /// + 5 + 4 = 24 items.
        /// </summary>
        private static XmlNode createRootNode( DtTiffSettingType i_settingType, DtPdfConvertType i_convertType, XmlElement i_element, CDtPdfSettingXmlData i_xmlData )
        {
            // Created from the element's owner document but never inserted, so its children belong
            // to the same document and can later be moved into the target element directly.
            XmlNode rootNode = i_element.OwnerDocument.CreateNode( XmlNodeType.Element, PDF_XMLNODE_ITEMS, null );
            XmlNode child = createNode( PDF_SETTING_PROPERTY_SELECTED_COMPRESSION, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_REQUIRE_PASSWORD, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_SELECTED_COMPATIBILITY, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_REQUIRE_OPEN_PASSWORD, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_REQUIRE_EDIT_PASSWORD, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_SELECTED_PRINTING_ALLOWED, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_SELECTED_CHANGE_ALLOWED, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_SELECTED_COPY_CONTENTS, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_IS_LINEARIZED, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_IS_UNEMBEDDED_FONT, i_element, i_xmlData );
            rootNode.AppendChild( child );
            child = createNode( PDF_SETTING_PROPERTY_CONVERT_IMAGEDPDF, i_element, i_xmlData );
            rootNode.AppendChild( child );
            // MaskImagedPdf and any other type skip this block and get only the twelve common
            // items.
            if ( DtTiffSettingType.ImagedPdf.Equals( i_settingType ) ||
                 DtTiffSettingType.TiffConvert.Equals( i_settingType ) )
            {
                child = createNode( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COLOR, i_element, i_xmlData );
                rootNode.AppendChild( child );
                child = createNode( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COMPRESSION, i_element, i_xmlData );
                rootNode.AppendChild( child );
                child = createNode( PDF_SETTING_PROPERTY_IMAGED_SELECTED_RESOLUTION, i_element, i_xmlData );
                rootNode.AppendChild( child );
				// None also passes this test, so a TiffConvert save, which the middle overload
				// maps to None, writes the five TIFF items.
				if(!(DtPdfConvertType.HighCompression.Equals(i_convertType) || DtPdfConvertType.Searchable.Equals(i_convertType) || DtPdfConvertType.Password.Equals(i_convertType)))
				{
					child = createNode( TIFF_SETTING_PROPERTY_CONVERT_TYPE, i_element, i_xmlData );
					rootNode.AppendChild( child );
					child = createNode( TIFF_SETTING_PROPERTY_SELECTED_COLOR, i_element, i_xmlData );
					rootNode.AppendChild( child );
					child = createNode( TIFF_SETTING_PROPERTY_SELECTED_COMPRESSION, i_element, i_xmlData );
					rootNode.AppendChild( child );
					child = createNode( TIFF_SETTING_PROPERTY_SELECTED_RESOLUTION, i_element, i_xmlData );
					rootNode.AppendChild( child );
					child = createNode( TIFF_SETTING_PROPERTY_DRAW_ANNOTATION, i_element, i_xmlData );
					rootNode.AppendChild( child );
				}
                // Reads a shared singleton, so the same settings can yield different item sets
                // depending on whether searchable PDF is enabled at call time.
                if ( CDtSearchablePdfData.Instance.IsEnabled )
                {
                    child = createNode( PDF_SETTING_PROPERTY_IS_TEXT_RECOGNIZE, i_element, i_xmlData );
                    rootNode.AppendChild( child );
                    child = createNode( PDF_SETTING_PROPERTY_SELECTED_OCRLANGUAGE, i_element, i_xmlData );
                    rootNode.AppendChild( child );
                    child = createNode( PDF_SETTING_PROPERTY_IS_ORIENTATION_CORRECTION, i_element, i_xmlData );
                    rootNode.AppendChild( child );
                    child = createNode( PDF_SETTING_PROPERTY_IS_SKEW_CORRECTION, i_element, i_xmlData );
                    rootNode.AppendChild( child );
                }
            }
            child = createNode( PDF_SETTING_PROPERTY_CONVERT_PDFA_VERSION, i_element, i_xmlData );
            rootNode.AppendChild( child );

            return rootNode;
        }

        /// <summary>
        /// Builds one Item element with property and value attributes; the value text comes from
        /// getDataFromProperty, so a name it does not know yields an empty value.
        /// </summary>
        private static XmlNode createNode( string i_nodeName, XmlElement i_xmlElement, CDtPdfSettingXmlData i_xmlData )
        {
            // Nodes are created through the target element's owner document so they can be
            // appended into it without importing.
            XmlNode node = i_xmlElement.OwnerDocument.CreateNode( XmlNodeType.Element, PDF_XMLNODE_ITEM, null );
            XmlAttribute attribute = i_xmlElement.OwnerDocument.CreateAttribute( PDF_XMLNODE_PROPERTY );
            attribute.Value = i_nodeName;
            node.Attributes.Append( attribute );
            attribute = i_xmlElement.OwnerDocument.CreateAttribute( PDF_XMLNODE_VALUE );
            attribute.Value = getDataFromProperty( i_nodeName, i_xmlData );
            node.Attributes.Append( attribute );
            return node;
        }

        /// <summary>
        /// The inverse of getDataFromProperty: matches the name exactly with ordinal,
        /// case-sensitive comparison and parses the text into the matching field. Integers use the
        /// invariant culture, bool.Parse accepts true and false in any letter case, and enum names
        /// are parsed case-sensitively. An unknown name changes nothing; malformed or null text
        /// throws to the caller.
        /// </summary>
        private static void setProperty( string i_nodeName, string i_value, CDtPdfSettingXmlData io_xmlData )
        {
            if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COMPRESSION ) )
            {
                io_xmlData.SelectedCompressionSettings = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_PASSWORD ) )
            {
                io_xmlData.RequirePassword = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COMPATIBILITY ) )
            {
                io_xmlData.SelectedCompatibility = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_OPEN_PASSWORD ) )
            {
                io_xmlData.RequireOpenDocumentPassword = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_EDIT_PASSWORD ) )
            {
                io_xmlData.RequireEditDocumentPassword = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_PRINTING_ALLOWED ) )
            {
                io_xmlData.SelectedPrintingAllowed = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_CHANGE_ALLOWED ) )
            {
                io_xmlData.SelectedChangeAllowed = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COPY_CONTENTS ) )
            {
                io_xmlData.SelectedCopyContents = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_LINEARIZED ) )
            {
                io_xmlData.IsLinearized = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_UNEMBEDDED_FONT ) )
            {
                io_xmlData.IsUnembeddedFont = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_CONVERT_IMAGEDPDF ) )
            {
                io_xmlData.IsConvertImagedPdf = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COLOR ) )
            {
                io_xmlData.ImagedSelectedColor = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COMPRESSION ) )
            {
                io_xmlData.ImagedSelectedCompression = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_RESOLUTION ) )
            {
                io_xmlData.ImagedSelectedResolution = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_CONVERT_TYPE ) )
            {
                io_xmlData.TiffConvertType = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_COLOR ) )
            {
                io_xmlData.TiffSelectedColor = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_COMPRESSION ) )
            {
                io_xmlData.TiffSelectedCompression = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_RESOLUTION ) )
            {
                io_xmlData.TiffSelectedResolution = int.Parse( i_value, CultureInfo.InvariantCulture );
            }
            else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_DRAW_ANNOTATION ) )
            {
                io_xmlData.TiffDrawAnnotation = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_TEXT_RECOGNIZE ) )
            {
                io_xmlData.IsTextRecognize = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_OCRLANGUAGE ) )
            {
                // The false argument makes the enum parse case-sensitive, so text written by
                // getDataFromProperty round-trips, but a member name in different letter case
                // throws.
                io_xmlData.SelectedOCRLanguage = (DtOCRLanguage)Enum.Parse( typeof( DtOCRLanguage ), i_value, false );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_ORIENTATION_CORRECTION ) )
            {
                io_xmlData.IsOrientationCorrection = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_SKEW_CORRECTION ) )
            {
                io_xmlData.IsSkewCorrection = bool.Parse( i_value );
            }
            else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_CONVERT_PDFA_VERSION ) )
            {
                io_xmlData.ConvertPdfAVersion = (DtPdfAVersion)Enum.Parse( typeof( DtPdfAVersion ), i_value, false );
            }
        }

        /// <summary>
        /// Formats one field of i_xmlData as the stored value text for a property name; an unknown
        /// name returns the empty default. Integers are written in the invariant culture and
        /// booleans in lower case; ToLower changes only the booleans, since digits have no case.
        /// Example: IsLinearized true becomes "true", and an integer field holding 3 becomes "3".
        /// </summary>
        private static string getDataFromProperty( string i_nodeName, CDtPdfSettingXmlData i_xmlData )
        {
            string resultData = string.Empty;
            try
            {
                if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COMPRESSION ) )
                {
                    resultData = i_xmlData.SelectedCompressionSettings.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_PASSWORD ) )
                {
                    resultData = i_xmlData.RequirePassword.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COMPATIBILITY ) )
                {
                    resultData = i_xmlData.SelectedCompatibility.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_OPEN_PASSWORD ) )
                {
                    resultData = i_xmlData.RequireOpenDocumentPassword.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_REQUIRE_EDIT_PASSWORD ) )
                {
                    resultData = i_xmlData.RequireEditDocumentPassword.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_PRINTING_ALLOWED ) )
                {
                    resultData = i_xmlData.SelectedPrintingAllowed.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_CHANGE_ALLOWED ) )
                {
                    resultData = i_xmlData.SelectedChangeAllowed.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_COPY_CONTENTS ) )
                {
                    resultData = i_xmlData.SelectedCopyContents.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_LINEARIZED ) )
                {
                    resultData = i_xmlData.IsLinearized.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_UNEMBEDDED_FONT ) )
                {
                    resultData = i_xmlData.IsUnembeddedFont.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_CONVERT_IMAGEDPDF ) )
                {
                    resultData = i_xmlData.IsConvertImagedPdf.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COLOR ) )
                {
                    resultData = i_xmlData.ImagedSelectedColor.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_COMPRESSION ) )
                {
                    resultData = i_xmlData.ImagedSelectedCompression.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IMAGED_SELECTED_RESOLUTION ) )
                {
                    resultData = i_xmlData.ImagedSelectedResolution.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_CONVERT_TYPE ) )
                {
                    resultData = i_xmlData.TiffConvertType.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_COLOR ) )
                {
                    resultData = i_xmlData.TiffSelectedColor.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_COMPRESSION ) )
                {
                    resultData = i_xmlData.TiffSelectedCompression.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_SELECTED_RESOLUTION ) )
                {
                    resultData = i_xmlData.TiffSelectedResolution.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( TIFF_SETTING_PROPERTY_DRAW_ANNOTATION ) )
                {
                    resultData = i_xmlData.TiffDrawAnnotation.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_TEXT_RECOGNIZE ) )
                {
                    resultData = i_xmlData.IsTextRecognize.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_SELECTED_OCRLANGUAGE ) )
                {
                    // Enum.GetName returns null for a value that is no defined member, so
                    // resultData can be null here rather than empty.
                    resultData = Enum.GetName( typeof( DtOCRLanguage ), i_xmlData.SelectedOCRLanguage );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_ORIENTATION_CORRECTION ) )
                {
                    resultData = i_xmlData.IsOrientationCorrection.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_IS_SKEW_CORRECTION ) )
                {
                    resultData = i_xmlData.IsSkewCorrection.ToString( CultureInfo.InvariantCulture ).ToLower( CultureInfo.InvariantCulture );
                }
                else if ( i_nodeName.Equals( PDF_SETTING_PROPERTY_CONVERT_PDFA_VERSION ) )
                {
                    resultData = Enum.GetName( typeof( DtPdfAVersion ), i_xmlData.ConvertPdfAVersion );
                }
            }
            catch ( ArgumentNullException ex )
            {
                // Only ArgumentNullException is caught; it is logged and the empty default is
                // returned, while any other exception reaches the caller.
                CDtPdfSettingCommon.Logger.LogErrorException( ex );
            }
            return resultData;
        }

		/// <summary>
		/// Compares the values read into io_xmlData with the PDF settings, returns true if any
		/// written field would change, and overwrites io_xmlData with the values to save. Each
		/// group compares first and copies afterwards, whether or not a difference was found.
		/// Dependent fields are normalised: password sub-options and permissions take fixed values
		/// when their controlling option is off, so values from an earlier choice do not survive a
		/// save.
		/// </summary>
		private static bool isSavePdfSetting( CDtPdfSettingsData i_pdfSettingsData, CDtPdfSettingXmlData io_xmlData )
		{
			bool isSave = false;
			// Which fields are compared follows the data's own SettingType, not the i_settingType
			// passed to ConvertToXmlElement; that argument only decides which items createRootNode
			// writes.
			DtTiffSettingType settingType = i_pdfSettingsData.SettingType;
			// Compression and the password switch are compared for every PDF setting type.
			if ( io_xmlData.SelectedCompressionSettings != (int)i_pdfSettingsData.SelectedCompressionSettings ||
				 io_xmlData.RequirePassword != i_pdfSettingsData.RequirePassword )
			{
				isSave = true;
			}
			// The copy must come after the comparison; copying first would make every comparison
			// see equal values and isSave would stay false.
			io_xmlData.SelectedCompressionSettings = (int)i_pdfSettingsData.SelectedCompressionSettings;
			io_xmlData.RequirePassword = i_pdfSettingsData.RequirePassword;

			// With a password, the encryption level and the open and edit flags come from the
			// settings.
			if ( i_pdfSettingsData.RequirePassword )
			{
				if ( io_xmlData.SelectedCompatibility != (int)i_pdfSettingsData.SelectedCompatibility ||
					 io_xmlData.RequireOpenDocumentPassword != i_pdfSettingsData.RequireOpenDocumentPassword ||
					 io_xmlData.RequireEditDocumentPassword != i_pdfSettingsData.RequireEditDocumentPassword )
				{
					isSave = true;
				}
				io_xmlData.SelectedCompatibility = (int)i_pdfSettingsData.SelectedCompatibility;
				io_xmlData.RequireOpenDocumentPassword = i_pdfSettingsData.RequireOpenDocumentPassword;
				io_xmlData.RequireEditDocumentPassword = i_pdfSettingsData.RequireEditDocumentPassword;
				// Permissions come from the settings only when an edit password is required;
				// otherwise the fixed values in the else branch replace them.
				if ( i_pdfSettingsData.RequireEditDocumentPassword )
				{
					if ( io_xmlData.SelectedPrintingAllowed != (int)i_pdfSettingsData.SelectedPrintingAllowed ||
						 io_xmlData.SelectedChangeAllowed != (int)i_pdfSettingsData.SelectedChangeAllowed ||
						 io_xmlData.SelectedCopyContents != (int)i_pdfSettingsData.SelectedCopyContents )
					{
						isSave = true;
					}
					io_xmlData.SelectedPrintingAllowed = (int)i_pdfSettingsData.SelectedPrintingAllowed;
					io_xmlData.SelectedChangeAllowed = (int)i_pdfSettingsData.SelectedChangeAllowed;
					io_xmlData.SelectedCopyContents = (int)i_pdfSettingsData.SelectedCopyContents;
				}
				else
				{
					// Example: if the edit password is switched off while another printing level
					// was stored, this comparison sets isSave and the fixed printing value is
					// written back.
					if ( io_xmlData.SelectedPrintingAllowed != (int)DtPdfPrintPermission.HighResolutionQuality ||
						 io_xmlData.SelectedChangeAllowed != (int)DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage ||
						 io_xmlData.SelectedCopyContents != (int)DtPdfContentsCopyPermission.Approve )
					{
						isSave = true;
					}
					io_xmlData.SelectedPrintingAllowed = (int)DtPdfPrintPermission.HighResolutionQuality;
					io_xmlData.SelectedChangeAllowed = (int)DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
					io_xmlData.SelectedCopyContents = (int)DtPdfContentsCopyPermission.Approve;
				}
			}
			else
			{
				// Without a password, all security fields are forced to fixed values: Pdf40Bit,
				// no open or edit password, and printing, change and copy allowed. Values left
				// from an earlier password setting are cleared on save.
				if ( io_xmlData.SelectedCompatibility != (int)DtPdfEncryptionLevel.Pdf40Bit ||
					 io_xmlData.RequireOpenDocumentPassword ||
					 io_xmlData.RequireEditDocumentPassword ||
					 io_xmlData.SelectedPrintingAllowed != (int)DtPdfPrintPermission.HighResolutionQuality ||
					 io_xmlData.SelectedChangeAllowed != (int)DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage ||
					 io_xmlData.SelectedCopyContents != (int)DtPdfContentsCopyPermission.Approve )
				{
					isSave = true;
				}
				io_xmlData.SelectedCompatibility = (int)DtPdfEncryptionLevel.Pdf40Bit;
				io_xmlData.RequireOpenDocumentPassword = false;
				io_xmlData.RequireEditDocumentPassword = false;
				io_xmlData.SelectedPrintingAllowed = (int)DtPdfPrintPermission.HighResolutionQuality;
				io_xmlData.SelectedChangeAllowed = (int)DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
				io_xmlData.SelectedCopyContents = (int)DtPdfContentsCopyPermission.Approve;
			}

			// Imaged and OCR fields are compared only for ImagedPdf data; for other types they
			// keep the values read from the element and are written back unchanged.
			if ( DtTiffSettingType.ImagedPdf.Equals( settingType ) )
			{
				if ( io_xmlData.IsConvertImagedPdf != i_pdfSettingsData.IsConvertImagedPdf ||
					 io_xmlData.ImagedSelectedColor != (int)i_pdfSettingsData.ImagedPdfSetting.SelectedColorSetting ||
					 io_xmlData.ImagedSelectedCompression != (int)i_pdfSettingsData.ImagedPdfSetting.SelectedCompressionSetting ||
					 io_xmlData.ImagedSelectedResolution != (int)i_pdfSettingsData.ImagedPdfSetting.SelectedResolutionSetting )
				{
					isSave = true;
				}
				io_xmlData.IsConvertImagedPdf = i_pdfSettingsData.IsConvertImagedPdf;
				io_xmlData.ImagedSelectedColor = (int)i_pdfSettingsData.ImagedPdfSetting.SelectedColorSetting;
				io_xmlData.ImagedSelectedCompression = (int)i_pdfSettingsData.ImagedPdfSetting.SelectedCompressionSetting;
				io_xmlData.ImagedSelectedResolution = (int)i_pdfSettingsData.ImagedPdfSetting.SelectedResolutionSetting;
				// OCR fields are handled only while searchable PDF is enabled in the shared
				// singleton, the same condition createRootNode uses to include their items.
				if ( CDtSearchablePdfData.Instance.IsEnabled )
				{
					// With text recognition on, all four OCR fields are taken from the settings as
					// chosen.
					if ( i_pdfSettingsData.IsTextRecognize )
					{
						if ( io_xmlData.IsTextRecognize != i_pdfSettingsData.IsTextRecognize ||
							 io_xmlData.SelectedOCRLanguage != i_pdfSettingsData.SelectedOCRLanguage ||
							 io_xmlData.IsOrientationCorrection != i_pdfSettingsData.IsOrientationCorrection ||
							 io_xmlData.IsSkewCorrection != i_pdfSettingsData.IsSkewCorrection )
						{
							isSave = true;
						}
						io_xmlData.IsTextRecognize = i_pdfSettingsData.IsTextRecognize;
						io_xmlData.SelectedOCRLanguage = i_pdfSettingsData.SelectedOCRLanguage;
						io_xmlData.IsOrientationCorrection = i_pdfSettingsData.IsOrientationCorrection;
						io_xmlData.IsSkewCorrection = i_pdfSettingsData.IsSkewCorrection;
					}
					else
					{
						// With text recognition off, the OCR fields are reset to the defaults held
						// by CDtSearchablePdfData and CDtOCRSettingsData, and skew correction to
						// false. IsTextRecognize itself takes the singleton's value rather than a
						// forced false.
						if ( io_xmlData.IsTextRecognize != CDtSearchablePdfData.Instance.IsTextRecognize ||
							 io_xmlData.SelectedOCRLanguage != CDtOCRSettingsData.Instance.DefaultOCRLanguage ||
							 io_xmlData.IsOrientationCorrection != CDtSearchablePdfData.Instance.IsOrientationCorrection ||
							 io_xmlData.IsSkewCorrection != false )
						{
							isSave = true;
						}
						io_xmlData.IsTextRecognize = CDtSearchablePdfData.Instance.IsTextRecognize;
						io_xmlData.SelectedOCRLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
						io_xmlData.IsOrientationCorrection = CDtSearchablePdfData.Instance.IsOrientationCorrection;
						io_xmlData.IsSkewCorrection = false;
					}
				}
			}
			// Linearization, unembedded fonts and the PDF/A version are compared for every PDF
			// setting type.
			if ( io_xmlData.IsLinearized != i_pdfSettingsData.IsLinearized ||
				 io_xmlData.IsUnembeddedFont != i_pdfSettingsData.IsUnembeddedFont )
			{
				isSave = true;
			}
			io_xmlData.IsLinearized = i_pdfSettingsData.IsLinearized;
			io_xmlData.IsUnembeddedFont = i_pdfSettingsData.IsUnembeddedFont;
			// The PDF/A version is compared as an enum value and stored by member name through
			// getDataFromProperty.
			if(io_xmlData.ConvertPdfAVersion != i_pdfSettingsData.ConvertPdfAVersion)
			{
				isSave = true;
			}
			io_xmlData.ConvertPdfAVersion = i_pdfSettingsData.ConvertPdfAVersion;
            return isSave;
        }

        /// <summary>
        /// Applies the same compare-then-copy to the five TIFF fields, but only when the data's own
        /// SettingType is TiffConvert; any other type returns false and leaves io_xmlData as read.
        /// The imaged and OCR items that createRootNode also writes for TiffConvert are not
        /// compared here, so they keep the values read from the element. Null data throws on the
        /// first member access.
        /// </summary>
        private static bool isSaveTiffSetting( CDtTiffSettingsData i_tiffSettingsData, CDtPdfSettingXmlData io_xmlData )
        {
            bool isSave = false;
            if ( i_tiffSettingsData.SettingType == DtTiffSettingType.TiffConvert )
            {
                if ( io_xmlData.TiffConvertType != (int)i_tiffSettingsData.SelectedConvertType ||
                     io_xmlData.TiffSelectedColor != (int)i_tiffSettingsData.SelectedColorSetting ||
                     io_xmlData.TiffSelectedCompression != (int)i_tiffSettingsData.SelectedCompressionSetting ||
                     io_xmlData.TiffSelectedResolution != (int)i_tiffSettingsData.SelectedResolutionSetting ||
                     io_xmlData.TiffDrawAnnotation != i_tiffSettingsData.IsDrawAnnotation )
                {
                    isSave = true;
                }
                // Enum settings are stored as their integer codes, so renumbering those enums
                // would change the meaning of values already saved.
                io_xmlData.TiffConvertType = (int)i_tiffSettingsData.SelectedConvertType;
                io_xmlData.TiffSelectedColor = (int)i_tiffSettingsData.SelectedColorSetting;
                io_xmlData.TiffSelectedCompression = (int)i_tiffSettingsData.SelectedCompressionSetting;
                io_xmlData.TiffSelectedResolution = (int)i_tiffSettingsData.SelectedResolutionSetting;
                io_xmlData.TiffDrawAnnotation = i_tiffSettingsData.IsDrawAnnotation;
            }
            return isSave;
        }
        #endregion
    }
}
