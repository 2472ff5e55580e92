// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine document's image work over PDFsharp:
// image information of pages, image resources read out and replaced, images written to files, image streams
// moved out to a file and back, pages made from an image file, and pages that are one image only.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DALVINIA
{
    internal sealed partial class CNplDocument
    {
        private readonly List<CNplImageInfo> m_imageInfos = new List<CNplImageInfo>();

        /// <summary>
        /// Image information of the images drawn on pages i_startPage to i_endPage (0-based, both included), at
        /// most i_maxLimit of them (0: no limit). The objects stay with the document until released.
        /// </summary>
        internal List<CNplImageInfo> GetImageInfos(int i_startPage, int i_endPage, int i_maxLimit)
        {
            RequirePageRange(i_startPage, i_endPage);
            if (i_maxLimit < 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            List<CNplImageInfo> result = new List<CNplImageInfo>();
            for (int page = i_startPage; page <= i_endPage; page++)
            {
                foreach (CNplDrawnImage image in CNplContent.Read(Pdf.Pages[page]).Images)
                {
                    if (i_maxLimit > 0 && result.Count >= i_maxLimit)
                    {
                        return result;
                    }
                    CNplImageInfo info = new CNplImageInfo(page, image);
                    m_imageInfos.Add(info);
                    result.Add(info);
                }
            }
            return result;
        }

        /// <summary>Frees the image information objects handed out for pages i_startPage to i_endPage.</summary>
        internal void ReleaseImageInfos(int i_startPage, int i_endPage)
        {
            RequireOpen();
            if (i_startPage < 0 || i_endPage < i_startPage)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            for (int i = m_imageInfos.Count - 1; i >= 0; i--)
            {
                if (m_imageInfos[i].PageNumber >= i_startPage && m_imageInfos[i].PageNumber <= i_endPage)
                {
                    m_imageInfos[i].Release();
                    m_imageInfos.RemoveAt(i);
                }
            }
        }

        /// <summary>The image data of an image resource of a page: JPEG and CCITT data as stored, others as a BMP file.</summary>
        internal byte[] GetImageResource(int i_pageNumber, string i_resourceName, out int o_format)
        {
            PdfDictionary image = findImage(i_pageNumber, i_resourceName);
            o_format = CNplImageInfo.FormatOf(image);
            if (o_format == CNplImageInfo.FORMAT_JPEG || o_format == CNplImageInfo.FORMAT_CCITT)
            {
                return image.Stream.Value;
            }
            if (o_format == CNplImageInfo.FORMAT_TIFF)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            return rasterOf(image).ToBmp();
        }

        /// <summary>
        /// Replaces the data of an image resource of a page with JPEG or BMP data. Unless i_replaceShared, an image
        /// that other pages draw too is replaced for this page only.
        /// </summary>
        internal void ReplaceImage(int i_pageNumber, string i_resourceName, int i_format, byte[] i_data, bool i_replaceShared)
        {
            PdfDictionary image = findImage(i_pageNumber, i_resourceName);
            if (i_data == null || i_data.Length == 0)
            {
                throw CNplError.Fail(CNplError.NO_SOURCE_DATA);
            }
            if (!i_replaceShared && isSharedImage(i_pageNumber, image))
            {
                PdfDictionary copy = new PdfDictionary(Pdf);
                Pdf.Internals.AddObject(copy);
                xObjectsOf(i_pageNumber).Elements.SetReference("/" + i_resourceName, copy);
                image = copy;
                image.Elements.SetName("/Type", "/XObject");
                image.Elements.SetName("/Subtype", "/Image");
            }
            image.Elements.Remove("/Filter");
            image.Elements.Remove("/DecodeParms");
            image.Elements.Remove("/Decode");
            image.Elements.Remove("/SMask");
            if (i_format == CNplImageInfo.FORMAT_JPEG)
            {
                CNplRaster header = CNplRaster.JpegHeader(i_data);
                setImageStream(image, i_data, header);
                image.Elements.SetName("/Filter", "/DCTDecode");
            }
            else if (i_format == CNplImageInfo.FORMAT_BMP || i_format == CNplImageInfo.FORMAT_BMP_ZIP)
            {
                CNplRaster raster = CNplRaster.FromBmp(i_data);
                setImageStream(image, raster.Samples, raster);
                image.Stream.Zip();
            }
            else
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            MarkEdited(Pdf.Pages[i_pageNumber]);
        }

        /// <summary>
        /// Writes the images of i_numPages pages from i_startPage to a folder: "prefix" + page number (1-based,
        /// four digits) + "_" + image number (1-based) + ".jpg", ".ccitt" or ".bmp".
        /// </summary>
        internal void WriteImages(string i_folder, string i_prefix, int i_startPage, int i_numPages)
        {
            RequirePageRange(i_startPage, i_startPage + i_numPages - 1);
            if (string.IsNullOrEmpty(i_folder) || !Directory.Exists(i_folder))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            for (int page = i_startPage; page < i_startPage + i_numPages; page++)
            {
                int number = 0;
                foreach (CNplDrawnImage image in CNplContent.Read(Pdf.Pages[page]).Images)
                {
                    int format;
                    byte[] data = GetImageResource(page, image.ResourceName, out format);
                    string extension = format == CNplImageInfo.FORMAT_JPEG ? ".jpg" : format == CNplImageInfo.FORMAT_CCITT ? ".ccitt" : ".bmp";
                    number++;
                    File.WriteAllBytes(Path.Combine(i_folder, string.Format("{0}{1:D4}_{2}{3}", i_prefix, page + 1, number, extension)), data);
                }
            }
        }

        /// <summary>Moves the data of an image (PDF object number) of a page out to a file the stream names (/F).</summary>
        internal void ExternalizeImage(int i_pageNumber, int i_objectNumber, string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDictionary image = findImage(i_pageNumber, i_objectNumber);
            if (image.Elements.ContainsKey("/F"))
            {
                throw CNplError.Fail(CNplError.ALREADY_DATA_EXIST);
            }
            File.WriteAllBytes(i_filePath, image.Stream.Value);
            image.Elements.SetString("/F", i_filePath);
            moveKey(image, "/Filter", "/FFilter");
            moveKey(image, "/DecodeParms", "/FDecodeParms");
            image.Stream.Value = new byte[0];
            MarkEdited(Pdf.Pages[i_pageNumber]);
        }

        /// <summary>Brings the data of an externalized image (PDF object number) of a page back into its stream.</summary>
        internal void InternalizeImage(int i_pageNumber, int i_objectNumber)
        {
            PdfDictionary image = findImage(i_pageNumber, i_objectNumber);
            string filePath = image.Elements.GetString("/F");
            if (string.IsNullOrEmpty(filePath))
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            if (!File.Exists(filePath))
            {
                throw CNplError.Fail(CNplError.NO_EXTERNAL_FILE);
            }
            image.Stream.Value = File.ReadAllBytes(filePath);
            image.Elements.Remove("/F");
            moveKey(image, "/FFilter", "/Filter");
            moveKey(image, "/FDecodeParms", "/DecodeParms");
            MarkEdited(Pdf.Pages[i_pageNumber]);
        }

        /// <summary>Inserts a page showing an image file at its own size after a page (-1: before the first); returns the pages added.</summary>
        internal int InsertImagePage(int i_insertPageAfter, string i_imageFilePath)
        {
            RequireOpen();
            if (i_insertPageAfter < -1 || i_insertPageAfter >= Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (string.IsNullOrEmpty(i_imageFilePath) || !File.Exists(i_imageFilePath))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            XImage image;
            try
            {
                image = XImage.FromFile(i_imageFilePath);
            }
            catch (Exception e)
            {
                throw new CNplException(CNplError.UNSUPPORTED_IMAGE, 0, e);
            }
            using (image)
            {
                PdfPage page = Pdf.Pages.Insert(i_insertPageAfter + 1);
                page.Elements.SetRectangle("/MediaBox", new PdfRectangle(new XPoint(0, 0), new XPoint(image.PointWidth, image.PointHeight)));
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                {
                    graphics.DrawImage(image, 0, 0, image.PointWidth, image.PointHeight);
                }
                MarkEdited(page);
            }
            return 1;
        }

        /// <summary>
        /// Pages from i_startPage to i_endPage that show one image and nothing else; with i_annotsCheck a page
        /// with annotations is not such a page.
        /// </summary>
        internal List<int> GetMonolithicImagePages(int i_startPage, int i_endPage, bool i_annotsCheck)
        {
            RequirePageRange(i_startPage, i_endPage);
            List<int> pages = new List<int>();
            for (int page = i_startPage; page <= i_endPage; page++)
            {
                CNplContent content = CNplContent.Read(Pdf.Pages[page]);
                if (content.Images.Count == 1 && !content.PaintsOtherThanImages &&
                    !(i_annotsCheck && Pdf.Pages[page].Annotations.Count > 0))
                {
                    pages.Add(page);
                }
            }
            return pages;
        }

        #region helpers

        /// <summary>Throws INVALID_ARGUMENT unless both pages are in the document and in order.</summary>
        internal void RequirePageRange(int i_startPage, int i_endPage)
        {
            RequireOpen();
            if (i_startPage < 0 || i_endPage < i_startPage || i_endPage >= Pdf.PageCount)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
        }

        private PdfDictionary xObjectsOf(int i_pageNumber)
        {
            RequirePageIndex(i_pageNumber);
            PdfDictionary xObjects = Pdf.Pages[i_pageNumber].Resources.Elements.GetDictionary("/XObject");
            if (xObjects == null)
            {
                throw CNplError.Fail(CNplError.NO_IMAGE_RESOURCE);
            }
            return xObjects;
        }

        private PdfDictionary findImage(int i_pageNumber, string i_resourceName)
        {
            if (string.IsNullOrEmpty(i_resourceName))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDictionary image = xObjectsOf(i_pageNumber).Elements.GetDictionary("/" + i_resourceName.TrimStart('/'));
            if (image == null || image.Elements.GetName("/Subtype") != "/Image" || image.Stream == null)
            {
                throw CNplError.Fail(CNplError.NO_IMAGE_RESOURCE);
            }
            return image;
        }

        private PdfDictionary findImage(int i_pageNumber, int i_objectNumber)
        {
            foreach (CNplDrawnImage drawn in CNplContent.Read(Pdf.Pages[RequiredPage(i_pageNumber)]).Images)
            {
                if (drawn.Image.Reference != null && drawn.Image.Reference.ObjectNumber == i_objectNumber)
                {
                    return drawn.Image;
                }
            }
            throw CNplError.Fail(CNplError.NO_IMAGE_RESOURCE);
        }

        private int RequiredPage(int i_pageNumber)
        {
            RequirePageIndex(i_pageNumber);
            return i_pageNumber;
        }

        private bool isSharedImage(int i_pageNumber, PdfDictionary i_image)
        {
            for (int page = 0; page < Pdf.PageCount; page++)
            {
                if (page == i_pageNumber)
                {
                    continue;
                }
                PdfDictionary xObjects = Pdf.Pages[page].Resources.Elements.GetDictionary("/XObject");
                if (xObjects == null)
                {
                    continue;
                }
                foreach (string key in xObjects.Elements.Keys)
                {
                    if (xObjects.Elements.GetDictionary(key) == i_image)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void setImageStream(PdfDictionary io_image, byte[] i_data, CNplRaster i_raster)
        {
            io_image.Elements.SetInteger("/Width", i_raster.Width);
            io_image.Elements.SetInteger("/Height", i_raster.Height);
            io_image.Elements.SetInteger("/BitsPerComponent", i_raster.BitsPerComponent);
            io_image.Elements.SetName("/ColorSpace", i_raster.Components == 1 ? "/DeviceGray" : i_raster.Components == 4 ? "/DeviceCMYK" : "/DeviceRGB");
            if (io_image.Stream == null)
            {
                io_image.CreateStream(i_data);
            }
            else
            {
                io_image.Stream.Value = i_data;
            }
        }

        private static void moveKey(PdfDictionary io_dictionary, string i_from, string i_to)
        {
            if (io_dictionary.Elements.ContainsKey(i_from))
            {
                io_dictionary.Elements[i_to] = io_dictionary.Elements[i_from];
                io_dictionary.Elements.Remove(i_from);
            }
        }

        /// <summary>The decoded samples of an image XObject in a device gray or RGB colour space.</summary>
        private static CNplRaster rasterOf(PdfDictionary i_image)
        {
            int components;
            string colorSpace = i_image.Elements.GetName("/ColorSpace");
            PdfArray colorSpaceArray = i_image.Elements.GetValue("/ColorSpace") as PdfArray;
            if (colorSpaceArray != null && colorSpaceArray.Elements.Count == 2 && colorSpaceArray.Elements.GetName(0) == "/ICCBased")
            {
                PdfDictionary profile = colorSpaceArray.Elements.GetDictionary(1);
                components = profile == null ? 0 : profile.Elements.GetInteger("/N");
            }
            else if (colorSpace == "/DeviceGray" || colorSpace == "/CalGray" || i_image.Elements.GetBoolean("/ImageMask"))
            {
                components = 1;
            }
            else if (colorSpace == "/DeviceRGB" || colorSpace == "/CalRGB")
            {
                components = 3;
            }
            else
            {
                components = 0;
            }
            int bits = i_image.Elements.GetBoolean("/ImageMask") ? 1 : i_image.Elements.GetInteger("/BitsPerComponent");
            CNplRaster raster = new CNplRaster
            {
                Width = i_image.Elements.GetInteger("/Width"),
                Height = i_image.Elements.GetInteger("/Height"),
                Components = components,
                BitsPerComponent = bits,
            };
            if ((components != 1 && components != 3) || raster.Width <= 0 || raster.Height <= 0)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            byte[] samples = i_image.Stream.UnfilteredValue;
            if (samples == null || samples.Length < raster.RowBytes * raster.Height)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_FILTER);
            }
            raster.Samples = samples;
            return raster;
        }

        #endregion
    }
}
