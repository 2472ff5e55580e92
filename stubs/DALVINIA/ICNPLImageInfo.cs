// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the image information interface (ICNPLImageInfo*): the
// resource name, page, format, shown and pixel size, bits per component and colour space of a drawn image.
using System;

namespace DALVINIA
{
    public unsafe partial struct ICNPLImageInfo
    {
        public ushort GetResourceName(out string o_resourceName, out uint o_detailedErrorCode)
        {
            string name = null;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { name = i.ResourceName; }, out o_detailedErrorCode);
            o_resourceName = name;
            return result;
        }

        public ushort GetPageNumber(out int o_pageNumber, out uint o_detailedErrorCode)
        {
            int page = 0;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { page = i.PageNumber; }, out o_detailedErrorCode);
            o_pageNumber = page;
            return result;
        }

        public ushort GetImageFormat(out int o_imageFormat, out uint o_detailedErrorCode)
        {
            int format = 0;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { format = i.Format; }, out o_detailedErrorCode);
            o_imageFormat = format;
            return result;
        }

        /// <summary>Size the image is shown at (16.16 points).</summary>
        public ushort GetScaleSize(out int o_scaleWidth, out int o_scaleHeight, out uint o_detailedErrorCode)
        {
            double width = 0;
            double height = 0;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { width = i.ScaleWidth; height = i.ScaleHeight; }, out o_detailedErrorCode);
            o_scaleWidth = CNplValue.ToFixed(width);
            o_scaleHeight = CNplValue.ToFixed(height);
            return result;
        }

        public ushort GetPixelSize(out int o_pixelWidth, out int o_pixelHeight, out uint o_detailedErrorCode)
        {
            int width = 0;
            int height = 0;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { width = i.PixelWidth; height = i.PixelHeight; }, out o_detailedErrorCode);
            o_pixelWidth = width;
            o_pixelHeight = height;
            return result;
        }

        public ushort GetBitsPerComponent(out int o_bitsPerComponent, out uint o_detailedErrorCode)
        {
            int bits = 0;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { bits = i.BitsPerComponent; }, out o_detailedErrorCode);
            o_bitsPerComponent = bits;
            return result;
        }

        public ushort GetColorSpace(out string o_colorSpace, out uint o_detailedErrorCode)
        {
            string colorSpace = null;
            ushort result = CNplCall.Run<CNplImageInfo>(m_object, i => { colorSpace = i.ColorSpace; }, out o_detailedErrorCode);
            o_colorSpace = colorSpace;
            return result;
        }
    }
}
