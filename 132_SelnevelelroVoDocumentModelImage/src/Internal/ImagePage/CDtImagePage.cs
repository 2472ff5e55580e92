/*
 * Represents one image page by its page number and passes each request to a shared image source.
 * Reads convert the number to the source's current page index at call time, so the object stays
 * usable after the mapping changes. It also records which consecutive-skip corrections (Skew,
 * Orientation) have run on the page, and the last non-zero correction rotation. The page manager
 * creates and caches these objects by page number and updates the number through ReplacePageNumber
 * when pages are backed up or replaced.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageEdit;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage
{
    /// <summary>
    /// 画像ページ情報を保持する
    /// </summary>
    internal class CDtImagePage
    {
        /// <summary>
        /// Prefix for log entries; unlike the correction class it has no trailing dot, so each call
        /// appends one.
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtImagePage";
        /// <summary>
        /// Mask of the correction bits that SetCorrectedMethod and RestoreCorrectedMethod keep; all
        /// other bits are dropped before storing.
        /// </summary>
        private const DtCorrectMethod CONDRCUTIVE_SKIP_CORRECT = DtCorrectMethod.Skew | DtCorrectMethod.Orientation;

		#region フィールド
        /// <summary>
        /// Shared with the page manager and other page objects; this class never replaces it.
        /// </summary>
        private readonly Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource.IDtImageSource m_imageSource;
        /// <summary>
        /// Not readonly because ReplacePageNumber changes it.
        /// </summary>
        private int m_pageNumber;
		#endregion フィールド

		#region プロパティ
        /// <summary>
        /// Holds only bits inside CONDRCUTIVE_SKIP_CORRECT: it starts at None and every setter
        /// masks its input.
        /// </summary>
        public DtCorrectMethod ExecutedConsecutiveSkipCorrect { get; private set; }
        /// <summary>
        /// Keeps the last non-zero rotation given to SetCorrectedMethod; zero never overwrites it.
        /// </summary>
        public int CorrectRotatedOrientaion { get; private set; }
		#endregion プロパティ

        /// <summary>
        /// Private so a page always has a source and a page number.
        /// </summary>
        private CDtImagePage()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_imageSource">画像情報が取得できるクラスのインスタンス</param>
        /// <param name="i_pageNumber">CDtImagePageのページ番号</param>
        public CDtImagePage(Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource.IDtImageSource i_imageSource, int i_pageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_imageSource,
                    i_pageNumber);

                if (i_imageSource == null)
                {
                    throw new ArgumentNullException("i_imageSource");
                }
                
                // Zero is accepted; only negative numbers are rejected.
                if (i_pageNumber < 0)
                {
                    throw new ArgumentException("ページ番号には0以上を指定してください.", "i_pageNumber");
                }

                m_imageSource = i_imageSource;
                m_pageNumber = i_pageNumber;
                ExecutedConsecutiveSkipCorrect = DtCorrectMethod.None;
                CorrectRotatedOrientaion = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 画像ページをバイト配列で取得する
        /// </summary>
        /// <returns>画像ページをバイト配列で取得</returns>
        public byte[] GetImageResource()
        {
            byte[] image = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // The index is taken from the source at call time rather than stored, so it
                // follows any change in how the source maps numbers to indexes.
                int pageIndex = m_imageSource.ConvertToPageIndex(m_pageNumber);
                image = m_imageSource.GetImageResource(pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", image);
            }

            return image;
        }

        /// <summary>
        /// 指定された画像を変更対象画像に回転補正を加えた形に変換する
        /// </summary>
        /// <param name="i_sourceImage">変更対象画像</param>
        /// <param name="i_imageFormat">画像フォーマット</param>
        /// <param name="i_originalPageRotateAngle">回転前のページ回転角度 (-359..359)</param>
        /// <param name="i_correctRotateAngle">画像の回転角度 (-359..359)</param>
        /// <returns>変更後の画像</returns>
        public byte[] ConvertReplaceImage(byte[] i_sourceImage, DtImageFormat i_imageFormat, int i_originalPageRotateAngle, int i_correctRotateAngle)
        {
            byte[] destImage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    "i_sourceImage",
                    i_imageFormat,
                    i_originalPageRotateAngle,
                    i_correctRotateAngle);
                // Uses only the arguments and the source; this page's own number plays no part.
                destImage = m_imageSource.ConvertReplaceImage(i_sourceImage, i_imageFormat, i_originalPageRotateAngle, i_correctRotateAngle);
            }
            finally
            {
                // Logs a fixed label instead of the image bytes.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", "destImage");
            }
            return destImage;
        }

        /// <summary>
        /// 画像を設定する。
        /// </summary>
        /// <param name="i_pageImage">補正済み画像</param>
        /// <param name="i_imageLength">補正済み画像サイズ</param>
        /// <param name="i_imageFormat">画像形式</param>
        /// <param name="i_rotateAngle">回転角度。（0から359の値）</param>
        public void SetImageResource(IntPtr i_pageImage, int i_imageLength, DtImageFormat i_imageFormat, int i_rotateAngle)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_pageImage,
                    i_rotateAngle,
                    i_imageFormat,
                    i_rotateAngle);

                // Unlike the getters, this passes the page number directly instead of converting
                // it to an index.
                m_imageSource.SetImageResource(m_pageNumber, i_pageImage, i_imageLength, i_imageFormat, i_rotateAngle);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ページ番号を差し替える
        /// </summary>
        /// <param name="i_pageNumber">変更後ページ番号</param>
        public void ReplacePageNumber(int i_pageNumber)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Only the number changes; the correction flags and rotation stay with this
                // object, and the manager re-keys its cache to match.
                m_pageNumber = i_pageNumber;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// 画像の回転角度
        /// </summary>
        /// <returns></returns>
        /// <remarks>（0から359の値）</remarks>
        public int GetImageRotate()
        {
            int rotate = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                int pageIndex = m_imageSource.ConvertToPageIndex(m_pageNumber);
                rotate = m_imageSource.GetImageRotate(pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", rotate);
            }
            return rotate;
        }

        /// <summary>
        /// 画像の形式（TIFF or JPEG）
        /// </summary>
        /// <returns>画像の形式</returns>
        public DtImageFormat GetImageFormat()
        {
            // Starts at the enum's zero value, which is what the finally block logs if the source
            // call throws.
            DtImageFormat format = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                int pageIndex = m_imageSource.ConvertToPageIndex(m_pageNumber);
                format = m_imageSource.GetImageFormat(pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", format);
            }
            return format;
        }

        /// <summary>
        /// 画像の解像度
        /// </summary>
        /// <returns>画像の解像度</returns>
        public CDtImageResolution GetImageResolution()
        {
            CDtImageResolution resolution = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                int pageIndex = m_imageSource.ConvertToPageIndex(m_pageNumber);
                resolution = m_imageSource.GetImageResolution(pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", resolution);
            }
            return resolution;
        }

        /// <summary>
        /// 画像補正が実施可能かを返す
        /// </summary>
        /// <remarks>
        /// 補正対象画像が編集対象画像で、かつ編集Applet側へ転送済みの場合にtrueを返す
        /// </remarks>
        public bool IsCorrectable()
        {
            // The log shows true if the source call throws, because the exception propagates
            // before a value is returned.
            bool returnvalue = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                int pageIndex = m_imageSource.ConvertToPageIndex(m_pageNumber);
                returnvalue = m_imageSource.IsCorrectable(pageIndex);
            }
            catch (Exception e)
            {
                // Unlike the other getters, a failure here is logged as an error before it
                // propagates.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", returnvalue);
            }
            return returnvalue;
        }

        /// <summary>
        /// 補正済み情報を設定する
        /// </summary>
        /// <param name="i_corrected">補正済み情報</param>
        /// <remarks>連続補正対象情報以外のBitはクリアする</remarks>
        public void SetCorrectedMethod(DtCorrectMethod i_corrected)
        {
            // 連続補正対象外情報は0に上書きするため、行いたい補正情報は0で指定することを想定
            if ((i_corrected & ~CONDRCUTIVE_SKIP_CORRECT) != 0)
            {
                // Any bit outside the mask clears both Skew and Orientation and ignores the masked
                // bits: with Skew recorded, passing Skew together with any other method leaves
                // neither bit set.
                ExecutedConsecutiveSkipCorrect &= ~CONDRCUTIVE_SKIP_CORRECT;
                return;
            }
            // Otherwise the masked bits are added to the record: Skew and then Orientation give
            // Skew | Orientation, and a value with no bits leaves the record unchanged.
            ExecutedConsecutiveSkipCorrect |= i_corrected & CONDRCUTIVE_SKIP_CORRECT;
        }

        /// <summary>
        /// 補正済み情報と補正済みの回転角度を設定する
        /// </summary>
        /// <param name="i_corrected">補正済み情報</param>
        /// <param name="i_rotateOrientation">補正済みの回転角度</param>
        public void SetCorrectedMethod(DtCorrectMethod i_corrected, int i_rotateOrientation)
        {
            // The flags follow the same rules first, so a call that clears the flags can still
            // record a non-zero rotation.
            SetCorrectedMethod(i_corrected);

            // Zero keeps the earlier rotation, so this method cannot reset it to zero.
            if (i_rotateOrientation != 0)
            {
                this.CorrectRotatedOrientaion = i_rotateOrientation;
            }
        }

        /// <summary>
        /// 補正済み情報を指定して、状態を復唱する
        /// </summary>
        /// <param name="i_corrected">復唱したい補正状態</param>
        public void RestoreCorrectedMethod(DtCorrectMethod i_corrected)
        {
            // Replaces rather than merges, so bits recorded since then are lost; bits outside the
            // mask are dropped.
            ExecutedConsecutiveSkipCorrect = i_corrected & CONDRCUTIVE_SKIP_CORRECT;
        }
    }
}
