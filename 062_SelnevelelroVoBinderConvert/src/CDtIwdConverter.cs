/*
 * Converts an iWD file into the document, chapters, pages and settings of a target binder, and
 * reports the outcome as a CDtIwdConvertInformation. ConvertIwd first checks that the file can be
 * read. It then opens the file as an eDoc in a fresh temporary folder and checks its version.
 * openDocument exports the eDoc into the binder's document path and reopens it there. The eDoc's
 * edit and annotation files are analyzed into a CDtIwdInformation, from which createNewChapter
 * builds the binder structure before variable data and remaining information are converted. Errors
 * become DtOpenIwdResult codes, and a finally block always closes the eDoc, removes the temporary
 * folder and stamps the result. The many table fields are filled by the four initializers that
 * initializeConvertTable calls in a fixed order.
 */
using System;
using System.IO;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.Binder.Common;

using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// Controler class of iWD conversion.
    /// </summary>
    public partial class CDtIwdConverter
    {
        #region Constants definition

        /// <summary>
        /// Log class name 
        /// </summary>
        private const string LOG_CLASSNAME = "CDtIwdConverter.";

        /// <summary>
        /// Iwd conversion temporary folder.
        /// </summary>
        private const string VARIABLE_IWD_CONVERT_TEMP_FOLDERNAME = "VariableIwd";

        /// <summary>
        /// Iwd conversion image folder.
        /// </summary>
        private const string VARIABLE_IWD_CONVERT_IMAGE_FOLDERNAME = "IMG";

        /// <summary>
        /// Iwd conversion database folder.
        /// </summary>
        private const string VARIABLE_IWD_CONVERT_DATABASE_FOLDERNAME = "VDF";

        /// <summary>
        /// Maximum folder number in Iwd conversion.
        /// </summary>
        private const uint VARIABLE_IWD_MAX_FOLDER = 247;

        /// <summary>
        /// Maximum path length in Iwd conversion.
        /// </summary>
        private const uint VARIABLE_IWD_MAX_PATH = 255;

        /// <summary>
        /// Maximum image extension length in Iwd conversion.
        /// </summary>
        private const uint VARIABLE_IWD_MAX_IMAGE_EXTENSION = 5;

        /// <summary>
        /// Max length of chapter name.
        /// </summary>
        public const int CHAPTER_NAME_MAX_LEN = 128;

        #endregion

        #region Variable definition
        /// <summary>
        /// Target binder, replaced on every ConvertIwd call before argument checks. openDocument
        /// and createNewChapter write into it, and it is copied into the returned result even when
        /// conversion fails.
        /// </summary>
        private CDtBinderFile m_binderFile = null;
        #endregion

        #region Instance variable definition

        /// <summary>
        /// Iwd file path.
        /// </summary>
        private string m_filePath;

        /// <summary>
        /// Instance of iwd temporary folder.
        /// </summary>
        private string m_instanceTemporaryFolder = string.Empty;

        /// <summary>
        /// Variable iwd convert folder.
        /// </summary>
        private string m_variableIwdConvertFolder = string.Empty;

        /// <summary>
        /// Information of unconvertible information of iwd.
        /// </summary>
        private CDtIwdUnSupportedInformation m_iwdUnSupportedInformation;

        /// <summary>
        /// Created as an empty list by the public constructor; the private constructor leaves it
        /// null.
        /// </summary>
        private System.Collections.Generic.List<DtAttribute> m_convertedBookAttribute;

        /// <summary>
        /// Keyed by an int; created empty by the public constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DtAttribute>> m_convertedChapterAttribute;

        /// <summary>
        /// Keyed by a string; created empty by the public constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DtAttribute>> m_convertedPageAttribute;

        #endregion

        #region Convert variable

        /// <summary>
        /// A conversion table of paper size value.
        /// </summary>
        private System.Collections.Generic.Dictionary<object, object> m_paperSizeValueConvertTable = null;

        /// <summary>
        /// A conversion table of paper orientation value.
        /// </summary>
        private System.Collections.Generic.Dictionary<object, object> m_paperOrientationValueConvertTable = null;
        
        /// <summary>
        /// A conversion table of 1 up/2 up value.
        /// </summary>
        private System.Collections.Generic.Dictionary<object, object> m_pageLayoutValueConvertTable = null;

        /// <summary>
        /// A conversion table of 1 up/2 up(order) value.
        /// </summary>
        private System.Collections.Generic.Dictionary<object, object> m_pageLayoutOrderValueConvertTable = null;

        /// <summary>
        /// This and the following divide tables map an iWD attribute id to a DtConvertType for
        /// book, chapter and logical page levels, each split into a plain and an attribute variant.
        /// All stay null until initializeConvertTable runs.
        /// </summary>
        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_bookConvertTypeDivideTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_bookAttributeConvertTypeDivideTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_chapterConvertTypeDivideTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_chapterAttributeConvertTypeDivideTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_logPageConvertTypeDivideTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtConvertType> m_logPageAttributeConvertTypeDivideTable = null;

        /// <summary>
        /// Simple id tables map an iWD attribute id directly to a binder DtAttribute.
        /// </summary>
        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_bookSimpleIdConvertTable = null;

        /// <summary>
        /// Simple value tables hold, per attribute id, an object-to-object map of source values to
        /// binder values.
        /// </summary>
        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_bookSimpleValueConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_bookAttributeSimpleIdConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_bookAttributeSimpleValueConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_chapterSimpleIdConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_chapterSimpleValueConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_chapterAttributeSimpleIdConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_chapterAttributeSimpleValueConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_logPageSimpleIdConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_logPageSimpleValueConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute> m_logPageAttributeSimpleIdConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, System.Collections.Generic.Dictionary<object, object>> m_logPageAttributeSimpleValueConvertTable = null;

        /// <summary>
        /// Change-convert tables map an attribute id to a delegate that performs that attribute's
        /// conversion at book, chapter or logical page level.
        /// </summary>
        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertBookMethod> m_bookChangeConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertBookMethod> m_bookAttributeChangeConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertChapterMethod> m_chapterChangeConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertChapterMethod> m_chapterAttributeChangeConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertLogPageMethod> m_logPageChangeConvertTable = null;

        private System.Collections.Generic.Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertLogPageMethod> m_logPageAttributeChangeConvertTable = null;

        #endregion

        #region Instance method declaration

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtIwdConverter()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_filePath">Source iWD file path.</param>
        public CDtIwdConverter(string i_filePath)
        {
            try
            {
                // Only the path is stored here; the file is not opened or checked until ConvertIwd
                // calls canReadFile.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);
                m_filePath = i_filePath;
                m_iwdUnSupportedInformation = new CDtIwdUnSupportedInformation();

                m_convertedBookAttribute = new System.Collections.Generic.List<DtAttribute>();
                m_convertedChapterAttribute = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DtAttribute>>();
                m_convertedPageAttribute = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DtAttribute>>();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Rethrown with a bare throw so the caller sees the original stack after logging.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Method definition

        /// <summary>
        /// Convert iWD.
        /// </summary>
        /// <param name="i_openIwdEventHandler">Event handler that responds to iWD opening.</param>
        /// <param name="i_binderFile">[IN] Target Binder.</param>
        /// <returns>Iwd conversion information.</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public CDtIwdConvertInformation ConvertIwd(
            System.EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler, CDtBinderFile i_binderFile)
        {
            // Created before the try so the finally block can set Result and BinderFile on every
            // exit path.
            CDtIwdConvertInformation convertInformation = new CDtIwdConvertInformation();
            DtOpenIwdResult retOpenIwdResult = DtOpenIwdResult.None;
            CDtEDocFile eDocFile = null;
            // These two flags let the finally block undo only the steps that actually completed.
            bool isCreateVariableTemporaryFolder = false;
            bool isOpenedEDocFile = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_openIwdEventHandler, "CDtBinderFile");

                // Stored before the handler check, so the binder is reported back even when the
                // handler is null.
                m_binderFile = i_binderFile;

                //引数の監査.
                if (null == i_openIwdEventHandler)
                {
                    // This exception is caught by the general Exception handler below, so a null
                    // handler is logged and turned into EDOC_ERRROR rather than reaching the
                    // caller.
                    ArgumentNullException eArgNullException = new ArgumentNullException("i_openIwdEventHandler");
                    CDtDefines.LOGGER.LogError("{0}, InnerException", eArgNullException.Message, eArgNullException.InnerException);
                    throw eArgNullException;
                }


                // 入力ファイルのオープンのチェック
                retOpenIwdResult = canReadFile(m_filePath);
                // Any result other than Success is returned unchanged, and no temporary folder or
                // document is created.
                if (DtOpenIwdResult.Success == retOpenIwdResult)
                {
                    eDocFile = new CDtEDocFile();
                    // The flag is raised only after creation returns, so a failed creation is not
                    // followed by a delete in the finally block.
                    createVariableTemporaryFolder();
                    isCreateVariableTemporaryFolder = true;

                    CDtOpenIwdEventArgs openIwdEventArgs;

                    // The binder's IsAvailableVariable setting is passed to the eDoc open. A null
                    // binder fails here with an exception that becomes EDOC_ERRROR.
                    eDocFile.Open(m_filePath, m_binderFile.IsAvailableVariable);
                    isOpenedEDocFile = true;

                    // For an unsupported version the handler never receives START, and the result
                    // becomes VERSION_INVALID.
                    if (true == eDocFile.IsConvertSupportedVersion())
                    {
                        //Start dialog

                        openIwdEventArgs = new CDtOpenIwdEventArgs();
                        openIwdEventArgs.EventType = DtOpenIwdEventType.START;
                        i_openIwdEventHandler.Invoke(this, openIwdEventArgs);

                        // Raises the CreateAnnotationAuthorName event and replaces the binder's
                        // document with the exported iWD content.
                        CDtIwdAnnotationConvertResult annotationResult =
                            openDocument(eDocFile, i_openIwdEventHandler);

                        m_iwdUnSupportedInformation.SetAnnotationInformation(annotationResult);
                        string filePathOfEditInformation = eDocFile.GetEditInformationFilePath();
                        string filePathOfJournalIndex = eDocFile.GetAnnotationIndexFile();
                        string filePathOfJournalData = eDocFile.GetAnnotationDataFile();
                        // The three file paths come from the still-open eDoc, whose edit
                        // information and annotation index and data files are parsed into one
                        // CDtIwdInformation.
                        CDtIwdInformation iwdInformation= CDtIwdAnalyzer.Analyze(filePathOfEditInformation, filePathOfJournalIndex, filePathOfJournalData);

                        // The accessor wraps the same information object, and both are passed on
                        // to convertIwdInfroamtion.
                        CDtIwdInformationAccessor iwdInformationAccessor = new CDtIwdInformationAccessor(iwdInformation);

                        // create new chapter;
                        createNewChapter(iwdInformationAccessor);

                        // set variable value
                        convertVariableData(eDocFile, i_openIwdEventHandler);

                        //convert information;
                        convertIwdInfroamtion(iwdInformation, iwdInformationAccessor);

                        // Runs after all conversion steps, on the edit document's print settings.
                        CDtClearsNotUseAttribute.ClearsNotUseAttribute(m_binderFile.EditDocument.GetDocumentPrintSettings());

                        // Unsupported-feature details are written into convertInformation here;
                        // its Result is set later in the finally block.
                        scrutinizationUnSupportedInformationList(convertInformation, iwdInformationAccessor);
                    }
                    else
                    {
                        retOpenIwdResult = DtOpenIwdResult.VERSION_INVALID;
                    }
                }
            }
            catch (CDtEDocToolKitException edte)
            {
                CDtDefines.LOGGER.LogErrorException(edte);
                // eDoc error codes map to results: ABORTED gives EDOC_CANCEL,
                // OUT_OF_RANGE_VIRTUALPAPER gives INVALID_PRINT_SETTING, TOO_MANY_EDIT_PAGES gives
                // TOO_MANY_PAGES, and any other code gives EDOC_ERRROR.
                if (DtEDocErrorCode.ABORTED == edte.ErrorCode)
                {
                    retOpenIwdResult = DtOpenIwdResult.EDOC_CANCEL;
                }
                else if (DtEDocErrorCode.OUT_OF_RANGE_VIRTUALPAPER == edte.ErrorCode)
                {
                    //print setting Illegal
                    retOpenIwdResult = DtOpenIwdResult.INVALID_PRINT_SETTING;
                }
                else if (DtEDocErrorCode.TOO_MANY_EDIT_PAGES == edte.ErrorCode)
                {
                    //edit too many pages
                    retOpenIwdResult = DtOpenIwdResult.TOO_MANY_PAGES;
                }
                else
                {
                    retOpenIwdResult = DtOpenIwdResult.EDOC_ERRROR;
                }
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory and invalid-printer exceptions propagate to the caller. The
                // finally block still closes the eDoc and deletes the temporary folder, but the
                // caller receives no result object.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtInvalidPrinterException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including the ArgumentNullException above and failures in the
                // analysis or conversion steps, is reported only as EDOC_ERRROR.
                CDtDefines.LOGGER.LogErrorException(e);
                retOpenIwdResult = DtOpenIwdResult.EDOC_ERRROR;
            }
            finally
            {
                // Close runs only if Open succeeded, while Dispose runs whenever the object was
                // created. An eDoc whose Open threw is therefore still disposed.
                if (true == isOpenedEDocFile)
                {
                    eDocFile.Close();
                }

                if (null != eDocFile)
                {
                    eDocFile.Dispose();
                }

                // Runs after the eDoc is closed and disposed, so the eDoc no longer holds the
                // temporary folder.
                if (true == isCreateVariableTemporaryFolder)
                {
                    deleteTemporaryFolder();
                }

                // Set on every exit. If no exception occurs and the file is unreadable, this is
                // the unchanged canReadFile result.
                convertInformation.Result = retOpenIwdResult;
                convertInformation.BinderFile = m_binderFile;

                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", convertInformation);

            }
            return convertInformation;
        }

        /// <summary>
        /// Create temporary folder for Variable's convertion.
        /// </summary>
        private void createVariableTemporaryFolder()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // The base path is the local temp path for "BinderLib" with "BCN" appended. A new
                // instance folder is created under it, with "VariableIwd" beneath that.
                string tempProductPath = CIwAppEnvironment.GetLocalTempPath("BinderLib") + "\\" + "BCN";

                // The created folder is kept in m_instanceTemporaryFolder, which
                // deleteTemporaryFolder later removes as a whole, including the VariableIwd
                // subfolder.
                m_instanceTemporaryFolder = CDtTemporaryFolderCreater.Create(tempProductPath, "");
                m_variableIwdConvertFolder = m_instanceTemporaryFolder + "\\" + VARIABLE_IWD_CONVERT_TEMP_FOLDERNAME;
                // Directory.CreateDirectory does nothing if the folder already exists and creates
                // any missing parents.
                Directory.CreateDirectory(m_variableIwdConvertFolder);

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Delete temporary folder.
        /// </summary>
        private void deleteTemporaryFolder()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                //Delete temprary folder
                if (false == string.IsNullOrEmpty(m_instanceTemporaryFolder))
                {
                    CDtTemporaryFolderCreater.DeleteFolder(m_instanceTemporaryFolder);
                }

            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory is still rethrown, even though this method runs inside
                // ConvertIwd's finally block.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Other failures are swallowed because this runs inside ConvertIwd's finally
                // block, where a thrown exception would replace the result being returned.
                CDtDefines.LOGGER.LogErrorException(e);
                // ignore exception here.
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Open Iwd's document.
        /// </summary>
        /// <param name="i_eDocFile">EDoc file object already opened Iwd.</param>
        /// <param name="i_openIwdEventHandler">Event handler that responds to iWD opening.</param>
        /// <returns>Annotation conversion information.</returns>
        private CDtIwdAnnotationConvertResult openDocument(CDtEDocFile i_eDocFile,
            EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
        {
            // openDocument has no catch, so export or reopen failures surface in ConvertIwd's
            // handlers and become result codes there.
            CDtIwdAnnotationConvertResult retAnnotationInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", "CDtEDocFile", i_openIwdEventHandler);

                // The binder's document is closed before ExportDocument writes a new file to
                // m_binderFile.DocumentPath, and reopened afterwards.
                m_binderFile.Document.Close();

                String authorName = string.Empty;
                CDtOpenIwdEventArgs eventArgs = new CDtOpenIwdEventArgs();
                eventArgs.EventType = DtOpenIwdEventType.CreateAnnotationAuthorName;
                // The CreateAnnotationAuthorName event follows the START event raised by ConvertIwd.
                i_openIwdEventHandler.Invoke(this, eventArgs);
                // A handler that leaves AuthorName null gets a logged warning, and the export uses
                // an empty author name.
                if (eventArgs.AuthorName != null)
                {
                    authorName = eventArgs.AuthorName;
                }
                else
                {
                    CDtDefines.LOGGER.LogWarning("openIwdEventArgs.AuthorName is null");
                    authorName = string.Empty;
                }

                // The returned annotation result is what ConvertIwd passes to
                // SetAnnotationInformation.
                retAnnotationInformation =
                    i_eDocFile.ExportDocument(m_binderFile.DocumentPath, authorName);
                // The exported PDF is corrected on disk before the binder reopens it, so the
                // reopened document reflects the corrected file.
                CDtCorrectPdf.DoCorrect(m_binderFile.DocumentPath);
                m_binderFile.OpenDocument();

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retAnnotationInformation);
            }

            return retAnnotationInformation;
        }

        /// <summary>
        /// Create new chapter.
        /// </summary>
        /// <param name="i_iwdInformationAccessor">Iwd information accessor.</param>
        private void createNewChapter(CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", "CDtIwdInformationAccessor");
      
                // Chapters are inserted at indexes 0 to count-1 in order, and each one receives
                // its logical page count of new pages. For example, two chapters with 3 and 1
                // pages give pages (0,0) to (0,2) and (1,0).
                int chapterCount = i_iwdInformationAccessor.GetChapterCount();

                for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
                {
                    string chapterName = i_iwdInformationAccessor.GetChapterName(chapterIndex);
                    // Names over 128 characters are cut to their first 128; a 200-character name
                    // keeps characters 0 to 127. A null name would throw here.
                    if (CHAPTER_NAME_MAX_LEN < chapterName.Length)
                    {
                        chapterName = chapterName.Substring(0, CHAPTER_NAME_MAX_LEN);
                    }

                    m_binderFile.EditDocument.InsertNewChapter(chapterIndex, chapterName);
                    int pageCount = i_iwdInformationAccessor.GetLogPageCount(chapterIndex);
                    
                    for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                    {
                        // Pages are inserted at consecutive positions within the chapter just
                        // created, so the binder's page order matches the iWD's logical page
                        // order.
                        m_binderFile.EditDocument.InsertNewPage(new CDtTreePosition(chapterIndex, pageIndex));
                    }
                }

                // Reconstruct is called once after all chapter and page insertions rather than
                // after each one.
                m_binderFile.Reconstruct();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize conversion table.
        /// </summary>
        private void initializeConvertTable()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Called in this order: divide tables, then value tables, then simple tables, then
                // change-convert tables. The value tables are built before the simple tables,
                // which may reference them.
                initializeConvertDivideTable();
                initializeChangeConvertValueTable();
                initializeSimpleConvertTable();
                initializeChangeConvertTable();

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
