/*
 * Adapts a PDF image interface (CDtPdfImageIF) to IDtImageSource. Page counts, index and number
 * mapping, rotation, format, resolution, image bytes, backup, page replacement and deletion are
 * forwarded to that interface, each wrapped in start and end log records. Besides the interface,
 * the only state is the compression setting. SetImageCompressionFormat changes it, and
 * SetImageResource and ConvertReplaceImage read it to pick the stored image format, so it must be
 * set before those calls to have any effect. ConvertReplaceImage combines the original and
 * correction angles, checks with GDI+ that the bytes are BMP, JPEG or TIFF, and re-encodes them
 * with rotation through CDtImageConvert.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource
{
    /// <summary>
    /// PDF形式の文書からイメージを操作する機能を提供する関数群です。
    /// </summary>
    internal class CDtPDFImageSource : IDtImageSource
    {
        /// <summary>
        /// Prefix for every log record; each method joins it with its own name through
        /// CIwLogger.GetMethodName so that its start and end records carry the same label.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFImageSource";

        /// <summary>画像品質のデフォルト値</summary>
        public const int IMAGE_QUALITY_FACTOR = 90;

        /// <summary>PDF Document Model Interface。</summary>
        private readonly CDtPdfImageIF m_pdfImageIF;

        /// <summary>圧縮フォーマット。</summary>
        private DtImageCompressionFormat m_imageCompressFormat;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPDFImageSource()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfImageIF">CDtPdfImageIF</param>
        /// <exception cref="ArgumentNullException">必須引数にnullを指定した場合。</exception>
        public CDtPDFImageSource(CDtPdfImageIF i_pdfImageIF)
        {
            // Every public method follows this try/finally shape. LogFunctionEnd sits in finally,
            // so an end record is written even when the body throws, and in that case the logged
            // return value is still the initial default.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_pdfImageIF);

                // 引数チェック
                if (null == i_pdfImageIF)
                {
                    // Thrown before any field is set, so no instance from this constructor holds a
                    // null interface; every other method dereferences m_pdfImageIF without
                    // checking it.
                    throw new ArgumentNullException("i_pdfImageIF");
                }

                m_pdfImageIF = i_pdfImageIF;

                // Starting at None means SetImageResource and ConvertReplaceImage keep the
                // caller's image format until SetImageCompressionFormat chooses Lossless or Lossy.
                m_imageCompressFormat = DtImageCompressionFormat.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName(".ctor"), null);
            }
        }

        /// <summary>
        /// 文書内のページ数を返します。
        /// </summary>
        /// <returns>ページ数</returns>
        /// <seealso cref="IDtImageSource.GetPageCount"/>
        public int GetPageCount()
        {
            // Stays 0 in the end log if the call below throws; the exception then propagates and
            // this value is not returned.
            int pageCount = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetPageCount"), null);

                // The count comes straight from the PDF interface on each call; this method keeps
                // no cached value.
                pageCount = m_pdfImageIF.GetPageCount();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetPageCount"), "Return = {0}", pageCount);
            }
            return pageCount;
        }
        /// <summary>
        /// 文書内の指定ページ番号の画像ページの有無を返します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>
        /// true:画像ページ
        /// false:画像ページ以外のページ
        /// </returns>
        /// <seealso cref="IDtImageSource.IsImagePage"/>
       public bool IsImagePage(int i_pageNumber)
        {
            // Starts false, so failing either of the two checks below yields false.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("IsImagePage"), null);

                // Asks the interface to filter a one-element list down to single-image pages; the
                // page qualifies only if it comes back. For page 3, a result of {3} passes, while
                // an empty result gives false without reading the bit depth.
                if (m_pdfImageIF.GetMonolithicImagePageNumberList(new List<int>() { i_pageNumber }).Contains(i_pageNumber))
                {
                    int bitdepth = m_pdfImageIF.GetImageBitPerComponent(i_pageNumber);
                    // A positive bits-per-component value is the second condition; 0 or a negative
                    // value leaves the result false even for a page returned above.
                    if (0 < bitdepth)
                    {
                        ret = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("IsImagePage"), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 文書内のページインデックスを指定して、その文書のページ番号を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ番号</returns>
        /// <remarks>PDFでは、ページ番号とページインデックスは同じ値となります。</remarks>
        /// <seealso cref="IDtImageSource.ConvertToPageNumber"/>
       public int ConvertToPageNumber(int i_pageIndex)
        {
            int pageNumber = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertToPageNumber"), "Argument1 = {0}", i_pageIndex);

                // The mapping is delegated to the interface rather than returning the argument,
                // even though the remarks say index and number match for PDF.
                pageNumber = m_pdfImageIF.ConvertToPageNumber(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertToPageNumber"), "Return = {0}", pageNumber);
            }
            return pageNumber;
        }

        /// <summary>
        /// 文書内のページ番号を指定して、文書のページインデックスを取得します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>ページインデックス</returns>
        /// <remarks>PDFでは、ページインデックスとページ番号は同じ値となります。</remarks>
        /// <seealso cref="IDtImageSource.ConvertToPageIndex"/>
        public int ConvertToPageIndex(int i_pageNumber)
        {
            int pageIndex = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertToPageIndex"), null);

                // SetImageResource also calls this to turn its page number into the index that
                // AddRotatePage and ReplaceImage take.
                pageIndex = m_pdfImageIF.ConvertToPageIndex(i_pageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertToPageIndex"), "Return = {0}", pageIndex);
            }

            return pageIndex;
        }

        /// <summary>
        /// ページインデックス指定して、ページの回転角度を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>回転角度[0/90/180/270]</returns>
        /// <seealso cref="IDtImageSource.GetImageRotate"/>
        public int GetImageRotate(int i_pageIndex)
        {
            int rotation = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageRotate"), "Argument1 = {0}", i_pageIndex);

                // The value is passed through unchanged. The summary gives 0, 90, 180 or 270 as
                // its range, which the arithmetic in ConvertReplaceImage relies on.
                rotation = m_pdfImageIF.GetRotatePage(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageRotate"), "Return = {0}", rotation);
            }

            return rotation;
        }

        /// <summary>
        /// Reports the format the PDF interface holds for the page's image, not a format detected
        /// from bytes as getImageFormat does for replacement data.
        /// </summary>
        public DtImageFormat GetImageFormat(int i_pageIndex)
        {
            DtImageFormat imageFormat = DtImageFormat.Null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageFormat"), "Argument1 = {0}", i_pageIndex);

                imageFormat = this.m_pdfImageIF.GetImageFormat(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                        LOG_CLASS_NAME + "." +
                        CIwLogger.GetMethodName("GetImageFormat"), "Return = {0}", imageFormat);
            }

            return imageFormat;
        }

        /// <summary>
        /// ページインデックス指定して、ページの画像の解像度を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>解像度</returns>
        /// <seealso cref="IDtImageSource.GetImageResolution"/>
        public CDtImageResolution GetImageResolution(int i_pageIndex)
        {
            CDtImageResolution resolution = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageResolution"), "Argument1 = {0}", i_pageIndex);

                // The PDF model has its own resolution type; its X and Y are copied into the image
                // model's CDtImageResolution, so callers only see image-model types.
                PDFModel.PDFModelCommon.CDtImageResolution pdfResolution =
                    this.m_pdfImageIF.GetImageResolution(i_pageIndex);

                resolution = new CDtImageResolution(
                    pdfResolution.X,
                    pdfResolution.Y);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                        LOG_CLASS_NAME + "." +
                        CIwLogger.GetMethodName("GetImageResolution"), "Return = {0}", resolution);
            }

            return resolution;
        }

        /// <summary>
        /// ページインデックス指定して、ページの画像データを取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>
        /// ページ番号に一致する画像データ。
        /// <para>Nullの場合はページ番号に該当する画像は存在しない</para>
        /// </returns>
        /// <seealso cref="IDtImageSource.GetImageResource"/>
        public byte[] GetImageResource(int i_pageIndex)
        {
            byte[] imageResource = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageResource"), "Argument1 = {0}", i_pageIndex);

                // May be null when the page has no matching image, as the summary states; the
                // bytes are passed through without conversion.
                imageResource = m_pdfImageIF.GetImageResource(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("GetImageResource"), "Return = {0}", imageResource);
            }
            return imageResource;
        }

        /// <summary>
        /// 補正した画像をページ番号に従い変更します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_imageSource">画像データ</param>
        /// <param name="i_imageLength">画像のサイズ</param>
        /// <param name="i_imageFormat">画像フォーマット</param>
        /// <param name="i_rotateAngle">処理後回転角度</param>
        /// <seealso cref="IDtImageSource.SetImageResource"/>
        public void SetImageResource(
            int i_pageNumber,
            IntPtr i_imageSource,
            int i_imageLength,
            DtImageFormat i_imageFormat,
            int i_rotateAngle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("SetImageResource"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageNumber, i_imageSource, i_imageLength, i_imageFormat, i_rotateAngle);

                // 生データからPDFPageIndexに変換
                int pageIndex = this.ConvertToPageIndex(i_pageNumber);

                //　回転分の角度をPDFSviewerCommonに設定
                if (0 < i_rotateAngle)
                {
                    // Adds the complement of the processed angle, so an image turned 90 degrees
                    // during correction gets 270 added to the page rotation. Angles of 0 or below
                    // skip this step, which avoids adding a full 360.
                    this.m_pdfImageIF.AddRotatePage(pageIndex, 360 - i_rotateAngle);
                }

                // Rotation is registered before the pixels are replaced. The pointer and length go
                // to ReplaceImage unchanged, and this class neither reads nor releases that
                // memory.
                DtImageFormat convertFormat = DtImageFormat.Null;
                // The compression setting overrides the caller's format: Lossless stores Bitmap,
                // Lossy stores Jpeg, and None or any other value keeps i_imageFormat.
                // ConvertReplaceImage repeats this mapping, so changing one without the other
                // would make the two paths store different formats.
                switch (this.m_imageCompressFormat)
                {
                    case DtImageCompressionFormat.Lossless:
                        convertFormat = DtImageFormat.Bitmap;
                        break;
                    case DtImageCompressionFormat.Lossy:
                        convertFormat = DtImageFormat.Jpeg;
                        break;
                    case DtImageCompressionFormat.None:
                    default:
                        convertFormat = i_imageFormat;
                        break;
                }

                //--------------------------------------------------
                // ページ差し替え
                //--------------------------------------------------
                this.m_pdfImageIF.ReplaceImage(pageIndex, i_imageSource, i_imageLength, convertFormat);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("SetImageResource"), null);
            }
        }

        /// <summary>
        /// 補正画像データをバイナリデータへ変換します。
        /// </summary>
        /// <param name="i_imageSource">補正した画像</param>
        /// <param name="i_imageFormat">補正画像のフォーマット</param>
        /// <param name="i_originalPageRotateAngle">処理前の回転角度</param>
        /// <param name="i_correctRotateAngle">補正時の回転角度</param>
        /// <returns>回転角度を考慮した画像バイナリ配列</returns>
        public byte[] ConvertReplaceImage(
            byte[] i_imageSource,
            DtImageFormat i_imageFormat,
            int i_originalPageRotateAngle,
            int i_correctRotateAngle)
        {
            byte[] destImage = null;
            try
            {
                // Logs the fixed text "i_imageSource" in place of the byte array, and the end
                // record likewise logs "destImage", so image data stays out of the log.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertReplaceImage"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    "i_imageSource", i_imageFormat, i_originalPageRotateAngle, i_correctRotateAngle);

                // Net rotation to bake into the pixels. With original 90 and correction 0,
                // (360-90)%360 gives 270; with original 0 and correction 90, 450%360 gives 90;
                // with original 270 and correction 90, it gives 180. With both angles in 0–270,
                // the inner value stays between 90 and 630, so the result is 0..359.
                int replaceRotateAngle = (360 - (i_originalPageRotateAngle - i_correctRotateAngle)) % 360;

                DtImageFormat convertFormat = DtImageFormat.Null;
                // Same compression mapping as in SetImageResource; the chosen format decides which
                // encoder convertImageFormat uses.
                switch (this.m_imageCompressFormat)
                {
                    case DtImageCompressionFormat.Lossless:
                        convertFormat = DtImageFormat.Bitmap;
                        break;
                    case DtImageCompressionFormat.Lossy:
                        convertFormat = DtImageFormat.Jpeg;
                        break;
                    case DtImageCompressionFormat.None:
                    default:
                        convertFormat = i_imageFormat;
                        break;
                }

                // Throws ArgumentException through convertImageData when the input is not BMP,
                // JPEG or TIFF; the finally block still logs the end record.
                destImage = convertImageData(i_imageSource, replaceRotateAngle, convertFormat);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ConvertReplaceImage"),
                    "Return = {0}", "destImage");
            }
            return destImage;
        }

        /// <summary>
        /// バックアップページを作成する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>バックアップページのページインデックス</returns>
        /// <seealso cref="DocumentModel.ImageModel.IDtImageSource.BackupImage" />
        public int BackupImage(int i_pageIndex)
        {
            int backupPageIndex = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("BackupImage"), "Argument1 = {0}", i_pageIndex);

                // The index of the backup copy comes from the interface; 0 appears in the end log
                // only if this call throws.
                backupPageIndex = m_pdfImageIF.CreateBackupPage(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("BackupImage"), "Return = {0}", backupPageIndex);
            }

            return backupPageIndex;
        }

        /// <summary>
        /// ページを置き換える。
        /// </summary>
        /// <param name="i_pageIndex">置き換え先ページインデックス</param>
        /// <param name="i_replacePageNumber">置き換え元ページ番号</param>
        /// <seealso cref="DocumentModel.ImageModel.IDtImageSource.ReplacePage" />
        public void ReplacePage(int i_pageIndex, int i_replacePageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ReplacePage"), "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex, i_replacePageNumber);

                // Arguments are forwarded in the same order. The target is a page index while the
                // source is a page number, so callers must not swap the two kinds of value.
                m_pdfImageIF.ReplacePage(i_pageIndex, i_replacePageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("ReplacePage"), null);
            }
        }

        /// <summary>
        /// 画像ページを文書から削除します。
        /// </summary>
        /// <param name="i_pageNumber">画像ページのページ番号。</param>
        /// <seealso cref="DocumentModel.ImageModel.IDtImageSource.DeleteImage"/>
        public void DeleteImage(int i_pageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("DeleteImage"), "Argument1 = {0}", i_pageNumber);

                // Takes a page number, unlike BackupImage, which takes an index.
                m_pdfImageIF.TruncatePage(i_pageNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("DeleteImage"), null);
            }
        }

        /// <summary>
        /// 指定ページが補正対象となるページかを判定する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>
        /// 補正対象であればtrue,そうでなければfalse
        /// </returns>
        /// <seealso cref="DocumentModel.ImageModel.IDtImageSource.IsCorrectable"/>
        public bool IsCorrectable(int i_pageIndex)
        {
            // Defaults to true, but this default is seen only in the end log when the call throws;
            // the exception still reaches the caller.
            bool correctable = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("IsCorrectable"), "Argument1 = {0}", i_pageIndex);

                correctable = m_pdfImageIF.IsCorrectable(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("IsCorrectable"), "Return = {0}", correctable);
            }
            return correctable;
        }

        /// <summary>
        /// 画像圧縮フォーマットを設定します。
        /// </summary>
        /// <param name="i_format">圧縮フォーマット</param>
        /// <seealso cref="DocumentModel.ImageModel.IDtImageSource.SetImageCompressionFormat"/>
        public void SetImageCompressionFormat(DtImageCompressionFormat i_format)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("SetImageCompressionFormat"), "Argument1 = {0}", i_format);

                // Affects only later calls to SetImageResource and ConvertReplaceImage; images
                // already stored keep their format.
                m_imageCompressFormat = i_format;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName("SetImageCompressionFormat"), null);
            }
        }

        /// <summary>
        /// 指定された画像を指定された形式に変換します
        /// </summary>
        /// <param name="i_imageSource">変換したい画像バイナリ配列</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <param name="i_destinationFormat">変換後の画像形式</param>
        /// <returns>画像バイナリ配列</returns>
        private static byte[] convertImageFormat(
            byte[] i_imageSource, 
            int i_rotateAngle, 
            DtImageFormat i_destinationFormat)
        {
            byte[] image = null;
            // Picks the encoder by destination format and rotates in the same call. JPEG uses
            // quality 90 from IMAGE_QUALITY_FACTOR, plain TIFF uses RLE compression, and
            // TiffCCITTFaxG3 uses CCITT G3 compression.
            switch (i_destinationFormat)
            {
                case DtImageFormat.Jpeg:
                    image = CDtImageConvert.ConvertToJPEG(
                        i_imageSource,
                        IMAGE_QUALITY_FACTOR,
                        i_rotateAngle);
                    break;
                case DtImageFormat.Tiff:
                    image = CDtImageConvert.ConvertToTiff(
                        i_imageSource,
                        DtTiffCompressOption.Rle,
                        i_rotateAngle);
                    break;
                case DtImageFormat.TiffCCITTFaxG3:
                    image = CDtImageConvert.ConvertToTiff(
                        i_imageSource,
                        DtTiffCompressOption.Ccitt3,        // 画像補正で出力されるモノクロ画像をモノクロ2階調(CCITT Fax G3)のTIFFに変換
                        i_rotateAngle);
                    break;
                // Null and any unlisted format fall back to Bitmap, so every destination value
                // produces encoded data.
                case DtImageFormat.Null:
                case DtImageFormat.Bitmap:
                default:
                    image = CDtImageConvert.ConvertToBitmap(
                        i_imageSource,
                        i_rotateAngle);
                    break;
            }

            return image;
        }

        /// <summary>
        /// PDF形式が対応している画像形式へ変換
        /// </summary>
        /// <param name="i_imageSource">変換対象の画像バイナリ配列</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <param name="i_currentPDFImageFormat">変換後の画像形式</param>
        /// <returns>変換した画像バイナリ配列</returns>
        private static byte[] convertImageData(
            byte[] i_imageSource, 
            int i_rotateAngle, 
            DtImageFormat i_currentPDFImageFormat)
        {
            // 入力画像のフォーマット確認
            DtImageFormat imageFormat = getImageFormat(i_imageSource);

            // The detected format only acts as a gate and is not passed on; the output format
            // depends solely on i_currentPDFImageFormat. For example, a JPEG input with a Bitmap
            // destination is re-encoded as a bitmap.
            switch (imageFormat)
            {
                case DtImageFormat.Bitmap:
                case DtImageFormat.Jpeg:
                case DtImageFormat.Tiff:
                    break;
                // Null here covers images that GDI+ can decode but that are not BMP, JPEG or TIFF,
                // such as PNG or GIF.
                case DtImageFormat.Null:
                default:
                    // データタイプがImageBitmap、Tiff、Jpgのいずれの場合以外
                    throw new ArgumentException("PDFImageDataでサポートしていない形式のデータです", "i_imageSource");
            }

            return convertImageFormat(i_imageSource, i_rotateAngle, i_currentPDFImageFormat);
        }

        /// <summary>
        /// 画像バイナリデータから画像フォーマットを取得する
        /// </summary>
        /// <param name="i_imageData">判定する画像バイナリ配列</param>
        /// <returns>判定結果</returns>
        private static DtImageFormat getImageFormat(byte[] i_imageData)
        {
            DtImageFormat imageFormat = DtImageFormat.Null;

            // The stream wraps the caller's array without copying it, and both the stream and the
            // Image are disposed before returning. Image.FromStream runs with embedded colour
            // management and image-data validation turned off. Bytes that GDI+ cannot decode throw
            // ArgumentException here rather than returning Null.
            using (MemoryStream stream = new MemoryStream(i_imageData, 0, i_imageData.Length, true, true))
            using (Image image = Image.FromStream(stream, false, false))
            {
                // RawFormat is the encoded file format, not the pixel format, and each comparison
                // is made with Equals against the GDI+ ImageFormat constants.
                ImageFormat format = image.RawFormat;
                if (format.Equals(ImageFormat.Bmp))
                {
                    imageFormat = DtImageFormat.Bitmap;
                }
                else if (format.Equals(ImageFormat.Jpeg))
                {
                    imageFormat = DtImageFormat.Jpeg;
                }
                else if (format.Equals(ImageFormat.Tiff))
                {
                    imageFormat = DtImageFormat.Tiff;
                }
            }

            return imageFormat;
        }
    }
}
