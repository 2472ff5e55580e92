/*
 * Exports the binder document's pages as TIFF or JPEG image files on behalf of a CDtOutputHandler
 * passed in at construction. Each export first validates its settings. It then reads the PDF model
 * data and page count from the handler's binder document, turns a DtRange output range into a page
 * list, and hands everything to a TIFF or JPEG file maker. The maker's return code is mapped into
 * a result object tagged "MBL". Out-of-memory and CIwException failures are reported through that
 * object, while every other exception is logged and rethrown. Dispose only drops the handler
 * reference, so no export may be called after it.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert;
using Selnevel.elroVo.Binder.Output;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// elroVo_MBL出力画像系ハンドラクラス。
    /// </summary>
    internal class CDtOutputImageHandler : IDisposable
    {

        #region 定数の宣言

        /// <summary>
        /// Prefix for the function names written by the start and end log calls in every member of
        /// this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOutputImageHandler";

        #endregion

        #region フィールドの宣言

        /// <summary>
        /// 廃棄済みかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 出力ハンドラのインスタンス
        /// </summary>
        private CDtOutputHandler m_outputHandler;

        #endregion
        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Target for conversion")]
        private CDtOutputImageHandler()
        {
        }

        #endregion

        #region 一般コンストラクタ

        /// <summary>
        /// 一般コンストラクタ
        /// </summary>
        /// <param name="i_outputHandler">CDtOutputHandler</param>
        public CDtOutputImageHandler(CDtOutputHandler i_outputHandler)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0}", i_outputHandler);

                // This null check lets the export methods dereference m_outputHandler without
                // testing it. The end log in finally is still written when the exception is
                // thrown.
                if (null == i_outputHandler)
                {
                    throw new ArgumentNullException("i_outputHandler");
                }

                // Only the reference is kept. This class never disposes the output handler;
                // Dispose merely clears this field.
                this.m_outputHandler = i_outputHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName);
            }

        }

        #endregion
        #region ToStringメソッド

        /// <summary>
        /// 現在のObject の String表現を返します。
        /// </summary>
        /// <returns>現在のObject の String表現を含んだString。</returns>
        public override string ToString()
        {
            // Only the base Object representation is formatted, so no field of this handler
            // appears in the string.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }

        #endregion

        #region IDisposeメンバ

        /// <summary>
        /// オブジェクトを廃棄します。このオブジェクトはGCの管理下から開放されます。
        /// </summary>
        public void Dispose()
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // Dispose(true) clears the handler reference. SuppressFinalize follows the usual
                // dispose pattern, although no finalizer is declared here.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName);
            }
        }

        #endregion

        #region メソッドの宣言

        /// <summary>
        /// Tiff出力処理
        /// </summary>
        /// <param name="i_exportSettings">Tiff出力設定</param>
        /// <returns>出力結果</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Target for conversion")]
        public CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            // Stays null until both argument checks pass. Those argument exceptions are not
            // CIwException, so they reach the general catch, which logs and rethrows them.
            CDtExportTiffResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0}", i_exportSettings);

                if (null == i_exportSettings)
                {
                    throw new ArgumentNullException("i_exportSettings");
                }

                // A range object is required even when no page list is wanted; only its RangeMode
                // decides whether a page list is built.
                if (null == i_exportSettings.OutputRange)
                {
                    throw new ArgumentException("出力範囲を指定してください。");
                }

                result = new CDtExportTiffResult("MBL");

                // The accessor wraps the document's PDF model data and is disposed when the TIFF
                // conversion returns or throws.
                using (CDtPDFModelAccessor pdfAccessor = new CDtPDFModelAccessor(this.m_outputHandler.BinderFile.Document.GetPDFModelData(), false))
                {
                    IList<int> outputRangeList = null;

                    // Only DtRange mode turns RangeValue into page numbers, with 1 and the
                    // document's page count passed alongside it. For any other mode the maker
                    // receives a null list.
                    if (i_exportSettings.OutputRange.RangeMode == DtOutputRangeMode.DtRange)
                    {
                        outputRangeList = CDtPrepressCreator.ConvertOutputPageRangeList(i_exportSettings.OutputRange.RangeValue, 1, this.m_outputHandler.BinderFile.Document.GetPageCount());
                    }

                    // The maker gets the output file, colour mode, resolution, compression,
                    // annotation flag and CancelToken. Its DtMakeFileResult is returned to this
                    // method, not thrown.
                    DtMakeFileResult errCode = new CDtTiffFileMaker().ConvertTiff(pdfAccessor, i_exportSettings.OutputFile, outputRangeList, i_exportSettings.ColorMode, i_exportSettings.Resolution, i_exportSettings.CompressionFormat, i_exportSettings.IsDrawAnnotation, i_exportSettings.CancelToken);

                    // A failing code from the maker still ends in a normal return. The mapped
                    // value, not an exception, is how the caller learns of it.
                    result.Result = CDtOutputter.ConvertExportResultCode(errCode);
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory is turned into a result rather than propagated. The enum value is
                // stored both as an int in ReturnCode and as Result.
                result.ReturnCode = (int)DtOutputResultCode.OutOfMemory;
                result.Result = DtOutputResultCode.OutOfMemory;
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            catch (CIwException ex)
            {
                // Library exceptions are translated into module id, return code and result, so the
                // caller gets the failure in the returned object instead of an exception.
                CDtOutputResult ret = CDtOutputter.ConvertExportResult(ex);
                result.ModuleId = ret.ModuleId;
                result.ReturnCode = ret.ReturnCode;
                result.Result = ret.Result;

                CDtDefines.LOGGER.LogErrorException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // Any other exception, including the argument checks above, is logged and rethrown
                // unchanged.
                throw;
            }
            finally
            {
                // Logs the result even when it is still null because validation failed.
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Jpeg出力処理
        /// </summary>
        /// <param name="i_exportSettings">Jpeg出力設定</param>
        /// <returns>出力結果</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Target for conversion")]
        public CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            CDtExportJpegResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0}", i_exportSettings);

                if (null == i_exportSettings)
                {
                    throw new ArgumentNullException("i_exportSettings");
                }

                if (null == i_exportSettings.OutputRange)
                {
                    throw new ArgumentException("出力範囲を指定してください。");
                }

                result = new CDtExportJpegResult("MBL");

                // Unlike the TIFF path, JPEG conversion reads through a CDtManuscriptPdfAccessor
                // built from the same PDF model data, with no using block around it.
                CDtManuscriptPdfAccessor accessor = new CDtManuscriptPdfAccessor(this.m_outputHandler.BinderFile.Document.GetPDFModelData());

                IList<int> outputRangeList = null;

                // Same range handling as the TIFF export: a null list is passed for any mode other
                // than DtRange.
                if (i_exportSettings.OutputRange.RangeMode == DtOutputRangeMode.DtRange)
                {
                    outputRangeList = CDtPrepressCreator.ConvertOutputPageRangeList(i_exportSettings.OutputRange.RangeValue, 1, this.m_outputHandler.BinderFile.Document.GetPageCount());
                }

                CDtJpegFileMaker maker = new CDtJpegFileMaker();

                // Besides the TIFF-style options, the JPEG maker takes a quality level and the
                // flag for clearing files at interruption. The maker instance is kept so that its
                // ConvertedJpegFiles can be read afterwards.
                DtMakeFileResult errCode = maker.ConvertJpeg(accessor, i_exportSettings.OutputFile, outputRangeList, i_exportSettings.ColorMode, i_exportSettings.Resolution, i_exportSettings.QualityLevel, i_exportSettings.IsDrawAnnotation, i_exportSettings.IsClearFilesAtInterruption, i_exportSettings.CancelToken);

                result.Result = CDtOutputter.ConvertExportResultCode(errCode);

                // The file list is copied whatever code the maker returned, but only when the
                // maker returns. If it throws, JpegFiles stays as the result constructor left it.
                foreach (string path in maker.ConvertedJpegFiles)
                {
                    result.JpegFiles.Add(path);
                }
            }
            catch (OutOfMemoryException ex)
            {
                result.ReturnCode = (int)DtOutputResultCode.OutOfMemory;
                result.Result = DtOutputResultCode.OutOfMemory;
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            catch (CIwException ex)
            {
                CDtOutputResult ret = CDtOutputter.ConvertExportResult(ex);
                result.ModuleId = ret.ModuleId;
                result.ReturnCode = ret.ReturnCode;
                result.Result = ret.Result;

                CDtDefines.LOGGER.LogErrorException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region デストラクタ

        #region Dispose(bool disposing)メソッド

        /// <summary>
        /// オブジェクトを廃棄します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースとアンマネージリソースの両方を解放する場合は true。アンマネージリソースだけを解放する場合は false。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0}", i_disposing);

                // The flag makes repeated Dispose calls no-ops. With i_disposing false, nothing is
                // released and only the flag is set.
                if (this.m_disposed != true)
                {
                    if (i_disposing)
                    {
                        // Dropping the reference leaves the output handler itself undisposed. Any
                        // export called after this dereferences null.
                        this.m_outputHandler = null;
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName);
            }

        }
        #endregion

        #endregion
    }
}
