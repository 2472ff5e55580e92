/*
 * Turns a Base64 image string into a frozen WPF ImageSource. It decodes the bytes into a GDI+
 * image, converts its bitmap handle into a BitmapSource, and then frees the handle. Invalid image
 * data is rethrown as the library's argument exception.
 */
using System;
using System.Web.Services.Protocols;
using System.IO;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;
using System.Web.Services;
using System.CodeDom.Compiler;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Define common method
    /// <para lang="ja">共通メソッドクラスを定義する(NewDM)</para>
    /// </summary>
    internal static class CDtCommonMethodNewDM
    {
        #region - GetInputStreamFromImageSorurce
        /// <summary>
        /// Get an ImageSource object from a BASE64 encoded image string
        /// </summary>
        /// <param name="encodedString">BASE64 encoded image</param>
        /// <returns>an ImageSource object</returns>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public static System.Windows.Media.ImageSource GetImageSourceFromEncodedString(string encodedString)
        {
            try
            {
                //BASE64Encoding
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(encodedString)))
                {
                    using (var image = System.Drawing.Image.FromStream(stream))
                    {
                    // Images that are not a Bitmap are not converted, and the method returns null
                    // for them.
                    var source = image as System.Drawing.Bitmap;
                    if (source != null)
                    {
                        var handle = source.GetHbitmap();
                        var ret = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        // The bitmap handle is freed as soon as the BitmapSource has been created
                        // from it.
                        NativeMethods.DeleteObject(handle);
                        if (ret.CanFreeze)
                        {
                            // Freezing makes the image read-only so other threads can use it.
                            ret.Freeze();
                        }
                        return ret;
                    }
                    }
                }
            }
            catch (ArgumentException e)
            {
                // Data that decodes but is not a readable image surfaces here. Invalid Base64
                // raises a FormatException, which is not caught.
                throw CDtArgumentException.NewInstance("image format is abnormal.", e);
            }
            return null;
        }
        #endregion
    }
}
