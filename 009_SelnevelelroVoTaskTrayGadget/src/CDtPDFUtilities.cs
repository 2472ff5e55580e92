/*
 * Turns one or more input files into a single PDF through CDtFileMaker and reports the outcome to
 * a task tray gadget window. ConvertDocument checks the request, picks a destination file on the
 * Desktop or in the given folder with a numbered name that avoids existing files, and passes the
 * work to convertToPDF. convertToPDF turns an optional CDtPDFSetting into compression, password,
 * PDF/A and image or OCR settings, and for a lone PDF input asks isPDFA whether that source was
 * PDF/A compliant. A timeout handler passed to the file maker asks the user whether to continue,
 * through a delegate stored by SetMessageDelegate and run on the owner window's dispatcher.
 * Exceptions are logged and returned in an OutputResult instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

using System.Drawing;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;

namespace Selnevel.elroVo.TaskTray.Gadget
{

    /// <summary>
    /// Holds a per-instance owner window and cancel delegate, used only by the timeout callback,
    /// while the conversion helpers themselves are static.
    /// </summary>
    public class CDtPDFUtilities
    {
        #region PDF

        /// <summary>
        /// Compared case-insensitively, so ".PDF" and ".pdf" inputs are treated alike.
        /// </summary>
        private const string PDF_EXTENSION = ".pdf";

        /// <summary>
        /// Window whose Dispatcher runs the cancel prompt; if it is null the timeout handler leaves
        /// the conversion's timeout decision untouched.
        /// </summary>
        private System.Windows.Window m_ownerWindow;
        /// <summary>
        /// Set through SetMessageDelegate; it must return a bool because makeTimeOutHandler casts
        /// the Invoke result to bool.
        /// </summary>
        private CancelConvertDelegate m_messageCancelConvertDelegate;

        /// <summary>
        /// Module id under which the shared static logger is obtained, so every instance writes to
        /// the same log.
        /// </summary>
        private const string s_moduleId = "GDT";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_ownerWindow">Owner Widndow of the progress dialog</param>
        public CDtPDFUtilities(System.Windows.Window i_ownerWindow)
        {
            // Only stored here; the window is first used when a timeout callback fires during
            // ConvertDocument.
            m_ownerWindow = i_ownerWindow;
        }

        /// <summary>
        /// Convert the specified files to PDF / PDFEx
        /// </summary>
        /// <param name="i_outputType">Output type</param>
        /// <param name="i_targetFiles">target files</param>
        /// <param name="i_outputLocation">output location</param>
        /// <param name="i_convertSetting">convert setting</param>
        /// <param name="i_isDialogShown">Whether confirm dialog has shown or not</param>
        /// <returns>result of output to PDF/PDF-EX</returns>        
       [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public OutputResult ConvertDocument(OutputType i_outputType, IList<string> i_targetFiles, string i_outputLoaction, object i_convertSetting, bool i_isDialogShown)
        {
            // OutputSettingData is set before anything can fail, so even a failed result carries
            // back the settings it was given.
            OutputResult ret = new OutputResult();
            ret.OutputSettingData = i_convertSetting;

            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_outputLoaction=[{0}], i_outputType=[{1}], i_isDialogShown=[{2}]",
                        i_outputLoaction, i_outputType.ToString(), i_isDialogShown);

                // Returns null, not a failed OutputResult, so callers must check for null; the
                // finally block still logs the function end.
                if (i_targetFiles == null || i_targetFiles.Count == 0)
                {
                    return null;
                }

                // Any other output type also yields null, so the branches below only ever see PDF
                // or PDFEx.
                if (i_outputType != OutputType.PDF && i_outputType != OutputType.PDFEx)
                {
                    return null;
                }

                // Copies the list into an array because CDtMakePdfSettings takes a string array.
                string[] targetFiles = new string[i_targetFiles.Count];
                for (int i = 0; i < i_targetFiles.Count; i++)
                {
                    targetFiles[i] = i_targetFiles[i];
                }

                //Set the default output path
                string outputPath = null;
                // A null or empty location falls back to the current user's Desktop folder.
                if (string.IsNullOrEmpty(i_outputLoaction))
                {
                    outputPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                }
                else
                {
                    outputPath = i_outputLoaction;
                }

                // Execute conversion
                string outputFilePath = null;

                // Bound to this instance so the callback can reach m_ownerWindow and the stored
                // cancel delegate.
                EventHandler<CDtTimeoutEventArgs> makeTimeOutHandler = new EventHandler<CDtTimeoutEventArgs>(this.makeTimeOutHandler);
                CDtMakeFileResult makeResult = null;
                bool isRemovedCompliantWithPdfA = false;
                if (i_outputType == OutputType.PDF || i_outputType == OutputType.PDFEx)
                {
                    // The output name comes from the first target only; for targets "a.docx" and
                    // "b.xlsx" and folder "E:\out" this gives "E:\out\a.pdf", or "E:\out\a
                    // (2).pdf" when that already exists.
                    outputFilePath = getNonDuplicateFilePath(outputPath + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(i_targetFiles[0]) + PDF_EXTENSION);
                    // PDFEx makes convertToPDF build detailed settings from i_convertSetting;
                    // plain PDF ignores the settings and uses defaults.
                    bool isFilePasswordMode = i_outputType == OutputType.PDFEx ? true : false; //Whether output with detail setting or not is shifted to convert settings data.
                    // The "as" cast gives null when the setting object is of any other type.
                    CDtPDFSetting convertData = i_convertSetting as CDtPDFSetting;
                    makeResult = convertToPDF(outputFilePath, targetFiles, convertData, isFilePasswordMode, ref isRemovedCompliantWithPdfA, makeTimeOutHandler);
                }

                // Success only when the file maker reports DtMakeFileResult.Success; the files it
                // could not import go back in ResultData.
                ret.IsSuccess = makeResult.MakeResult == DtMakeFileResult.Success ? true : false;
                ret.ResultData = makeResult.ErrorInputFiles;
                ret.OutputFilePath = outputFilePath;
                if (i_outputType == OutputType.PDF || i_outputType == OutputType.PDFEx)
                {
                    // Both flags are reported only for a single PDF input that converted
                    // successfully and only when no confirm dialog was shown; otherwise they keep
                    // their defaults.
                    if (targetFiles.Length == 1 && !string.IsNullOrEmpty(targetFiles[0]))
                    {
                        if (targetFiles[0].EndsWith(PDF_EXTENSION, StringComparison.OrdinalIgnoreCase) && makeResult.MakeResult == DtMakeFileResult.Success && !i_isDialogShown)
                        {
                            // The cast holds because convertToPDF always returns a
                            // CDtMakePdfResult.
                            ret.IsRemovedPdfReaderExtension = ((CDtMakePdfResult)makeResult).IsRemovedPdfReaderExtension;
                            ret.IsRemovedCompliantWithPdfA = isRemovedCompliantWithPdfA;
                        }
                    }
                }
            }
            catch (ArgumentException e)
            {
                // Every catch below records the failure the same way: log it, mark IsSuccess false
                // and keep the exception for the caller.
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException derives from IOException, so C# requires this handler to
                // appear before the IOException one.
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (IOException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (UnauthorizedAccessException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (OutOfMemoryException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (CDtDuplicateFileException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (CDtOverSPdfLimitPageSizeException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            catch (CDtPdfAException e)
            {
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
                // For PDF/A failures ResultData is replaced by the error codes as text instead of
                // the list of failed input files.
                string errorMsg = e.PdfAErrorInfo.ErrorCodesToString();
                ret.ResultData = errorMsg;
            }
            catch (Exception e)
            {
                // Catches everything else, so no exception leaves ConvertDocument.
                s_logger.LogErrorException(e);
                ret.IsSuccess = false;
                ret.InnerException = e;
            }
            finally
            {
                // Runs on every exit, including the early null returns.
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return ret;
        }

        /// <summary>
        /// Convert to PDF Document
        /// </summary>
        /// <param name="i_pdfFilePath">PDF file path</param>
        /// <param name="i_targetFiles">Target files</param>
        /// <param name="i_pdfSetting">PDF convertion setting</param>
        /// <param name="i_withDetailSetting">Whether output with detail setting or not</param>
        /// <param name="i_timeoutHandler">Callback function to receive communication cancellation notification</param>
        /// <param name="io_isRemovedCompliantWithPdfA">Is Removed Compliant With PDF/A</param>
        /// <returns>result of convertion</returns>
        private static CDtMakePdfResult convertToPDF(string i_pdfFilePath, string[] i_targetFiles, CDtPDFSetting i_pdfSetting, bool i_withDetailSetting, ref bool io_isRemovedCompliantWithPdfA, EventHandler<CDtTimeoutEventArgs> i_timeoutHandler)
        {
            // Stays null if the file maker throws, which is what the finally block then logs.
            CDtMakePdfResult makeResult = null;
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "");

                s_logger.LogComment(2U, "i_pdfFilePath=[{0}], i_withDetailSetting=[{1}]", i_pdfFilePath, i_withDetailSetting.ToString());
                s_logger.LogComment(2U, "i_pdfSetting=[{0}]", i_pdfSetting != null ? i_pdfSetting.ToString() : "null");


                // Logs each target path at level 2 before converting, to help trace failed inputs.
                if (i_targetFiles != null && i_targetFiles.Length > 0)
                {
                    for (int i = 0; i < i_targetFiles.Length; i++)
                    {
                        s_logger.LogComment(2U, "i_targetFiles=[{0}]", i_targetFiles[i]);
                    }
                }

                //when not convert while display dialog, ,send parameter by default value 
                if (i_withDetailSetting)
                {
                    //get CISMAパラメータ設定 called Compression
                    CDtPdfCompressionSettings compressionSettings = null;

                    // Value 2 selects FavorFileSize and 1 selects FavorImageQuality; any other
                    // value leaves compression null, passing no compression settings.
                    if (2 == i_pdfSetting.SelectedCompressionSettings)
                    {
                        compressionSettings = CDtPdfCompressionSettings.FavorFileSize;
                    }
                    else if (1 == i_pdfSetting.SelectedCompressionSettings)
                    {
                        compressionSettings = CDtPdfCompressionSettings.FavorImageQuality;
                    }
                    else
                    {
                        compressionSettings = null;
                    }

                    //get セキュリティ called Password
                    CDtPdfPasswordSettings passwordSettings = null;

                    // Password settings exist only when RequirePassword is set; otherwise
                    // PasswordSettings stays null.
                    if (i_pdfSetting.RequirePassword == true)
                    {
                        passwordSettings = new CDtPdfPasswordSettings();
                        // The compatibility index is cast straight to the encryption level, so
                        // both must keep the same numbering.
                        passwordSettings.EncryptionLevel = (DtPdfEncryptionLevel)i_pdfSetting.SelectedCompatibility;

                        if (i_pdfSetting.RequireOpenDocumentPassword == true)
                        {
                            // The user (open) password is applied only when an open password is
                            // required.
                            passwordSettings.UserPassword = i_pdfSetting.OpenDocumentPassword;
                        }

                        if (i_pdfSetting.RequireEditDocumentPassword == true)
                        {
                            // Print, edit and copy permissions and the owner password are all set
                            // together, only when an edit password is required.
                            passwordSettings.PrintPermission = (DtPdfPrintPermission)i_pdfSetting.SelectedPrintingAllowed;
                            passwordSettings.EditPermission = (DtPdfEditPermission)i_pdfSetting.SelectedChangeAllowed;
                            passwordSettings.ContentsCopyPermission = (DtPdfContentsCopyPermission)i_pdfSetting.SelectedCopyContents;
                            passwordSettings.OwnerPassword = i_pdfSetting.EditDocumentPassword;
                        }
                    }

                    //set creation setting for DocumentModel
                    CDtPdfCreationSettings creationSettigns = new CDtPdfCreationSettings();
                    creationSettigns.CompressionSettings = compressionSettings;
                    creationSettigns.PasswordSettings = passwordSettings;
                    creationSettigns.IsLinearized = i_pdfSetting.IsLinearized;
                    creationSettigns.IsUnembeddedFont = i_pdfSetting.IsUnembeddedFont;
                    // Carries the requested PDF/A version; DtPdfAVersion.None here also lets the
                    // later source PDF/A check run.
                    creationSettigns.PdfAVersion = i_pdfSetting.ConvertPdfAVersion;

                    // Stays an empty Size when no import paper is configured; otherwise it takes
                    // the import paper's width and height.
                    Size reduceLargePaperSize = new Size();
                    if (CDtOutputSystemSettingsManager.ImportPaper != null)
                    {
                        reduceLargePaperSize = new Size(CDtOutputSystemSettingsManager.ImportPaper.Width, CDtOutputSystemSettingsManager.ImportPaper.Height);
                    }

                    //get Image化PDF設定 in use   
                    if (i_pdfSetting.IsConvertImagedPdf && i_pdfSetting.IsTextRecognize && i_pdfSetting.SelectedOCRLanguage != 0)
                    {
                        // Builds the imaged PDF settings with the selected color mode, the
                        // resolution converted to double, and a one-item list holding the selected
                        // OCR language.
                        CDtImagePdfCreationSettings imagePdfCreationSettings = new CDtImagePdfCreationSettings((DtImageColorMode)i_pdfSetting.ImagedSelectedColor,
                             System.Convert.ToDouble(i_pdfSetting.ImagedSelectedResolution), true,
                             new List<DtOCRLanguage>()
                             { (DtOCRLanguage)i_pdfSetting.SelectedOCRLanguage},
                             i_pdfSetting.IsOrientationCorrection, i_pdfSetting.IsSkewCorrection);

                        //call documentModel api with ImagedPdfCreationSetting
                        makeResult = CDtFileMaker.MakePdf(new CDtMakePdfSettings(i_pdfFilePath, i_targetFiles, i_timeoutHandler)
                        {
                            PdfCreationSettings = creationSettigns,
                            ImagePdfCreationSettings = imagePdfCreationSettings,
                            AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(DtAnnotationSettingsLoadMode.Gadget),
                            ReduceLargePaperSize = reduceLargePaperSize
                        });
                    }
                    else
                    {
                        // Without OCR the imaged PDF settings exist only if IsConvertImagedPdf is
                        // set, and use the shorter constructor with no language list.
                        CDtImagePdfCreationSettings imagePdfCreationSettings = null;
                        if (i_pdfSetting.IsConvertImagedPdf)
                        {
                            imagePdfCreationSettings = new CDtImagePdfCreationSettings((DtImageColorMode)i_pdfSetting.ImagedSelectedColor,
                            System.Convert.ToDouble(i_pdfSetting.ImagedSelectedResolution), true);
                        }

                        //call documentModel api with ImagedPdfCreationSetting
                        makeResult = CDtFileMaker.MakePdf(new CDtMakePdfSettings(i_pdfFilePath, i_targetFiles, i_timeoutHandler)
                        {
                            PdfCreationSettings = creationSettigns,
                            ImagePdfCreationSettings = imagePdfCreationSettings,
                            AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(DtAnnotationSettingsLoadMode.Gadget),
                            ReduceLargePaperSize = reduceLargePaperSize
                        });
                    }
                }
                else
                {
                    // The non-detail path uses the same paper-size rule as the detailed path.
                    Size reduceLargePaperSize = new Size();
                    if (CDtOutputSystemSettingsManager.ImportPaper != null)
                    {
                        reduceLargePaperSize = new Size(CDtOutputSystemSettingsManager.ImportPaper.Width, CDtOutputSystemSettingsManager.ImportPaper.Height);
                    }

                    // Both creation settings are null here, so plain PDF output gets the file
                    // maker's own defaults.
                    makeResult = CDtFileMaker.MakePdf(new CDtMakePdfSettings(i_pdfFilePath, i_targetFiles, i_timeoutHandler)
                    {
                        PdfCreationSettings = null,
                        ImagePdfCreationSettings = null,
                        AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(DtAnnotationSettingsLoadMode.Gadget),
                        ReduceLargePaperSize = reduceLargePaperSize
                    });
                }

                // The PDF/A check runs only for a single input that is a PDF and only after a
                // successful conversion.
                if (i_targetFiles.Length == 1)
                {
                    if (!string.IsNullOrEmpty(i_targetFiles[0]))
                    {
                        if (i_targetFiles[0].EndsWith(PDF_EXTENSION, StringComparison.OrdinalIgnoreCase) && makeResult != null && makeResult.MakeResult == DtMakeFileResult.Success)
                        {
                            // Checked only when no PDF/A output was requested; the flag is then
                            // true if the source PDF itself is PDF/A compliant, and otherwise it
                            // keeps the caller's false.
                            if (i_pdfSetting == null || i_pdfSetting.ConvertPdfAVersion == DtPdfAVersion.None)
                            {
                                io_isRemovedCompliantWithPdfA = isPDFA(i_targetFiles[0]);
                            }
                        }
                    }
                }

                // Logs each input file the maker reported as failed, writing "null" for null
                // entries.
                if (makeResult != null && makeResult.ErrorInputFiles != null && makeResult.ErrorInputFiles.Count > 0)
                {
                    foreach (CDtImportFile inputFile in makeResult.ErrorInputFiles)
                    {
                        s_logger.LogComment(2U, "[ConvertToPDF] ErrorInputFile=[{0}]", inputFile != null ? inputFile.ToString() : "null");
                    }
                }

                return makeResult;
            }
            finally
            {
                // Logs the result and flag on both normal return and exception.
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "makeResult=[{0}], io_isRemovedCompliantWithPdfA=[{1}]", makeResult, io_isRemovedCompliantWithPdfA);
            }
        }

        /// <summary>
        /// Get the file path after adding sequence number
        /// </summary>
        /// <param name="destinationFile">fulle path of the file to convert</param>
        /// <returns>A file path which was appended sequence number when there is a file with original file name</returns>
        private static string getNonDuplicateFilePath(string destinationFile)
        {
            // If the requested path is free it is returned unchanged.
            string newDestinationFile = destinationFile;
            // Numbering starts at 2, so the first alternative is "name (2).pdf".
            int calledCounter = 2;
            string fileNameWithExtension = Path.GetFileName(destinationFile);
            string directoryOnly = Path.GetDirectoryName(destinationFile);
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileNameWithExtension);
            string extensionOnly = Path.GetExtension(fileNameWithExtension);
            // Builds "name (2).pdf", "name (3).pdf" and so on in the same folder until a path that
            // does not exist is found; for "C:\out\report.pdf" with "report.pdf" and "report
            // (2).pdf" present, the result is "C:\out\report (3).pdf".
            if (File.Exists(destinationFile))
            {
                do
                {
                    newDestinationFile = string.Format(Thread.CurrentThread.CurrentCulture,
                        "{0}{1}{2} ({3}){4}",
                        directoryOnly,
                        Path.DirectorySeparatorChar,
                        fileNameWithoutExt,
                        calledCounter,
                        extensionOnly);
                    calledCounter++;
                } while (File.Exists(newDestinationFile));
            }
            return newDestinationFile;
        }

        /// <summary>
        /// Opens the file in a desktop document model to read its PDF/A compliance, and returns
        /// false if it cannot be read.
        /// </summary>
        private static bool isPDFA(string i_filePath)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_filePath=[{0}]", i_filePath);

            // Stays false if every attempt fails.
            bool isPdfa = false;

            // It may use network drive, therefore retry if error REnd (locked) occurs.
            int retryCount = 5;
            // Up to five attempts with a 100 ms sleep after each locked failure, so at most about
            // half a second of waiting.
            int interval = 100;
            for (int i = 0; i < retryCount; i++)
            {
                try
                {
                    // The using block disposes the model even if Open or the compliance check
                    // throws.
                    using (CDtDesktopDocumentModel model = new CDtDesktopDocumentModel())
                    {
                        model.Open(i_filePath, null);
                        isPdfa = model.IsCompliantWithPdfA();

                        // Close is called only while the model is open.
                        if (model.IsOpen)
                        {
                            model.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    s_logger.LogErrorException(ex);

                    // Only the exact CDtFileLockedException type retries; subclasses and any other
                    // exception fall through to the break and stop retrying.
                    if (ex.GetType() == typeof(CDtFileLockedException))
                    {
                        Thread.Sleep(interval);
                        s_logger.LogComment(2U, "FileLocked. Sleep retry-count={0} : method={1} : ex={2} : message={3}",
                            i + 1, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                        continue;
                    }
                }

                // Reached after a success or a non-lock error, ending the loop early.
                break;
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "isPdfa=[{0}]", isPdfa);

            return isPdfa;
        }

        /// <summary>
        /// Must be called before ConvertDocument for the timeout prompt to appear; without a
        /// delegate, timeouts are left to the file maker's default handling.
        /// </summary>
        public void SetMessageDelegate(CancelConvertDelegate i_messageCancelConvertDelegate)
        {
            // Replaces any delegate set earlier, and one delegate serves all later conversions.
            m_messageCancelConvertDelegate = i_messageCancelConvertDelegate;
        }

        /// <summary>
        /// Callback function to receive communication cancellation notification
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">CDtTimeoutEventArgs class object</param>        
        private void makeTimeOutHandler(object sender, CDtTimeoutEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "");

                // With no window or delegate it returns without setting TimeoutPostProcessing, so
                // the event args keep whatever value they already had.
                if (m_ownerWindow == null || m_messageCancelConvertDelegate == null)
                {
                    return;
                }

                // Dispatcher.Invoke runs the delegate on the window's dispatcher thread and waits
                // for its answer; false cancels the conversion and true lets it continue.
                if (!(bool)m_ownerWindow.Dispatcher.Invoke(m_messageCancelConvertDelegate))
                {
                    s_logger.LogComment(65535U, "cancel document convertion.");
                    // Cancel is written back into the event args, through which the file maker
                    // receives the decision.
                    e.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                }
                else
                {
                    s_logger.LogComment(65535U, "continue document convertion.");
                    e.TimeoutPostProcessing = DtTimeoutPostProcessing.Continue;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Is valid extension or not.
        /// </summary>
        /// <param name="i_targetPath">target path</param>
        /// <param name="i_extension">exetension</param>
        /// <returns>true:valid,  false:invalid</returns>
        private static bool isExtension(string i_targetPath, string i_extension)
        {
            // Compares the path's extension, including its dot, with i_extension
            // case-insensitively; "a\b.PDF" against ".pdf" gives true.
            try
            {
                string extension = Path.GetExtension(i_targetPath);
                // A path with no extension fails any non-empty expected extension, while an empty
                // expected extension matches it.
                if (string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(i_extension))
                {
                    return false;
                }
                if (!extension.Equals(i_extension, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                return true;
            }
            catch (ArgumentException ex)
            {
                // An invalid path makes Path.GetExtension throw ArgumentException, which is logged
                // and treated as no match.
                s_logger.LogErrorException(ex);
                return false;
            }
        }
        #endregion
    }
}
