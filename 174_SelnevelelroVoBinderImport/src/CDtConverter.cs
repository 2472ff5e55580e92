/*
 * Turns a file picked for import into a PDF or an image list that the binder can insert, and
 * reports the outcome on the DT_IMPORT_FILE it is given. ConvertImportFile runs isImportableFile,
 * then picks a converter by the type CDtFileUtility.GetFileType reports; ConvertImportFileForImage
 * handles images only. The converters set Result, Exception and ConvertData, and write any PDF
 * they build into a "Document" folder made inside the temporary folder. Image decoding and IWE
 * page extraction go through the shared s_synchronousThread, which is created on demand under
 * s_threadLockObject and released by Dispose. Expected failures mostly become Result codes; memory
 * shortage and unexpected errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.Writer.FileConvert;


namespace Selnevel.elroVo.Binder.Import
{
    using Convert = System.Convert;
    using DtTimeoutPostProcessing = Selnevel.elroVo.Writer.FileConvert.DtTimeoutPostProcessing;
    /// <summary>
    /// インポート対象の変換機能を提供するクラスです。
    /// </summary>
    public static class CDtConverter
    {
        #region Field
        /// <summary>
        /// Prefix for the method names passed to the logger, so every start, end and error entry
        /// written by this class names it.
        /// </summary>
        private static string CLASS_NAME = "CDtConverter";
        /// <summary>
        /// Guards creation, use and release of s_synchronousThread. Every Run call in this class is
        /// made while holding it, so two callers never enter Run together, and Dispose cannot
        /// release the thread while a caller is inside Run.
        /// </summary>
        private static object s_threadLockObject = new object();
        /// <summary>
        /// Stays null until the first image or IWE conversion creates and initializes it; Dispose
        /// sets it back to null, so the next such conversion starts a new one.
        /// </summary>
        private static CDtSynchronousThread s_synchronousThread = null;
        /// <summary>
        /// Read here only for ShowApplicationExtensionList in convertImportAppFile; the single
        /// static instance is shared by every call in the process.
        /// </summary>
        private static CDtImportSettings s_importSetttings = new CDtImportSettings();
        #endregion

        /// <summary>
        /// 画像変換情報をDispose処理を行います。
        /// </summary>
        public static void Dispose()
        {
            // Takes the same lock as the Run calls, so disposal waits until no caller is inside
            // Run.
            lock (s_threadLockObject)
            {
                if (s_synchronousThread != null)
                {
                    s_synchronousThread.Dispose();
                    s_synchronousThread = null;
                }
            }
        }

        #region Method
        /// <summary>
        /// インポートファイル情報に基づきファイル変更を行います。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報</param>
        /// <param name="i_fileTemporaryFolder">インポートファイルの一時フォルダパス</param>
        /// <param name="i_changeToStamp">スタンプに変更するか[true：変更する、false：変更しない]</param>
        /// <param name="i_defaultPrintSettings">印刷条件</param>
        /// <param name="i_authorName">作成者名</param>
        /// <param name="i_maxImageSize">リサイズ要望の有無[null: リサイズ不要の場合、Sizeオブジェクト: リサイズ要求のある場合]</param>
        /// <param name="i_convertToPdf">画像のPDF変換要望[true:PDF化、false:JPG維持]</param>
        /// <param name="i_timeoutHandler">タイムアウトイベントハンドラー</param>
        /// <exception cref="DirectoryNotFoundException">指定したファイルパスが無効である場合にスローされます。</exception>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException">CPDFLAPI使用時にエラーとなった場合にスローされます。</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwException">CPDFLラッパーAPI使用時にエラーとなった場合にスローされます。</exception>
        /// <exception cref="SecurityException">現在のコードが必要なアクセス許可を持っていない場合にスローされます。</exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます。</exception>
        /// <exception cref="FileNotFoundException">指定したファイルが見つからなかった場合にスローされます。</exception>
        /// <exception cref="FileFormatException">画像ファイルのフォーマットが不正な場合にスローされます。</exception>
        /// <exception cref="ArgumentNullException">引数にnullが指定された場合にスローされます。</exception>
        /// <exception cref="ArgumentException">引数が不正な場合にスローされます。</exception>
        /// <exception cref="CDtIWException">F/W内でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="CDtIWAppException">アプリ層でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="InvalidOperationException">呼び出し対象のオブジェクトが不正な状態にある場合にスローされます。</exception>
        /// <returns>インポートファイル情報</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static DT_IMPORT_FILE ConvertImportFile(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_changeToStamp, CDtPrintSettings i_defaultPrintSettings, string i_authorName, Size? i_maxImageSize, bool i_convertToPdf, ImportTimeoutCallback i_timeoutHandler)
        {
            string methodName = CLASS_NAME + ".ConvertImportFile";
            // result is assigned before the try so that the catch below can mark it failed even
            // when the precheck itself throws.
            var result = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_importFile, i_fileTemporaryFolder, i_changeToStamp, i_defaultPrintSettings, i_authorName, i_maxImageSize, i_convertToPdf);

                // A missing file gives ERROR_FILE_NOT_FOUND and an unreadable one
                // ERROR_INSUFFICIENT_ANNOTATIONRIGHTS; either one skips conversion, because only a
                // Result of None goes on.
                result = isImportableFile(result);

                // The same test means a record that arrives with any Result other than None is
                // returned without conversion, even when the file is readable.
                if (result.Result == DtImportResult.None)
                {
                    DtImportFileType fileType = DtImportFileType.Unknown;

                    fileType = CDtFileUtility.GetFileType(i_importFile.FilePath);

                    // Each converter gets only the arguments it uses: print settings for binders,
                    // the author name for IWD and IWE, the stamp flag for binders and PDFs, the
                    // timeout handler for application files, and size and PDF choice for images. A
                    // type with no case here, Unknown included, leaves Result at None with no
                    // ConvertData.
                    switch(fileType)
                    {
                        case DtImportFileType.IWB:
                        {
                            result = convertImportBinder(i_importFile, i_fileTemporaryFolder, i_defaultPrintSettings, i_changeToStamp);
                            break;
                        }
                        case DtImportFileType.IWD:
                        {
                            result = convertImportIwd(i_importFile, i_fileTemporaryFolder, i_authorName);
                            break;
                        }
                        case DtImportFileType.PDF:
                        {
                            result = convertImportPdf(i_importFile, i_fileTemporaryFolder, i_changeToStamp);
                            break;
                        }
                        case DtImportFileType.ApplicationFile:
                        {
                            result = convertImportAppFile(i_importFile, i_fileTemporaryFolder,i_timeoutHandler);
                            break;
                        }
                        case DtImportFileType.ImageFile:
                        {
                            // This general entry fixes the image filter to Zip and the quality
                            // factor to 90; ConvertImportFileForImage lets the caller choose both
                            // values.
                            result = convertImportImage(i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, DtPDFFilterType.Zip, 90);
                            break;
                        }
                        case DtImportFileType.IWE:
                        {
                            result = convertImportIwe(i_importFile, i_fileTemporaryFolder, i_authorName);
                            break;
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                // Anything thrown by the precheck or by a converter is logged, recorded as
                // ERROR_FAILURE with its exception, and rethrown. The converters log before
                // rethrowing as well, so one failure can appear in the log more than once.
                CDtDefines.LOGGER.LogErrorException(exception);
                result.Result = DtImportResult.ERROR_FAILURE;
                result.Exception = exception;
                throw;
            }
            finally
            {
                // Runs on success and on the exception path alike, logging the state that is
                // returned or that was current when the exception left.
                CDtDefines.LOGGER.LogFunctionEnd(methodName,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// インポートファイル情報に基づきファイル変更を行います。（画像専用）
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報</param>
        /// <param name="i_fileTemporaryFolder">インポートファイルの一時フォルダパス</param>
        /// <param name="i_maxImageSize">リサイズ要望の有無[null: リサイズ不要の場合、Sizeオブジェクト: リサイズ要求のある場合]</param>
        /// <param name="i_convertToPdf">画像のPDF変換要望[true:PDF化、false:JPG維持]</param>
        /// <param name="i_filterType">[CPDFL] フィルター</param>
        /// <param name="i_qFactor">[CPDFL] 画質</param>
        /// <exception cref="DirectoryNotFoundException">指定したファイルパスが無効である場合にスローされます。</exception>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException">CPDFLAPI使用時にエラーとなった場合にスローされます。</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwException">CPDFLラッパーAPI使用時にエラーとなった場合にスローされます。</exception>
        /// <exception cref="SecurityException">現在のコードが必要なアクセス許可を持っていない場合にスローされます。</exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます。</exception>
        /// <exception cref="FileNotFoundException">指定したファイルが見つからなかった場合にスローされます。</exception>
        /// <exception cref="FileFormatException">画像ファイルのフォーマットが不正な場合にスローされます。</exception>
        /// <exception cref="ArgumentNullException">引数にnullが指定された場合にスローされます。</exception>
        /// <exception cref="ArgumentException">引数が不正な場合にスローされます。</exception>
        /// <exception cref="CDtIWException">F/W内でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="CDtIWAppException">アプリ層でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="InvalidOperationException">呼び出し対象のオブジェクトが不正な状態にある場合にスローされます。</exception>
        /// <returns>インポートファイル情報</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static DT_IMPORT_FILE ConvertImportFileForImage(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, Size? i_maxImageSize, bool i_convertToPdf, DtPDFFilterType i_filterType, int i_qFactor)
        {
            string methodName = CLASS_NAME + ".ConvertImportFileForImage";
            var result = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor);

                // Same precheck as ConvertImportFile; a missing or unreadable file returns its
                // error Result without reaching the switch.
                result = isImportableFile(i_importFile);

                if (result.Result == DtImportResult.None)
                {
                    DtImportFileType fileType = CDtFileUtility.GetFileType(i_importFile.FilePath);

                    // Only ImageFile is converted here. A readable file of any other type comes
                    // back with Result still None and no ConvertData, so a caller cannot treat
                    // None as success.
                    switch (fileType)
                    {
                        case DtImportFileType.ImageFile:
                            {
                                result = convertImportImage(i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor);
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                result.Result = DtImportResult.ERROR_FAILURE;
                result.Exception = exception;
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// 画像ファイルをインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <param name="i_maxImageSize">
        /// リサイズ要望の有無[null: リサイズ不要の場合、Sizeオブジェクト: リサイズ要求のある場合]
        /// </param>
        /// <param name="i_convertToPdf">PDF変換要望の有無[true: する、false: しない]</param>
        /// <param name="i_filterType">画像の圧縮方式</param>
        /// <param name="i_qFactor">画像の圧縮率</param>
        /// <exception cref="DirectoryNotFoundException">
        /// 指定したファイルパスが無効である場合にスローされます。
        /// </exception>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException">
        /// CPDFLAPI使用時にエラーとなった場合にスローされます。
        /// </exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwException">
        /// CPDFLラッパーAPI使用時にエラーとなった場合にスローされます。
        /// </exception>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます。</exception>
        /// <exception cref="FileNotFoundException">指定したファイルが見つからなかった場合にスローされます。</exception>
        /// <exception cref="FileFormatException">画像ファイルのフォーマットが不正な場合にスローされます。</exception>
        /// <exception cref="ArgumentNullException">引数にnullが指定された場合にスローされます。</exception>
        /// <exception cref="ArgumentException">引数が不正な場合にスローされます。</exception>
        /// <exception cref="CDtIWException">F/W内でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="CDtIWAppException">アプリ層でエラーが発生した場合にスローされます。</exception>
        /// <exception cref="InvalidOperationException">
        /// 呼び出し対象のオブジェクトが不正な状態にある場合にスローされます。
        /// </exception>
        /// <returns>インポートファイル情報。</returns>
        private static DT_IMPORT_FILE convertImportImage(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, Size? i_maxImageSize, bool i_convertToPdf, DtPDFFilterType i_filterType, int i_qFactor)
        {
            string methodName = CLASS_NAME + ".convertImportImage";
            var result = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_importFile, i_fileTemporaryFolder, i_maxImageSize, i_convertToPdf, i_filterType, i_qFactor);

                //変換を行う。

                // スレッド用変数
                // 使用可能な画像ファイルパスのリスト
                var supportedImagePathList = (IList<string>)null;
                // The delegate stores any exception here instead of letting it leave Run. Both
                // this variable and supportedImagePathList are read once Run has returned and the
                // lock is released.
                var exceptionInSynchronousThread = (Exception)null;
                // 同期中かを制御する
                lock (s_threadLockObject)
                {
                    // Creation happens under the lock, so two first callers cannot both create a
                    // thread, and Initialize runs before the thread's first Run.
                    if (s_synchronousThread == null)
                    {
                        s_synchronousThread = new CDtSynchronousThread();
                        s_synchronousThread.Initialize();
                    }

                    s_synchronousThread.Run(() =>
                        {
                            try
                            {
                                // GetSupportedImage yields the list of image paths to import,
                                // resizing when i_maxImageSize is non-null; one source can yield
                                // several paths, and each path is inserted separately when a PDF
                                // is built.
                                supportedImagePathList =
                                    CDtFileUtility.GetSupportedImage(i_importFile.FilePath, i_fileTemporaryFolder,
                                        i_maxImageSize);
                            }
                            catch (Exception exception)
                            {
                                exceptionInSynchronousThread = exception;
                            }
                        }
                    );
                }

                // Stays string.Empty unless a PDF is built, so in JPEG mode CDtImageFileData
                // receives that value next to the image list.
                var pdfFilePath = string.Empty;
                //メソッド呼出結果と異常値を確認して
                if (exceptionInSynchronousThread != null)
                {
                    //FileFormatException以外の場合は例外を再発生する。
                    var fileFormatException = exceptionInSynchronousThread as FileFormatException;
                    // Only a FileFormatException from the image step becomes a result code
                    // (ERROR_INVALID_FORMAT). Any other exception raised inside Run is thrown again
                    // from here.
                    if (fileFormatException != null) //ファイル形式不正
                    {
                        // No Exception is recorded for this case, and because Result is not
                        // Success the ConvertData step below is skipped.
                        result.Result = DtImportResult.ERROR_INVALID_FORMAT;
                    }
                    else
                    {
                        throw exceptionInSynchronousThread;
                    }
                }
                //インポートファイルから使用できるかできないかに処理を分ける。
                else if (i_convertToPdf) //変換する場合
                {
                    // Declared outside the try so that the finally can release whatever was
                    // created, even when CreateDALVINIADocument or Create fails part way.
                    var document = (CIwDALVINIADocument)null;
                    try
                    {
                        //PDFを生成する。
                        //出力フォルダ
                        var outputPath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                        //保存パス
                        pdfFilePath = outputPath + "\\Document.pdf";
                        // The output is always Document.pdf inside the "Document" folder made
                        // under the temporary folder, built by string concatenation with a
                        // backslash.
                        document = new CIwDALVINIADocument();

                        document.CreateDALVINIADocument();
                        // CreateDALVINIADocument and then Create build an empty document in page
                        // mode, which the finally undoes with DeleteDALVINIADocument and Dispose.
                        // The loop below walks the list from last to first while inserting every
                        // image at position -1; direction and position work as a pair, so change
                        // them together. pageCount is passed by ref and is not read afterwards.
                        document.Create(IwPageAcquireMode.AcquireModePage);

                        //使用可能画像を使ってPDFを作成する。
                        //画像を挿入したページ数
                        int pageCount = 0;
                        //リストを逆順に走査してPDFに画像を取り込む

                        for (int fileIndex = supportedImagePathList.Count - 1;
                            fileIndex >= 0;
                            fileIndex--)
                        {
                            // The PDF pages always use IwFilterType.FilterNotSpecified and quality 90.
                            // i_filterType and i_qFactor are only handed on in CDtImageFileData.
                            document.InsertImagePage(-1, supportedImagePathList[fileIndex], IwFilterType.FilterNotSpecified, 90, false, ref pageCount);
                        }

                        // Success is set only after the save returns, so a failing save leaves
                        // through the catches instead.
                        document.Save(pdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);
                        result.Result = DtImportResult.Success;
                    }
                    catch (CIwAPIException exception)
                    {
                        // Library errors are logged and turned into Result codes. A memory
                        // failure, recognised by CDtPdflUtility.IsOutOfMemoryException, is
                        // rethrown as OutOfMemoryException and escapes through the outer catch.
                        // Other exception types in this try, such as a failure creating the
                        // folder, are not caught here and are rethrown by the outer catch.
                        CDtDefines.LOGGER.LogErrorException(exception);
                        //メモリ不足のチェック。
                        if (CDtPdflUtility.IsOutOfMemoryException(exception))
                        {
                            throw new OutOfMemoryException("CPDFLでメモリ不足が発生しました", exception);
                        }
                        // Any code not listed below gives ERROR_FAILURE, and the exception is
                        // stored on the result in every case.
                        switch (exception.ErrorCode)
                        {
                            case IwErrorCode.DalviniaErrorOpeningFile:
                                result.Result = DtImportResult.ERROR_INVALID_FORMAT;
                                break;

                            case IwErrorCode.DalviniaErrorNoAuthority:
                                result.Result = DtImportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS;
                                break;

                            case IwErrorCode.DalviniaErrorNoFileOrDirectory:
                                result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                                break;

                            default:
                                result.Result = DtImportResult.ERROR_FAILURE;
                                break;
                        }

                        result.Exception = exception;
                    }
                    finally
                    {
                        // Releases the native document whether or not the save succeeded; a
                        // Document.pdf already written stays on disk.
                        if (document != null)
                        {
                            document.DeleteDALVINIADocument();
                            document.Dispose();
                            document = null;
                        }
                    }
                }
                else //JPEGのままインポートする場合
                {
                    // JPEG mode builds nothing, so the image list from GetSupportedImage is
                    // accepted as it is.
                    result.Result = DtImportResult.Success;
                }


                // ConvertData is only replaced on Success; with any error code it keeps whatever
                // the caller's record held.
                if (result.Result == DtImportResult.Success)
                {
                    result.ConvertData = new CDtImageFileData(supportedImagePathList, // 画像ファイルパスリスト
                        pdfFilePath, //保存PDFパス
                        i_filterType,
                        i_qFactor);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName,
                            "Return = {0}",
                            result);
            }

            return result;
        }

        /// <summary>
        /// アプリ専用フォーマットファイルをインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます</exception>
        /// <returns>インポートファイル情報。</returns>
        private static DT_IMPORT_FILE convertImportAppFile(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, ImportTimeoutCallback i_timeoutCallbackhandler)
        {
            string methodName = CLASS_NAME + ".convertImportAppFile";
            var result = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_importFile, i_fileTemporaryFolder);

                string pdfFilePath;
                // The folder is made before the conversion is attempted, so it exists even when
                // the conversion fails; the converter is asked to write Document.pdf inside it.
                string outputPath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                pdfFilePath = outputPath + "\\Document.pdf";

                CDtFileConverter converter = new CDtFileConverter();
                // Reset to None so that, after the catches below, None means no catch set a code
                // and the converted PDF can be accepted.
                result.Result = DtImportResult.None;

                bool isConvertSupportVersion = true;
                
                string extention = Path.GetExtension(i_importFile.FilePath);
                // An extension listed in ShowApplicationExtensionList turns
                // isConvertSupportVersion off before it is handed to ConvertFile.
                // Path.GetExtension keeps the leading dot and the match ignores case, so
                // "report.TXT" matches a list entry ".txt" but not one written as "txt".
                foreach (var showApplicationExtension in s_importSetttings.ShowApplicationExtensionList)
                {
                    if (string.Equals(extention, showApplicationExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        isConvertSupportVersion = false;
                        break;
                    }
                }
                try
                {
                    // Wraps the caller's ImportTimeoutCallback, which may be null, in the handler
                    // that the converter calls back.
                    CDtTimeoutCallbackHandler callbackHandler = new CDtTimeoutCallbackHandler(i_timeoutCallbackhandler);
                    // LockWriter and ConvertFile share one try whose finally calls UnLockWriter
                    // and then Dispose, so the writer is unlocked even when ConvertFile throws,
                    // and also when LockWriter itself throws.
                    converter.LockWriter(1);

                    // The converter gets WriterTimeoutCallbackHandler as its callback and writes
                    // the PDF to pdfFilePath. The catches below only set a code and store the
                    // exception, so execution then continues to the None check.
                    converter.ConvertFile(60, isConvertSupportVersion, i_importFile.FilePath, pdfFilePath, callbackHandler.WriterTimeoutCallbackHandler);
                }
                catch (TimeoutException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.FailOperationTimeout;
                    result.Exception = exception;
                }
                catch (FileNotFoundException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                    result.Exception = exception;
                }
                catch (ArgumentNullException exception)
                {
                    // This catch must stay ahead of the ArgumentException one because
                    // ArgumentNullException derives from it; a null argument maps to
                    // ERROR_FILE_NOT_FOUND while other argument errors map to
                    // FailInternalAppAccess.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                    result.Exception = exception;
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.FailInternalAppAccess;
                    result.Exception = exception;
                }
                catch (InvalidOperationException exception)
                {
                    // Maps to the same FailOperationTimeout as TimeoutException; subclasses of
                    // InvalidOperationException, ObjectDisposedException among them, land here as
                    // well.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.FailOperationTimeout;
                    result.Exception = exception;
                }
                catch (CDtAPIException exception)
                {
                    if (exception.ErrorCode != 1)
                    {
                        // ネットワーク上のファイル選択時にはログ出力しない。
                        CDtDefines.LOGGER.LogErrorException(exception);
                    }

                    // Codes 8 and 2001 share ERROR_INVALID_FORMAT, and the exception is stored in
                    // every case. Exception types with no catch in this try leave through the
                    // finally, which still unlocks and disposes the converter, and are rethrown by
                    // the outer catch.
                    switch (exception.ErrorCode)
                    {
                        case 1:
                            //ネットワーク上のファイル
                            result.Result = DtImportResult.FailAccessNetworkFile;
                            break;

                        case 102:
                            result.Result = DtImportResult.FailConvertSettingValue;
                            break;

                        case 103:
                            result.Result = DtImportResult.FailOperationTimeout;
                            break;

                        case 7:
                            result.Result = DtImportResult.FailEncryptFileCheck;
                            break;

                        case 8:
                        case 2001:
                            result.Result = DtImportResult.ERROR_INVALID_FORMAT;
                            break;

                        case 4:
                            result.Result = DtImportResult.FailInternalAppAccess;
                            break;

                        case 201:
                            result.Result = DtImportResult.FailAppStartUp;
                            break;

                        case 2000:
                            result.Result = DtImportResult.FailConvertProcessClose;
                            break;

                        // Error codes not listed above end as ERROR_FAILURE.
                        default:
                            //異常発生
                            result.Result = DtImportResult.ERROR_FAILURE;
                            break;
                    }
                    result.Exception = exception;
                }
                finally
                {
                    // UnLockWriter runs first, releasing the lock taken by LockWriter while the
                    // converter still exists, and only then is the converter disposed.
                    converter.UnLockWriter();
                    converter.Dispose();
                }

                // ChapterName is filled from the file name only when it is null, so a name the
                // caller chose is kept; for example "C:\in\plan.abc" with no name gives "plan".
                if(result.Result == DtImportResult.None)
                {
                    /* ファイル変更に成功する場合 */
                    if(i_importFile.ChapterName == null)
                    {
                        /* アプリ起動タイプの場合はChapterNameにファイル名を設定する */
                        i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                    }

                    // Whether pages are internalized or externalized is decided from the source
                    // path by CDtFileUtility.IsInsertInternalizeMode, the same test the binder,
                    // IWD, PDF and IWE converters use.
                    IwInsertPagesMode insertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ?
                        IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                    result.ConvertData = new CDtAppFileData(pdfFilePath, insertPagesMode);

                    result.Result = DtImportResult.Success;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;

        }

        /// <summary>
        /// イメージワークフォーマットファイルをファイルインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <param name="i_authorName">作成者名[Null: EDOC内の作成者を使用 それ以外: 変更する]</param>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます</exception>
        /// <returns>インポートファイル情報。</returns>
        private static DT_IMPORT_FILE convertImportIwd(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, string i_authorName)
        {
            string methodName = CLASS_NAME + ".convertImportIwd";
            var result = i_importFile;
            // Declared outside both tries so the outer finally disposes it on every exit,
            // including memory failures that are rethrown.
            CDtEDocFile edoFile = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_importFile, i_fileTemporaryFolder, i_authorName);

                string pdfFilePath = string.Empty;

                try
                {

                    // Set only after Open returns, so Close is skipped when opening failed.
                    bool isDocumentOpened = false;
                    string outputPath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                    pdfFilePath = outputPath + "\\Document.pdf";

                    edoFile = new CDtEDocFile();

                    // Reset so that None after the inner catches means the export succeeded.
                    result.Result = DtImportResult.None;
                    bool isConvertSupportedVersion = false;//EDOC
                    bool isAnnotationRounded = false;
                    try
                    {
                        // Version support is queried after Open and before export. ExportDocument
                        // writes the PDF with i_authorName, and CDtCorrectPdf.DoCorrect then
                        // corrects the written file by its path. A null exportResult counts as not
                        // rounded.
                        edoFile.Open(i_importFile.FilePath);
                        isDocumentOpened = true;

                        isConvertSupportedVersion = edoFile.IsConvertSupportedVersion();//EDOC
                        // IWDデータをPDFに変換
                        CDtIwdAnnotationConvertResult exportResult = edoFile.ExportDocument(pdfFilePath, i_authorName);
                        CDtCorrectPdf.DoCorrect(pdfFilePath);

                        //アノテーション情報から四捨五入した引数があった場合はフラグ真にする。
                        if (exportResult != null
                            && exportResult.IsRounded)
                        {
                            isAnnotationRounded = true;
                        }
                    }
                    catch (CDtEDocToolKitException exception)
                    {
                        CDtDefines.LOGGER.LogErrorException(exception);
                        // Toolkit codes -3, -38 and -10 map to the results below, and any other
                        // code gives ERROR_FAILURE. The exception is kept in every case.
                        if ((int)exception.ErrorCode == -3)
                        {
                            result.Result = DtImportResult.FailUnsupportedEdit;
                        }
                        else if ((int)exception.ErrorCode == -38)
                        {
                            result.Result = DtImportResult.InsufficientDiskCapacity;
                        }
                        else if ((int)exception.ErrorCode == -10)
                        {
                            result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                        }
                        else
                        {
                            //予期せぬ原因
                            result.Result = DtImportResult.ERROR_FAILURE;
                        }

                        result.Exception = exception;
                    }
                    catch (OutOfMemoryException exception)
                    {
                        // OutOfMemoryException is caught ahead of the general catch so it is not
                        // turned into ERROR_FAILURE. It is rethrown again by the next layer.
                        CDtDefines.LOGGER.LogErrorException(exception);
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // Any other failure during open, export or correction becomes
                        // ERROR_FAILURE with its exception stored, and the finally still closes an
                        // opened document.
                        CDtDefines.LOGGER.LogErrorException(exception);
                        result.Result = DtImportResult.ERROR_FAILURE;
                        result.Exception = exception;
                    }
                    finally
                    {
                        if (isDocumentOpened)
                        {
                            edoFile.Close();
                        }
                    }

                    // Success is set before CDtIwdFileData is built; if building it throws, the
                    // catch of this try sets ERROR_FAILURE, replacing Success.
                    if (result.Result == DtImportResult.None)
                    {
                        result.Result = DtImportResult.Success;

                        if (i_importFile.ChapterName == null)
                        {
                            /* EDocの場合はChapterNameにファイル名を設定する */
                            i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                        }

                        IwInsertPagesMode insertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ?
                            IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                        // Passes on whether the toolkit reported the document as a supported
                        // version and whether any annotation value was rounded during export.
                        result.ConvertData = new CDtIwdFileData(pdfFilePath, insertPagesMode, isConvertSupportedVersion, isAnnotationRounded);
                    }
                }
                catch (OutOfMemoryException)
                {
                    // Failures outside the toolkit calls, such as creating the temporary folder or
                    // the CDtEDocFile, become ERROR_FAILURE here. Memory shortage still escapes.
                    throw;
                }

                catch (Exception exception)
                {
                    //不明なエラー
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FAILURE;
                    result.Exception = exception;
                }
            }
            catch (Exception exception)
            {
                // Reached by memory failures rethrown from inside and by a failing start log call;
                // they are logged again and rethrown, while the finally still disposes edoFile.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                if (edoFile != null)
                {
                    edoFile.Dispose();
                    edoFile = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;

        }

        /// <summary>
        /// バインダーファイルをファイルインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <param name="i_defaultPrintSettings">印刷情報。</param>
        /// <param name="i_changeToStamp">スタンプへの変更要望の有無[true：要望あり、false：要望なし]</param>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます</exception>
        /// <returns>インポートファイル情報。</returns>
        private static DT_IMPORT_FILE convertImportBinder(
            DT_IMPORT_FILE i_importFile,
            string i_fileTemporaryFolder,
            CDtPrintSettings i_defaultPrintSettings,
            bool i_changeToStamp)
        {
            string methodName = CLASS_NAME + ".convertImportBinder";

            // 変更後のファイル
            var result = i_importFile;
            // iWBファイルアクセス用オブジェクト
            CDtBinderFile iWBinderFile = null;
            // 読み込み用のパス
            string canReadFilePath = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                        i_importFile, i_fileTemporaryFolder, i_defaultPrintSettings, i_changeToStamp);

                //ここから初期化を行う。
                var pdfFilePath = string.Empty;
                var isSignature = false;
                // iWBinderFileを使用したオブジェクト初期化
                iWBinderFile = new CDtBinderFile(string.Empty, i_defaultPrintSettings, null);
                iWBinderFile.Initialize();
                try
                {
                    // 出力フォルダ
                    var outputPath = CDtFileUtility.CreateFileTemporaryFolder(
                        i_fileTemporaryFolder, "Document");
                    // 保存パス
                    pdfFilePath = outputPath + "\\Document.pdf";
                    // 書き込みできないパスの場合、一時フォルダにファイルをコピーし、そのパスに差し替え
                    if (!CDtFileUtility.CanWriteFile(i_importFile.FilePath))
                    {
                        canReadFilePath = Path.Combine(outputPath,
                            Path.GetFileName(i_importFile.FilePath));
                        File.Copy(i_importFile.FilePath, canReadFilePath);
                    }
                    else
                    {
                        canReadFilePath = i_importFile.FilePath;
                    }

                    try
                    {
                        iWBinderFile.Open(
                            false,
                            canReadFilePath,
                            i_importFile.Password,
                            DtOpenMode.Import);
                    }
                    catch (CDtUpperVersionException)
                    {
                        // バージョン不一致の場合もそのまま処理を続行する
                    }
                    catch (CDtLowerVersionException)
                    {
                        // バージョン不一致の場合もそのまま処理を続行する
                    }

                    Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIADocument document = null;
                    try
                    {
                        // iWBからPDFファイルを生成する。
                        iWBinderFile.ExportDocumentFile(pdfFilePath);

                        // After the binder is exported to pdfFilePath, the PDF is reopened so its
                        // signature state can be read and CDtCorrectPdf.DoCorrect applied. It is
                        // saved again, without garbage collection, only when DoCorrect reports a
                        // change, and it is closed before ConvertData is built.
                        document = new CIwDALVINIADocument();
                        document.CreateDALVINIADocument();
                        document.Open(pdfFilePath, IwPageAcquireMode.AcquireModePage);

                        // The signature is read before correction; the flag goes into
                        // CDtBinderFileData and, after the catches, turns a Success into
                        // FailNotAllowEditBySignature.
                        isSignature = CDtPdflUtility.IsSignaturePDF(document);
                        // PDF補修を行い、変更があった場合は保存する
                        if (CDtCorrectPdf.DoCorrect(document))
                        {
                            document.Save(pdfFilePath, IwSaveFlags.SaveFull);
                        }
                        document.Close();

                        if (i_importFile.ChapterName == null)
                        {
                            /* BinderFileの場合はChapterNameにファイル名を設定する */
                            i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                        }

                        IwInsertPagesMode insertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ? IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                        result.ConvertData = new CDtBinderFileData(pdfFilePath, false, isSignature, insertPagesMode, i_changeToStamp);
                        result.Result = DtImportResult.Success;
                    }
                    catch (CIwAPIException exception)
                    {
                        //メモリ不足のチェック。
                        if (CDtPdflUtility.IsOutOfMemoryException(exception))
                        {
                            // OutOfMemoryException例外発生で主処理にスロー
                            throw new OutOfMemoryException("CPDFLでメモリ不足が発生しました", exception);
                        }
                        // Other library errors are rethrown and end as ERROR_FAILURE in the general
                        // catch below.
                        throw;
                    }
                    catch (FileNotFoundException)
                    {
                        // A missing file here means the exported PDF could not be found, so
                        // FailNotExistsExportFile is set without recording the exception. A
                        // missing binder in Open before this try reaches the outer catch as
                        // ERROR_FILE_NOT_FOUND.
                        result.Result = DtImportResult.FailNotExistsExportFile;
                    }
                    finally
                    {
                        // Releases the reopened PDF document whether or not the export and
                        // correction succeeded.
                        if (document != null)
                        {
                            document.DeleteDALVINIADocument();
                            document.Dispose();
                            document = null;
                        }
                    }
                }
                catch (OutOfMemoryException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                catch (ArgumentException exception)
                {
                    // Catches ArgumentException and its subclasses, ArgumentNullException
                    // included, such as those from File.Copy or the Path calls given an invalid
                    // path, and reports them as ERROR_FILE_NOT_FOUND.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                    result.Exception = exception;
                }
                catch (FileNotFoundException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                    result.Exception = exception;
                }
                catch (SecurityException exception)
                {
                    // SecurityException and UnauthorizedAccessException get separate codes;
                    // neither type derives from the other, so the order of these two catches does
                    // not change which one runs.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING;
                    result.Exception = exception;
                }
                catch (UnauthorizedAccessException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS;
                    result.Exception = exception;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    result.Result = DtImportResult.ERROR_FAILURE;
                    result.Exception = exception;
                }

                // 署名付き文書の場合、操作不許諾として処理する。
                if (result.Result == DtImportResult.Success
                    && isSignature == true)
                {
                    // ConvertData set earlier is left in place, so a caller sees a built PDF
                    // together with this failure code.
                    result.Result = DtImportResult.FailNotAllowEditBySignature;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                if (iWBinderFile != null)
                {
                    iWBinderFile.Dispose();
                    iWBinderFile = null;
                }
                // The paths differ when a copy was made; the copy's read-only flag is then cleared
                // and the copy is deleted, leaving the caller's file alone.
                if (!i_importFile.FilePath.Equals(canReadFilePath))
                {
                    // 一時フォルダにコピーしたファイルは読み取り専用属性を残しておくと削除で失敗するため
                    FileAttributes fileAttr = File.GetAttributes(canReadFilePath);
                    if (fileAttr.HasFlag(FileAttributes.ReadOnly))
                    {
                        File.SetAttributes(canReadFilePath, fileAttr & (~FileAttributes.ReadOnly));
                    }
                    File.Delete(canReadFilePath);
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// PDFファイルをファイルインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <param name="i_changeToStamp">スタンプへの変更要望の有無[true：要望あり、false：要望なし]</param>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます</exception>
        /// <returns>インポートファイル情報。</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private static DT_IMPORT_FILE convertImportPdf(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_changeToStamp)
        {
            string methodName = CLASS_NAME + ".convertImportPdf";

            // PDFファイルアクセス用オブジェクト
            var sourceDocument = (CIwDALVINIADocument)null;
            // PDFファイルアクセス用オブジェクト2
            var targetDocument = (CIwDALVINIADocument)null;
            var result = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_importFile, i_fileTemporaryFolder, i_changeToStamp);

                //ここから初期化を行う。
                var pdfFilePath = string.Empty;

                //  PDF署名情報のフラグ
                var isSignature = false;

                // PDF補修が未実施かどうか
                var needCorrectPdf = true;

                try
                {
                    //読込（暗号化PDF対応）
                    sourceDocument = new CIwDALVINIADocument();
                    // Both documents are created up front, and the finally releases each one
                    // separately, whichever branch runs and however it ends.
                    sourceDocument.CreateDALVINIADocument();

                    targetDocument = new CIwDALVINIADocument();
                    targetDocument.CreateDALVINIADocument();

                    // A non-null Password, even an empty string, selects the encrypted branch,
                    // which always writes a new Document.pdf; the plain branch keeps the caller's
                    // file unless something below forces a re-save.
                    if (i_importFile.Password != null) //暗号化PDF
                    {
                        // 出力フォルダ
                        string outputPath = CDtFileUtility.CreateFileTemporaryFolder(
                            i_fileTemporaryFolder, "Document");
                        // 保存パス
                        pdfFilePath = outputPath + "\\Document.pdf";
                        //暗号化PDF
                        sourceDocument.OpenSecure(i_importFile.FilePath, i_importFile.Password,
                            IwPageAcquireMode.AcquireModePage);

                        //PDF署名情報
                        isSignature = CDtPdflUtility.IsSignaturePDF(sourceDocument);

                        //パスワードチェック用
                        var encryptOpen = sourceDocument.GetEncryption();
                        //ユーザーパスワードで開いた場合は、オーナー権限への変更を行う。
                        if (encryptOpen.GetAuthority() == IwAuthority.EncryptionUserAuthority)
                        {
                            // When opened with the user password, the document is raised to owner
                            // authority. With an owner password set, the given password is tried
                            // as the owner password. Without one, the password used depends on the
                            // content flag, and Unknown aborts with IOException, which ends as
                            // ERROR_FAILURE.
                            if (encryptOpen.IsOwnerPasswordSetUp() == false)
                            {
                                string password;
                                // With no owner password and EncryptionContentsAll, the owner
                                // change uses the given password when a user password is set and
                                // string.Empty otherwise; any other known flag uses string.Empty.
                                IwEncryptionContentsFlag contentFlag = encryptOpen.GetEncryptionContentsFlag();
                                switch(contentFlag)
                                {
                                    case IwEncryptionContentsFlag.EncryptionContentsUnknown:
                                        CDtDefines.LOGGER.LogError("EncryptionContentsUnknown");
                                        throw new IOException("EncryptionContentsUnknown");

                                    case IwEncryptionContentsFlag.EncryptionContentsAll:
                                        password = encryptOpen.IsUserPasswordSetUp() ? i_importFile.Password : "";
                                        encryptOpen.ChangeOwnerAuthority(password);
                                        break;

                                    default:
                                        encryptOpen.ChangeOwnerAuthority("");
                                        break;
                                }
                            }
                            else
                            {
                                encryptOpen.ChangeOwnerAuthority(i_importFile.Password);
                            }
                        }

                        // Only records that the source carried a reader extension; the pages are
                        // then copied into targetDocument.
                        if(sourceDocument.GetReaderExtension() != null)
                        {
                            result.IsRemovedPdfReaderExtension = true;
                        }

                        // targetDocument is created in page mode here, while the copy made in the
                        // plain branch uses contents mode.
                        targetDocument.Create(IwPageAcquireMode.AcquireModePage);

                        //ページ数を取得
                        int pageCount = sourceDocument.GetNumPages();

                        // CorrectPdf runs on the source before its pages are copied, and
                        // needCorrectPdf then records that it has run.
                        if (needCorrectPdf)
                        {
                            CDtPdflUtility.CorrectPdf(sourceDocument);
                            needCorrectPdf = false;
                        }

                        IwInsertPagesMode sourceInsertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ? IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                        // All pages, from index 0 for pageCount pages, go to position -1 of the
                        // empty target, with the insert mode from IsInsertInternalizeMode and
                        // i_changeToStamp passed through.
                        targetDocument.InsertPages(-1,
                            sourceDocument,
                            0,
                            pageCount,
                            false,
                            sourceInsertPagesMode,
                            null,
                            i_changeToStamp);

                        // The target is saved to Document.pdf with garbage collection and closed
                        // before ChapterName is filled.
                        targetDocument.Save(pdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);

                        targetDocument.Close();

                        if (i_importFile.ChapterName == null)
                        {
                            /* PDFの場合はChapterNameにファイル名を設定する */
                            i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                        }
                    }
                    else //非暗号化
                    {
                        // Starts with the caller's own path, which moves to a temporary
                        // Document.pdf only if a re-save is needed below. For example, a PDF whose
                        // GetEncryption returns null and for which CorrectPdf reports no change is
                        // never written, and ConvertData points at the caller's file.
                        pdfFilePath = i_importFile.FilePath;
                        // 入力ドキュメントを開く
                        sourceDocument.Open(i_importFile.FilePath,
                            IwPageAcquireMode.AcquireModePage);

                        // エンクリプション取得
                        CIwDALVINIAEncryption enc = sourceDocument.GetEncryption();
                        if (enc != null)
                        {
                            bool isPasswordSetUp = enc.IsOwnerPasswordSetUp();
                            if (!isPasswordSetUp)
                            {
                                isPasswordSetUp = enc.IsUserPasswordSetUp();
                            }
                            // If either password is set, the source is closed and the import stops
                            // with ERROR_OPENED_BYPASSWARDORDERPINTING. The catch for CDtImportException below
                            // picks up that code.
                            if (isPasswordSetUp)
                            {
                                // パスワードが必要なPDF
                                sourceDocument.Close();
                                throw new CDtImportException("Error NeedPassword", DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING);
                            }
                        }

                        if (sourceDocument.GetReaderExtension() != null)
                        {
                            result.IsRemovedPdfReaderExtension = true;
                        }

                        // PDF署名フラグ取得
                        isSignature = CDtPdflUtility.IsSignaturePDF(sourceDocument);

                        bool needSaveAgain = false;
                        // An encryption object with no password set is released by
                        // ChangeOwnerAuthority, and that alone forces a re-save.
                        if (enc != null)
                        {
                            // エンクリプションの解除
                            enc.ChangeOwnerAuthority(string.Empty);
                            needSaveAgain = true;
                        }

                        if (needCorrectPdf)
                        {
                            // CorrectPdf returns whether it changed the source; only a change
                            // forces the re-save here.
                            if (CDtPdflUtility.CorrectPdf(sourceDocument))
                            {
                                needSaveAgain = true;
                            }
                            needCorrectPdf = false;
                        }

                        if (needSaveAgain)
                        {
                            // 再保存先ファイルパスを作成
                            string outputPath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                            pdfFilePath = outputPath + "\\Document.pdf";

                            bool isInternalizeMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath);
                            // Internalize mode or a released encryption copies every page into
                            // targetDocument in contents mode and saves that copy; otherwise the
                            // corrected source is saved directly to the new path.
                            if (isInternalizeMode || enc != null)
                            {
                                // ドキュメントイメージ作成
                                targetDocument.Create(IwPageAcquireMode.AcquireModeContents);
                                int pageCount = sourceDocument.GetNumPages();
                                IwInsertPagesMode sourceInsertPagesMode = isInternalizeMode ? IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                                // ソースからコピー
                                targetDocument.InsertPages(-1,
                                    sourceDocument,
                                    0, pageCount,
                                    false,
                                    sourceInsertPagesMode,
                                    null,
                                    i_changeToStamp);

                                targetDocument.Save(pdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);

                                targetDocument.Close();
                            }
                            else
                            {
                                // 読み込んだファイルで保存を行う
                                sourceDocument.Save(pdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);
                            }
                        }

                        // Closes the source after any re-save and before ConvertData is built.
                        sourceDocument.Close();
                    }

                    // pdfFilePath now names either the caller's file or a temporary Document.pdf,
                    // depending on the branch and on whether a re-save happened.
                    IwInsertPagesMode insertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ? IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                    result.ConvertData = new CDtPDFFileData(pdfFilePath,  //変換後のファイルパス
                        needCorrectPdf,
                        isSignature,               // 署名付きPDFフラグ
                        insertPagesMode,
                        i_changeToStamp
                        );
                    // Success is set and then replaced by FailNotAllowEditBySignature for signed
                    // files; ConvertData is kept in both cases.
                    result.Result = DtImportResult.Success;

                    // 署名付き文書の場合、操作不許諾として処理する。
                    if (result.Result == DtImportResult.Success
                        && isSignature == true)
                    {
                        result.Result = DtImportResult.FailNotAllowEditBySignature;
                    }
                }
                catch (CIwAPIException exception)
                {
                    // A memory failure is logged and rethrown as OutOfMemoryException, which the
                    // outer OutOfMemoryException catch logs again and rethrows. The other codes
                    // set a Result without logging here, and the exception is stored.
                    if(CDtPdflUtility.IsOutOfMemoryException(exception))
                    {
                        CDtDefines.LOGGER.LogErrorException(exception);
                        throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", exception);
                    }
                    // Missing files, access failures and files over the size limit all report
                    // ERROR_FILE_NOT_FOUND; unsupported data, unsupported security handlers and
                    // missing values report UnsupportedVersion.
                    switch(exception.ErrorCode)
                    {
                        case IwErrorCode.DalviniaErrorNoFileOrDirectory:
                        case IwErrorCode.DalviniaErrorFileAccess:
                        case IwErrorCode.DalviniaErrorExceededFileSizeLimit:
                            // ファイルが見つからない。ファイル情報の獲得に失敗した場合。
                            // ファイルサイズが上限を超えている場合。
                            result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                            break;

                        case IwErrorCode.DalviniaErrorPasswordWrong:
                            // パスワードの認証に失敗した場合。
                            result.Result = DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING;
                            break;

                        case IwErrorCode.DalviniaErrorUnsupportedPdfData:
                        case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler:
                        case IwErrorCode.DalviniaErrorNoValue:
                            result.Result = DtImportResult.UnsupportedVersion;
                            break;

                        case IwErrorCode.DalviniaErrorIllegalPdfFile:
                            result.Result = DtImportResult.ERROR_DATABROKEN;
                            break;

                        default:
                            result.Result = DtImportResult.ERROR_FAILURE;
                            break;
                    }
                    result.Exception = exception;
                }
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            catch (CDtDiskNoSpaceException exception)
            {
                // A CDtDiskNoSpaceException thrown anywhere in the body is reported as
                // InsufficientDiskCapacity.
                CDtDefines.LOGGER.LogErrorException(exception);
                result.Result = DtImportResult.InsufficientDiskCapacity;
                result.Exception = exception;
            }
            catch (CDtImportException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // The Result is cast straight from the code the exception carries, so whatever
                // DtImportResult value was put into it comes back out unchanged.
                result.Result = (DtImportResult)exception._ReturnCode;
                result.Exception = exception;
            }
            catch (Exception exception)
            {
                // Any remaining exception type becomes ERROR_FAILURE and is not rethrown, so apart
                // from memory shortage, failures in the body come back as Result codes.
                CDtDefines.LOGGER.LogErrorException(exception);
                result.Result = DtImportResult.ERROR_FAILURE;
                result.Exception = exception;
            }
            finally
            {
                // Each document is released on its own, so a failure after creating only the
                // source still releases it.
                if (sourceDocument != null)
                {
                    sourceDocument.DeleteDALVINIADocument();
                    sourceDocument.Dispose();
                    sourceDocument = null;
                }

                if (targetDocument != null)
                {
                    targetDocument.DeleteDALVINIADocument();
                    targetDocument.Dispose();
                    targetDocument = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName,
                    "Return = {0}",
                    result);
            }

            return result;
        }


        /// <summary>
        /// IWEファイルをインポートのために変更します。
        /// </summary>
        /// <param name="i_importFile">インポートファイル情報。</param>
        /// <param name="i_fileTemporaryFolder">一時フォルダのパス。</param>
        /// <param name="i_authorName">作成者名[Null: 元の作成者を使用 それ以外: 変更する]</param>
        /// <exception cref="SecurityException">
        /// 現在のコードが必要なアクセス許可を持っていない場合にスローされます。
        /// </exception>
        /// <exception cref="OutOfMemoryException">メモリが不足している場合にスローされます</exception>
        /// <returns>インポートファイル情報。</returns>
        private static DT_IMPORT_FILE convertImportIwe(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, string i_authorName)
        {
            string methodName = CLASS_NAME + ".convertImportIwe";

            var importFileResult = i_importFile;
            // Collects one record per IWE page; the finally deletes each page's extracted image
            // and its converted images whether the import succeeds or fails.
            var dmPageList = new List<CDtDmPageData>();
            // Set only just before the PDF is saved. A thrown exception deletes the file if it
            // exists, while failures turned into Result codes leave it on disk.
            string outputPdfFilePath = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_importFile, i_fileTemporaryFolder, i_authorName);

                // Reads the exception already stored on importFileResult and, when it is a
                // CIwAPIException, maps its code to a Result and returns true. A memory failure is
                // thrown as OutOfMemoryException before any mapping. Compared with the PDF
                // converter, this mapping also covers a full disk, a file that cannot be opened
                // and missing authority.
                Func<bool> analyzeApiExceptionResult = () =>
                {
                    CIwAPIException exeption = importFileResult.Exception as CIwAPIException;
                    var isApiException = (exeption != null);
                    if (isApiException)
                    {
                        if (CDtPdflUtility.IsOutOfMemoryException(exeption))
                        {
                            throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", exeption);
                        }

                        CDtDefines.LOGGER.LogErrorException(exeption);
                        switch (exeption.ErrorCode)
                        {
                            case IwErrorCode.DalviniaErrorNoFileOrDirectory:
                            case IwErrorCode.DalviniaErrorFileAccess:
                            case IwErrorCode.DalviniaErrorExceededFileSizeLimit:
                                //ファイルが見つからない。ファイル情報の獲得に失敗した場合。
                                importFileResult.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                                break;

                            case IwErrorCode.DalviniaErrorPasswordWrong: // パスワードの認証に失敗した場合。
                                importFileResult.Result = DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING;
                                break;

                            case IwErrorCode.DalviniaErrorUnsupportedPdfData:
                            case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler:
                            case IwErrorCode.DalviniaErrorNoValue:
                                importFileResult.Result = DtImportResult.UnsupportedVersion;
                                break;

                            case IwErrorCode.DalviniaErrorIllegalPdfFile:
                                importFileResult.Result = DtImportResult.ERROR_DATABROKEN;
                                break;

                            case IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk:
                                importFileResult.Result = DtImportResult.InsufficientDiskCapacity;
                                break;

                            case IwErrorCode.DalviniaErrorOpeningFile:
                                importFileResult.Result = DtImportResult.ERROR_INVALID_FORMAT;
                                break;

                            case IwErrorCode.DalviniaErrorNoAuthority: // 認証失敗。
                                importFileResult.Result = DtImportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS;
                                break;

                            default:
                                importFileResult.Result = DtImportResult.ERROR_FAILURE;
                                break;
                        }
                    }
                    return isApiException;
                };

                // Runs executionHandler through s_synchronousThread under the lock and keeps any
                // exception it throws. An exception whose type is exactly OutOfMemoryException is
                // rethrown; any other is stored on importFileResult and classified.
                // exceptionHandler may be null.
                var executeSyncAndAnalyzeException = new Action<Action, Action>(
                    (executionHandler, exceptionHandler) =>
                    {
                        var exceptionInThread = (Exception)null;
                        lock (s_threadLockObject)
                        {
                            s_synchronousThread.Run(
                                () =>
                                {
                                    try
                                    {
                                        executionHandler();
                                    }
                                    catch (Exception exception)
                                    {
                                        exceptionInThread = exception;
                                    }
                                });
                        }

                        if (exceptionInThread != null)
                        {
                            // The exact type test means subclasses of OutOfMemoryException, such
                            // as InsufficientMemoryException, are stored and classified like other
                            // failures rather than rethrown.
                            if (exceptionInThread.GetType() == typeof(OutOfMemoryException))
                            {
                                throw exceptionInThread;
                            }
                            importFileResult.Exception = exceptionInThread;

                            // For a library error, the Result comes from the error code and
                            // exceptionHandler is not called. For any other failure, the Result is
                            // first set to ERROR_FAILURE, and then exceptionHandler may replace it
                            // with a more specific code.
                            if (analyzeApiExceptionResult() == false)
                            {
                                CDtDefines.LOGGER.LogErrorException(exceptionInThread);
                                importFileResult.Result = DtImportResult.ERROR_FAILURE;

                                if (exceptionHandler != null)
                                {
                                    exceptionHandler();
                                }
                            }
                        }
                    });

                // The helpers above call s_synchronousThread.Run without a null check, so the
                // thread is created here before the first of them runs.
                lock (s_threadLockObject)
                {
                    if (s_synchronousThread == null)
                    {
                        s_synchronousThread = new CDtSynchronousThread();
                        s_synchronousThread.Initialize();
                    }
                }

                // DMImageLib
                using (CDtDMImageLib dmImageLib
                    = new CDtDMImageLib(i_importFile.FilePath))
                {
                    // A count of zero or less sets FailGetIweInfo, which skips the PDF and
                    // annotation stages.
                    var pageCount = dmImageLib.GetFilePageCount();
                    if (0 < pageCount)
                    {
                        for (int pageNum = 0; pageNum < pageCount; pageNum++)
                        {
                            // The second lambda runs only for failures that are not library
                            // errors, and tells how far the page got, since dmPageData is added
                            // before its annotations are read. For page 2 with pages 0 and 1 done,
                            // Count is 2: a failure reading the image or rotation leaves it at 2,
                            // giving FailIwedImageConvertNG, while a failure reading annotations
                            // finds 3, giving FailIwedImageConvert.
                            executeSyncAndAnalyzeException(
                                () =>
                                {
                                    var dmPageData = new CDtDmPageData();
                                    // A placeholder until the PDF stage assigns the index of the
                                    // page's first output page.
                                    dmPageData.PageIndex = -1;
                                    dmPageData.OriginalPageImage = dmImageLib.GetPageImageFile(pageNum);
                                    var rotation = dmImageLib.GetPageRotation(pageNum);
                                    // Rotation is rounded away from zero and kept only if it is a
                                    // multiple of 90: 89.6 becomes 90, 270.5 becomes 271 and then
                                    // 0, -90 stays -90, and 45 becomes 0.
                                    dmPageData.PageRotation = Convert.ToInt32(Math.Round(rotation, MidpointRounding.AwayFromZero));
                                    if(dmPageData.PageRotation % 90 != 0)
                                    {
                                        // 90度単位以外の回転は想定しないため0度とする
                                        dmPageData.PageRotation = 0;
                                    }
                                    dmPageList.Add(dmPageData);

                                    dmPageData.PageAnnotationList =
                                        dmImageLib.GetDMAnnotationList(pageNum);
                                },
                                () =>
                                {
                                    if (pageNum < dmPageList.Count)
                                    {
                                        importFileResult.Result = DtImportResult.FailIwedImageConvert;
                                    }
                                    else
                                    {
                                        importFileResult.Result = DtImportResult.FailIwedImageConvertNG;
                                    }
                                });

                            // The first stored exception stops the page loop; pages read so far
                            // stay in dmPageList, so the finally still deletes their images.
                            if (importFileResult.Exception != null)
                            {
                                break;
                            }
                        }

                    }
                    else
                    {
                        importFileResult.Result = DtImportResult.FailGetIweInfo;
                    }
                }

                // IWEファイルから取り出したページ画像をPDFに変換する
                if (importFileResult.Result == DtImportResult.None)
                {
                    CIwDALVINIADocument outputDocument = null;
                    bool IsCreate = false;
                    bool IsOpenOrCreate = false;

                    try
                    {
                        outputDocument = new CIwDALVINIADocument();
                        outputDocument.CreateDALVINIADocument();
                        IsCreate = true;

                        outputDocument.Create(IwPageAcquireMode.AcquireModePage);
                        IsOpenOrCreate = true;

                        // 挿入ページ数
                        int insertPages = 0;
                        // 挿入先ページのカーソル
                        int targetPageCursor = 0;

                        // targetPageCursor counts the pages inserted so far. Each page's PageIndex
                        // is the cursor before its images, and each image goes to position
                        // targetPageCursor - 1. If page 0 yields two images and each insert
                        // reports one page, they go to -1 and then 0, and page 1 gets PageIndex 2;
                        // an insert reporting zero pages does not move the cursor.
                        for (int dmIndex = 0; dmIndex < dmPageList.Count; dmIndex++)
                        {
                            dmPageList[dmIndex].PageIndex = targetPageCursor;

                            executeSyncAndAnalyzeException(
                                () =>
                                {
                                    // No maximum size is passed, so page images are not resized.
                                    dmPageList[dmIndex].SupportedImageList
                                        = CDtFileUtility.GetSupportedImage(
                                            dmPageList[dmIndex].OriginalPageImage,
                                            i_fileTemporaryFolder,
                                            null);
                                },
                                () =>
                                {
                                    importFileResult.Result = DtImportResult.FailIwedImageConvertNG;
                                });

                            // Stops at the first failure; the save below is then skipped because
                            // Exception is set.
                            if (importFileResult.Exception != null)
                            {
                                break;
                            }
                            for (int supportedImageIndex = 0; supportedImageIndex < dmPageList[dmIndex].SupportedImageList.Count; supportedImageIndex++)
                            {
                                int targetPageIndex = targetPageCursor - 1;
                                
                                outputDocument.InsertImagePage(targetPageIndex,
                                    dmPageList[dmIndex].SupportedImageList[supportedImageIndex],
                                    IwFilterType.FilterNotSpecified,
                                    90,
                                    false,
                                    ref insertPages);
                                if (0 < insertPages)
                                {
                                    targetPageCursor += insertPages;
                                }
                            }
                        }
                        // Saved only when no page failed. Unlike the other converters, the file is
                        // named after the source: its name without extension plus the first entry
                        // of CDtDefines.PDF_EXTENSION, inside the "Document" folder.
                        if (importFileResult.Exception == null)
                        {
                            // 出力フォルダ
                            var outputPath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                            string outputFileName = Path.GetFileNameWithoutExtension(i_importFile.FilePath) + CDtDefines.PDF_EXTENSION[0];
                            outputPdfFilePath = Path.Combine(outputPath, outputFileName);

                            outputDocument.Save(outputPdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // A failure while building or saving stores the exception and maps library
                        // codes; other failures become ERROR_FAILURE. A memory-coded library error
                        // is thrown from analyzeApiExceptionResult as OutOfMemoryException and
                        // leaves through the outer catch, which deletes the output PDF.
                        importFileResult.Exception = exception;
                        bool isApiException = analyzeApiExceptionResult();
                        if (isApiException == false)
                        {
                            CDtDefines.LOGGER.LogErrorException(exception);
                            importFileResult.Result = DtImportResult.ERROR_FAILURE;
                        }
                    }
                    finally
                    {
                        if (outputDocument != null)
                        {
                            #region CPDFL APIのクローズ処理
                            // Close is called only if Create succeeded, and DeleteDALVINIADocument
                            // only if CreateDALVINIADocument succeeded. This matches the flags set
                            // right after each call.
                            if (IsOpenOrCreate == true)
                            {
                                outputDocument.Close();
                            }
                            if (IsCreate == true)
                            {
                                outputDocument.DeleteDALVINIADocument();
                            }
                            #endregion

                            outputDocument.Dispose();
                            outputDocument = null;
                        }
                    }
                }

                // Annotation の挿入
                bool isAnnotationRounded = false;
                if (importFileResult.Result == DtImportResult.None)
                {
                    CDtPDFModelAccessor pdfModelAccessor = null;
                    bool IsOpen = false;

                    try
                    {
                        string password = string.Empty;
                        pdfModelAccessor = new CDtPDFModelAccessor(password);
                        // The saved PDF is reopened through CDtPDFModelAccessor so rotations and
                        // annotations can be applied to it and saved back to the same path.
                        pdfModelAccessor.Open(outputPdfFilePath);
                        IsOpen = true;

                        // PDFモデルデータの読み出し
                        CDtPDFModelData pdfModelData;
                        pdfModelData = pdfModelAccessor.GetPDFModelData();

                        // Annotation変換処理
                        var annotationConverter =
                            new CDtIweAnnotationConverter(pdfModelData.PdfModel);
                        // For a rotated page every image made from it is rotated: PageIndex 2 with
                        // two images and rotation 90 sets pages 2 and 3. Annotations are converted
                        // against PageIndex, the page's first output page, and isAnnotationRounded
                        // becomes true if any page reports rounding.
                        for (int dmIndex = 0; dmIndex < dmPageList.Count; dmIndex++)
                        {
                            // 変換後のPDFに回転を設定する
                            if (dmPageList[dmIndex].PageRotation != 0)
                            {
                                for (int targetPageCursor = 0; targetPageCursor < dmPageList[dmIndex].SupportedImageList.Count; targetPageCursor++)
                                {
                                    //強制実施フラグ ON
                                    pdfModelAccessor.SetRotatePage(dmPageList[dmIndex].PageIndex + targetPageCursor, dmPageList[dmIndex].PageRotation, true);
                                }
                            }

                            if (dmPageList[dmIndex].PageAnnotationList != null
                                && 0 < dmPageList[dmIndex].PageAnnotationList.Count)
                            {
                                CDtIweAnnotationConvertResult convertResult = annotationConverter.ConvertIweAnnotation(dmPageList[dmIndex].PageAnnotationList, dmPageList[dmIndex].PageIndex, i_authorName);
                                isAnnotationRounded |= convertResult.IsRounded;
                            }
                        }

                        // 更新を保存
                        pdfModelAccessor.Save(outputPdfFilePath, IwSaveFlags.SaveFull | IwSaveFlags.SaveCollectGarbage);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // Failures here that are not library errors become
                        // FailIweAnnotationConvert rather than ERROR_FAILURE, and the PDF already
                        // saved is not deleted.
                        importFileResult.Exception = exception;
                        bool isApiException = analyzeApiExceptionResult();
                        if (isApiException == false)
                        {
                            CDtDefines.LOGGER.LogErrorException(exception);
                            importFileResult.Result = DtImportResult.FailIweAnnotationConvert;
                        }
                    }
                    finally
                    {
                        if (pdfModelAccessor != null)
                        {
                            #region APIのクローズ処理
                            // Close only follows a successful Open, while Dispose runs in either
                            // case.
                            if (IsOpen == true)
                            {
                                pdfModelAccessor.Close();
                            }
                            #endregion
                            pdfModelAccessor.Dispose();
                            pdfModelAccessor = null;
                        }
                    }
                }

                // Success requires every stage to have left Result at None; ConvertData then
                // points at the annotated PDF.
                if (importFileResult.Result == DtImportResult.None)
                {
                    if (i_importFile.ChapterName == null)
                    {
                        i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                    }

                    IwInsertPagesMode insertPagesMode = CDtFileUtility.IsInsertInternalizeMode(i_importFile.FilePath) ? IwInsertPagesMode.InsertInternalize : IwInsertPagesMode.InsertExternalize;
                    importFileResult.ConvertData = new CDtIweFileData(outputPdfFilePath, insertPagesMode, isAnnotationRounded);
                    importFileResult.Result = DtImportResult.Success;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);

                if (File.Exists(outputPdfFilePath))
                {
                    File.Delete(outputPdfFilePath);
                }
                throw;
            }
            finally
            {
                #region 後始末
                // Runs on every exit: each page's extracted image is deleted, and its converted
                // images too when that list was filled; a page whose conversion never ran has a
                // null list.
                if (dmPageList != null)
                {
                    for (int dmIndex = 0; dmIndex < dmPageList.Count; dmIndex++)
                    {
                        File.Delete(dmPageList[dmIndex].OriginalPageImage);
                        if (dmPageList[dmIndex].SupportedImageList != null)
                        {
                            foreach (var supportedImagePath in dmPageList[dmIndex].SupportedImageList)
                            {
                                File.Delete(supportedImagePath);
                            }
                        }
                    }
                }
                #endregion

                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName,
                    "Return = {0}",
                    importFileResult);
            }

            return importFileResult;
        }

        /// <summary>
        /// ファイルのチェックを行います。
        /// </summary>
        /// <param name="i_importFile">取り込み対象ファイル情報。</param>
        /// <returns>ファイル情報。</returns>
        private static DT_IMPORT_FILE isImportableFile(DT_IMPORT_FILE i_importFile)
        {
            var result = i_importFile;

            // File.Exists is false for a null or missing path, and that gives
            // ERROR_FILE_NOT_FOUND. A readable file leaves Result and Exception untouched.
            if (File.Exists(i_importFile.FilePath))
            {
                //ファイルアクセス権限チェック
                if (!CDtFileUtility.CanReadFile(i_importFile.FilePath))
                {
                    result.Result = DtImportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS;
                    result.Exception = null;
                }
            }
            else
            {
                result.Result = DtImportResult.ERROR_FILE_NOT_FOUND;
                result.Exception = null;


            }
            return result;
        }
        #endregion


        #region CDtDmPageData
        /// <summary>
        /// IWE変換処理で利用するページ編集情報を記録するクラスです。
        /// </summary>
        private class CDtDmPageData
        {
            #region Property

            /// <summary>
            /// オリジナル画像を取得もしくは設定します。
            /// </summary>
            internal string OriginalPageImage { get; set; }

            /// <summary>
            /// 現在のページ位置を取得もしくは設定します。
            /// </summary>
            internal int PageIndex { get; set; }

            /// <summary>
            /// 現在のページの回転方向を取得もしくは設定します。
            /// </summary>
            internal int PageRotation { get; set; }

            /// <summary>
            /// サポートする画像ファイルのリストを取得もしくは設定します。
            /// </summary>
            internal IList<string> SupportedImageList { get; set; }

            /// <summary>
            /// ページの注釈情報リストを取得もしくは設定します。
            /// </summary>
            internal IList<CDtDMAnnotation> PageAnnotationList { get; set; }

            #endregion Property

            #region インスタンス化
            /// <summary>
            /// インスタンスを初期化します。
            /// </summary>
            internal CDtDmPageData()
            {
            }
            #endregion インスタンス化

            /// <summary>
            /// このインスタンスが保持する情報を文字列で返します。
            /// </summary>
            /// <returns>インスタンスが保持する情報</returns>
            public override string ToString()
            {
                // Formats with the current culture; the two lists appear through their own
                // ToString, which for a List<T> is the type name, not the items.
                var result = string.Format(
                    provider: System.Globalization.CultureInfo.CurrentCulture,
                    format: "OriginalPageImage: {0}, PageIndex: {1}, PageRotation: {2}, SupportedImageList: {3}, PageAnnotationList: {4}",
                    args: new object[] {
                        OriginalPageImage,
                        PageIndex,
                        PageRotation,
                        SupportedImageList,
                        PageAnnotationList
                        }
                    );
                return result;
            }
        }
        #endregion CDtDmPageData

        #region CDtTimeoutCallbackHandler

        /// <summary>
        /// Adapts the caller's ImportTimeoutCallback to the callback that CDtFileConverter is
        /// given, so the caller decides what happens when the conversion reports a timeout.
        /// </summary>
        private class CDtTimeoutCallbackHandler
        {
            /// <summary>
            /// The private parameterless constructor leaves only the one taking a handler usable
            /// outside this type.
            /// </summary>
            private CDtTimeoutCallbackHandler()
            { }

            public CDtTimeoutCallbackHandler(ImportTimeoutCallback i_timeoutHandler)
            {
                m_timeoutEventHandler = i_timeoutHandler;
            }

            /// <summary>
            /// Holds the caller's handler, which may be null; the constructor assigns it once.
            /// </summary>
            public event ImportTimeoutCallback m_timeoutEventHandler = null;

            /// <summary>
            /// A Timeout status with a handler asks the caller: IsAcceptRetry is passed in, the
            /// caller's TimeoutPostProcessing choice is carried into the result, and Timeout is set
            /// to 60. Any other status, or a missing handler, gives Cancel.
            /// </summary>
            public CDtFileConvertCallBackResult WriterTimeoutCallbackHandler(DtFileConvertStatus i_status, bool i_isAcceptRetry)
            {
                string methodName = CLASS_NAME + ".WriterTimeoutCallbackHandler";
                var callBackResult = new CDtFileConvertCallBackResult();
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(methodName,
                        "Argument1 = {0} : Argument2 = {1}",
                        i_status, i_isAcceptRetry);

                    if (i_status == DtFileConvertStatus.Timeout)
                    {
                        if (m_timeoutEventHandler != null)
                        {
                            var timeoutEventArgs = new CDtTimeoutEventArgs();
                            timeoutEventArgs.IsAcceptRetry = i_isAcceptRetry;

                            m_timeoutEventHandler(timeoutEventArgs);
                            // The cast carries the caller's value across by number, so the
                            // caller's values must line up with those of DtTimeoutPostProcessing
                            // for a choice to mean the same on both sides.
                            callBackResult.TimeoutPostProcessing = (DtTimeoutPostProcessing)timeoutEventArgs.TimeoutPostProcessing;
                            callBackResult.Timeout = 60; // 次回処理待ちの秒数
                        }
                        else
                        {
                            callBackResult.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                        }
                    }
                    else
                    {
                        callBackResult.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(methodName,
                        "Return = {0}",
                        callBackResult);
                }
                return callBackResult;
            }
        }
        #endregion

    }
}
