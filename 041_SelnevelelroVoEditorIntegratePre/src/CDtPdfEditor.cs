using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using ThreadManaged = Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using System.Collections.Specialized;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// Holds no document of its own: every wrapper comes from m_editorPreviewManager, either from
    /// its ModelWrapperManager or from the thumbnail viewer's ShowPreviewData. Dispose ends and
    /// releases a lock manager that is still held.
    /// </summary>
    public class CDtPdfEditor : IDisposable
    {
        /// <summary>
        /// Source of the thumbnail viewer, the preview data cache, the wrapper manager, the edit
        /// information and the owner window handle used by every method; set once by the
        /// constructor and never replaced.
        /// </summary>
        private CDtEditorPreviewManager m_editorPreviewManager;
        /// <summary>
        /// Last write time of the library file, recorded at the end of a successful EditStart. Edit
        /// compares it with the file's current time before saving and resets it to MinValue when
        /// the session ends; while it is MinValue, any existing file counts as changed.
        /// </summary>
        private DateTime m_lastWriteDateTime = DateTime.MinValue;
        /// <summary>
        /// Created lazily by fileLock and kept for the whole edit session; fileUnlock and Dispose
        /// end its lock control, dispose it and set it back to null, so a later fileLock starts
        /// with a new one.
        /// </summary>
        private CDtFileLockManager m_fileLockManager;
        /// <summary>
        /// Preview file path saved by repreview before the preview is re-shown from the library
        /// file; Edit's cleanup writes it back into the thumbnail viewer, the temp page viewer and
        /// the preview cache when the session was a re-preview, then clears it.
        /// </summary>
        private string m_beforeFilePath;

        /// <summary>
        /// Read through to the preview manager on every access, so it always reflects the wrapper
        /// manager that manager holds at that moment.
        /// </summary>
        public CDtDesktopDocumentModelWrapperManager ModelWrapperManager
        {
            get { return m_editorPreviewManager.ModelWrapperManager; }
        }

        /// <summary>
        /// Only keeps the manager reference; no lock, wrapper or session state is created until a
        /// method needs it.
        /// </summary>
        public CDtPdfEditor(CDtEditorPreviewManager i_editorPreviewManager)
        {
            m_editorPreviewManager = i_editorPreviewManager;
        }

        /// <summary>
        /// Splits the cached file at i_targetPage into two files in i_cacheFolderPath and returns
        /// their paths in a CDtPdfEditingInfomation. Pages before the target go to a file numbered
        /// 1, built from the cache file through its own wrapper; the cache file itself is then
        /// moved to a file numbered 2 and trimmed to the target page onward. For a 10-page file and
        /// i_targetPage 4, the logs show indexes 3 to 9 deleted from the first file and 0 to 2 from
        /// the second, leaving pages 1-3 and 4-10.
        /// </summary>
        public CDtIpcResultData DividePdf(string i_libraryFilePath, string i_cacheFilePath, string i_cacheFolderPath, int i_targetPage)
        {
            // Only a page number of zero or less goes through ValidateArgument, whose return value
            // then replaces it; positive numbers are used as given.
            if (i_targetPage <= 0)
            {
                i_targetPage = CDtBrowserUtility.ValidateArgument<int>(i_targetPage, "i_targetPage");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                // Filled step by step across both halves; it becomes DetailData only after both
                // files were written, so any early return leaves DetailData unset.
                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                //分割前
                CDtDesktopDocumentModelWrapper wrapper = null;

                try
                {
                    // With i_isEnd null, getDividedFilePath deletes any file already at the target
                    // name and returns the path without copying anything, so the first half exists
                    // only once SaveAs writes it. For a cache file named report.pdf this is
                    // 'report _1.pdf' in the cache folder.
                    string dividedFilePath1 = getDividedFilePath(i_cacheFilePath, i_cacheFolderPath, 1, null);

                    //分割前ファイルを改ページ前だけで作成する
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:Open {0} at {1}", i_cacheFilePath, _methodName);

                    // i_isCancel is true because this half rewrites cache contents: if the file
                    // was shown in the thumbnail viewer's Preview mode, that preview is cancelled.
                    // The cache file is the document and dividedFilePath1 is handed over as the
                    // save path.
                    wrapper = this.getWrapper(i_cacheFilePath, dividedFilePath1, i_libraryFilePath, true, DtPreviewWindow.ThumbnailViewer );
                    // null covers both a wrapper the manager could not supply and one that was not
                    // open in Preview mode; nothing has been changed yet, so the result is a
                    // Retry.
                    if (wrapper == null)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Retry;
                        resultData.ErrorMessageID = "MG_FLV_0121";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                        resultData.InnerException = null;
                        return resultData;
                    }

                    // A null OpenState lets the document through. Otherwise its authority state
                    // must include Edit, or the operation is refused as an Error
                    // rather than a Retry.
                    if (wrapper.OpenState != null)
                    {
                        if (!wrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                        {
                            resultData.Result = DtResultType.Failure;
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageID = "MG_FLV_0368";
                            resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("651");
                            resultData.InnerException = null;
                            return resultData;
                        }
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", _methodName);

                    // Reader-extension and PDF/A markings are removed from the open document
                    // before pages are deleted; their presence is not a reason to refuse, whereas
                    // a certified document below ends the operation with an Error.
                    if (wrapper.HasPdfReaderExtension)
                    {
                        CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", _methodName);

                        wrapper.RemoveReaderExtension();
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", _methodName);

                    if (wrapper.IsCompliantWithPdfA)
                    {
                        CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", _methodName);

                        wrapper.RemovePDFAInfo();
                    }

                    // Checked after the removals, so a certified file returns here with those
                    // removals made only in the open wrapper; no SaveAs has run, and the finally
                    // block still passes the wrapper to Delete.
                    if (wrapper.IsPdfCertifiedDocument())
                    {
                        resultData.Result = DtResultType.Failure;

                        resultData.ErrorMessageID = "MG_PRV_0008";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("561");
                        resultData.ErrorType = DtResultErrorType.Error;
                        return resultData;
                    }

                    editingInformation.EditingPage = i_targetPage;
                    // SourceTotalPage is read before any deletion; the index list below is
                    // requested from editingInformation only after EditingPage and SourceTotalPage
                    // are both set, and the log line records the 0-based range it covers.
                    editingInformation.SourceTotalPage = wrapper.GetTotalPage();

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, _methodName);

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:DeletePages Start={0} End={1} at {2}", i_targetPage - 1, editingInformation.SourceTotalPage - 1, _methodName);

                    wrapper.DeletePages(editingInformation.GetDivideIndexListOverEditingPage());

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:Save {0} at {1}", dividedFilePath1, _methodName);

                    wrapper.SaveAs(wrapper.SaveFilePath, DtSaveMode.Normal);

                    editingInformation.DivideFilePath = dividedFilePath1;
                }
                finally
                {
                    // Runs on every exit from the first half, early returns included, so the
                    // wrapper opened on the cache file is handed to Delete in Separate mode before
                    // the second half moves that file.
                    if (wrapper != null)
                    {
                        this.ModelWrapperManager.Delete(wrapper, DtDocumentUsageMode.Separate);
                    }
                }

                // Reset so that the second finally block cannot pass the first wrapper to Delete
                // again if getDividedFilePath or the lookup throws before a new wrapper is
                // assigned.
                wrapper = null;

                try
                {
                    // i_isEnd true moves the cache file itself onto the '_2' name after deleting
                    // any old file there, so from here on the cache path no longer exists and the
                    // second wrapper is opened on the moved file, which is both its document and
                    // its save path.
                    string dividedFilePath2 = getDividedFilePath(i_cacheFilePath, i_cacheFolderPath, 2, true);

                    //分割後ファイルを改ページ以降だけで作成する
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:Open {0} at {1}", dividedFilePath2, _methodName);

                    // Fetched straight from the manager instead of through getWrapper, so there is
                    // no Preview-mode check and no cancel of the viewer; the condition below
                    // instead requires a wrapper that is open and already in Separate mode.
                    wrapper = this.ModelWrapperManager.GetWrapper(dividedFilePath2, dividedFilePath2, i_libraryFilePath, 0, DtDocumentUsageMode.Separate, DtPreviewWindow.ThumbnailViewer);
                    if (wrapper == null || wrapper.DocumentUsageMode != DtDocumentUsageMode.Separate || !wrapper.IsOpen)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Retry;
                        resultData.ErrorMessageID = "MG_FLV_0121";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                        resultData.InnerException = null;
                        return resultData;
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", _methodName);

                    if (wrapper.HasPdfReaderExtension)
                    {
                        CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", _methodName);

                        wrapper.RemoveReaderExtension();
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", _methodName);

                    if (wrapper.IsCompliantWithPdfA)
                    {
                        CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", _methodName);

                        wrapper.RemovePDFAInfo();
                    }

                    if (wrapper.IsPdfCertifiedDocument())
                    {
                        resultData.Result = DtResultType.Failure;

                        resultData.ErrorMessageID = "MG_PRV_0008";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("571");
                        resultData.ErrorType = DtResultErrorType.Error;
                        return resultData;
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:DeletePages Start={0} End={1} at {2}", 0, i_targetPage - 2, _methodName);

                    // These are the pages before the target, removed so that the moved file keeps
                    // the target page and everything after it; the log shows them as indexes 0 to
                    // i_targetPage - 2.
                    wrapper.DeletePages(editingInformation.GetDivideIndexListUnderEditingPage());

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:Save {0} at {1}", dividedFilePath2, _methodName);

                    wrapper.SaveAs(wrapper.SaveFilePath, DtSaveMode.Normal);

                    editingInformation.AfterDivideFilePath = dividedFilePath2;
                }
                finally
                {
                    if (wrapper != null)
                    {
                        this.ModelWrapperManager.Delete(wrapper, DtDocumentUsageMode.Separate);
                    }
                }


                // Reached only when both halves finished; DivideFilePath and AfterDivideFilePath
                // then hold the '_1' and '_2' paths.
                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                // The four handlers share one shape: Failure with Retry, the operation's message,
                // and an error-code key taken from the library's return code where the exception
                // carries one; only a too-long path gets its own message and keeps the exception
                // as InnerException.
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0121";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0121";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0093";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0121";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
            }

            return resultData;
        }

        /// <summary>
        /// Moves the given page numbers out of the cached file: they are exported to a new numbered
        /// file in i_cacheFolderPath, then deleted from the cache file, which is saved in place.
        /// The returned information carries the new file's path and one page to show afterwards.
        /// The finally block hands the wrapper to Delete on every exit where one was obtained.
        /// </summary>
        public CDtIpcResultData ExtractPdf(string i_libraryFilePath, string i_cacheFilePath, string i_cacheFolderPath, IList<int> i_targetPages)
        {
            if (i_targetPages == null)
            {
                i_targetPages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPages, "i_targetPages");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();
            CDtDesktopDocumentModelWrapper getPageInfomationWrapper = null;
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogComment(15U, "DocumentModel:Open {0} at {1}", i_cacheFilePath, _methodName);

                // Document and save path are both the cache file, so the later SaveAs rewrites it;
                // i_isCancel true cancels a thumbnail preview of this file.
                getPageInfomationWrapper = this.getWrapper(i_cacheFilePath, i_cacheFilePath, i_libraryFilePath, true, DtPreviewWindow.ThumbnailViewer);
                if (getPageInfomationWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_FLV_0193";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (getPageInfomationWrapper.OpenState != null)
                {
                    if (!getPageInfomationWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageID = "MG_FLV_0368";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("661");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", _methodName);

                if (getPageInfomationWrapper.HasPdfReaderExtension)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", _methodName);

                    getPageInfomationWrapper.RemoveReaderExtension();
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", _methodName);

                if (getPageInfomationWrapper.IsCompliantWithPdfA)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", _methodName);

                    getPageInfomationWrapper.RemovePDFAInfo();
                }

                // Certified documents are refused after the removals but before any page is
                // exported or deleted, so neither the new file nor the cache file is written.
                if (getPageInfomationWrapper.IsPdfCertifiedDocument())
                {
                    resultData.Result = DtResultType.Failure;

                    resultData.ErrorMessageID = "MG_PRV_0008";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("581");
                    resultData.ErrorType = DtResultErrorType.Error;
                    return resultData;
                }

                // The page numbers are turned into the index list used for the signature check,
                // the export and the delete; i_targetPages itself is still used for the count, the
                // log, the file name and the display page.
                IList<int> targetIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_targetPages);

                // Signed pages do not stop the operation: only ErrorMessageID is set, Result is
                // left as it is, and the pages are still exported and deleted, so the caller gets
                // a message together with the data.
                if (hasSignatures(getPageInfomationWrapper, targetIndexes))
                {
                    resultData.ErrorMessageID = "MG_FLV_0176";
                }

                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                editingInformation.EditingPage = i_targetPages.Count;
                editingInformation.SourceTotalPage = getPageInfomationWrapper.GetTotalPage();

                CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, _methodName);

                // The first page number is zero-padded to the digit count of the page total: 120
                // pages and first page 7 give 'name _007.pdf'. i_isEnd null means nothing is
                // copied and any old file of that name is deleted first. With an empty
                // i_targetPages, indexing [0] here throws and the final catch maps it to key 061.
                string dividedFilePath = getDividedFilePath(i_cacheFilePath, i_cacheFolderPath, i_targetPages[0], null, editingInformation.SourceTotalPage.ToString().Length);

                CDtDefines.Logger.LogComment(15U, "DocumentModel:ExportFile {0} at {1}", dividedFilePath, _methodName);

                // Export runs before the delete, so the pages are taken from the document while it
                // still contains them.
                getPageInfomationWrapper.ExportFile(dividedFilePath, targetIndexes);

                CDtDefines.Logger.LogComment(15U, "DocumentModel:DeletePages Start={0} End={1} at {2}", i_targetPages[0], i_targetPages[i_targetPages.Count - 1], _methodName);

                getPageInfomationWrapper.DeletePages(targetIndexes);

                CDtDefines.Logger.LogComment(15U, "DocumentModel:Save {0} at {1}", i_cacheFilePath, _methodName);

                getPageInfomationWrapper.SaveAs(getPageInfomationWrapper.SaveFilePath, DtSaveMode.Normal);

                // The first requested page becomes the display page, and after the delete a number
                // past the new end is pulled back to the last page: deleting pages 9 and 10 of 10
                // leaves 8 pages, so 9 becomes 8.
                editingInformation.SetDisplayPageList(new List<int> { i_targetPages[0] });

                int totalPage = getPageInfomationWrapper.GetTotalPage();

                //最終ページを削除した場合は、表示するページも最終ページにする
                if (editingInformation.DisplayPageList[0] > totalPage)
                {
                    editingInformation.DisplayPageList[0] = totalPage;
                }

                editingInformation.DivideFilePath = dividedFilePath;
                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                // Same mapping as in DividePdf with this operation's message; a
                // PathTooLongException, for instance from the file name built above, keeps the
                // exception as InnerException.
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0193";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0193";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0093";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0193";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
            }
            finally
            {
                // Unlike CopyPdf and ExportPages, the wrapper is not returned to Preview mode but
                // passed to Delete.
                if (getPageInfomationWrapper != null)
                {
                    this.ModelWrapperManager.Delete(getPageInfomationWrapper, DtDocumentUsageMode.Separate);
                }
            }

            return resultData;
        }

        /// <summary>
        /// Exports the given page numbers of the cached file to a new numbered file in
        /// i_cacheFolderPath without changing the cached file: there is no DeletePages and no
        /// SaveAs. The wrapper is borrowed in Separate mode and set back to Preview in the finally
        /// block instead of being deleted. Unlike the methods that rewrite the file, no
        /// certified-document check is made.
        /// </summary>
        public CDtIpcResultData CopyPdf(string i_libraryFilePath, string i_cacheFilePath, string i_cacheFolderPath, IList<int> i_targetPages)
        {
            if (i_targetPages == null)
            {
                i_targetPages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPages, "i_targetPages");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();
            CDtDesktopDocumentModelWrapper copyWrapper = null;
            bool isReopen = false;
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogComment(15U, "DocumentModel:Open {0} at {1}", i_cacheFilePath, _methodName);

                // i_isCancel is false, so a thumbnail preview of the file keeps running while the
                // copy is made; the wrapper still has to be open in Preview mode to be handed
                // back.
                copyWrapper = this.getWrapper(i_cacheFilePath, i_cacheFilePath, i_libraryFilePath, false, DtPreviewWindow.ThumbnailViewer);
                if (copyWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_FLV_0195";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (copyWrapper.OpenState != null)
                {
                    if (!copyWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageID = "MG_FLV_0368";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("671");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", _methodName);

                if (copyWrapper.HasPdfReaderExtension)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", _methodName);

                    copyWrapper.RemoveReaderExtension();

                    // Marks that the open document was altered in memory, which makes the finally
                    // block close and reopen it; nothing in this method saves the removals.
                    isReopen = true;
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", _methodName);

                if (copyWrapper.IsCompliantWithPdfA)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", _methodName);

                    copyWrapper.RemovePDFAInfo();

                    isReopen = true;
                }

                // Converted once and used for both the signature check and the export; as
                // elsewhere, signed pages only add a message.
                IList<int> targetIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_targetPages);

                if (hasSignatures(copyWrapper, targetIndexes))
                {
                    resultData.ErrorMessageID = "MG_FLV_0176";
                }

                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                editingInformation.EditingPage = i_targetPages.Count;
                editingInformation.SourceTotalPage = copyWrapper.GetTotalPage();

                CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, _methodName);

                string dividedFilePath = getDividedFilePath(i_cacheFilePath, i_cacheFolderPath, i_targetPages[0], null, editingInformation.SourceTotalPage.ToString().Length);

                CDtDefines.Logger.LogComment(15U, "DocumentModel:ExportFile {0} at {1}", dividedFilePath, _methodName);

                // The export is the only file written by CopyPdf; DivideFilePath passes its path
                // to the caller.
                copyWrapper.ExportFile(dividedFilePath, targetIndexes);

                editingInformation.DivideFilePath = dividedFilePath;
                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0195";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0195";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0093";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("091");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0195";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("101");
            }
            finally
            {
                if (copyWrapper != null)
                {
                    // Close and Open are tried only after a removal, and a failure there is logged
                    // and swallowed, so the result already built is returned unchanged.
                    if (isReopen)
                    {
                        try
                        {
                            copyWrapper.Close();
                            copyWrapper.Open();
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }

                    // Restores the mode getWrapper switched to Separate; this runs on every exit
                    // where a wrapper was obtained, failures included.
                    copyWrapper.DocumentUsageMode = DtDocumentUsageMode.Preview;
                }
            }

            return resultData;
        }

        /// <summary>
        /// Deletes the given page numbers along one of two paths. When the thumbnail viewer is in
        /// edit preview, the pages are removed from the shown wrapper without saving and
        /// PreviewData.IsModified is set, leaving the save to Edit. Otherwise the cached file is
        /// opened through getWrapper and deletePdfPage deletes and saves. isEditMode chooses the
        /// failure message in every catch and whether the finally block hands the wrapper to
        /// Delete.
        /// </summary>
        public CDtIpcResultData DeletePdf(string i_libraryFilePath, string i_cacheFilePath, IList<int> i_targetPages)
        {
            if (i_targetPages == null)
            {
                i_targetPages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPages, "i_targetPages");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();
            CDtDesktopDocumentModelWrapper deleteWrapper = null;
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            bool isEditMode = false;

            try
            {
                CDtDefines.Logger.LogComment(15U, "DocumentModel:Open {0} at {1}", i_cacheFilePath, _methodName);

                CDtMainWindow mainWindow = m_editorPreviewManager.ThumbnailViewer;

                // A null mainWindow also leads to the non-edit path.
                if (mainWindow != null && mainWindow.PreviewData.IsEditPreview)
                {
                    isEditMode = true;

                    // This wrapper comes from the viewer's preview data, so it neither goes
                    // through getWrapper nor is handed to Delete; the reader-extension, PDF/A and
                    // certified checks of the other path are not made on it.
                    deleteWrapper = mainWindow.ShowPreviewData.Wrapper;

                    if (deleteWrapper == null)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Retry;
                        resultData.ErrorMessageID = "MG_PRV_0001";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("471");
                        resultData.InnerException = null;
                        return resultData;
                    }

                    if (deleteWrapper.OpenState != null)
                    {
                        if (!deleteWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                        {
                            resultData.Result = DtResultType.Failure;
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageID = "MG_FLV_0368";
                            resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("681");
                            resultData.InnerException = null;
                            return resultData;
                        }
                    }

                    IList<int> targetPageIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_targetPages);

                    if (hasSignatures(deleteWrapper, targetPageIndexes))
                    {
                        resultData.ErrorMessageID = "MG_FLV_0176";
                    }

                    CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                    editingInformation.EditingPage = i_targetPages.Count;
                    editingInformation.SourceTotalPage = deleteWrapper.GetTotalPage();

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, _methodName);

                    // At least one page must remain: deleting 5 numbers from a 5-page document is
                    // refused as a Retry before anything changes, while 4 of 5 goes ahead.
                    // EditingPage is the count of requested numbers, repeats included.
                    if (!(editingInformation.EditingPage < editingInformation.SourceTotalPage))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Retry;
                        resultData.ErrorMessageID = "MG_FLV_0267";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("521");
                        return resultData;
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:DeletePages Start={0} End={1} at {2}", i_targetPages[0], i_targetPages[i_targetPages.Count - 1], _methodName);

                    deleteWrapper.DeletePages(targetPageIndexes);

                    editingInformation.SetDisplayPageList(new List<int> { i_targetPages[0] });

                    int totalPage = deleteWrapper.GetTotalPage();

                    //最終ページを削除した場合は、表示するページも最終ページにする
                    if (editingInformation.DisplayPageList[0] > totalPage)
                    {
                        editingInformation.DisplayPageList[0] = totalPage;
                    }

                    resultData.DetailData = editingInformation;

                    // Marks the session changed; Edit reads this flag for the finalize call and
                    // for choosing the file-list refresh.
                    mainWindow.PreviewData.IsModified = true;
                }
                else
                {
                    // On this path the cache file is rewritten, so i_isCancel is true; a null
                    // result is passed on and answered inside deletePdfPage.
                    deleteWrapper = this.getWrapper(i_cacheFilePath, i_cacheFilePath, i_libraryFilePath, true, DtPreviewWindow.ThumbnailViewer);

                    // resultData is replaced by the helper's result, so only exceptions reach the
                    // catch blocks below.
                    resultData = deletePdfPage(deleteWrapper, i_cacheFilePath, i_targetPages, _methodName);
                }
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                if (isEditMode)
                {
                    resultData.ErrorMessageID = "MG_PRV_0001";
                }
                else
                {
                    resultData.ErrorMessageID = "MG_FLV_0244";
                }
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                if (isEditMode)
                {
                    resultData.ErrorMessageID = "MG_PRV_0001";
                }
                else
                {
                    resultData.ErrorMessageID = "MG_FLV_0244";
                }
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                if (isEditMode)
                {
                    resultData.ErrorMessageID = "MG_PRV_0001";
                }
                else
                {
                    resultData.ErrorMessageID = "MG_FLV_0093";
                }
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("131");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                if (isEditMode)
                {
                    resultData.ErrorMessageID = "MG_PRV_0001";
                }
                else
                {
                    resultData.ErrorMessageID = "MG_FLV_0244";
                }
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("141");
            }
            finally
            {
                // Only the non-edit path borrowed a wrapper from the manager; the edit-mode
                // wrapper stays with the viewer.
                if (!isEditMode && deleteWrapper != null)
                {
                    this.ModelWrapperManager.Delete(deleteWrapper, DtDocumentUsageMode.Separate);
                }
            }

            return resultData;
        }

        /// <summary>
        /// Deletes pages from a wrapper obtained by getWrapper and saves it to the wrapper's save
        /// path, which DeletePdf gave as the cache file. It makes the same checks in the same order
        /// as ExtractPdf, also refuses deleting every page, and lets exceptions propagate to
        /// DeletePdf's catch blocks. Each early exit uses its own error-code key.
        /// </summary>
        private static CDtIpcResultData deletePdfPage(CDtDesktopDocumentModelWrapper i_wrapper, string i_cacheFilePath, IList<int> i_targetPages, string i_classMethodName)
        {
            if (i_targetPages == null)
            {
                i_targetPages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPages, "i_targetPages");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();

            // getWrapper returns null when the file was not open in Preview mode.
            if (i_wrapper == null)
            {
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0244";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("121");
                resultData.InnerException = null;
                return resultData;
            }

            if (i_wrapper.OpenState != null)
            {
                if (!i_wrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageID = "MG_FLV_0368";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("691");
                    resultData.InnerException = null;
                    return resultData;
                }
            }

            CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", i_classMethodName);

            if (i_wrapper.HasPdfReaderExtension)
            {
                CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", i_classMethodName);

                i_wrapper.RemoveReaderExtension();
            }

            CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", i_classMethodName);

            if (i_wrapper.IsCompliantWithPdfA)
            {
                CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", i_classMethodName);

                i_wrapper.RemovePDFAInfo();
            }

            if (i_wrapper.IsPdfCertifiedDocument())
            {
                resultData.Result = DtResultType.Failure;

                resultData.ErrorMessageID = "MG_PRV_0008";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("591");
                resultData.ErrorType = DtResultErrorType.Error;
                return resultData;
            }

            IList<int> targetPageIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_targetPages);

            if (hasSignatures(i_wrapper, targetPageIndexes))
            {
                resultData.ErrorMessageID = "MG_FLV_0176";
            }

            CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

            editingInformation.EditingPage = i_targetPages.Count;
            editingInformation.SourceTotalPage = i_wrapper.GetTotalPage();
            
            CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, i_classMethodName);

            // Example: 3 requested numbers on a 3-page document stop here with MG_FLV_0267 before
            // DeletePages or SaveAs run.
            if (!(editingInformation.EditingPage < editingInformation.SourceTotalPage))
            {
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0267";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("151");
                return resultData;
            }

            CDtDefines.Logger.LogComment(15U, "DocumentModel:DeletePages Start={0} End={1} at {2}", i_targetPages[0], i_targetPages[i_targetPages.Count - 1], i_classMethodName);

            i_wrapper.DeletePages(targetPageIndexes);

            CDtDefines.Logger.LogComment(15U, "DocumentModel:Save {0} at {1}", i_cacheFilePath, i_classMethodName);

            // Unlike the edit-mode branch of DeletePdf, the deletion is written out at once.
            i_wrapper.SaveAs(i_wrapper.SaveFilePath, DtSaveMode.Normal);

            editingInformation.SetDisplayPageList(new List<int> { i_targetPages[0] });

            int totalPage = i_wrapper.GetTotalPage();

            //最終ページを削除した場合は、表示するページも最終ページにする
            if (editingInformation.DisplayPageList[0] > totalPage)
            {
                editingInformation.DisplayPageList[0] = totalPage;
            }

            resultData.DetailData = editingInformation;

            return resultData;
        }

        /// <summary>
        /// Rotates pages of the document shown in the thumbnail viewer, only while edit preview is
        /// on; outside it the result is Cancel and nothing is done. The list is already in index
        /// form and goes to RotatePages unconverted, and no save takes place: the change is
        /// recorded only through IsModified. The returned information lists the affected pages as
        /// display numbers.
        /// </summary>
        public CDtIpcResultData RotatePagePdf(IList<int> i_targetPageIndexes, DtRotateAngle i_angle)
        {
            if (i_targetPageIndexes == null)
            {
                i_targetPageIndexes = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPageIndexes, "i_targetPageIndexes");
            }

            CDtIpcResultData resultData = new CDtIpcResultData();
            CDtDesktopDocumentModelWrapper rotateWrapper = null;
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtMainWindow mainWindow = m_editorPreviewManager.ThumbnailViewer;

                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("241");
                    resultData.InnerException = null;
                    return resultData;
                }

                // Not an error: outside edit preview the call only reports Cancel.
                if (!mainWindow.PreviewData.IsEditPreview)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                rotateWrapper = mainWindow.ShowPreviewData.Wrapper;
                if (rotateWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("251");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (rotateWrapper.OpenState != null)
                {
                    if (!rotateWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageID = "MG_FLV_0368";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("701");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                editingInformation.EditingPage = i_targetPageIndexes.Count;
                editingInformation.SourceTotalPage = rotateWrapper.GetTotalPage();

                // Reading the first and last elements for the log means an empty list throws here,
                // before RotatePages, and ends in the general catch with key 261.
                CDtDefines.Logger.LogComment(15U, "DocumentModel:RotatePages Start={0} End={1} at {2}", i_targetPageIndexes[0], i_targetPageIndexes[i_targetPageIndexes.Count - 1], _methodName);

                rotateWrapper.RotatePages(i_targetPageIndexes, i_angle);

                mainWindow.PreviewData.IsModified = true;

                // Logs the total read before the rotation; totalPage below is read afresh.
                CDtDefines.Logger.LogComment(15U, "DocumentModel:GetTotalPage {0} at {1}", editingInformation.SourceTotalPage, _methodName);

                int totalPage = rotateWrapper.GetTotalPage();

                // Turns each index into a page number, clamps it to the total and drops repeats
                // while keeping first-seen order: indexes [2, 0, 2, 7] on a 5-page document give
                // [3, 1, 5].
                IList<int> pageList = new List<int>();
                foreach (int pageIndex in i_targetPageIndexes)
                {
                    int displayPageNumber = pageIndex + 1;
                    if (displayPageNumber > totalPage)
                    {
                        displayPageNumber = totalPage;
                    }

                    if (!pageList.Contains(displayPageNumber))
                    {
                        pageList.Add(displayPageNumber);
                    }
                }

                editingInformation.SetDisplayPageList(pageList);

                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("261");
            }
            finally
            {
            }

            return resultData;
        }

        /// <summary>
        /// Moves pages within the document shown in edit preview to a new insertion index, without
        /// saving; IsModified records the change. Source page numbers are converted to indexes, and
        /// i_targetPage is turned into the insertion index below. On success no DetailData is set.
        /// </summary>
        public CDtIpcResultData MovePages(IList<int> i_sourcePages, int i_targetPage, bool i_isBefore)
        {
            if (i_sourcePages == null)
            {
                i_sourcePages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_sourcePages, "i_sourcePages");
            }

            CDtDesktopDocumentModelWrapper moveWrapper = null;
            CDtIpcResultData resultData = new CDtIpcResultData();
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtMainWindow mainWindow = m_editorPreviewManager.ThumbnailViewer;

                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("271");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (!mainWindow.PreviewData.IsEditPreview)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                moveWrapper = mainWindow.ShowPreviewData.Wrapper;
                if (moveWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("281");
                    resultData.InnerException = null;
                    return resultData;
                }

                IList<int> moveTargetPages = CDtEditorPreviewUtility.ConvertPageIndexList(i_sourcePages);

                // With i_isBefore, i_targetPage 5 gives 4 and 0 or less gives 0; without it, 5
                // stays 5 and the value is used unchecked. Before page 5 and after page 4
                // therefore give the same index.
                int moveAfterInsertIndex = 0;
                if (i_isBefore)
                {
                    if (i_targetPage > 0)
                    {
                        moveAfterInsertIndex = i_targetPage - 1;
                    }
                    else
                    {
                        moveAfterInsertIndex = 0;
                    }
                }
                else
                {
                    moveAfterInsertIndex = i_targetPage;
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:MovePages MovePageCount={0} InsertIndex={1} at {2}", moveTargetPages.Count, moveAfterInsertIndex, _methodName);

                moveWrapper.MovePages(moveTargetPages, moveAfterInsertIndex);

                mainWindow.PreviewData.IsModified = true;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("291");
            }
            finally
            {
            }

            return resultData;
        }

        /// <summary>
        /// Reverses the page order of the document shown in edit preview, without saving.
        /// EditingPage and SourceTotalPage are both the page count read before the reversal, since
        /// every page takes part.
        /// </summary>
        public CDtIpcResultData ReversePages()
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtMainWindow mainWindow = m_editorPreviewManager.ThumbnailViewer;

                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("481");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (!mainWindow.PreviewData.IsEditPreview)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                CDtDesktopDocumentModelWrapper moveWrapper = mainWindow.ShowPreviewData.Wrapper;
                if (moveWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0001";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("491");
                    resultData.InnerException = null;
                    return resultData;
                }

                int totalPage = moveWrapper.GetTotalPage();

                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                editingInformation.EditingPage = totalPage;
                editingInformation.SourceTotalPage = totalPage;

                // ReversalPages acts on the open document only; IsModified below carries the
                // change into Edit's finalize and refresh decisions.
                moveWrapper.ReversalPages();

                mainWindow.PreviewData.IsModified = true;

                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0001";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("501");
            }
            finally
            {
            }

            return resultData;
        }

        /// <summary>
        /// Writes the given page numbers to a new file in i_exportFolderPath named after
        /// i_exportFileName, leaving the cached file unchanged. It follows CopyPdf: borrow the
        /// wrapper without cancelling the preview, strip reader-extension and PDF/A markings in
        /// memory, export, then close and reopen when something was stripped and return the wrapper
        /// to Preview mode. Unlike CopyPdf it first requires the thumbnail viewer to exist.
        /// </summary>
        public CDtIpcResultData ExportPages(string i_libraryFilePath, string i_cacheFilePath, string i_exportFolderPath, string i_exportFileName, IList<int> i_targetPages)
        {
            if (i_targetPages == null)
            {
                i_targetPages = CDtBrowserUtility.ValidateArgument<IList<int>>(i_targetPages, "i_targetPages");
            }

            CDtDesktopDocumentModelWrapper exportWrapper = null;
            CDtIpcResultData resultData = new CDtIpcResultData();
            bool isLastWindowShow = false;
            string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtMainWindow mainWindow = m_editorPreviewManager.ThumbnailViewer;

                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0002";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("301");
                    resultData.InnerException = null;
                    return resultData;
                }

                // i_isCancel false: the running preview is not cancelled for an export.
                exportWrapper = this.getWrapper(i_cacheFilePath, i_cacheFilePath, i_libraryFilePath, false, DtPreviewWindow.ThumbnailViewer);

                if (exportWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0002";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("311");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (exportWrapper.OpenState != null)
                {
                    if (!exportWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageID = "MG_FLV_0368";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("711");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", _methodName);

                if (exportWrapper.HasPdfReaderExtension)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", _methodName);

                    exportWrapper.RemoveReaderExtension();

                    isLastWindowShow = true;
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", _methodName);

                if (exportWrapper.IsCompliantWithPdfA)
                {
                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", _methodName);

                    exportWrapper.RemovePDFAInfo();

                    isLastWindowShow = true;
                }

                IList<int> targetIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_targetPages);

                // As in CopyPdf, signed pages only add a message.
                if (hasSignatures(exportWrapper, targetIndexes))
                {
                    resultData.ErrorMessageID = "MG_FLV_0176";
                }

                CDtPdfEditingInfomation editingInformation = new CDtPdfEditingInfomation();

                editingInformation.EditingPage = i_targetPages.Count;
                editingInformation.SourceTotalPage = exportWrapper.GetTotalPage();

                // Created on demand, so the export folder need not exist beforehand; a folder that
                // cannot be created throws into the catch blocks.
                if (!Directory.Exists(i_exportFolderPath))
                {
                    Directory.CreateDirectory(i_exportFolderPath);
                }

                // This overload takes the name from i_exportFileName but keeps i_cacheFilePath as
                // source; with i_isEnd null the source is not touched, so only name, folder and
                // padded first page count. 'out.pdf' with first page 3 of 25 gives 'out _03.pdf'.
                string dividedFilePath = getDividedFilePath(i_cacheFilePath, i_exportFileName, i_exportFolderPath, i_targetPages[0], null, editingInformation.SourceTotalPage.ToString().Length);

                CDtDefines.Logger.LogComment(15U, "DocumentModel:ExportFile ExportPageCount={0} ExportFilePath={1} at {2}", targetIndexes.Count, dividedFilePath, _methodName);

                exportWrapper.ExportFile(dividedFilePath, targetIndexes);

                editingInformation.DivideFilePath = dividedFilePath;
                resultData.DetailData = editingInformation;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0002";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0002";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0093";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("321");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0002";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("331");
            }
            finally
            {
                if (exportWrapper != null)
                {
                    // Plays the part isReopen plays in CopyPdf: set only when a removal altered
                    // the open document.
                    if (isLastWindowShow)
                    {
                        try
                        {
                            exportWrapper.Close();
                            exportWrapper.Open();
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }

                    exportWrapper.DocumentUsageMode = DtDocumentUsageMode.Preview;
                }
            }

            return resultData;
        }

        /// <summary>
        /// Undoes the last page change of the document shown in edit preview. Result starts as
        /// Failure and becomes Success only after UndoPage returns, so every earlier exit reports
        /// Failure or, outside edit preview, Cancel. The finally block logs the result on every
        /// exit, early returns included.
        /// </summary>
        public CDtIpcResultData Undo()
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;

            CDtMainWindow mainWindow = null;

			
			string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

			try
			{
				CDtDefines.Logger.LogFunctionStart(_methodName);

				mainWindow = m_editorPreviewManager.ThumbnailViewer;

				if (mainWindow == null)
				{
					resultData.Result = DtResultType.Failure;
					resultData.ErrorType = DtResultErrorType.Retry;
					resultData.ErrorMessageID = "MG_PRV_0073";
					resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("411");
					resultData.InnerException = null;
					return resultData;
				}

				if (!mainWindow.PreviewData.IsEditPreview)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				CDtDesktopDocumentModelWrapper undoWrapper = mainWindow.ShowPreviewData.Wrapper;
				if (undoWrapper == null)
				{
					resultData.Result = DtResultType.Failure;
					resultData.ErrorType = DtResultErrorType.Retry;
					resultData.ErrorMessageID = "MG_PRV_0073";
					resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("421");
					resultData.InnerException = null;
					return resultData;
				}

				// UndoPage acts on the shown wrapper; IsModified is not changed here.
				undoWrapper.UndoPage();
				resultData.Result = DtResultType.Success;
			}
			catch (CIwAPIException wex)
			{
				CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
				CDtDefines.Logger.LogErrorException(wex);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Retry;
				resultData.ErrorMessageID = "MG_PRV_0073";
				resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
			}
			catch (ThreadManaged.CIwAPIException tex)
			{
				CDtDefines.Logger.LogErrorException(tex);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Retry;
				resultData.ErrorMessageID = "MG_PRV_0073";
				resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Retry;
				resultData.ErrorMessageID = "MG_PRV_0073";
				resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("431");
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(_methodName, "Return = {0}", resultData);
			}

			return resultData;
        }

        /// <summary>
        /// Mirror of Undo using RedoPage with its own message and error-code keys; the same
        /// Failure-first default and exit logging apply.
        /// </summary>
        public CDtIpcResultData Redo()
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;

            CDtMainWindow mainWindow = null;
			
			string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
				CDtDefines.Logger.LogFunctionStart(_methodName);

                mainWindow = m_editorPreviewManager.ThumbnailViewer;

                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0074";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("441");
                    resultData.InnerException = null;
                    return resultData;
                }

                if (!mainWindow.PreviewData.IsEditPreview)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                CDtDesktopDocumentModelWrapper redoWrapper = mainWindow.ShowPreviewData.Wrapper;
                if (redoWrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0074";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("451");
                    resultData.InnerException = null;
                    return resultData;
                }

                // RedoPage acts on the shown wrapper; IsModified is not changed here.
                redoWrapper.RedoPage();
                resultData.Result = DtResultType.Success;
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, _methodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0074";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0074";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0074";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("461");
            }
            finally
            {
				CDtDefines.Logger.LogFunctionEnd(_methodName, "Return = {0}", resultData);
            }

            return resultData;
        }

        /// <summary>
        /// Turns the thumbnail viewer into an edit session for the library file. It finds a
        /// wrapper, takes the file lock, switches to page preview when needed, optionally re-shows
        /// the preview from the library file, then checks authority, page size, reader extension,
        /// PDF/A and certification, asking the user before removing markings. On success it sets
        /// IsEditPreview and IsModified, stores the edit information and records the file's last
        /// write time for Edit. Any Failure or Cancel after locking releases the lock again in the
        /// finally block.
        /// </summary>
        public CDtIpcResultData EditStart(CDtEditPreviewInfomation i_editPreviewInformation)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            string classMethodName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            bool isRepreview = false;
            bool isLock = false;
            bool isUserModified = false;
            CDtMainWindow mainWindow = null;

            // A null argument throws before the try, so it is not turned into a result and this
            // method logs nothing.
            if (i_editPreviewInformation == null)
            {
                throw new ArgumentNullException("i_editPreviewInformation", "i_editPreviewInformation is null.");
            }

            try
            {
                CDtDefines.Logger.LogFunctionStart(classMethodName, "i_editPreviewInformation:{0}", i_editPreviewInformation);

                mainWindow = m_editorPreviewManager.ThumbnailViewer;
                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0009";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("351");
                    resultData.InnerException = null;
                    return resultData;
                }

                // Lookup order: the shown preview, then the preview cache when it is in page
                // preview, then the manager with i_isCreate false, so no new wrapper is made; the
                // manager lookup uses the first direct reference path and the first location.
                CDtDesktopDocumentModelWrapper wrapper = mainWindow?.ShowPreviewData?.Wrapper;
                if (wrapper == null && m_editorPreviewManager.PreviewDataCache?.PreviewViewerType == DtPreviewViewerType.PagePreview)
                {
                    wrapper = m_editorPreviewManager.PreviewDataCache?.Wrapper;
                }
                if (wrapper == null)
                {
                    wrapper = m_editorPreviewManager.ModelWrapperManager.GetWrapper(i_editPreviewInformation.LibraryFileData?.DirectReferencePaths[0], null, i_editPreviewInformation.LibraryFileData?.Locations[0], 0, DtDocumentUsageMode.None, DtPreviewWindow.ThumbnailViewer, i_isCreate: false);

                    // No wrapper anywhere: this fails before locking, so nothing needs releasing.
                    if (wrapper == null)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Retry;
                        resultData.ErrorMessageID = "MG_PRV_0015";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("601");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                // isOpen tells the lock manager whether the file is already open: true for a
                // wrapper already in PreviewEdit, the wrapper's own IsOpen otherwise, and false
                // for a re-preview.
                bool isOpen = false;
                if (DtDocumentUsageMode.PreviewEdit == wrapper.DocumentUsageMode)
                {
                    isOpen = true;
                }
                else if (!i_editPreviewInformation.IsRepreview)
                {
                    isOpen = wrapper.IsOpen;
                }

                CDtDefines.Logger.LogComment(15U, "fileLock {0}", classMethodName);
                // On false, fileLock has already ended lock control and filled resultData, so it
                // is returned as is; isLock stays false and the finally block does not unlock.
                isLock = this.fileLock(i_editPreviewInformation.LibraryFileData, mainWindow, ref resultData, isOpen);
                if (!isLock)
                {
                    return resultData;
                }

                // Checked after locking, so this refusal leaves isLock true and the finally block
                // ends the lock again.
                if (wrapper.DocumentUsageMode == DtDocumentUsageMode.PreviewEdit)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0004";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("611");
                    resultData.InnerException = null;
                    return resultData;
                }

                // Switches to page preview when the cache is in page preview, when nothing is
                // shown, or when the shown pages are rotated. Invoke runs the switch synchronously
                // on the browser preview dispatcher; if that dispatcher is null the switch is
                // skipped. The selected pages are read first and captured by the lambda.
                if (m_editorPreviewManager.PreviewDataCache.PreviewViewerType == DtPreviewViewerType.PagePreview ||
                    mainWindow.ShowPreviewData == null || mainWindow.ShowPreviewData.RotateAngleType != DtRotateAngleType.Rotate0)
                {
                    IList<int> pages = m_editorPreviewManager.PreviewDataCache.SelectedPages;

                    // DoEvents相当の動作をする
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        CDtDefines.Logger.LogComment(15U, "ChangePreviewViewer {0}", classMethodName);
                        m_editorPreviewManager.ChangePreviewViewer(DtPreviewViewerType.PagePreview, pages, 0);
                    }));
                }

                // isRepreview is set before repreview's outcome is known, so the finally block
                // refreshes the file list whenever edit preview did not start.
                if (i_editPreviewInformation.IsRepreview)
                {
                    isRepreview = true;
                    // Replaces resultData; on success the ShowPreview result is what EditStart
                    // finally returns, since the later steps set fields only on failure or cancel.
                    resultData = this.repreview(mainWindow, i_editPreviewInformation);
                    if (resultData.Result == DtResultType.Failure)
                    {
                        return resultData;
                    }
                }

                // From here the wrapper is read again from ShowPreviewData each time instead of
                // using the local wrapper, which the viewer switch or repreview above may have
                // replaced; opening it first means the checks below all read the opened document.
                if (!mainWindow.ShowPreviewData.Wrapper.IsOpen)
                {
                    mainWindow.ShowPreviewData.Wrapper.Open();
                }

                if (mainWindow.ShowPreviewData.Wrapper.OpenState != null)
                {
                    if (!mainWindow.ShowPreviewData.Wrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageID = "MG_FLV_0368";
                        resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("641");
                        resultData.InnerException = null;
                        return resultData;
                    }
                }

                // Unsupported page sizes stop the start with a Retry before any marking is
                // removed.
                if (!mainWindow.ShowPreviewData.Wrapper.IsSupportablePageSize(null))
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0017";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("531");
                    return resultData;
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:HasReaderExtension {0}", classMethodName);

                // Unlike the page operations, edit start asks first: Cancel in the message box
                // ends with Cancel and unlocks, any other answer removes the extension and marks
                // the session as modified.
                if (mainWindow.ShowPreviewData.Wrapper.HasPdfReaderExtension)
                {
                    CDtMessageData hasReaderExtensionMessageData = CDtMessageBoxHelper.GetMessageData("MG_PRV_0014");
                    CDtMessageBoxResultData hasReaderExtensionMessageBoxResultData = showMessageBox(mainWindow, hasReaderExtensionMessageData);

                    if (hasReaderExtensionMessageBoxResultData.MessageResult == DtMessageResult.Cancel)
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemoveReaderExtension {0}", classMethodName);

                    mainWindow.ShowPreviewData.Wrapper.RemoveReaderExtension();
                    isUserModified = true;
                }

                CDtDefines.Logger.LogComment(15U, "DocumentModel:IsCompliantWithPdfA {0}", classMethodName);

                // Same ask-then-remove step for PDF/A information, with its own message.
                if (mainWindow.ShowPreviewData.Wrapper.IsCompliantWithPdfA)
                {
                    CDtMessageData isCompliantWithPdfAMessageData = CDtMessageBoxHelper.GetMessageData("MG_PRV_0075");
                    CDtMessageBoxResultData isCompliantWithPdfAMessageBoxResultData = showMessageBox(mainWindow, isCompliantWithPdfAMessageData);

                    if (isCompliantWithPdfAMessageBoxResultData.MessageResult == DtMessageResult.Cancel)
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }

                    CDtDefines.Logger.LogComment(15U, "DocumentModel:RemovePDFAInfo {0}", classMethodName);

                    mainWindow.ShowPreviewData.Wrapper.RemovePDFAInfo();
                    isUserModified = true;
                }

                // Checked after both removals, so a certified file returns Failure with the
                // markings already removed in memory and the lock released by the finally block.
                if (mainWindow.ShowPreviewData.Wrapper.IsPdfCertifiedDocument())
                {
                    resultData.Result = DtResultType.Failure;

                    resultData.ErrorMessageID = "MG_PRV_0008";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("361");
                    resultData.ErrorType = DtResultErrorType.Error;
                    return resultData;
                }

                // A document that needs piece-info conversion also starts as modified, even when
                // no marking was removed.
                if (!isUserModified)
                {
                    isUserModified = mainWindow.ShowPreviewData.Wrapper.IsNeedPieceInfoConversion;
                }

                System.Threading.Thread.Sleep(500);

                // From here the edit-mode operations (rotate, move, reverse, undo, redo and the
                // edit-mode delete) stop returning Cancel.
                mainWindow.PreviewData.IsEditPreview = true;
                mainWindow.PreviewData.IsModified = isUserModified;

                // Edit reads the library data and re-preview flags from this object; it stays set
                // until Edit clears its LibraryFileData.
                m_editorPreviewManager.EditPreviewInfomation = i_editPreviewInformation;

                // Recorded last, only when everything before succeeded; checkUpdatedByOtherUser in
                // Edit compares the file's time against it before saving.
                m_lastWriteDateTime = File.GetLastWriteTime(i_editPreviewInformation.LibraryFileData.DirectReferencePaths[0]);
            }
            catch (CIwAPIException wex)
            {
                CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", wex.ErrorCode, classMethodName);
                CDtDefines.Logger.LogErrorException(wex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0009";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(wex._ReturnCode);
            }
            catch (ThreadManaged.CIwAPIException tex)
            {
                CDtDefines.Logger.LogErrorException(tex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0009";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(tex._ReturnCode);
            }
            catch (PathTooLongException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_FLV_0093";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("371");
                resultData.InnerException = pex;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0009";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("381");
            }
            finally
            {
                // A successful start keeps the lock held until Edit calls fileUnlock; any Failure
                // or Cancel after locking ends it here.
                if (isLock && (resultData.Result == DtResultType.Failure || resultData.Result == DtResultType.Cancel))
                {
                    this.fileUnlock();
                }

                // Runs when a re-preview was attempted but edit preview is not on, so the file
                // list is refreshed with location information.
                if (isRepreview && mainWindow?.PreviewData?.IsEditPreview == false)
                {
                    CDtBrowserProcessManager.AutoUpdateFileListView(i_editPreviewInformation.LibraryFileData?.Locations[0], DtAutoUpdateType.LocationInfo);
                }
                CDtDefines.Logger.LogFunctionEnd(classMethodName, "Return = {0}", resultData);
            }

            return resultData;
        }

        /// <summary>
        /// Saves or ends the edit session started by EditStart. For Save it checks the library
        /// file's write time, saves the shown wrapper over the library file and runs the cabinet
        /// save with fresh thumbnail, page count and annotation data; the other edit types only do
        /// the cleanup. isCancel decides whether the session stays open: when true, the finally
        /// block skips all cleanup and edit preview stays on. DetailData always receives isCancel.
        /// </summary>
        public CDtIpcResultData Edit(DtPreviewEditType i_previewEditType, bool i_isBrowserProcessExists)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            string classMethodName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            bool isCancel = false;
            CDtMainWindow mainWindow = null;
            CDtDesktopDocumentModelWrapper wrapper = null;
            string directoryPath = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(classMethodName, "i_previewEditType:{0}", i_previewEditType);

                mainWindow = m_editorPreviewManager.ThumbnailViewer;
                if (mainWindow == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0009";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("391");
                    resultData.InnerException = null;
                    return resultData;
                }

                // directoryPath is set only for exactly one location; with none or several, the
                // file list is not refreshed at the end.
                if (m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.Locations.Count == 1)
                {
                    directoryPath = m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.Locations[0];
                }

                if (i_previewEditType == DtPreviewEditType.Save)
                {
                    wrapper = mainWindow.ShowPreviewData.Wrapper;
                    if (wrapper == null)
                    {
                        // Thrown inside the try, like the count check below, so it becomes a
                        // Failure with key 401 and, since isCancel is still false, the session is
                        // still cleaned up.
                        throw new InvalidOperationException("mainWindow.ShowPreviewData.Wrapper is null.");
                    }

                    if (m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.DirectReferencePaths.Count != 1)
                    {
                        throw new ArgumentException("LibraryFileData.DirectReferencePaths.Count is not 1.");
                    }

                    // A Cancel answer leaves isCancel true: the method returns Cancel and the
                    // finally block leaves the lock, the flags and the edit information in place
                    // so editing can go on.
                    isCancel = checkUpdatedByOtherUser(mainWindow, m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.DirectReferencePaths[0], m_lastWriteDateTime);
                    if (isCancel)
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }

                    // The save target becomes the library file itself; save then uses SaveAs
                    // whenever that differs from the document's own path. The finally block clears
                    // SaveFilePath again.
                    wrapper.SaveFilePath = m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.DirectReferencePaths[0];
                    // save reports failures through resultData, and its return becomes isCancel: a
                    // full disk, access, lock, read-only or other error keeps the session open,
                    // while a reopen error or success lets it close.
                    isCancel = save(wrapper, ref resultData);
                    if (resultData.Result == DtResultType.Cancel ||
                        resultData.Result == DtResultType.Failure)
                    {
                        return resultData;
                    }

                    // Thumbnail, page count, annotation texts and annotation flag are read from
                    // the saved wrapper and passed to RunSaveSync; a failure there only shows a
                    // message and does not change resultData.
                    CDtPDFThumbnailSet createData = wrapper.GetPDFThumbnailSet(0, DtThumbnailSetType.eThumbnails_TargetPageOnly);
                    int totalPageCount = wrapper.GetTotalPage();
                    StringCollection annotationList = wrapper.GetAnnotationTextList();
                    bool isContainAnnotation = wrapper.ContainsAnnotation;
                    using (CDtCabinetDialogUtility _cabinetDialogUtility = new CDtCabinetDialogUtility())
                    {
                        CDtResultData saveResultData = _cabinetDialogUtility.RunSaveSync(mainWindow, m_editorPreviewManager.EditPreviewInfomation.LibraryFileData, annotationList, isContainAnnotation, totalPageCount, createData);
                        if (saveResultData.Result == DtResultType.Failure)
                        {
                            showMessageBox(mainWindow, saveResultData.ErrorMessageData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One handler for every exception: a CIwAPIException additionally has its
                // ErrorCode logged, and all of them map to MG_PRV_0025 with key 401.
                CIwAPIException cex = ex as CIwAPIException;
                if (cex != null)
                {
                    CDtDefines.Logger.LogError("ErrorCode:{0} at {1}", cex.ErrorCode, classMethodName);
                }

                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0025";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("401");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(classMethodName, "Return = {0}", resultData);

                // Cleanup runs after success, Failure and Cancel alike, unless isCancel asked to
                // keep editing.
                if (!isCancel)
                {
                    if (i_isBrowserProcessExists)
                    {
                        using (CDtCabinetDialogUtility _cabinetDialogUtility = new CDtCabinetDialogUtility())
                        {
                            // isModified defaults to true when there is no preview data; Finish
                            // forces false, and every other type passes the session's IsModified
                            // to Finalize.
                            bool isModified = true;
                            if (mainWindow?.PreviewData != null)
                            {
                                isModified = mainWindow.PreviewData.IsModified;
                            }

                            if (i_previewEditType == DtPreviewEditType.Finish)
                            {
                                isModified = false;
                            }

                            // The dialog owner is built from the manager's owner window handle,
                            // with the thumbnail viewer, which can be null here, attached as owner
                            // window.
                            CDtBrowserDialogOwnerWindowInfo dialogOwner = new CDtBrowserDialogOwnerWindowInfo(m_editorPreviewManager.OwnerWindowHandle.ToInt64());
                            dialogOwner.OwnerWindow = mainWindow;
                            CDtResultData finalizeResultData = _cabinetDialogUtility.Finalize(dialogOwner, m_editorPreviewManager.EditPreviewInfomation.LibraryFileData, isModified);
                            if (finalizeResultData.Result == DtResultType.Failure)
                            {
                                showMessageBox(mainWindow, finalizeResultData.ErrorMessageData);
                            }
                        }
                    }

                    // wrapper is set only on the Save path; clearing SaveFilePath makes a later
                    // save of the shown wrapper go back to Save in place.
                    if (wrapper != null)
                    {
                        wrapper.SaveFilePath = string.Empty;
                    }

                    // For a re-preview session the preview is cancelled on the browser preview
                    // dispatcher before the lock is released.
                    if (m_editorPreviewManager?.EditPreviewInfomation?.IsRepreview == true)
                    {
                        CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                        {
                            m_editorPreviewManager?.CancelEventHandler();
                        }));
                    }

                    // Released after the finalize call and the preview cancel, and before the
                    // checked-out copy is deleted.
                    this.fileUnlock();

                    // The checked-out copy is deleted only when a browser process exists and both
                    // the path and location lists are non-empty.
                    if (i_isBrowserProcessExists && m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.Locations.Count > 0 && m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.DirectReferencePaths.Count > 0)
                    {
                        CDtBrowserFileUtility.DeleteCheckOutFolderItem(m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.DirectReferencePaths[0], m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.Locations[0], m_editorPreviewManager.EditPreviewInfomation.LibraryFileData.RootLibraryLocation);
                    }

                    // Puts back the file path repreview saved, in each view that still exists,
                    // because repreview had switched the preview to the library file.
                    if (m_editorPreviewManager != null &&
                        m_editorPreviewManager.EditPreviewInfomation != null &&
                        m_editorPreviewManager.EditPreviewInfomation.IsRepreview &&
                        !string.IsNullOrEmpty(m_beforeFilePath))
                    {
                        if (m_editorPreviewManager.ThumbnailViewer != null && m_editorPreviewManager.ThumbnailViewer.ShowPreviewData != null)
                        {
                            m_editorPreviewManager.ThumbnailViewer.ShowPreviewData.FilePath = m_beforeFilePath;
                        }
                        if (m_editorPreviewManager.TempPageViewer != null && m_editorPreviewManager.TempPageViewer.PreviewData != null)
                        {
                            m_editorPreviewManager.TempPageViewer.PreviewData.FilePath = m_beforeFilePath;
                        }
                        if (m_editorPreviewManager.PreviewDataCache != null)
                        {
                            m_editorPreviewManager.PreviewDataCache.FilePath = m_beforeFilePath;
                        }
                    }

                    // Chooses the file-list refresh from IsModified before it is reset below:
                    // LocationInfo after Failure or Cancel, after a re-preview, after a modified
                    // non-Save type, or after a modified Save whose edit information asks for
                    // re-preview at save. A modified Save without that flag keeps the
                    // annotation-level value and clears the temp page viewer's bitmaps; unmodified
                    // sessions keep the annotation-level value.
                    if (!string.IsNullOrEmpty(directoryPath) & i_isBrowserProcessExists)
                    {
                        DtAutoUpdateType autoUpdateValue = DtAutoUpdateType.PreviewInfo_ThumbnailList_Annotation;
                        if (DtResultType.Failure.Equals(resultData.Result) || DtResultType.Cancel.Equals(resultData.Result))
                        {
                            autoUpdateValue = DtAutoUpdateType.LocationInfo;
                        }
                        else
                        {
                            if (m_editorPreviewManager?.EditPreviewInfomation?.IsRepreview == true)
                            {
                                autoUpdateValue = DtAutoUpdateType.LocationInfo;
                            }
                            else
                            {
                                if (m_editorPreviewManager?.ThumbnailViewer?.PreviewData?.IsModified == true)
                                {
                                    if (i_previewEditType == DtPreviewEditType.Save)
                                    {
                                        if (m_editorPreviewManager?.EditPreviewInfomation?.IsRepreviewAtSave == true)
                                        {
                                            autoUpdateValue = DtAutoUpdateType.LocationInfo;
                                        }
                                        else
                                        {
                                            m_editorPreviewManager?.TempPageViewer?.PreviewController?.ClearBitmapDataList(false);
                                        }
                                    }
                                    else
                                    {
                                        autoUpdateValue = DtAutoUpdateType.LocationInfo;
                                    }
                                }
                            }
                        }
                        CDtBrowserProcessManager.AutoUpdateFileListView(directoryPath, autoUpdateValue);
                    }

                    // Inside this block isCancel is false, so edit preview is switched off and the
                    // modified flag cleared; the edit-mode operations return Cancel from now on.
                    if (mainWindow != null)
                    {
                        mainWindow.PreviewData.IsEditPreview = isCancel;
                        mainWindow.PreviewData.IsModified = false;
                    }

                    // Clearing the library data, the recorded time and the saved path leaves no
                    // session state behind for the next EditStart.
                    m_editorPreviewManager.EditPreviewInfomation.LibraryFileData = null;
                    m_lastWriteDateTime = DateTime.MinValue;
                    m_beforeFilePath = null;
                }

                // Set in the finally block so the caller learns on every path, exceptions
                // included, whether the session is still open.
                resultData.DetailData = isCancel;
            }

            return resultData;
        }

        /// <summary>
        /// Writes the wrapper and turns known failures into io_ipcResultData. The return value is
        /// false on success and for CDtReopenException, true for every other caught failure; Edit
        /// uses it as isCancel, so those failures keep the session open.
        /// </summary>
        private static bool save(CDtDesktopDocumentModelWrapper i_wrapper, ref CDtIpcResultData io_ipcResultData)
        {
            bool result = false;
            try
            {
                // Example: a document opened from a cache path with SaveFilePath set to the
                // library file goes through SaveAs; an empty SaveFilePath or one equal to
                // DocumentFilePath uses Save.
                if ((!string.IsNullOrEmpty(i_wrapper.SaveFilePath) && i_wrapper.DocumentFilePath != i_wrapper.SaveFilePath))
                {
                    i_wrapper.SaveAs(i_wrapper.SaveFilePath, DtSaveMode.Normal);
                }
                else
                {
                    i_wrapper.Save(DtSaveMode.Normal);
                }
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtLackDiskCapacityException diskEx)
            {
                CDtDefines.Logger.LogErrorException(diskEx);
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = "MG_PRV_0068";
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(diskEx._ReturnCode);
                result = true;
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtReopenException dtreopenEx)
            {
                CDtDefines.Logger.LogErrorException(dtreopenEx);
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = "MG_PRV_0072";
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(dtreopenEx._ReturnCode);
                result = false;
            }
            catch (UnauthorizedAccessException authorizedEx)
            {
                CDtDefines.Logger.LogErrorException(authorizedEx);
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = "MG_PRV_0069";
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("621");
                result = true;
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtFileLockedException lockedEx)
            {
                CDtDefines.Logger.LogErrorException(lockedEx);
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = "MG_PRV_0070";
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(lockedEx._ReturnCode);
                result = true;
            }
            catch (Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtFileReadOnlyException readOnlyEx)
            {
                CDtDefines.Logger.LogErrorException(readOnlyEx);
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = "MG_PRV_0070";
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(readOnlyEx._ReturnCode);
                result = true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string notEnoughErrorMsg = string.Empty;
                // The general case still tells disk and memory shortage apart by message, while
                // all three messages share one error-code key.
                switch (CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(ex))
                {
                    case DtNotEnoughError.NotEnoughDiskException:
                        notEnoughErrorMsg = "MG_PRV_0071";
                        break;

                    case DtNotEnoughError.NotEnoughMemoryException:
                        notEnoughErrorMsg = "MG_PRV_0051";
                        break;

                    default:
                        notEnoughErrorMsg = "MG_PRV_0025";
                        break;
                }
                io_ipcResultData.Result = DtResultType.Failure;
                io_ipcResultData.ErrorType = DtResultErrorType.Retry;
                io_ipcResultData.ErrorMessageID = notEnoughErrorMsg;
                io_ipcResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("631");
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the file exists, its last write time differs from the recorded
        /// one, and the user answers Cancel. A missing file counts as unchanged; while the recorded
        /// time is DateTime.MinValue, any existing file counts as changed. The prompt runs on the
        /// owner window's dispatcher, and showMessageBox then goes through the browser preview
        /// dispatcher.
        /// </summary>
        private static bool checkUpdatedByOtherUser(Window i_ownerWindow, string saveFilePath, DateTime fileUpdateTime)
        {
            bool isEditPreview = false;

            string fileName = saveFilePath;

            if (File.Exists(fileName))
            {
                if (!File.GetLastWriteTime(fileName).Equals(fileUpdateTime))
                {
                    i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_PRV_0103");
                        CDtMessageBoxResultData ans = CDtPdfEditor.showMessageBox(i_ownerWindow, messageData);

                        if (ans.MessageResult == DtMessageResult.Cancel)
                        {
                            isEditPreview = true;
                        }
                    }));
                }
            }

            return isEditPreview;
        }

        /// <summary>
        /// Gets a wrapper for an operation on the cached file and switches it to Separate mode. It
        /// is returned only if it was open in Preview mode before; otherwise the result is null.
        /// Callers that rewrite the cache file pass i_isCancel true: on the thumbnail viewer the
        /// current preview is cancelled and an Unable message is shown.
        /// </summary>
        private CDtDesktopDocumentModelWrapper getWrapper(string i_documentFilePath, string i_saveFilePath, string i_libraryFilePath, bool i_isCancel, DtPreviewWindow i_previewWindow)
        {
            CDtDesktopDocumentModelWrapper wrapper = this.ModelWrapperManager.GetWrapper(i_documentFilePath, i_saveFilePath, i_libraryFilePath, 0, DtDocumentUsageMode.Separate, i_previewWindow);

            if (wrapper == null )
            {
                return wrapper;
            }
            
            DtDocumentUsageMode currentDocumentUsageMode = wrapper.DocumentUsageMode;

            if (DtDocumentUsageMode.Preview.Equals(currentDocumentUsageMode) && wrapper.IsOpen)
            {
                // Only a wrapper that is handed back is switched; any other keeps its mode.
                wrapper.DocumentUsageMode = DtDocumentUsageMode.Separate;
                if (i_isCancel && DtPreviewWindow.ThumbnailViewer.Equals(i_previewWindow))
                {
                    // Called directly when already on the browser preview dispatcher's thread,
                    // otherwise marshalled there synchronously with Invoke; with no dispatcher
                    // nothing is cancelled or shown, yet the wrapper is still returned in Separate
                    // mode.
                    if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null && CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.CheckAccess() == true )
                    {
                        m_editorPreviewManager.CancelEventHandler();
                        CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.Unable, wrapper.DocumentFilePath, i_previewWindow);
                    }
                    else
                    {
                        CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke
                        (
                            new Action(
                                () =>
                                {
                                    m_editorPreviewManager.CancelEventHandler();
                                    CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.Unable, wrapper.DocumentFilePath, i_previewWindow);
                                }
                            )
                        );
                    }
                }
            }
            else
            {
                // Callers treat this null like a missing wrapper and return a Retry failure;
                // DeletePdf leaves that to deletePdfPage.
                wrapper = null;
            }

            return wrapper;
        }

        /// <summary>
        /// Shortest form: no zero padding, and the name is taken from i_targetFilePath.
        /// </summary>
        private static string getDividedFilePath(string i_targetFilePath, string i_cacheFolderPath, int i_diviedNum, bool? i_isEnd)
        {
            return getDividedFilePath(i_targetFilePath, i_cacheFolderPath, i_diviedNum, i_isEnd, 0);
        }

        /// <summary>
        /// Takes the output name from the source path itself.
        /// </summary>
        private static string getDividedFilePath(string i_targetFilePath, string i_cacheFolderPath, int i_diviedNum, bool? i_isEnd, int i_digitNum)
        {
            return getDividedFilePath(i_targetFilePath, Path.GetFileName(i_targetFilePath), i_cacheFolderPath, i_diviedNum, i_isEnd, i_digitNum);
        }

        /// <summary>
        /// Builds 'name _N.ext' in the given folder and clears any file already there; with i_isEnd
        /// true it moves the source onto that name, with false it copies it, with null it leaves
        /// the name free. Only a positive i_digitNum zero-pads N.
        /// </summary>
        private static string getDividedFilePath(string i_targetFilePath, string i_targetFileName, string i_cacheFolderPath, int i_diviedNum, bool? i_isEnd, int i_digitNum)
        {
            string format = string.Empty;
            if (0 < i_digitNum)
            {
                // The D format pads to i_digitNum digits: 3 digits and number 7 give 'report
                // _007.pdf'; without padding, number 2 gives 'report _2.pdf'. The space before the
                // underscore is part of the name.
                format = "{0} _{1:D" + i_digitNum + "}{2}";
            }
            else
            {
                format = "{0} _{1}{2}";
            }

            string name = Path.GetFileNameWithoutExtension(i_targetFileName);
            string extension = Path.GetExtension(i_targetFileName);
            string divideFileName = string.Format(Thread.CurrentThread.CurrentCulture, format, name, i_diviedNum, extension);
            string outputFilePath = Path.Combine(i_cacheFolderPath, divideFileName);
            // Its return value is not used; an invalid or too long path can make it throw here,
            // before any delete or move.
            Path.GetFullPath(outputFilePath);

            // An existing file of the same name is deleted first, so File.Move, which throws on an
            // existing target, and the copy always start from a free name.
            if (File.Exists(outputFilePath))
            {
                CDtDefines.Logger.LogComment(15U, "DeleteFile:{0} at {1}", outputFilePath, "CDtPdfEditor." + CIwLogger.GetMethodName());
                File.Delete(outputFilePath);
            }

            // The move takes the source away: after a true call nothing remains at
            // i_targetFilePath.
            if (i_isEnd == true)
            {
                CDtDefines.Logger.LogComment(15U, "MoveFile:{0} -> {1} at {2}", i_targetFilePath, outputFilePath, "CDtPdfEditor." + CIwLogger.GetMethodName());
                File.Move(i_targetFilePath, outputFilePath);
            }
            else if (i_isEnd == false)
            {                
                CIwFile.Copy(i_targetFilePath, outputFilePath);
            }

            return outputFilePath;
        }

        /// <summary>
        /// Starts lock control on the first direct reference path. Returns true while lock control
        /// stays active, Success and LockUnavailable included. For every other result it ends
        /// lock control, fills io_resultData and returns false. The manager is created once and
        /// kept until fileUnlock or Dispose.
        /// </summary>
        private bool fileLock(CDtLibraryFileData i_fileData, Window i_ownerWindow, ref CDtIpcResultData io_resultData, bool isOpen)
        {
            // isCancel is the success flag returned to EditStart: it starts true and turns false
            // only when lock control is ended below.
            bool isCancel = true;
            DtFileLockResult lockResult = DtFileLockResult.ErrorGeneral;
			string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(_methodName);

				if (m_fileLockManager == null)
				{
					m_fileLockManager = new CDtFileLockManager();
				}

				bool isDirectory = false;
				// Only the first direct reference path is locked; an empty list throws out of this
				// method into EditStart's catch blocks, and the finally block still logs.
				string filePath = i_fileData.DirectReferencePaths[0];
				CDtFileInfo fileInfo = new CDtFileInfo(filePath, isDirectory, isOpen);

				// The lock manager decides; the switch below only maps its result to the returned
				// flag and io_resultData.
				lockResult = m_fileLockManager.StartFileLockControl(fileInfo);

				bool isLockCancel = false;
				CIwLockInfoData lockInfoData = null;

				switch (lockResult)
				{
					case DtFileLockResult.Success:
					case DtFileLockResult.LockUnavailable:
						// 戻り値をtrueとし、共通の表示に任せる
						break;

					case DtFileLockResult.ErrorItemLocked:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0005";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("161");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;

					// Without lock holder details this is an Error with MG_PRV_0004. With
					// them, code 511 is kept only to be shown in the message below.
					case DtFileLockResult.ReloadRequired:
						isLockCancel = true;
						lockInfoData = m_fileLockManager.LockInfoData;

						if ( lockInfoData == null )
						{
							io_resultData.ErrorMessageID = "MG_PRV_0004";
							io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("171");
							io_resultData.ErrorType = DtResultErrorType.Error;
							io_resultData.Result = DtResultType.Failure;
						}
						else
						{
							io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("511");
						}

						break;

					// Read-only opens, by this user or another, share one message and key.
					case DtFileLockResult.AlreadyOpenReadOnly:
					case DtFileLockResult.AlreadyOpenReadOnlyByOtherUser:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0007";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("191");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;

					// The three identification failures and the default share MG_PRV_0006 but each
					// passes its own error-code key.
					case DtFileLockResult.CanNotCreateFileID:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0006";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("201");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;

					case DtFileLockResult.CanNotCreateFileIDSource:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0006";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("211");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;

					case DtFileLockResult.CanNotGetLockSummary:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0006";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("221");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;

					// Any result not listed, including ErrorGeneral, counts as a failure too.
					default:
						isLockCancel = true;
						io_resultData.ErrorMessageID = "MG_PRV_0006";
						io_resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("231");
						io_resultData.ErrorType = DtResultErrorType.Retry;
						io_resultData.Result = DtResultType.Failure;
						break;
				}

				// Every case except Success and LockUnavailable ends lock control here, but the
				// manager itself is kept for reuse until fileUnlock or Dispose releases it.
				if (isLockCancel)
				{
					m_fileLockManager.EndFileLockControl();                

					// lockInfoData is set only in the ReloadRequired case; then the user, error
					// code and machine are shown in one message and the result becomes a plain
					// Cancel with the error fields cleared.
					if (lockInfoData != null)
					{
						CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0249", lockInfoData.User, io_resultData.ErrorCode, lockInfoData.Machine);
						CDtPdfEditor.showMessageBox(i_ownerWindow, messageData);

						io_resultData.ErrorMessageID = string.Empty;
						io_resultData.ErrorCode = string.Empty;
						io_resultData.ErrorType = DtResultErrorType.None;
						io_resultData.Result = DtResultType.Cancel;
					}

					isCancel = false;
				}

				return isCancel;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(_methodName, "Return = {0} : Result1 = {1}", isCancel, lockResult);
			}
        }

        /// <summary>
        /// Ends lock control, disposes the manager and drops it; a second call, or one with no
        /// lock, does nothing. Exceptions are logged and swallowed, since it runs from the finally
        /// blocks of EditStart and Edit.
        /// </summary>
        private void fileUnlock()
        {
			
			string _methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(_methodName);

				if (m_fileLockManager != null)
				{
					m_fileLockManager.EndFileLockControl();
					m_fileLockManager.Dispose();
					m_fileLockManager = null;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(_methodName);
			}
        }

        /// <summary>
        /// Re-shows the preview from the library file's first direct reference path with the
        /// settings of the current view, forcing page preview. The current preview data comes from
        /// the thumbnail viewer, else from the preview cache, and its file path is kept in
        /// m_beforeFilePath for Edit to restore. The cancel and ShowPreview run synchronously on
        /// the browser preview dispatcher, and ShowPreview's result becomes the return value; if
        /// that dispatcher is null, the new untouched result is returned.
        /// </summary>
        private CDtIpcResultData repreview(CDtMainWindow i_mainWindow, CDtEditPreviewInfomation i_editPreviewInformation)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();

            try
            {
                CDtShowPreviewData previewData = null;

                // When both exist, the viewer's data wins over the cache.
                if (i_mainWindow != null && i_mainWindow.ShowPreviewData != null)
                {
                    previewData = i_mainWindow.ShowPreviewData;
                }
                else if (m_editorPreviewManager.PreviewDataCache != null)
                {
                    previewData = m_editorPreviewManager.PreviewDataCache;
                }
                else
                {
                    CDtDefines.Logger.LogError("ShowPreviewData is null.");
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Retry;
                    resultData.ErrorMessageID = "MG_PRV_0009";
                    resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("551");
                    resultData.InnerException = null;
                    return resultData;
                }

                m_beforeFilePath = previewData.FilePath;

                string libraryFilePath = previewData.LibraryFilePath;
                IList<int> selectedPages = previewData.SelectedPages;
                double verticalOffcet = previewData.PageVerticalOffset;
                double horizontalOffcet = previewData.PageHorizontalOffset;
                Size windowSize = previewData.PreviewPaneSize;
                CDtPreviewSettingData previewSettingData = previewData.PreviewSettingData;
                // PreviewViewerType is set on the settings object read from the preview data
                // before ShowPreview receives it.
                previewSettingData.PreviewViewerType = DtPreviewViewerType.PagePreview;
                bool canUpload = previewData.CanUpload;
                // Owner handle and reply-number flag are read from the manager before the Invoke
                // and passed along unchanged.
                IntPtr ownerWindowHandle = m_editorPreviewManager.OwnerWindowHandle;
                bool isReplyNumberLibrary = m_editorPreviewManager.IsReplyNumberLibrary;

                CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                {
                    // PreviewCancelRequest is true only for the duration of CancelEventHandler and
                    // is reset before the new preview starts.
                    m_editorPreviewManager.PreviewCancelRequest = true;
                    m_editorPreviewManager.CancelEventHandler();
                    m_editorPreviewManager.PreviewCancelRequest = false;
                    // The library file's path serves as both file and cache path, so the preview
                    // now shows that file; Edit later writes the path saved above back into the
                    // views.
                    string cacheFilePath = i_editPreviewInformation.LibraryFileData?.DirectReferencePaths[0];
                    resultData = m_editorPreviewManager.ShowPreview(cacheFilePath, cacheFilePath, libraryFilePath, selectedPages, verticalOffcet, horizontalOffcet, windowSize, previewSettingData, canUpload, ownerWindowHandle, isReplyNumberLibrary);
                }));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Retry;
                resultData.ErrorMessageID = "MG_PRV_0009";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("541");
            }

            return resultData;
        }

        /// <summary>
        /// True as soon as one listed index has signatures; a null wrapper, null list or empty list
        /// gives false. Callers use it only to attach a message, never to stop an operation.
        /// </summary>
        private static bool hasSignatures(CDtDesktopDocumentModelWrapper i_wapper, IList<int> i_pageIndexList)
        {
            bool hasSignature = false;
            if (i_wapper != null && i_pageIndexList != null)
            {
                foreach (int pageIndex in i_pageIndexList)
                {
                    if (i_wapper.HasSignatures(pageIndex))
                    {
                        hasSignature = true;
                        break;
                    }
                }
            }

            return hasSignature;
        }

        /// <summary>
        /// Shows the message on the browser preview dispatcher's thread, directly when already
        /// there and through a synchronous Invoke otherwise. Without a dispatcher no box is shown
        /// and a new, unfilled result object is returned, whose MessageResult callers still compare
        /// with Cancel.
        /// </summary>
        private static CDtMessageBoxResultData showMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            CDtMessageBoxResultData messageBoxResultData = new CDtMessageBoxResultData();

            if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null && CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.CheckAccess() == true)
            {
                messageBoxResultData = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
            }
            else
            {
                // DoEvents相当の動作をする
                CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                {
                    messageBoxResultData = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
                }));
            }

            return messageBoxResultData;
        }

        /// <summary>
        /// Standard dispose pattern; the lock manager is the only field it releases.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does what fileUnlock does but without catching exceptions; called with false it does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_fileLockManager != null)
                {
                    m_fileLockManager.EndFileLockControl();
                    m_fileLockManager.Dispose();
                    m_fileLockManager = null;
                }
               
            }
        }
    }
}
