using System;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// This class holds the parameters related contents of the extraction settings file.
    /// </summary>
    public class CDtExtractSettingsData
    {
        /// <summary>
        /// Gets the root directory path of the document.
        /// </summary>
        public string RootPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cabinet path extraction setting.
        /// </summary>
        public string LibraryPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets library name.
        /// </summary>
        public string LibraryName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the property to set the extraction results.
        /// </summary>
        public string PropertyName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets property id.
        /// </summary>
        public string PropertyId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the description of the extraction setting.
        /// </summary>
        public string RegexDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the regular expression pattern of the extraction setting.
        /// </summary>
        public string RegexPattern
        {
            get;
            private set;
        }

        /// <summary>
        ///  Gets a value indicating whether character string should be handled in a case-sensitive manner.
        /// </summary>
        public bool RegexClassifyCase
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether all parameters are held normally.
        /// </summary>
        public bool IsParamNormal
        {
            get
            {
                // Fails on any empty value except RegexDescription, which may be empty and fails
                // only when null. The constructor maps every null to empty, so after construction
                // only LibraryName, which has a public setter, can become null.
                if (string.IsNullOrEmpty(this.RootPath)
                    || string.IsNullOrEmpty(this.LibraryPath)
                    || string.IsNullOrEmpty(this.LibraryName)
                    || string.IsNullOrEmpty(this.PropertyName)
                    || string.IsNullOrEmpty(this.PropertyId)
                    || this.RegexDescription == null
                    || string.IsNullOrEmpty(this.RegexPattern))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_rootPath">The root directory path of the document.</param>
        /// <param name="i_libraryPath">The cabinet path extraction setting.</param>
        /// <param name="i_libraryName">Library name.</param>
        /// <param name="i_propertyName">The name of the property to set the extraction results.</param>
        /// <param name="i_propertyId">Property id.</param>
        /// <param name="i_description">The description of the extraction setting.</param>
        /// <param name="i_regexPattern">The regular expression pattern of the extraction setting.</param>
        /// <param name="i_regexClassifyCase">
        ///   true  : All string handled in a case-sensitive manner.
        ///   false : All string handled case insensitive manner.
        /// </param>
        public CDtExtractSettingsData(string i_rootPath, string i_libraryPath, string i_libraryName, string i_propertyName, string i_propertyId, string i_description, string i_regexPattern, bool i_regexClassifyCase)
        {
            // Every null argument becomes an empty string. IsParamNormal then reports the missing
            // value instead of callers hitting null.
            this.RootPath = i_rootPath == null ? string.Empty : i_rootPath;
            this.LibraryPath = i_libraryPath == null ? string.Empty : i_libraryPath;
            this.LibraryName = i_libraryName == null ? string.Empty : i_libraryName;
            this.PropertyName = i_propertyName == null ? string.Empty : i_propertyName;
            this.PropertyId = i_propertyId == null ? string.Empty : i_propertyId;
            this.RegexDescription = i_description == null ? string.Empty : i_description;
            this.RegexPattern = i_regexPattern == null ? string.Empty : i_regexPattern;
            this.RegexClassifyCase = i_regexClassifyCase;
        }

        /// <summary>
        /// It determines if the passed-extraction setting parameter matches the parameters.
        /// </summary>
        /// <param name="i_rootPath">The root directory path of the document.</param>
        /// <param name="i_libraryPath">Extraction setting directory path.</param>
        /// <param name="i_ibraryName">Library name.</param>
        /// <param name="i_propertyName">The name of the property to set the extraction results.</param>
        /// <param name="i_propertyId">Property id.</param>
        /// <param name="i_description">The description of the extraction setting.</param>
        /// <param name="i_regexPattern">The regular expression pattern of the extraction setting.</param>
        /// <param name="i_regexClassifyCase">
        ///   true  : All string handled in a case-sensitive manner.
        ///   false : All string handled case insensitive manner.
        /// </param>
        /// <returns>
        ///   true  : all are identical to the contents of the object.
        ///   false : Not all is consistent.
        /// </returns>
        public bool IsSame(string i_rootPath, string i_libraryPath, string i_ibraryName, string i_propertyName, string i_propertyId, string i_description, string i_regexPattern, bool i_regexClassifyCase)
        {
            // An incomplete object never matches, even against identical arguments. Because
            // IsParamNormal runs first, the Equals calls below never get a null receiver. Paths
            // compare ordinally ignoring case, so "C:\Docs" matches "c:\docs". All other strings
            // must match exactly, and a null argument never matches.
            if (!this.IsParamNormal
                || !this.RootPath.Equals(i_rootPath, StringComparison.OrdinalIgnoreCase)
                || !this.LibraryPath.Equals(i_libraryPath, StringComparison.OrdinalIgnoreCase)
                || !this.LibraryName.Equals(i_ibraryName, StringComparison.Ordinal)
                || !this.PropertyName.Equals(i_propertyName, StringComparison.Ordinal)
                || !this.PropertyId.Equals(i_propertyId, StringComparison.Ordinal) 
                || !this.RegexDescription.Equals(i_description, StringComparison.Ordinal)
                || !this.RegexPattern.Equals(i_regexPattern, StringComparison.Ordinal)
                || !this.RegexClassifyCase.Equals(i_regexClassifyCase))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns in character format.
        /// </summary>
        /// <returns>Character format.</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture, 
                "CDtExtractSettingsData RootPath={0} LibraryPath={1} LibraryName={2} PropertyName={3} PropertyId={4} RegexDescription={5} RegexPattern={6} RegexClassifyCase={7}",
                this.RootPath,
                this.LibraryPath,
                this.LibraryName,
                this.PropertyName,
                this.PropertyId,
                this.RegexDescription,
                this.RegexPattern,
                this.RegexClassifyCase);
        }
    }
}
