/*
 * Shows three tabbed lists of history records: newly arrived documents, completed imports and
 * automatic executions. Each list is backed by its own CDtLogHandler, which loads, holds, saves
 * and refreshes its records in an XML file under the local application data folder. The
 * constructor builds the handlers, applies one keep period to all three, reads or creates the
 * three files, and binds a sorted CollectionViewSource to each ListView. Outside callers push
 * records in through the Add methods, write them out through the Save methods, and copy window and
 * column sizes to and from a CDtTaskTrayUISettingInfo. Header clicks re-sort a list by toggling a
 * per-tab direction, and double clicks, Enter or context menu items open the selected record's
 * folder or file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.TaskTray.Utility;
using System.Runtime.CompilerServices;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using System.Windows.Threading;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.DMS.LibraryManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// CDtHistoryWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtHistoryWindow : Window
    {
        #region Constant

        /// <summary>
        /// Fallback keep period in days, used when the configured value is unreadable or outside
        /// the 1 to 99 range. Declared internal, so other classes in the same assembly can read it
        /// as well.
        /// </summary>
        internal const int DEFAULT_NEWDOCLOG_PERIOD = 10;
        /// <summary>
        /// Lower bound of the accepted keep period; SetLogKeepPeriod treats it as inclusive, so 1
        /// is kept.
        /// </summary>
        private const int MIN_NEWDOCLOG_PERIOD = 1;
        /// <summary>
        /// Upper bound of the accepted keep period, also inclusive: 99 is kept, while 100 falls
        /// back to the default rather than being clamped.
        /// </summary>
        private const int MAX_NEWDOCLOG_PERIOD = 99;
        /// <summary>
        /// File name appended to the local application data folder to form the new arrival log
        /// path.
        /// </summary>
        private const string NEWDOCLOG_FILE_NAME = "NewDocLog.xml";

        #endregion

        #region Member

        /// <summary>
        /// Keep period in days that is handed to all three handlers, not only the new arrival one.
        /// It starts at the default of 10 and is replaced in the constructor by SetLogKeepPeriod or
        /// SetDefaultLogKeepPeriod.
        /// </summary>
        private int m_keepDaysNewDoc = DEFAULT_NEWDOCLOG_PERIOD;
        /// <summary>
        /// Built by plain string concatenation with no separator inserted, so the folder constant
        /// has to end in a path separator for this to point inside that folder. readNewDocLogFile
        /// hands this path to the handler.
        /// </summary>
        private string m_filePathNewDoc = CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH + NEWDOCLOG_FILE_NAME;

        /// <summary>Collection sorted by view the new log.</summary>
        private CollectionViewSource m_logItemsViewNewDoc;

        /// <summary>Processing concerning the new log</summary>
        private CDtLogHandler<CDtLogObjectNewDoc> m_newDocLogHandler;

        /// <summary>GridViewColumn that last sorted</summary>
        private GridViewColumn m_lastSortedColumnNewDoc;

        /// <summary>ListSortDirection that last sorted</summary>
        private ListSortDirection m_lastSortDirectionNewDoc;


        /// <summary>
        /// File name appended to the local application data folder to form the import log path.
        /// </summary>
        private const string IMPORTLOG_FILE_NAME = "ImportLog.xml";
        /// <summary>
        /// Import log path, built the same way as the new arrival path and handed to the import
        /// handler in readImportLogFile.
        /// </summary>
        private string m_filePathImport = CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH + IMPORTLOG_FILE_NAME;

        /// <summary>Collection sorted by view the import log.</summary>
        private CollectionViewSource m_logItemsViewImport;

        /// <summary>Processing concerning the import log</summary>
        private CDtLogHandler<CDtLogObjectImport> m_importLogHandler;

        /// <summary>GridViewColumn that last sorted</summary>
        private GridViewColumn m_lastSortedColumnImport;

        /// <summary>ListSortDirection that last sorted</summary>
        private ListSortDirection m_lastSortDirectionImport;
       

        /// <summary>
        /// File name appended to the local application data folder to form the auto execution log
        /// path.
        /// </summary>
        private const string AUTOEXECUTIONLOG_FILE_NAME = "AutoExecutionLog.xml";
        /// <summary>
        /// Auto execution log path, built the same way and handed to its handler in
        /// readAutoExecutionLogFile.
        /// </summary>
        private string m_filePathAutoExecution = CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH + AUTOEXECUTIONLOG_FILE_NAME;

        /// <summary>Collection sorted by view the auto execution log.</summary>
        private CollectionViewSource m_logItemsViewAutoExecution;

        /// <summary>Processing concerning the auto execution log</summary>
        private CDtLogHandler<CDtLogObjectAutoExecution> m_autoExecutionLogHandler;

        /// <summary>GridViewColumn that last sorted</summary>
        private GridViewColumn m_lastSortedColumnAutoExecution;

        /// <summary>ListSortDirection that last sorted</summary>
        private ListSortDirection m_lastSortDirectionAutoExecution;


        /// <summary>窓たたみ可能フラグ</summary>
        private bool m_canClose = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtHistoryWindow()
        {
            // Every step below runs in a fixed order: folder, XAML, handlers, keep period, file
            // reads, then views. Any exception is logged and rethrown, so the caller gets no
            // window instance.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The folder holding all three log files is ensured first, because the read
                // methods below write a new file there when none exists yet. DirectoryInfo.Create
                // also builds any missing parent folders.
                var setupDirecotry = new DirectoryInfo(CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH);
                if (!setupDirecotry.Exists)
                {
                    // Runs only when the folder is absent; when it already exists, nothing is
                    // touched.
                    setupDirecotry.Create();
                }

                // Must come before any named element such as ListViewNewDoc or
                // NewDocColumnNotificationTime is used below, since those fields are assigned by
                // InitializeComponent.
                InitializeComponent();

                //Processing concerning the new log
                m_newDocLogHandler = new CDtLogHandler<CDtLogObjectNewDoc>();
                // The handler keeps this delegate and calls it itself. Each of the three handlers
                // gets a callback that shows its own message id pair, defined in the Delegate
                // region below.
                m_newDocLogHandler.showRetrieveMessage = new ShowRetrieveMessageDeleagte(ConcreteShowRetrieveNewDocMessage);

                //Processing concerning the import log
                m_importLogHandler = new CDtLogHandler<CDtLogObjectImport>();
                // Import handler counterpart, wired to ConcreteShowRetrieveImportMessage.
                m_importLogHandler.showRetrieveMessage = new ShowRetrieveMessageDeleagte(ConcreteShowRetrieveImportMessage);

                //Processing concerning the auto execution log
                m_autoExecutionLogHandler = new CDtLogHandler<CDtLogObjectAutoExecution>();
                // Auto execution handler counterpart, wired to
                // ConcreteShowRetrieveAutoExecutionMessage.
                m_autoExecutionLogHandler.showRetrieveMessage = new ShowRetrieveMessageDeleagte(ConcreteShowRetrieveAutoExecutionMessage);

                // The handlers must already exist here, because both keep-period setters write
                // KeepDays on all three. The period is also set before readLogFiles, so the
                // handlers hold it before any file is read or created.
                var setting = CDtMonitorToolSettingHandler.Instance.Setting;
                // When settings could not be read, IsSuccess is false and the default of 10 days
                // is applied instead of NewArrivalLogPeriod.
                if (setting.IsSuccess)
                {
                    //Sets the keepdays by new arrival log period.
                    SetLogKeepPeriod(setting.NewArrivalLogPeriod);
                }
                else
                {
                    //Set the keepdays of default value.
                    SetDefaultLogKeepPeriod();
                }

                //Read a log file.
                readLogFiles();

                //New Doc
                var newDocView = new CollectionViewSource();
                // The list shows a view over the handler's own LogItems collection, so the sort
                // descriptions added below change only the order on screen and never the order
                // stored in the handler.
                newDocView.Source = m_newDocLogHandler.LogItems;
                m_logItemsViewNewDoc = newDocView;
                // The ListView is bound to the view, not to LogItems, so header clicks can re-sort
                // it through m_logItemsViewNewDoc.SortDescriptions.
                ListViewNewDoc.ItemsSource = m_logItemsViewNewDoc.View;

                //Processing concerning event.
                ListViewNewDoc.AddHandler(MouseDoubleClickEvent, new RoutedEventHandler(listDoubleClickEventHandler));
                // AddHandler on the ListView catches the routed double-click and key-down events
                // raised inside it. Both handlers then read the sender's DataContext to find which
                // record to open.
                ListViewNewDoc.AddHandler(KeyDownEvent, new RoutedEventHandler(listKeyDownEventHandler));

                //Sort according to the arrival time, order by file name
                m_logItemsViewNewDoc.SortDescriptions.Add(new SortDescription("NotificationTime", ListSortDirection.Descending));
                // Two keys: newest notification first, with ties broken by name A to Z. For
                // example, two records notified at the same moment named "b.doc" and "a.doc" show
                // as a.doc, then b.doc.
                m_logItemsViewNewDoc.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                // Recorded so that the first click on the notification header takes the toggle
                // path in setSortNewDocAsLastClickedColumn and turns the list to oldest first.
                m_lastSortedColumnNewDoc = NewDocColumnNotificationTime;
                m_lastSortDirectionNewDoc = ListSortDirection.Descending;

                //Import
                var importView = new CollectionViewSource();
                // The import list gets its own view over the import handler's LogItems,
                // independent of the new arrival view.
                importView.Source = m_importLogHandler.LogItems;
                m_logItemsViewImport = importView;
                ListViewImport.ItemsSource = m_logItemsViewImport.View;

                //Processing concerning event.
                ListViewImport.AddHandler(MouseDoubleClickEvent, new RoutedEventHandler(listDoubleClickEventHandler));
                // The same double-click and key handlers serve all three lists; they tell the
                // record types apart by the DataContext type.
                ListViewImport.AddHandler(KeyDownEvent, new RoutedEventHandler(listKeyDownEventHandler));

                //Sort according to the arrival time, order by file name
                m_logItemsViewImport.SortDescriptions.Add(new SortDescription("NotificationTime", ListSortDirection.Descending));
                // Same initial order as the new arrival list: newest notification first, then name
                // ascending.
                m_logItemsViewImport.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortedColumnImport = ImportColumnNotificationTime;
                // With the notification column recorded as last sorted in descending order, a
                // first click on that header flips the import list to ascending.
                m_lastSortDirectionImport = ListSortDirection.Descending;


                //Auto Execution
                var autoExecutionView = new CollectionViewSource();
                // The auto execution view wraps its handler's LogItems, whose records carry
                // FileName and ExecutionResult rather than DocumentName.
                autoExecutionView.Source = m_autoExecutionLogHandler.LogItems;
                m_logItemsViewAutoExecution = autoExecutionView;
                ListViewAutoExecutionFiles.ItemsSource = m_logItemsViewAutoExecution.View;

                //Processing concerning event.
                ListViewAutoExecutionFiles.AddHandler(MouseDoubleClickEvent, new RoutedEventHandler(listDoubleClickEventHandler));
                ListViewAutoExecutionFiles.AddHandler(KeyDownEvent, new RoutedEventHandler(listKeyDownEventHandler));

                //Sort according to the execution time, order by file name
                m_logItemsViewAutoExecution.SortDescriptions.Add(new SortDescription("ExecutionResult.ExecutionTime", ListSortDirection.Descending));
                // The first key is a nested property path, so the view reads ExecutionTime from
                // each record's ExecutionResult; ties are then ordered by FileName ascending.
                m_logItemsViewAutoExecution.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                // The recorded column is the document name column, while the view is ordered by
                // execution time. So a first click on the document name header toggles to FileName
                // ascending, and a first click on the time header takes the not-last path and also
                // sorts ascending.
                m_lastSortedColumnAutoExecution = AutoExecutionColumnDocumentName;
                m_lastSortDirectionAutoExecution = ListSortDirection.Descending;


                // The window uses the same icon source the task tray utility supplies.
                Icon = CDtTaskTrayUtility.GetAppIconSource();
            }
            catch (Exception ex)
            {
                // Logged here so the failure is traced even though the exception is rethrown to
                // the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The end trace is written in finally, so it appears whether construction
                // succeeded or threw.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion


        /// <summary>
        ///Add a log object.
        /// </summary>
        public void AddNewDocLog(ArrayList newArrivalList)
        {
            // Turns a batch of arrival items into new arrival records and hands them to the
            // handler in one call.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null list is a no-op. An empty list still reaches AddLogObjects, with an empty
                // collection.
                if (newArrivalList == null)
                    return;

                Collection<CDtLogObjectNewDoc> logObjectCollection = null;

                logObjectCollection = new Collection<CDtLogObjectNewDoc>();
                // The foreach casts every element to CDtFileItemNewDoc, so an element of another
                // type throws InvalidCastException before any record of the batch is added. The
                // trimmed strings are written back into the caller's own items.
                foreach (CDtFileItemNewDoc list in newArrivalList)
                {
                    //Remove a character string of the null character
                    var trimFileName = trimEndNull(list.FileName);
                    list.FileName = trimFileName;

                    var trimDomain = trimEndNull(list.Author);
                    list.Author = trimDomain;

                    var trimFolderPath = trimEndNull(list.Location);
                    list.Location = trimFolderPath;

                    CDtLogObjectNewDoc newDocLogObj = new CDtLogObjectNewDoc();

                    // Only DocumentStatusType.UPDATE maps to the Update log status; every other
                    // status value is recorded as New.
                    if (list.Status == DocumentStatusType.UPDATE)
                    {
                        newDocLogObj.Status = LogStatusType.Update;
                    }
                    else
                    {
                        newDocLogObj.Status = LogStatusType.New;
                    }
                    // The record shows DisplayName, not the trimmed FileName, as its document
                    // name.
                    newDocLogObj.DocumentName = list.DisplayName;
                    // Keeps the text before the last '/' as the folder, so "/lib/a/doc.txt"
                    // becomes "/lib/a". Location must contain a '/': otherwise LastIndexOf returns
                    // -1 and Substring(0, -1) throws ArgumentOutOfRangeException. A null Location
                    // throws too.
                    newDocLogObj.Location = list.Location.Substring(0, list.Location.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                    newDocLogObj.Updater = list.Author;
                    // UpdateTime is converted to local time, while NotificationTime below is
                    // copied unchanged.
                    newDocLogObj.UpdateTime = list.UpdateTime.ToLocalTime();
                    // FilePath keeps the full location, which the "Open History" menu opens.
                    // Location holds only the parent folder, which the open-folder paths use.
                    newDocLogObj.FilePath = list.Location;
                    newDocLogObj.NotificationTime = list.NotificationTime;

                    logObjectCollection.Add(newDocLogObj);
                    // Traces each record as it is built, before the batch reaches the handler.
                    CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "AddNewDocLog CDtLogObjectNewDoc=[{0}]", newDocLogObj.ToString());
                }
                // Records are collected first and passed as one batch, so an exception on any item
                // leaves the handler with nothing from this call. Nothing is saved here;
                // SaveNewDocLog or SaveLog writes the file.
                m_newDocLogHandler.AddLogObjects(logObjectCollection);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The log is wrriten out to the file.
        /// </summary>
        public void SaveNewDocLog()
        {
            // Writes the new arrival handler's records to its file, passing false, unlike the true
            // passed by SaveLog and by the read methods when they create a file.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Write out a log to the file.
                m_newDocLogHandler.SaveListData(false);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Only CDtBaseXmlLoadException is caught and logged, so that failure never reaches
                // the caller; any other exception propagates.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        ///Add a log object.
        /// </summary>
        public void AddImportLog(CDtImportCompletedEventArgs i_eventArgs)
        {
            // Builds import records from a completed import event, one batch per folder result,
            // then saves the import file.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Nothing happens, including no save, when the event args are null, their folder
                // results are null, or they hold no folder results.
                if (i_eventArgs != null && i_eventArgs.ImportFolderResults != null && i_eventArgs.ImportFolderResults.Count > 0)
                {

                    // One timestamp is taken before the loops and shared by every record of the
                    // event. All documents of one import therefore carry the same notification
                    // time and, under the default sort, line up by name.
                    DateTime notificationTime = DateTime.Now;

                    // Folder results are processed in turn. After the loop the import file is
                    // saved once with false, unlike AddNewDocLog and AddAutoExecutionLog, which
                    // leave saving to their Save methods. The save still runs when every folder
                    // result was skipped.
                    foreach (var eventArgs in i_eventArgs.ImportFolderResults)
                    {
                        // A null folder result, or one whose ImportResultList is empty, is
                        // skipped; ImportResultList itself is read without a null check.
                        if (eventArgs != null && eventArgs.ImportResultList.Count > 0)
                        {
                            Collection<CDtLogObjectImport> logObjectCollection = null;

                            // A fresh collection per folder result, so each folder's records reach
                            // the handler as a separate batch.
                            logObjectCollection = new Collection<CDtLogObjectImport>();

                            CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "AddImportLog NumberOfDocuments=[{0}]", i_eventArgs.ImportFolderResults.Count);

                            foreach (var importResult in eventArgs.ImportResultList)
                            {
                                //Remove a character string of the null character
                                var trimDocumentName = trimEndNull(importResult.DocumentName);
                                // The trimmed values are written back into the caller's result
                                // objects as well as copied into the record.
                                importResult.DocumentName = trimDocumentName;

                                var trimImportFolder = trimEndNull(importResult.FolderPath);
                                importResult.FolderPath = trimImportFolder;

                                var trimDocumentPath = trimEndNull(importResult.DocumentPath);
                                importResult.DocumentPath = trimDocumentPath;

                                var trimComment = trimEndNull(importResult.CircularComment);
                                importResult.CircularComment = trimComment;

                                CDtLogObjectImport importLogObj = new CDtLogObjectImport();
                                // Every import record gets the Import status, whatever the result
                                // holds.
                                importLogObj.Status = LogStatusType.Import;

                                importLogObj.DocumentID = importResult.DocumentID;
                                importLogObj.DocumentName = importResult.DocumentName;
                                // Location is the folder path as given, not cut at the last '/' as
                                // in the other two Add methods.
                                importLogObj.Location = importResult.FolderPath;
                                importLogObj.NotificationTime = notificationTime;
                                importLogObj.FilePath = importResult.DocumentPath;
                                // MetaDataPath is copied untrimmed; it is what the "Open History"
                                // menu opens for an import record.
                                importLogObj.MetaDataPath = importResult.MetaDataPath;
                                //Exist or not exist the comment
                                if (!String.IsNullOrEmpty(importResult.CircularComment))
                                {
                                    // Carriage returns and line feeds are removed without a
                                    // replacement space, so "ok\r\nthanks" becomes "okthanks". A
                                    // null or empty comment leaves Comment unset.
                                    string comment = importResult.CircularComment.Replace("\r", "").Replace("\n", "");
                                    importLogObj.Comment = comment;
                                }
                                // Added to the folder's batch even when it has no comment.
                                logObjectCollection.Add(importLogObj);

                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "[{0}]", importLogObj.FilePath);
                            }

                            // The batch for this folder result goes to the handler after its inner
                            // loop, before the next folder result is read.
                            m_importLogHandler.AddLogObjects(logObjectCollection);
                            CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "AddImportLog NumberOfDocuments=[{0}]", eventArgs.ImportResultList.Count);
                        }
                    }


                    //The log is wrriten out to the file.
                    m_importLogHandler.SaveListData(false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///Add a log object.
        /// </summary>
        public void AddAutoExecutionLog(CDtAutoExecutionLogFileItem i_addFileItem)
        {
            // Turns a single auto execution item into a record and adds it to the handler without
            // saving.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null item is a no-op and adds nothing.
                if (i_addFileItem == null)
                    return;

                //Remove a character string of the null character
                var trimFileName = trimEndNull(i_addFileItem.FileName);
                // As in the other Add methods, the trimmed values are written back into the
                // caller's item.
                i_addFileItem.FileName = trimFileName;

                var trimFolderPath = trimEndNull(i_addFileItem.Location);
                i_addFileItem.Location = trimFolderPath;

                CDtLogObjectAutoExecution autoExecutionObj = new CDtLogObjectAutoExecution();
                autoExecutionObj.FileName = i_addFileItem.FileName;
                // Keeps the folder part before the last '/', so "/share/in/run.bat" becomes
                // "/share/in". Location must contain a '/', or Substring throws
                // ArgumentOutOfRangeException.
                autoExecutionObj.FolderPath = i_addFileItem.Location.Substring(0, i_addFileItem.Location.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                autoExecutionObj.AutoExecutionType = i_addFileItem.AutoExecutionType;
                // ExecutionResult supplies the ExecutionTime and Detail values that the time and
                // result columns sort by.
                autoExecutionObj.ExecutionResult = i_addFileItem.ExecutionResult;
                autoExecutionObj.NotificationTime = i_addFileItem.NotificationTime;

                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "AddNewDocLog CDtLogObjectNewDoc=[{0}]", autoExecutionObj.ToString());
                // Added as a single record; SaveAutoExecutionLog or SaveLog writes the file.
                m_autoExecutionLogHandler.AddLogObject(autoExecutionObj);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The log is wrriten out to the file.
        /// </summary>
        public void SaveAutoExecutionLog()
        {
            // Writes the auto execution handler's records with false, the same way SaveNewDocLog
            // does for new arrivals.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Write out a log to the file.
                m_autoExecutionLogHandler.SaveListData(false);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Logged and swallowed; exceptions of other types reach the caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Invoked when the exit menu item in task tray menu is clicked.
        /// The log is wrriten out to the file.
        /// </summary>
        public void SaveLog()
        {
            // All three handlers are saved with true, in the fixed order new arrival, import, auto
            // execution. One try covers all three, so a CDtBaseXmlLoadException from an earlier
            // save skips the later ones.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Write out a log to the file.
                m_newDocLogHandler.SaveListData(true);

                //The log is wrriten out to the file.
                m_importLogHandler.SaveListData(true);

                //Write out a log to the file.
                m_autoExecutionLogHandler.SaveListData(true);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Logged only; the caller is not told that a save was skipped.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets the keep period of new document logs.
        /// </summary>
        /// <param name="newDoc">The keep period of new document logs(from 1 to 99 days).</param>
        public void SetLogKeepPeriod(int newDoc)
        {
            // Validates the period and then applies the same value to all three handlers.
            try
            {
                // Values from 1 to 99 inclusive are kept. Anything else falls back to 10 rather
                // than being clamped: 0 becomes 10, -5 becomes 10, and 100 becomes 10, not 99.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "newDoc=[{0}]", newDoc);
                //Confirmation of validity
                if (MIN_NEWDOCLOG_PERIOD <= newDoc && newDoc <= MAX_NEWDOCLOG_PERIOD)
                {
                    //Update the keep period of the log.
                    m_keepDaysNewDoc = newDoc;
                }
                else { m_keepDaysNewDoc = DEFAULT_NEWDOCLOG_PERIOD; }
                //Update the keep period of the log.
                m_newDocLogHandler.KeepDays = m_keepDaysNewDoc;
                // The one value also goes to the import and auto execution handlers, so all three
                // logs share the new arrival keep period.
                m_importLogHandler.KeepDays = m_keepDaysNewDoc;
                m_autoExecutionLogHandler.KeepDays = m_keepDaysNewDoc;
                // Traces the value actually applied, which may be the fallback rather than the
                // argument.
                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "SetLogKeepPeriod NewDoc=[{0}]", m_keepDaysNewDoc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets the default keep period of new document logs.
        /// </summary>
        public void SetDefaultLogKeepPeriod()
        {
            try
            {
                // Sets the field and all three handlers to 10 without reading settings; the
                // constructor calls this when settings could not be read.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //Update the keep period of the log.
                m_newDocLogHandler.KeepDays = m_keepDaysNewDoc = DEFAULT_NEWDOCLOG_PERIOD;
                // Each chained assignment sets both the field and one handler to 10; repeating the
                // field part on every line leaves it at 10.
                m_importLogHandler.KeepDays = m_keepDaysNewDoc = DEFAULT_NEWDOCLOG_PERIOD;
                m_autoExecutionLogHandler.KeepDays = m_keepDaysNewDoc = DEFAULT_NEWDOCLOG_PERIOD;
                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "SetDefaultLogKeepPeriod NewDoc=[{0}]", m_keepDaysNewDoc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Call when the "Update status" menu is clicked from the task tray menu.
        /// Update the document status of the log.
        /// </summary>
        public void UpdateLog()
        {
            // Asks each handler to refresh its list, in the order new arrival, import, auto
            // execution.
            try
            {
                // No save happens here. There is no catch, so an exception from one handler skips
                // the handlers after it and reaches the caller.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Check newDoc log document status.
                m_newDocLogHandler.UpdateList();

                //Check import document status.
                m_importLogHandler.UpdateList();

                //Check auto execution document status.
                m_autoExecutionLogHandler.UpdateList();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region UI Setting Info

        /// <summary>
        /// Set the UI setting information  at the log window in parameter.
        /// The log setting window is provided sized based on the UI setting information in parameter.
        /// </summary>
        public void SetUISettingInfo(CDtTaskTrayUISettingInfo i_uiSettingInfo)
        {
            //Parameter Check
            if (i_uiSettingInfo == null)
                return;

            // The null check sits before the try, so a null argument returns without writing the
            // start or end trace.
            try
            {
                // The sizes are traced with the invariant culture, so the decimal separator does
                // not depend on the user's locale.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "WindowWidth=[{0}] WindowHeight=[{1}]", i_uiSettingInfo.HistoryWindowWidth.ToString(CultureInfo.InvariantCulture), i_uiSettingInfo.HistoryWindowHeight.ToString(CultureInfo.InvariantCulture));

                //Window
                this.Width = i_uiSettingInfo.HistoryWindowWidth;
                // The stored window size is applied as given, with no check against the screen
                // size.
                this.Height = i_uiSettingInfo.HistoryWindowHeight;

                //NewDoc
                NewDocColumnIcon.Width = i_uiSettingInfo.HistoryNewDocColumnIconWidth;
                // Each column gets the stored width from its own setting, including the icon
                // column.
                NewDocColumnDocumentName.Width = i_uiSettingInfo.HistoryNewDocColumnDocumentWidth;
                NewDocColumnLocation.Width = i_uiSettingInfo.HistoryNewDocColumnLocationWidth;
                NewDocColumnUpdateTime.Width = i_uiSettingInfo.HistoryNewDocColumnDateModifiedWidth;
                NewDocColumnUpdater.Width = i_uiSettingInfo.HistoryNewDocColumnUpdaterWidth;
                NewDocColumnNotificationTime.Width = i_uiSettingInfo.HistoryNewDocColumnDateNotifiedWidth;

                //Import
                ImportColumnIcon.Width = i_uiSettingInfo.HistoryImportColumnIconWidth;
                // Import columns are restored from their own settings, separate from the new
                // arrival widths.
                ImportColumnDocumentName.Width = i_uiSettingInfo.HistoryImportColumnDocumentWidth;
                ImportColumnLocation.Width = i_uiSettingInfo.HistoryImportColumnLocationWidth;
                ImportColumnNotificationTime.Width = i_uiSettingInfo.HistoryImportColumnDateNotifiedWidth;
                ImportColumnComment.Width = i_uiSettingInfo.HistoryImportColumnCommentWidth;

                //AutoExecution
                AutoExecutionColumnIcon.Width = i_uiSettingInfo.HistoryAutoExecutionColumnIconWidth;
                // Auto execution column widths are restored in the same way.
                AutoExecutionColumnDocumentName.Width = i_uiSettingInfo.HistoryAutoExecutionColumnDocumentWidth;
                AutoExecutionColumnLocation.Width = i_uiSettingInfo.HistoryAutoExecutionColumnLocationWidth;
                // ProcessingTypeColumn takes its width from the Type setting.
                ProcessingTypeColumn.Width = i_uiSettingInfo.HistoryAutoExecutionColumnTypeWidth;
                AutoExecutionColumnResult.Width = i_uiSettingInfo.HistoryAutoExecutionColumnResultWidth;
                AutoExecutionColumnTime.Width = i_uiSettingInfo.HistoryAutoExecutionColumnTimeWidth;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set the UI setting information to the UI SETTING information in parameter.
        /// Set the log window size to the UI SETTING information.
        /// </summary>
        /// <param name="i_uiSettingInfo">The task tray UI setting information.</param>
        public void InsertUISettingInfoForSave(CDtTaskTrayUISettingInfo i_uiSettingInfo)
        {
            //Parameter Check
            if (i_uiSettingInfo == null)
                return;

            // The counterpart of SetUISettingInfo: every value that method reads is written back
            // here from the same window or column.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Window
                i_uiSettingInfo.HistoryWindowWidth = this.Width;
                // Copies the window's Width and Height properties into the settings object;
                // nothing is written to disk here.
                i_uiSettingInfo.HistoryWindowHeight = this.Height;

                //NewDoc
                i_uiSettingInfo.HistoryNewDocColumnIconWidth = NewDocColumnIcon.Width;
                // Each new arrival column's current width goes back into the setting
                // SetUISettingInfo reads it from.
                i_uiSettingInfo.HistoryNewDocColumnDocumentWidth = NewDocColumnDocumentName.Width;
                i_uiSettingInfo.HistoryNewDocColumnLocationWidth = NewDocColumnLocation.Width;
                i_uiSettingInfo.HistoryNewDocColumnDateModifiedWidth = NewDocColumnUpdateTime.Width;
                i_uiSettingInfo.HistoryNewDocColumnUpdaterWidth = NewDocColumnUpdater.Width;
                i_uiSettingInfo.HistoryNewDocColumnDateNotifiedWidth = NewDocColumnNotificationTime.Width;

                //Import
                i_uiSettingInfo.HistoryImportColumnIconWidth = ImportColumnIcon.Width;
                // Import column widths are copied the same way.
                i_uiSettingInfo.HistoryImportColumnDocumentWidth = ImportColumnDocumentName.Width;
                i_uiSettingInfo.HistoryImportColumnLocationWidth = ImportColumnLocation.Width;
                i_uiSettingInfo.HistoryImportColumnDateNotifiedWidth = ImportColumnNotificationTime.Width;
                i_uiSettingInfo.HistoryImportColumnCommentWidth = ImportColumnComment.Width;

                //AutoExecution
                i_uiSettingInfo.HistoryAutoExecutionColumnIconWidth = AutoExecutionColumnIcon.Width;
                // Auto execution column widths, ending with the time column.
                i_uiSettingInfo.HistoryAutoExecutionColumnDocumentWidth = AutoExecutionColumnDocumentName.Width;
                i_uiSettingInfo.HistoryAutoExecutionColumnLocationWidth = AutoExecutionColumnLocation.Width;
                i_uiSettingInfo.HistoryAutoExecutionColumnTypeWidth = ProcessingTypeColumn.Width;
                i_uiSettingInfo.HistoryAutoExecutionColumnResultWidth = AutoExecutionColumnResult.Width;
                i_uiSettingInfo.HistoryAutoExecutionColumnTimeWidth = AutoExecutionColumnTime.Width;
            }
            finally
            {
                // The end trace reads the values just written, so it logs the window size that
                // will be saved.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "WindowWidth=[{0}] WindowHeight=[{1}]", i_uiSettingInfo.HistoryWindowWidth.ToString(CultureInfo.InvariantCulture), i_uiSettingInfo.HistoryWindowHeight.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Read all log file.
        /// </summary>
        private void readLogFiles()
        {
            // Reads in the fixed order new arrival, import, auto execution. Each read method also
            // assigns its handler's FilePath, and that is the only place the paths are set, so
            // later saves depend on these calls having run.
            readNewDocLogFile();
            readImportLogFile();
            readAutoExecutionLogFile();
        }

        /// <summary>
        /// Read a log file.
        /// </summary>
        private void readNewDocLogFile()
        {
            // Loads the new arrival file, or creates it when it does not exist yet.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The path is built from a constant plus a non-empty file name, so the check
                // passes and the branch runs.
                if (!String.IsNullOrEmpty(m_filePathNewDoc))
                {
                    // Neither ReadListData nor SaveListData takes a path, so the handler's
                    // FilePath is set before either is called.
                    m_newDocLogHandler.FilePath = m_filePathNewDoc;
                    CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "readNewDocLogFile filePath=[{0}]", m_filePathNewDoc);
                    // A missing file is created by saving the current list with true, so the next
                    // start finds a file to read.
                    if (File.Exists(m_filePathNewDoc))
                    {
                        // Read the log file.
                        m_newDocLogHandler.ReadListData();
                    }
                    else
                    {
                        // Newly create a log file if there is not a log file.
                        m_newDocLogHandler.SaveListData(true);
                    }
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // A load failure is logged and construction continues with whatever the handler
                // holds; the return has the same effect as falling through.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Exception)
            {
                // Any other exception is rethrown unchanged to the constructor, whose catch logs
                // it and rethrows again.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Read a log file.
        /// </summary>
        private void readImportLogFile()
        {
            // Loads the import file or creates it; the same steps as readNewDocLogFile.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Passes for the same reason as in readNewDocLogFile: the path is never empty.
                if (!String.IsNullOrEmpty(m_filePathImport))
                {
                    // Set before reading or creating, as neither call takes a path.
                    m_importLogHandler.FilePath = m_filePathImport;
                    CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "readNewDocLogFile filePath=[{0}]", m_filePathImport);
                    // A missing file is created with true, as for the other logs.
                    if (File.Exists(m_filePathImport))
                    {
                        // Read the log file.
                        m_importLogHandler.ReadListData();
                    }
                    else
                    {
                        // Newly create a log file if there is not a log file.
                        m_importLogHandler.SaveListData(true);
                    }
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Logs and swallows only the XML load failure; without a separate rethrow clause,
                // other exceptions still propagate to the constructor.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Read a log file.
        /// </summary>
        private void readAutoExecutionLogFile()
        {
            // Loads the auto execution file or creates it; the same steps as the other two read
            // methods.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (!String.IsNullOrEmpty(m_filePathAutoExecution))
                {
                    // Set before the read or save below, since both use the handler's own path.
                    m_autoExecutionLogHandler.FilePath = m_filePathAutoExecution;

                    CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "autoExecutionLogFile filePath=[{0}]", m_filePathAutoExecution);
                    // Reads an existing file, or creates a new one with true.
                    if (File.Exists(m_filePathAutoExecution))
                    {
                        // Read the log file.
                        m_autoExecutionLogHandler.ReadListData();
                    }
                    else
                    {
                        // Newly create a log file if there is not a log file.
                        m_autoExecutionLogHandler.SaveListData(true);
                    }
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // An XML load failure leaves the auto execution list as the handler holds it and
                // lets construction go on.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Exception)
            {
                // Rethrows anything else to the constructor.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Click a header in the new Doc tab, depending on the click that last sort of to perform the sort.
        /// Sorting of first click descending, sort of continuous click reversal.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortNewDocAsLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {

            // Reached when the same header is clicked twice in a row. The stored direction flips:
            // Descending becomes Ascending and Ascending becomes Descending. The name tiebreak
            // stays ascending both ways, so within one status "a.doc" still comes before "b.doc".
            if (clickedColumn == NewDocColumnIcon)
            {
                // The icon column sorts by Status, with DocumentName as the tiebreak.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("Status", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("Status", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == NewDocColumnDocumentName)
            {
                // The name column sorts by DocumentName alone, since a second name key would add
                // nothing.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                        sd.Add(new SortDescription("DocumentName", ListSortDirection.Descending));
                        m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == NewDocColumnLocation)
            {
                // Location toggles while names within one location stay A to Z.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("Location", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("Location", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == NewDocColumnNotificationTime)
            {
                // Right after construction this branch runs on the first click of the notification
                // header, because the constructor recorded that column as Descending; the list
                // turns oldest first.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("NotificationTime", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("NotificationTime", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == NewDocColumnUpdateTime)
            {
                // UpdateTime is the local-time value set in AddNewDocLog, with names A to Z as the
                // tiebreak.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("UpdateTime", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("UpdateTime", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == NewDocColumnUpdater)
            {
                // Updater toggles with names A to Z as the tiebreak. A column matching none of
                // these branches adds no key and leaves the direction unchanged.
                if (m_lastSortDirectionNewDoc == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("Updater", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("Updater", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionNewDoc = ListSortDirection.Descending;
                }
            }
        }

        /// <summary>
        /// Click a header in the new Doc tab, depending on the click that last sort of to perform the sort.
        /// Sort again the item column of click has been sorted for the first time.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortNewDocAsNotLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {

            // A header other than the last sorted one always starts ascending, whatever direction
            // the previous column had. For example, after notification time descending, clicking
            // Updater gives Updater ascending, then name ascending.
            if (clickedColumn == NewDocColumnIcon)
            {
                sd.Add(new SortDescription("Status", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
            else if (clickedColumn == NewDocColumnDocumentName)
            {
                // The name column again uses DocumentName as its only key.
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
            else if (clickedColumn == NewDocColumnLocation)
            {
                // Location ascending, then name ascending; the next click on the same header flips
                // to descending through the toggle path.
                sd.Add(new SortDescription("Location", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
            else if (clickedColumn == NewDocColumnNotificationTime)
            {
                // Reached when the notification header is clicked after another column was sorted,
                // so it restarts at oldest first.
                sd.Add(new SortDescription("NotificationTime", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
            else if (clickedColumn == NewDocColumnUpdateTime)
            {
                // Modified time ascending with names as the tiebreak.
                sd.Add(new SortDescription("UpdateTime", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
            else if (clickedColumn == NewDocColumnUpdater)
            {
                // Updater ascending with names as the tiebreak.
                sd.Add(new SortDescription("Updater", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionNewDoc = ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Click a header in the import tab, depending on the click that last sort of to perform the sort.
        /// Sorting of first click descending, sort of continuous click reversal.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortImportAsLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {
            // The import tab's icon column sorts by DocumentName only, so it orders the list
            // exactly as the name column does, with the same toggle.
            if (clickedColumn == ImportColumnIcon)
            {
                if (m_lastSortDirectionImport == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionImport == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Descending));
                    m_lastSortDirectionImport = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == ImportColumnDocumentName)
            {
                // The name column toggles DocumentName alone.
                if (m_lastSortDirectionImport == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionImport == ListSortDirection.Ascending)
                {
                        sd.Add(new SortDescription("DocumentName", ListSortDirection.Descending));
                        m_lastSortDirectionImport = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == ImportColumnLocation)
            {
                // Location flips while the DocumentName tiebreak stays ascending.
                if (m_lastSortDirectionImport == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("Location", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionImport == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("Location", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == ImportColumnNotificationTime)
            {
                // Notification time flips with names A to Z as the tiebreak.
                if (m_lastSortDirectionImport == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("NotificationTime", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionImport == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("NotificationTime", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == ImportColumnComment)
            {
                // Comment text is the value stripped of line breaks in AddImportLog; records with
                // no comment sort among themselves by name.
                if (m_lastSortDirectionImport == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("Comment", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionImport == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("Comment", ListSortDirection.Descending));
                    sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionImport = ListSortDirection.Descending;
                }
            }
        }

        /// <summary>
        /// Click a header in the import tab, depending on the click that last sort of to perform the sort.
        /// Sort again the item column of click has been sorted for the first time.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortImportAsNotLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {
            // The first click on a new import header always gives ascending; the icon and name
            // columns both yield DocumentName ascending.
            if (clickedColumn == ImportColumnIcon)
            {
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionImport = ListSortDirection.Ascending;
            }
            else if (clickedColumn == ImportColumnDocumentName)
            {
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionImport = ListSortDirection.Ascending;
            }
            else if (clickedColumn == ImportColumnLocation)
            {
                // Location ascending, then name ascending.
                sd.Add(new SortDescription("Location", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionImport = ListSortDirection.Ascending;
            }
            else if (clickedColumn == ImportColumnNotificationTime)
            {
                // Notification time ascending, then name.
                sd.Add(new SortDescription("NotificationTime", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionImport = ListSortDirection.Ascending;
            }
            else if (clickedColumn == ImportColumnComment)
            {
                // Comment ascending, then name.
                sd.Add(new SortDescription("Comment", ListSortDirection.Ascending));
                sd.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionImport = ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Click a header in the auto execution tab, depending on the click that last sort of to perform the sort.
        /// Sorting of first click descending, sort of continuous click reversal.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortAutoExecutionAsLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {
            // Icon and document name share one branch and both sort by FileName. Clicking one
            // right after the other still counts as a new column, because the two column objects
            // differ, so it restarts at ascending although the order is the same.
            if ((clickedColumn == AutoExecutionColumnIcon)
                || (clickedColumn == AutoExecutionColumnDocumentName))
            {
                // On the first click of the name header after construction, this toggles the
                // stored Descending to FileName ascending.
                if (m_lastSortDirectionAutoExecution == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("FileName", ListSortDirection.Descending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == AutoExecutionColumnLocation)
            {
                // Unlike the other tabs, the FileName tiebreak follows the main direction here, so
                // descending lists names Z to A within each folder.
                if (m_lastSortDirectionAutoExecution == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("FolderPath", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("FolderPath", ListSortDirection.Descending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Descending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == ProcessingTypeColumn)
            {
                // Processing type toggles, and the FileName tiebreak flips with it.
                if (m_lastSortDirectionAutoExecution == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("AutoExecutionType", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("AutoExecutionType", ListSortDirection.Descending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Descending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == AutoExecutionColumnTime)
            {
                // Both the execution time and the FileName tiebreak flip together; the time is
                // read through the nested ExecutionResult path.
                if (m_lastSortDirectionAutoExecution == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("ExecutionResult.ExecutionTime", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("ExecutionResult.ExecutionTime", ListSortDirection.Descending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Descending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Descending;
                }
            }
            else if (clickedColumn == AutoExecutionColumnResult)
            {
                // Sorts by ExecutionResult.Detail, with FileName flipping along with it.
                if (m_lastSortDirectionAutoExecution == ListSortDirection.Descending)
                {
                    sd.Add(new SortDescription("ExecutionResult.Detail", ListSortDirection.Ascending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
                }
                else if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
                {
                    sd.Add(new SortDescription("ExecutionResult.Detail", ListSortDirection.Descending));
                    sd.Add(new SortDescription("FileName", ListSortDirection.Descending));
                    m_lastSortDirectionAutoExecution = ListSortDirection.Descending;
                }
            }
        }

        /// <summary>
        /// Click a header in the auto execution tab, depending on the click that last sort of to perform the sort.
        /// Sort again the item column of click has been sorted for the first time.
        /// </summary>
        /// <param name="sd">SortDescriptionCollection that keeping a SortDescription.</param>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortAutoExecutionAsNotLastClickedColumn(SortDescriptionCollection sd, GridViewColumn clickedColumn)
        {
            // New auto execution columns start ascending. The icon and name columns give FileName
            // ascending.
            if ((clickedColumn == AutoExecutionColumnIcon)
                || (clickedColumn == AutoExecutionColumnDocumentName))
            {
                sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
            }
            else if (clickedColumn == AutoExecutionColumnLocation)
            {
                // Folder ascending, then file name ascending.
                sd.Add(new SortDescription("FolderPath", ListSortDirection.Ascending));
                sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
            }
            else if (clickedColumn == ProcessingTypeColumn)
            {
                // Processing type ascending, then file name.
                sd.Add(new SortDescription("AutoExecutionType", ListSortDirection.Ascending));
                sd.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
            }
            else if (clickedColumn == AutoExecutionColumnTime)
            {
                // The first click on the time column adds no FileName tiebreak, while the toggle
                // path adds one.
                sd.Add(new SortDescription("ExecutionResult.ExecutionTime", ListSortDirection.Ascending));
                m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
            }
            else if (clickedColumn == AutoExecutionColumnResult)
            {
                // The result column also starts with its single key and gains the FileName
                // tiebreak only on the next click.
                sd.Add(new SortDescription("ExecutionResult.Detail", ListSortDirection.Ascending));
                m_lastSortDirectionAutoExecution = ListSortDirection.Ascending;
            }
        }



        /// <summary>
        /// Perform a sort of new arrival.
        /// </summary>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortNewDoc(GridViewColumn clickedColumn)
        {
            // Applies a header click to the new arrival view and moves the sort arrow to the
            // clicked column.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn);

            // These are the view's own sort descriptions, so changing them re-sorts the ListView
            // directly.
            SortDescriptionCollection sd = m_logItemsViewNewDoc.SortDescriptions;
            // Clearing first means the branch methods only add keys. A column matching no branch
            // leaves the view with no keys, in the order of the underlying collection.
            sd.Clear();

            // Return normal column header template that last sorted column is clicked.
            m_lastSortedColumnNewDoc.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            // Compares column objects by reference. The previous column's arrow was removed just
            // before this test; if the same column was clicked, it gets an arrow back below.
            if (m_lastSortedColumnNewDoc == clickedColumn)
            {
                // Columns to be subjected to a sort were clicked in a row last time.
                setSortNewDocAsLastClickedColumn(sd, clickedColumn);
            }
            else
            {
                // When subjected to sort columns last time is changed, column has been clicked again.
                setSortNewDocAsNotLastClickedColumn(sd, clickedColumn);
            }

            // Setting up a separate header template for each arrow dice this time it is sorted.
            if (m_lastSortDirectionNewDoc == ListSortDirection.Ascending)
            {
                // The arrow follows the direction the branch method just stored; if no branch
                // matched, it shows the direction left from before.
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                // A key missing from Resources gives null through "as", which clears the header
                // template.
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }

            //I update the last sorted column.
            m_lastSortedColumnNewDoc = clickedColumn;

            // The clicked column now counts as the last sorted one for the next click on this tab.
            CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Perform a sort of import.
        /// </summary>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortImport(GridViewColumn clickedColumn)
        {
            // The same steps as setSortNewDoc, on the import view and its own last-column and
            // direction fields.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn);

            SortDescriptionCollection sd = m_logItemsViewImport.SortDescriptions;
            // Clears the import keys before the branch methods add new ones.
            sd.Clear();

            // Return normal column header template that last sorted column is clicked.
            m_lastSortedColumnImport.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            // The same-column test decides between the toggle and restart-ascending paths.
            if (m_lastSortedColumnImport == clickedColumn)
            {
                // Columns to be subjected to a sort were clicked in a row last time.
                setSortImportAsLastClickedColumn(sd, clickedColumn);
            }
            else
            {
                // When subjected to sort columns last time is changed, column has been clicked again.
                setSortImportAsNotLastClickedColumn(sd, clickedColumn);
            }

            // Setting up a separate header template for each arrow dice this time it is sorted.
            if (m_lastSortDirectionImport == ListSortDirection.Ascending)
            {
                // The arrow follows the import direction just stored.
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }

            //I update the last sorted column.
            m_lastSortedColumnImport = clickedColumn;

            CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Perform a sort of auto execution.
        /// </summary>
        /// <param name="clickedColumn">Column that you clicked.</param>
        private void setSortAutoExecution(GridViewColumn clickedColumn)
        {
            // The same steps again, for the auto execution view.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn);

            SortDescriptionCollection sd = m_logItemsViewAutoExecution.SortDescriptions;
            // Clears the auto execution keys before the branch methods add new ones.
            sd.Clear();

            // Return normal column header template that last sorted column is clicked.
            m_lastSortedColumnAutoExecution.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            // Because the constructor recorded the document name column, a first click on it takes
            // this toggle path.
            if (m_lastSortedColumnAutoExecution == clickedColumn)
            {
                // Columns to be subjected to a sort were clicked in a row last time.
                setSortAutoExecutionAsLastClickedColumn(sd, clickedColumn);
            }
            else
            {
                // When subjected to sort columns last time is changed, column has been clicked again.
                setSortAutoExecutionAsNotLastClickedColumn(sd, clickedColumn);
            }

            // Setting up a separate header template for each arrow dice this time it is sorted.
            if (m_lastSortDirectionAutoExecution == ListSortDirection.Ascending)
            {
                // The arrow follows the auto execution direction just stored.
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }

            //I update the last sorted column.
            m_lastSortedColumnAutoExecution = clickedColumn;

            CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Event handler when GridViewColumnHeader should be sorted and clicked.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void gridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // One header-click handler serves all three lists.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The sender's Name picks which view to sort; a sender that is not a Control does
                // nothing.
                var control = sender as Control;
                if (control != null)
                {
                    if (control.Name == ListViewNewDoc.Name)
                    {
                        // An exact type test, so only a plain GridViewColumnHeader as the original
                        // source triggers a sort; any other original source type is ignored.
                        if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                        {
                            var pressedHeader = e.OriginalSource as GridViewColumnHeader;
                            if (pressedHeader != null)
                            {
                                var pressedColumn = pressedHeader.Column;
                                // A header with no Column is skipped, since the sort methods need
                                // a column to compare and to give an arrow template.
                                if (pressedColumn != null)
                                {
                                    setSortNewDoc(pressedColumn);
                                }
                            }
                        }
                    }
                    else if (control.Name == ListViewImport.Name)
                    {
                        // Import list: the same checks as above, then setSortImport.
                        if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                        {
                            var pressedHeader = e.OriginalSource as GridViewColumnHeader;
                            if (pressedHeader != null)
                            {
                                var pressedColumn = pressedHeader.Column;
                                if (pressedColumn != null)
                                {
                                    setSortImport(pressedColumn);
                                }
                            }
                        }
                    }
                    else if (control.Name == ListViewAutoExecutionFiles.Name)
                    {
                        // Auto execution list: the same checks, then setSortAutoExecution.
                        if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                        {
                            var pressedHeader = e.OriginalSource as GridViewColumnHeader;
                            if (pressedHeader != null)
                            {
                                var pressedColumn = pressedHeader.Column;
                                if (pressedColumn != null)
                                {
                                    setSortAutoExecution(pressedColumn);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handlers occurred when the Clear Log button are clicked.
        /// Clear the log when you press the "OK button" at clear message display.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void clearListButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation and then clears only the log whose button raised the click.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // One confirmation message serves all three clear buttons, and it is shown before
                // the sender is checked.
                CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_TDM_0033");
                CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(logWindow, msgData);
                // Only a Yes result clears; any other result leaves all three logs untouched.
                if (result.MessageResult == DtMessageResult.Yes)
                {
                    var control = sender as Control;
                    if (control != null)
                    {
                        if (control.Name == ClearListNewDocButton.Name)
                        {
                            // The visible items are emptied through LogItems first, then the
                            // handler's ClearLogs is called.
                            m_newDocLogHandler.LogItems.Clear();
                            m_newDocLogHandler.ClearLogs();
                        }
                        else if (control.Name == ClearListImportDocButton.Name)
                        {
                            // The import button clears only the import handler.
                            m_importLogHandler.LogItems.Clear();
                            m_importLogHandler.ClearLogs();
                        }
                        else if (control.Name == ClearListAutoExecutionButton.Name)
                        {
                            // The auto execution button clears only that handler.
                            m_autoExecutionLogHandler.LogItems.Clear();
                            m_autoExecutionLogHandler.ClearLogs();
                        }
                    }
                }
            }
            catch (CDtMessageBoxHelperException ex)
            {
                // A message box failure is logged and swallowed; nothing is cleared, because no
                // answer was received.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 窓たたみ可能フラグ
        /// シャットダウン時にのみ、可能とします。
        /// </summary>
        public bool CanClose
        {
            // Read by windowClosingEventHandler: while false, closing only hides the window.
            get { return m_canClose; }
            set { m_canClose = value; }
        }

        /// <summary>
        /// Event handler when the window should be closed.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Sizes are copied and saved on every close attempt, including those that only
                // hide the window.
                InsertUISettingInfoForSave(CDtSettigInfoHandler.TaskTrayUISetting);
                CDtSettigInfoHandler.SaveUISettingInfo();

                // With CanClose false the close is cancelled and the window hidden, so the same
                // instance, with its handlers and lists, stays alive and can be shown again.
                if (!m_canClose)
                {
                    //Eliminate window close button
                    e.Cancel = true;
                    //I only hide the window
                    this.Hide();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DoubleClick event of a List.
        /// Open history file.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void listDoubleClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Opens the folder of the record under the double click.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A pressed right button returns early. Other buttons, and args that are not mouse
                // button args, go on to open the record.
                if (e is MouseButtonEventArgs)
                {
                    var me = (e as MouseButtonEventArgs);
                    if (me.ChangedButton.Equals(MouseButton.Right))
                    {
                        if (me.ButtonState.Equals(MouseButtonState.Pressed))
                        {
                            return;
                        }
                    }
                }

                // The record comes from the sender's DataContext, not from a SelectedItem
                // property.
                var element = sender as Control;
                if (element != null)
                {
                    object dataObject = element.DataContext;

                    //Left click event
                    if (dataObject != null)
                    {
                        //New Doc Log
                        if (dataObject.GetType().Equals(typeof(CDtLogObjectNewDoc)))
                        {
                            // An exact type match, so a record of a derived type would fall
                            // through every branch and open nothing.
                            var selectedItem = dataObject as CDtLogObjectNewDoc;
                            if (selectedItem != null)
                            {
                                // New arrival records open their parent folder, Location, through
                                // RunBrowser with true.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.Location, true);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                            }
                        }
                        //Import Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectImport)))
                        {
                            var selectedItem = dataObject as CDtLogObjectImport;
                            if (selectedItem != null)
                            {
                                // Import records open their folder through RunBrowserWorkingFolder
                                // instead of RunBrowser.
                                CDtTaskTrayUtility.RunBrowserWorkingFolder(selectedItem.Location);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                            }
                        }
                        //AutoExecution Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectAutoExecution)))
                        {
                            var selectedItem = dataObject as CDtLogObjectAutoExecution;
                            if (selectedItem != null)
                            {
                                // Auto execution records open FolderPath, the folder part cut in
                                // AddAutoExecutionLog.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.FolderPath, true);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "listDoubleClickEventHandler selectedItem=[{0}]", selectedItem.FolderPath);
                            }
                        }

                    }
                }
            }
            catch (IOException ex)
            {
                // IOException, Win32Exception and ObjectDisposedException from opening are logged
                // and swallowed; other exceptions propagate.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Win32Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler when a key is pressed on the item of a List.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void listKeyDownEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Only the Return key acts, and it opens the same target per record type as a
                // double click.
                if (e is KeyEventArgs)
                {
                    var ke = (e as KeyEventArgs);
                    if (ke.Key == Key.Return)
                    {
                        var element = sender as Control;
                        if (element != null)
                        {
                            object dataObject = element.DataContext;
                            if (dataObject != null)
                            {
                                //Return
                                if (dataObject.GetType().Equals(typeof(CDtLogObjectNewDoc)))
                                {
                                    var selectedItem = dataObject as CDtLogObjectNewDoc;
                                    if (selectedItem != null)
                                    {
                                        // New arrival records open their Location folder with
                                        // true.
                                        CDtTaskTrayUtility.RunBrowser(selectedItem.Location, true);
                                        CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                                    }
                                }
                                else if (dataObject.GetType().Equals(typeof(CDtLogObjectImport)))
                                {
                                    var selectedItem = dataObject as CDtLogObjectImport;
                                    if (selectedItem != null)
                                    {
                                        // Import records go through RunBrowserWorkingFolder.
                                        CDtTaskTrayUtility.RunBrowserWorkingFolder(selectedItem.Location);
                                        CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                                    }
                                }
                                else if (dataObject.GetType().Equals(typeof(CDtLogObjectAutoExecution)))
                                {
                                    var selectedItem = dataObject as CDtLogObjectAutoExecution;
                                    if (selectedItem != null)
                                    {
                                        // Auto execution records open FolderPath.
                                        CDtTaskTrayUtility.RunBrowser(selectedItem.FolderPath, true);
                                        CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "listKeyDownEventHandler selectedItem=[{0}]", selectedItem.FolderPath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // The same three exception types as the double-click handler are logged and
                // swallowed.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Win32Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler when "Open History Folder" in context menu was clicked.
        /// Open the folder of selected log object.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void menuOpenFolderClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Acquisition of the element in which the event has occurred.
                var element = sender as Control;
                // Opens the same folder targets per record type as the double-click and Enter
                // paths.
                if (element != null)
                {
                    object dataObject = element.DataContext;

                    if (dataObject != null)
                    {
                        //New Doc Log
                        if (dataObject.GetType().Equals(typeof(CDtLogObjectNewDoc)))
                        {
                            var selectedItem = dataObject as CDtLogObjectNewDoc;
                            if (selectedItem != null)
                            {
                                // New arrival records open Location with true.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.Location, true);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                            }
                        }
                        //Import Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectImport)))
                        {
                            var selectedItem = dataObject as CDtLogObjectImport;
                            if (selectedItem != null)
                            {
                                // Import records open Location through RunBrowserWorkingFolder.
                                CDtTaskTrayUtility.RunBrowserWorkingFolder(selectedItem.Location);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.Location);
                            }
                        }
                        //AutoExecution Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectAutoExecution)))
                        {
                            var selectedItem = dataObject as CDtLogObjectAutoExecution;
                            if (selectedItem != null)
                            {
                                // Auto execution records open FolderPath.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.FolderPath, true);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFolderClickEventHandler selectedItem=[{0}]", selectedItem.FolderPath);
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // Opening failures of these three types are logged, and the menu click ends
                // quietly.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Win32Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler when "Open History" in context menu was clicked.
        /// Open the selected log object.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void menuOpenFileClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Acquisition of the element in which the event has occurred.
                var element = sender as Control;
                // Opens the record's file rather than its folder.
                if (element != null)
                {
                    object dataObject = element.DataContext;

                    if (dataObject != null)
                    {
                        //New Doc Log
                        if (dataObject.GetType().Equals(typeof(CDtLogObjectNewDoc)))
                        {
                            var selectedItem = dataObject as CDtLogObjectNewDoc;
                            if (selectedItem != null)
                            {
                                // New arrival records pass the full FilePath with false, where the
                                // folder paths pass Location with true.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.FilePath, false);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.FilePath);
                            }
                        }
                        //Import Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectImport)))
                        {
                            var selectedItem = dataObject as CDtLogObjectImport;
                            if (selectedItem != null)
                            {
                                // Import records open MetaDataPath through
                                // RunBrowserWorkingFolder, not DocumentPath.
                                CDtTaskTrayUtility.RunBrowserWorkingFolder(selectedItem.MetaDataPath);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.MetaDataPath);
                            }
                        }
                        //AutoExecution Log
                        else if (dataObject.GetType().Equals(typeof(CDtLogObjectAutoExecution)))
                        {
                            var selectedItem = dataObject as CDtLogObjectAutoExecution;
                            if (selectedItem != null)
                            {
                                // Auto execution records open FilePath with false.
                                CDtTaskTrayUtility.RunBrowser(selectedItem.FilePath, false);
                                CDtDefines.Logger.LogComment(CDtDefines.CATEGORY_TRACE, "menuOpenFileClickEventHandler selectedItem=[{0}]", selectedItem.FolderPath);
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // Opening failures of these three types are logged and swallowed.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (Win32Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler when the tab was selected.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void tabSelectedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Matches the sender to a tab by Name and moves keyboard focus to that tab; other
                // senders are ignored.
                var tab = sender as Control;
                if (tab != null)
                {
                    if (tab.Name == tabNewDoc.Name)
                    {
                        tabNewDoc.Focus();
                    }
                    else if (tab.Name == tabImport.Name)
                    {
                        tabImport.Focus();
                    }
                    else if (tab.Name == tabAutoExecution.Name)
                    {
                        tabAutoExecution.Focus();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Delegate
        /// <summary>
        /// Display the message at the time of occurrence of the retrieve error. new arrival
        /// </summary> 
        private void ConcreteShowRetrieveNewDocMessage()
        {
            // Assigned in the constructor as the new arrival handler's showRetrieveMessage
            // callback, and run only when that handler calls it. The message id pair is passed as
            // given.
            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0007", "TDM600001");
        }

        /// <summary>
        /// Callback of the import handler, showing that log's own message id pair.
        /// </summary>
        private void ConcreteShowRetrieveImportMessage()
        {
            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0022", "TDM600002");
        }

        /// <summary>
        /// Callback of the auto execution handler, showing that log's own message id pair.
        /// </summary>
        private void ConcreteShowRetrieveAutoExecutionMessage()
        {
            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0035", "TDM600003");
        }
        #endregion

        #region Static method

        /// <summary>
        /// Remove a character string of the null character.
        /// </summary>
        /// <param name="i_inputString"> inputString</param>
        /// <returns>outputString</returns>
        private static string trimEndNull(string i_inputString)
        {
            // TrimEnd with a null array removes trailing white-space characters as
            // Char.IsWhiteSpace defines them, so "report.doc  " becomes "report.doc". Null and
            // empty strings skip the call and come back unchanged.
            if (!String.IsNullOrEmpty(i_inputString))
            {
                return i_inputString.TrimEnd(null);
            }
            return i_inputString;
        }
        #endregion
    }
}
