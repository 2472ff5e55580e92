/*
 * Loads the image at a file path string as a decoded bitmap frame for use as an image source. It
 * returns null when the path is empty or the file does not exist.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    public class CDtImageSourceConverter : IValueConverter
    {
        #region Constructor

        public CDtImageSourceConverter()
        {
        }

        #endregion

        public override string ToString()
        {
            return $"Base:{base.ToString()}";
        }

        #region Method

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            // FileShare.Read lets other readers keep the file open while it is being decoded.
            using (System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                // OnLoad decodes the pixels at once. This is needed because the using block
                // disposes the stream before the frame is ever rendered.
                BitmapDecoder decoder = BitmapDecoder.Create(
                        file,
                        BitmapCreateOptions.None,
                        BitmapCacheOption.OnLoad );
                // Only the first frame is returned, so later frames of a multi-frame image are
                // dropped.
                return decoder.Frames[0];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
