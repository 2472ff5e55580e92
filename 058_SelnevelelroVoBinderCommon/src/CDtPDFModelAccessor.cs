/*
 * Wraps one CDtPDFModel and forwards document work to it: creating, opening, importing, saving,
 * page edits, encryption, signing, page rendering and Contents text drawing. The model is built
 * from an ID, or borrowed from a CDtPDFModelData, in which case m_needDisposePdfModel decides
 * whether Dispose also disposes it. Most forwarding methods reach one of four interface objects
 * (basic, binder, page edit, annotation), which the private properties fetch from m_pdfModel again
 * on every access; none is cached. The only shared state is m_pdfModel, which
 * CuttingPdfModelReference and an owning Dispose set to null; after that, every method that goes
 * through those properties throws NullReferenceException, and Close skips its call. Most public
 * methods log start, delegate, log and rethrow any exception, and log end in a finally, so start
 * and end entries stay paired even on failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;


namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// CDtPDFModel에 액세스하는 클래스
    /// </summary>
    public class CDtPDFModelAccessor : IDisposable
    {

        /// <summary>
        /// 로그 출력할 때 사용하는 클래스 이름
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1000",
            Justification = "Far from DtPdfContents, Suppression is OK." )]
        private const string LOG_CLASS_NAME = "CDtPDFModelAccessor";

        /// <summary>
        /// PdfBasicIF 접근용 Property
        /// </summary>
        private CDtPdfBasicIF PdfBasicIF { get { return m_pdfModel.GetPdfBasicIF(); } }

        /// <summary>
        /// PDFBinderIF 접근용 Property
        /// </summary>
        private CDtPdfBinderIF PdfBinderIF { get { return m_pdfModel.GetPdfBinderIF(); } }

        /// <summary>
        /// PdfPageEditIF 접근용 Property
        /// </summary>
        private CDtPdfPageEditIF PdfPageEditIF { get { return m_pdfModel.GetPdfPageEditIF(); } }

        /// <summary>
        /// PdfAnnotationIF 접근용 Property
        /// </summary>
        private CDtPdfAnnotationIF PdfAnnotationIF { get { return m_pdfModel.GetPdfAnnotationIF(); } }

        /// <summary>
        /// CDtPDFModel 개체
        /// </summary>
        private CDtPDFModel m_pdfModel = null;

        /// <summary>
        /// CDtPDFModel의 Dispose여부
        /// </summary>
        private bool m_needDisposePdfModel = true;

        /// <summary>
        /// Dispose 여부
        /// </summary>
        private bool m_disposed = false;


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="i_modelId">model고유 ID</param>
        public CDtPDFModelAccessor( string i_modelId )
        {
            // The model created here is owned by this accessor because m_needDisposePdfModel keeps
            // its default of true, so Dispose() will dispose it. If the CDtPDFModel constructor
            // throws, m_pdfModel stays null. The exception is logged and rethrown, and the finally
            // still writes the end entry.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( String )" ),
                                                    "Argument1 = {0}", i_modelId );

                m_pdfModel = new CDtPDFModel( i_modelId );
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( String )" ) );
            }
        }


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="i_refSrc">CDtPDFModelData 개체</param>
        public CDtPDFModelAccessor( CDtPDFModelData i_refSrc )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( CDtPDFModelData )" ),
                                                    "Argument1 = {0}", i_refSrc );

                // Both argument checks throw inside the try, so the ArgumentNullException or
                // ArgumentException is logged by the catch before it reaches the caller. The
                // PdfModel check must come second, because reading PdfModel on a null i_refSrc
                // would throw NullReferenceException instead.
                if( null == i_refSrc )
                {
                    ArgumentNullException e = new ArgumentNullException("i_refSrc");
                    throw e;
                }

                if( i_refSrc.PdfModel == null )
                {
                    ArgumentException e = new ArgumentException( "i_refSrc.PdfModel is null", "i_refSrc" );
                    throw e;
                }

                // Only the reference is taken, and m_needDisposePdfModel stays true. Disposing
                // this accessor therefore disposes the same model that i_refSrc still points to.
                // Use the two-argument constructor with false when another holder must keep using
                // the model.
                m_pdfModel = i_refSrc.PdfModel;
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( CDtPDFModelData )" ) );
            }
        }

        /// <summary>
        /// 生成元参照のDispose有無指定有り
        /// </summary>
        /// <param name="i_refSrc">UI層に保持されているCDtPDFModelDataの一部</param>
        /// <param name="i_isNeedDisposePDFModel">modelのdisposeをするかどうか</param>
        public CDtPDFModelAccessor( CDtPDFModelData i_refSrc,bool i_isNeedDisposePDFModel )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( CDtPDFModelData )" ),
                                                    "Argument1 = {0} : Argument2 = {1}", i_refSrc , i_isNeedDisposePDFModel );

                // Same two checks as the single-argument constructor, in the same order and for
                // the same reason. They run before any field is set, so a rejected call leaves
                // m_needDisposePdfModel at its default.
                if( null == i_refSrc )
                {
                    ArgumentNullException e = new ArgumentNullException("i_refSrc");
                    throw e;
                }

                if( i_refSrc.PdfModel == null )
                {
                    ArgumentException e = new ArgumentException( "i_refSrc.PdfModel is null", "i_refSrc" );
                    throw e;
                }

                m_pdfModel = i_refSrc.PdfModel;
                // With false, Dispose(true) leaves m_pdfModel assigned and untouched, so releasing
                // the model stays with whoever else holds it. The accessor still forwards calls to
                // it after its own Dispose.
                m_needDisposePdfModel = i_isNeedDisposePDFModel;
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( string.Concat( LOG_CLASS_NAME, ".", "CDtPDFModelAccessor( CDtPDFModelData )" ) );
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPDFModelAccessor()
        {
            // The finalizer passes false, so Dispose(bool) only marks the object as disposed and
            // never calls m_pdfModel.Dispose(). Other managed objects may already be finalized by
            // the time a finalizer runs, so they are not touched here.
            Dispose( false );
        }


        #region メソッド

        /// <summary>
        /// 定義済みのリソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            // After Dispose(true), the finalizer has nothing left to do. Suppressing it keeps the
            // runtime from queuing this object for finalization and from calling Dispose(false)
            // later.
            GC.SuppressFinalize( this );
        }


        //
        // UI层获取PDFModel用的方法
        //

        /// <summary>
        /// PDFModel类数据取得
        /// </summary>
        /// <returns>CDtPDFModelData型数据</returns>
        public CDtPDFModelData GetPDFModelData()
        {
            CDtPDFModelData pdfModelData = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.GetPDFModelData" );

                // The new data object gets whatever m_pdfModel holds at this moment. After
                // CuttingPdfModelReference or an owning Dispose, that is null, and passing such
                // data back to a CDtPDFModelAccessor constructor throws ArgumentException.
                pdfModelData = new CDtPDFModelData();
                pdfModelData.PdfModel = m_pdfModel;
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.GetPDFModelData", "Return = {0}", pdfModelData );
            }

            return pdfModelData;
        }


        /// <summary>
        /// Check Certified Document
        /// </summary>
        /// <returns>true:Certified Document.</returns>
        public bool IsPdfCertifiedDocument()
        {
            bool isCertifiedDocument = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.IsPdfCertifiedDocument" );

                // PdfBasicIF calls m_pdfModel.GetPdfBasicIF() on each access. With m_pdfModel
                // null, this line throws NullReferenceException, which the catch logs and
                // rethrows.
                isCertifiedDocument = PdfBasicIF.IsCertificatedDocument();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.IsPdfCertifiedDocument", "Return = {0}", isCertifiedDocument );
            }

            return isCertifiedDocument;
        }


        /// <summary>
        /// Adobe Readerの利用許可拡張機能情報を有するfileか判定
        /// </summary>
        /// <returns>ReaderExtension情報フラグ</returns>
        public bool HasPdfReaderExtension()
        {
            // false is only a placeholder: on an exception the method rethrows, so the caller
            // never receives it. Only the finally's log entry shows it.
            bool hasReaderExtension = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.HasPdfReaderExtension" );

                hasReaderExtension = PdfBasicIF.HasReaderExtension();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.HasPdfReaderExtension", "Return = {0}", hasReaderExtension );
            }

            return hasReaderExtension;
        }


        /// <summary>
        /// PDFModelを切り離す
        /// </summary>
        public void CuttingPdfModelReference()
        {
            // Detaches the model without disposing it. Afterwards Dispose finds null and skips the
            // model, Close does nothing, and every method that goes through an interface property
            // throws NullReferenceException. Releasing the model is then left to any other holder,
            // such as a CDtPDFModelData obtained earlier.
            m_pdfModel = null;
        }


        /// <summary>
        /// 空のPDFModelを明示生成する
        /// </summary>
        public void Create()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.Create" );

                // Create goes through the binder interface on the model this accessor already
                // holds. It does not replace m_pdfModel, so ownership and disposal are unchanged.
                PdfBinderIF.Create();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.Create" );
            }
        }


        /// <summary>
        /// PDFModelを開く
        /// </summary>
        /// <param name="i_filePath">PDFファイルパス</param>
        public void Open( string i_filePath )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.Open", "Argument1 = {0}", i_filePath );

                // The path is forwarded unchanged with no check here, so a null, empty or missing
                // path is handled, or rejected, only by PdfBinderIF.Open.
                PdfBinderIF.Open( i_filePath );
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.Open" );
            }
        }


        /// <summary>
        /// Import用にPDFModelを開く
        /// </summary>
        /// <param name="i_filePath">PDFファイルパス</param>
        /// <param name="i_isExcludeOverMaxPageSizePages">true:MAXページサイズ超ページを除外の場合、false:含めるの場合</param>
        /// <returns>ページ拡大縮小のリスト</returns>
        public ReadOnlyCollection<int> OpenForImport(string i_filePath, bool i_isExcludeOverMaxPageSizePages)
        {
            // default(ReadOnlyCollection<int>) is null. It is logged as the return value only if
            // OpenForImport throws, and in that case it is never returned.
            ReadOnlyCollection<int> importZoomInfo = default(ReadOnlyCollection<int>);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.OpenForImport", "Argument1 = {0} : Argument2 = {1}", i_filePath, i_isExcludeOverMaxPageSizePages );

                importZoomInfo = PdfBinderIF.OpenForImport( i_filePath, i_isExcludeOverMaxPageSizePages );
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.OpenForImport", "Return = {0}", importZoomInfo );
            }

            return importZoomInfo;
        }


        /// <summary>
        /// PDFModelを保存する
        /// </summary>
        /// <param name="i_filePath">PDFファイルパス</param>
        /// <param name="i_saveSettings">保存設定情報</param>
        public void Save( string i_filePath, IwSaveFlags i_saveSettings )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.Save( String, IwSaveFlags )", "Argument1 = {0} : Argument2 = {1}", i_filePath, i_saveSettings );

                // Both Save overloads write through PdfBasicIF.FileSave, not the binder interface.
                // This overload passes no image compression settings, so whatever FileSave does
                // without them applies.
                PdfBasicIF.FileSave(i_filePath, i_saveSettings);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.Save( String, IwSaveFlags )" );
            }
        }


        /// <summary>
        /// PDFModel을 저장한다.
        /// </summary>
        /// <param name="i_filePath">PDF 파일의 경로.</param>
        /// <param name="i_saveSettings">저장 정보.</param>
        /// <param name="i_imageCompressionSettings">이미지 압축 정보.</param>
        public void Save( string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.Save( String, IwSaveFlags, CIwImageCompressionSettings )", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_saveSettings, i_imageCompressionSettings );

                // Same path as the two-argument overload, with the compression settings passed
                // through as given and no null check here.
                PdfBasicIF.FileSave( i_filePath, i_saveSettings, i_imageCompressionSettings );
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.Save( String, IwSaveFlags, CIwImageCompressionSettings )" );
            }
        }

        /// <summary>
        /// Execute Signing
        /// </summary>
        /// <param name="i_filePath">filePath</param>
        public void ExecuteSigning(string i_filePath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.ExecuteSigning", "Argument1 = {0}", i_filePath);

                // Signing and its rollback both go through the annotation interface. The accessor
                // records nothing about whether signing ran, so RollbackSigning is forwarded the
                // same way whether or not ExecuteSigning was called before.
                PdfAnnotationIF.ExecuteSigning(i_filePath);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.ExecuteSigning");
            }
        }

        /// <summary>
        /// Rollback Signing
        /// </summary>
        public void RollbackSigning()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.RollbackSigning");

                PdfAnnotationIF.RollbackSigning();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.RollbackSigning");
            }
        }

        /// <summary>
        /// PDFを閉じる
        /// </summary>
        public void Close()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.Close" );

                // Close is the only forwarding method that checks m_pdfModel first. It quietly
                // does nothing after CuttingPdfModelReference or an owning Dispose, where the
                // other methods would throw NullReferenceException.
                if ( m_pdfModel != null )
                {
                    PdfBinderIF.Close();
                }
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.Close" );
            }
        }


        /// <summary>
        /// PDFModelのページ数を取得
        /// </summary>
        /// <returns>PDFModelのページ数</returns>
        public int GetPageCount()
        {
            int pagePdfModel = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.GetPageCount" );

                // This count comes from PdfPageEditIF, while GetAllPageCount asks PdfBasicIF. The
                // two are separate calls to different interfaces, and nothing here ties their
                // results together.
                pagePdfModel = PdfPageEditIF.GetPageCount();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.GetPageCount", "Return = {0}", pagePdfModel );
            }

            return pagePdfModel;
        }


        /// <summary>
        /// 全ページ数を取得（通常ページ数＋ＯＬＣページ数）
        /// </summary>
        /// <returns>PDFModelのページ数</returns>
        public int GetAllPageCount()
        {
            int allPagePdfModel = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.GetAllPageCount" );

                // The result is returned exactly as PdfBasicIF reports it. No adjustment or
                // combination with GetPageCount happens in the accessor.
                allPagePdfModel = PdfBasicIF.GetAllPageCount();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.GetAllPageCount", "Return = {0}", allPagePdfModel );
            }

            return allPagePdfModel;
        }


        /// <summary>
        /// 指定画像ファイルからページを挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">挿入先XXページ目の後ろ( 0の場合は最初の位置 )</param>
        /// <param name="i_imageFilePath">元画像のURIパス</param>
        /// <param name="i_compress">元画像に表示される画像を扱う設定(圧縮フィルタ指定)</param>
        /// <param name="i_dctQFactor">元画像に表示される画像を扱う設定(圧縮品質)</param>
        /// <returns>挿入されたページ番号(1～)、挿入に失敗した場合は0</returns>
        public int InsertImagePage( int i_insertPageAfter, string i_imageFilePath, IwFilterType i_compress, int i_dctQFactor )
        {
            int pageNumber = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.InsertImagePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor );

                // All four arguments go to the binder without range checks here, so a position
                // beyond the page count or an invalid quality value is judged only by
                // PdfBinderIF.InsertImagePage.
                pageNumber = PdfBinderIF.InsertImagePage(i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.InsertImagePage", "Return = {0}", pageNumber );
            }

            return pageNumber;
        }


        /// <summary>
        /// 他のPDFModelからページを挿入する
        /// </summary>
        /// <param name="i_importPageAfter">挿入先XXページ目の後ろ( 0の場合は最後にページ挿入 )</param>
        /// <param name="i_pdfSource">挿入元のPdfドキュメント</param>
        /// <param name="i_startPage">挿入するページ始まり番号(1～)</param>
        /// <param name="i_numPages">挿入するページ数(バウンダリチェックあり)</param>
        /// <param name="i_importPagesMode">Importモード</param>
        public void ImportPages( int i_importPageAfter, CDtPdfWorkerDocument i_pdfSource, int i_startPage, int i_numPages, IwInsertPagesMode i_importPagesMode )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.ImportPages( Int32, CDtPDFModelAccessor, Int32, Int32, IwInsertPagesMode )",
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_importPageAfter,
                                                   i_pdfSource, i_startPage, i_numPages, i_importPagesMode);

                // The null check runs before DocumentObject is read, so the caller gets an
                // ArgumentNullException naming i_pdfSource rather than a NullReferenceException.
                // Either way, the catch logs it before rethrowing.
                if (i_pdfSource == null)
                {
                    throw new ArgumentNullException("i_pdfSource");
                }

                // Only the source's DocumentObject is passed on. The source document is neither
                // closed nor disposed here, so the caller must keep it alive at least until this
                // call returns.
                PdfPageEditIF.ImportPages(i_importPageAfter, i_pdfSource.DocumentObject, i_startPage, i_numPages, i_importPagesMode);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.ImportPages( Int32, CDtPDFModelAccessor, Int32, Int32, IwInsertPagesMode )");
            }
        }


        /// <summary>
        /// 他のPdfからページを挿入する(テキスト/注釈を画像スタンプに変換して取り込む)
        /// </summary>
        /// <param name="i_importPageAfter">挿入先XXページ目の後ろ( 0の場合は最後にページ挿入 )</param>
        /// <param name="i_pdfSource">挿入元のPdfドキュメント</param>
        /// <param name="i_startPage">挿入するページ始まり番号(1～)</param>
        /// <param name="i_numPages">挿入するページ数(バウンダリチェックあり)</param>
        /// <param name="i_importPagesMode">Importモード</param>
        /// <param name="i_changeToStamp">テキスト、注釈を画像スタンプに変換して取り込む</param>
        public void ImportPages( int i_importPageAfter, CDtPdfWorkerDocument i_pdfSource, int i_startPage, int i_numPages, IwInsertPagesMode i_importPagesMode, bool i_changeToStamp )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.ImportPages( Int32, CDtPDFModelAccessor, Int32, Int32, IwInsertPagesMode, bool )",
                     "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_importPageAfter, i_pdfSource, i_startPage, i_numPages, i_importPagesMode, i_changeToStamp);

                // Same null guard as the five-argument overload, for the same reason: it must come
                // before DocumentObject is read.
                if (i_pdfSource == null)
                {
                    throw new ArgumentNullException("i_pdfSource");
                }

                // Identical to the five-argument overload except that i_changeToStamp is forwarded
                // too. Any conversion of text and annotations happens inside PdfPageEditIF.
                PdfPageEditIF.ImportPages(i_importPageAfter, i_pdfSource.DocumentObject, i_startPage, i_numPages, i_importPagesMode, i_changeToStamp);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.ImportPages( Int32, CDtPDFModelAccessor, Int32, Int32, IwInsertPagesMode, bool )");
            }
        }


        /// <summary>
        /// ページ回転のプロパティを変更する
        /// </summary>
        /// <param name="i_pageIndex">対象ページ</param>
        /// <param name="i_rotateAngle">回転角度(0, 90, 180, 360のいずれか)</param>
        /// <param name="i_isAbsoluteAngle">true:絶対角度に回転 / false:相対角度に回転</param>
        public void SetRotatePage( int i_pageIndex, int i_rotateAngle, bool i_isAbsoluteAngle )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.SetRotatePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_rotateAngle, i_isAbsoluteAngle );

                // The angle and the absolute or relative flag are forwarded without validation.
                // Rejecting an angle outside the allowed set rests with PdfBinderIF.SetRotatePage.
                PdfBinderIF.SetRotatePage(i_pageIndex, i_rotateAngle, i_isAbsoluteAngle);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.SetRotatePage" );
            }
        }


        /// <summary>
        /// 指定したページサイズを取得する ※回転補正済み
        /// </summary>
        /// <param name="i_pageIndex">ページ番号の指定(1〜)</param>
        /// <returns>ページ幅(回転補正あり) ※MediaBox外の幅があればその値も含む</returns>
        public Size GetPageSize( int i_pageIndex )
        {
            // Size.Empty only seeds the variable for the finally's log. When GetPageSizeFixed
            // throws, the method rethrows, so callers never receive Size.Empty from a failed call.
            Size pdfSize = Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.GetPageSize", "Argument1 = {0}", i_pageIndex );

                // ページサイズを取得
                pdfSize = PdfPageEditIF.GetPageSizeFixed(i_pageIndex);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.GetPageSize", "Return = {0}", pdfSize );
            }

            return pdfSize;
        }


        /// <summary>
        /// 現在のページを削除する
        /// </summary>
        /// <param name="i_pageIndex">削除するページのページ番号指定</param>
        public void DeletePage( int i_pageIndex )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.DeletePage", "Argument1 = {0}", i_pageIndex );

                // A single page is wrapped in a one-element list so that deletion shares the
                // multi-page DeletePages path. For example, DeletePage(3) becomes
                // DeletePages([3]), with the index passed through unchanged.
                var pagesList = new List<int>() { i_pageIndex };
                PdfPageEditIF.DeletePages(pagesList);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.DeletePage" );
            }
        }


        /// <summary>
        /// MAXページサイズ超ページを削除する
        /// </summary>
        /// <returns>運用・ビューリストから削除するページ番号一覧</returns>
        public ReadOnlyCollection<int> DeleteOverMaxSizePages()
        {
            ReadOnlyCollection<int> deletePageList = default(ReadOnlyCollection<int>);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.DeleteOverMaxSizePages" );

                // The returned collection comes straight from the binder. As in OpenForImport, the
                // null default is only logged, never returned, when the call throws.
                deletePageList = PdfBinderIF.DeleteOverMaxSizePages();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.DeleteOverMaxSizePages", "Return = {0}", deletePageList );
            }

            return deletePageList;
        }


        /// <summary>
        /// 引数のページ番号ページを別ファイルに出力する
        /// </summary>
        /// <param name="i_exportFilePath">出力ファイルパス</param>
        /// <param name="i_pageIndexList">出力対象のページ番号のリスト</param>
        public void ExportPagesToFile(string i_exportFilePath, IList<int> i_pageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.ExportPagesToFile", "Argument1 = {0} : Argument2 = {1}", i_exportFilePath, i_pageIndexList );

                // The target path and the page list are forwarded unchanged. Order, duplicates and
                // out-of-range entries are not normalized or checked in this method.
                PdfBinderIF.ExportPagesToFile(i_exportFilePath, i_pageIndexList);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.ExportPagesToFile" );
            }
        }


        /// <summary>
        /// PDF補正処理
        /// </summary>
        /// <returns>PDF補正処理が行われた場合は、true, そうでない場合はfalse</returns>
        public bool CorrectPdf()
        {
            bool isCorrected = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.CorrectPdf" );

                // The flag is the one PdfBasicIF.CorrectPdf returns. The accessor itself does
                // nothing with it other than log and return it.
                isCorrected = PdfBasicIF.CorrectPdf();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.CorrectPdf", "Return = {0}", isCorrected );
            }

            return isCorrected;
        }


        /// <summary>
        /// PDF암호화
        /// </summary>
        /// <param name="i_encryptionLevel">암호화 수준</param>
        /// <param name="i_userPassword">사용자 비밀번호</param>
        /// <param name="i_ownerPassword">소유자 비밀번호</param>
        /// <param name="i_permissionValue">허가 값</param>
        public void CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword, string i_ownerPassword, IwPermissionFlag i_permissionValue)
        {
            try
            {
                // Both passwords are replaced by "****" in the start log entry, so neither reaches
                // the log. The encryption level and permission flags are logged as they are. Keep
                // the masking if more logging is added here.
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.CreateEncryption", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                    i_encryptionLevel, "****", "****", i_permissionValue );

                PdfBasicIF.CreateEncryption(i_encryptionLevel, i_userPassword, i_ownerPassword, i_permissionValue);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.CreateEncryption" );
            }
        }


        /// <summary>
        /// PDF암호와 해제
        /// </summary>
        public void RemoveEncryption()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.RemoveEncryption" );

                // No check runs before removal, unlike ClearReaderExtension and ClearPdfAInfo, so
                // any document state is passed straight to RemoveEncryption.
                PdfBasicIF.RemoveEncryption();
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.RemoveEncryption" );
            }
        }


        /// <summary>
        /// 文書属性を作成
        /// </summary>
        /// <param name="i_infoKey">문서속성설정키</param>
        /// <param name="i_infoValue">문서속성설정값</param>
        public void SetInfo( string i_infoKey, string i_infoValue )
        {
            try
            {
                // Unlike the passwords in CreateEncryption, both the key and the value are written
                // to the log unmasked.
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.SetInfo", "Argument1 = {0} : Argument2 = {1}", i_infoKey, i_infoValue );

                PdfBasicIF.SetInfo(i_infoKey, i_infoValue);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.SetInfo" );
            }
        }


        /// <summary>
        /// 引数のページのイメージを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページ番号の指定(1〜)</param>
        /// <param name="i_pageDrawingInfo">出力設定情報</param>
        /// <param name="o_imageWarning">取り出した際の警告フラグ</param>
        /// <returns>指定ページ番号の画像</returns>
        public MemoryStream GetPageImage( int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo, ref DtPdfPageImageWarning o_imageWarning )
        {
            MemoryStream pageImage = null;

            try
            {
                // At start, only the parameter name is logged for o_imageWarning. The finally logs
                // its actual value after the call, so the end entry shows the warning GetPageImage
                // reported, or the incoming value if the call threw.
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.GetPageImage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_pageDrawingInfo, "o_imageWarning" );

                // o_imageWarning is passed by ref, so GetPageImage sees the caller's incoming
                // value, not a fresh one. The two-argument overload starts it at None.
                pageImage = PdfBasicIF.GetPageImage(i_pageIndex, i_pageDrawingInfo, ref o_imageWarning);
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.GetPageImage", "Return = {0} : Result1 = {1}", pageImage, o_imageWarning );
            }

            // The stream is handed to the caller. The accessor neither keeps nor disposes it.
            return pageImage;
        }


        /// <summary>
        /// 引数のページのイメージを取得する(警告フラグなし)
        /// </summary>
        /// <param name="i_pageIndex">ページ番号の指定(1〜)</param>
        /// <param name="i_pageDrawingInfo">出力設定情報</param>
        /// <returns>指定ページ番号の画像</returns>
        public MemoryStream GetPageImage( int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo )
        {
            // Starts from None, and the warning the call reports is discarded.
            DtPdfPageImageWarning imageWarning = DtPdfPageImageWarning.None;
            MemoryStream pageImage = GetPageImage(i_pageIndex, i_pageDrawingInfo, ref imageWarning);

            return pageImage;
        }


        /// <summary>
        /// PDFファイルのReaderExtension出力情報を削除を行う
        /// </summary>
        public void ClearReaderExtension()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.ClearReaderExtension" );

                // Removal is attempted only when HasReaderExtension reports one, so a document
                // without reader extension data is never passed to RemoveReaderExtension. Each of
                // the two calls fetches PdfBasicIF from the model again.
                if( PdfBasicIF.HasReaderExtension() )
                {
                    PdfBasicIF.RemoveReaderExtension();
                }
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.ClearReaderExtension" );
            }
        }


        /// <summary>
        /// PDFAInfoをクリアする(PDFAパージ処理)
        /// </summary>
        public void ClearPdfAInfo()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.ClearPdfAInfo" );

                IwPdfAVersion pdfAVersion = PdfBasicIF.GetPdfAVersion();

                // The version is compared by its underlying integer value. Only a positive value
                // leads to RemovePDFAInfo, while zero or a negative value leaves the document as
                // it is.
                if ( (0) < (int)pdfAVersion )
                {
                    PdfBasicIF.RemovePDFAInfo();
                }
            }
            catch( Exception exp )
            {
                CDtDefines.LOGGER.LogErrorException( exp );
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.ClearPdfAInfo" );
            }
        }


        /// <summary>
        /// Contents用のページ数を調整する。
        /// ページ数が増える場合はページを追加し、減る場合は末尾ページを削除する。
        /// </summary>
        /// <param name="i_targetContentsPageList">追加対象のページ番号</param>
        /// <param name="i_newContentsPageCount">Contents用ページの総数。</param>
        /// <param name="i_pageWidth">ページ幅(pt)</param>
        /// <param name="i_pageHeight">ページ高さ(pt)</param>
        public void UpdatePagesForContents(IList<int> i_targetContentsPageList, int i_newContentsPageCount, double i_pageWidth, double i_pageHeight)
        {
            // This method has no catch, so an exception from UpdatePagesForContents propagates
            // without a LogErrorException entry. Only the end entry from the finally is written.
            // The next four methods follow the same pattern.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.UpdatePagesForContents",
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                   i_targetContentsPageList, i_newContentsPageCount, i_pageWidth, i_pageHeight);

                // The page list, the target count and the page size in points are forwarded
                // unchanged. Adding or removing pages happens entirely inside PdfPageEditIF.
                this.PdfPageEditIF.UpdatePagesForContents(i_targetContentsPageList, i_newContentsPageCount, i_pageWidth, i_pageHeight);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.UpdatePagesForContents");
            }
        }


        /// <summary>
        /// ページにContents用文字を描画する
        /// </summary>
        /// <param name="i_targetPage">文字描画先のページ</param>
        /// <param name="i_textList">文字情報リスト</param>
        /// <returns>文字を1つでも描画できたらtrue</returns>
        public bool DrawContentsTexts( int i_targetPage, IList<CDtDrawContentsTextInfo> i_textList )
        {
            // The initial true is overwritten by the call's result. It matters only when the call
            // throws: the finally then logs Return = true although nothing is returned.
            bool isSucceeded = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.DrawContentsTexts", "Argument1 = {0} : Argument2 = {1}", i_targetPage, i_textList );

                isSucceeded = this.PdfPageEditIF.DrawContentsTexts( i_targetPage, i_textList );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.DrawContentsTexts", "Return = {0}", isSucceeded );
            }

            return isSucceeded;
        }


        /// <summary>
        /// フォントの再利用を開始する
        /// </summary>
        public void StartFontReuse()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.StratFontReuse" );

                // The accessor keeps no flag for font reuse, so it cannot detect nesting, a
                // missing end or a double start. Pairing this with EndFontReuse is left to the
                // caller and to PdfPageEditIF.
                this.PdfPageEditIF.StartFontReuse();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.StratFontReuse" );
            }
        }


        /// <summary>
        /// フォントの再利用を終了する
        /// </summary>
        public void EndFontReuse()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( "CDtPDFModelAccessor.EndFontReuse" );

                // Forwards directly, and like StartFontReuse has no catch. A failure here
                // propagates with only the end entry logged.
                this.PdfPageEditIF.EndFontReuse();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtPDFModelAccessor.EndFontReuse" );
            }
        }


        /// <summary>
        /// Document取得
        /// </summary>
        /// <returns>Document</returns>
        public CDtPdfWorkerDocument CreatePdfWorkerDocument()
        {
            CDtPdfWorkerDocument returnDocument = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFModelAccessor.CreatePdfWorkerDocument");
                // This is the only operation that calls m_pdfModel directly rather than through an
                // interface property. The returned worker document is what ImportPages takes as
                // i_pdfSource, so one accessor can supply pages to another's import. The accessor
                // does not track or dispose that document.
                returnDocument = this.m_pdfModel.CreatePdfWorkerDocument();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFModelAccessor.CreatePdfWorkerDocument", "Return = {0}", returnDocument);
            }
            return returnDocument;
        }


        #endregion メソッド

        #region 조작

        /// <summary>
        /// 문자열을 가져온다.
        /// </summary>
        /// <returns>문자열</returns>
        public override string ToString()
        {
            // Formatting uses the current culture. The text shows the model's own ToString result,
            // which is empty when the model was detached or disposed, and the disposed flag.
            return string.Format(CultureInfo.CurrentCulture, "m_pdfModel: {0}, m_disposed: {1}",
                m_pdfModel,
                m_disposed);
        }


        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="i_disposing"></param>
        protected virtual void Dispose( bool i_disposing )
        {
            // m_disposed makes disposal idempotent: a second Dispose, or the finalizer after an
            // explicit Dispose, does nothing.
            if( m_disposed == false )
            {
                if( i_disposing )
                {
                    // The model is disposed only when this accessor owns it and it is still
                    // attached. A borrowed model, or one already detached by
                    // CuttingPdfModelReference, is left to its other holders.
                    if( ( m_needDisposePdfModel ) && ( m_pdfModel != null ) )
                    {
                        m_pdfModel.Dispose();
                        // Clearing the field after disposing it means later calls to Close skip
                        // the model, and ToString no longer shows a disposed instance.
                        m_pdfModel = null;
                    }
                }

                // The flag is set on both paths, including the finalizer's, which never disposes
                // the model.
                m_disposed = true;
            }
        }

        #endregion 조작
    }
}
