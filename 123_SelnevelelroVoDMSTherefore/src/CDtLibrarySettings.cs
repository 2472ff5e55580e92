/*
 * Holds one cabinet's configuration: the item and cabinet property definitions, the
 * name-restriction string, a fixed capability set and the serialized search capability. The
 * constructor fills all of these through loadSettingsFromXml. That method passes the lazily
 * loaded, process-wide glossary dictionary to ItemPropertySettings and builds the property
 * definition from the lists it returns. Credential, CabinetPath, CabinetId and
 * CabinetItemPropertyDefinition stay settable afterwards. SetCabinetProperties later writes an id,
 * name and description into the matching cabinet properties.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.DMS.Exception;
using System.Windows;
using Selnevel.elroVo.DMS.Utility;
using System.Net;

namespace Selnevel.elroVo.DMS.Therefore
{
   /// <summary>
   /// Settings for Cabinet
   /// </summary>
   [CDtClassId(5, 3, 7)]
   internal class CDtLibrarySettings
   {
      /// <summary>
      /// Resource name handed to CDtPluginGlossary when the shared glossary dictionary is first
      /// loaded.
      /// </summary>
      private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_therefore.xaml";

      #region Members

      /// <summary>
      /// Credential.
      /// </summary>
      public ICredentials Credential { get; set; }

      /// <summary>
      /// Cabinet Path.
      /// </summary>
      public string CabinetPath { get; set; }

      /// <summary>
      /// ID of Cabinet.
      /// </summary>
      public string CabinetId { get; set; }

      /// <summary>
      /// Not allowed string per character
      /// </summary>
      public string NameRestrict { get; private set; }

      /// <summary>
      /// Gets Cabinet Properties
      /// </summary>
      public IList<CDtItemProperty> CabinetProperties { get; private set; }

      /// <summary>
      /// Gets Item Properties
      /// </summary>
      public IList<CDtItemProperty> BasicItemProperties { get; private set; }

      /// <summary>
      /// Gets Item Properties
      /// </summary>
      public IList<CDtItemProperty> ExtensionItemProperties { get; private set; }

      /// <summary>
      /// Gets Property Definitions of Library.
      /// </summary>
      public CDtCabinetItemPropertyDefinition CabinetItemPropertyDefinition { get; set; }

      /// <summary>
      /// Cabinet's Capability
      /// </summary>
      public CDtCabinetCapability CabinetCapability { get; private set; }

      /// <summary>
      /// Serialized SearchCapability
      /// </summary>
      public string SerializedSearchCapability { get; private set; }
      #endregion Members

      /// <summary>
      /// Glossary Resource
      /// </summary>
      internal static ResourceDictionary GlossaryResourceDic
      {
         get
         {
            // Double-checked locking: the unlocked test skips the lock once the dictionary is
            // cached, and the second test inside the lock stops two threads that both saw null
            // from loading it twice.
            if (s_glossaryResourceDic == null)
            {
               lock (s_glLoadLock)
               {
                  if (s_glossaryResourceDic == null)
                  {
                     // Cached in a static field, so every CDtLibrarySettings instance shares one
                     // dictionary after the first successful load.
                     s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                  }
               }
            }

            return s_glossaryResourceDic;
         }
      }

      /// <summary>
      /// Set specified name library properties value.
      /// </summary>
      /// <param name="id">Library ID</param>
      /// <param name="name">Library Name</param>
      /// <param name="description">Library Description</param>
      public void SetCabinetProperties(string id, string name, string description)
      {
         // Only properties whose CanonicalName exactly matches one of the three constants are
         // changed; string switch cases compare ordinally, so "title" would not match "Title". Any
         // other property keeps its value.
         foreach (CDtItemProperty property in this.CabinetProperties)
         {
            switch (property.CanonicalName)
            {
               case CABINET_PROPERTIES_CANONICALNAME_NAME:
                  // A null id throws NullReferenceException here, because ToString is called on
                  // it.
                  property.Value = id.ToString();
                  break;
               case CABINET_PROPERTIES_CANONICALNAME_TITLE:
                  property.Value = name;
                  break;
               case CABINET_PROPERTIES_CANONICALNAME_DESCRIPTION:
                  property.Value = description;
                  break;
               default:
                  break;
            }
         }
      }

      #region Constructors

      /// <summary>
      /// Library Settings
      /// </summary>
      public CDtLibrarySettings()
      {
         // Construction fails with a CDtDMSException if any part of the load fails, so a
         // constructed instance always has its lists and capability set filled.
         this.loadSettingsFromXml();
      }
      #endregion Constructors

      #region Library Properties
      /// <summary>
      /// Canonical names that SetCabinetProperties matches against the cabinet properties read from
      /// the definition XML.
      /// </summary>
      private const string CABINET_PROPERTIES_CANONICALNAME_NAME = "Name";
      private const string CABINET_PROPERTIES_CANONICALNAME_TITLE = "Title";
      private const string CABINET_PROPERTIES_CANONICALNAME_DESCRIPTION = "Description";
      #endregion

      #region private members
      /// <summary>
      /// Lock object guarding the first load of s_glossaryResourceDic; static because the cache is
      /// static.
      /// </summary>
      private static object s_glLoadLock = new object();

      private static ResourceDictionary s_glossaryResourceDic = null;
      #endregion

      #region private methods

      /// <summary>
      /// Default Settings to Object
      /// </summary>
      private void loadSettingsFromXml()
      {
         // The start and end log entries pair up, since the end entry is written in the finally
         // block whether loading succeeds or throws.
         string methodName = CIwLogger.GetMethodName("loadSettingsFromXml");
         CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName, string.Empty);
         try
         {
            // The reader needs the glossary dictionary so it can turn template glossary ids into
            // display names before the lists are taken from it.
            ItemPropertySettings itemPropsLoader = new ItemPropertySettings();
            itemPropsLoader.ReadSettingFile(GlossaryResourceDic);

            //Item Settings
            CDtCabinetItemPropertyDefinition cabinetItemPropertyDefinition = new CDtCabinetItemPropertyDefinition(itemPropsLoader.BasicItemProperties, itemPropsLoader.ExtensionItemProperties);
            // The new lists hold the same CDtItemProperty objects as the definition built just
            // above. The definition stored next is then built over this instance's own lists, so
            // it and the Basic/Extension properties expose the same collections.
            this.BasicItemProperties = new List<CDtItemProperty>(cabinetItemPropertyDefinition.BasicProperties);
            this.ExtensionItemProperties = new List<CDtItemProperty>(cabinetItemPropertyDefinition.ExtensionProperties);
            this.CabinetItemPropertyDefinition = new CDtCabinetItemPropertyDefinition(this.BasicItemProperties, this.ExtensionItemProperties);

            //Library Settings
            this.CabinetProperties = itemPropsLoader.LibraryProperties;
            this.NameRestrict = CDtCategory.GetNameRestrictString();

            // Every call returns a new capability object, so changes to one instance's
            // CabinetCapability do not reach others.
            this.CabinetCapability = initilaizeCabinetCapability();

            // Only the serialized string is kept; the settings object itself is discarded.
            SearchCapabilitySettings settings = new SearchCapabilitySettings();
            this.SerializedSearchCapability = settings.SerializedSearchCapability;
         }
         catch (CDtThereforeException ex)
         {
            // Both catch blocks log and wrap the error in CDtDMSException with the original as
            // inner exception. Callers therefore see a single exception type whatever failed.
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw CDtDMSException.NewInstance(ex.Message, ex);
         }
         catch (System.Exception ex)
         {
            CDtThereforeLogging.Instance.LogErrorException(ex);
            throw CDtDMSException.NewInstance(ex.Message, ex);
         }
         finally
         {
            CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, string.Empty);
         }
      }

      /// <summary>
      /// Initialize CDtCabinetCapability
      /// </summary>
      /// <returns></returns>
      private static CDtCabinetCapability initilaizeCabinetCapability()
      {
         // Fixed capability values that do not depend on the cabinet or any input.
         // DeleteCapability combines three flags, and CanCreateFolder is false while
         // AcceptLocationSharing and RecycleBinManagement are true.
         CDtCabinetCapability cabinetCapability = new CDtCabinetCapability()
         {
            AuthorizedFunction = false,
            CheckinManagement = true,
            RequireCheckout = true,
            LicenseManagement = false,
            FileDirectReference = false,
            HistoryManagement = DtHistoryManagementType.MAJOR_ONLY,
            AcceptIPAddress = false,
            LocationIgnorecase = false,
            AcceptLocationSharing = true,
            PropertySet = DtPropertySet.None,
            FolderColorManagement = false,
            RecycleBinManagement = true,
            AnnotationStringManagement = true,
            ItemListMaxCount = 100,
            ThumbnailManagement = DtAccessibility.Gettable,
            ViewLogOnUserName = true,
            CanSimpleSearch = true,
            CanAttributeSearch = true,
            TimeSpanOfPolling = 60000,
            DisableLargeThumbnail = true,
            SupportedExtensionFunction = true,
            CanCreateFolder = false,

            CopyMoveCapability = DtCopyMoveCapability.InnerMove,
            DeleteCapability = DtDeleteCapability.MoveDelete | DtDeleteCapability.FileDelete | DtDeleteCapability.FolderDelete,
            UndoCheckoutManagement = true,
            CompleteDeleteManagement = true
         };

         return cabinetCapability;
      }
      #endregion
   }
}
