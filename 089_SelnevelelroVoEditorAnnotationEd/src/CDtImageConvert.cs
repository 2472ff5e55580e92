/*
 * Static helpers for the annotation editor that find an image file CPDFL can open and shrink
 * images to a size limit; every other method passes its arguments straight to the class of the
 * same name in Common.ImageLib. GetSupportedImageFile tries the original file first. Only if that
 * file is rejected does it ask CDtPDFModelCommon for a converted copy in the temporary folder, and
 * it checks that copy again. GetSupportedSizeImageFile takes the first file of the list
 * CDtPDFModelCommon returns. Both log entry and exit around their work; the class keeps no state
 * besides the class name used in log text, and its private constructor blocks outside instances.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Selnevel.elroVo.Common.ImageLib;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Integrate.Common;

    /// <summary>
    /// 画像ファイル変換用Utilityクラス
    /// </summary>
    public sealed class CDtImageConvert
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private static string s_Type = "CDtImageConvert";

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private CDtImageConvert()
        {
        }

        /// <summary>
        /// CPDFLで開くことが可能な画像ファイルの取得
        /// </summary>
        /// <param name="i_imageFile">画像ファイル</param>
        /// <param name="i_temporaryImageFolder">一時フォルダ</param>
        /// <returns>CPDFLで開くことが可能な画像ファイル</returns>
        public static string GetSupportedImageFile(string i_imageFile, string i_temporaryImageFolder)
        {
            // Stays null unless a file passes the check, so callers get null both when conversion
            // yields nothing and when the converted file is still rejected.
            string retImageFile = null;

            // The finally block writes the end log even when an argument check throws; in that
            // case the logged return value is null.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "i_imageFile: {0}, i_temporaryImageFolder: {1}", i_imageFile, i_temporaryImageFolder);

                // The checks run in order, so when both arguments are null only i_imageFile is
                // reported; each exception is logged before it is thrown.
                if (i_imageFile == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_imageFile");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                else if (i_temporaryImageFolder == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_temporaryImageFolder");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // CPDFLで開くことができる画像ファイルかを判定
                string imageFile = i_imageFile;
                // An accepted original is returned as it is, with no conversion and no use of the
                // temporary folder, although that folder must still be non-null to get past the
                // checks above.
                bool isSupportedImage = CDtUtility.CheckCPDFLSupportImage(i_imageFile);

                // Only a rejected original leads to a conversion; the converted path replaces
                // imageFile, so the later branch returns the copy rather than the input.
                if (!isSupportedImage)
                {
                    // 開くことができない画像ファイルの場合、変換した画像ファイルを取得して再判定する
                    imageFile = CDtPDFModelCommon.GetConvertedImageFile(i_imageFile, i_temporaryImageFolder);
                    // A null or empty conversion result skips the second check, leaving
                    // isSupportedImage false and the method returning null.
                    if (!string.IsNullOrEmpty(imageFile))
                    {
                        // The converted file is checked again rather than assumed to be openable
                        // just because a conversion produced it.
                        isSupportedImage = CDtUtility.CheckCPDFLSupportImage(imageFile);
                    }
                }

                // Trace: a.xyz is rejected, conversion yields b.png, b.png passes the recheck, so
                // b.png is returned; had b.png failed, null would be returned instead.
                if (isSupportedImage)
                {
                    retImageFile = imageFile;
                }
            }
            finally
            {
                // Logs the final value, which is null on every failure path, thrown argument
                // errors included.
                CDtDefines.LOGGER.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "return = {0}", retImageFile);
            }

            return retImageFile;
        }

        /// <summary>
        /// CPDFLで開くことが可能な最大画像サイズ以下の画像ファイルを取得する
        /// </summary>
        /// <param name="i_imageFile">i_imageFile</param>
        /// <param name="i_temporaryImageFolder">i_temporaryImageFolder</param>
        /// <param name="i_maxImageSize">画像ファイルの最大サイズ</param>
        /// <returns>変換した画像ファイル。CPDFLで開くことが可能な最大画像サイズまで縮小した画像</returns>
        public static string GetSupportedSizeImageFile(string i_imageFile, string i_temporaryImageFolder, System.Windows.Size i_maxImageSize)
        {
            // Null when no file comes back; this method does no argument checks of its own, so
            // null inputs reach CDtPDFModelCommon unchanged.
            string retFile = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "i_imageFile: {0}, i_temporaryImageFolder: {1}", i_imageFile, i_temporaryImageFolder);

                // Both boolean options are passed as false, and the requested maximum size is
                // handed through untouched.
                var imageFiles = CDtPDFModelCommon.GetSupportedSizeImageFile(i_imageFile, i_temporaryImageFolder, false, false, i_maxImageSize);

                // A null or empty list leaves the result null rather than throwing.
                if (imageFiles != null && 0 < imageFiles.Count)
                {
                    // Only the first file is used; any further entries in the list are ignored
                    // here.
                    retFile = imageFiles[0];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "return = {0}", retFile);
            }

            return retFile;
        }

        /// <summary>
        /// 指定されたイメージがインデックスカラー形式かどうかを取得する
        /// </summary>
        /// <param name="i_bitmapSource">変換済Bitmap</param>
        /// <returns>指定されたイメージがインデックスカラー形式かどうかを示す値。
        /// true：インデックスカラー形式
        /// false インデックスカラー形式以外</returns>
        public static bool IsIndexedPixelFormat(System.Windows.Media.Imaging.BitmapSource i_bitmapSource)
        {
            // Plain pass-through with no logging and no checks; any exception from the library
            // reaches the caller unchanged.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.IsIndexedPixelFormat(i_bitmapSource);
        }

        /// <summary>
        /// MemoryStream型画像データをBitmapSource形式に変換する
        /// </summary>
        /// <param name="i_imageStream">変換元MemoryStream画像</param>
        /// <param name="i_pageNo">ページ番号</param>
        /// <returns>BitmapSource形式に変換された画像</returns>
        public static System.Windows.Media.Imaging.BitmapSource GetBmpSourceForImageFile(Stream i_imageStream, int i_pageNo)
        {
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.GetBmpSourceForImageFile(i_imageStream, i_pageNo);
        }

        /// <summary>
        /// ビットマップストリーム２ビットマップイメージ変換/高精細
        /// </summary>
        /// <remarks>縮小においても1.5MB以下のストリームイメージに変換します</remarks>
        /// <param name="i_imageStream">ビットマップストリーム</param>
        /// <param name="i_reductionRate">縮小率</param>
        /// <returns>ビットマップイメージ</returns>
        public static BitmapImage MemoryStream2BitmapImage(Stream i_imageStream, int i_reductionRate)
        {
            // Fixes the rotation at Rotate0, so this overload behaves like the three-argument one
            // called with no rotation.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.MemoryStream2BitmapImage(i_imageStream, i_reductionRate, Rotation.Rotate0);
        }

        /// <summary>
        /// ビットマップストリーム２ビットマップイメージ変換/高精細
        /// </summary>
        /// <remarks>縮小においても1.5MB以下のストリームイメージに変換します</remarks>
        /// <param name="i_imageStream">ビットマップストリーム</param>
        /// <param name="i_reductionRate">縮小率</param>
        /// <param name="i_imageRotation">イメージの回転角</param>
        /// <returns>ビットマップイメージ</returns>
        public static BitmapImage MemoryStream2BitmapImage(Stream i_imageStream, int i_reductionRate, Rotation i_imageRotation)
        {
            // Forwards all three arguments as given; rotation handling is left entirely to the
            // library method.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.MemoryStream2BitmapImage(i_imageStream, i_reductionRate, i_imageRotation);
        }

        /// <summary>
        /// 画像ファイル→BitmapImage変換
        /// </summary>
        /// <param name="i_imageFileName">ファイル名（フルパス）</param>
        /// <returns>イメージコントロールで使用可能なビットマップイメージ</returns>
        /// <exception cref="CDtApplicationException">ファイルなどが無効な場合</exception>
        public static BitmapImage ImageFile2BitmapImage(string i_imageFileName)
        {
            // The single-argument form forwards to the matching library overload without adding a
            // rotation or reduction argument.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.ImageFile2BitmapImage(i_imageFileName);
        }

        /// <summary>
        /// 画像ファイル→BitmapImage変換
        /// </summary>
        /// <param name="i_imageFileName">ファイル名（フルパス）</param>
        /// <param name="i_imageRotation">イメージの回転角</param>
        /// <returns>イメージコントロールで使用可能なビットマップイメージ</returns>
        /// <exception cref="CDtApplicationException">ファイルなどが無効な場合</exception>
        public static BitmapImage ImageFile2BitmapImage(string i_imageFileName, Rotation i_imageRotation)
        {
            // Same as the one-argument form, but the caller's rotation is passed through.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.ImageFile2BitmapImage(i_imageFileName, i_imageRotation);
        }

        /// <summary>
        /// 画像ファイル→BitmapImage変換(高速版)
        /// </summary>
        /// <param name="imageFileName">ファイル名（フルパス）</param>
        /// <param name="reductionRate">縮小率</param>
        /// <returns>イメージコントロールで使用可能なビットマップイメージ</returns>
        /// <exception cref="CDtApplicationException">ファイルなどが無効な場合</exception>
        public static BitmapImage ImageFile2BitmapImage(string imageFileName, int reductionRate)
        {
            // This and the Rotation overload differ only in the second parameter type; a Rotation
            // value selects the other one, while an int, the literal 0 included, selects this one.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.ImageFile2BitmapImage(imageFileName, reductionRate);
        }

        /// <summary>
        /// 画像ファイル→BitmapSource変換
        /// </summary>
        /// <param name="i_imageFileName">ファイル名（フルパス）</param>
        /// <returns>イメージコントロールで使用可能なビットマップイメージ</returns>
        /// <exception cref="CDtApplicationException">ファイルなどが無効な場合</exception>
        public static BitmapSource ImageFile2BitmapSourceByBmpDecoder(string i_imageFileName)
        {
            // Uses the library's BMP-decoder path and returns a BitmapSource, not a BitmapImage
            // like the overloads above.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.ImageFile2BitmapSourceByBmpDecoder(i_imageFileName);
        }

        /// <summary>
        /// ビットマップをストリームへ保存
        /// </summary>
        /// <param name="i_imageBitmap">画像イメージ</param>
        /// <param name="i_imageSize">画像イメージのピクセルサイズ</param>
        /// <param name="i_imagePixelFormat">画像イメージのPixelFormat</param>
        /// <param name="i_streamFormat">出力するStreamのImageFormat</param>
        /// <param name="io_saveStream">出力先ストリーム</param>
        /// <returns>true=成功/false=失敗</returns>
        public static bool SaveBitmapToStream(Bitmap i_imageBitmap,
                                              System.Drawing.Size i_imageSize,
                                              PixelFormat i_imagePixelFormat,
                                              ImageFormat i_streamFormat,
                                              Stream io_saveStream)
        {
            // Returns the library's success flag unchanged; this wrapper neither logs nor catches
            // exceptions.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.SaveBitmapToStream(i_imageBitmap, i_imageSize, i_imagePixelFormat, i_streamFormat, io_saveStream);
        }

        /// <summary>
        /// BitmapSourceイメージをファイル出力（TIFF出力）をJpegEncoder経由で行う
        /// </summary>
        /// <param name="i_bitmapSource">出力するイメージ</param>
        /// <param name="i_targetFilePath">出力するファイルパス</param>
        /// <param name="i_scale">縮小率</param>
        public static void BitmapSource2TiffFile(System.Windows.Media.Imaging.BitmapSource i_bitmapSource, string i_targetFilePath, double i_scale)
        {
            // Returns nothing, so any failure can reach the caller here only as an exception
            // thrown by the library call.
            Selnevel.elroVo.Common.ImageLib.CDtImageConvert.BitmapSource2TiffFile(i_bitmapSource, i_targetFilePath, i_scale);
        }

        /// <summary>
        /// MemoryStream形式画像をJpgファイル出力
        /// </summary>
        /// <param name="szJpegFileName">ファイル名</param>
        /// <param name="mImage">MemoryStream型画像</param>
        /// <exception cref="CDtApplicationException">画像出力に失敗した場合</exception>
        public static void MemoryStream2JpegFile(string szJpegFileName, Stream mImage)
        {
            // Arguments go through in the same order, file name first and stream second.
            Selnevel.elroVo.Common.ImageLib.CDtImageConvert.MemoryStream2JpegFile(szJpegFileName, mImage);
        }

        /// <summary>
        /// MemoryStream型画像データをTiff形式で保存
        /// </summary>
        /// <param name="i_tiffFileName">保存ファイル名</param>
        /// <param name="i_imageStream">保存元画像MemeryStream</param>
        /// <returns>成功：true、失敗：false</returns>
        public static bool MemoryStream2TiffFile(string i_tiffFileName, Stream i_imageStream)
        {
            // Unlike the JPEG and bitmap writers beside it, this one returns the library's bool
            // result instead of being void.
            return Selnevel.elroVo.Common.ImageLib.CDtImageConvert.MemoryStream2TiffFile(i_tiffFileName, i_imageStream);
        }

        /// <summary>
        /// Bitmap形式画像をJbmファイル出力(Bmpファイル内にBMP40ヘッダフォーマットで出力)
        /// </summary>
        /// <param name="szBitmapFileName">ファイル名</param>
        /// <param name="mImage">MemoryStream型画像</param>
        /// <exception cref="CDtApplicationException">画像出力に失敗した場合</exception>
        public static void MemoryStream2BitmapFile(string szBitmapFileName, Stream mImage)
        {
            // The stream parameter is typed Stream, so any Stream subtype compiles here, not only
            // MemoryStream.
            Selnevel.elroVo.Common.ImageLib.CDtImageConvert.MemoryStream2BitmapFile(szBitmapFileName, mImage);
        }
    }
}
