/*
 * Converts one document from a hot folder into a PDF and reports the outcome as a CDtExecuteResult
 * of OK, Skip, Retry or NG; NG and Retry results carry a hex error code. Execute hands the
 * metadata to executePDFConvert, which runs checks in a fixed order and returns at the first one
 * that skips or fails: convert type, target type, source path, PDF extension, destination path,
 * .iwb extension and file existence. Only after every check passes does convertToPDF work out the
 * output path, call CDtFileMaker.MakePdf and then run updateMetaDataFile so the metadata names the
 * new PDF. If that update reports NG, convertToPDF deletes the PDF again. handleMakePDFError turns
 * the converter's per-file import result into a code, and makePdfTimeOutHandler cancels a
 * conversion that times out. One CDtExecuteMetaData object is read and updated throughout and is
 * attached to the returned result.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.HotFolder.Unit.PDFConvert
{
  /// <summary>
  ///Executor clas of PDF convert.
  /// </summary>
  public class CDtPDFConvertExecutor : IDtExecutor
  {

    #region Declarations
    /// <summary>
    /// Logger.
    /// </summary>
    internal static CIwLogger s_logger =  CIwLogManager.GetLogger("H02");
    /// <summary>
    /// Non-target extention
    /// </summary>
    private const string NON_TARGET_EXTENSION1 = ".iwb";
    /// <summary>
    /// PDF Extention
    /// </summary>
    private const string PDF_EXTENSION = ".pdf";
    #endregion  (Declarations)

    #region Methods
    /// <summary>
    /// Execute .
    /// </summary>
    /// <param name="i_executeMetaData">Meta data for executing</param>
    /// <param name="i_mode">Execute mode.</param>
    /// <returns>CDtExecuteResult.</returns>
    [SecurityCritical]
    public CDtExecuteResult Execute(CDtExecuteMetaData i_executeMetaData, ExecuteTypes i_mode)
    {
      // Public entry point of the executor. It only wraps executePDFConvert with start and end log
      // entries, and it builds each entry's name from the declaring type and method found by
      // reflection.
      s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, new object[] { "" });
      CDtExecuteResult executeResultInfo = null;

      // No result is built here: whatever executePDFConvert returns, including Skip and NG
      // results, is passed straight back to the caller.
      executeResultInfo = executePDFConvert(i_executeMetaData);

      s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, new object[] { "" });

      return executeResultInfo;
    }

    /// <summary>
    /// Execute PDF convert
    /// </summary>
    /// <param name="i_inputMetaData">Meta data for executing</param>
    /// <returns>CDtExecuteResult</returns>
    private static CDtExecuteResult executePDFConvert(CDtExecuteMetaData i_inputMetaData)
    {
      // Each check below returns as soon as it fails or skips, so a file that would fail several
      // checks reports only the first. For example, a .pdf source is skipped before any
      // destination path is looked at.
      s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

      // result stays null until a check fails or convertToPDF returns, and every path out of the
      // method assigns it before returning.
      CDtExecuteResult result = null;
      string extension;
      string inputFileName;

      // [PDF Convert Condition check]
      // check if the PdfConvertCondition condition is True or False
      if (i_inputMetaData.ConvertType != DtConvertType.PdfPre)
      {
        // A document not marked for PdfPre conversion is not treated as an error. The result is
        // Skip, and the metadata is passed on with its destination path cleared, so no output file
        // is reported for it.
        result = new CDtExecuteResult();
        result.Result = ResultKinds.Skip;
        result.ExecutingMetaData = i_inputMetaData;
        result.ExecutingMetaData.DestinationFilePath = null;

        return result;
      }

      // [TargetType Check]
      // For PDF Convert, only Metadata is accepted as TargetType.
      if (i_inputMetaData.TargetType != DtTargetTypes.FILEPATH )
      {
        //Error meg stacking: TargetType Error
        s_logger.LogError("TargetType={0}", i_inputMetaData.TargetType);

        // Only FILEPATH targets can be converted. Any other target type is rejected with code
        // 0x02000001, and the offending value goes into both the log and the message.
        var errorMessage = string.Format(CultureInfo.CurrentCulture, "Invalid TargetType:{0}", i_inputMetaData.TargetType);
        result = new CDtExecuteResult();
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000001", errorMessage, ""));
        result.Result = ResultKinds.NG;
        // PreProcessError marks failures found before conversion starts; every error set later, in
        // convertToPDF and handleMakePDFError, uses ExecutorError instead.
        result.ErrorType = DtErrorType.PreProcessError;
        result.ExecutingMetaData = i_inputMetaData;
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
        return result;
      }

      // [File path format Check]
      // Check if an input file path is empty or has information of a URI, an input file is discarded as "Error." 
      if (!CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_inputMetaData.SourceFilePath))
      {
        //Error meg stacking: File path Error 
        s_logger.LogComment(15u, "srcFile={0}", i_inputMetaData.SourceFilePath);

        // ValidatePathAndUriFormat decides what counts as a usable path. A source it rejects ends
        // processing with code 0x02000002 before the file system is touched.
        var errorMessage = string.Format(CultureInfo.CurrentCulture, "Invalid document file path.  Document file path:{0}", i_inputMetaData.SourceFilePath);
        result = new CDtExecuteResult();
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000002", errorMessage, ""));
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.PreProcessError;
        result.ExecutingMetaData = i_inputMetaData;
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
        return result;
      }

      // [Skip PDF file Check]
      // When input file path is PDF file, this pdf convert executor is skip's converting pdf.
      extension = Path.GetExtension(i_inputMetaData.SourceFilePath);
      // Path.GetExtension returns the last suffix including its dot, so C:\in\Scan.PDF gives .PDF.
      // That matches here because the comparison ignores case, and the file is skipped with no
      // destination because it is already a PDF.
      if(!string.IsNullOrEmpty(extension) && extension.Equals(PDF_EXTENSION,StringComparison.OrdinalIgnoreCase))
      {
        s_logger.LogComment(65535u, "Skip PDF convert. Document file is PDF format.   Document File Path:{0}", i_inputMetaData.SourceFilePath);
        result = new CDtExecuteResult();
        result.Result = ResultKinds.Skip;
        result.ExecutingMetaData = i_inputMetaData;
        result.ExecutingMetaData.DestinationFilePath = null;

        return result;
      }

      // Destination paths are validated only for the two types that carry one: SpecifiedFile
      // checks DestinationFilePath and SpecifiedFolder checks DestinationFolderPath. CurrentFolder
      // and All derive the output from the source path inside convertToPDF, so nothing is checked
      // for them here.
      if(i_inputMetaData.DestinationType == DtDestinationTypes.SpecifiedFile)
      {
        if(!CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_inputMetaData.DestinationFilePath))
        {
          s_logger.LogComment(15u,"dstFile={0}",i_inputMetaData.DestinationFilePath);

          var errorMessage = string.Format(CultureInfo.CurrentCulture, "Invalid destination path.   Destination path:{0}", i_inputMetaData.DestinationFilePath);
          result = new CDtExecuteResult();
          result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000003", errorMessage, ""));
          result.Result = ResultKinds.NG;
          result.ErrorType = DtErrorType.PreProcessError;
          result.ExecutingMetaData = i_inputMetaData;
          s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
          return result;
        }

      }

      else if(i_inputMetaData.DestinationType == DtDestinationTypes.SpecifiedFolder)
      {
        // Same check as for SpecifiedFile, but on the folder, because convertToPDF later joins the
        // source's base name onto this folder. Both destination failures share code 0x02000003.
        if(!CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_inputMetaData.DestinationFolderPath))
        { 
          s_logger.LogComment(15u,"dstFolder={0}",i_inputMetaData.DestinationFolderPath);

          var errorMessage = string.Format(CultureInfo.CurrentCulture, "Invalid destination path.   Destination path:{0}", i_inputMetaData.DestinationFolderPath);
          result = new CDtExecuteResult();
          result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000003", errorMessage, ""));
          result.Result = ResultKinds.NG;
          result.ErrorType = DtErrorType.PreProcessError;
          result.ExecutingMetaData = i_inputMetaData;
          s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
          return result;
        }
      }

      // [Invalid File extension Check]
      // An input file of .iwb format is discarded as "Error".
      inputFileName = Path.GetExtension(i_inputMetaData.SourceFilePath);
      // inputFileName holds the extension, not a name. It is compared without case against
      // NON_TARGET_EXTENSION1, so .iwb and .IWB are both rejected with code 0x02000004.
      if (inputFileName.Equals(NON_TARGET_EXTENSION1, StringComparison.OrdinalIgnoreCase))
      {
        s_logger.LogError("Invalid fileExtension:{0}", inputFileName);

        var errorMessage = string.Format(CultureInfo.CurrentCulture, "Document file is .iwb format.  Document file path:{0}", i_inputMetaData.SourceFilePath);
        result = new CDtExecuteResult();
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000004", errorMessage, ""));
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.PreProcessError;
        result.ExecutingMetaData = i_inputMetaData;
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
        return result;
      }


      // [Existence Check]
      // if the input file is not exist on the server, then this file will be discarded as "Error".
      if (!File.Exists(i_inputMetaData.SourceFilePath))
      {
        //Error Meg Stacking : File Existence check error
        s_logger.LogComment(15u, "File Not Found :{0}", i_inputMetaData.SourceFilePath);

        // The existence check runs last, so only a source that passed every earlier check reaches
        // the disk lookup. A missing file fails with 0x02000005.
        var errorMessage = string.Format(CultureInfo.CurrentCulture, "Document file is not found.  Document file path:{0}", i_inputMetaData.SourceFilePath);
        result = new CDtExecuteResult();
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000005", errorMessage, ""));
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.PreProcessError;
        result.ExecutingMetaData = i_inputMetaData;
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
        return result;
      }

      // Everything from here on is handled inside convertToPDF, including exceptions thrown by the
      // converter or the metadata save. convertToPDF returns a result with the metadata attached
      // for any exception derived from Exception.
      result = convertToPDF(i_inputMetaData);

      s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      return result;
    }

    /// <summary>
    /// Builds the output path, runs the conversion and maps its outcome. result is created up front
    /// so the catch blocks can fill it in, and ExecutingMetaData is set after the finally block, so
    /// caught exceptions return it too.
    /// </summary>
    private static CDtExecuteResult convertToPDF(CDtExecuteMetaData i_executeMetaData)
    {
      CDtExecuteResult result = new CDtExecuteResult();

      try
      {
        s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
        "sourceFilePath:{0}, destinationType{1}, destFilePath:{2}, destFolderPath{3}",i_executeMetaData.SourceFilePath,i_executeMetaData.DestinationType,
        i_executeMetaData.DestinationFilePath, i_executeMetaData.DestinationFolderPath);

        string dstFilePath = null;
        // CurrentFolder and All both place the PDF beside the source with the same base name:
        // C:\in\report.docx becomes C:\in\report.pdf.
        if(i_executeMetaData.DestinationType == DtDestinationTypes.CurrentFolder || i_executeMetaData.DestinationType == DtDestinationTypes.All)
        {
          dstFilePath = Path.GetDirectoryName(i_executeMetaData.SourceFilePath)+Path.DirectorySeparatorChar+ 
                                   Path.GetFileNameWithoutExtension(i_executeMetaData.SourceFilePath)+PDF_EXTENSION;
        }
        else if(i_executeMetaData.DestinationType == DtDestinationTypes.SpecifiedFolder)
        {
          // SpecifiedFolder keeps the source's base name but uses the configured folder: folder
          // D:\out with source C:\in\report.docx gives D:\out\report.pdf.
          dstFilePath = i_executeMetaData.DestinationFolderPath + Path.DirectorySeparatorChar +
                                            Path.GetFileNameWithoutExtension(i_executeMetaData.SourceFilePath)+PDF_EXTENSION;
        }
        else if (i_executeMetaData.DestinationType == DtDestinationTypes.SpecifiedFile)
        {
          // SpecifiedFile uses the configured path exactly as given, extension included. Any
          // destination type other than these four leaves dstFilePath null.
          dstFilePath = i_executeMetaData.DestinationFilePath;
        }

        // The handler travels inside the make settings so the converter can call it when a
        // conversion runs past its time limit.
        EventHandler<CDtTimeoutEventArgs> timeOutHandler = new EventHandler<CDtTimeoutEventArgs>(makePdfTimeOutHandler);
        // MakePdf takes an array of sources, and only one entry is passed. That is why the failure
        // branch below reads only the first entry of ErrorInputFiles.
        string[] srcFilePaths = new string[1];
        srcFilePaths[0] = i_executeMetaData.SourceFilePath;
        // The PDF is written to the path returned by GetNonDuplicateFilePath, which may differ
        // from dstFilePath. That returned path, not the planned one, is the one reported, deleted
        // or named in errors later.
        string nonDupDstFilePath = CDtHotFolderUnitUtility.GetNonDuplicateFilePath(dstFilePath);
        // new Size() is 0 by 0. It is replaced only when the output system settings define an
        // import paper, whose width and height are copied into it.
        Size reductionPaperSize = new Size();
        if(CDtOutputSystemSettingsManager.ImportPaper != null)
        {
          reductionPaperSize = new Size(CDtOutputSystemSettingsManager.ImportPaper.Width,CDtOutputSystemSettingsManager.ImportPaper.Height);
        }
        // PdfCreationSettings is left null. The annotation author name is read from the annotation
        // system settings at the moment of each call, not cached.
        CDtMakePdfResult makePdfResult = CDtFileMaker.MakePdf(new CDtMakePdfSettings(nonDupDstFilePath, srcFilePaths, timeOutHandler)
        {
          PdfCreationSettings = null,
          AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(),
          ReduceLargePaperSize = reductionPaperSize
        });

        // After this, dstFilePath equals the path actually written, so the metadata update, the
        // rollback delete and the logs all refer to the same file.
        if(dstFilePath != nonDupDstFilePath)
        {
          dstFilePath = nonDupDstFilePath;
        }

        // Success requires both an overall Success result and an empty ErrorInputFiles list. A
        // Success that still lists a failed input falls through to the next branch instead.
        if(DtMakeFileResult.Success.Equals(makePdfResult.MakeResult)&& makePdfResult.ErrorInputFiles.Count == 0)   // successful case
        {
          i_executeMetaData.DestinationFilePath = dstFilePath;
          // DestinationFilePath must be set before updateMetaDataFile runs, because that method
          // derives the new document name and relative path from it.
          CDtResult updateResult = updateMetaDataFile(i_executeMetaData);
          // Only an NG update undoes the conversion. Any other Result value from
          // updateMetaDataFile counts as success.
          if(updateResult.Result == ResultKinds.NG)
          {
            result.Result = ResultKinds.NG;
            // The update's own error code is reused, and its message is prefixed to say the PDF
            // itself was made. Each catch in updateMetaDataFile that sets NG also adds an error
            // entry, and index 0 reads that entry.
            if(null != updateResult.ErrorInfoCollection[0])
            {
              string errorMessage = "PDF convert has been done, but failed to update Meta Data file.  " + updateResult.ErrorInfoCollection[0].ErrorString;
              result.ErrorType = DtErrorType.ExecutorError;
              result.AddToErrorInfoCollection(new CDtErrorInfo(updateResult.ErrorInfoCollection[0].Code,errorMessage, ""));
              s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
            }
            // Clearing the destination and deleting the new PDF keeps a failed update from leaving
            // a PDF that the metadata does not point to. A failed delete is only logged, and the
            // result stays NG either way.
            i_executeMetaData.DestinationFilePath = null;
            CDtResult deleteResult = CDtHotFolderUnitUtility.ExecuteDeleteFile(dstFilePath);
            if(deleteResult.Result ==  ResultKinds.NG)
            {
              string deleteFileResultDetailMessage = null;
              if(null != deleteResult.ErrorInfoCollection[0])
              {
                deleteFileResultDetailMessage =deleteResult.ErrorInfoCollection[0].ErrorString;
              }
              s_logger.LogComment(65535u, "Failed delete pdf file. {0} delete file path:{1}", deleteFileResultDetailMessage, dstFilePath);
            }
          }
          else
          {
            // The source is added to the disposal files only here, after both the PDF and the
            // metadata update have succeeded, so a failed run keeps its source out of that list.
            result.Result = ResultKinds.OK;
            result.AddToDisposalFiles(i_executeMetaData.SourceFilePath);

          }
        }
        else if(makePdfResult.ErrorInputFiles.Count > 0)  // failed case
        {
          // Only the first failed input is examined, which covers the single source passed in. Its
          // import result selects the error code and whether the result is NG or Retry.
          handleMakePDFError(makePdfResult.ErrorInputFiles[0].Result, result, nonDupDstFilePath);
        }
        else
        {
          // Reached when MakeResult is not Success yet no input is listed as failed. The overall
          // MakeResult goes into the message under the general code 0x0200001F.
          var errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file path:{0} DtMakeFileResult:{1} ", nonDupDstFilePath, makePdfResult.MakeResult);
          result.Result = ResultKinds.NG;
          result.ErrorType = DtErrorType.ExecutorError;
          result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001F",errorMessage, ""));
          s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
        }
      }

      catch (IOException ioE)
      {
        // Exceptions from building the path, converting or updating the metadata land in these
        // catches. The IOException, OutOfMemoryException and general handlers all use 0x0200001F,
        // and unlike handleMakePDFError their messages name the source file.
        s_logger.LogComment(15u, "srcFile={0},dstFile={1}", i_executeMetaData.SourceFilePath, i_executeMetaData.DestinationFilePath);
        s_logger.LogErrorException(ioE);

        var errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file path:{0} Detail:{1} ",i_executeMetaData.SourceFilePath,ioE.Message);
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.ExecutorError;
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001F",errorMessage, ""));
      }
      catch (UnauthorizedAccessException unauthE)
      {
        // Access errors get 0x02000014, the same code handleMakePDFError gives
        // FailureUnauthorizedAccessError, so both routes report access problems alike.
        s_logger.LogComment(15u, "srcFile={0},dstFile={1}", i_executeMetaData.SourceFilePath, i_executeMetaData.DestinationFilePath);

        var errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Unauthorized access error occured.  Document file path:{0} Detail:{1} ",i_executeMetaData.SourceFilePath,unauthE.Message);
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.ExecutorError;
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000014",errorMessage, ""));

      }
            catch (OutOfMemoryException oom)
      {
        s_logger.LogComment(15u, "srcFile={0},dstFile={1}", i_executeMetaData.SourceFilePath, i_executeMetaData.DestinationFilePath);
        s_logger.LogErrorException(oom);
        var errorMessage = string.Format(CultureInfo.CurrentCulture, "PDF convert is failed. Document file path:{0} Detail:{1} ", i_executeMetaData.SourceFilePath, oom.Message);
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.ExecutorError;
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001F", errorMessage, ""));
      }
      catch (Exception e)
      {
        s_logger.LogComment(15u, "srcFile={0},dstFile={1}", i_executeMetaData.SourceFilePath, i_executeMetaData.DestinationFilePath);
        s_logger.LogErrorException(e);

        var errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file path:{0} Detail:{1} ",i_executeMetaData.SourceFilePath,e.Message);
        result.Result = ResultKinds.NG;
        result.ErrorType = DtErrorType.ExecutorError;
        result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001F",errorMessage, ""));
      }
      finally
      {
        // Runs on every exit from the try. The end log therefore shows the final destination: the
        // PDF path on success, or null after a failed metadata update.
        s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
        "sourceFilePath:{0}, destinationType{1}, destFilePath:{2}, destFolderPath{3}", 
        i_executeMetaData.SourceFilePath,i_executeMetaData.DestinationType,
        i_executeMetaData.DestinationFilePath,i_executeMetaData.DestinationFolderPath);
      }
      result.ExecutingMetaData = i_executeMetaData;
      return result;
    }

    /// <summary>
    /// Handles make pdf error in iW component.
    /// </summary>
    /// <param name="importResult">DtImportResult</param>
    /// <param name="i_result">TCDtExecuteResult returns</param>
    /// <param name="i_pdfFilePath">PDF file path</param>
    private static void handleMakePDFError(DtImportResult importResult, CDtExecuteResult i_result, string i_pdfFilePath)
    {
      // Maps each listed DtImportResult to its own code from 0x02000010 to 0x0200001E, and any
      // other value to 0x0200001F. Every branch sets ExecutorError and logs its message.
      // i_pdfFilePath is the output path, so messages labelled Document file path show the PDF
      // being made, not the source.
      string errorMessage;
      if (importResult == DtImportResult.ERROR_FILE_NOT_FOUND)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. File not Found.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000010",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.CANCELED)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is canceled.  Document file path:{0}  DtImportResult:{1} ", i_pdfFilePath,importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000011",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Password is need.  Document file path:{0}  DtImportResult:{1} ", i_pdfFilePath,importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000012",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.ERROR_INVALID_FORMAT)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Not Supported file format.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000013",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureUnauthorizedAccessError)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Unauthorized access error occured.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000014",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.OriginalFileBindError)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Cannot import an original document.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000015",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureToGetApplicationExPath)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Application for opening document is not found.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000016",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureApplicationNotInstalled)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document Writer is not found(installed).  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000017",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureApplicationIsBusy)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document Writer is busy. While Dosument Writer is running, PDF convert cannot be done.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        // FailureApplicationIsBusy is the only branch that sets Retry instead of NG, while still
        // recording code 0x02000018 with its message.
        i_result.Result = ResultKinds.Retry;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000018",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureAlreadyOpenedDocFile)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file is now opened.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x02000019",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailurePathTooLong)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file path is too long.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001A",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.FailureObjectNumberTooLarge)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file contains too many objects.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001B",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.WarningSecurity)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Not supported security is set to document file.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001C",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.SPdfLimitPageSizeError)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Page size of document is too large.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001D",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else if (importResult == DtImportResult.InsufficientDiskCapacity)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Disk space is not enough to convert pdf.  Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001E",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      else
      {
        // Any import result not listed above falls here, including values added to the enum later.
        // It gets the general code 0x0200001F, which convertToPDF also uses for its other
        // failures.
        errorMessage = string.Format(CultureInfo.CurrentCulture,"PDF convert is failed. Document file path:{0} DtImportResult:{1} ", i_pdfFilePath, importResult.ToString());
        i_result.Result = ResultKinds.NG;
        i_result.ErrorType = DtErrorType.ExecutorError;
        i_result.AddToErrorInfoCollection(new CDtErrorInfo("0x0200001F",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
    }

    /// <summary>
    /// Method of updating meta data file.
    /// </summary>
    /// <param name="i_executeMetaData">Execute meta data params.</param>
    /// <returns></returns>
    private static CDtResult updateMetaDataFile(CDtExecuteMetaData i_executeMetaData)
    {
      // Rewrites the metadata so it names the converted PDF instead of the original document, then
      // saves it. The result is OK on success, or NG with a code from 0x02000020 to 0x02000028
      // when one of the listed exceptions is thrown.
      CDtResult updateResult = new CDtResult();
      try
      {
        s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        // If DestinationFilePath fails validation, the else branch only logs. It sets no Result
        // and adds no error, so convertToPDF's NG check sees whatever Result a new CDtResult
        // starts with.
        if (CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_executeMetaData.DestinationFilePath))
        {
          var afterFileName = Path.GetFileName(i_executeMetaData.DestinationFilePath);
          // beforeFileName is the document's current file name taken from its relative path, for
          // example report.docx from sub\report.docx.
          var beforeFileName = Path.GetFileName(i_executeMetaData.DocumentRelativePath);
          // Despite its name, this holds the destination's full file name with its extension, the
          // same value as afterFileName.
          var beforeFileNameWithoutExtension = Path.GetFileName(i_executeMetaData.DestinationFilePath);
          // Swapping the old name for the new one moves the relative path to the PDF:
          // sub\report.docx with destination D:\out\report.pdf gives sub\report.pdf. An empty
          // beforeFileName makes string.Replace throw ArgumentException, which ends in code
          // 0x02000028.
          var updateDocumentRelativePath = i_executeMetaData.DocumentRelativePath.Replace(beforeFileName,beforeFileNameWithoutExtension);
          s_logger.LogComment(65535u, "updateMetaDataFile [{0}] -> [{1}]", beforeFileName, beforeFileNameWithoutExtension);
          // The relative path, the metadata's DocumentPath and its DocumentName are all updated
          // before SaveMetaData, so the saved file matches the object in memory.
          i_executeMetaData.DocumentRelativePath = updateDocumentRelativePath;
          i_executeMetaData.MetaDataInfo.DocumentPath = updateDocumentRelativePath;
          i_executeMetaData.MetaDataInfo.DocumentName = afterFileName;
          // If SaveMetaData throws, the in-memory DocumentRelativePath and MetaDataInfo fields
          // have already been changed. convertToPDF then clears only DestinationFilePath.
          CDtMetaDataUtility.SaveMetaData(i_executeMetaData.MetaDataInfo);
          i_executeMetaData.DocumentRelativePath = updateDocumentRelativePath;
          updateResult.Result = ResultKinds.OK;
        }
        else
        {
          s_logger.LogComment(15u, "DestinationFilePath={0}", i_executeMetaData.DestinationFilePath);
        }
      }
      catch (UriFormatException ufe)
      {
        // UriFormatException and ArgumentException share code 0x02000028, while each other catch
        // has its own code from 0x02000020 to 0x02000027. Every message names MetaDataFilePath
        // rather than the PDF.
        s_logger.LogErrorException(ufe);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,ufe.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000028",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (ArgumentException ae)
      {
        s_logger.LogErrorException(ae);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,ae.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000028",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (InvalidOperationException ioe)
      {
        s_logger.LogErrorException(ioe);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,ioe.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000020",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (DirectoryNotFoundException dnfe)
      {
        // DirectoryNotFoundException and FileNotFoundException derive from IOException, so their
        // catches must stay before the IOException catch. C# rejects a catch that an earlier one
        // already covers.
        s_logger.LogErrorException(dnfe);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,dnfe.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000021",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (FileNotFoundException fnfe)
      {
        s_logger.LogErrorException(fnfe);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,fnfe.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000022",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (IOException ioe)
      {
        s_logger.LogErrorException(ioe);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,ioe.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000023",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (SecurityException se)
      {
        s_logger.LogErrorException(se);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,se.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000024",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (UnauthorizedAccessException uae)
      {
        s_logger.LogErrorException(uae);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,uae.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000025",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (CDtMetaDataSchemaValidationException schemaE)
      {
        s_logger.LogErrorException(schemaE);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,schemaE.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000026",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      catch (CDtMetaDataSyntaxErrorException syntaxE)
      {
        s_logger.LogErrorException(syntaxE);
        var errorMessage = string.Format(CultureInfo.CurrentCulture," MetaData file path:{0} Detail:{1} ",i_executeMetaData.MetaDataFilePath,syntaxE.Message);
        updateResult.Result = ResultKinds.NG;
        updateResult.AddToErrorInfoCollection(new CDtErrorInfo("0x02000027",errorMessage, ""));
        s_logger.LogComment(65535u, "Error Message=[{0}]", errorMessage);
      }
      // Exceptions of other types are not caught here. They pass up to the general catch in
      // convertToPDF, which reports them as NG with code 0x0200001F.
      s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      return updateResult;
    }

    /// <summary>
    /// make pdf time out  handler method.
    /// </summary>
    /// <param name="sender">Object.</param>
    /// <param name="e">CDtTimeoutEventArgs params.</param>
    private static void makePdfTimeOutHandler(object sender, CDtTimeoutEventArgs e)
    {
      // Called by the converter on timeout. It logs an error and sets Cancel on the event args,
      // which tells the converter to stop that conversion.
      s_logger.LogError("Time out of makeing PDF -> Cancelling");
      e.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
    }
    #endregion  (Methods)
  }
}
