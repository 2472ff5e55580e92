namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System.Collections.Generic;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// A class for the print template of the elroVo UI that handling print template.
    /// </summary>
    public class CDtPrintTemplate
    {
        #region Property

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [CLSCompliant(false)]
        public uint Version { get; internal set; }

        /// <summary>
        /// Gets or sets the lower version.
        /// </summary>
        /// <value>The lower version.</value>
        [CLSCompliant(false)]
        public uint MinorVersion { get; internal set; }

        /// <summary>
        /// Gets the compatible version
        /// </summary>
        /// <value>The compatible version</value>
        public double CompatibleVersion { get; internal set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name uid.
        /// </summary>
        /// <value>The name uid.</value>
        public string NameUID { get; internal set; }

        /// <summary>
        /// Gets whether preset or not.
        /// </summary>
        /// <value>The value indicating <c>true</c> if the public is preset; otherwise, <c>false</c>.</value>
        public bool IsPreset { get; internal set; }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public BitmapImage Icon { get; internal set; }

        /// <summary>
        /// Gets the icon set.
        /// </summary>
        /// <value>The icon set.</value>
        public CDtPrintTemplateIconSet IconSet { get; internal set; }

        /// <summary>
        /// Gets the print settings.
        /// </summary>
        /// <value>The print settings.</value>
        public SortedList<int, object> PrintSettings { get; internal set; }
        
        /// <summary>
        /// Gets the string settings.
        /// </summary>
        /// <value>The string settings.</value>
        public IList<CDtSettingString> SettingsString { get; internal set; }

        /// <summary>
        /// Gets the basic print settings.
        /// </summary>
        /// <value>The basic print settings.</value>
        public SortedList<int, object> BasePrintSettings { get; internal set; }

        /// <summary>
        /// Gets the differentia print settings.
        /// </summary>
        /// <value>The differentia print settings.</value>
        public SortedList<int, object> DifferentPrintSettings { get; internal set; }

        /// <summary>
        /// Gets the compatible print settings.
        /// </summary>
        /// <value>The compatible print settings.</value>
        public SortedList<int, object> CompatiblePrintSettings { get; internal set; }

        /// <summary>
        /// Gets the compatible string settings.
        /// </summary>
        /// <value>The compatible string settings.</value>
        public IList<CDtSettingString> CompatibleSettingsString { get; internal set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets whether the print template is auto paper orient or not.
        /// </summary>
        /// <value>The value indicating <c>true</c> if auto paper orient is enabled; otherwise, <c>false</c>.</value>
        public bool IsAutoPaperOrient { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplate" /> class.
        /// </summary>
        internal CDtPrintTemplate()
        {
            // The constructor is internal, so only this assembly creates templates. The internal
            // setters mean only this assembly fills in version, preset, icons and settings.
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region Object method

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            string s = "Version: {0} MinorVersion: {1} CompatibleVersion: {2} Name: {3} IsPreset: {4} Icon: {5} " +
                       "IconSet: {6} PrintSettings: {7} SettingsString: {8} BasePrintSettings: {9} DifferentPrintSettings: {10} FilePath: {11} NameUID: {12} CompatiblePrintSettings: {13} CompatibleSettingsString: {14} IsAutoPaperOrient: {15}";
            // Lists and sorted lists print their type name here, not their entries.
            return string.Format(CultureInfo.CurrentCulture, s, this.Version, this.MinorVersion, this.CompatibleVersion, this.Name, this.IsPreset, this.Icon, this.IconSet, this.PrintSettings, this.SettingsString, this.BasePrintSettings, this.DifferentPrintSettings, this.FilePath, this.NameUID, this.CompatiblePrintSettings, this.CompatibleSettingsString, this.IsAutoPaperOrient);
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <returns>The name of the file.</returns>
        public string GetFileName()
        {
            string s = string.Empty;

            try
            {
                // A null or empty FilePath gives an empty string rather than an exception.
                if (!string.IsNullOrEmpty(this.FilePath))
                {
                    // Only the last path segment is kept. For example, "C:\T\a.xml" gives "a.xml".
                    // Templates in different folders with the same file name therefore count as
                    // equal. An invalid path makes FileInfo throw, and that exception is logged
                    // and rethrown.
                    s = new System.IO.FileInfo(this.FilePath).Name;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }

            return s;
        }

        /// <summary>
        /// A hash function that calculates a hash value from a file name.
        /// </summary>
        /// <returns>The hash value of file name. If an exception occurals. It returns 0.</returns>
        public override int GetHashCode()
        {
            int result = 0;

            try
            {
                string fileName = GetFileName();
                // The hash depends only on the file name, which keeps it consistent with Equals.
                // Templates without a FilePath all hash the empty string.
                result = fileName.GetHashCode();
            }
            catch (Exception)
            {
                // Any failure in GetFileName produces 0 instead of an exception.
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;

            try
            {
                if (obj != null)
                {
                    var rightObj = obj as CDtPrintTemplate;

                    if (rightObj != null)
                    {
                        // Because rightObj is typed as CDtPrintTemplate, this call goes to the
                        // typed overload.
                        isEqual = Equals(rightObj);
                    }
                }
            }
            catch (Exception)
            {
                isEqual = false;
            }

            return isEqual;
        }

        /// <summary>
        /// Determines whether the specified <see cref="CDtPrintTemplate" />, is equal to this instance.
        /// </summary>
        /// <param name="i_printTemplate">The <see cref="CDtPrintTemplate" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="CDtPrintTemplate" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(CDtPrintTemplate i_printTemplate)
        {
            bool isEqual = false;

            try
            {
                if (i_printTemplate != null)
                {
                    string leftFileName = GetFileName();

                    string rightFileName = i_printTemplate.GetFileName();

                    // The string == comparison is ordinal and case-sensitive, so "A.xml" and
                    // "a.xml" differ. Two templates without a FilePath compare equal, since both
                    // give an empty string.
                    if (leftFileName == rightFileName)
                    {
                        isEqual = true;
                    }
                }
            }
            catch (Exception)
            {
                // A failure while reading either file name makes the two templates unequal instead
                // of throwing.
                isEqual = false;
            }

            return isEqual;
        }
        #endregion
    }
}
