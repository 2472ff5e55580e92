/*
 * A WPF window whose resources hold the import and export glossary. Its constructor merges that
 * glossary, builds the application name from entry GL_SIE_0001_0001 and the product version, and
 * loads two message files into CDtMessageBoxHelper with that name. The properties and
 * GetApplicationName read strings back from the same resources.
 */
namespace Selnevel.elroVo.Common.Configuration.Import
{
    using System.Globalization;
    using System.Windows;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// DtImportResource
    /// </summary>
    public partial class CDtImportResource : Window
    {
        /// <summary>
        /// Constructor
        /// </summary>
#pragma warning disable CC0091 // Use static method
        public CDtImportResource()
#pragma warning restore CC0091 // Use static method
        {
            this.InitializeComponent();
            // The format string below is read from this.Resources, so the merge has to come first.
            CDtGlossaryHelper.AddGlossaryResource(this.Resources.MergedDictionaries, "gl_elrovo_import_export_tool.xaml");

            CIwProductInfo appVersion = CIwAppEnvironment.GetProductInfo();
            // Major, minor and revision fill slots 0, 1 and 2. For example, a format of "Tool
            // {0}.{1}.{2}" with 3, 2 and 5 gives "Tool 3.2.5".
            string appName = string.Format(CultureInfo.CurrentCulture, this.Resources["GL_SIE_0001_0001"].ToString(), appVersion.MajorVersion, appVersion.MinorVersion, appVersion.Revision);
            CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", appName);

            CDtMessageBoxHelper.LoadXml("ms_elrovo_system_settings.xml", appName);
        }

        /// <summary>
        /// Gets ApplicationName of target.
        /// </summary>
        /// <param name="i_ID">Resource ID.</param>
        /// <returns>The string value of the designated ID of the Application's Glosssary.</returns>
        public string GetApplicationName(string i_ID)
        {
            // i_ID must be a key in these resources; a missing key gives null, and ToString then
            // throws.
            return this.Resources[i_ID].ToString();
        }

        /// <summary>
        /// Gets AppName with Glossary.
        /// </summary>
        /// <value>AppName.</value>
#pragma warning disable CA1822 // Mark members as static
        public string AppNameGlossary
#pragma warning restore CA1822 // Mark members as static
        {
            get
            {
                CIwProductInfo appVersion = CIwAppEnvironment.GetProductInfo();
                // Built exactly as in the constructor, so it matches the name given to the message
                // files.
                return string.Format(CultureInfo.CurrentCulture, this.Resources["GL_SIE_0001_0001"].ToString(), appVersion.MajorVersion, appVersion.MinorVersion, appVersion.Revision);
            }
        }

        /// <summary>
        /// Gets "Processing." with Glossary.
        /// </summary>
        /// <value>Processing.</value>
#pragma warning disable CA1822 // Mark members as static
        public string ProcessiongGlossary
#pragma warning restore CA1822 // Mark members as static
        {
            get { return this.Resources["GL_SIE_0003_0001"].ToString(); }
        }
    }
}
