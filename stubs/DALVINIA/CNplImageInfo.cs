// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the information of one image drawn on a page
// (ICNPLImageInfo), taken from the image XObject and the matrix it is drawn with.
using System;
using PdfSharp.Pdf;

namespace DALVINIA
{
    /// <summary>Information of an image resource drawn on a page.</summary>
    internal sealed class CNplImageInfo : CNplObject
    {
        /// <summary>Image format numbers: JPEG, CCITT, BMP, BMP (zip), TIFF.</summary>
        internal const int FORMAT_JPEG = 1;
        internal const int FORMAT_CCITT = 2;
        internal const int FORMAT_BMP = 3;
        internal const int FORMAT_BMP_ZIP = 4;
        internal const int FORMAT_TIFF = 5;

        internal CNplImageInfo(int i_pageNumber, CNplDrawnImage i_image)
        {
            PageNumber = i_pageNumber;
            ResourceName = i_image.ResourceName;
            Format = FormatOf(i_image.Image);
            PixelWidth = i_image.Image.Elements.GetInteger("/Width");
            PixelHeight = i_image.Image.Elements.GetInteger("/Height");
            BitsPerComponent = i_image.Image.Elements.GetInteger("/BitsPerComponent");
            PdfItem colorSpace = i_image.Image.Elements.GetValue("/ColorSpace");
            PdfArray colorSpaceArray = colorSpace as PdfArray;
            if (colorSpaceArray != null && colorSpaceArray.Elements.Count > 0)
            {
                ColorSpace = colorSpaceArray.Elements.GetName(0).TrimStart('/');
            }
            else
            {
                string name = i_image.Image.Elements.GetName("/ColorSpace");
                ColorSpace = string.IsNullOrEmpty(name) ? string.Empty : name.TrimStart('/');
            }
            // The unit square of the image is drawn through the matrix: its sides give the shown size.
            ScaleWidth = Math.Sqrt(i_image.Matrix.M11 * i_image.Matrix.M11 + i_image.Matrix.M12 * i_image.Matrix.M12);
            ScaleHeight = Math.Sqrt(i_image.Matrix.M21 * i_image.Matrix.M21 + i_image.Matrix.M22 * i_image.Matrix.M22);
        }

        internal string ResourceName { get; private set; }
        internal int PageNumber { get; private set; }
        internal int Format { get; private set; }
        internal double ScaleWidth { get; private set; }
        internal double ScaleHeight { get; private set; }
        internal int PixelWidth { get; private set; }
        internal int PixelHeight { get; private set; }
        internal int BitsPerComponent { get; private set; }
        internal string ColorSpace { get; private set; }

        /// <summary>The engine's format number of an image XObject, from its (last) filter.</summary>
        internal static int FormatOf(PdfDictionary i_image)
        {
            string filter = i_image.Elements.GetName("/Filter");
            PdfArray filters = i_image.Elements.GetValue("/Filter") as PdfArray;
            if (filters != null && filters.Elements.Count > 0)
            {
                filter = filters.Elements.GetName(filters.Elements.Count - 1);
            }
            switch (filter)
            {
                case "/DCTDecode":
                    return FORMAT_JPEG;
                case "/CCITTFaxDecode":
                    return FORMAT_CCITT;
                case "/FlateDecode":
                    return FORMAT_BMP_ZIP;
                case "/JBIG2Decode":
                case "/JPXDecode":
                    return FORMAT_TIFF;
                default:
                    return FORMAT_BMP;
            }
        }
    }
}
