/*
 * Converts and inspects raster images with both WPF imaging (decoders, BitmapImage, encoders) and
 * GDI+ (System.Drawing.Bitmap and its codecs). Public static entry points log start and end
 * through CDtDefines.Logger, check their arguments and hand the work to private helpers. The
 * byte-array conversions to BMP, JPEG and TIFF first apply a 90, 180 or 270 degree rotation. For
 * JPEG and TIFF, palettized sources go to a WPF encoder and other sources to a GDI+ codec. The
 * file-based paths open a CDtImageViewer with InitializeOperation and read zero-based pages
 * through getBmpSourceForImageFile, which redraws indexed pages into Bgra32 unless they are
 * black-and-white or 8-bit gray. Defining CODE_ANALYSIS keeps the SuppressMessage attributes,
 * which depend on that symbol, attached to the methods.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics.CodeAnalysis;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Selnevel.elroVo.Common.ImageLib
{
    /// <summary>
    /// 画像変換クラス
    /// </summary>
    public sealed class CDtImageConvert
    {
        #region ■静的宣言

        /// <summary>
        /// Class-name prefix joined to the method name in every Logger start and end call, so each
        /// log entry names this class and the method.
        /// </summary>
        private static string s_Type = "CDtImageConvert";

        #endregion

        #region ■コンストラクタ

        /// <summary>
        /// インスタンスの生成を禁止します。
        /// </summary>
        private CDtImageConvert()
        {
        }

        #endregion

        #region ■ publicメソッド ■

        #region IsPngImage

        /// <summary>
        ///  オブジェクトが PNG 画像であるかを判定する。
        /// </summary>
        /// <param name="i_testStream">判定する対象のオブジェクト</param>
        /// <returns>PNG画像かどうか</returns>
        //---------------------------------------------------
        // IsPngImage
        //---------------------------------------------------
        public static bool IsPngImage(Stream i_testStream)
        {
            // Starts false, so every decode failure that the catch clauses below swallow ends as a
            // false result. The finally block logs whatever value it holds when the method exits.
            bool isPNG = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "imageStream: {0}", new object[] { i_testStream });

                // Because ArgumentNullException derives from ArgumentException, this throw is
                // caught by the catch (ArgumentException) clause below. A null stream therefore
                // logs a warning and returns false instead of reaching the caller as an exception.
                if (i_testStream == null)
                {
                    var ex = new ArgumentNullException("i_testStream");
                    CDtDefines.Logger.LogWarning("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // Rewinds so the decoder reads the PNG signature from the first byte. A stream
                // that cannot seek throws NotSupportedException here, and the catch below turns
                // that into false.
                i_testStream.Seek(0, SeekOrigin.Begin);
                // Constructing the PNG decoder parses the header. Data that is not PNG raises
                // FileFormatException or NotSupportedException, and both end as false.
                // BitmapCacheOption.None is enough, because only the codec information is read
                // afterwards.
                BitmapDecoder decoder = new PngBitmapDecoder(i_testStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                // FileExtensions is a comma-separated list of extensions with leading dots.
                // Upper-casing it allows an exact comparison with the upper-cased extension of the
                // file below.
                string extension = decoder.CodecInfo.FileExtensions.ToUpperInvariant();

                FileStream stream = i_testStream as FileStream;
                // Only a named FileStream gets the extra extension check, so both the content and
                // the file name must agree. Example: PNG data in photo.png gives true, while the
                // same PNG data saved as photo.dat gives false.
                if (stream != null && !string.IsNullOrEmpty(stream.Name))
                {
                    FileInfo info = new FileInfo(stream.Name);
                    string fileExtention = info.Extension.ToUpperInvariant();
                    foreach (var type in extension.Split(','))
                    {
                        // Each pass overwrites isPNG, so the loop stops at the first match. If no
                        // entry matches, the last comparison leaves the flag false.
                        isPNG = type.Equals(fileExtention);
                        if (isPNG)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Memory streams and other non-file streams are judged by content alone.
                    // Reaching this line means the PNG decoder accepted the data.
                    isPNG = true;
                }

            }
            catch (FileFormatException) { }
            catch (NotSupportedException) { }
            catch (ArgumentException) { }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "return = {0}", new object[] { isPNG });
            }
            
            return isPNG;
        }
        #endregion 図形の判定(PNG)

        #region IsGifImage

        /// <summary>
        ///  オブジェクトが GIF 画像であるかを判定する。
        /// </summary>
        /// <param name="i_testStream">判定する対象のオブジェクト</param>
        /// <returns>GIF画像かどうか</returns>
        //---------------------------------------------------
        // IsGifImage
        //---------------------------------------------------
        public static bool IsGifImage(Stream i_testStream)
        {
            // Starts false, so any decode failure swallowed below, or a name mismatch, reports the
            // stream as not GIF.
            bool isGif = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "imageStream: {0}", new object[] { i_testStream });

                // As in IsPngImage, this ArgumentNullException is caught by the ArgumentException
                // clause, so a null stream yields false after a warning is logged.
                if (i_testStream == null)
                {
                    var ex = new ArgumentNullException("i_testStream");
                    CDtDefines.Logger.LogWarning("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // Rewinds before decoding. MemoryStream2TiffFile calls this method on a stream
                // that a GDI+ Bitmap is still reading, and it relies on the rewind to read the
                // data from the start.
                i_testStream.Seek(0, SeekOrigin.Begin);
                // The GIF decoder rejects non-GIF data with an exception that the catch clauses
                // turn into false. Only the header is needed to read CodecInfo.
                BitmapDecoder decoder = new GifBitmapDecoder(i_testStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                string extension = decoder.CodecInfo.FileExtensions.ToUpperInvariant();

                FileStream stream = i_testStream as FileStream;
                // A FileStream with a name must also carry one of the GIF codec's extensions,
                // compared in upper case. Any other stream type passes on content alone.
                if (stream != null && !string.IsNullOrEmpty(stream.Name))
                {
                    FileInfo info = new FileInfo(stream.Name);
                    string fileExtention = info.Extension.ToUpperInvariant();
                    foreach (var type in extension.Split(','))
                    {
                        // The flag is overwritten on each pass and the loop breaks on the first
                        // match, so a later non-matching entry cannot clear it.
                        isGif = type.Equals(fileExtention);
                        if (isGif)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    isGif = true;
                }

            }
            catch (FileFormatException) { }
            catch (NotSupportedException) { }
            catch (ArgumentException) { }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "return = {0}", new object[] { isGif });
            }
            
            return isGif;
        }
        #endregion

        #region 単色カラーイメージの判定
        /// <summary>
        /// 単色カラーイメージであるかの判定
        /// </summary>
        /// <param name="i_bitmapSource">判定を行うBitmapSource</param>
        /// <returns>単色ならtrue, 単色でなければfalse</returns>
        public static bool IsMonochromeImage(BitmapSource i_bitmapSource)
        {
            // Stays false for a null source and for any format other than BlackWhite or a
            // palettized Indexed1 image.
            bool isMono = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "i_bitmapSource: {0}", new object[] { i_bitmapSource });

                if (i_bitmapSource != null)
                {
                    // BlackWhite stores one bit per pixel with fixed black and white, so it needs
                    // no palette check.
                    if (i_bitmapSource.Format == PixelFormats.BlackWhite)
                    {
                        isMono = true;
                    }
                    else if (i_bitmapSource.Format == PixelFormats.Indexed1 && i_bitmapSource.Palette != null)
                    {
                        // 白黒であることを確認
                        bool hasBlack = false;
                        bool hasWhite = false;
                        // Scans every palette entry with Color.Equals, which includes alpha, so
                        // only opaque black and opaque white set the flags. Example: palette
                        // {Black, White} gives true, {Black, Red} gives false, and {Black, Black}
                        // also gives false.
                        foreach (var color in i_bitmapSource.Palette.Colors)
                        {
                            if (color.Equals(Colors.Black))
                            {
                                hasBlack = true;
                            }
                            else if (color.Equals(Colors.White))
                            {
                                hasWhite = true;
                            }
                        }

                        // 黒白だったら単色
                        isMono = hasBlack && hasWhite;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "return = {0}", new object[] { isMono });
            }

            return isMono;
        }
        #endregion

        #region 8bppグレイスケールイメージの判定
        /// <summary>
        /// 8bppグレイスケールイメージであるかの判定
        /// </summary>
        /// <param name="i_bitmapSource">判定を行うBitmapSource</param>
        /// <returns>8bppグレイならtrue, 8bppグレイでなければfalse</returns>
        public static bool Is8BppGrayImage(BitmapSource i_bitmapSource)
        {
            // Stays false for a null source and for every format other than Gray8 or a palettized
            // Indexed8 image.
            bool is8BppGrayImage = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "i_bitmapSource: {0}", new object[] { i_bitmapSource });

                if (i_bitmapSource != null)
                {
                    // Gray8 is 8-bit gray by definition, so no palette is consulted.
                    if (i_bitmapSource.Format == PixelFormats.Gray8)
                    {
                        is8BppGrayImage = true;
                    }
                    else if (i_bitmapSource.Format == PixelFormats.Indexed8 && i_bitmapSource.Palette != null)
                    {
                        // グレイスケールであることを確認
                        var gray = true;
                        // Any entry whose R, G and B are not all equal marks the palette as not
                        // gray. The loop does not break, but the flag can only go from true to
                        // false. Example: (128,128,128) keeps it gray, while (128,128,129) clears
                        // it. An empty colour list leaves gray true.
                        foreach (var color in i_bitmapSource.Palette.Colors)
                        {
                            if ((color.R != color.G) || (color.R != color.B) || (color.G != color.B))
                            {
                                gray = false;
                            }
                        }

                        // グレイスケールだったら8bppグレイスケールイメージ
                        if (gray)
                        {
                            is8BppGrayImage = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "return = {0}", new object[] { is8BppGrayImage });
            }

            return is8BppGrayImage;
        }
        #endregion

        #region BitmapImageクラスの生成

        /// <summary>
        /// BitmapImageを作成します。
        /// </summary>
        /// <param name="i_imageStream">図形ファイルのストリーム</param>
        /// <param name="i_reductionRate">縮小率</param>
        /// <returns>生成したBitmapImage</returns>
        public static BitmapImage MemoryStream2BitmapImage(Stream i_imageStream, int i_reductionRate)
        {
            // Delegates with Rotation.Rotate0, so the image is only scaled.
            return MemoryStream2BitmapImage(i_imageStream, i_reductionRate, Rotation.Rotate0);
        }

        /// <summary>
        /// BitmapImageを作成します。
        /// </summary>
        /// <param name="i_imageStream">図形ファイルのストリーム</param>
        /// <param name="i_reductionRate">縮小率</param>
        /// <param name="i_imageRotation">回転</param>
        /// <returns>生成したBitmapImage</returns>
        public static BitmapImage MemoryStream2BitmapImage(Stream i_imageStream, int i_reductionRate, Rotation i_imageRotation)
        {
            // Null is rejected before anything is read. This method writes no log entries.
            if (i_imageStream == null)
            {
                throw new ArgumentNullException("i_imageStream");
            }

            BitmapImage bitmapImage;

            // A rate of exactly 100 skips the size probe and decodes once, starting from the
            // stream's current position. Every other rate, including values above 100, goes
            // through the probe and rewind below.
            if (i_reductionRate == 100)
            {
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes all pixels during EndInit. The returned image therefore no longer
                // reads the stream, and the caller may close it afterwards, as both
                // ImageFile2BitmapImage overloads do.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = i_imageStream;
                bitmapImage.Rotation = i_imageRotation;
                bitmapImage.EndInit();
            }
            else
            {
                // This first BitmapImage exists only to learn the original pixel size. It uses
                // CacheOption.None and is dropped once PixelWidth and PixelHeight have been read.
                BitmapImage bitmapImage2 = new BitmapImage();
                bitmapImage2.BeginInit();
                bitmapImage2.CacheOption = BitmapCacheOption.None;
                bitmapImage2.StreamSource = i_imageStream;
                bitmapImage2.EndInit();
                // Integer arithmetic truncates after multiplying. Example: a 2000×1333 image at
                // rate 50 gives 1000×666, and at rate 33 gives 660×439.
                int width = (bitmapImage2.PixelWidth * i_reductionRate) / 100;
                int height = (bitmapImage2.PixelHeight * i_reductionRate) / 100;
                // Rewinds because the probe decode has already read from the stream. The image
                // must therefore start at offset 0 of a seekable stream for this path to work.
                i_imageStream.Seek(0, SeekOrigin.Begin);

                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // Both decode dimensions are set, so the decoder produces exactly width×height.
                // Because the same rate drives both axes, the aspect ratio is kept apart from
                // truncation.
                bitmapImage.DecodePixelWidth = width;
                bitmapImage.DecodePixelHeight = height;
                bitmapImage.StreamSource = i_imageStream;
                // With Rotate90 or Rotate270, the resulting PixelWidth and PixelHeight are swapped
                // relative to the decoded size.
                bitmapImage.Rotation = i_imageRotation;
                bitmapImage.EndInit();
            }
            
            return bitmapImage;
        }

        /// <summary>
        /// BitmapImage を作成します。
        /// </summary>
        /// <param name="i_imageFileName">ファイル名</param>
        /// <returns>生成したBitmapImage</returns>
        public static BitmapImage ImageFile2BitmapImage(string i_imageFileName)
        {
            // Delegates with Rotation.Rotate0.
            return ImageFile2BitmapImage(i_imageFileName, Rotation.Rotate0);
        }

        /// <summary>
        /// BitmapImage を作成します。
        /// </summary>
        /// <param name="i_imageFileName">ファイル名</param>
        /// <param name="i_imageRotation">回転</param>
        /// <returns>生成したBitmapImage</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static BitmapImage ImageFile2BitmapImage(string i_imageFileName, Rotation i_imageRotation)
        {
            // Stays null if opening or decoding fails. The catch returns null explicitly, and the
            // finally logs whatever was built.
            BitmapImage bitmapImage = null;
            Stream stream = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                // Opened read-only. FileMode.Open throws when the file is missing, and that
                // exception lands in the catch below and becomes a null return.
                stream = new FileStream(i_imageFileName, FileMode.Open, FileAccess.Read);
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // OnLoad is what lets the finally block close the file right after EndInit,
                // because the pixels are already decoded into memory.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.Rotation = i_imageRotation;
                bitmapImage.EndInit();
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file, a locked file or undecodable data, is
                // logged only as a warning and reported as null, so callers must check the result.
                // The finally block still closes the stream.
                CDtDefines.Logger.LogWarning(ex.ToString());
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "BitmapImage: {0}", bitmapImage);
            }

            return bitmapImage;
        }

        /// <summary>
        /// BitmapImage を作成します。
        /// </summary>
        /// <param name="imageFileName">ファイル名</param>
        /// <param name="reductionRate">縮小率</param>
        /// <returns>生成したBitmapImage</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static BitmapImage ImageFile2BitmapImage(string imageFileName, int reductionRate)
        {
            // Stays null on any failure. The catch returns null and the finally logs the value.
            BitmapImage bitmapImage = null;
            Stream stream = null;

            try
            {
                // Only the file-name part of the path is logged. A null or empty name is logged as
                // it is, so building the FileInfo cannot throw here.
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "ImageFileName: {0}, ReductionRate: {1}", ((string.IsNullOrEmpty(imageFileName))? imageFileName : new FileInfo(imageFileName).Name), reductionRate);
                stream = new FileStream(imageFileName, FileMode.Open, FileAccess.Read);
                // A freshly opened FileStream sits at position 0, so both the full-size path and
                // the reduced path of MemoryStream2BitmapImage decode from the start. The OnLoad
                // cache used there allows the finally below to close the file.
                bitmapImage = MemoryStream2BitmapImage(stream, reductionRate);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogWarning(ex.ToString());
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "BitmapImage: {0}", bitmapImage);
            }

            return bitmapImage;
        }
        #endregion

        #region MemoryStream2JpegFile
        
        /// <summary>
        ///  メモリイメージストリームからファイルへJpeg形式で変換格納を行います。フォーマット変換します。
        /// </summary>
        /// <param name="szJpegFileName">Jpeg画像格納ファイル(パスを含む)</param>
        /// <param name="mImage">保存イメージストリーム</param>
        //---------------------------------------------------
        // MemoryStream2JpegFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void MemoryStream2JpegFile(string szJpegFileName, Stream mImage)
        {

            // Set only in the catch, so the finally knows whether to remove the output file.
            bool hasError = false;
            // The output file is created or truncated before the try. A failure to create it
            // therefore propagates without the error log entry or the deletion below.
            FileStream jpegstream = new FileStream(szJpegFileName, FileMode.Create);
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "JpegFileName: {0}, Stream: {1}", ((string.IsNullOrEmpty(szJpegFileName)) ? szJpegFileName : new FileInfo(szJpegFileName).Name), mImage);

                // No CacheOption is set and mImage is not rewound, so decoding starts at the
                // stream's current position.
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = mImage;
                bitmapImage.EndInit();

                JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                jpegEncoder.FlipHorizontal = false;
                jpegEncoder.FlipVertical = false;
                // Encodes at the highest JPEG quality with no flip and no rotation, so the frame
                // is written as it was decoded.
                jpegEncoder.QualityLevel = 100;
                jpegEncoder.Rotation = Rotation.Rotate0;
                jpegEncoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                jpegEncoder.Save(jpegstream);

            }
            catch (Exception ex)
            {
                // The exception is logged here and rethrown unchanged after the finally has closed
                // and deleted the file.
                hasError = true;
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Closes the file before any deletion, because File.Delete cannot remove a file
                // that this FileStream still holds open.
                jpegstream.Close();

                // エラーが起きていたら作成していたファイルを削除する
                if (hasError)
                {
                    // Removes the partial or empty output so a failed conversion leaves no file
                    // behind. The original exception continues once this finally completes.
                    File.Delete(szJpegFileName);
                }
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
            
        }
        #endregion

        #region MemoryStream2TiffFile

        /// <summary>
        ///  メモリイメージストリームからファイルへTiff形式で変換格納を行います。フォーマット変換します。
        /// </summary>
        /// <param name="i_tiffFileName">Tiff画像格納ファイル(パスを含む)</param>
        /// <param name="i_imageStream">保存イメージストリーム</param>
        //---------------------------------------------------
        // MemoryStream2TiffFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static bool MemoryStream2TiffFile(string i_tiffFileName, Stream i_imageStream)
        {
            // Becomes true only when SaveBitmapToStream returns. Because that method either
            // returns true or throws, false at the finally means an exception is on its way out.
            bool isSuccess = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "TiffFileName: {0}, Stream: {1}", ((string.IsNullOrEmpty(i_tiffFileName)) ? i_tiffFileName : new FileInfo(i_tiffFileName).Name), i_imageStream);

                // 引数チェック
                if (i_imageStream == null)
                {
                    // Thrown inside the try, so the finally below still runs its deletion step for
                    // i_tiffFileName even though nothing was written.
                    var ex = new ArgumentNullException("i_imageStream");
                    CDtDefines.Logger.LogWarning("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // Seek位置を先頭に戻す
                i_imageStream.Seek(0, SeekOrigin.Begin);

                // 指定のイメージストリームからBitmapオブジェクトを生成する
                using (Bitmap imageBitmap = new Bitmap(i_imageStream))
                {
                    // Starts from the decoded pixel format. SaveBitmapToStream maps indexed and
                    // other unsupported formats to Format32bppArgb in any case.
                    PixelFormat imagePixelFormat = imageBitmap.PixelFormat;
                    // IsGifImage rewinds and reads this same stream while imageBitmap still uses
                    // it. Any GIF, whether from a file with a GIF extension or from a non-file
                    // stream, is drawn as 32-bit ARGB.
                    if (CDtImageConvert.IsGifImage(i_imageStream))
                    {
                        // インデックスフォーマットのGIFをTiff変換するとIndexedのデータになるので
                        // Windowsで存在するピクセルフォーマットに変換する
                        imagePixelFormat = PixelFormat.Format32bppArgb;
                    }

                    // FileMode.Create truncates an existing target. The file is closed by the
                    // using block before the finally decides whether to delete it.
                    using (FileStream saveStream = new FileStream(i_tiffFileName, FileMode.Create))
                    {
                        // 変換元画像の状態をそのままTiffで保存する
                        isSuccess = CDtImageConvert.SaveBitmapToStream(imageBitmap, imageBitmap.Size, imagePixelFormat, ImageFormat.Tiff, saveStream);
                    }
                }
            }
            finally
            {
                // Runs after both failure and exception, so any partial TIFF is deleted.
                // File.Delete does nothing when the file was never created, for example after the
                // null-stream check.
                if (!isSuccess)
                {
                    try
                    {
                        File.Delete(i_tiffFileName);
                    }
                    catch (IOException e)
                    {
                        // An IOException while deleting, such as a file still in use, is logged
                        // and swallowed so that it does not replace the exception already
                        // propagating. Other exception types from File.Delete are not caught here.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isSuccess);
            }

            return isSuccess;
        }
        #endregion

        #region MemoryStream2BitmapFile

        /// <summary>
        ///  メモリイメージストリームからファイルへBitmap形式で変換格納を行います。フォーマット変換します。
        /// </summary>
        /// <param name="szBitmapFileName">Bitmap画像格納ファイル(パスを含む)</param>
        /// <param name="mImage">保存イメージストリーム</param>
        //---------------------------------------------------
        // MemoryStream2BitmapFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void MemoryStream2BitmapFile(string szBitmapFileName, Stream mImage)
        {
            // Set only in the catch, so the finally deletes the output only after a failure.
            bool hasError = false;
            // Created or truncated before the try, so a failure to open the target is neither
            // logged here nor cleaned up.
            FileStream bmpStream = new FileStream(szBitmapFileName, FileMode.Create);

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "BitmapFileName: {0}, Stream: {1}", ((string.IsNullOrEmpty(szBitmapFileName)) ? szBitmapFileName : new FileInfo(szBitmapFileName).Name), mImage);

                // Decodes from mImage's current position. No rewind is done and no CacheOption is
                // set.
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = mImage;
                bitmapImage.EndInit();

                // The BMP encoder takes the single decoded frame with its default settings. No
                // rotation or scaling is applied.
                BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                bmpEncoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                bmpEncoder.Save(bmpStream);
            }
            catch (Exception ex)
            {
                hasError = true;
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The file must be closed before the deletion below can succeed.
                bmpStream.Close();

                // エラーが起きていたら作成していたファイルを削除する
                if (hasError)
                {
                    // Removes the incomplete output before the original exception, already logged,
                    // is rethrown.
                    File.Delete(szBitmapFileName);
                }

                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
            
        }
        #endregion

        #region ScaleBitmapSource

        /// <summary>
        /// BitmapSource を縮小したBitmapSourceを取得します。
        /// </summary>
        /// <param name="i_bitmapSource">縮小するBitmapSource</param>
        /// <param name="i_scale">縮小率 0～1</param>
        /// <returns>縮小後のBitmapSource</returns>
        public static BitmapSource ScaleBitmapSource(BitmapSource i_bitmapSource, double i_scale)
        {
            BitmapSource scaledBitmap = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "i_bitmapSource: {0}, i_scale: {1}", new object[] { i_bitmapSource, i_scale });
                // A null source returns null, and a scale of exactly 1 returns the same instance.
                // Any other value goes straight to ScaleTransform. BitmapSource2TiffFile is the
                // caller that rejects scales of 0 or less before this point.
                scaledBitmap = scaleBitmapSource(i_bitmapSource, i_scale);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", new object[] { scaledBitmap });
            }
            return scaledBitmap;
        }
        #endregion

        #region BitmapSource2TiffFile and ScaleBitmapSource

        /// <summary>
        /// BitmapSource オブジェクトを指定された拡大縮小率で Tiff 形式のファイルへ出力します。
        /// </summary>
        /// <param name="i_bitmapSource">出力するBitmapSource</param>
        /// <param name="i_targetFilePath">出力先Tiffファイル名（絶対パス）</param>
        /// <param name="i_scale">出力時の拡大率。(0 より大なる値を指定)</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static void BitmapSource2TiffFile(BitmapSource i_bitmapSource, string i_targetFilePath, double i_scale)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "BitmapSource: {0}, i_targetFilePath: {1}, i_scale: {2}",
                    new object[] { i_bitmapSource, i_targetFilePath, i_scale });

                // i_bitmapSource が null の場合
                if (i_bitmapSource == null)
                {
                    throw new ArgumentNullException("i_bitmapSource");
                }

                // targetFilePathがnullか空だった場合。
                if (String.IsNullOrEmpty(i_targetFilePath))
                {
                    throw new ArgumentException(@"i_targetFilePath is NullOrEmpty", i_targetFilePath);
                }

                // Zero and negative scales are rejected, and values above 1 enlarge. Example: a
                // scale of 0.5 halves both pixel dimensions of the saved TIFF.
                if (i_scale <= 0d)
                {
                    throw new ArgumentOutOfRangeException("i_scale");
                }

                // The target is created, or truncated if it exists, before encoding starts.
                using (Stream stream = new FileStream(i_targetFilePath, FileMode.Create))
                {
                    // TiffBitmapEncoder を使えば、Tiff出力できます。
                    TiffBitmapEncoder encoder = new TiffBitmapEncoder();
                    BitmapSource tmp = i_bitmapSource;
                    if (tmp != null)
                    {
                        // A scale of exactly 1 keeps the original source. Any other scale wraps it
                        // in a TransformedBitmap that the encoder renders while saving.
                        tmp = scaleBitmapSource(tmp, i_scale);
                    }
                    if (tmp != null)
                    {
                        // Writes a single frame with the TIFF encoder's default compression.
                        encoder.Frames.Add(BitmapFrame.Create(tmp));
                        encoder.Save(stream);
                    }
                    tmp = null;
                }
            }
            catch (Exception ex)
            {
                // ログに記録する。
                CDtDefines.Logger.LogErrorException(ex);
                // Logged here and rethrown unchanged. The finally still writes the function-end
                // entry.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        #endregion

        #region ConvertToBitmap

        /// <summary>
        /// Bitmap形式に変換し、保存するデータを所定の型にして返します。
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns>Bitmap形式の図形データ</returns>
        public static byte[] ConvertToBitmap(byte[] i_imageSource ,int i_rotate)
        {
            byte[] bitmap = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", new object[] { i_imageSource, i_rotate });

                if (i_imageSource == null)
                {
                    // Null is reported as an exception, whereas the Is...Image checks answer false
                    // for a null source.
                    throw new ArgumentNullException("i_imageSource");
                }
                else
                {
                    // Rotation is in degrees. Only 90, 180 and 270 rotate, and any other non-zero
                    // value leaves the image unchanged.
                    bitmap = convertToBitmap(i_imageSource, i_rotate);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", new object[] { bitmap });
            }

            return bitmap;
        }

        #endregion

        #region ConvertToJPEG

        /// <summary>
        /// JPEG形式に変換し、保存するデータを所定の型にして返します。
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_jpegQuality">JPEGの品質指定</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns> JPEG形式の図形データ </returns>
        public static byte[] ConvertToJPEG(byte[] i_imageSource, int i_jpegQuality, int i_rotate)
        {
            byte[] jpeg = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_imageSource, i_jpegQuality ,i_rotate });

                if (i_imageSource == null)
                {
                    throw new ArgumentNullException("i_imageSource");
                }

                // This MemoryStream wraps the caller's array without copying it and is read-only.
                // The array must therefore stay unchanged until the conversion returns.
                using (MemoryStream stream = new MemoryStream(i_imageSource, 0, i_imageSource.Length, false, false))
                {
                    bool isFromPalette = false;
                    // GDI+ decodes the data only to inspect its palette. Embedded colour
                    // management and image-data validation are both turned off for this decode.
                    using (Bitmap bitmap = Image.FromStream(stream, false, false) as Bitmap)
                    {
                        // A palette with any entries marks the source as palettized, for example
                        // an 8-bit indexed BMP or a GIF.
                        if (bitmap.Palette.Entries.Length > 0)
                        {
                            isFromPalette = true;
                        }

                        // Rewinds while the probe Bitmap is still open, so whichever converter
                        // runs next reads the same stream from its first byte.
                        stream.Seek(0, SeekOrigin.Begin);
                    }

                    // パレットを持つビットマップは保存に失敗するため、元パレットがある場合はJpegBitmapEncoderを使用する
                    if (true == isFromPalette)
                    {
                        // Palettized input is re-decoded and encoded by WPF, which also applies
                        // the rotation.
                        jpeg = convertToJpegByJpegBitmapEncoder(stream, i_jpegQuality, i_rotate);
                    }
                    else
                    {
                        // Other input is re-decoded by GDI+, rotated with RotateFlip and saved
                        // with the GDI+ JPEG codec at the requested quality.
                        jpeg = convertToJpegByCodecInfo(stream, i_jpegQuality, i_rotate);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", jpeg);
            }

            return jpeg;
        }

        #endregion

        #region ConvertToTiff

        /// <summary>
        /// TIFF形式に変換し、保存するデータを所定の型にして返します。
        /// </summary>
        /// <param name="i_imageSource"> 変換するBタイプの図形ファイルの図形データ </param>
        /// <param name="i_compression"> 圧縮形式 </param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns> TIFF形式の図形データ </returns>
        public static byte[] ConvertToTiff(byte[] i_imageSource , DtTiffCompressOption i_compression, int i_rotate)
        {
            byte[] tiff = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", new object[] { i_imageSource, i_compression });

                if (i_imageSource == null)
                {
                    throw new ArgumentNullException("i_imageSource");
                }
                else
                {
                    // Decided by a separate first pass. Its stream and Bitmap are disposed before
                    // either branch opens its own stream on the same array.
                    bool isFromPalette = false;

                    using (MemoryStream stream = new MemoryStream(i_imageSource, 0, i_imageSource.Length, false, false))
                    {
                        using (Bitmap bitmap = Image.FromStream(stream, false, false) as Bitmap)
                        {
                            if (bitmap.Palette.Entries.Length > 0)
                            {
                                isFromPalette = true;
                            }

                            stream.Seek(0, SeekOrigin.Begin);
                        }
                    }

                    // パレットを持つビットマップは保存に失敗するため、元パレットがある場合はTiffBitmapEncoderを使用する
                    if (isFromPalette)
                    {
                        // A fresh read-only stream over the caller's array for the palette path,
                        // independent of the probe above.
                        using (MemoryStream stream = new MemoryStream(i_imageSource, 0, i_imageSource.Length, false, false))
                        {
                            using (Bitmap bitmap = Image.FromStream(stream, false, false) as Bitmap)
                            {
                                // Starts with the source length as its capacity. The BMP written
                                // below may be larger, and the stream grows as needed.
                                using (MemoryStream memoryStream = new MemoryStream(((int)stream.Length)))
                                { 
                                    if (i_rotate != 0)
                                    {
                                        RotateFlipType rotateDegree = RotateFlipType.RotateNoneFlipNone;

                                        // Values other than 90, 180 and 270 leave rotateDegree at
                                        // RotateNoneFlipNone, so the RotateFlip after the switch
                                        // changes nothing.
                                        switch (i_rotate)
                                        {
                                            case 90: rotateDegree = RotateFlipType.Rotate90FlipNone; break;
                                            case 180:
                                                {
                                                    if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                                    {
                                                        rotateDegree = RotateFlipType.Rotate180FlipNone;
                                                    }
                                                    else
                                                    {
                                                        // For a Format1bppIndexed image, 180 degrees is made
                                                        // of two 90-degree turns: one here, and one by the
                                                        // RotateFlip after the switch. The net result is
                                                        // still a half turn. Other formats use a single
                                                        // Rotate180.
                                                        rotateDegree = RotateFlipType.Rotate90FlipNone;
                                                        bitmap.RotateFlip(rotateDegree);
                                                    }
                                                    break;
                                                }
                                            case 270: rotateDegree = RotateFlipType.Rotate270FlipNone; break;
                                        }

                                        bitmap.RotateFlip(rotateDegree);
                                    }

                                    // The rotated Bitmap is re-encoded as BMP in memory so that
                                    // WPF can decode it as the TIFF encoder's frame.
                                    bitmap.Save(memoryStream, ImageFormat.Bmp);

                                    // Seek 位置を先頭に戻しておく。
                                    memoryStream.Seek(0, SeekOrigin.Begin);

                                    // Maps the project's compression option to the WPF enum.
                                    // Values without a mapping become TiffCompressOption.Default.
                                    TiffCompressOption compression = convertToCompressOption(i_compression);

                                    // WPF decodes the in-memory BMP, which was rewound just above,
                                    // and encodes it as a single-frame TIFF.
                                    tiff = convertToTiffByTiffBitmapEncoder(memoryStream, compression);
                                }
                            }
                        }
                    }
                    else
                    {
                        using (MemoryStream stream = new MemoryStream(i_imageSource, 0, i_imageSource.Length, false, false))
                        {
                            // Maps the option to the GDI+ compression value. Values without a
                            // mapping become CompressionNone, so this path and the palette path
                            // treat unknown options differently.
                            EncoderValue compression = convertToCompressEncoderValue(i_compression);

                            // The GDI+ path rotates and encodes in one helper, reading this new
                            // stream from position 0.
                            tiff = convertToTiffByCodecInfo(stream, compression, i_rotate);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", new object[] { tiff });
            }
            return tiff;
        }

        #endregion

        #region ImageFile2ImageFile

        /// <summary>
        /// 図形ファイルを別の図形形式のファイルへ保存します。
        /// </summary>
        /// <param name="i_sourceFilePath">図形ファイルパス</param>
        /// <param name="i_targetFilePath">出力先図形ファイルパス</param>
        /// <param name="i_format">出力形式</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void ImageFile2ImageFile(string i_sourceFilePath, string i_targetFilePath, ImageFormat i_format)
        {
            // targetFilePathがnullか空だった場合。
            if (string.IsNullOrEmpty(i_targetFilePath))
            {
                // Checked before logging starts and before the viewer exists, so this failure is
                // never logged by this method.
                throw new ArgumentException(@"i_targetFilePath is NullOrEmpty", i_targetFilePath);
            }

            BitmapSource bitmapSource = null;
            BitmapEncoder encoder = null;
            // Created before the try so the finally can always reach it. InitializeOperation runs
            // inside the try, so FinalizeOperation is called even when opening the source fails.
            CDtImageViewer imageViewer = new CDtImageViewer();
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "source={0}, target={1}, format={2}",
                    new object[] { i_sourceFilePath, i_targetFilePath, i_format });

                // ファイルのオープン
                imageViewer.InitializeOperation(i_sourceFilePath);

                // The target is created or truncated before any page is read from the source.
                using (Stream ostream = new FileStream(i_targetFilePath, FileMode.Create))
                {
                    // フォーマットによってエンコーダーを作成
                    if (i_format == ImageFormat.Tiff)
                    {
                        // Every page the viewer reports becomes one frame of a multi-page TIFF,
                        // whatever the source format. Page numbers are zero-based here, and
                        // getBmpSourceForImageFile adds one when it asks the viewer.
                        encoder = new TiffBitmapEncoder();
                        for (int i = 0; i < imageViewer.GetFilePageNum(); i++)
                        {
                            bitmapSource = GetBmpSourceForImageFile(imageViewer, i);
                            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                        }
                    }
                    else
                    {
                        if (i_format == ImageFormat.Jpeg)
                        {
                            encoder = new JpegBitmapEncoder();
                        }
                        else if (i_format == ImageFormat.Bmp)
                        {
                            encoder = new BmpBitmapEncoder();
                        }
                        else
                        {
                            // その他の形式はBMPとして扱う。
                            encoder = new BmpBitmapEncoder();
                        }

                        // 先頭ページを出力する。
                        bitmapSource = GetBmpSourceForImageFile(imageViewer, 0);
                        // Single-frame formats get page 0 only, so a multi-page source loses its
                        // other pages in JPEG or BMP output.
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    }

                    // エンコードして保存
                    encoder.Save(ostream);
                }
            }
            finally
            {
                // Closes the viewer on every exit. There is no catch, so any exception reaches the
                // caller after this cleanup and the end log entry.
                imageViewer.FinalizeOperation();
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        #endregion

        #region ImageFile2ImageFileByBmpDecoder

        /// <summary>
        /// 図形ファイルを別の図形形式のファイルへ保存します。
        /// </summary>
        /// <param name="i_sourceFilePath">図形ファイルパス</param>
        /// <param name="i_targetFilePath">出力先図形ファイルパス</param>
        /// <param name="i_format">出力形式</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void ImageFile2ImageFileByBmpDecoder(string i_sourceFilePath, string i_targetFilePath, ImageFormat i_format)
        {
            // targetFilePathがnullか空だった場合。
            if (string.IsNullOrEmpty(i_targetFilePath))
            {
                // Checked before the viewer is created and before logging, so a bad target path
                // never touches the source file.
                throw new ArgumentException(@"i_targetFilePath is NullOrEmpty", i_targetFilePath);
            }

            BitmapSource bitmapSource = null;
            BitmapEncoder encoder = null;
            // Created outside the try so the finally can pass it to FinalizeOperation whether or
            // not opening succeeds.
            CDtImageViewer imageViewer = new CDtImageViewer();
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "source={0}, target={1}, format={2}",
                    new object[] { i_sourceFilePath, i_targetFilePath, i_format });

                // ファイルのオープン
                imageViewer.InitializeOperation(i_sourceFilePath);


                // The target is created or truncated here. If a later step fails, the catch below
                // deletes it after the using block has closed it.
                using (Stream ostream = new FileStream(i_targetFilePath, FileMode.Create))
                {
                    // フォーマットによってエンコーダーを作成
                    if (i_format == ImageFormat.Tiff)
                    {
                        encoder = new TiffBitmapEncoder();

                        // TIFF->TIFF変換の場合は、全ページ出力する。
                        if (IsTiffFile(i_sourceFilePath))
                        {
                            for (int i = 0; i < imageViewer.GetFilePageNum(); i++)
                            {
                                bitmapSource = GetBmpSourceForImageFile(imageViewer, i);
                                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                            }
                        }
                        // 非TIFF->TIFF変換の場合は、１ページだけ出力する。
                        else
                        {
                            // A non-TIFF source that reports no pages adds no frame to the
                            // encoder.
                            if (imageViewer.GetFilePageNum() > 0)
                            {
                                bitmapSource = GetBmpSourceForImageFile(imageViewer, 0);
                                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                            }
                        }
                    }
                    else
                    {
                        if (i_format == ImageFormat.Jpeg)
                        {
                            encoder = new JpegBitmapEncoder();
                        }
                        else if (i_format == ImageFormat.Bmp)
                        {
                            encoder = new BmpBitmapEncoder();
                        }
                        else
                        {
                            // その他の形式はBMPとして扱う。
                            encoder = new BmpBitmapEncoder();
                        }

                        // 先頭ページを出力する。
                        bitmapSource = GetBmpSourceForImageFile(imageViewer, 0);
                        // JPEG and BMP output always take page 0, with no page-count check on this
                        // path.
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    }

                    // エンコードして保存
                    encoder.Save(ostream);
                }
            }
            catch (Exception e)
            {
                // Runs after the using block has closed the target stream, which is what allows
                // the file to be deleted. The exception is logged, any created file is removed,
                // and the original exception is rethrown.
                CDtDefines.Logger.LogErrorException(e);

                // エラーが起きた場合は作成されたファイルを削除しておく
                if (File.Exists(i_targetFilePath))
                {
                    File.Delete(i_targetFilePath);
                }

                throw;
            }
            finally
            {
                // Releases the viewer on every path, including after the catch rethrows.
                imageViewer.FinalizeOperation();
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        #endregion

        #region ImageFile2BitmapSourceByBmpDecoder

        /// <summary>
        /// 図形ファイルから BitmapSource オブジェクトを取得します。TIFF ファイルは先頭ページのみ取得します。
        /// </summary>
        /// <param name="i_sourceFilePath">図形ファイルパス</param>
        /// <returns>取得したBitmapSource</returns>
        public static BitmapSource ImageFile2BitmapSourceByBmpDecoder(string i_sourceFilePath)
        {
            // The string overload opens a CDtImageViewer, reads page 0 and finalizes the viewer
            // before returning, so even a multi-page TIFF yields one BitmapSource.
            return GetBmpSourceForImageFile(i_sourceFilePath, 0);
        }
        #endregion

        #region ImageFile2BitmapSourceCollectionByBmpDecoder

        /// <summary>
        /// 図形ファイルから BitmapSource オブジェクトを取得します。
        /// </summary>
        /// <param name="i_sourceFilePath">図形ファイルパス</param>
        /// <returns>取得したBitmapSourceのコレクション</returns>
        public static Collection<BitmapSource> ImageFile2BitmapSourceCollectionByBmpDecoder(string i_sourceFilePath)
        {
            // Filled in page order, with index i of the collection holding page i.
            Collection<BitmapSource> bitmaps = new Collection<BitmapSource>();
            CDtImageViewer imageViewer = new CDtImageViewer();

            // ファイルのオープン
            imageViewer.InitializeOperation(i_sourceFilePath);

            // TIFFファイルの場合は、全ページ取得する。
            if (IsTiffFile(i_sourceFilePath))
            {
                for (int i = 0; i < imageViewer.GetFilePageNum(); i++)
                {
                    bitmaps.Add(GetBmpSourceForImageFile(imageViewer, i));
                }
            }
            // 非TIFFファイルの場合は、１ページだけ取得する。
            else
            {
                if (imageViewer.GetFilePageNum() > 0)
                {
                    bitmaps.Add(GetBmpSourceForImageFile(imageViewer, 0));
                }
            }

            return bitmaps;
        }
        #endregion

        #region GetBmpSourceForImageFile

        /// <summary>
        /// BitmapSource を画像ファイルから作成します。
        /// </summary>
        /// <param name="i_Viewer">ファイル参照オブジェクト</param>
        /// <param name="pageNo">ページ番号 0 開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // GetBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static BitmapSource GetBmpSourceForImageFile(CDtImageViewer i_Viewer, int pageNo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "pageNo={0}", new object[] { pageNo });

                // Uses the defaults cacheBmp = true and i_trySaveOriginalPixelFormat = true.
                // Black-and-white and 8-bit gray indexed pages therefore keep their indexed
                // format, and cacheBmp plays no part on this viewer path.
                return getBmpSourceForImageFile(i_Viewer, pageNo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region GetBmpSourceForImageFile

        /// <summary>
        /// BitmapSource を画像ファイルから作成します。
        /// </summary>
        /// <param name="i_FilePath">画像ファイルパス</param>
        /// <param name="pageNo">ページ番号 0 開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        ///<remarks>情報パネルのサムネイル表示で使用</remarks>
        //---------------------------------------------------
        // GetBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static BitmapSource GetBmpSourceForImageFile(string i_FilePath, int pageNo)
        {
            BitmapSource bmp = null;
            // The viewer lives only for this call. It is opened inside the try, and the finally
            // calls FinalizeOperation even when opening or reading the page throws.
            CDtImageViewer viewer = new CDtImageViewer();
            try
            {
                viewer.InitializeOperation(i_FilePath);
                // Forwards to the viewer overload with the zero-based page number unchanged.
                bmp = GetBmpSourceForImageFile(viewer, pageNo);
            }
            finally
            {
                viewer.FinalizeOperation();
            }

            return bmp;
        }
        #endregion
        
        #region GetBmpSourceForImageFile
        /// <summary>
        /// BitmapSourceをストリームから作成します。
        /// </summary>
        /// <param name="i_imageStream">ストリーム</param>
        /// <param name="pageNo">ページ番号 0 開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // GetBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static BitmapSource GetBmpSourceForImageFile(Stream i_imageStream, int pageNo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "pageNo={0}", new object[] { pageNo });

                // Defaults to cacheBmp = true and keeps black-and-white or 8-bit gray indexed
                // pages as they are.
                return getBmpSourceForImageFile(i_imageStream, pageNo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region GetBmpSourceForImageFile(キャッシュ不要なのかフラグをつけたバージョン)
        /// <summary>
        /// BitmapSourceをストリームから作成します。
        /// </summary>
        /// <param name="i_imageStream">ストリーム</param>
        /// <param name="pageNo">ページ番号 0 開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // GetBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static BitmapSource GetBmpSourceForImageFile(Stream i_imageStream, int pageNo, bool cacheBmp, bool i_trySaveOriginalPixelFormat)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "pageNo={0}, cacheBmp={1}, i_trySaveOriginalPixelFormat={2}", 
                    new object[] {pageNo, cacheBmp, i_trySaveOriginalPixelFormat});

                // Lets the caller turn off in-memory caching and the preservation of indexed
                // formats. With i_trySaveOriginalPixelFormat false, every indexed page is redrawn
                // as Bgra32.
                return getBmpSourceForImageFile(i_imageStream, pageNo, cacheBmp, i_trySaveOriginalPixelFormat);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion
        #endregion

        #region ■ privateメソッド ■

        #region getBmpSourceForImageFile
        /// <summary>
        /// BitmapSourceをstreamから作成します。
        /// <para>メモリ保持場合のデフォルト値Trueを可変設定する</para>
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="pageNo">ページ番号 0開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // getBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BitmapSource getBmpSourceForImageFile(object obj, int pageNo)
        {
            return getBmpSourceForImageFile(obj, pageNo, true, true); // デフォルトで、メモリ内にキャッシュする。
        }

        /// <summary>
        /// BitmapSourceをstreamから作成します。
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="pageNo">ページ番号 0開始</param>
        /// <param name="cacheBmp">BMP保持をメモリ上に保持するかしないか</param>
        /// <param name="i_trySaveOriginalPixelFormat">単色及び8BITグレイイメージであれば保持するかしないか</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // getBmpSourceForImageFile
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BitmapSource getBmpSourceForImageFile(object obj, int pageNo, bool cacheBmp, bool i_trySaveOriginalPixelFormat)
        {
            // Declared outside the try only so the finally can log whether the page was indexed.
            // It stays false when an argument check throws.
            bool b_indexedPixel = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "pageNo={0}", new object[] { pageNo });

                // obj is used as either a CDtImageViewer or a Stream. Anything else, including
                // null, fails both casts and is rejected with ArgumentNullException.
                CDtImageViewer viewer = obj as CDtImageViewer;
                Stream stream = obj as Stream;

                if (viewer == null && stream == null)
                {
                    throw new ArgumentNullException("obj");
                }

                //キャンセルが押されたときに渡される数値をAddOneしてしまうと、
                //上限を越えてしまう場合がある。
                //その場合を想定して、pageNoが32767の場合、ArgumentOutOfRangeExceptionとする。
                if (pageNo == 0x7fff)
                {
                    throw new ArgumentOutOfRangeException("pageNo");
                }

                // 画像取得
                BitmapSource bmpSource = null;

                if (viewer != null)
                {
                    // The viewer is asked for frames one-based, so page 0 requests frame 1.
                    bmpSource = viewer.GetFrame(pageNo + 1, 0);
                }
                else
                {
                    // The static overload reads the frame straight from the stream. cacheBmp is
                    // passed on only on this path.
                    bmpSource = CDtImageViewer.GetFrame(stream, pageNo + 1, cacheBmp);
                }

                // インデックスイメージ型の場合は、極力単色及びモノクロ系8BITであれば変換せずあえて取得する。
                if (bmpSource != null)
                {
                    // Only Indexed1, 2, 4 and 8 count. BlackWhite, Gray8 and direct-colour frames
                    // are returned exactly as decoded.
                    b_indexedPixel = CDtImageConvert.IsIndexedPixelFormat(bmpSource);

                    if (b_indexedPixel)
                    {
                        bool bCheckIndexedPixelFormat = false;

                        // With i_trySaveOriginalPixelFormat false this stays false, so every
                        // indexed page goes on to conversion, even a black-and-white one.
                        if (i_trySaveOriginalPixelFormat)
                        {
                            // 単色と8BITグレイはそのまま使う
                            bCheckIndexedPixelFormat = (CDtImageConvert.IsMonochromeImage(bmpSource) || CDtImageConvert.Is8BppGrayImage(bmpSource));
                        }

                        // Examples: an Indexed1 page with a black and white palette, or an
                        // Indexed8 page with an all-gray palette, is kept. An Indexed8 colour
                        // page, or any Indexed2 or Indexed4 page, is redrawn to Bgra32 below.
                        if (!bCheckIndexedPixelFormat)
                        {
                            try
                            {
                                // 代わりにBitmapを取得してみる(Bitmapで取得できない画像フォーマットを考慮)
                                if (viewer != null)
                                {
                                    // GDI+ re-reads the file from viewer.Path and selects the same
                                    // zero-based pageNo there. The Bitmap is disposed once its
                                    // pixels have been copied into the new BitmapSource.
                                    using (Bitmap bmp = new Bitmap(viewer.Path))
                                    {
                                        BitmapSource tmpBmpSource = getBmpSource(bmp, pageNo);
                                        // A null result means GDI+ could not convert the page, so
                                        // the indexed WPF frame already in bmpSource is returned
                                        // instead.
                                        if (tmpBmpSource != null)
                                        {
                                            bmpSource = tmpBmpSource;
                                        }
                                    }
                                }
                                else
                                {
                                    // The stream branch works the same way, building the GDI+
                                    // Bitmap from the stream that was handed in.
                                    using (Bitmap bmp = new Bitmap(stream))
                                    {
                                        BitmapSource tmpBmpSource = getBmpSource(bmp, pageNo);
                                        if (tmpBmpSource != null)
                                        {
                                            bmpSource = tmpBmpSource;
                                        }
                                    }
                                }
                            }
                            catch (OutOfMemoryException ex)
                            {
                                // メモリーが足らないので変換は断念する。
                                CDtDefines.Logger.LogErrorException(ex);
                                // Out-of-memory is the only failure that aborts the whole read.
                                // Every other exception is logged and leaves the indexed frame as
                                // the result.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                // ログには残しておく
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }
                    }
                }

                // Returns the frame as decoded, a kept indexed frame, or its Bgra32 copy. It is
                // null only when the viewer or stream returned no frame.
                return bmpSource;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "indexedPixel={0}", new object[] { b_indexedPixel });
            }
        }
        #endregion

        #region getBmpSource
        /// <summary>
        /// BitmapSourceを取得
        /// </summary>
        /// <param name="bmp">Bitmap</param>
        /// <param name="pageNo">ページ番号 0開始</param>
        /// <returns>取得した画像のビットマップソース</returns>
        //---------------------------------------------------
        // getBmpSource
        //---------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BitmapSource getBmpSource(Bitmap bmp, int pageNo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // ビットマップが爆発するので明示的にGCコレクションを呼び出しておく。
                GC.Collect();

                // Uses the first frame dimension the image reports, such as pages for a multi-page
                // TIFF. pageNo is zero-based here, unlike the one-based frame number given to the
                // viewer.
                System.Drawing.Imaging.FrameDimension dimension = new System.Drawing.Imaging.FrameDimension(bmp.FrameDimensionsList[0]);

                // return the right page
                bmp.SelectActiveFrame(dimension, pageNo);

                // Resolutions are truncated to whole dpi before BitmapSource.Create; for example,
                // 299.9 becomes 299.
                int hResolution = (int)(bmp.HorizontalResolution);
                int vResolution = (int)(bmp.VerticalResolution);

                // Locking with Format32bppArgb makes GDI+ convert any source format, indexed ones
                // included, to four bytes per pixel in B, G, R, A memory order. That is the layout
                // WPF calls Bgra32.
                System.Drawing.Imaging.BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                IntPtr buf = data.Scan0;
                // Stride is the byte length of one locked row. For 32 bits per pixel it is width ×
                // 4, for example 400 for a 100-pixel row.
                int stride = data.Stride;

                // BitmapSource.Create copies the pixels out of the locked buffer, which is why
                // UnlockBits can follow it. The buffer size passed is width × height × 4; for
                // example, 100 × 50 gives 20,000 bytes, the same as stride × height for these
                // rows.
                BitmapSource source = BitmapSource.Create(
                    bmp.Width, bmp.Height, hResolution, vResolution,
                    PixelFormats.Bgra32,
                    BitmapPalettes.WebPaletteTransparent,
                    buf,
                    (bmp.Width * bmp.Height * 4),
                    stride);

                // Releases the lock only after the copy. The returned source no longer refers to
                // bmp's memory.
                bmp.UnlockBits(data);

                GC.Collect();

                return source;

            }
            // メモリーが足らないので変換は断念する。
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            // それ以外は形式は対応しないためとりあえず変換しないで取得する。
            catch (Exception ex)
            {
                // ログには残しておく
                CDtDefines.Logger.LogErrorException(ex);

                // Any other failure, such as a page index beyond the frame count, is logged and
                // turned into null, so the caller keeps the frame it already has.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion
        
        #region IsIndexedPixelFormat

        /// <summary>
        /// 指定のBitmapSourceオブジェクトがインデックスカラー形式かどうかを判定します。
        /// </summary>
        /// <param name="bmpSource">インデックスカラー形式を調べるビットマップ</param>
        /// <returns>インデックスカラー形式かどうか</returns>
        public static bool IsIndexedPixelFormat(BitmapSource bmpSource)
        {

            bool isIndexedPixelFormat = false;

            // 引数チェック
            if (bmpSource == null)
            {
                // Unlike the Is...Image checks, a null source is an error here rather than a false
                // result.
                throw new ArgumentNullException("bmpSource");
            }

            System.Windows.Media.PixelFormat pixelFormat = bmpSource.Format;

            // Only the four palettized WPF formats return true. BlackWhite and the Gray formats
            // have no palette and return false.
            if (pixelFormat == PixelFormats.Indexed1 ||
                pixelFormat == PixelFormats.Indexed2 ||
                pixelFormat == PixelFormats.Indexed4 ||
                pixelFormat == PixelFormats.Indexed8)
            {
                isIndexedPixelFormat = true;
            }

            return isIndexedPixelFormat;
        }
        #endregion

        #region IsTiffFile
        /// <summary>TIFF ファイルかどうか判定します。</summary>
        /// <param name="i_filePath">判断するファイルパス</param>
        /// <returns>TIFF ファイルの場合は true</returns>
        private static bool IsTiffFile(string i_filePath)
        {
            bool isTiff = false;
            // Decided by extension only: scan.TIF and a.tiff count as TIFF, but a.tif.bak does
            // not. A path with no extension, or a null path for which GetExtension returns null,
            // gives false.
            string ext = Path.GetExtension(i_filePath);

            if (String.Equals(ext, ".tiff", StringComparison.OrdinalIgnoreCase) ||
                String.Equals(ext, ".tif", StringComparison.OrdinalIgnoreCase))
            {
                isTiff = true;
            }

            return isTiff;
        }
        #endregion

        #region scaleBitmapSource
        /// <summary>
        /// BitmapSource を縮小したBitmapSourceを取得します。
        /// </summary>
        /// <param name="i_bitmapSource">縮小するBitmapSource</param>
        /// <param name="i_scale">縮小率 0～1</param>
        /// <returns>縮小後のBitmapSource</returns>
        private static BitmapSource scaleBitmapSource(BitmapSource i_bitmapSource,double i_scale)
        {
            BitmapSource scaledBitmap = null;

            if (i_bitmapSource != null)
            {
                // object.Equals boxes both doubles and compares them exactly, so only a scale of
                // precisely 1.0 skips the transform. A scale of 0.9999999 still builds a
                // TransformedBitmap.
                if (!object.Equals(1d,i_scale))
                {
                    // Applies the same factor to both axes; for example, a scale of 0.25 turns
                    // 800×600 into 200×150.
                    scaledBitmap = new TransformedBitmap(i_bitmapSource, new ScaleTransform(i_scale, i_scale));
                }
                else
                {
                    // The input instance itself is returned, with no new bitmap created.
                    scaledBitmap = i_bitmapSource;
                }
            }

            // Null for a null input, which is why BitmapSource2TiffFile checks the result before
            // adding a frame.
            return scaledBitmap;
        }
        #endregion

        #region getEncoderInfo
        /// <summary>
        /// イメージコーデックの情報を取得
        /// </summary>
        /// <param name="imageFormat">イメージフォーマット</param>
        /// <returns>コーデック情報</returns>
        private static ImageCodecInfo getEncoderInfo(ImageFormat imageFormat)
        {
            ImageCodecInfo retInfo = null;

            // Matches each installed GDI+ encoder's FormatID against the ImageFormat Guid. The
            // first match wins, and null comes back when no encoder matches.
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo encoder in encoders)
            {
                if (encoder.FormatID == imageFormat.Guid)
                {
                    retInfo = encoder;
                    break;
                }
            }

            return retInfo;
        }
        #endregion

        #region convertToTiffByTiffBitmapEncoder

        /// <summary>
        /// TIFF形式に変換し、保存するデータを所定の型にして返します
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_compression">圧縮形式</param>
        /// <returns>TIFF形式の図形データ</returns>
        private static byte[] convertToTiffByTiffBitmapEncoder(MemoryStream i_imageSource, TiffCompressOption i_compression)
        {
            byte[] tiffBuffer = null;

            using (MemoryStream stream = new MemoryStream())
            {
                TiffBitmapEncoder encoder = new TiffBitmapEncoder();
                // The WPF compression setting chosen by convertToCompressOption, which is Default
                // when there was no mapping.
                encoder.Compression = i_compression;
                // BitmapFrame.Create decodes the BMP bytes that ConvertToTiff wrote and rewound,
                // so decoding starts at their first byte.
                encoder.Frames.Add(BitmapFrame.Create(i_imageSource));
                encoder.Save(stream);

                // Seek位置を先頭に戻す
                stream.Seek(0, SeekOrigin.Begin);

                // GetBuffer hands back the stream's internal array rather than a copy. The array
                // stays usable after the using block disposes the stream.
                tiffBuffer = stream.GetBuffer();
            }

            return tiffBuffer;
        }
        #endregion

        #region convertToTiffByCodecInfo

        /// <summary>
        /// TIFF形式に変換し、保存するデータを所定の型にして返します
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_compression">圧縮形式</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns>TIFF形式の図形データ</returns>
        private static byte[] convertToTiffByCodecInfo(MemoryStream i_imageSource, EncoderValue i_compression,int i_rotate)
        {
            byte[] tiffBuffer = null;

            // GDI+ decodes the stream passed in by ConvertToTiff, which starts at position 0, with
            // colour management and validation turned off.
            using (Bitmap bitmap = Image.FromStream(i_imageSource,false,false) as Bitmap)
            {
                if (i_rotate != 0)
                {
                    RotateFlipType rotateDegree = RotateFlipType.RotateNoneFlipNone;

                    // Values other than 90, 180 and 270 leave RotateNoneFlipNone, so the call
                    // after the switch has no effect.
                    switch (i_rotate)
                    {
                        case 90: rotateDegree = RotateFlipType.Rotate90FlipNone; break;
                        case 180:
                            {
                                if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                {
                                    rotateDegree = RotateFlipType.Rotate180FlipNone;
                                }
                                else
                                {
                                    // A 1bpp indexed image gets 180 degrees as two quarter turns,
                                    // this one plus the RotateFlip after the switch. Every other
                                    // format gets one Rotate180.
                                    rotateDegree = RotateFlipType.Rotate90FlipNone;
                                    bitmap.RotateFlip(rotateDegree);
                                }
                                break;
                            }
                        case 270: rotateDegree = RotateFlipType.Rotate270FlipNone; break;
                    }

                    bitmap.RotateFlip(rotateDegree);
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    using (EncoderParameters encParam = new EncoderParameters(1))
                    {
                        // The compression value is passed as a long in a single encoder parameter
                        // for the GDI+ TIFF codec.
                        encParam.Param[0] = new EncoderParameter(Encoder.Compression, (long)i_compression);
                        ImageCodecInfo codec = getEncoderInfo(ImageFormat.Tiff);
                        // Saves through the codec found by getEncoderInfo, so the TIFF is written
                        // with the compression chosen above.
                        bitmap.Save(stream, codec, encParam);

                        // Seek位置を先頭に戻す
                        stream.Seek(0, SeekOrigin.Begin);

                        tiffBuffer = stream.GetBuffer();
                    }
                }
            }

            return tiffBuffer;
        }
        #endregion

        #region convertToJpegByJpegBitmapEncoder

        /// <summary>
        /// JPEG形式に変換し、保存するデータを所定の型にして返します
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_jpegQuality">JPEGの品質指定</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns>JPEG形式の図形データ</returns>
        private static byte[] convertToJpegByJpegBitmapEncoder(MemoryStream i_imageSource, int i_jpegQuality, int i_rotate)
        {
            byte[] jpegBuffer = null;

            using (MemoryStream stream = new MemoryStream())
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                // Decodes the caller's original bytes with WPF. ConvertToJPEG rewound the stream
                // before calling this method.
                encoder.Frames.Add(BitmapFrame.Create(i_imageSource));
                // The JPEG encoder's QualityLevel accepts values from 1 to 100.
                encoder.QualityLevel = i_jpegQuality;
    
                if (i_rotate != 0)
                {
                    Rotation rotateDegree = Rotation.Rotate0;

                    // The encoder applies the rotation while saving, so 180 is a single Rotate180
                    // for every pixel format. Any non-zero value other than 90, 180 or 270 keeps
                    // Rotate0.
                    switch (i_rotate)
                    {
                        case 90: rotateDegree = Rotation.Rotate90; break;
                        case 180: rotateDegree = Rotation.Rotate180; break;
                        case 270: rotateDegree = Rotation.Rotate270; break;
                    }

                    encoder.Rotation = rotateDegree;
                }

                encoder.Save(stream);

                // Seek位置を先頭に戻す
                stream.Seek(0, SeekOrigin.Begin);

                // Returns the stream's internal array, taken before the using block disposes the
                // stream.
                jpegBuffer = stream.GetBuffer();
            }

            return jpegBuffer;
        }
        #endregion

        #region convertToJpegByCodecInfo


        /// <summary>
        /// JPEG形式に変換し、保存するデータを所定の型にして返します
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_jpegQuality">JPEGの品質指定</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns> JPEG形式の図形データ </returns>
        private static byte[] convertToJpegByCodecInfo(MemoryStream i_imageSource,int i_jpegQuality,int i_rotate)
        {
            byte[] jpegBuffer = null;

            // GDI+ decodes from the rewound stream, with embedded colour management and data
            // validation turned off.
            using (Bitmap bitmap = Image.FromStream(i_imageSource, false, false) as Bitmap)
            {
                if (i_rotate != 0)
                {
                    RotateFlipType rotateDegree = RotateFlipType.RotateNoneFlipNone;

                    // Values other than 90, 180 and 270 leave RotateNoneFlipNone, so the image is
                    // saved unrotated.
                    switch (i_rotate)
                    {
                        case 90: rotateDegree = RotateFlipType.Rotate90FlipNone; break;
                        case 180:
                            {
                                if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                {
                                    rotateDegree = RotateFlipType.Rotate180FlipNone;
                                }
                                else
                                {
                                    // For a Format1bppIndexed image, 180 degrees is done as this
                                    // quarter turn plus the one after the switch, which still
                                    // gives a half turn.
                                    rotateDegree = RotateFlipType.Rotate90FlipNone;
                                    bitmap.RotateFlip(rotateDegree);
                                }
                                break;
                            }
                        case 270: rotateDegree = RotateFlipType.Rotate270FlipNone; break;
                    }

                    bitmap.RotateFlip(rotateDegree);
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    using (EncoderParameters encParam = new EncoderParameters(1))
                    {
                        // Quality is the only encoder parameter passed to the GDI+ JPEG codec; 0
                        // is the lowest quality and 100 the highest.
                        encParam.Param[0] = new EncoderParameter(Encoder.Quality, i_jpegQuality);
                        ImageCodecInfo codec = getEncoderInfo(ImageFormat.Jpeg);
                        bitmap.Save(stream, codec, encParam);

                        // Seek位置を先頭に戻す
                        stream.Seek(0, SeekOrigin.Begin);

                        jpegBuffer = stream.GetBuffer();
                    }
                }
            }

            return jpegBuffer;
        }
        #endregion

        #region convertToCompressOption

        /// <summary>
        /// 圧縮オプションを変換
        /// </summary>
        /// <param name="i_compressionOption">ロジック側オプション</param>
        /// <returns>WPF側オプション</returns>
        private static TiffCompressOption convertToCompressOption(DtTiffCompressOption i_compressionOption)
        {
            // Starts at Default, so a DtTiffCompressOption value with no case below lets the WPF
            // encoder choose the compression.
            TiffCompressOption compression = TiffCompressOption.Default;

            switch (i_compressionOption)
            {
                case DtTiffCompressOption.None:
                    compression = TiffCompressOption.None; break;
                case DtTiffCompressOption.Ccitt3:
                    compression = TiffCompressOption.Ccitt3; break;
                case DtTiffCompressOption.Ccitt4:
                    compression = TiffCompressOption.Ccitt4; break;
                case DtTiffCompressOption.Lzw:
                    compression = TiffCompressOption.Lzw; break;
                case DtTiffCompressOption.Rle:
                    compression = TiffCompressOption.Rle; break;
            }

            return compression;
        }
        #endregion

        #region convertToCompressEncoderValue
        /// <summary>
        /// 圧縮オプションを変換
        /// </summary>
        /// <param name="i_compressionOption">ロジック側オプション</param>
        /// <returns>GDI側オプション</returns>
        private static EncoderValue convertToCompressEncoderValue(DtTiffCompressOption i_compressionOption)
        {
            // An unmapped value saves uncompressed, whereas convertToCompressOption falls back to
            // Default.
            EncoderValue encoderValue = EncoderValue.CompressionNone;

            switch (i_compressionOption)
            {
                case DtTiffCompressOption.None:
                    encoderValue = EncoderValue.CompressionNone; break;
                case DtTiffCompressOption.Ccitt3:
                    encoderValue = EncoderValue.CompressionCCITT3; break;
                case DtTiffCompressOption.Ccitt4:
                    encoderValue = EncoderValue.CompressionCCITT4; break;
                case DtTiffCompressOption.Lzw:
                    encoderValue = EncoderValue.CompressionLZW; break;
                case DtTiffCompressOption.Rle:
                    encoderValue = EncoderValue.CompressionRle; break;
            }

            return encoderValue;
        }
        #endregion

        #region convertToBitmap
        /// <summary>
        /// Bitmap形式に変換し、保存するデータを所定の型にして返します
        /// </summary>
        /// <param name="i_imageSource">変換するBタイプの図形ファイルの図形データ</param>
        /// <param name="i_rotate">回転方向</param>
        /// <returns>Bitmap形式の図形データ</returns>
        private static byte[] convertToBitmap(byte[] i_imageSource, int i_rotate)
        {
            byte[] bitmapBuffer = null;

            // Wraps the caller's array without copying it. ConvertToBitmap has already rejected a
            // null array.
            using (Stream imageMemoryStream = new MemoryStream(i_imageSource, 0, i_imageSource.Length, false, false))
            {
                using (Bitmap bitmap = Image.FromStream(imageMemoryStream, false, false) as Bitmap)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        if (i_rotate != 0)
                        {
                            RotateFlipType rotateDegree = RotateFlipType.RotateNoneFlipNone;

                            // Values other than 90, 180 and 270 keep RotateNoneFlipNone, and the
                            // RotateFlip after the switch then changes nothing.
                            switch (i_rotate)
                            {
                                case 90: rotateDegree = RotateFlipType.Rotate90FlipNone; break;
                                case 180:
                                    {
                                        if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                        {
                                            rotateDegree = RotateFlipType.Rotate180FlipNone;
                                        }
                                        else
                                        {
                                            // A 1bpp indexed image is turned a quarter turn here
                                            // and again after the switch, for a total of 180
                                            // degrees. Other formats use a single Rotate180.
                                            rotateDegree = RotateFlipType.Rotate90FlipNone;
                                            bitmap.RotateFlip(rotateDegree);
                                        }
                                        break;
                                    }
                                case 270: rotateDegree = RotateFlipType.Rotate270FlipNone; break;
                            }

                            bitmap.RotateFlip(rotateDegree);
                        }

                        // GDI+ writes the possibly rotated image as BMP into the in-memory stream.
                        bitmap.Save(stream, ImageFormat.Bmp);

                        // Seek位置を先頭に戻す
                        stream.Seek(0, SeekOrigin.Begin);

                        bitmapBuffer = stream.GetBuffer();
                    }
                }
            }

            return bitmapBuffer;
        }
        #endregion
        #region SaveBitmapToStream
        /// <summary>
        /// BitmapオブジェクトをStreamで保存する。
        /// </summary>
        /// <param name="i_imageBitmap">変換するBitmapオブジェクト</param>
        /// <param name="i_imageSize">保存するBitmapのサイズ</param>
        /// <param name="i_imagePixelFormat">保存するBitmapのPixelFormat</param>
        /// <param name="i_streamFormat">保存形式</param>
        /// <param name="io_saveStream">保存先のStream</param>
        /// <returns>変換が成功したか(正常ならTrue)</returns>
        //---------------------------------------------------
        // SaveBitmapToStream
        //---------------------------------------------------
        public static bool SaveBitmapToStream(
            Bitmap i_imageBitmap, 
            Size i_imageSize, 
            PixelFormat i_imagePixelFormat, 
            ImageFormat i_streamFormat,
            Stream io_saveStream)
        {
            // Set true only after both the save and the rewind succeed. There is no catch, so the
            // method either returns true or throws.
            bool isValid = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(s_Type + "." + MethodBase.GetCurrentMethod().Name, "ImageBitmap: {0}, ImageSize: {1}, ImagePixelFormat: {2}, StreamFormat: {3}, SaveStream: {4}",
                    new object[] { i_imageBitmap, i_imageSize, i_imagePixelFormat, i_streamFormat, io_saveStream });
                // 引数チェック
                if (i_imageBitmap == null)
                {
                    // Thrown inside the try, so the finally still logs the end with a false
                    // result.
                    var ex = new ArgumentNullException("i_imageBitmap");
                    CDtDefines.Logger.LogWarning("{0}", new object[] { ex.Message });
                    throw ex;
                }
                if (io_saveStream == null)
                {
                    var ex = new ArgumentNullException("io_saveStream");
                    CDtDefines.Logger.LogWarning("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // 生成するBitmapオブジェクトのPixelFormatを決定する
                PixelFormat pixelFormat = i_imagePixelFormat;
                // 「Undefined」、インデックス形式、「Format16bppArgb1555」または「Format16bppGrayScale」の場合は、「Format32bppArgb」に指定する。
                switch (i_imagePixelFormat)
                {
                    // Graphics.FromImage cannot draw onto an indexed pixel format, and Undefined
                    // cannot be used to create a Bitmap. Those formats, together with the two
                    // 16-bit formats listed, are therefore drawn into Format32bppArgb instead.
                    case PixelFormat.Undefined:
                    case PixelFormat.Format1bppIndexed:
                    case PixelFormat.Format4bppIndexed:
                    case PixelFormat.Format8bppIndexed:
                    case PixelFormat.Format16bppArgb1555:
                    case PixelFormat.Format16bppGrayScale:
                        {
                            pixelFormat = PixelFormat.Format32bppArgb;
                            break;
                        }
                    default:
                        {
                            // デフォルト状態では変更なし
                            break;
                        }
                }
                // 生成したBitmapオブジェクトにImageBitmapの画像を縮小描画する
                using (Bitmap bitmap = new Bitmap(i_imageSize.Width, i_imageSize.Height, pixelFormat))
                {
                    // The new Bitmap has the requested size and the chosen format. Drawing onto it
                    // converts the source into that format.
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // DrawImage stretches the whole source into the requested size. At the
                        // source's own size it is a plain copy into the new pixel format.
                        g.DrawImage(i_imageBitmap, 0, 0, i_imageSize.Width, i_imageSize.Height);

                        // サイズ変更に合わせて解像度を再計算しておく。
                        float hResolution = i_imageBitmap.HorizontalResolution * Convert.ToSingle(i_imageSize.Width) / Convert.ToSingle(i_imageBitmap.Width);
                        // Resolution scales with the pixel size so the physical size stays the
                        // same. Example: a page 2000 pixels wide at 200 dpi, drawn 1000 pixels
                        // wide, gets 100 dpi.
                        float vResolution = i_imageBitmap.VerticalResolution * Convert.ToSingle(i_imageSize.Height) / Convert.ToSingle(i_imageBitmap.Height);

                        bitmap.SetResolution(hResolution, vResolution);


                        // 縮小描画したBitmapをストリームに保存
                        bitmap.Save(io_saveStream, i_streamFormat);

                        // Seek位置を先頭に戻す
                        io_saveStream.Seek(0, SeekOrigin.Begin);

                        // Reaching this line means the save and the rewind both worked, so
                        // io_saveStream must be able to seek for a true result.
                        isValid = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(s_Type + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}, Result = {1}", new object[] { isValid, io_saveStream });
            }

            return isValid;
        }
        #endregion
        #endregion
    }
}
