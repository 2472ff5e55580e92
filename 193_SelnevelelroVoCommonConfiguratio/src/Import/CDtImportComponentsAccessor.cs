/*
 * Loads the list of import components from ImportComponents.xml in the locale-neutral common
 * Import folder. Read holds a named system mutex while it loads and parses the file, so any other
 * code that opens a mutex with the same name has to wait. It builds one CDtImportComponent per
 * ImportComponent element and keeps only those whose ValidateProperty returns true. Any exception
 * is logged and rethrown to the caller.
 */
namespace Selnevel.elroVo.Common.Configuration.Import
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Read ImportComponents
    /// </summary>
    public static class CDtImportComponentsAccessor
    {
        /// <summary>
        /// Resolved once, when the class is first used: the common Import folder path plus the
        /// fixed file name.
        /// </summary>
        private static readonly string IMPORT_COMPONENTS_FILE_PATH = CIwAppEnvironment.GetCommonAppDataPath("Import", LocaleType.Neutral) + @"\ImportComponents.xml";

        private const string XML_NODE_IMPORT_COMPONENTS = "ImportComponents";
        private const string XML_NODE_IMPORT_COMPONENT = "ImportComponent";
        private const string XML_NODE_SETTING_ID = "SettingID";
        private const string XML_NODE_MODULE = "Module";
        private const string XML_NODE_NAMESPACE = "NameSpace";

        /// <summary>
        /// Machine-wide mutex name, so every process that opens a mutex with this name waits on the
        /// same lock in Read.
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Import.Component";

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("SIE");

        /// <summary>
        /// Read xml
        /// </summary>
        /// <returns>List of ImportComponent</returns>
        public static IList<CDtImportComponent> Read()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                List<CDtImportComponent> importComponents = new List<CDtImportComponent>();

                // The mutex is created without initial ownership, and WaitOne below has no
                // timeout, so Read waits for as long as another holder keeps the lock.
                using (Mutex mutex = new Mutex(false, MUTEX_NAME))
                {
                    try
                    {
                        mutex.WaitOne();
                        XmlDocument document = new XmlDocument();
                        CIwFile.Load(ref document, IMPORT_COMPONENTS_FILE_PATH, false);

                        // A missing root, a root with another name, or a root with no children
                        // gives an empty list rather than an error. The return still passes
                        // through the inner finally, so the mutex is released.
                        if (document.DocumentElement == null ||
                            !document.DocumentElement.Name.Equals(XML_NODE_IMPORT_COMPONENTS) ||
                            !document.DocumentElement.HasChildNodes)
                        {
                            return importComponents;
                        }

                        if (document.DocumentElement != null)
                        {
                            for (int xmlLoop = 0; xmlLoop < document.DocumentElement.ChildNodes.Count; xmlLoop++)
                            {
                                XmlNode node = document.DocumentElement.ChildNodes[xmlLoop];
                                // Only direct children named ImportComponent are read; comments,
                                // text and elements with other names are skipped.
                                if (node.Name.Equals(XML_NODE_IMPORT_COMPONENT))
                                {
                                    XmlElement element = node as XmlElement;
                                    CDtImportComponent component = new CDtImportComponent();
                                    // Each known child sets one property from its inner text and
                                    // unknown children are ignored. If a name repeats, the later
                                    // value overwrites the earlier one.
                                    for (int loop = 0; loop < element.ChildNodes.Count; loop++)
                                    {
                                        XmlNode childNode = element.ChildNodes[loop];
                                        if (childNode.Name.Equals(XML_NODE_SETTING_ID))
                                        {
                                            component.SettingID = childNode.InnerText;
                                        }
                                        else if (childNode.Name.Equals(XML_NODE_MODULE))
                                        {
                                            component.Module = childNode.InnerText;
                                        }
                                        else if (childNode.Name.Equals(XML_NODE_NAMESPACE))
                                        {
                                            component.NameSpace = childNode.InnerText;
                                        }
                                    }

                                    // Components that fail their own validation are dropped
                                    // without a log entry, so the list can be shorter than the
                                    // number of ImportComponent elements.
                                    if (component.ValidateProperty() == true)
                                    {
                                        importComponents.Add(component);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }

                return importComponents;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                // The exception is only logged here, and rethrowing keeps its original stack trace
                // for the caller.
                throw;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
