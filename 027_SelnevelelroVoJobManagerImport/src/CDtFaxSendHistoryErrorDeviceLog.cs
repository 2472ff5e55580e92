/*
 * Writes a small XML notification recording that a device error occurred, stamped with the current
 * UTC time, into the import error folder under the fax library folder. Save builds the document in
 * memory, creates the folder if it is missing, then passes the document to CIwFile.Save. Failures
 * are logged and not rethrown, so a caller gets no sign that the write failed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary> Wrap the records of device error history. </summary>
    public static class CDtFaxSendHistoryErrorDeviceLog
    {
        #region Constants

        /// <summary>
        /// Resolves to the fax library folder with Import and then Error appended as subfolders;
        /// Save creates it on demand.
        /// </summary>
        public static readonly string ErrorFolderPath = CDtImporterConstants.FaxLibraryFolderPath
                                                    + Path.DirectorySeparatorChar + "Import" + Path.DirectorySeparatorChar + "Error";

        public const string FILENAME_ERROR_DEVICE_LOG_NOTIFICATION = "ErrorDeviceLogNotification.xml";

        public const string NODE_ERROR_DEVICE_LOG_LIST = "ErrorDeviceLogList";
        public const string NODE_ERROR_DEVICE_LOG = "ErrorDeviceLog";
        public const string NODE_ERROR_RECORD_TIME = "ErrorRecordTime";

        #endregion        
               
        #region Public and Internal Functions

        /// <summary>
        /// Same folder as ErrorFolderPath with the notification file name appended; it is built as
        /// a separate expression, so both must change together if the folder layout changes.
        /// </summary>
        public static readonly string ErrorDeviceLogNotificationFilePath = CDtImporterConstants.FaxLibraryFolderPath
                                                    + Path.DirectorySeparatorChar + "Import" + Path.DirectorySeparatorChar + "Error" + Path.DirectorySeparatorChar
                                                    + FILENAME_ERROR_DEVICE_LOG_NOTIFICATION;

        /// <summary> Save the xml file notifying a device error. </summary>
        public static void Save()
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlDocument document = new XmlDocument();
                XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
                document.AppendChild(declaration);

                XmlElement root = document.CreateElement(NODE_ERROR_DEVICE_LOG_LIST);
                document.AppendChild(root);

                XmlElement errorDeviceLogElement = document.CreateElement(NODE_ERROR_DEVICE_LOG);
                XmlNode errorRecordTimeNode = document.CreateNode(XmlNodeType.Element, NODE_ERROR_RECORD_TIME, null);
                // The "o" round-trip format keeps the UTC designator, so a reader can recover the
                // exact instant.
                errorRecordTimeNode.InnerText = XmlConvert.ToString(DateTime.UtcNow, "o");
                errorDeviceLogElement.AppendChild(errorRecordTimeNode);

                root.AppendChild(errorDeviceLogElement);

                // The folder is created first so saving does not depend on it already existing.
                if (!Directory.Exists(ErrorFolderPath))
                {
                    Directory.CreateDirectory(ErrorFolderPath);
                }
                CIwFile.Save(document, ErrorDeviceLogNotificationFilePath);
            }
            catch (XmlException exc)
            {
                // These exceptions are logged and swallowed, and the finally block still logs the
                // function end.
                CDtImporterConstants.Logger.LogErrorException(exc);
            }
            catch (IOException exc_io)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_io);
            }
            catch (InvalidOperationException exc_inv)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_inv);
            }
            catch (NotSupportedException exc_not)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_not);
            }
            catch (System.Security.SecurityException exc_sec)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_sec);
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
