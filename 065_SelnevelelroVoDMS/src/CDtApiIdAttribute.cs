using System;
using System.Reflection;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This class is used to assign ModuleID and an API number on the API that comes out on the line of a public type through the public class of the DMS system.
    /// This tag is added to the most upstream method in the stack within the DMS system.
    /// Example :
    /// (UI)WDT -> plug-in -> (DMS)Adapter/Facade/Service/(AI)DB dst -> ...
    /// [These have Attribute set.(Outermost method)]
    /// 
    /// For the DMS system, all the public class names are listed included in Interface.
    /// CDtStorageAccessAdapter
    /// CDtStorageAccessFacade
    /// CDtAgentFilePool
    /// CDtObjectFilePool
    /// CDtScanJobbInitiator
    /// CDtConvertSearchInitiator
    /// CDtConvertSearchSettingsController
    /// CDtConvertSearchProgressController
    /// CDtConvertSearchResultController
    /// CDtLicenseConfigurator
    /// CDtLicenseGenerator
    /// CDtLicenseVerifier
    /// CDtLicenser
    /// CDtConvertLibraryNameFixValue
    /// CDtConvertLibraryConditionFolderExplorer
    /// CDtConvertLibraryConditionFolderLocator
    /// CDtConvertLibraryRegistrar
    /// CDtConvertLibraryUnregistrar
    /// CDtConvertLibraryAccessor
    /// CDtConvertLibraryDeleter
    /// CDtAttributeSearchResultFile
    /// CDtInitializeExecutor
    /// CDtFinalizeExecutor
    /// CDtImageForConvert
    /// CDtAttributeSearchResult
    /// CDtSimpleSearchResult
    /// CDtSearchInitiatorCoordinator
    /// CDtLibraryName
    /// CDtManualOCR
    /// CDtConvertPropertyUpdater
    /// CDtAgentFilePools
    /// CDtAgentFilePool
    /// CDtManuscript
    /// CDtLibraryUnregistrar
    /// CDtLibraryAccessor
    /// CDtReadAttribute
    /// CDtConvertSearchSettingHelper
    /// CDtLicenseConfigurationData
    /// </summary> 
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CDtApiIdAttribute : Attribute
    {
        /// <summary>
        /// Member variable 
        /// </summary>
        private string m_moduleId;
        /// <summary>
        /// Member variable 
        /// </summary>
        private string m_apiNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="moduleId">Module Id shown by hexadecimal digits</param>
        /// <param name="apiNumber">API number shown by hexadecimal digits</param>
        public CDtApiIdAttribute(string moduleId,
            string apiNumber)
        {
            // Both values are stored as given. Nothing checks that they are hexadecimal digits or
            // that they are non-null.
            this.m_moduleId = moduleId;
            this.m_apiNumber = apiNumber;
        }

        /// <summary>
        /// This is a reference destination of a member variable text m_moduleId.
        /// </summary>
        public string ModuleId
        {
            // These are read-only, so the values are fixed by the attribute arguments, which must
            // be compile-time constants. AttributeUsage does not allow multiple uses, so a method
            // carries at most one such attribute.
            get { return this.m_moduleId; }
        }
        /// <summary>
        /// This is a reference destination of a member variable text m_apiNumber.
        /// </summary>
        public string ApiNumber
        {
            get { return this.m_apiNumber; }
        }

    } // CDtApiIdAttribute
}
