/*
 * Wraps a CDtAccessPDF instance to work with pages that carry exactly one image. It finds such
 * pages among a set of page numbers, reads their raw image bytes, resolution, format and bit
 * depth, and replaces that image in place. Most image methods first turn the caller's index into a
 * page number with ConvertToPageNumber, then use getMonolithicImagePageInfo and throw
 * ArgumentException when the page does not qualify. Page-level calls such as copy, replace,
 * truncate, rotate and the signature check forward straight to the wrapper. The wrapper's
 * ResetPageDataEvent is relayed to this class's subscribers from construction until Dispose, which
 * unsubscribes and drops the wrapper reference, so no method that reaches the wrapper can be used
 * afterwards.
 */
using System;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Holds one wrapper reference that every method shares; all document work is delegated to it,
    /// and most public methods log a start entry, an error entry on failure and an end entry
    /// through CDtDefines.LOGGER.
    /// </summary>
    public class CDtPdfImageIF : IDisposable
    {
        private const string LOG_CLASS_NAME = @"CDtPdfImageIF";

        /// <summary>
        /// Upper bound passed to GetImageInfo; asking for up to two rather than one lets
        /// getMonolithicImagePageInfo tell a page with exactly one image from a page with several.
        /// </summary>
        private const int MAX_GET_IMAGEINFO = 2;
        /// <summary>
        /// Number of image infos a page must return to count as a single-image page.
        /// </summary>
        private const int IMAGEINFO_NUM_OF_MONOLITHICIMAGEPAGE = 1;

        // モノクロ画像のカラースペース
        // Monolithic Image PDFで想定するカラースペースはDeviceRGB または DeviceGray
        private const string IMAGEINFO_DEVICERGB = @"/DeviceRGB";
        private const string IMAGEINFO_DEVICEGRAY = @"/DeviceGray";
        /// <summary>
        /// Compared alongside /DeviceGray in GetImageBitPerComponent, so an indexed gray image gets
        /// the same bit depth as a plain gray one.
        /// </summary>
        private const string IMAGEINFO_INDEXED_DEVICEGRAY = @"/Indexed_DeviceGray";

        /// <summary>
        /// Raised whenever the wrapped CDtAccessPDF raises its own ResetPageDataEvent, with the
        /// wrapper's sender and arguments passed through unchanged.
        /// </summary>
        public event EventHandler ResetPageDataEvent;
        /// <summary>
        /// Set in the constructor and cleared to null by Dispose; every operation below
        /// dereferences it.
        /// </summary>
        private CDtAccessPDF m_originalPdf;
        /// <summary>
        /// Makes repeated Dispose calls no-ops after the first one has detached the handler.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_originalPdf">PDF操作ラッパー.</param>
        public CDtPdfImageIF(CDtAccessPDF i_originalPdf)
        {
            m_originalPdf = i_originalPdf;
            if (m_originalPdf != null)
            {
                // The subscription makes the wrapper hold a delegate referencing this object until
                // Dispose removes it; a null wrapper skips it.
                m_originalPdf.ResetPageDataEvent += resetPDFPageDataEvent;
            }
            m_disposed = false;
        }
        ~CDtPdfImageIF()
        {
            // Dispose(bool) ignores its flag, so the finalizer does the same detach-and-clear work
            // as an explicit Dispose.
            Dispose(false);
        }
        #region IDisposable メンバー

        public void Dispose()
        {
            Dispose(true);
            // The explicit call has already detached the handler and cleared the wrapper, so the
            // finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// CDtPdfImageIF.GetPageCount ページ数を取得する。
        /// </summary>
        /// <returns> int ページ数：ドキュメントのページ数を返却する。</returns>
        /// <exception cref="なし">なし</exception>
        public int GetPageCount()
        {
            return m_originalPdf.GetPageCount();
        }

        /// <summary>
        /// CDtPdfImageIF.ConvertToPageIndex ページ番号を元にドキュメント上の番号を取得する。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns> int ページインデックス</returns>
        public int ConvertToPageIndex(int i_pageNumber)
        {
            // Not used inside this class; the image and backup methods convert with
            // ConvertToPageNumber instead.
            return m_originalPdf.ConvertToPageIndex(i_pageNumber);
        }

        public int ConvertToPageNumber(int i_pageIndex)
        {
            // Delegates to ConvertToDocumentNumber. GetImageResource, GetImageResolution,
            // ReplaceImage, GetImageFormat and CreateBackupPage pass their index argument through
            // here before any image lookup.
            return m_originalPdf.ConvertToDocumentNumber(i_pageIndex);
        }

        /// <summary>
        /// Collects, across the given pages, those the wrapper reports as single-image pages,
        /// querying it one page range at a time instead of page by page.
        /// </summary>
        public IList<int> GetMonolithicImagePageNumberList(IList<int> i_pageList)
        {
            List<int> monolithicPageList = null;

            try
            {

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetMonolithicImagePageNumberList)), @"Argument1 = {0}", i_pageList);

                monolithicPageList = new List<int>();

                // Works on a sorted copy, so the caller's list is left unchanged and ranges can be
                // built from ascending numbers; a null list throws at this constructor.
                List<int> targetPageList = new List<int>(i_pageList);

                targetPageList.Sort();

                int firstPage = -1;

                int lastPage = -1;
                int index = 0;

                // Reading element zero means an empty list throws ArgumentOutOfRangeException,
                // which is logged and rethrown below.
                firstPage = targetPageList[index];

                for (; index < targetPageList.Count; index++)
                {
                    // A range closes at the last element or when the next entry is not firstPage +
                    // 1. For example, [9, 4, 5] sorts to [4, 5, 9]: index 0 continues because 4 +
                    // 1 == 5, index 1 closes (4, 5), and index 2 closes (9, 9).
                    if ( index+1 >= targetPageList.Count || firstPage + 1 != targetPageList[index+1])
                    {
                        lastPage = targetPageList[index];
                        IList<int> tmpMonolithicPageList = m_originalPdf.GetMonolithicImagePageList(firstPage, lastPage);
                        // Results are appended range by range in ascending range order; their
                        // order within a range is whatever the wrapper returns.
                        monolithicPageList.AddRange(tmpMonolithicPageList);

                        if (index + 1 < targetPageList.Count)
                        {
                            // Starts the next range at the following element; the loop's own
                            // increment then moves index onto it.
                            firstPage = targetPageList[index + 1];
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // throw; rethrows the same exception with its original stack trace after it has
                // been logged.
                throw;
            }
            finally
            {
                // Runs on success and failure alike; after a failure the logged return value may
                // be null, empty or only partly filled.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetMonolithicImagePageNumberList)), @"Return = {0}", monolithicPageList);
            }

            return monolithicPageList;
        }

        /// <summary	>
        /// CDtPdfImageIF.GetImageResource 指定ページ番号のモノクロ画像の生データを取得する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>	モノクロ画像データ</returns>
        /// <exception cref="なし">なし</exception>
        public byte[] GetImageResource(int i_pageIndex)
        {
            byte[] imageData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageResource)), @"Argument1 = {0}", i_pageIndex);

                // The index is turned into a page number first, because getMonolithicImagePageInfo
                // and the wrapper's image lookup take page numbers.
                int pageIndex = ConvertToPageNumber(i_pageIndex);

                CIwDALVINIAImageInfo imageInfo = getMonolithicImagePageInfo(pageIndex);
                // Null means the page has no image or more than one, so there is no single image
                // to read.
                if (imageInfo == null)
                {
                    throw new ArgumentException(@"指定番号のページはMonolithicImagePageではありません.", @"i_pageIndex");
                }

                // Reads the bytes of the one resource named in the image info; the format the
                // wrapper reports is not returned.
                imageData = getImageResource(imageInfo);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageResource)), @"Return = {0}", imageData);
            }

            return imageData;
        }

        /// <summary>
        /// CDtPdfImageIF.GetImageResolution 指定ページ番号のモノクロ画像の解像度を取得する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>	解像度</returns>
        /// <exception cref="なし">なし</exception>
        public CDtImageResolution GetImageResolution(int i_pageIndex)
        {
            CDtImageResolution imageResolution = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageResolution)), @"Argument1 = {0}", i_pageIndex);

                int pageIndex = ConvertToPageNumber(i_pageIndex);
                CIwDALVINIAImageInfo imageInfo = getMonolithicImagePageInfo(pageIndex);
                if (imageInfo == null)
                {
                    throw new ArgumentException(@"指定番号のページはMonolithicImagePageではありません.", @"i_pageIndex");
                }

                double resolutionX = 0.0;
                double resolutionY = 0.0;
                // Each axis is pixel count divided by displayed size in inches; getImageResolution
                // shows the arithmetic.
                getImageResolution(imageInfo, out resolutionX, out resolutionY);

                imageResolution = new CDtImageResolution(resolutionX, resolutionY);

            }
            finally
            {
                // No catch block precedes this, so a failure skips LogErrorException and is
                // followed only by this end entry, logging a null result.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageResolution)), @"Return = {0}", imageResolution);
            }

            return imageResolution;
        }

        /// <summary>
        /// CDtPdfImageIF.ReplaceImage モノクロ画像を関数３の引数で与えられたイメージに置き換える。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <param name="i_pageImage">画像イメージ</param>
        /// <param name="i_pageImageLength">画像イメージ長</param>
        /// <param name="i_imageFormat">画像イメージフォーマット</param>
        /// <returns>	なし</returns>
        /// <exception cref="なし">なし</exception>
        public void ReplaceImage(int i_pageIndex, IntPtr i_pageImage, int i_pageImageLength, DtImageFormat i_imageFormat)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(ReplaceImage)), @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_pageImage, i_imageFormat);

                // Both argument checks run before any document access, so a missing buffer is
                // rejected without converting the index or reading image info.
                if (i_pageImage == IntPtr.Zero)
                {
                    throw new ArgumentException(@"イメージが指定されていません.", @"i_pageImage");
                }

                if (i_pageImageLength == 0)
                {
                    throw new ArgumentException(@"イメージのサイズが指定されていません.", @"i_pageImageLength");
                }

                int pageNumber = ConvertToPageNumber(i_pageIndex);
                CIwDALVINIAImageInfo imageInfo = getMonolithicImagePageInfo(pageNumber);
                if (imageInfo == null)
                {
                    throw new ArgumentException(@"指定番号のページはMonolithicImagePageではありません.", @"i_pageIndex");
                }

                // Translates the caller's format into the wrapper's enum; for example Jbig2 is
                // sent as ImageCcitt and Jpeg2000 as ImageBmpZip.
                IwImageFormat imageFormat = convertToImageFormat(i_imageFormat);
                // The replacement targets the page number and resource name recorded in the image
                // info, that is, the single image just found.
                replaceImage(imageInfo, i_pageImage, i_pageImageLength, imageFormat);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(ReplaceImage)), null);
            }
        }

        /// <summary>
        /// CDtPdfImageIF.GetImageFormat 指定ページ番号上のモノクロ画像のフォーマットを取得する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>	画像フォーマット</returns>
        /// <exception cref="なし">なし</exception>
        public DtImageFormat GetImageFormat(int i_pageIndex)
        {
            DtImageFormat imageFormat = DtImageFormat.Null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageFormat)), @"Argument1 = {0}", i_pageIndex);

                int pageNumber = ConvertToPageNumber(i_pageIndex);
                CIwDALVINIAImageInfo imageInfo = getMonolithicImagePageInfo(pageNumber);
                if (imageInfo == null)
                {
                    throw new ArgumentException(@"指定番号のページはMonolithicImagePageではありません.", @"i_pageIndex");
                }

                // The format is read from the image info itself, without fetching any image bytes.
                IwImageFormat wrapperImageFormat = imageInfo.GetImageFormat();
                // An unmapped wrapper format becomes DtImageFormat.Null, so a valid single-image
                // page can still report Null here.
                imageFormat = convertToDtImageFormat(wrapperImageFormat);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetImageFormat)), null);
            }
            return imageFormat;
        }

        /// <summary>
        /// Unlike the other image getters, it passes its argument straight to
        /// getMonolithicImagePageInfo without ConvertToPageNumber, and returns 0 instead of
        /// throwing when the page is not a single-image page.
        /// </summary>
        public int GetImageBitPerComponent(int i_pageNumber)
        {
            int bitPerComponent = 0;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(@"CDtPdfImageIF+" + CIwLogger.GetMethodName(nameof(GetImageBitPerComponent)), @"Argument1 = {0}", i_pageNumber);

                // ページ番号からイメージ情報を取得
                CIwDALVINIAImageInfo imageInfo = getMonolithicImagePageInfo(i_pageNumber);
                if (imageInfo != null)
                {
                    int bitPerComponentIF = 0;
                    imageInfo.GetBitsPerComponent(ref bitPerComponentIF);    // Bit per component

                    // カラースペース (白黒は、Grayで指定される)
                    // カラーとモノクロの判断はカラースペースを参照する
                    string colorspace = imageInfo.GetColorSpace();

                    // Combines bits per component with the color space into a pixel depth: 1 bit
                    // with gray gives 1, 8 bits with gray gives 8, 8 bits with /DeviceRGB gives 24
                    // (three components of 8 bits); any other pairing leaves the initial 0.
                    switch (bitPerComponentIF)
                    {
                        case 1:
                            {
                                if (colorspace.Equals(IMAGEINFO_DEVICEGRAY) ||
                                    colorspace.Equals(IMAGEINFO_INDEXED_DEVICEGRAY))
                                {
                                    bitPerComponent = 1; // モノクロ1bit画像
                                }
                                break;
                            }
                        case 8:
                            {
                                if (colorspace.Equals(IMAGEINFO_DEVICEGRAY) ||
                                    colorspace.Equals(IMAGEINFO_INDEXED_DEVICEGRAY))
                                {
                                    bitPerComponent = 8; // グレースケール8bit画像
                                }
                                else if (colorspace.Equals(IMAGEINFO_DEVICERGB))
                                {
                                    bitPerComponent = 24; // カラー24bit画像
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(@"CDtPdfImageIF." + CIwLogger.GetMethodName(nameof(GetImageBitPerComponent)), @"Return = {0}", bitPerComponent);
            }
            return bitPerComponent;
        }
        /// <summary>
        /// Only forwards to the wrapper's FileCreate, adding start, error and end logging.
        /// </summary>
        public void Create()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(Create)), null);

                m_originalPdf.FileCreate();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(Create)), null);
            }
        }

        /// <summary>
        /// Inserts the image file after i_insertPageAfter and returns the Count of the collection
        /// that InsertImage returns, not a page number.
        /// </summary>
        public int InsertImagePage(int i_insertPageAfter, string i_imageFilePath)
        {
            int insertPage = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(InsertImagePage)), null);

                // The rotation and filter are fixed here; callers cannot choose other values.
                int rotateAngle = 90;

                IwFilterType FilterType = IwFilterType.FilterDct;

                insertPage = m_originalPdf.InsertImage(i_insertPageAfter, i_imageFilePath, FilterType, rotateAngle).Count;

            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(InsertImagePage)), @"Return = {0}", insertPage);
            }

            return insertPage;
        }

        /// <summary>
        /// CDtPdfImageIF.CreateBackupPage バックアップページを作成する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号。(初回は表示ページ番号を設定する)</param>
        /// <returns>int バックアップページ番号</returns>
        public int CreateBackupPage(int i_pageIndex)
        {
            int pageIndex = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(CreateBackupPage)), @"Argument1 = {0}", i_pageIndex);

                // This converted number is computed before the document is modified and is what
                // the method returns.
                pageIndex = ConvertToPageNumber(i_pageIndex);

                // The current page count is the position the copy is placed at and later deleted
                // from.
                int pageCount = GetPageCount();

                // CopyPage, DeletePage and ReplacePage receive the raw i_pageIndex and pageCount
                // values; only the return value and addPageNumber go through ConvertToPageNumber.
                m_originalPdf.CopyPage(i_pageIndex, pageCount);

                // Must be read while the copy still sits at position pageCount; after DeletePage
                // that position no longer holds it.
                int addPageNumber = ConvertToPageNumber(pageCount);

                m_originalPdf.DeletePage(pageCount);

                // Replaces the caller's page using the page number captured before the deletion.
                m_originalPdf.ReplacePage(i_pageIndex, addPageNumber);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(CreateBackupPage)), @"Return = {0}", pageIndex);
            }

            return pageIndex;
        }

        /// <summary>
        /// CDtPdfImageIF.ReplacePage PDF のページを置換する。
        /// </summary>
        /// <param name="i_pageIndex"> ページ番号.</param>
        /// <param name="i_replacePageNumber"> 置換対象ページ番号.</param>
        /// <returns>なし</returns>
        public void ReplacePage(int i_pageIndex, int i_replacePageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(ReplacePage)), @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_replacePageNumber);

                m_originalPdf.ReplacePage(i_pageIndex, i_replacePageNumber);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(ReplacePage)), null);
            }
        }
        /// <summary>
        /// Forwards to RemoveContents with the number as given, with no conversion or single-image
        /// check.
        /// </summary>
        public void TruncatePage(int i_pageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(TruncatePage)), @"Argument1 = {0}", i_pageNumber);

                m_originalPdf.RemoveContents(i_pageNumber);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(TruncatePage)), null);
            }
        }

        /// <summary>
        /// CDtPdfImageIF.IsCorrectable 指定ページ番号を変更することが可能か調べる。
        /// ※変更不可の条件
        /// 　デジタル署名がある
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>	変更可能な場合true</returns>
        public bool IsCorrectable(int i_pageIndex)
        {
            // Starts true, so the result is false only when HasSignatureData reports a signature;
            // a failure in that call is rethrown instead of producing a value.
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(IsCorrectable)), @"Argument1 = {0}", i_pageIndex);

                if (m_originalPdf.HasSignatureData(i_pageIndex))
                {
                    result = false;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(IsCorrectable)), @"Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// CDtPdfImageIF.GetRotatePage PDFページに設定されている回転情報を取得する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <returns>	回転角度</returns>
        public int GetRotatePage(int i_pageIndex)
        {
            int rotateEd = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetRotatePage)), @"Argument1 = {0}", i_pageIndex);

                rotateEd = m_originalPdf.GetRotatePage(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(GetRotatePage)), @"Return = {0}", rotateEd);
            }
            return rotateEd;
        }

        /// <summary>
        /// CDtPdfImageIF.AddRotatePage PDFページに回転情報を設定する。
        /// </summary>
        /// <param name="i_pageIndex">対象ページ番号</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>	なし</returns>
        public void AddRotatePage(int i_pageIndex, int i_rotateAngle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(AddRotatePage)), @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_rotateAngle);

                // The wrapper's rotation call takes a list of pages, so the single page is wrapped
                // in a one-element list.
                IList<int> pagelist = new List<int>() { i_pageIndex };

                m_originalPdf.AddRotatePage(pagelist, i_rotateAngle);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + @"." + CIwLogger.GetMethodName(nameof(AddRotatePage)), null, null);
            }
        }
        /// <summary>
        /// Detaches the relay handler and drops the wrapper reference; the wrapper itself is not
        /// disposed here, and its owner stays responsible for it.
        /// </summary>
        protected virtual void Dispose(bool bDispose)
        {
            if (!m_disposed)
            {
                // Removing the handler stops later wrapper events from reaching this object's
                // ResetPageDataEvent subscribers and drops the wrapper's reference to this object.
                m_originalPdf.ResetPageDataEvent -= resetPDFPageDataEvent;
                m_originalPdf = null;

                m_disposed = true;
            }
        }
        /// <summary>
        /// A page with one image yields a one-element array and that entry is returned; a page with
        /// no image or with two or more yields a length other than one, and the method returns
        /// null.
        /// </summary>
        private CIwDALVINIAImageInfo getMonolithicImagePageInfo(int i_pageNumber)
        {
            CIwDALVINIAImageInfo monolithicImageInfo = null;
            CIwDALVINIAImageInfo[] imageInfo = m_originalPdf.GetImageInfo(i_pageNumber, MAX_GET_IMAGEINFO);
            if (imageInfo.Length == IMAGEINFO_NUM_OF_MONOLITHICIMAGEPAGE)
            {
                monolithicImageInfo = imageInfo[0];
            }

            return monolithicImageInfo;
        }
        /// <summary>
        /// The format argument starts as ImageBmp and is passed by ref, but whatever the wrapper
        /// leaves there is discarded; callers get only the bytes.
        /// </summary>
        private byte[] getImageResource(CIwDALVINIAImageInfo i_imageInfo)
        {
            int pageNumber = i_imageInfo.GetPageNumber();
            string resourceName = i_imageInfo.GetResouceName();
            IwImageFormat imageFormat = IwImageFormat.ImageBmp;
            byte[] imageData = null;
            m_originalPdf.GetImageResource(pageNumber, resourceName, ref imageFormat, ref imageData);

            return imageData;
        }
        /// <summary>
        /// Resolution is pixels divided by inches on each axis. For example, if the scale width
        /// converts to 8.5 inches and the image is 2550 pixels wide, resolutionX is 2550 / 8.5 =
        /// 300.
        /// </summary>
        private static void getImageResolution(CIwDALVINIAImageInfo i_imageInfo, out double o_resolutionX, out double o_resolutionY)
        {
            int numPixelsWidth = 0;
            int numPixelsHeight = 0;
            i_imageInfo.GetPixelSize(ref numPixelsWidth, ref numPixelsHeight);

            IW_DALVINIA_FIXED pointWidth = IW_DALVINIA_FIXED.ZERO;
            IW_DALVINIA_FIXED pointHeight = IW_DALVINIA_FIXED.ZERO;
            // The scale size is the image's displayed size on the page in points, which PtToInch
            // turns into inches below.
            i_imageInfo.GetScaleSize(ref pointWidth, ref pointHeight);

            double inchX = Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToInch((int)pointWidth);
            double inchY = Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToInch((int)pointHeight);

            // This is double division, so a zero inch value gives Infinity, or NaN when the pixel
            // count is also zero, rather than throwing.
            double resolutionX = (double)numPixelsWidth / inchX;
            double resolutionY = (double)numPixelsHeight / inchY;

            o_resolutionX = resolutionX;
            o_resolutionY = resolutionY;
        }
        /// <summary>
        /// Uses the page number and resource name stored in the image info, not the caller's index,
        /// so the write reaches the resource found during the single-image check.
        /// </summary>
        private void replaceImage(CIwDALVINIAImageInfo i_imageInfo, IntPtr i_imageData, int i_inputDataLength, IwImageFormat i_imageFormat)
        {
            int pageNumber = i_imageInfo.GetPageNumber();
            string resouceName = i_imageInfo.GetResouceName();

            m_originalPdf.ReplaceImage(pageNumber, resouceName, i_imageFormat, i_imageData, i_inputDataLength);
        }
        /// <summary>
        /// Relays the wrapper's event with its original sender and arguments; the null check skips
        /// raising when nothing is subscribed.
        /// </summary>
        private void resetPDFPageDataEvent(object i_sender, EventArgs i_e)
        {
            if (this.ResetPageDataEvent != null)
            {
                this.ResetPageDataEvent(i_sender, i_e);
            }
        }

        /// <summary>
        /// Used by GetImageFormat; CCITT pairs with Jbig2 and Tiff, Bmp and Jpeg map to their
        /// namesakes, matching convertToImageFormat in the other direction.
        /// </summary>
        private static DtImageFormat convertToDtImageFormat(IwImageFormat i_iwImageFormat)
        {
            // A wrapper format not listed below maps to Null. The pairs here mirror
            // convertToImageFormat, so ImageBmpZip and Jpeg2000 round-trip to each other.
            DtImageFormat imageFormat = DtImageFormat.Null;
            switch (i_iwImageFormat)
            {
                case IwImageFormat.ImageCcitt:
                    {
                        imageFormat = DtImageFormat.Jbig2;
                        break;
                    }
                case IwImageFormat.ImageTiff:
                    {
                        imageFormat = DtImageFormat.Tiff;
                        break;
                    }
                case IwImageFormat.ImageBmp:
                    {
                        imageFormat = DtImageFormat.Bitmap;
                        break;
                    }
                case IwImageFormat.ImageBmpZip:
                    {
                        imageFormat = DtImageFormat.Jpeg2000;
                        break;
                    }
                case IwImageFormat.ImageJpeg:
                    {
                        imageFormat = DtImageFormat.Jpeg;
                        break;
                    }
            }
            return imageFormat;
        }
        /// <summary>
        /// Used by ReplaceImage to express the caller's format in wrapper terms before the image is
        /// written.
        /// </summary>
        private static IwImageFormat convertToImageFormat(DtImageFormat i_dtImageFormat)
        {
            // Any DtImageFormat not listed below, Null included, maps to ImageCcitt.
            IwImageFormat imageFormat = IwImageFormat.ImageCcitt;
            switch (i_dtImageFormat)
            {
                case DtImageFormat.Jbig2:
                    {
                        imageFormat = IwImageFormat.ImageCcitt;
                        break;
                    }
                case DtImageFormat.Jpeg2000:
                    {
                        imageFormat = IwImageFormat.ImageBmpZip;
                        break;
                    }
                case DtImageFormat.Bitmap:
                    {
                        imageFormat = IwImageFormat.ImageBmp;
                        break;
                    }
                case DtImageFormat.Jpeg:
                    {
                        imageFormat = IwImageFormat.ImageJpeg;
                        break;
                    }
                case DtImageFormat.Tiff:
                    {
                        imageFormat = IwImageFormat.ImageTiff;
                        break;
                    }
            }
            return imageFormat;
        }
    }
}
