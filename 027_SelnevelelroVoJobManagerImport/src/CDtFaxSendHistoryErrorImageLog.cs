/*
 * Persists a list of error image records as an XML file in the import error folder and loads it
 * back. Save writes each CDtErrorImageLog as an ErrorImageLog element under an ErrorImageLogList
 * root, keeping at most the newest 10240 entries. Read parses the same layout and hands each
 * element to loadErrorImageLog, which fills one record. Read logs and rethrows I/O and XML
 * failures, while Save logs and swallows them. Times are stored as UTC text in round-trip format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary> Wrap the records of error image. </summary>
    public static class CDtFaxSendHistoryErrorImageLog
    {
        #region Constants

        /// <summary>
        /// The fax library folder plus Import and Error subfolders; Read and Save both resolve
        /// their file names against it.
        /// </summary>
        public static readonly string ErrorFolderPath = CDtImporterConstants.FaxLibraryFolderPath
                                                    + Path.DirectorySeparatorChar + "Import" + Path.DirectorySeparatorChar + "Error";

        public const string FILENAME_ERROR_IMAGE_LOG = "ErrorImageLog.xml";
        public const string FILENAME_ERROR_IMAGE_LOG_NOTIFICATION = "ErrorImageLogNotification.xml";

        /// <summary>
        /// Cap applied by Save: 1024 * 10 = 10240 records, with any excess trimmed from the front
        /// of the list.
        /// </summary>
        private const Int32 MAX_ERROR_IMAGE_LOG_REOCRDS = 1024 * 10; //max 1024*10 records

        /// <summary>
        /// Element names shared by Save and loadErrorImageLog; renaming one stops files written
        /// under the old name from being read.
        /// </summary>
        public const string NODE_ERROR_IMAGE_LOG_LIST = "ErrorImageLogList";
        public const string NODE_ERROR_IMAGE_LOG = "ErrorImageLog";
        public const string NODE_JHD_ID = "JHDID";
        public const string NODE_JHD_DATE = "JHDDate";
        public const string NODE_WINDOWS_JOB_ID = "WindowsJobID";
        public const string NODE_JOB_SUBMITTED_TIME = "JobSubmittedTime";
        public const string NODE_JOB_TRACKING_ID = "JobTrackingID";
        public const string NODE_ERROR_RECORD_TIME = "ErrorRecordTime";
        public const string NODE_ERROR_CHECK_COUNT = "ErrorCheckCount";

        #endregion

        #region Public and Internal Functions

        /// <summary>
        /// Notification file path in the same error folder; Read and Save take their own file name
        /// instead of this path.
        /// </summary>
        public static readonly string ErrorImageLogNotificationFilePath = CDtImporterConstants.FaxLibraryFolderPath
                                                    + Path.DirectorySeparatorChar + "Import" + Path.DirectorySeparatorChar + "Error" + Path.DirectorySeparatorChar
                                                    + FILENAME_ERROR_IMAGE_LOG_NOTIFICATION;

        /// <summary> Load error file storing error requests. </summary>
        /// <param name="i_fileName"> .</param> 
        public static IList<CDtErrorImageLog> Read(string i_fileName)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null or empty name yields null, the same result as when no file exists.
                if (string.IsNullOrEmpty(i_fileName))
                {
                    return null;
                }

                // Inserts _bak before the extension: ErrorImageLog.xml becomes
                // ErrorImageLog_bak.xml. Replace acts on every occurrence of the base name in the
                // string.
                string backFileName = i_fileName.Replace(Path.GetFileNameWithoutExtension(i_fileName), Path.GetFileNameWithoutExtension(i_fileName) + "_bak");
                String filePath = ErrorFolderPath + Path.DirectorySeparatorChar + i_fileName;
                String backFilePath = ErrorFolderPath + Path.DirectorySeparatorChar + backFileName;
                List<CDtErrorImageLog> errorImageLogList = null;
                XmlDocument document = new XmlDocument();

                // Null is returned only when neither the file nor its _bak counterpart exists;
                // otherwise loading goes ahead from the primary path.
                if (File.Exists(filePath) == false && File.Exists(backFilePath) == false)
                {
                    return errorImageLogList;
                }
                CIwFile.Load(ref document, filePath);

                // A missing or differently named root also returns null. Null therefore means no
                // usable file, while an empty list means a valid file with no records.
                if (document.DocumentElement == null || document.DocumentElement.Name.Equals(NODE_ERROR_IMAGE_LOG_LIST) == false)
                {
                    return errorImageLogList;
                }

                if (errorImageLogList == null)
                {
                    errorImageLogList = new List<CDtErrorImageLog>();
                }

                if (document.DocumentElement.HasChildNodes)
                {
                    foreach (XmlNode node in document.DocumentElement.ChildNodes)
                    {
                        // Children with other names are skipped.
                        if (node.Name.Equals(NODE_ERROR_IMAGE_LOG))
                        {
                            // loadErrorImageLog returns null only for a null element, so each
                            // matching element adds one record.
                            CDtErrorImageLog addErrorImageLog = loadErrorImageLog(node as XmlElement);
                            if (addErrorImageLog != null)
                            {
                                errorImageLogList.Add(addErrorImageLog);
                            }
                        }
                    }
                }
                return errorImageLogList;
            }
            catch (XmlException exc)
            {
                CDtImporterConstants.Logger.LogErrorException(exc);
                // Read rethrows after logging, so callers must handle these exceptions; the
                // finally block still logs the function end.
                throw;
            }
            catch (IOException exc_io)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_io);
                throw;
            }
            catch (UnauthorizedAccessException exc_por)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_por);
                throw;
            }
            catch (NotSupportedException exc_not)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_not);
                throw;
            }
            catch (System.Security.SecurityException exc_sec)
            {
                CDtImporterConstants.Logger.LogErrorException(exc_sec);
                throw;
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary> Save the xml file storing error requests. </summary>
        /// <param name="i_errorImageLogList"> .</param> 
        /// <param name="i_fileName"> .</param> 
        public static void Save(IList<CDtErrorImageLog> i_errorImageLogList, string i_fileName)
        {
            try
            {
                // A null list writes nothing and leaves any existing file as it is.
                if (i_errorImageLogList == null)
                {
                    return;
                }

                // recordCount is captured before trimming, so the loop count does not shrink as
                // items are removed. Removal takes the oldest entries at index 0 from the caller's
                // own list. Example: 10245 records gives 10245 - 10240 = 5 removals, leaving the
                // last 10240.
                Int32 recordCount = i_errorImageLogList.Count;
                if (recordCount > MAX_ERROR_IMAGE_LOG_REOCRDS)
                {
                    for (int i = 0; i < recordCount - MAX_ERROR_IMAGE_LOG_REOCRDS; i++)
                    {
                        i_errorImageLogList.RemoveAt(0);
                    }
                }

                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlDocument document = new XmlDocument();
                XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
                document.AppendChild(declaration);

                XmlElement root = document.CreateElement(NODE_ERROR_IMAGE_LOG_LIST);
                document.AppendChild(root);

                // Elements are written in list order, so the oldest kept record comes first in the
                // file.
                foreach (CDtErrorImageLog image in i_errorImageLogList)
                {
                    XmlElement LogElementChild = document.CreateElement(NODE_ERROR_IMAGE_LOG);

                    XmlNode jhdIdNode = document.CreateNode(XmlNodeType.Element, NODE_JHD_ID, null);
                    jhdIdNode.InnerText = image.JHDID;
                    LogElementChild.AppendChild(jhdIdNode);

                    XmlNode jhdDateNode = document.CreateNode(XmlNodeType.Element, NODE_JHD_DATE, null);
                    jhdDateNode.InnerText = image.JHDDate;
                    LogElementChild.AppendChild(jhdDateNode);

                    XmlNode windowsJobIdNode = document.CreateNode(XmlNodeType.Element, NODE_WINDOWS_JOB_ID, null);
                    // Numbers use the invariant culture, so the text does not vary with the
                    // machine's regional settings.
                    windowsJobIdNode.InnerText = image.WindowsJobID.ToString(CultureInfo.InvariantCulture);
                    LogElementChild.AppendChild(windowsJobIdNode);

                    XmlNode jobSubmittedTimeNode = document.CreateNode(XmlNodeType.Element, NODE_JOB_SUBMITTED_TIME, null);
                    // Times are converted to UTC before writing; ToUniversalTime treats a DateTime
                    // of unspecified kind as local.
                    jobSubmittedTimeNode.InnerText = XmlConvert.ToString(image.JobSubmittedTime.ToUniversalTime(), "o");
                    LogElementChild.AppendChild(jobSubmittedTimeNode);

                    // The TrackingID property is stored under the element name JobTrackingID,
                    // which is the name loadErrorImageLog matches when reading.
                    XmlNode trackIdNode = document.CreateNode(XmlNodeType.Element, NODE_JOB_TRACKING_ID, null);
                    trackIdNode.InnerText = image.TrackingID;
                    LogElementChild.AppendChild(trackIdNode);

                    XmlNode errorRecordTimeNode = document.CreateNode(XmlNodeType.Element, NODE_ERROR_RECORD_TIME, null);
                    errorRecordTimeNode.InnerText = XmlConvert.ToString(image.ErrorRecordTime.ToUniversalTime(), "o");
                    LogElementChild.AppendChild(errorRecordTimeNode);

                    XmlNode errorCheckCountNode = document.CreateNode(XmlNodeType.Element, NODE_ERROR_CHECK_COUNT, null);
                    errorCheckCountNode.InnerText = image.ErrorCheckCount.ToString(CultureInfo.InvariantCulture);
                    LogElementChild.AppendChild(errorCheckCountNode);

                    root.AppendChild(LogElementChild);
                }

                // The target is resolved against ErrorFolderPath, the same place Read looks, so a
                // file saved here can be read back with the same name.
                String filePath = ErrorFolderPath + Path.DirectorySeparatorChar + i_fileName;
                if (!Directory.Exists(ErrorFolderPath))
                {
                    Directory.CreateDirectory(ErrorFolderPath);
                }
                CIwFile.Save(document, filePath);
            }
            catch (XmlException exc)
            {
                // Unlike Read, Save logs and swallows these exceptions, so a failed write shows up
                // only in the log.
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

        #region Private Functions

        /// <summary> load error image log </summary>
        /// <param name="i_element"> .</param>         
        /// <returns>Return result.</returns>
        private static CDtErrorImageLog loadErrorImageLog(XmlElement i_element)
        {
            // Returns null only when i_element is null. Otherwise it returns a record with default
            // values, filled from whichever children are present.
            CDtErrorImageLog errorImageLog = null;

            if (i_element != null)
            {
                errorImageLog = new CDtErrorImageLog();

                // Each known child name sets one property. Unknown names are ignored, and a
                // repeated name overwrites the earlier value.
                foreach (XmlNode node in i_element.ChildNodes)
                {
                    if (node.Name.Equals(NODE_JHD_ID))
                    {
                        errorImageLog.JHDID = node.InnerText;
                    }
                    else if (node.Name.Equals(NODE_JHD_DATE))
                    {
                        errorImageLog.JHDDate = node.InnerText;
                    }
                    else if (node.Name.Equals(NODE_WINDOWS_JOB_ID))
                    {
                        int id;
                        // Unparseable text leaves the default 0 rather than failing the whole
                        // load.
                        if (int.TryParse(node.InnerText, out id))
                        {
                            errorImageLog.WindowsJobID = id;
                        }
                    }
                    else if (node.Name.Equals(NODE_JOB_SUBMITTED_TIME))
                    {
                        DateTime time;
                        // DateTime.TryParse turns the UTC "Z" text written by Save into local
                        // time, and Save converts it back to UTC on the next write. Unparseable
                        // text leaves DateTime.MinValue.
                        if (DateTime.TryParse(node.InnerText, out time))
                        {
                            errorImageLog.JobSubmittedTime = time;
                        }
                    }
                    else if (node.Name.Equals(NODE_JOB_TRACKING_ID))
                    {
                        errorImageLog.TrackingID = node.InnerText;
                    }
                    else if (node.Name.Equals(NODE_ERROR_RECORD_TIME))
                    {
                        DateTime time;
                        // The error record time follows the same parsing rule as the submitted
                        // time.
                        if (DateTime.TryParse(node.InnerText, out time))
                        {
                            errorImageLog.ErrorRecordTime = time;
                        }
                    }
                    else if (node.Name.Equals(NODE_ERROR_CHECK_COUNT))
                    {
                        int id;
                        // A missing or malformed count stays 0.
                        if (int.TryParse(node.InnerText, out id))
                        {
                            errorImageLog.ErrorCheckCount = id;
                        }
                    }
                }
            }
            return errorImageLog;
        }
        #endregion
    }
}
