/*
 * Moves page objects between the open document and a separate PDF file on disk, using a second
 * native document object that runs on the open document's thread. CreateNew builds the copier
 * around that second document. PasteTo appends a white page sized like a source page to the
 * external document, pastes into it with the internal document as the paste source, and saves the
 * file. CopyFrom opens that file if needed, hands every annotation or content object of its page 0
 * to the copy call, pastes them into a destination page and returns the pasted items cast to the
 * requested type. The external document is created or opened on first use and tracked by
 * m_isOpenPDF, and Dispose closes and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

using System.IO;
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// 外部ファイルのオブジェクトコピー操作を制御するクラスです。
    /// </summary>
    internal sealed class CDtExternalObjectCopier : IDisposable
    {
        /// <summary>
        /// クラスの識別名
        /// </summary>
        private const string CLASS_NAME = "CDtExternalObjectCopier";
        /// <summary>
        /// クラスインスタンスへの排他制御用オブジェクト
        /// </summary>
        private static object s_lockInstance = new object();

        //主にコピー先を指す、修飾をはがす場合は「内部ドキュメント」とする
        private CIwDALVINIADocument m_dalviniaInternalDocument;

        //主にコピー元を指す、修飾をはがす場合は「外部ドキュメント」とする
        private CIwDALVINIADocument m_dalviniaExternalDocument;

        /// <summary>
        /// インスタンスが破棄されているか表す値
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// PDFが開かれているか表す値
        /// </summary>
        private bool m_isOpenPDF = false;

        /// <summary>
        /// 外部ドキュメントファイルのパスを表す値
        /// </summary>
        private string m_externalFilePath = string.Empty;

        /// <summary>
        /// 内部ドキュメントの識別名を表す値
        /// </summary>
        private string m_internalDocumentDiscrimination = string.Empty;

        /// <summary>
        /// ゼロポイント値
        /// </summary>
        private readonly Point ZERO_POINT = new Point(0d, 0d);

        /// <summary>
        /// クラスの新規インスタンスを初期化します。
        /// </summary>
        private CDtExternalObjectCopier()
        {
        }

        /// <summary>
        /// クラスの新規インスタンスを初期化します。
        /// </summary>
        /// <param name="i_documentAccess">操作させたいドキュメントアクセスインスタンス</param>
        /// <param name="i_externalFilePath">ドキュメントのファイルパス</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        public static CDtExternalObjectCopier CreateNew(CDtDALVINIADocumentAccess i_documentAccess, string i_externalFilePath)
        {
            // instance stays null until the native document exists, so null is what gets returned
            // if control leaves the CIwAPIException handler without throwing.
            CDtExternalObjectCopier instance = null;

            try
            {
                // 引数チェック
                if (i_documentAccess == null)
                {
                    CDtDefines.LOGGER.LogError("i_documentAccessはnullを許容しません");
                    throw new ArgumentNullException("i_documentAccess");
                }
                // Only emptiness is checked; the path is not tested for existence here because
                // PasteTo writes it with Save, and only CopyFrom requires the file to be present.
                if (string.IsNullOrEmpty(i_externalFilePath))
                {
                    CDtDefines.LOGGER.LogError("外部ファイルパスが不正です");
                    throw new ArgumentException("donot parmit null or empty", "i_externalFilePath");
                }

                // The access must yield a CIwDALVINIADocument. Its Thread is reused for the external
                // document, and a null here is reported as an argument error.
                var internalDalviniaDocument = i_documentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument;
                if (internalDalviniaDocument == null)
                {
                    CDtDefines.LOGGER.LogError("DALVINIADocumentインスタンスが取得できません");
                    throw new ArgumentException("cannot acquire DALVINIADocument instance", "i_documentAccess");
                }

                //内部ドキュメントからスレッドに関しては取得し、CIwDALVINIADocumentオブジェクトは新しく作り直す
                CIwDALVINIADocument externalCopier = new CIwDALVINIADocument(internalDalviniaDocument.Thread);
                // Any failure from here on disposes externalCopier before rethrowing; once it is
                // stored in the instance, the copier owns it and releases it in
                // closeExternalDocument.
                try
                {
                    //CIwDALVINIADocumentオブジェクトの生成に失敗した場合、
                    //後始末(Dispose)ができないので、予め準備しなくてはならない
                    externalCopier.CreateDALVINIADocument();
                    // The instance is assembled only after CreateDALVINIADocument succeeds, so a
                    // failure leaves no half-built copier behind.
                    instance = new CDtExternalObjectCopier();
                    instance.m_dalviniaExternalDocument = externalCopier;
                    instance.m_externalFilePath = i_externalFilePath;
                    // The internal document is only borrowed: Dispose drops this reference without
                    // disposing the object.
                    instance.m_dalviniaInternalDocument = internalDalviniaDocument;
                    // This value is the document's identity key; PasteTo and CopyFrom refuse any
                    // page whose Discrimination differs from it.
                    instance.m_internalDocumentDiscrimination = i_documentAccess.Discrimination;
                }
                catch (Exception)
                {
                    externalCopier.Dispose();
                    throw;
                }
            }
            catch (CIwAPIException exc)
            {
                // API errors go to the shared handler instead of the generic log-and-rethrow
                // branch below.
                CDtPDFError.SupportCPDFLAPIException(exc);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return instance;
        }

        /// <summary>
        /// オブジェクトの破棄を実行します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// オブジェクトの破棄を実行します。
        /// </summary>
        /// <param name="i_isDispose">強制的に破棄させるか</param>
        private void Dispose(bool i_isDispose)
        {
            // The lock object is static, so disposal is serialized across every copier instance,
            // not only across repeated calls on this one.
            lock (s_lockInstance)
            {
                // A second Dispose returns here, so the external document is closed and disposed
                // at most once.
                if (this.m_disposed)
                {
                    return;
                }

                // Only the explicit path releases the external document; with false only the
                // disposed flag is set.
                if (i_isDispose)
                {
                    this.closeExternalDocument();
                    this.m_dalviniaInternalDocument = null;
                }

                this.m_disposed = true;
            }
        }

        /// <summary>
        /// 指定ページのオブジェクトを外部ドキュメントへ貼り付けて保存します。
        /// </summary>
        /// <param name="i_sourcePageAccess">取得元のページアクセスインスタンス</param>
        /// <param name="i_makeMethod">インスタンスの作成方法</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void PasteTo(CDtDALVINIAPageAccess i_sourcePageAccess, DtMakeMethod i_makeMethod)
        {
            try
            {
                // 引数チェック
                this.verifyConditionError();
                // Runs after verifyConditionError, so a disposed copier throws
                // ObjectDisposedException before the argument is even looked at.
                if (i_sourcePageAccess == null)
                {
                    CDtDefines.LOGGER.LogError("i_sourcePageAccessはnullを許容しません");
                    throw new ArgumentNullException("i_sourcePageAccess");
                }
                // Pages of other documents are refused, because the paste below reads from
                // m_dalviniaInternalDocument, which was fixed at creation.
                if (m_internalDocumentDiscrimination != i_sourcePageAccess.Discrimination)
                {
                    CDtDefines.LOGGER.LogError("指定されたページはクラス生成時に指定されたドキュメントに含まれません");
                    throw new ArgumentException("incorrect page without specified document on creation", "i_sourcePageAccess");
                }
                // Called only for its validation; the returned type is discarded here, so any
                // value other than Annotation or Contents throws ArgumentException before the
                // external document is touched.
                verifyMakeMethod(i_makeMethod);

                // 外部ドキュメントを作成
                if (!m_isOpenPDF)
                {
                    // On the first call the external document is created empty instead of being
                    // opened from m_externalFilePath; later calls reuse it while m_isOpenPDF stays
                    // true.
                    m_dalviniaExternalDocument.Create(IwPageAcquireMode.AcquireModePage);
                    m_isOpenPDF = true;
                    // The undo manager is set up right after creation, with the same depth
                    // constant CopyFrom uses after opening.
                    m_dalviniaExternalDocument.InitializeUndoManager(CDtDALVINIAAccessCommon.NUM_UNDO_OPERATIONS);
                }

                // コピー元ページのサイズ等の情報を取得
                Size sourcePageSize = i_sourcePageAccess.GetPageSizePt();
                int rotate = i_sourcePageAccess.GetRotatePage();

                // 貼り付け先に白紙ページを挿入
                IW_DALVINIA_FIXED sourcePageWidth = 0;
                IW_DALVINIA_FIXED sourcePageHeight = 0;
                // For a rotation where rotate % 180 is not 0, such as 90 or 270, width and height
                // are swapped: a 595x842 pt page rotated 90 gives an 842x595 white page.
                // SetRotatePage below then applies the same rotation value to the new page.
                if (rotate % 180 == 0)
                {
                    sourcePageWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(sourcePageSize.Width);
                    sourcePageHeight = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(sourcePageSize.Height);
                }
                else
                {
                    sourcePageWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(sourcePageSize.Height);
                    sourcePageHeight = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(sourcePageSize.Width);
                }
                // -1 is passed as the insertion position; the page that is then pasted into is
                // reached through acquireDecorationPage, which always acquires page 0 of the
                // external document.
                m_dalviniaExternalDocument.InsertWhitePage(-1, sourcePageWidth, sourcePageHeight);


                // この時点で白紙ページにコピーを貼り付ける
                using (CDtDisposeDecorator<CDtDALVINIAPageAccess> destinationPageAccess = this.acquireDecorationPage(i_sourcePageAccess, false))
                {
                    // The decorator was built without a release action, so leaving this using
                    // block drops only the wrapper's reference and does not call ReleasePage.
                    destinationPageAccess.Enveloped.SetRotatePage(rotate);

                    // Saving follows the paste inside this same try, so the whole file is
                    // rewritten with SaveFull on each successful call, and a paste failure skips
                    // the save.
                    try
                    {
                        if (i_makeMethod == DtMakeMethod.Annotation)
                        {
                            // The source height in points is converted to fixed and then to device
                            // pixels before being passed as the paste height.
                            double destinationPageHeight = Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(sourcePageSize.Height));
                            // Annotations are placed at the zero point with dislocation factor 0
                            // and both flags false, taking the internal document as the paste
                            // source.
                            destinationPageAccess.Enveloped.PasteAnnotation(
                                    destinationPageHeight,
                                    this.ZERO_POINT,
                                    0,
                                    false,
                                    false,
                                    this.m_dalviniaInternalDocument);
                        }
                        else if (i_makeMethod == DtMakeMethod.Contents)
                        {
                            // Content objects are placed at the zero point with the flag false,
                            // again reading from the internal document.
                            destinationPageAccess.Enveloped.PasteObjects(this.ZERO_POINT, false, this.m_dalviniaInternalDocument);
                        }

                        // コピー＆貼り付けが終ったので、外部ファイルに保存
                        m_dalviniaExternalDocument.Save(this.m_externalFilePath, IwSaveFlags.SaveFull);

                    }
                    catch (CIwAPIException ex)
                    {
                        // An API error while pasting or saving is logged here and rethrown, so it
                        // reaches the outer handlers like errors raised before this block.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        throw;
                    }
                }
            }
            catch (CIwAPIException exc)
            {
                CDtPDFError.SupportCPDFLAPIException(exc);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

        }

        /// <summary>
        /// 外部ドキュメントから指定方法でコピーする
        /// </summary>
        /// <typeparam name="TResult">結果の戻り値</typeparam>
        /// <param name="i_destinationPageAccess">貼り付け先のページアクセスインスタンス</param>
        /// <param name="i_dislocate">貼り付け位置</param>
        /// <param name="i_dislocationFactor">貼り付けの重畳移動係数</param>
        /// <param name="i_makeMethod">インスタンスの作成方法</param>
        /// <returns>戻り値、オブジェクトの作成方法によって型が決まります</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IList<TResult> CopyFrom<TResult>(
            CDtDALVINIAPageAccess i_destinationPageAccess,
            Point i_dislocate,
            int i_dislocationFactor,
            DtMakeMethod i_makeMethod) where TResult : class
        {
            // result stays null when the source page has nothing to copy or the paste returns
            // null, so callers get null rather than an empty list in those cases.
            IList<TResult> result = null;
            try
            {
                // 引数チェック
                this.verifyConditionError();
                if (i_destinationPageAccess == null)
                {
                    CDtDefines.LOGGER.LogError("i_destinationPageAccessはnullを許容しません");
                    throw new ArgumentNullException("i_destinationPageAccess");
                }
                // Here the destination page must belong to the creation-time document, because the
                // paste writes into it.
                if (m_internalDocumentDiscrimination != i_destinationPageAccess.Discrimination)
                {
                    CDtDefines.LOGGER.LogError("指定されたページはクラス生成時に指定されたドキュメントに含まれません");
                    throw new ArgumentException("incorrect page without specified document on creation", "i_destinationPageAccess");
                }

                // TResult must be assignable from the make method's type: with Annotation, a
                // TResult of CDtAbstractAnnotationInfo or object passes, while asking for
                // Tuple<EditObjectType, Rect> throws ArgumentException.
                var makeMethodType = verifyMakeMethod(i_makeMethod);
                if (!typeof(TResult).IsAssignableFrom(makeMethodType))
                {
                    CDtDefines.LOGGER.LogError("指定された型指定({0})はオブジェクトの種類に対して不正です", typeof(TResult));
                    throw new ArgumentException("incorrect typeparam with specified MakeMethod");
                }

                // Held as a non-generic IEnumerable because the two paste branches return
                // different element types; the Cast<TResult> at the end brings them to one type.
                System.Collections.IEnumerable notGenericCopyTemp = null;

                // 外部ドキュメントを開く
                if (!m_isOpenPDF)
                {
                    // Unlike PasteTo, this path needs the file to exist already, such as one saved
                    // by PasteTo; a missing file raises InvalidOperationException before anything
                    // is opened.
                    if (!File.Exists(m_externalFilePath))
                    {
                        CDtDefines.LOGGER.LogError("指定された外部ドキュメントが存在しません");
                        throw new InvalidOperationException("not exists external document file");
                    }
                    // If PasteTo already ran on this instance, m_isOpenPDF is true and the created
                    // in-memory document is used instead of reading the file again.
                    m_dalviniaExternalDocument.Open(m_externalFilePath, IwPageAcquireMode.AcquireModePage);
                    m_isOpenPDF = true;
                    m_dalviniaExternalDocument.InitializeUndoManager(CDtDALVINIAAccessCommon.NUM_UNDO_OPERATIONS);
                }


                // Page 0 of the external document is acquired and, because true is passed,
                // released again when this using block ends; the destination page becomes the new
                // access object's parent.
                using (CDtDisposeDecorator<CDtDALVINIAPageAccess> sourcePageAccess = this.acquireDecorationPage(i_destinationPageAccess, true))
                {
                    // copyAllObjects passes every object of the requested kind on that page to the
                    // copy call and returns false when there are none, in which case nothing is
                    // pasted and null is returned.
                    if (copyAllObjects(i_makeMethod, sourcePageAccess.Enveloped))
                    {
                        if (i_makeMethod == DtMakeMethod.Annotation)
                        {
                            // The paste height comes from the external page's size and is read
                            // while the page is still held.
                            Size destinationPageSize = sourcePageAccess.Enveloped.GetPageSize();
                            // 外部ドキュメントファイルから内部ドキュメントへ注釈を貼り付けます
                            IList<CDtDALVINIAAnnotationAccess> pastedAnnotations = i_destinationPageAccess.PasteAnnotation(destinationPageSize.Height,
                                                                                            i_dislocate,
                                                                                            i_dislocationFactor,
                                                                                            true,
                                                                                            true,
                                                                                            this.m_dalviniaExternalDocument);

                            // キャスト用にコレクションに詰める
                            notGenericCopyTemp = collectPastedAnnotations(i_destinationPageAccess, pastedAnnotations);
                        }
                        else if (i_makeMethod == DtMakeMethod.Contents)
                        {
                            // For contents the collection from PasteObjects is used as it is,
                            // without the page-bounds check the annotation branch applies.
                            notGenericCopyTemp = i_destinationPageAccess.PasteObjects(i_dislocate, true, this.m_dalviniaExternalDocument);
                        }
                    }
                }

                // 処理が終わったらキャストして返す
                if (notGenericCopyTemp != null)
                {
                    // ToList forces the cast right away, so an element that is not a TResult
                    // throws InvalidCastException here inside the try rather than later in the
                    // caller.
                    result = notGenericCopyTemp.Cast<TResult>().ToList();
                }
            }
            catch (CIwAPIException exc)
            {
                CDtPDFError.SupportCPDFLAPIException(exc);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return result;
        }

        /// <summary>
        /// ドキュメントの状態が不正な場合干渉します。
        /// </summary>
        private void verifyConditionError()
        {
            // Both public operations call this first, so every use after Dispose is rejected with
            // ObjectDisposedException.
            if (this.m_disposed)
            {
                CDtDefines.LOGGER.LogError("インスタンスはDisposeされています");
                throw new ObjectDisposedException(CLASS_NAME);
            }
            if (this.m_dalviniaExternalDocument == null)
            {
                CDtDefines.LOGGER.LogError("外部ドキュメントのインスタンスが作成されていません");
                throw new InvalidOperationException("not created external document instance");
            }
        }

        /// <summary>
        /// 指定された作成方法から戻り値の型を判定します。
        /// </summary>
        /// <param name="i_makeMethod">作成方法</param>
        private static Type verifyMakeMethod(DtMakeMethod i_makeMethod)
        {
            // Maps each supported method to the element type callers may receive; any other enum
            // value leaves makeMethodType null and throws.
            Type makeMethodType = null;
            switch (i_makeMethod)
            {
                case DtMakeMethod.Annotation:
                    makeMethodType = typeof(CDtAbstractAnnotationInfo);
                    break;
                case DtMakeMethod.Contents:
                    makeMethodType = typeof(Tuple<EditObjectType, Rect>);
                    break;
            }

            if (makeMethodType == null)
            {
                CDtDefines.LOGGER.LogError("指定されたオブジェクトの種類でのコピー操作はできません");
                throw new ArgumentException("invalid MakeMethod", "i_makeMethod");
            }

            return makeMethodType;
        }

        /// <summary>
        /// 外部ドキュメントインスタンスを閉じます。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void closeExternalDocument()
        {
            try
            {
                // Close is only called for a document that was created or opened, while
                // DeleteDALVINIADocument runs either way. Errors are ignored so that the finally block
                // always disposes the document and clears the field.
                if (this.m_dalviniaExternalDocument != null)
                {
                    if (this.m_isOpenPDF)
                    {
                        this.m_dalviniaExternalDocument.Close();
                    }
                    this.m_dalviniaExternalDocument.DeleteDALVINIADocument();
                }
                // The path is cleared only when Close and DeleteDALVINIADocument both succeed; an
                // exception skips this line.
                this.m_externalFilePath = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when Close or DeleteDALVINIADocument throws.
                this.m_isOpenPDF = false;
                if (this.m_dalviniaExternalDocument != null)
                {
                    this.m_dalviniaExternalDocument.Dispose();
                }
                this.m_dalviniaExternalDocument = null;
            }
        }


        /// <summary>
        /// 指定されたドキュメントアクセスの先頭(ID:0)のページアクセスインスタンスを装飾の後返却を実施します。
        /// </summary>
        /// <param name="i_parent">親ドキュメント兼参照先ドキュメント</param>
        /// <param name="i_needReleasePage">破棄前にページを開放する必要がある場合は真</param>
        /// <returns>指定されたページの装飾、使い終わったら破棄する必要があります</returns>
        private CDtDisposeDecorator<CDtDALVINIAPageAccess> acquireDecorationPage(CDtPDFError i_parent, bool i_needReleasePage)
        {
            CDtDisposeDecorator<CDtDALVINIAPageAccess> result = null;
            // Always page 0, whatever page i_parent itself is; i_parent only becomes the new
            // access object's parent.
            CIwDALVINIAPage dalviniaPage = this.m_dalviniaExternalDocument.AcquirePage(0);
            // If building the access object or the decorator throws, the catch releases page 0 so
            // the acquired page is not left held.
            try
            {
                CDtDALVINIAPageAccess destinationPageAccess = new CDtDALVINIAPageAccess(dalviniaPage, 0, i_parent,null,string.Empty);
                if (i_needReleasePage)
                {
                    // With true, the decorator's Dispose calls ReleasePage with the wrapped access
                    // object's PageID.
                    result = new CDtDisposeDecorator<CDtDALVINIAPageAccess>(destinationPageAccess,
                            ((CDtDALVINIAPageAccess accessPage) =>
                            {
                                this.m_dalviniaExternalDocument.ReleasePage(accessPage.PageID);
                            }));
                }
                else
                {
                    // With false no release action is attached, so the page stays acquired after
                    // the decorator is disposed.
                    result = new CDtDisposeDecorator<CDtDALVINIAPageAccess>(destinationPageAccess, null);
                }
            }
            catch (Exception)
            {
                this.m_dalviniaExternalDocument.ReleasePage(0);
                throw;
            }

            return result;
        }

        /// <summary>
        /// 指定されたコピー方法で全て貼り付け対象とを展開アクセスする
        /// </summary>
        /// <param name="i_makeMethod">コピー方法</param>
        /// <param name="i_pageAccess">展開するページアクセスインスタンス</param>
        private static bool copyAllObjects(DtMakeMethod i_makeMethod, CDtDALVINIAPageAccess i_pageAccess)
        {
            var result = false;
            CDtDALVINIAContentsEditorAccess contentsAccess = null;

            switch (i_makeMethod)
            {
                case DtMakeMethod.Annotation:
                    // Annotations are gathered by ID; indices whose LoadAnnotationIndex returns
                    // null are skipped, so 3 annotations with index 1 null yield the IDs of
                    // indices 0 and 2 only.
                    uint annotationNumber = i_pageAccess.GetAnnotationObjectNumber();
                    IList<uint> allAnnotationID = new List<uint>();

                    // ページが持つアノテーションを最初から最後まで回る
                    for (uint index = 0; index < annotationNumber; ++index)
                    {

                        // アノテーションのアクセッサを取得する
                        CDtDALVINIAAnnotationAccess annotationL0 = i_pageAccess.LoadAnnotationIndex(index);
                        if (annotationL0 != null)
                        {
                            // ユニークな値を取得し、アノテーションのアクセッサを取得する
                            uint id = annotationL0.GetAnnotationID();
                            allAnnotationID.Add(id);
                        }
                    }

                    // オブジェクトが存在している場合、全選択の状態に
                    if (0 < allAnnotationID.Count)
                    {
                        // CopyAnnotation runs and result becomes true only when at least one ID
                        // was found.
                        i_pageAccess.CopyAnnotation(allAnnotationID);
                        result = true;
                    }
                    break;

                case DtMakeMethod.Contents:
                    contentsAccess = i_pageAccess.GetPageContentsEditorAccess();
                    // Content objects are chosen by position 0 to n-1, so with 4 objects the array
                    // passed to CopyObjects is {0, 1, 2, 3}.
                    uint objectNumber = (uint)contentsAccess.GetEditObjectNumber();

                    IList<int> objectIndexCollection = new List<int>();
                    for (int index = 0; index < objectNumber; ++index)
                    {
                        objectIndexCollection.Add(index);
                    }

                    // オブジェクトが存在している場合、全選択の状態に
                    if (0 < objectIndexCollection.Count)
                    {
                        int[] copyindexArray = new int[objectIndexCollection.Count];
                        objectIndexCollection.CopyTo(copyindexArray, 0);
                        contentsAccess.CopyObjects(copyindexArray);
                        result = true;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// 貼り付けた注釈の情報を取得します。
        /// </summary>
        /// <param name="i_pageAccess">貼り付け先、取得先のページのアクセスインスタンス</param>
        /// <param name="i_annotationAccesses">処理済の注釈アクセスコレクション</param>
        /// <returns>注釈情報のコレクション</returns>
        private static IList<CDtAbstractAnnotationInfo> collectPastedAnnotations(CDtDALVINIAPageAccess i_pageAccess, IList<CDtDALVINIAAnnotationAccess> i_annotationAccesses)
        {
            // Stays null when PasteAnnotation returned null, which CopyFrom then turns into a null
            // result.
            IList<CDtAbstractAnnotationInfo> collectInfo = null;

            if (i_annotationAccesses != null)
            {
                collectInfo = new List<CDtAbstractAnnotationInfo>();
                // 注釈種類が判別できたものに対して、スタンプ回転情報を付与
                foreach (CDtDALVINIAAnnotationAccess pasteAnnotationAccess in i_annotationAccesses)
                {
                    // First pass: annotations of a recognised type get their stamp rotation and
                    // update time set; type None is left unchanged.
                    AnnotationTypes annotationType = pasteAnnotationAccess.AnalyzeAnnotationTypes();
                    if (annotationType != AnnotationTypes.None)
                    {
                        pasteAnnotationAccess.SetStampRotate();
                        pasteAnnotationAccess.UpdateUpdateTimeOfDay(annotationType);
                    }
                }

                // 注釈の情報を取得
                foreach (CDtDALVINIAAnnotationAccess pasteAnnotationAccess in i_annotationAccesses)
                {
                    // The second pass reads the info after those updates; annotations whose info
                    // is null are left out of the result.
                    CDtAbstractAnnotationInfo annotationInfo = pasteAnnotationAccess.AnalyzeAnnotationInfo();
                    if (annotationInfo != null)
                    {
                        // A single pasted annotation lying off the page aborts the whole
                        // collection with CDtOperateOutOfPageException, which then reaches
                        // CopyFrom's handlers.
                        if (!CDtDALVINIAAccessCommon.IsExistsOnThePage(i_pageAccess, annotationInfo))
                        {
                            CDtOperateOutOfPageException exc = new CDtOperateOutOfPageException("cause paste annotation");
                            CDtDefines.LOGGER.LogError("{0}", exc.Message);
                            throw exc;
                        }
                        collectInfo.Add(annotationInfo);
                    }
                }


            }

            return collectInfo;
        }

        /// <summary>
        /// 破棄にデコレータをかぶせた装飾クラス
        /// </summary>
        /// <typeparam name="TEnvelope">装飾対象の型</typeparam>
        private sealed class CDtDisposeDecorator<TEnvelope> : IDisposable where TEnvelope : class
        {
            /// <summary>
            /// 破棄が実行されているかをに表す値
            /// </summary>
            private bool m_disposed = false;

            /// <summary>
            /// 破棄される際に上から被されるデリゲート
            /// オーバーレイされていない場合は、nullとする
            /// </summary>
            private Action<TEnvelope> m_disposingAction;

            /// <summary>
            /// 被された物を表す値
            /// </summary>
            internal TEnvelope Enveloped
            {
                get;
                private set;
            }

            /// <summary>
            /// クラスの新規インスタンスを初期化します。
            /// </summary>
            /// <param name="i_envelope">被る物</param>
            /// <param name="i_disposingAction">被された物のどのように破棄を実行するのか指定する</param>
            internal CDtDisposeDecorator(TEnvelope i_envelope, Action<TEnvelope> i_disposingAction)
            {
                this.Enveloped = i_envelope;
                this.m_disposingAction = i_disposingAction;
            }

            /// <summary>
            /// オブジェクトの破棄を実行します。
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// オブジェクトの破棄を実行します。
            /// </summary>
            /// <param name="i_isDispose">フラグ</param>
            private void Dispose(bool i_isDispose)
            {
                // The flag makes repeated Dispose calls run the release action at most once, so a
                // page is not released twice.
                if (!this.m_disposed)
                {
                    if (i_isDispose)
                    {
                        if (this.m_disposingAction != null)
                        {
                            // The action receives the wrapped object before that reference is
                            // cleared.
                            this.m_disposingAction.Invoke(this.Enveloped);
                        }
                        // 特に装飾を施さなくても、内部に参照を保持するので、nullにしておく
                        this.Enveloped = null;
                    }

                   this.m_disposed = true;
                }
            }
        }
    }
}
