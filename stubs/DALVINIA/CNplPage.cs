// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine page, over a PDFsharp page. It turns the
// page (rotation, boundary boxes, size) and maps application coordinates (points, top-down, from the top-left
// corner of the crop box as shown, i.e. after the page rotation) to PDF user space and back.
using System;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DALVINIA
{
    /// <summary>An engine page: a page of its document's PDFsharp document.</summary>
    internal sealed partial class CNplPage : CNplObject
    {
        /// <summary>PDF box names by the engine's box type numbers (1 media, 2 crop, 3 bleed, 4 trim, 5 art).</summary>
        private static readonly string[] s_boxKeys = { null, "/MediaBox", "/CropBox", "/BleedBox", "/TrimBox", "/ArtBox" };

        /// <summary>Box type "as the page has it" (the crop box).</summary>
        internal const int BOX_INDEFINITE = -2;
        internal const int BOX_MEDIA = 1;
        internal const int BOX_CROP = 2;

        /// <summary>Coordinate type numbers: application coordinates (top-down, as shown); others are user space.</summary>
        internal const int COORDINATE_APPLICATION = 2;

        internal CNplPage(CNplDocument i_document, PdfPage i_pdfPage)
        {
            Document = i_document;
            PdfPage = i_pdfPage;
        }

        /// <summary>The document the page belongs to.</summary>
        internal CNplDocument Document { get; private set; }

        /// <summary>The PDFsharp page (a new object after the document was saved; null once the page was deleted then).</summary>
        internal PdfPage PdfPage { get; private set; }

        /// <summary>0-based index of the page in its document now (pages move), -1 once deleted.</summary>
        internal int Index
        {
            get { return Document.IndexOf(PdfPage); }
        }

        /// <summary>Points the page at its PDFsharp page in the document read back after a save.</summary>
        internal void Rebind(PdfPage i_pdfPage)
        {
            PdfPage = i_pdfPage;
        }

        /// <summary>Throws when the page is no longer in its document.</summary>
        internal void RequireInDocument()
        {
            Document.RequireOpen();
            if (Index < 0)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_ACCESS);
            }
        }

        #region rotation and size

        /// <summary>Page rotation in degrees: 0, 90, 180 or 270.</summary>
        internal int Rotate
        {
            get
            {
                int rotate = PdfPage.Elements.GetInteger("/Rotate") % 360;
                return rotate < 0 ? rotate + 360 : rotate;
            }
        }

        /// <summary>Turns the page to an angle (absolute) or by an angle; multiples of 90 degrees only.</summary>
        internal void SetRotate(int i_angle, bool i_absolute)
        {
            RequireInDocument();
            if (i_angle % 90 != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            int angle = ((i_absolute ? i_angle : Rotate + i_angle) % 360 + 360) % 360;
            PdfPage.Elements.SetInteger("/Rotate", angle);
            Document.MarkEdited(PdfPage);
        }

        /// <summary>A box of the page in user space; a missing crop box is the media box, a missing other box the crop box.</summary>
        internal PdfRectangle GetBox(int i_boxType)
        {
            if (i_boxType == BOX_INDEFINITE)
            {
                i_boxType = BOX_CROP;
            }
            if (i_boxType < BOX_MEDIA || i_boxType >= s_boxKeys.Length)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            string key = s_boxKeys[i_boxType];
            if (PdfPage.Elements.ContainsKey(key))
            {
                return PdfPage.Elements.GetRectangle(key);
            }
            if (i_boxType == BOX_MEDIA)
            {
                return PdfPage.MediaBox;
            }
            return GetBox(i_boxType == BOX_CROP ? BOX_MEDIA : BOX_CROP);
        }

        /// <summary>Sets a box of the page from user space corners.</summary>
        internal void SetBox(int i_boxType, double i_x1, double i_y1, double i_x2, double i_y2)
        {
            RequireInDocument();
            if (i_boxType < BOX_MEDIA || i_boxType >= s_boxKeys.Length || i_x1 == i_x2 || i_y1 == i_y2)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfPage.Elements.SetRectangle(s_boxKeys[i_boxType], new PdfRectangle(
                new XPoint(Math.Min(i_x1, i_x2), Math.Min(i_y1, i_y2)), new XPoint(Math.Max(i_x1, i_x2), Math.Max(i_y1, i_y2))));
            Document.MarkEdited(PdfPage);
        }

        /// <summary>Removes a box of the page; the media box cannot be removed.</summary>
        internal void RemoveBox(int i_boxType)
        {
            RequireInDocument();
            if (i_boxType <= BOX_MEDIA || i_boxType >= s_boxKeys.Length)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (PdfPage.Elements.ContainsKey(s_boxKeys[i_boxType]))
            {
                PdfPage.Elements.Remove(s_boxKeys[i_boxType]);
                Document.MarkEdited(PdfPage);
            }
        }

        /// <summary>Size of the page as shown (crop box, after the rotation), in points.</summary>
        internal void GetSize(out double o_width, out double o_height)
        {
            PdfRectangle crop = GetBox(BOX_CROP);
            if (Rotate == 90 || Rotate == 270)
            {
                o_width = crop.Height;
                o_height = crop.Width;
            }
            else
            {
                o_width = crop.Width;
                o_height = crop.Height;
            }
        }

        #endregion

        #region coordinates

        /// <summary>User space point of an application (shown, top-down) point.</summary>
        internal void ToUser(double i_x, double i_y, out double o_x, out double o_y)
        {
            PdfRectangle crop = GetBox(BOX_CROP);
            switch (Rotate)
            {
                case 90:
                    o_x = crop.X1 + i_y;
                    o_y = crop.Y1 + i_x;
                    break;
                case 180:
                    o_x = crop.X2 - i_x;
                    o_y = crop.Y1 + i_y;
                    break;
                case 270:
                    o_x = crop.X2 - i_y;
                    o_y = crop.Y2 - i_x;
                    break;
                default:
                    o_x = crop.X1 + i_x;
                    o_y = crop.Y2 - i_y;
                    break;
            }
        }

        /// <summary>Application (shown, top-down) point of a user space point.</summary>
        internal void ToApplication(double i_x, double i_y, out double o_x, out double o_y)
        {
            PdfRectangle crop = GetBox(BOX_CROP);
            switch (Rotate)
            {
                case 90:
                    o_x = i_y - crop.Y1;
                    o_y = i_x - crop.X1;
                    break;
                case 180:
                    o_x = crop.X2 - i_x;
                    o_y = i_y - crop.Y1;
                    break;
                case 270:
                    o_x = crop.Y2 - i_y;
                    o_y = crop.X2 - i_x;
                    break;
                default:
                    o_x = i_x - crop.X1;
                    o_y = crop.Y2 - i_y;
                    break;
            }
        }

        #endregion
        #region drawing and colour

        /// <summary>
        /// The page drawn to memory as a TIFF: the crop box at i_zoom times i_resolutionX/Y dots per inch, turned
        /// by the page rotation and i_extraRotate. The stand-in does not render: the image is blank white.
        /// </summary>
        internal byte[] DrawToMemory(double i_zoom, double i_resolutionX, double i_resolutionY, int i_extraRotate)
        {
            RequireInDocument();
            if (i_zoom <= 0 || i_resolutionX <= 0 || i_resolutionY <= 0 || i_extraRotate % 90 != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            double width;
            double height;
            GetSize(out width, out height);
            if (((i_extraRotate % 360) + 360) % 180 == 90)
            {
                double swap = width;
                width = height;
                height = swap;
            }
            int pixelWidth = Math.Max(1, (int)Math.Round(width / 72.0 * i_resolutionX * i_zoom));
            int pixelHeight = Math.Max(1, (int)Math.Round(height / 72.0 * i_resolutionY * i_zoom));
            return CNplRaster.WhiteTiff(pixelWidth, pixelHeight, (int)Math.Round(i_resolutionX), (int)Math.Round(i_resolutionY));
        }

        /// <summary>Colour class of what the page draws: 1 black and white, 2 gray, 3 colour.</summary>
        internal int GetColorType()
        {
            RequireInDocument();
            return CNplContent.Read(PdfPage).ColorType;
        }

        #endregion
        #region imposition

        private readonly System.Collections.Generic.List<int> m_imposedNumbers = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Draws a page of this or another document onto this page as a form: its lower left corner at (i_x, i_y)
        /// in user space, scaled, turned counter-clockwise by i_angle degrees and clipped to the given source
        /// rectangle (none when it is empty). Returns the number of the imposed object: i_objectNumber, or a new
        /// one for 0 (a number already used on the page is refused).
        /// </summary>
        internal int ImposePage(CNplPage i_source, int i_objectNumber, double i_x, double i_y, double i_zoom, double i_angle,
            double i_clipLeft, double i_clipTop, double i_clipRight, double i_clipBottom)
        {
            RequireInDocument();
            i_source.RequireInDocument();
            if (i_zoom <= 0 || i_objectNumber < 0 || m_imposedNumbers.Contains(i_objectNumber))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            int objectNumber = i_objectNumber;
            if (objectNumber == 0)
            {
                objectNumber = 1;
                while (m_imposedNumbers.Contains(objectNumber))
                {
                    objectNumber++;
                }
            }
            int sourceIndex = i_source.Index;
            // PDFsharp draws a page of a document read from bytes: the source document is written out for it.
            XPdfForm form = XPdfForm.FromStream(new System.IO.MemoryStream(i_source.Document.Serialize(true)));
            form.PageNumber = sourceIndex + 1;
            PdfRectangle media = GetBox(BOX_MEDIA);
            double formWidth = form.PointWidth;
            double formHeight = form.PointHeight;
            using (XGraphics graphics = XGraphics.FromPdfPage(PdfPage, XGraphicsPdfPageOptions.Append))
            {
                graphics.TranslateTransform(i_x - media.X1, media.Y2 - i_y);
                graphics.RotateTransform(-i_angle);
                graphics.ScaleTransform(i_zoom);
                if (i_clipRight > i_clipLeft && i_clipTop > i_clipBottom)
                {
                    graphics.IntersectClip(new XRect(i_clipLeft, -i_clipTop, i_clipRight - i_clipLeft, i_clipTop - i_clipBottom));
                }
                graphics.DrawImage(form, 0, -formHeight, formWidth, formHeight);
            }
            m_imposedNumbers.Add(objectNumber);
            Document.MarkEdited(PdfPage);
            return objectNumber;
        }

        #endregion
    }
}
