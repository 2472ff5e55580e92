/*
 * Loads a logo image file named by a path string and returns a BitmapImage for display, optionally
 * decoded smaller so that it fits within LimitWidth. The file is read once to learn its size. When
 * the image is too large, the same stream is rewound and decoded again at reduced pixel
 * dimensions. Any failure is logged and reported as DependencyProperty.UnsetValue, and converting
 * back is not supported.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    
#region クラス

    /// <summary>
    /// ロゴ画像ファイルをビュー用に加工する Converter クラス
    /// </summary>
    /// <remarks>
    /// ロゴ画像ファイルをビュー用に加工する Converter クラス。
    /// </remarks>
    public class CDtLogoImageViewConverter : IValueConverter
    {

    #region プロパティ
        
        /// <summary>
        /// 指定した画像ファイルの横幅サイズを制限する場合の横幅サイズ取得・設定処理
        /// </summary>
        /// <remarks>
        /// 指定した画像ファイルの横幅サイズを制限する場合の横幅サイズ取得・設定処理を行う。
        /// </remarks>
        public double LimitWidth { get; set; }
        
    #endregion

#region コンストラクタ・デストラクタ
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtLogoImageViewConverter()
        {
            // NaN means no limit. Convert treats NaN, infinite, zero and negative values alike and
            // loads the image at full size.
            LimitWidth = double.NaN;
        }
        
#endregion

#region IValueConverter メンバ
        
        /// <summary>
        /// ソースからターゲットへのコンバート処理
        /// </summary>
        /// <param name="i_value">ソースとなる値</param>
        /// <param name="i_targetType">バインディング・ターゲット・プロパティのために意図された型</param>
        /// <param name="i_parameter">使用されるコンバーター・パラメーター</param>
        /// <param name="i_culture">コンバーターで使用するカルチャ</param>
        /// <returns>コンバートされた値</returns>
        /// <remarks>
        /// ソースからターゲットへのコンバート処理を行う。
        /// </remarks>
        public object Convert(object i_value, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // UnsetValue is the result whenever no image is produced, which lets the binding fall
            // back to its FallbackValue.
            object returnValue = DependencyProperty.UnsetValue;

            try
            {
                double limitWidth = double.NaN;
                
                // Only a positive finite limit is copied into the local, so the later scaling step
                // needs just one NaN test.
                if (!double.IsNaN(this.LimitWidth) && !double.IsInfinity(this.LimitWidth) && 0 < this.LimitWidth)
                {
                    limitWidth = this.LimitWidth;
                }
                
                string sourcePath = i_value as string;

                // A null, empty or non-string value gives Binding.DoNothing, so the target keeps
                // what it showed before rather than being cleared.
                if (string.IsNullOrEmpty(sourcePath))
                {
                    returnValue = Binding.DoNothing;
                    return returnValue;
                }

                // Errors from a missing file, denied access or undecodable data raised in this
                // block are caught below.
                using (FileStream sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
                {
                    BitmapImage decodedImage = new BitmapImage();

                    decodedImage.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the bitmap stays usable
                    // after the using block closes the stream.
                    decodedImage.CacheOption = BitmapCacheOption.OnLoad;
                    decodedImage.StreamSource = sourceStream;
                    decodedImage.EndInit();

                    if (!double.IsNaN(limitWidth))
                    {
                        // Despite the property name, the limit bounds both sides, and the smaller
                        // ratio keeps the aspect ratio. Example: limit 100 on a 400 by 200 image
                        // gives min(0.25, 0.5) = 0.25.
                        double scaleDown = Math.Min(limitWidth / decodedImage.Width,
                                                    limitWidth / decodedImage.Height);

                        if (scaleDown < 1.0d)
                        {
                            // The factor is applied to the pixel size and rounded up. At 96 dpi
                            // the 400 by 200 image decodes to 100 by 50 pixels.
                            int decodePixelWidth = System.Convert.ToInt32(Math.Ceiling(decodedImage.PixelWidth * scaleDown));
                            int decodePixelHeight = System.Convert.ToInt32(Math.Ceiling(decodedImage.PixelHeight * scaleDown));

                            // The first decode read the stream to its end, so it is rewound before
                            // the second BitmapImage reads it again.
                            sourceStream.Seek(0, SeekOrigin.Begin);
                            decodedImage = new BitmapImage();
                            decodedImage.BeginInit();
                            decodedImage.CacheOption = BitmapCacheOption.OnLoad;
                            decodedImage.DecodePixelWidth = decodePixelWidth;
                            decodedImage.DecodePixelHeight = decodePixelHeight;
                            decodedImage.StreamSource = sourceStream;
                            decodedImage.EndInit();
                        }
                    }
                    
                    returnValue = decodedImage;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a bad path yields UnsetValue
                // instead of an error in the binding.
                CDtDefines.LOGGER.LogErrorException(ex);
                returnValue = DependencyProperty.UnsetValue;
            }
            
            return returnValue;
       }

        /// <summary>
        /// ターゲットからソースへのコンバートバック処理
        /// </summary>
        /// <param name="i_value">ターゲットとなる値</param>
        /// <param name="i_targetType">コンバートバック処理を行う値の型 </param>
        /// <param name="i_parameter">使用されるコンバーター・パラメーター</param>
        /// <param name="i_culture">コンバーターで使用するカルチャ</param>
        /// <returns>コンバートされた値</returns>
        /// <exception cref="System.NotSupportedException">呼び出されると常に例外が発生する</exception>
        /// <remarks>
        /// ターゲットからソースへのコンバートバック処理を行う。
        /// </remarks>
        public object ConvertBack(object i_value, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // Reverse conversion is not supported; any two-way use of this converter throws here.
            throw new NotSupportedException();
        }
        
#endregion

        /// <summary>
        /// クラスの情報を文字列で返します。
        /// </summary>
        /// <returns>クラスの情報</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // With the default value the result is "LimitWidth : NaN".
            sb.Append("LimitWidth : ").Append(this.LimitWidth);
            return sb.ToString();
        }
    }
    
#endregion

}
