/*
 * Loads, from an XML settings file under the shared application data folder, a list of file
 * extensions that should be opened by their own application, and exposes that list read-only. The
 * constructor creates the list and then calls read once, so the list is filled before any caller
 * sees the instance and is never reloaded. read walks the XML as a forward stream and remembers
 * the last element name it saw. Text inside Extension elements is appended once a ShowApplication
 * element has been met. If the file is missing the list stays empty, and any failure while reading
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.iW.Common.Library.Data;


namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Import settings class.
    /// </summary>
    public class CDtImportSettings
    {
        /// <summary>
        /// Only the file name; read joins it with a backslash to the common application data path
        /// returned for BinderLib.
        /// </summary>
        private const string SETTINGS_FILE = "ImportSettings.xml";

        private const string SHOW_APPLICATION = "ShowApplication";

        private const string EXTENSION = "Extension";

        #region Field

        /// <summary>
        /// Created in the constructor before read runs, so the catch in read can clear it without a
        /// null check. Entries keep the text exactly as it is written in the file, with no trimming
        /// or case folding.
        /// </summary>
        private List<string> _showApplicationExtensionList = null;

        #endregion

        #region Setting
        #region API Setting
        /// <summary>
        /// Extension List which should open by original application.
        /// </summary>
        public ReadOnlyCollection<string> ShowApplicationExtensionList
        {
            get
            {
                // AsReadOnly wraps the live list rather than copying it, so callers cannot add or
                // remove extensions through this property.
                return _showApplicationExtensionList.AsReadOnly();
            }
        }

        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtImportSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);

                _showApplicationExtensionList = new List<string>();

                read();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        #region PRIVATE

        private void read()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);

                string settingsFile = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), SETTINGS_FILE);
                string node = string.Empty;
                // Stays null until a ShowApplication element is seen. An Extension text met before
                // that point makes tmp.Add throw, and the catch below then empties the whole list,
                // including entries already read.
                List<string> tmp = null;

                // Check exist file.
                if (File.Exists(settingsFile))
                {
                    // Read file.
                    using (XmlTextReader reader = new XmlTextReader(settingsFile))
                    {
                        // With no resolver, DTD and external entity references in the file are not
                        // fetched while reading.
                        reader.XmlResolver = null;

                        // node is not reset on end elements, so text belongs to the most recently
                        // opened element. Nesting is not checked, so any Extension after a
                        // ShowApplication counts. For example, a ShowApplication element holding
                        // Extension elements with .docx and then .xlsx yields .docx followed by
                        // .xlsx.
                        while (reader.Read())
                        {
                            // Manipulate each node.
                            switch (reader.NodeType)
                            {
                                // Element(e.g. <Binder>)
                                case XmlNodeType.Element:
                                    // Set current node to variable.
                                    node = reader.Name;

                                    // Switch process by current node.
                                    switch (node)
                                    {
                                        case SHOW_APPLICATION:
                                            // Move information to temporary storage.
                                            tmp = _showApplicationExtensionList;
                                            break;
                                        default:
                                            // No process.
                                            break;
                                    }
                                    break;

                                // Text(In <Binder>{Text}</Binder>)
                                case XmlNodeType.Text:
                                    // Switch process by current node.
                                    switch (node)
                                    {
                                        case EXTENSION:
                                            // Set string to List.
                                            tmp.Add(reader.Value);
                                            break;
                                        default:
                                            // No process.
                                            break;
                                    }
                                    break;

                                default:
                                    // No process.
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // initialize
                _showApplicationExtensionList.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #endregion
    }
}
