/*
 * Reads and writes the browser's XML settings files, and turns each I/O or XML failure into a
 * numbered error dialog. For files not classed as user XML, a failure also ends the process. Loads
 * of bundled program data go through GetProgramData, which picks one of four shared XML files by
 * matching the requested file name against tag enums and copies the matching element's first child
 * into the caller's document. Other files are read through Load and the CIwFile library. Saves run
 * from SaveXmlFile into SaveXmlDocument, which either writes directly or swaps in a temporary copy
 * while keeping a backup until the switch succeeds. Dialogs raised from the delay-startup thread
 * are marshalled onto the WPF dispatcher, which depends on BrowserDelayStartUpThreadId being set
 * first.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Library.UI;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Xml;
    using System.Xml.XPath;
    using System.Windows;

    /// <summary>
    /// All shared state is static: SaveKind, the delay-startup thread id and the load lock.
    /// Instances differ only in that the instance methods log under the runtime type name.
    /// </summary>
    public class CDtXmlFileAccess
    {
        /// <summary>
        /// Verbosity level passed with every LogComment call in this class.
        /// </summary>
        private const uint c_logLevel = 15u;
        /// <summary>
        /// Format for the file-name argument of the function start and end log entries in the
        /// instance methods.
        /// </summary>
        private readonly string m_logWriteXmlNameFormat = "XmlName={0}";
        /// <summary>
        /// Static and publicly settable, so one value is shared by every instance and thread. The
        /// DtSaveKind overloads of SaveXmlFile and SaveXmlDocument overwrite it before saving, and
        /// the last writer wins.
        /// </summary>
        public static DtSaveKind SaveKind { get; set; }
        /// <summary>
        /// Managed id of the delay-startup thread, compared by checkBrowserDelayStartUpThread.
        /// Whoever starts that thread must assign it before the thread loads XML; otherwise that
        /// thread's dialogs are shown directly on it instead of through the dispatcher.
        /// </summary>
        public static int BrowserDelayStartUpThreadId { get; set; }
        /// <summary>
        /// Serializes only the shared-file loads in GetProgramData across threads. The Load calls
        /// in LoadXmlFile are not guarded by it.
        /// </summary>
        private static readonly Object s_lockObject = new Object();

        public CDtXmlFileAccess()
        {
        }

        #region load file methods

        /// <summary>
        /// Returns null when the name matches none of the four enums. For a matched name it returns
        /// the first child of the element named after the file. Any failure, including a missing
        /// tag element, ends the process.
        /// </summary>
        public static IXPathNavigable GetProgramData(string i_xmlFileName)
        {
            // The file name without folder or extension serves both as the enum member name looked
            // up below and as the child element selected from the shared file; for example,
            // "C:\x\Foo.xml" gives "Foo".
            string tagName = Path.GetFileNameWithoutExtension(i_xmlFileName);
            string loadedXmlName = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(@"CDtXmlFileAccess." + CIwLogger.GetMethodName(), "TagName={0}", tagName);

                XmlDocument loadedXmlDocument = null;

                // The enums are tried in this order, so a name defined in more than one enum is
                // served from the first file that matches.
                if (Enum.IsDefined(typeof(DtBrowserStartUpXmlTagId), tagName))
                {
                    XmlDocument loadDocument = new XmlDocument();
                    // Each call parses the whole shared file again; nothing is cached between
                    // calls.
                    lock (s_lockObject)
                    {
                        loadedXmlName = @"BrowserStartUp.xml";
                        // Passes false as the third argument of CIwFile.Load, unlike the
                        // two-argument Load used for ordinary files.
                        Load(ref loadDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"BrowserStartUp.xml", false);
                    }
                    loadedXmlDocument = loadDocument;
                }
                else if (Enum.IsDefined(typeof(DtBrowserDelayStartUpXmlTagId), tagName))
                {
                    XmlDocument loadDocument = new XmlDocument();
                    lock (s_lockObject)
                    {
                        loadedXmlName = @"BrowserDelayStartUp.xml";
                        Load(ref loadDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"BrowserDelayStartUp.xml", false);
                    }
                    loadedXmlDocument = loadDocument;
                }
                else if (Enum.IsDefined(typeof(DtBrowserCommonXmlTagId), tagName))
                {
                    XmlDocument loadDocument = new XmlDocument();
                    lock (s_lockObject)
                    {
                        loadedXmlName = @"BrowserCommon.xml";
                        Load(ref loadDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"BrowserCommon.xml", false);
                    }
                    loadedXmlDocument = loadDocument;
                }
                else if (Enum.IsDefined(typeof(DtBrowserXmlTagId), tagName))
                {
                    XmlDocument loadDocument = new XmlDocument();
                    lock (s_lockObject)
                    {
                        loadedXmlName = @"Browser.xml";
                        Load(ref loadDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"Browser.xml", false);
                    }
                    loadedXmlDocument = loadDocument;
                }

                // Still null when the name matched none of the enums, which yields a null result
                // with no dialog or error.
                if (loadedXmlDocument != null)
                {
                    // SelectSingleNode treats tagName as an XPath expression relative to the root,
                    // so it finds a direct child element with that name.
                    var loadedNode = loadedXmlDocument.DocumentElement.SelectSingleNode(tagName);
                    if (loadedNode == null)
                    {
                        // Thrown inside the try, so the catch below handles it like a load
                        // failure: message code 00, then process exit.
                        throw new NotSupportedException(i_xmlFileName);
                    }

                    // FirstChild is null for an empty tag element; both LoadXmlFile variants then
                    // report a failed load without a dialog.
                    return loadedNode.FirstChild;
                }

                return null;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Names the shared file in the dialog when the failure happened after one was
                // chosen; otherwise it names the bare tag, as when the enum lookup itself fails.
                showMessageBoxOk(0, string.IsNullOrEmpty(loadedXmlName) ? tagName : loadedXmlName);
                // Ends the process, so the return below only satisfies the compiler.
                Environment.Exit(1);
                return null;
            }
            finally
            {
                // Also logged for null results; loadedXmlName stays empty when no enum matched.
                CDtDefines.Logger.LogFunctionEnd(@"CDtXmlFileAccess." + CIwLogger.GetMethodName(), "LoadedXmlName={0}", loadedXmlName);
            }
        }

        #endregion

        #region save xml methods

        /// <summary>
        /// Stores the save kind in the shared static before delegating, so concurrent saves with
        /// different kinds overwrite each other's value.
        /// </summary>
        public bool SaveXmlFile(IXPathNavigable i_saveDocument, string i_xmlFileName, DtSaveKind i_savekind)
        {
            SaveKind = i_savekind;
            return this.SaveXmlFile(i_saveDocument, i_xmlFileName);
        }

        /// <summary>
        /// Shows a dialog for every handled failure.
        /// </summary>
        public bool SaveXmlFile(IXPathNavigable i_saveDocument, string i_xmlFileName)
        {
            return this.SaveXmlFile(i_saveDocument, i_xmlFileName, true);
        }

        /// <summary>
        /// Returns false on success and true on a handled failure; exception types not caught below
        /// propagate to the caller. Each catch maps one exception type to a fixed dialog code from
        /// 1 to 11, shown as two digits in message MG_BSR_0007; for example, PathTooLongException
        /// shows "04".
        /// </summary>
        public bool SaveXmlFile(IXPathNavigable i_saveDocument, string i_xmlFileName, bool i_showErrorMessage)
        {

            bool hasErr = false;
            // Computed before the try, so every catch block and the finally block have a name to
            // report.
            string excute_xmlName = Path.GetFileName(i_xmlFileName);
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);

                // Calls the two-argument SaveXmlDocument, which passes true and so writes through
                // CIwFile.Save rather than the temp-and-swap path.
                SaveXmlDocument(i_saveDocument, i_xmlFileName);

                return hasErr;
            }
            catch (InvalidOperationException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(1, excute_xmlName);
                }
                return hasErr;
            }
            catch (DirectoryNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(2, excute_xmlName);
                }
                return hasErr;
            }
            catch (FileNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(3, excute_xmlName);
                }
                return hasErr;
            }
            catch (PathTooLongException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(4, excute_xmlName);
                }
                return hasErr;
            }
            catch (IOException e)
            {
                // Caught after its four subclasses above, so only other I/O failures show code 05.
                // Moving this catch higher would make those earlier catches unreachable, which the
                // compiler rejects.
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(5, excute_xmlName);
                }
                return hasErr;
            }
            catch (NotSupportedException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(6, excute_xmlName);
                }
                return hasErr;
            }
            catch (System.Security.SecurityException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(7, excute_xmlName);
                }
                return hasErr;
            }
            catch (UnauthorizedAccessException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(8, excute_xmlName);
                }
                return hasErr;
            }
            catch (XmlException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(9, excute_xmlName);
                }
                return hasErr;
            }
            catch (ArgumentNullException e)
            {
                // Unlike every other case, the dialog for a null argument ignores
                // i_showErrorMessage.
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // 強制
                showMessageBoxOk(10, excute_xmlName);

                return hasErr;
            }
            catch (ArgumentException e)
            {
                // Placed after ArgumentNullException, its subclass, so a null argument keeps code
                // 10 and other argument errors get code 11.
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlWriteNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                if (i_showErrorMessage)
                {
                    showMessageBoxOk(11, excute_xmlName);
                }
                return hasErr;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);
            }
        }
        #endregion

        #region load xml methods

        /// <summary>
        /// Returns false on success and true on a handled failure. For bundled program data, the
        /// caller's document is refilled from the shared files. Any other file is read through
        /// Load. A read failure either ends the process or, for user XML, asks whether to keep the
        /// file; the finally block deletes the file when the answer is No.
        /// </summary>
        public bool LoadXmlFile(ref XmlDocument i_loadDocument, string i_xmlFileName)
        {

            bool hasErr = false;
            // Keeps its freshly constructed value unless a Yes/No dialog is shown, so the finally
            // block deletes the file only after the user has answered No.
            CDtMessageBoxResultData messageBoxResult = new CDtMessageBoxResultData();
            // The id decides two things, both checked through CDtXmlFileList: whether the file is
            // bundled program data, and whether a failure counts as recoverable user XML.
            int xmlId = CDtXmlFileList.GetXmlFileId(i_xmlFileName);
            string excute_xmlName = Path.GetFileName(i_xmlFileName);

            // Iridium ExecutableUnit ProgramData
            if (CDtXmlFileList.IsBrowserProgramDataXmlId(xmlId))
            {
                // Null both for names matching no tag enum and for an empty tag element; either
                // case sets hasErr to true below without a dialog.
                XmlNode loadValues = GetProgramData(i_xmlFileName) as XmlNode;

                if (loadValues != null)
                {
                    try
                    {
                        // Whatever ValidateArgument returns or throws for a null document is
                        // handled here. An exception from it falls into the catch below, which
                        // shows code 99 and exits.
                        if (i_loadDocument == null)
                        {
                            i_loadDocument = CDtBrowserUtility.ValidateArgument<XmlDocument>(i_loadDocument, @"i_loadDocument");
                        }

                        // A document holds only one root element, so an existing root is cleared
                        // first. Appending a second root would throw and end the process through
                        // the catch.
                        if (i_loadDocument.DocumentElement != null)
                        {
                            // Already load exist XML file.
                            i_loadDocument.RemoveAll();
                        }

                        // A deep import is needed because the node belongs to the shared file's
                        // document and cannot be appended to another document directly.
                        XmlNode loadValue = i_loadDocument.ImportNode(loadValues, true);
                        i_loadDocument.AppendChild(loadValue);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        hasErr = true;
                        showMessageBoxOk(99, Path.GetFileNameWithoutExtension(excute_xmlName));
                        // The process ends here; this branch writes no function start or end log
                        // entries.
                        Environment.Exit(1);
                    }
                }
                else
                {
                    hasErr = true;
                }

                return hasErr;
            }

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);

                // Uses the two-argument CIwFile.Load overload, not the one GetProgramData uses.
                Load(ref i_loadDocument, i_xmlFileName);

                return hasErr;
            }
            catch (InvalidOperationException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    // For user XML, the Yes/No dialog (MG_BSR_0003, code 01) lets the user decide
                    // whether the file is deleted. The method returns true either way.
                    messageBoxResult = ShowMessageBoxYesNo(1, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(1, excute_xmlName);
                    // Non-user XML cannot be recovered: code 01 is shown and the process ends, so
                    // the return below only satisfies the compiler.
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (DirectoryNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    // A missing folder or file for user XML is rethrown to the caller with no
                    // dialog and no deletion, because messageBoxResult is still unchanged when the
                    // finally block runs.
                    throw;
                }
                else
                {
                    showMessageBoxOk(2, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (FileNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    throw;
                }
                else
                {
                    showMessageBoxOk(3, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (PathTooLongException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing.
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(4, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(4, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (IOException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(5, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(5, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (NotSupportedException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(6, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(6, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (System.Security.SecurityException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(7, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(7, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (UnauthorizedAccessException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(8, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(8, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (XmlException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(9, excute_xmlName);
                    // Clears whatever the failed parse left in the caller's document once the
                    // dialog closes. In this method, this is the only read failure that resets the
                    // document.
                    i_loadDocument.RemoveAll();
                }
                else
                {
                    showMessageBoxOk(9, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (ArgumentNullException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(10, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(10, excute_xmlName);

                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (ArgumentException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  process
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    messageBoxResult = ShowMessageBoxYesNo(11, excute_xmlName);
                }
                else
                {
                    showMessageBoxOk(11, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            finally
            {
                // The file is deleted only when a Yes/No dialog was answered No. Deletion errors
                // are logged and swallowed by deleteXmlFile.
                if (messageBoxResult.MessageResult == DtMessageResult.No)
                {
                    // delete file
                    deleteXmlFile(i_xmlFileName);
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);
            }
        }

        /// <summary>
        /// No Message Version
        /// </summary>
        public bool LoadXmlFileWithoutMessageShowing(ref XmlDocument i_loadDocument, string i_xmlFileName)
        {

            // Same flow as LoadXmlFile, except that a failed read of user XML never asks. The file
            // is deleted in the finally block for every handled error except a missing folder or
            // file, which is rethrown. Bundled program data and non-user XML still show the OK
            // dialog and end the process on failure.
            bool hasErr = false;
            int xmlId = CDtXmlFileList.GetXmlFileId(i_xmlFileName);
            string excute_xmlName = Path.GetFileName(i_xmlFileName);
            // Takes the place of the Yes/No answer; when true, the finally block deletes the user
            // XML file without asking.
            bool hasErrConfirmDelete = false;

            // Iridium ExecutableUnit ProgramData
            if (CDtXmlFileList.IsBrowserProgramDataXmlId(xmlId))
            {
                XmlNode loadValues = GetProgramData(i_xmlFileName) as XmlNode;

                if (loadValues != null)
                {
                    try
                    {
                        if (i_loadDocument == null)
                        {
                            i_loadDocument = CDtBrowserUtility.ValidateArgument<XmlDocument>(i_loadDocument, @"i_loadDocument");
                        }

                        if (i_loadDocument.DocumentElement != null)
                        {
                            // Already load exist XML file.
                            i_loadDocument.RemoveAll();
                        }

                        XmlNode loadValue = i_loadDocument.ImportNode(loadValues, true);
                        i_loadDocument.AppendChild(loadValue);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        hasErr = true;
                        // A failure while copying program data still shows code 99 before exiting,
                        // even in this variant.
                        showMessageBoxOk(99, Path.GetFileNameWithoutExtension(excute_xmlName));
                        Environment.Exit(1);
                    }
                }
                else
                {
                    hasErr = true;
                }

                return hasErr;
            }

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);

                Load(ref i_loadDocument, i_xmlFileName);

                return hasErr;
            }
            catch (InvalidOperationException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(1, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (DirectoryNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    throw;
                }
                else
                {
                    showMessageBoxOk(2, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (FileNotFoundException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    throw;
                }
                else
                {
                    showMessageBoxOk(3, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (PathTooLongException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing.
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(4, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (IOException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(5, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (NotSupportedException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(6, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (System.Security.SecurityException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(7, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (UnauthorizedAccessException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(8, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (XmlException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    // Cleared before deletion so the caller is not left with a partly parsed
                    // document; the method still returns true.
                    i_loadDocument.RemoveAll();
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(9, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (ArgumentNullException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  processing
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(10, excute_xmlName);

                    Environment.Exit(1);
                }
                return hasErr;
            }
            catch (ArgumentException e)
            {
                hasErr = true;
                CDtDefines.Logger.LogComment(c_logLevel, "XmlReadNG:{0}", excute_xmlName);
                CDtDefines.Logger.LogErrorException(e);

                // message display  process
                if (CDtXmlFileList.IsUserXmlId(xmlId))
                {
                    hasErrConfirmDelete = true;
                }
                else
                {
                    showMessageBoxOk(11, excute_xmlName);
                    Environment.Exit(1);
                }
                return hasErr;
            }
            finally
            {
                // Also runs when a missing folder or file was rethrown, but the flag is still
                // false on that path, so nothing is deleted.
                if (hasErrConfirmDelete)
                {
                    // delete file
                    deleteXmlFile(i_xmlFileName);
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + CIwLogger.GetMethodName(), this.m_logWriteXmlNameFormat, excute_xmlName);
            }
        }
        #endregion

        #region Access common

        /// <summary>
        /// Does nothing for an IXPathNavigable that is not an XmlDocument. With
        /// isFileReplaceApiExecutable true, the write is left to CIwFile.Save. With false, a new
        /// file is written directly, and an existing file is replaced through a temporary copy and
        /// a backup, so the target path lacks the file only between the two moves. Within this
        /// file, only the two-argument overload calls this method, and it passes true.
        /// </summary>
        public static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath, bool isFileReplaceApiExecutable)
        {
            // Both paths stay empty until a temp or backup file is named, so the finally block
            // skips deleting them when nothing was created.
            string OriginalFilePath = @"";
            string BackupFilePath = @"";
            try
            {
                // On the replace path, the temp and backup names are built from this folder joined
                // with a backslash. They sit next to the target, so the moves below are renames
                // within one folder.
                string parentDir = Path.GetDirectoryName(i_xmlFilePath);

                var orgXmlDocument = i_saveDocument as System.Xml.XmlDocument;
                if ((orgXmlDocument != null))
                {
                    if (isFileReplaceApiExecutable)
                    {
                        Save(orgXmlDocument, i_xmlFilePath);
                    }
                    else
                    {
                        // There is no existing file to protect, so the document is written
                        // straight to the target as indented UTF-8.
                        if (!File.Exists(i_xmlFilePath))
                        {
                            // Fortify対応
                            using (XmlTextWriter writer = new XmlTextWriter(i_xmlFilePath, System.Text.Encoding.UTF8))
                            {
                                writer.Formatting = Formatting.Indented;
                                orgXmlDocument.Save(writer);
                            }
                        }
                        else
                        {

                            // check free space
                            checkFreeSpace(i_xmlFilePath);

                            // safe switch xmlfile
                            Random rand = new Random();
                            // checkFreeSpace above has already thrown if the disk lacks room. This
                            // loop names a temp file that does not exist yet, drawing again on a
                            // clash; for example, target C:\data\User.xml and draw 12345 give
                            // C:\data\User_12345.xml.
                            bool uniqueFlg = false;
                            int temp = 0;
                            while (!uniqueFlg)
                            {
                                temp = rand.Next();
                                OriginalFilePath = parentDir + @"\" + Path.GetFileNameWithoutExtension(i_xmlFilePath) + @"_" + temp.ToString(CultureInfo.InvariantCulture) + @".xml";
                                uniqueFlg = !File.Exists(OriginalFilePath);
                            }

                            // Fortify対応
                            using (XmlTextWriter writer = new XmlTextWriter(OriginalFilePath, System.Text.Encoding.UTF8))
                            {
                                writer.Formatting = Formatting.Indented;
                                // The new content is complete on disk before the current file is
                                // touched, so a failed write leaves the target unchanged.
                                orgXmlDocument.Save(writer);
                            }

                            // Derived from the temp name, for example C:\data\User_12345_bak.xml,
                            // so it changes with each save.
                            BackupFilePath = parentDir + @"\" + Path.GetFileNameWithoutExtension(OriginalFilePath) + @"_bak.xml";

                            CDtDefines.Logger.LogComment(c_logLevel, "ReplaceFile:{0} -> {1}", OriginalFilePath, i_xmlFilePath);

                            //バックアップファイルが存在する場合は削除
                            CDtDefines.Logger.LogComment(c_logLevel, "(Backup:{0}) at {1}", BackupFilePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());

                            // File.Move throws when the destination exists, so a leftover backup
                            // with the same name is removed first.
                            if (File.Exists(BackupFilePath))
                            {
                                CDtDefines.Logger.LogComment(c_logLevel, "DeleteFile:{0} at {1}", BackupFilePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                                File.Delete(BackupFilePath);
                            }

                            //移動先XMLからバックアップXMLへ移動
                            CDtDefines.Logger.LogComment(c_logLevel, "MoveFile:{0} -> {1} at {2}", i_xmlFilePath, BackupFilePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                            // After this move, the target path stays empty until the next move
                            // succeeds or the rollback restores it.
                            File.Move(i_xmlFilePath, BackupFilePath);

                            try
                            {
                                //一時XMLから移動先のXMLへ移動
                                CDtDefines.Logger.LogComment(c_logLevel, "MoveFile:{0} -> {1} at {2}", OriginalFilePath, i_xmlFilePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                                // On success the temp file no longer exists, and the finally block
                                // removes the backup, so no extra files remain.
                                File.Move(OriginalFilePath, i_xmlFilePath);
                            }
                            catch (Exception)
                            {
                                //一時xmlファイルの移動に失敗したらロールバック
                                CDtDefines.Logger.LogComment(c_logLevel, "RollbackFile:{0} -> {1} at {2}", BackupFilePath, i_xmlFilePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                                // Puts the previous file back under its own name, then rethrows so
                                // the caller still sees the failure. If this move also throws,
                                // that exception replaces the original one.
                                // The backup path is cleared first, so the finally block keeps the
                                // backup when this move fails.
                                string rollbackSourcePath = BackupFilePath;
                                BackupFilePath = @"";
                                File.Move(rollbackSourcePath, i_xmlFilePath);
                                throw;
                            }
                        }
                    }
                }
            }
            finally
            {
                //エラーが起こっていても念のためファイルを削除する
                deleteXmlFile(OriginalFilePath);
                // Both calls tolerate empty paths and missing files. After a successful swap, only
                // the backup still exists and is deleted; after a failure before the swap, the
                // temp file is removed.
                deleteXmlFile(BackupFilePath);
            }
        }

        /// <summary>
        /// Stores the shared save kind before saving, like the matching SaveXmlFile overload.
        /// </summary>
        public static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath, DtSaveKind i_savekind)
        {
            SaveKind = i_savekind;
            SaveXmlDocument(i_saveDocument, i_xmlFilePath);
        }

        /// <summary>
        /// Always takes the CIwFile.Save branch.
        /// </summary>
        public static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath)
        {
            SaveXmlDocument(i_saveDocument, i_xmlFilePath, true);
        }

        /// <summary>
        /// When i_backup is true, the two-argument CIwFile.Load overload runs instead of passing
        /// true along, so that overload's own behaviour applies. Only false is passed through
        /// explicitly.
        /// </summary>
        public static void Load(ref XmlDocument i_xmlDocument, string i_destinationFilePath, bool i_backup)
        {
            if (i_backup)
            {
                Load(ref i_xmlDocument, i_destinationFilePath);
            }
            else
            {
                CIwFile.Load(ref i_xmlDocument, i_destinationFilePath, false);
            }
        }
        /// <summary>
        /// Used for ordinary files by both LoadXmlFile variants; exceptions from CIwFile.Load reach
        /// their catch blocks unchanged.
        /// </summary>
        public static void Load(ref XmlDocument i_xmlDocument, string i_destinationFilePath)
        {
            CIwFile.Load(ref i_xmlDocument, i_destinationFilePath);
        }

        /// <summary>
        /// Thin wrapper. Every save of an XmlDocument through SaveXmlFile ends here.
        /// </summary>
        public static void Save(XmlDocument i_sourceXmlDocument, string i_destinationFilePath)
        {
            CIwFile.Save(i_sourceXmlDocument, i_destinationFilePath);
        }

        /// <summary>
        /// Best-effort delete: null, empty and missing paths are ignored, so callers can pass paths
        /// that were never created. I/O, argument, unsupported-path and access errors are only
        /// logged.
        /// </summary>
        private static void deleteXmlFile(string i_filePath)
        {
            try
            {
                //ファイルが存在している場合は削除する
                if (!string.IsNullOrEmpty(i_filePath) && System.IO.File.Exists(i_filePath) == true)
                {
                    CDtDefines.Logger.LogComment(c_logLevel, "DeleteFile:{0} at {1}", i_filePath, @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                    System.IO.File.Delete(i_filePath);
                }
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        private static void checkFreeSpace(string i_sourceFilePath)
        {
            // 元ファイルが存在する時だけ空き容量をチェックする
            if (File.Exists(i_sourceFilePath) == true)
            {
                long freeSpace = getDiskFreeSpaceEx(i_sourceFilePath);

                FileInfo fileInfo = new FileInfo(i_sourceFilePath);
                // Requires free space of at least twice the current file size; for example, a 10
                // MB file needs 20 MB free, so 15 MB free throws the IOException below. The
                // checked keyword makes an overflowing product throw OverflowException instead of
                // wrapping.
                if (freeSpace < (checked(fileInfo.Length * 2)))
                {
                    // もし、保存するのに必要なサイズ以下の場合は例外
                    throw new IOException("Only a few freespace disksize.");
                }
            }
        }

        /// <summary>
        /// Returns the drive's total free bytes. For a path starting with a drive letter, DriveInfo
        /// answers from the first character; for example, "C:\data\User.xml" uses "C". Other paths
        /// make DriveInfo throw ArgumentException, and then only UNC paths get a second try through
        /// the native GetDiskFreeSpaceEx on the file's folder.
        /// </summary>
        private static long getDiskFreeSpaceEx(string i_sourceFilePath)
        {
            long retVal = 0;

            try
            {
                DriveInfo di = new DriveInfo(i_sourceFilePath.Substring(0, 1));
                retVal = di.TotalFreeSpace;
            }
            catch (ArgumentException)
            {
                bool success = false;

                ulong uiFreeBytesAvailable = 0;
                ulong uiTotalBytes = 0;
                ulong uiTotalFreeBytes = 0;

                // ドライバ文字だけの時補足処理をする・・・
                try
                {
                    // Relative paths make the Uri constructor throw; the catch below logs that and
                    // leaves success false.
                    Uri uri = new Uri(i_sourceFilePath);
                    if (uri.IsUnc == true)
                    {
                        success = NativeMethods.GetDiskFreeSpaceEx(Path.GetDirectoryName(i_sourceFilePath), out uiFreeBytesAvailable, out uiTotalBytes, out uiTotalFreeBytes);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                // ドライバ直下でエラーがおこるのは、ネットワークドライバの場合く。
                // 面倒なのでネットワークドライバでエラーがおこるか、そうでなければ
                // 再スローする・・・。
                if (success == true)
                {
                    // Uses total free bytes rather than the bytes available to the caller,
                    // matching TotalFreeSpace in the DriveInfo branch. The checked keyword makes a
                    // value above long.MaxValue throw.
                    retVal = checked((long)uiTotalFreeBytes);
                }
                else
                {
                    // Rethrows the original ArgumentException from DriveInfo when the path is not
                    // UNC or the native call failed.
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Shows message MG_BSR_0007 with the code as two digits plus the file name; for example, 5
        /// gives "05" and 99 gives "99". On the delay-startup thread, Invoke runs the dialog
        /// synchronously on the dispatcher thread and blocks the caller until it closes. On any
        /// other thread, the dialog is shown on the calling thread.
        /// </summary>
        private static CDtMessageBoxResultData showMessageBoxOk(int i_errCode, string i_xmlFileName)
        {
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData(@"MG_BSR_0007", i_errCode.ToString(@"D2", CultureInfo.CurrentCulture), i_xmlFileName);
            if (checkBrowserDelayStartUpThread())
            {
                return Application.Current.Dispatcher.Invoke(showMessageBoxDelegate, messageData) as CDtMessageBoxResultData;
            }
            else
            {
                return CDtBrowserMessageBoxHelper.ShowMessageBox(messageData);
            }
        }

        /// <summary>
        /// True only when the calling thread is the registered delay-startup thread, a WPF
        /// application with a dispatcher thread exists, and that dispatcher thread is a different
        /// thread. Any exception during the check is logged and yields false, so the dialog is
        /// shown directly.
        /// </summary>
        private static bool checkBrowserDelayStartUpThread()
        {
            bool ret = false;
            try
            {
                if (BrowserDelayStartUpThreadId.Equals(Thread.CurrentThread.ManagedThreadId)
                    && null != Application.Current
                    && null != Application.Current.Dispatcher
                    && null != Application.Current.Dispatcher.Thread)
                {
                    // If the registered thread is itself the dispatcher thread, the dialog can be
                    // shown without marshalling.
                    if (!BrowserDelayStartUpThreadId.Equals(Application.Current.Dispatcher.Thread.ManagedThreadId))
                    {
                        CDtDefines.Logger.LogComment(c_logLevel, "The calling thread is BrowserDelayStartUpThread. at {0}", @"CDtXmlFileAccess" + CIwLogger.GetMethodName());
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Cached delegate for Dispatcher.Invoke, which takes a Delegate plus arguments. The result
        /// comes back as object and is cast with as in both dialog methods.
        /// </summary>
        private static readonly Func<CDtMessageData, CDtMessageBoxResultData> showMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;

        /// <summary>
        /// Same threading rules as showMessageBoxOk, but with message MG_BSR_0003. LoadXmlFile
        /// keeps the returned answer and deletes the file when it is No.
        /// </summary>
        public static CDtMessageBoxResultData ShowMessageBoxYesNo(int i_errCode, string i_xmlFileName)
        {
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData(@"MG_BSR_0003", i_errCode.ToString(@"D2", CultureInfo.CurrentCulture), i_xmlFileName);
            if (checkBrowserDelayStartUpThread())
            {
                return Application.Current.Dispatcher.Invoke(showMessageBoxDelegate, messageData) as CDtMessageBoxResultData;
            }
            else
            {
                return CDtBrowserMessageBoxHelper.ShowMessageBox(messageData);
            }
        }
        #endregion
    }
}
