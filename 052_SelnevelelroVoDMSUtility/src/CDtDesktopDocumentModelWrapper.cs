//-----------------------------------
//
//   elroVo.DMS.Utility
//
//   CDtDesktopDocumentModelWrapper.cs : Desktop版DocumentModel Wrapper クラスファイル
//
//
//-----------------------------------
//*******************************************************************************

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// elroVo.DMS.Utility.CDtDesktopDocumentModelWrapper
    /// elroVo.Document.DesktopDocumentModel.CDtDesktopDocumentModel(DocumentModel)をWrapするクラス。
    /// 従来のWrapper.CDtDocumentWrapperクラスの役割を引き継ぐためのクラス。
    /// </summary>
    public class CDtDesktopDocumentModelWrapper
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDesktopDocumentModelWrapper()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                this.Source = new CDtDesktopDocumentModel();
                this.DocumentFilePath = string.Empty;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Desktop版DocumentModelのロックオブジェクト取得
        /// </summary>
        public object LockObject
        {
            get { return this.m_lock; }
        }

        /// <summary>
        /// Desktop版DocumentModel
        /// </summary>
        public CDtDesktopDocumentModel Source { get; private set; } = null;

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string DocumentFilePath { get; set; }

        /// <summary>
        /// ドキュメント種別
        /// </summary>
        public DtDocumentType DocumentType { get; private set; }

        /// <summary>
        /// オープン状態
        /// </summary>
        public CDtOpenState OpenState { get; private set; } = null;

        /// <summary>
        /// 文書がオープン状態か判定(Sourceのロックをします)
        /// </summary>
        public bool IsOpen
        {
            // Unlike the other queries in this class, this getter writes no start or end log
            // entries, which keeps it cheap enough to call repeatedly.
            get
            {
                bool returnValue = default(bool);
                // The lock covers the check and the dispatch, so Source cannot be set to null by
                // Dispose between them; Dispose takes the same per-instance lock before it
                // releases the model.
                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        // A null Source, which after construction happens only once Dispose has
                        // run, gives false, the same result as a document that is not open.
                        return returnValue;
                    }

                    // Source is checked again inside the delegate because the delegate runs
                    // through the model's TaskScheduler, not inline at this point; it only reads
                    // Source.IsOpen and writes the captured local.
                    Action doIsOpen = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        returnValue = this.Source.IsOpen;
                    };
                    // The query is dispatched to the model's own TaskScheduler, and returnValue is
                    // read right after RunNew returns. The returned value is therefore the
                    // delegate's result only if the delegate has finished by then; otherwise it is
                    // still false.
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doIsOpen);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// アノテーションの有無
        /// </summary>
        public bool ContainsAnnotation
        {
            // Gives false both when the wrapper has been disposed and when the document is closed.
            // A caller cannot tell those cases apart from a document that simply has no
            // annotations.
            get
            {
                bool returnValue = default(bool);
                try
                {
                    s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ContainsAnnotation"));

                    lock (this.m_lock)
                    {
                        if (this.Source == null)
                        {
                            return returnValue;
                        }

                        Action doContainsAnnotation = delegate ()
                        {
                            // Unlike IsOpen, this delegate also requires an open document, so
                            // HasAnnotations is never called on a closed model; returnValue then
                            // keeps its default of false.
                            if (this.Source == null || !this.Source.IsOpen)
                            {
                                return;
                            }

                            returnValue = this.Source.HasAnnotations();
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doContainsAnnotation);
                    }

                    // The finally block runs after this return value has been evaluated, so the
                    // logged "Return" equals what the caller receives.
                    return returnValue;
                }
                finally
                {
                    s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ContainsAnnotation"), "Return = {0}", returnValue);
                }
            }
        }

        /// <summary>
        /// PDF-ReaderExtensionの有無
        /// </summary>
        public bool HasPdfReaderExtension
        {
            // This follows the same pattern as ContainsAnnotation: false when Source is null or
            // the document is closed, and otherwise whatever the model's HasPdfReaderExtension
            // reports.
            get
            {
                bool returnValue = default(bool);
                try
                {
                    s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("HasPdfReaderExtension"));

                    lock (this.m_lock)
                    {
                        if (this.Source == null)
                        {
                            return returnValue;
                        }

                        Action hasPdfReaderExtension = delegate ()
                        {
                            // The delegate's own checks keep the model call from running on a
                            // closed document, where the model's behaviour is not handled here.
                            if (this.Source == null || !this.Source.IsOpen)
                            {
                                return;
                            }

                            returnValue = this.Source.HasPdfReaderExtension();
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, hasPdfReaderExtension);
                    }

                    return returnValue;
                }
                finally
                {
                    s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("HasPdfReaderExtension"), "Return = {0}", returnValue);
                }
            }
        }

        /// <summary>
        /// PDF/Aに準拠しているかを判定
        /// </summary>
        public bool IsCompliantWithPdfA
        {
            // The result comes from the model's IsCompliantWithPdfA check. It is false when the
            // wrapper is disposed or the document is closed, so false does not prove that the file
            // is non-compliant.
            get
            {
                bool returnValue = default(bool);
                try
                {
                    s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("IsCompliantWithPdfA"));

                    lock (this.m_lock)
                    {
                        if (this.Source == null)
                        {
                            return returnValue;
                        }

                        Action isCompliantWithPdfA = delegate ()
                        {
                            if (this.Source == null || !this.Source.IsOpen)
                            {
                                return;
                            }

                            returnValue = this.Source.IsCompliantWithPdfA();
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, isCompliantWithPdfA);
                    }

                    return returnValue;
                }
                finally
                {
                    s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("IsCompliantWithPdfA"), "Return = {0}", returnValue);
                }
            }
        }

        /// <summary>
        /// DocumentModelにP5情報文書からの変換が必要か判定
        /// </summary>
        /// <remarks>iW2.0で変換しなかったデータの場合、trueを返す</remarks>
        public bool IsNeedPieceInfoConversion
        {
            // The model's IsNeedPieceInfoConversion decides this result, and
            // ConvertPieceInfoToPDFAnnotation below performs the conversion. The result is false
            // whenever there is no open document.
            get
            {
                bool returnValue = default(bool);
                try
                {
                    s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("IsNeedPieceInfoConversion"));

                    lock (this.m_lock)
                    {
                        if (this.Source == null)
                        {
                            return returnValue;
                        }

                        Action isNeedPieceInfoConversion = delegate ()
                        {
                            if (this.Source == null || !this.Source.IsOpen)
                            {
                                return;
                            }

                            returnValue = this.Source.IsNeedPieceInfoConversion();
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, isNeedPieceInfoConversion);
                    }

                    return returnValue;
                }
                finally
                {
                    s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("IsNeedPieceInfoConversion"), "Return = {0}", returnValue);
                }
            }
        }
        /// <summary>
        /// ドキュメント・ファイルをオープンする。
        /// </summary>
        public void Open()
        {
            // Opens the file at DocumentFilePath with a null password. The path must be assigned
            // first; after construction it is the empty string.
            this.Open(null);
        }

        /// <summary>
        /// ドキュメント・ファイルをオープンする(DtOpenDocumentExceptionの受け渡しをしない)
        /// </summary>
        /// <param name="i_password">パスワード</param>
        public void Open(string i_password)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"));

                // If Source is null the method returns silently: no file is opened and
                // DocumentType and OpenState keep their previous values.
                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action doOpen = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        // If Source.Open throws, the two assignments below are skipped, so
                        // DocumentType and OpenState keep the values from the previous open. The
                        // exception passes out through the finally, which still logs the end.
                        this.Source.Open(this.DocumentFilePath, i_password);
                        // DocumentType and OpenState are copied from the model after opening.
                        // Later reads of these properties then need neither the lock nor the
                        // scheduler; only Open, OpenForPreview and SaveAs (for DocumentType)
                        // update them.
                        this.DocumentType = this.Source.DocumentType;
                        this.OpenState = this.Source.OpenState;
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doOpen);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"));
            }
        }

        /// <summary>
        /// ドキュメント・ファイルをオープンする。
        /// </summary>
        /// <param name="i_documentFilePath">ドキュメント・ファイルパス</param>
        /// <param name="i_password">パスワード</param>
        public void Open(string i_documentFilePath, string i_password)
        {
            // The path is stored before the open is attempted. It stays assigned even when Source
            // is null or the open fails, so a later Open(password) or Open() tries the same file
            // again.
            this.DocumentFilePath = i_documentFilePath;
            this.Open(i_password);
        }

        /// <summary>
        /// ドキュメント・ファイルをプレビュー用でオープンする
        /// </summary>
        public void OpenForPreview()
        {
            // Follows the same sequence as Open(password), but calls the model's preview open,
            // which takes no password.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OpenForPreview"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action doOpen = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        // Preview opening uses the stored DocumentFilePath. Afterwards
                        // DocumentType and OpenState are refreshed exactly as in Open.
                        this.Source.OpenForPreview(this.DocumentFilePath);
                        this.DocumentType = this.Source.DocumentType;
                        this.OpenState = this.Source.OpenState;
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doOpen);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OpenForPreview"));
            }
        }

        /// <summary>
        /// ドキュメント・ファイルをクローズする。
        /// </summary>
        /// <remarks>
        /// HACK:iWICAPIWrapper.CIwWICAPI_CPDFLCommon.Close()でiW_APIがスローした例外はここで吸収する。
        /// </remarks>
        public virtual void Close()
        {
            // The lock, the null check and the dispatch match the other members. The extra catch
            // below decides which API errors Close lets through to the caller.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Close"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action doClose = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        // No IsOpen check precedes the close; the model's Close is called whenever
                        // Source exists. Source itself is not released here, because only Dispose
                        // sets it to null.
                        this.Source.Close();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doClose);
                }

                return;
            }
            catch (CIwAPIException ex)
            {
                // A CIwAPIException whose ErrorCode, cast to int, equals 243 is swallowed and
                // Close returns normally. Any other error code is rethrown. Exceptions of other
                // types are not caught here and propagate unchanged.
                var handlesAsError = true;
                if ((int)ex.ErrorCode == 243)
                {
                    handlesAsError = false;
                }

                if (handlesAsError)
                {
                    // A bare throw rethrows the same exception object with its original stack
                    // trace, unlike "throw ex".
                    throw;
                }
            }
            finally
            {
                // This runs on normal return, on the swallowed error and on a rethrow, so every
                // Close produces an end log entry.
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Close"));
            }
        }

        /// <summary>
        /// ドキュメント・ファイルをオープンされていたフォーマットで保存する。
        /// </summary>
        /// <param name="i_saveMode">保存モード</param>
        public void Save(DtSaveMode i_saveMode)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Save"), "Argument1 = {0}", i_saveMode);

                // Save passes the mode through unchanged and, unlike most editing calls here,
                // makes no IsOpen check. Only a null Source stops it.
                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action doSave = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        this.Source.Save(i_saveMode);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doSave);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Save"));
            }
        }

        /// <summary>
        /// ドキュメント・ファイルを指定したフォーマットで保存する。
        /// </summary>
        /// <param name="i_saveFilePath">保存先のファイルパス</param>
        /// <param name="i_saveMode">保存モード</param>
        public void SaveAs(string i_saveFilePath, DtSaveMode i_saveMode)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveAs"), "Argument1 = {0}", i_saveMode);

                // A null or empty path ends the call silently: nothing is saved, no exception is
                // raised, and the finally still logs the end.
                if (string.IsNullOrEmpty(i_saveFilePath))
                {
                    return;
                }

                // A new default settings object is built on every call; callers cannot supply
                // their own settings through this method.
                var settings = new CDtSaveSettings();

                // Path.GetExtension returns only the last extension, including its dot. For
                // example, "a.v2.IWB" gives ".IWB" and "a.iwb.pdf" gives ".pdf".
                string extension = Path.GetExtension(i_saveFilePath);

                // The document type is worked out before the lock is taken because it depends only
                // on the path argument.
                DtDocumentType docType = default(DtDocumentType);
                // The ".iwb" extension, in any letter case, selects IWB. Any other extension,
                // or no extension at all, saves as PDF.
                if (string.Equals(extension, ".iwb", StringComparison.OrdinalIgnoreCase))
                {
                    docType = DtDocumentType.Iwb;
                }
                else
                {
                    docType = DtDocumentType.Pdf;
                }

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action doSaveAs = delegate ()
                    {
                        if (this.Source == null)
                        {
                            return;
                        }

                        // The target type comes from the file extension, not from the type of the
                        // document that is currently open. An opened Iwb saved as "x.pdf" is
                        // therefore asked to be written as Pdf.
                        this.Source.SaveAs(i_saveFilePath, docType, settings, i_saveMode);
                        this.DocumentType = this.Source.DocumentType;
                        // DocumentType and DocumentFilePath are read back from the model after the
                        // save, so a later Open(password) uses the newly written file. OpenState
                        // is not refreshed here.
                        this.DocumentFilePath = this.Source.DocumentFilePath;
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doSaveAs);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveAs"));
            }
        }

        /// <summary>
        /// 指定されたページの画像を取得する。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号。 0以上。</param>
        /// <param name="i_zoomValue">倍率。0以上。</param>
        /// <param name="o_imageWarning">警告ビットフィールド</param>
        /// <returns>BitmapSource</returns>
        public virtual BitmapSource GetPageImage(int i_pageNumber, int i_zoomValue, ref DtPageImageWarning o_imageWarning)
        {
            // The result is null when Source is null or the document is not open. Callers must
            // handle a null image.
            BitmapSource pageImage = null;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPageImage"), "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_zoomValue);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return pageImage;
                    }

                    // The number is turned into the model's index by subtracting one. For example,
                    // page number 3 becomes index 2. A page number of 0 becomes -1 and is passed
                    // on without a check here.
                    var pageIndex = i_pageNumber - 1;
                    // C# anonymous methods cannot capture ref parameters, so the warning is
                    // collected in this local inside the delegate and copied out afterwards.
                    var imageWarning = default(DtPageImageWarning);

                    Action getPageImage = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        pageImage = this.Source.GetFilePageImage(pageIndex, i_zoomValue, ref imageWarning);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, getPageImage);
                    // o_imageWarning is overwritten whenever Source is non-null, with
                    // default(DtPageImageWarning) if the document was closed. When Source is null,
                    // the caller's value is left as it was.
                    o_imageWarning = imageWarning;
                }

                return pageImage;
            }
            finally
            {
                // The BitmapSource object itself is passed to the logger, so the log shows its
                // string form, or an empty value when it is null.
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPageImage"), "Return = {0}", pageImage);
            }
        }

        /// <summary>
        /// 付箋の外に出たサマリ用ページ画像・情報を取得
        /// </summary>
        /// <param name="i_pageNumber">ページ番号 1以上 1が先頭ページ 最大ページ数まで</param>
        /// <param name="i_zoom">倍率 25以上800以下</param>
        /// <returns>付箋の外に出たサマリ用ページ画像・情報</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePreviewPageImage(int i_pageNumber, int i_zoom)
        {
            // The result stays null unless the document is a PDF and ExistOutsideStickyNote
            // reports true for that page.
            CDtStickyNotePagePreviewImageData imageData = null;
            try
            {
                s_logger.LogFunctionStart("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("GetStickyNotePreviewPageImage"), "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_zoom);

                // Only the lower bound is enforced here; a number above the page count reaches the
                // model as is. The exception is thrown inside try, so the finally still logs the
                // end with a null result.
                if (i_pageNumber < 1)
                {
                    throw new ArgumentException("ページ番号に1より小さい値が指定された。", nameof(i_pageNumber));
                }

                lock (this.m_lock)
                {
                    if (this.Source != null)
                    {
                        var pageIndex = i_pageNumber - 1;
                        // The percentage becomes a scale factor through double division. For
                        // example, 150 gives 1.5 and 25 gives 0.25, where integer division 150 /
                        // 100 would give 1. The 25 to 800 range in the doc comment is not checked
                        // here.
                        double zoom = i_zoom / Convert.ToDouble(100);
                        Action exportPdf = delegate ()
                        {
                            // This delegate checks neither Source for null nor IsOpen; only the
                            // outer null check under the lock guards Source. Any document type
                            // other than Pdf, such as Iwb, yields null.
                            if (this.Source.DocumentType == DtDocumentType.Pdf)
                            {
                                if (this.Source.ExistOutsideStickyNote(pageIndex))
                                {
                                    // The page index and scale factor are passed with two fixed
                                    // flag values, and the model builds the combined image and
                                    // data from these arguments.
                                    var args = new CDtGetPageImageArgs(pageIndex, zoom, true, false);
                                    imageData = this.Source.GetStickyNotePageImage(args);
                                }
                            }
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, exportPdf);
                    }
                }

                return imageData;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("GetStickyNotePreviewPageImage"), "Return = {0}", imageData);
            }
        }

        /// <summary>
        /// 付箋の外に出たサマリ用ページ情報を取得
        /// </summary>
        /// <param name="i_pageNumber">ページ番号 1以上 1が先頭ページ 最大ページ数まで</param>
        /// <returns>付箋の外に出たサマリ用ページ情報</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePreviewPageData(int i_pageNumber)
        {
            // This works like GetStickyNotePreviewPageImage without a zoom factor. The result is
            // null for a disposed wrapper, for a document that is not a PDF, or when the page has
            // nothing outside sticky notes.
            CDtStickyNotePagePreviewImageData imageData = null;
            try
            {
                s_logger.LogFunctionStart("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("GetStickyNotePreviewPageData"), "Argument1 = {0}", i_pageNumber);

                // As in the image variant, only numbers below 1 are rejected; the number is
                // converted to an index by subtracting one, so 1 becomes 0.
                if (i_pageNumber < 1)
                {
                    throw new ArgumentException("ページ番号に1より小さい値が指定された。", nameof(i_pageNumber));
                }

                lock (this.m_lock)
                {
                    if (this.Source != null)
                    {
                        var pageIndex = i_pageNumber - 1;
                        Action exportPdf = delegate ()
                        {
                            if (this.Source.DocumentType == DtDocumentType.Pdf)
                            {
                                if (this.Source.ExistOutsideStickyNote(pageIndex))
                                {
                                    imageData = this.Source.GetStickyNotePageData(pageIndex);
                                }
                            }
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, exportPdf);
                    }
                }

                return imageData;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("GetStickyNotePreviewPageData"), "Return = {0}", imageData);
            }
        }


        /// <summary>
        /// 付箋の外に出たアノテーションがあるか判定(Sourceのロックをします)
        /// </summary>
        /// <returns>付箋の外に出たアノテーションがあるか確認の結果、true/false</returns>
        public bool ExistOutsideStickyNoteInDocument()
        {
            // The result is false when Source is null or the document is not a PDF. The delegate
            // does not check IsOpen and passes the whole-document query straight to the model.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("ExistOutsideStickyNoteInDocument"));

                lock (this.m_lock)
                {
                    if (this.Source != null)
                    {
                        Action exportPdf = delegate ()
                        {
                            if (this.Source.DocumentType == DtDocumentType.Pdf)
                            {
                                result = this.Source.ExistOutsideStickyNoteInDocument();
                            }
                        };
                        CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, exportPdf);
                    }
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("ExistOutsideStickyNoteInDocument"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 総ページ数の取得
        /// </summary>
        /// <returns>総ページ数</returns>
        public int GetTotalPage()
        {
            // A result of 0 stands for a disposed wrapper or a closed document and cannot be told
            // apart from a model that reports zero pages.
            int totalPageNumber = 0;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetTotalPage"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return totalPageNumber;
                    }

                    Action doGetTotalPage = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        totalPageNumber = this.Source.GetFilePageCount();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doGetTotalPage);
                }

                return totalPageNumber;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetTotalPage"), "Return = {0}", totalPageNumber);
            }
        }

        /// <summary>
        /// 編集状態を加味した全Pageのサイズを取得
        /// </summary>
        /// <remarks>
        /// ビットマップの次元は回転後の画像ファイルから算出される
        /// 巻物状の場合は、トンボも含まれたビットマップのサイズになる。
        /// </remarks>
        /// <param name="i_zoomValue">ズーム倍率（整数値）</param>
        /// <returns>編集状態を加味した全Pageのサイズ</returns>
        public IList<Size> GetAllPageSize(int i_zoomValue)
        {
            // The result is null when Source is null or the document is closed. The zoom is passed
            // to the model unchanged as an integer, unlike the sticky-note preview, which turns a
            // percentage into a factor first.
            IList<Size> pageSizeList = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAllPageSize"), "Argument1 = {0}", i_zoomValue);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return pageSizeList;
                    }

                    Action doGetTotalPage = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        pageSizeList = this.Source.GetAllFilePageSize(i_zoomValue);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doGetTotalPage);
                }

                return pageSizeList;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAllPageSize"), "Return = {0}", pageSizeList);
            }
        }

        /// <summary>
        /// アノテーションのテキスト一覧を取得(Sourceのロックをします)
        /// </summary>
        /// <returns>ドキュメントに含まれるすべてのアノテーションのテキスト</returns>
        public StringCollection GetAnnotationTextList()
        {
            // There are three outcomes: null when the wrapper is disposed or the document closed,
            // an empty collection when the open state lacks View authority, and otherwise the
            // model's list. A null OpenState skips the authority check.
            StringCollection result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAnnotationTextList"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action getTextList = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        // Enum.HasFlag is true only if every bit of View is set in AuthorityState.
                        // Without that authority, an empty collection is returned instead of the
                        // annotation texts.
                        if (this.Source.OpenState != null && !this.Source.OpenState.AuthorityState.HasFlag(DtAuthorityState.View))
                        {
                            result = new StringCollection();
                            return;
                        }

                        result = this.Source.GetTextList();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, getTextList);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAnnotationTextList"), "Return = {0}", result);
            }

            // The return comes after the finally, so the end log is written first; the logged and
            // returned collection are the same object.
            return result;
        }

        /// <summary>
        /// 指定ページのアノテーションのテキスト一覧を取得(Sourceのロックをします)
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(0始まり)</param>
        /// <returns>指定ページに含まれるすべてのアノテーションのテキスト</returns>
        public StringCollection GetAnnotationTextList(int i_pageIndex)
        {
            // This overload takes a 0-based page index that is passed on without a range check. It
            // follows the same three outcomes as the whole-document overload.
            StringCollection result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAnnotationTextList"), "Argument1 = {0}", i_pageIndex);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action getTextList = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        if (this.Source.OpenState != null && !this.Source.OpenState.AuthorityState.HasFlag(DtAuthorityState.View))
                        {
                            result = new StringCollection();
                            return;
                        }

                        result = this.Source.GetTextList(i_pageIndex);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, getTextList);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetAnnotationTextList"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// PDFサムネイルセットを取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_thumbnailSetType">サムネイルタイプ</param>
        /// <returns>PDFサムネイルセット</returns>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
        {
            // The result is null when the wrapper is disposed or the document is closed. The index
            // and set type are passed to the model unchanged.
            CDtPDFThumbnailSet result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPDFThumbnailSet"), "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_thumbnailSetType);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action getThumbnailSet = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.GetPDFThumbnailSet(i_pageIndex, i_thumbnailSetType);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, getThumbnailSet);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPDFThumbnailSet"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページを移動する
        /// </summary>
        /// <param name="i_sourcePageIndexList">移動元のページ番号リスト</param>
        /// <param name="i_toPageIndex">移動先のページ番号</param>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet MovePages(IList<int> i_sourcePageIndexList, int i_toPageIndex)
        {
            // The result is created up front, so callers get a non-null CDtChangeResultSet even
            // when Source is null or the document is closed. When the model runs, its out argument
            // replaces this instance.
            var result = new CDtChangeResultSet();
            try
            {
                // Only the list of source indices is logged; the destination index is not.
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("MovePages"), "Argument1 = {0}", i_sourcePageIndexList);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doMovePages = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.MovePages(i_sourcePageIndexList, i_toPageIndex, out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doMovePages);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("MovePages"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ページを削除する
        /// </summary>
        /// <param name="i_deletePageIndexList">削除するページ番号リスト</param>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet DeletePages(IList<int> i_deletePageIndexList)
        {
            // This follows the same result rule as MovePages: it starts as a new empty instance
            // and is replaced by the model's out value only when the document is open.
            var result = new CDtChangeResultSet();
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeletePages"), "Argument1 = {0}", i_deletePageIndexList);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doDeletePages = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.DeletePages(i_deletePageIndexList, out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doDeletePages);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeletePages"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ファイルリードバックの削除
        /// </summary>
        public void RemoveReaderExtension()
        {
            // When the document is closed or the wrapper is disposed, the call does nothing and
            // reports no error.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RemoveReaderExtension"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action removeReaderExtension = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.RemoveReaderExtension();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, removeReaderExtension);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RemoveReaderExtension"));
            }
        }

        /// <summary>
        /// PDF/A情報の削除
        /// </summary>
        public void RemovePDFAInfo()
        {
            // Like RemoveReaderExtension, this returns silently without changes when there is no
            // open document.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RemovePDFAInfo"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action removePDFAInfo = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.RemovePDFAInfo();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, removePDFAInfo);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RemovePDFAInfo"));
            }
        }

        /// <summary>
        /// PieceInfoのアノテーション自動変換
        /// </summary>
        /// <param name="i_authorName">ドキュメントのユーザ名ストリング</param>
        /// <param name="i_convertTextExceptionHandler">テキストのコンバート処理の失敗時のハンドラ</param>
        /// <param name="i_convertImageExceptionHandler">イメージのコンバート処理の失敗時のハンドラ</param>
        /// <returns>DtConvertPieceInfoResult</returns>
        public DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_authorName, CreateTextExceptionHandler i_convertTextExceptionHandler, ExportImageExceptionHandler i_convertImageExceptionHandler)
        {
            // The result starts as Failed, so a disposed wrapper or a closed document reports
            // Failed. The author name and both exception handlers are passed to the model
            // unchanged.
            DtConvertPieceInfoResult result = DtConvertPieceInfoResult.Failed;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertPieceInfoToPDFAnnotation"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_authorName, i_convertTextExceptionHandler, i_convertImageExceptionHandler);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doConvert = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.ConvertPieceInfoToPDFAnnotation(i_authorName, i_convertTextExceptionHandler, i_convertImageExceptionHandler);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doConvert);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertPieceInfoToPDFAnnotation"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 指定したページの向き変更を行う。
        /// </summary>
        /// <param name="i_rotatePageIndexList">回転を適用するページの番号リスト</param>
        /// <param name="i_angle">回転量(度)</param>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_angle)
        {
            // The angle is passed to the model but not written to the start log. The result
            // follows the same non-null rule as MovePages.
            var result = new CDtChangeResultSet();
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RotatePages"), "Argument1 = {0}", i_rotatePageIndexList);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doRotatePages = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.RotatePages(i_rotatePageIndexList, i_angle, out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doRotatePages);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RotatePages"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ページ反転する
        /// </summary>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet ReversalPages()
        {
            // This takes no page list and acts on the whole document through the model's
            // ReversalPages. The result rule is the same as for the other page edits.
            var result = new CDtChangeResultSet();
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ReversalPages"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doReversalPages = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.ReversalPages(out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doReversalPages);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ReversalPages"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ファイルの書き出し
        /// </summary>
        /// <param name="i_destinationFileName">書き出し先のファイル名フルパス</param>
        public void ExportFile(string i_destinationFileName)
        {
            // The method returns nothing, so when the document is closed no file is written and
            // the caller is not told.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportFile"), "Argument1 = {0}", i_destinationFileName);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action exportFile = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.ExportFile(i_destinationFileName);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, exportFile);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportFile"));
            }
        }

        /// <summary>
        /// ファイルの書き出し
        /// </summary>
        /// <param name="i_destinationFileName">書き出し先のファイル名フルパス</param>
        /// <param name="i_targetPageIndexList">目次ISearch結果のドキュメント内の書き出したページのインデックス</param>
        public void ExportFile(string i_destinationFileName, IList<int> i_targetPageIndexList)
        {
            // Only the pages whose indices are in the list are exported, through the model's
            // two-argument ExportFile. The closed-document behaviour matches the single-argument
            // overload.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportFile"), "Argument1 = {0} : Argument2 = {1}", i_destinationFileName, i_targetPageIndexList);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    Action exportFile = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.ExportFile(i_destinationFileName, i_targetPageIndexList);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, exportFile);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportFile"));
            }
        }

        /// <summary>
        /// アノテーションが含まれているか判定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(0始まり)</param>
        /// <returns>アノテーションが含まれているか</returns>
        public bool HasAnnotations(int i_pageIndex)
        {
            // The result is false when the wrapper is disposed or the document is closed, as well
            // as when the page has no annotations.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("HasAnnotations"), "Argument1 = {0}", i_pageIndex);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doHasAnnotations = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.HasAnnotations(i_pageIndex);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doHasAnnotations);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("HasAnnotations"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 署名が含まれているか判定
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス(0始まり)</param>
        /// <returns>署名が含まれているか</returns>
        public bool HasSignatures(int i_pageIndex)
        {
            // As with HasAnnotations(int), the index is 0-based and passed on unchecked, and false
            // also covers a closed document.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("HasSignatures"), "Argument1 = {0}", i_pageIndex);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doHasSignatures = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.HasSignatures(i_pageIndex);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doHasSignatures);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("HasSignatures"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 署名(Certified)が含まれているか判定
        /// </summary>
        /// <returns>署名(Certified)が含まれているか</returns>
        public bool IsPdfCertifiedDocument()
        {
            // This whole-document check yields false both for a closed document and for one the
            // model does not report as certified.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("IsPdfCertifiedDocument"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action isPdfCertifiedDocument = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.IsPdfCertifiedDocument();
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, isPdfCertifiedDocument);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("IsPdfCertifiedDocument"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページの大きさが回転処理に適しているか判定
        /// </summary>
        /// <param name="i_pageIndexList">回転を行うページの番号リスト</param>
        /// <returns>ページサイズ判定結果</returns>
        public bool IsSupportablePageSize(IList<int> i_pageIndexList)
        {
            // A false result can mean a closed document or disposed wrapper as well as an
            // unsuitable page size, so false alone does not prove the pages cannot be rotated.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("IsSupportablePageSize"), "Argument1 = {0}", i_pageIndexList);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action isSupportablePageSize = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        result = this.Source.IsSupportablePageSize(i_pageIndexList);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, isSupportablePageSize);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("IsSupportablePageSize"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 最後に行った編集を取り消す
        /// </summary>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet UndoPage()
        {
            // The start log is called with null format and argument. The result follows the same
            // non-null rule as the page edits.
            var result = new CDtChangeResultSet();
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UndoPage"), null, null);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doUndoPage = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.UndoPage(out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doUndoPage);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UndoPage"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 最後に行った取り消しをやり直す
        /// </summary>
        /// <returns>編集結果</returns>
        public CDtChangeResultSet RedoPage()
        {
            // This mirrors UndoPage. A new empty result is returned when there is nothing open to
            // redo on.
            var result = new CDtChangeResultSet();
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RedoPage"), null, null);

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return result;
                    }

                    Action doRedoPage = delegate ()
                    {
                        if (this.Source == null || !this.Source.IsOpen)
                        {
                            return;
                        }

                        this.Source.RedoPage(out result);
                    };
                    CDtModelTaskFactory.RunNew(this.Source.TaskScheduler, doRedoPage);
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RedoPage"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// すべてのリソースをリリースする
        /// </summary>
        /// <remarks>クラス終了時に実行する</remarks>
        public virtual void Dispose()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));

                lock (this.m_lock)
                {
                    if (this.Source == null)
                    {
                        return;
                    }

                    // The model is disposed directly on the calling thread while the lock is held,
                    // not through its TaskScheduler as the other calls are.
                    this.Source.Dispose();
                    // After this, Source stays null for good. Every member then takes its
                    // early-return path with a default result, and a second Dispose returns at
                    // once.
                    this.Source = null;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));
            }
        }

        /// <summary>
        /// ToString()をオーバーライドする
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Source and DocumentFilePath are formatted with their own string forms; string.Format
            // renders a null Source, as after Dispose, as an empty string.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}, Source:{1}, DocumentFilePath: {2}", base.ToString(), this.Source, this.DocumentFilePath);
        }

        /// <summary>Desktop版DocumentModelのロックオブジェクト</summary>
        private object m_lock = new object();

        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
    }
}
