/*
 * Builds the property lists a cabinet uses. Each ItemProperty element of an embedded XML resource
 * becomes a value-less CDtItemProperty, sorted into basic, extension or library lists. Display
 * names are then replaced from a per-locale template file through the glossary dictionary.
 * ReadSettingFile is the entry point and must run first: it stores the dictionary in a static
 * field that getGlossaryDicValue reads. It then reads the definitions, which create the three
 * lists, and only after that does the template pass update them in place. The static field is
 * shared by all instances, so the dictionary from the latest call is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System.Xml.XPath;

namespace Selnevel.elroVo.DMS.Therefore
{
   /// <summary>
   /// Category Property Settings.
   /// </summary>
   [CDtClassId(5, 3, 5)]
   internal class ItemPropertySettings
   {
      #region Public Members

      /// <summary>
      /// Gets BasicItemProperties
      /// </summary>
      public IList<CDtItemProperty> BasicItemProperties { get; protected set; }

      /// <summary>
      /// Gets ExtensionItemProperties
      /// </summary>
      public IList<CDtItemProperty> ExtensionItemProperties { get; protected set; }

      /// <summary>
      /// Gets LibraryProperties
      /// </summary>
      public IList<CDtItemProperty> LibraryProperties { get; protected set; }

      /// <summary>
      /// Read Settings File from Plugin glossary.
      /// </summary>
      public void ReadSettingFile(ResourceDictionary i_glResourceDic)
      {
         string methodName = CIwLogger.GetMethodName("ReadSettingFile");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         try
         {
            // A null dictionary is rejected before the static field is touched, so a previously
            // stored dictionary stays in place.
            if (i_glResourceDic == null)
            {
               throw CDtArgumentException.NewInstance("ReadSettingFile:Argument parameter is null");
            }

            s_glResourceDic = i_glResourceDic;

            // Order matters: the definition pass creates the three lists, and the template pass
            // iterates them, so reversing these calls would iterate null lists.
            ReadPropertyDefinitionsFromXml();
            ReadDisplayNameTemplate();
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }
      #endregion Public Members

      #region Private/Protected Members
      /// <summary>
      /// Absolute XPaths; the same two paths are used for the embedded definition XML and the
      /// template file, so both must share this element layout.
      /// </summary>
      protected const string xmlPathPropertyDescriptions = "/SettingRoot/PropertyDescriptions/ItemProperty";
      protected const string xmlPathCabinetProperty = "/SettingRoot/CabinetProperties/ItemProperty";
      /// <summary>
      /// Compared ignoring case by compareAttributeValue, so "true" and "basic" also match.
      /// </summary>
      protected const string TRUE = "TRUE";
      protected const string BASIC = "BASIC";
      /// <summary>
      /// Template location below the common application data path; the file name is appended with
      /// '/'.
      /// </summary>
      private const string PLUGIN_FOLDER = "Plugin\\Therefore";
      private const string TEMPLATE_FILE = "dt.iwu.template";

      protected const string AttributeNameItemName = "Name";
      protected const string AttributeNameTypeName = "Type";
      protected const string AttributeNameCanonicalName = "CanonicalName";
      protected const string AttributeNameDisplayName = "DisplayName";
      protected const string AttributeNameVisible = "Visible";
      protected const string AttributeNameIsRequired = "Required";
      protected const string AttributeNameSearchable = "Searchable";
      protected const string AttributeNameElrovoImplType = "ElrovoImplType";
      protected const string AttributeNameUserEditable = "UserEditable";
      protected const string AttributeNameSystemEditable = "SystemEditable";
      protected const string AttributeNameDateOnly = "DateOnly";
      protected const string AttributeNameOwner = "Owner";
      protected const string AttributeNameMultiLine = "MultiLine";
      protected const string AttributeNameMaxLength = "MaxLength";

      /// <summary>
      /// Static, so getGlossaryDicValue and the other static helpers can reach the dictionary
      /// without an instance.
      /// </summary>
      private static ResourceDictionary s_glResourceDic;
      #endregion Private/Protected Members

      /// <summary>
      /// Initialize a new instance of the <see cref="ItemPropertySettings"/> class.
      /// </summary>
      public ItemPropertySettings()
      {
      }

      #region Private/Protected methods

      /// <summary>
      /// Read Setting file of Item and Library
      /// </summary>
      protected void ReadPropertyDefinitionsFromXml()
      {
         string methodName = CIwLogger.GetMethodName("ReadPropertyDefinitionsFromXml");

         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);
         try
         {
            // New lists on every call, so reading twice does not append duplicates to an earlier
            // result.
            this.BasicItemProperties = new List<CDtItemProperty>();
            this.ExtensionItemProperties = new List<CDtItemProperty>();
            this.LibraryProperties = new List<CDtItemProperty>();

            XmlDocument PropertyDefineXml = new XmlDocument();
            // The definitions come from a resource compiled into this assembly, not from a file on
            // disk.
            using (Stream stream = typeof(ItemPropertySettings).Assembly.GetManifestResourceStream("Selnevel.elroVo.DMS.Therefore.Define.ItemProperties.xml"))
            {
               PropertyDefineXml.Load(stream);
            }

            this.ReadItemPropertyDefinitions(PropertyDefineXml);
            this.ReadLibraryProperyDefinitions(PropertyDefineXml);
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            // A bare throw rethrows the same exception object with its stack trace, after logging.
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Read ItemSettings
      /// </summary>
      protected virtual void ReadItemPropertyDefinitions(XmlDocument i_itemPropsXml)
      {
         string methodName = CIwLogger.GetMethodName("ReadItemPropertyDefinitions");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);
         try
         {
            // SelectNodes on an element path returns elements, so the cast to XmlElement in the
            // next line holds for each node.
            foreach (XmlNode element in i_itemPropsXml.SelectNodes(xmlPathPropertyDescriptions))
            {
               CDtItemProperty item = ConvertXmlElementToItemPropertyWithoutValue((XmlElement)element);

               // Every property that is not Basic, including one with no ElrovoImplType attribute,
               // goes into the extension list.
               if (item.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
               {
                  this.BasicItemProperties.Add(item);
               }
               else
               {
                  this.ExtensionItemProperties.Add(item);
               }
            }
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Read LibrarySettings
      /// </summary>
      protected virtual void ReadLibraryProperyDefinitions(XmlDocument i_itemPropsXml)
      {
         string methodName = CIwLogger.GetMethodName("ReadLibraryProperyDefinitions");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);
         try
         {
            // Cabinet properties live under a separate element from item properties.
            foreach (XmlNode element in i_itemPropsXml.SelectNodes(xmlPathCabinetProperty))
            {
               // Library properties are kept in one list whatever their ElrovoImplType.
               CDtItemProperty item = ConvertXmlElementToItemPropertyWithoutValue((XmlElement)element);
               this.LibraryProperties.Add(item);
            }
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Convert XmlElement to CDtItemProperty Without Value
      /// </summary>
      /// <param name="i_navigable">XmlElement as XPathNavigable</param>
      /// <returns>CDtItemProperty Object</returns>
      protected static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
      {
         string methodName = CIwLogger.GetMethodName("ConvertXmlElementToItemPropertyWithoutValue");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         try
         {
            // The only null check; a non-null navigable with missing attributes still yields a
            // property, filled with empty strings and false flags.
            if (i_navigable == null)
            {
               throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }

            // XPathNavigator.GetAttribute returns an empty string for a missing attribute, so
            // every attribute read below yields a string rather than null.
            XPathNavigator xNav = i_navigable.CreateNavigator();

            CDtItemProperty retval = new CDtItemProperty();
            retval.Item = xNav.GetAttribute(AttributeNameItemName, xNav.NamespaceURI); //Name

            //Format
            retval.Format = Selnevel.elroVo.DMS.Utility.CDtCommonFunctions.GetTypeFromTypeName(xNav.GetAttribute(AttributeNameTypeName, xNav.NamespaceURI));
            // TextType is set only for string properties. MultiLine "true" in any case gives Memo.
            // The item-name checks run afterwards, so "Selnevel.elroVo.Annotation" becomes
            // Annotation even when MultiLine is TRUE.
            if (typeof(System.String).Equals(retval.Format))
            {
               // Example: MultiLine="True" gives Text; a missing or "false" value gives String.
               string multilineValue = xNav.GetAttribute(AttributeNameMultiLine, xNav.NamespaceURI);
               if (!string.IsNullOrEmpty(multilineValue) && TRUE.Equals(multilineValue, StringComparison.OrdinalIgnoreCase))
               {
                  retval.TextType = DtTextType.Text;
               }
               else
               {
                  retval.TextType = DtTextType.String;
               }

               if ("Selnevel.elroVo.Annotation".Equals(retval.Item, StringComparison.OrdinalIgnoreCase))
               {
                  retval.TextType = DtTextType.Annotation;
               }
               else if ("Selnevel.elroVo.Memo".Equals(retval.Item, StringComparison.OrdinalIgnoreCase))
               {
                  retval.TextType = DtTextType.Text;
               }
            }
            else if (typeof(System.Boolean).Equals(retval.Format))
            {
               // Boolean properties are marked nullable, so a third, unset state is allowed beside
               // true and false.
               retval.IsBooleanNullable = true;
            }

            //CanonicalName
            retval.CanonicalName = xNav.GetAttribute(AttributeNameCanonicalName, xNav.NamespaceURI);

            //DisplayName
            retval.DisplayName = xNav.GetAttribute(AttributeNameDisplayName, xNav.NamespaceURI);

            //IsRequired
            retval.IsRequired = compareAttributeValue(xNav, AttributeNameIsRequired, TRUE);

            //IsVisible
            retval.IsVisible = compareAttributeValue(xNav, AttributeNameVisible, TRUE);

            //IsSearchable
            retval.IsSearchable = compareAttributeValue(xNav, AttributeNameSearchable, TRUE);

            //ItemProprtyTypeELROVO - Basic:0 or Extension:1
            if (compareAttributeValue(xNav, AttributeNameElrovoImplType, BASIC))
            {
               retval.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            }
            else
            {
               retval.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
            }

            //IsUserEditable
            retval.IsUserEditable = compareAttributeValue(xNav, AttributeNameUserEditable, TRUE);

            //IsSystemEditable
            retval.IsSystemEditable = compareAttributeValue(xNav, AttributeNameSystemEditable, TRUE);

            //DateOnly
            retval.DateOnly = compareAttributeValue(xNav, AttributeNameDateOnly, TRUE);

            //Owner
            int owner = 0;
            // A numeric Owner such as "3" is cast straight to DtPropertyOwner without range
            // checks; a missing or non-numeric value fails the parse and gives all four owner
            // flags.
            if (int.TryParse(xNav.GetAttribute(AttributeNameOwner, xNav.NamespaceURI), out owner))
            {
               retval.Owner = (DtPropertyOwner)owner;
            }
            else
            {
               retval.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER | DtPropertyOwner.LIBRARY | DtPropertyOwner.SITE;
            }

            //MaxLength
            int maxLength = 0;
            // MaxLength is assigned only when it parses, otherwise the property keeps whatever
            // CDtItemProperty sets by default.
            if (int.TryParse(xNav.GetAttribute(AttributeNameMaxLength, xNav.NamespaceURI), out maxLength))
            {
               retval.MaxLength = maxLength;
            }

            // Definitions carry no value; values are filled in elsewhere.
            retval.Value = null;

            return retval;
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Compare XPathNavigator Attribute ignoring case.
      /// </summary>
      /// <param name="i_element">element</param>
      /// <param name="i_attributeName">attributeName</param>
      /// <param name="i_compareTo">Comparison string</param>
      /// <returns>Equal:true</returns>
      private static bool compareAttributeValue(XPathNavigator i_element, string i_attributeName, string i_compareTo)
      {
         string methodName = CIwLogger.GetMethodName("compareAttributeValue");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         try
         {
            // A missing attribute yields an empty string, which matches only an empty comparison
            // string. A null i_compareTo, for example a property whose Item is null, makes Equals
            // return false.
            return i_element.GetAttribute(i_attributeName, i_element.NamespaceURI).Equals(i_compareTo, StringComparison.OrdinalIgnoreCase);
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Read Display Name String from Template File of CA.
      /// </summary>
      protected virtual void ReadDisplayNameTemplate()
      {
         string methodName = CIwLogger.GetMethodName("ReadDisplayNameTemplate");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         // The folder depends on the current locale, so the template and the display names it
         // supplies can differ per language.
         string templateFolderPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Current);
         string templateFilePath = templateFolderPath + Path.AltDirectorySeparatorChar + TEMPLATE_FILE;

         try
         {
            XmlDocument templateXml = new XmlDocument();
            // A missing or malformed template file makes the whole read fail; it is wrapped below
            // rather than ignored.
            templateXml.Load(templateFilePath);

            XmlNodeList itemProps = templateXml.SelectNodes(xmlPathPropertyDescriptions);
            XmlNodeList libProps = templateXml.SelectNodes(xmlPathCabinetProperty);

            // Basic and extension properties are both looked up among the template's item nodes,
            // and library properties among its cabinet nodes.
            updateDisplayName(this.BasicItemProperties, itemProps);
            updateDisplayName(this.ExtensionItemProperties, itemProps);
            updateDisplayName(this.LibraryProperties, libProps);
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            // Unlike the other methods, which rethrow as is, this one wraps the error in
            // CDtDMSException.
            throw CDtDMSException.NewInstance(ex.Message, ex);
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Update DisplayName of Argument of Properties based on Template setting.
      /// </summary>
      /// <param name="i_properties">Item Properties</param>
      /// <param name="i_displayNameList">DisplayName List of Template</param>
      private static void updateDisplayName(IList<CDtItemProperty> i_properties, XmlNodeList i_displayNameList)
      {
         string methodName = CIwLogger.GetMethodName("updateDisplayName");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         try
         {
            // For each property the first template element whose Name attribute matches the
            // property's Item, ignoring case, wins; properties with no match keep the DisplayName
            // read from the embedded XML.
            foreach (CDtItemProperty prop in i_properties)
            {
               foreach (XmlNode element in i_displayNameList)
               {
                  if (element != null)
                  {
                     XPathNavigator xNav = element.CreateNavigator();
                     if (compareAttributeValue(xNav, AttributeNameItemName, prop.Item))
                     {
                        // The element's text content is treated as a glossary id and resolved
                        // through the shared dictionary.
                        prop.DisplayName = getGlossaryDicValue(xNav.Value);
                        break;
                     }
                  }
               }
            }
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Get corresponding Glossary String from Glossary ID.
      /// </summary>
      /// <param name="i_glId">GlossaryResource Id</param>
      /// <returns>Glossary String</returns>
      private static string getGlossaryDicValue(string i_glId)
      {
         string methodName = CIwLogger.GetMethodName("getGlossaryDicValue");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);

         try
         {
            // Depends on s_glResourceDic having been set by ReadSettingFile. When the id has no
            // entry (the indexer yields null), the id itself is returned; when the entry is not a
            // string, the as cast gives null.
            if (i_glId == null)
            {
               throw CDtDMSException.NewInstance("getGlossaryDicValue:Argument parameter is null");
            }

            //The glossary is not defined, return ID
            return s_glResourceDic[i_glId] != null ? (s_glResourceDic[i_glId] as string) : i_glId;
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw;
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }
      #endregion Private/Protected methods
   }
}
