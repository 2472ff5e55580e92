// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the page interface (ICNPLPage*) the managed wrapper
// calls for the page itself: rotation, size, boundary boxes, page number, colour class, drawing (blank: the
// stand-in does not render) and imposition of another page. Each call finds its CNplPage and returns the
// engine error code (0 for success) with a detailed code.
using System;
using System.Runtime.InteropServices;

namespace DALVINIA
{
    /// <summary>
    /// Progress callback of a drawing (the wrappers' CallBackFunctionHandler, platform default convention): the
    /// ratio done (16.16) and the caller's data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate int CNplProgressCallBack(int i_progressRatio, IntPtr i_data);

    public unsafe partial struct ICNPLPage
    {
        /// <summary>IwControlFlags bits that ask for a drawing without colour.</summary>
        private const uint CONTROL_DRAW_GRAY_SCALE = 16777216U;
        private const uint CONTROL_DRAW_BLACK_AND_WHITE = 4194304U;

        public ushort GetRotate(out int o_rotateAngle, out uint o_detailedErrorCode)
        {
            int angle = 0;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); angle = p.Rotate; }, out o_detailedErrorCode);
            o_rotateAngle = angle;
            return result;
        }

        public ushort SetRotate(int i_rotateAngle, int i_absoluteAngle, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.SetRotate(i_rotateAngle, i_absoluteAngle != 0), out o_detailedErrorCode);
        }

        /// <summary>Size of the page as shown (16.16 points).</summary>
        public ushort GetSize(out int o_width, out int o_height, out uint o_detailedErrorCode)
        {
            double width = 0;
            double height = 0;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); p.GetSize(out width, out height); }, out o_detailedErrorCode);
            o_width = CNplValue.ToFixed(width);
            o_height = CNplValue.ToFixed(height);
            return result;
        }

        public ushort GetPageNumber(out int o_pageNumber, out uint o_detailedErrorCode)
        {
            int number = -1;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); number = p.Index; }, out o_detailedErrorCode);
            o_pageNumber = number;
            return result;
        }

        /// <summary>A boundary box (16.16 points) in user space or, for coordinate type 2, in application coordinates.</summary>
        public ushort GetBoundaryBox(int i_boxType, int i_coordinate, out int o_left, out int o_top, out int o_right, out int o_bottom,
            out uint o_detailedErrorCode)
        {
            double[] box = new double[4];
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                PdfSharp.Pdf.PdfRectangle rect = p.GetBox(i_boxType);
                if (i_coordinate == CNplPage.COORDINATE_APPLICATION)
                {
                    double x1, y1, x2, y2;
                    p.ToApplication(rect.X1, rect.Y2, out x1, out y1);
                    p.ToApplication(rect.X2, rect.Y1, out x2, out y2);
                    box = new[] { Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2) };
                }
                else
                {
                    box = new[] { rect.X1, rect.Y2, rect.X2, rect.Y1 };
                }
            }, out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(box[0]);
            o_top = CNplValue.ToFixed(box[1]);
            o_right = CNplValue.ToFixed(box[2]);
            o_bottom = CNplValue.ToFixed(box[3]);
            return result;
        }

        public ushort SetBoundaryBox(int i_boxType, int i_coordinate, int i_left, int i_top, int i_right, int i_bottom, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                double x1 = CNplValue.ToDouble(i_left);
                double y1 = CNplValue.ToDouble(i_top);
                double x2 = CNplValue.ToDouble(i_right);
                double y2 = CNplValue.ToDouble(i_bottom);
                if (i_coordinate == CNplPage.COORDINATE_APPLICATION)
                {
                    p.ToUser(x1, y1, out x1, out y1);
                    p.ToUser(x2, y2, out x2, out y2);
                }
                p.SetBox(i_boxType, x1, y1, x2, y2);
            }, out o_detailedErrorCode);
        }

        public ushort RemoveBoundaryBox(int i_boxType, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.RemoveBox(i_boxType), out o_detailedErrorCode);
        }

        /// <summary>Colour class of the page (1 black and white, 2 gray, 3 colour), as drawn with the control flags.</summary>
        public ushort GetColorType(uint i_controlFlags, out int o_colorType, out uint o_detailedErrorCode)
        {
            int colorType = 0;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                colorType = p.GetColorType();
                if ((i_controlFlags & CONTROL_DRAW_BLACK_AND_WHITE) != 0)
                {
                    colorType = CNplContent.COLOR_BLACK_AND_WHITE;
                }
                else if ((i_controlFlags & CONTROL_DRAW_GRAY_SCALE) != 0)
                {
                    colorType = Math.Min(colorType, CNplContent.COLOR_GRAYSCALE);
                }
            }, out o_detailedErrorCode);
            o_colorType = colorType;
            return result;
        }

        /// <summary>
        /// Draws the page to memory as a TIFF, as an IW_DRAWING_INFO asks (zoom at 20, resolutions at 24 and 28,
        /// extra rotation at 32, all 16.16; a resolution of int.MaxValue is the default); the progress callback (may be zero) hears of the finished drawing.
        /// </summary>
        public ushort DrawToMemory(IntPtr i_drawingInfo, IntPtr i_callBack, IntPtr i_callBackData, out byte[] o_imageData, out uint o_detailedErrorCode)
        {
            byte[] image = new byte[0];
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                if (i_drawingInfo == IntPtr.Zero)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                image = p.DrawToMemory(
                    CNplValue.ToDouble(Marshal.ReadInt32(i_drawingInfo, 20)),
                    resolutionOf(Marshal.ReadInt32(i_drawingInfo, 24)),
                    resolutionOf(Marshal.ReadInt32(i_drawingInfo, 28)),
                    (int)Math.Round(CNplValue.ToDouble(Marshal.ReadInt32(i_drawingInfo, 32))));
                if (i_callBack != IntPtr.Zero)
                {
                    CNplProgressCallBack progress = (CNplProgressCallBack)Marshal.GetDelegateForFunctionPointer(i_callBack, typeof(CNplProgressCallBack));
                    progress(CNplValue.FIXED_ONE, i_callBackData);
                }
            }, out o_detailedErrorCode);
            o_imageData = image;
            return result;
        }

        /// <summary>A resolution of a drawing information (16.16 dots per inch); the maximum value asks for the default, 72.</summary>
        private static double resolutionOf(int i_fixed)
        {
            return i_fixed == int.MaxValue ? 72.0 : CNplValue.ToDouble(i_fixed);
        }

        /// <summary>Drawing into a window's device context needs a renderer the stand-in does not have: UNSUPPORTED_OPERATION.</summary>
        public ushort DrawToWindow(IntPtr i_drawingInfo, IntPtr i_callBack, IntPtr i_callBackData, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                if (i_drawingInfo == IntPtr.Zero)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                throw CNplError.Fail(CNplError.UNSUPPORTED_OPERATION);
            }, out o_detailedErrorCode);
        }

        /// <summary>
        /// Draws another page onto this one: its lower left corner at (i_x, i_y) in user space, scaled by i_zoom,
        /// turned by i_rotateAngle (1/1000 degrees, counter-clockwise), clipped to the source rectangle
        /// (user space of the source page; none when empty). io_objectNumber names the imposed object: 0 asks the
        /// engine for a new number, which it returns.
        /// </summary>
        public ushort ImposePage(ICNPLPage* i_sourcePage, ref int io_objectNumber, int i_x, int i_y, int i_zoom, int i_rotateAngle,
            int i_clipLeft, int i_clipTop, int i_clipRight, int i_clipBottom, int i_valid, out uint o_detailedErrorCode)
        {
            int objectNumber = io_objectNumber;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                CNplPage source = CNplObject.FromPointer<CNplPage>((IntPtr)i_sourcePage);
                if (source == null)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                objectNumber = p.ImposePage(source, objectNumber, CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y), CNplValue.ToDouble(i_zoom),
                    i_rotateAngle / 1000.0, CNplValue.ToDouble(i_clipLeft), CNplValue.ToDouble(i_clipTop),
                    CNplValue.ToDouble(i_clipRight), CNplValue.ToDouble(i_clipBottom));
            }, out o_detailedErrorCode);
            io_objectNumber = objectNumber;
            return result;
        }
        #region annotation list

        public ushort GetNumAnnotations(out uint o_numAnnotations, out uint o_detailedErrorCode)
        {
            int count = 0;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); count = p.AnnotationCount; }, out o_detailedErrorCode);
            o_numAnnotations = (uint)count;
            return result;
        }

        public ushort RemoveAnnotation(uint[] i_targetIndex, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.RemoveAnnotations(i_targetIndex), out o_detailedErrorCode);
        }

        /// <summary>Moves annotations by a displacement (16.16, user space).</summary>
        public ushort MoveAnnotation(uint[] i_targetIndex, int i_displacementX, int i_displacementY, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.MoveAnnotations(i_targetIndex, CNplValue.ToDouble(i_displacementX), CNplValue.ToDouble(i_displacementY)), out o_detailedErrorCode);
        }

        /// <summary>Resizes annotations by moving a corner (IwCorner) to a point (16.16, user space).</summary>
        public ushort ResizeAnnotation(uint[] i_targetIndex, int i_x, int i_y, int i_corner, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.ResizeAnnotations(i_targetIndex, CNplValue.ToDouble(i_x), CNplValue.ToDouble(i_y), i_corner), out o_detailedErrorCode);
        }

        public ushort ChangeAnnotationOrder(uint[] i_targetIndex, int i_overlapOrder, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.ChangeAnnotationOrder(i_targetIndex, i_overlapOrder), out o_detailedErrorCode);
        }

        public ushort CopyAnnotation(uint[] i_targetIndex, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.CopyAnnotations(i_targetIndex), out o_detailedErrorCode);
        }

        public ushort CutAnnotation(uint[] i_targetIndex, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.CutAnnotations(i_targetIndex), out o_detailedErrorCode);
        }

        public ushort CreateAnnotationGroup(uint[] i_groupIndexList, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.CreateAnnotationGroup(i_groupIndexList), out o_detailedErrorCode);
        }

        public ushort CancelAnnotationGroup(uint i_parentIndex, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => p.CancelAnnotationGroup(i_parentIndex), out o_detailedErrorCode);
        }

        #endregion
        #region form fields and piece info

        /// <summary>Puts a form field on the page, sharing the value of i_share (may be null); 0 (false) when the field is on a page already.</summary>
        public ushort AddAcroField(ICNPLAcroField* i_acroField, ICNPLAcroField* i_share, out int o_added, out uint o_detailedErrorCode)
        {
            bool added = false;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                CNplAcroField field = CNplObject.FromPointer<CNplAcroField>((IntPtr)i_acroField);
                if (field == null)
                {
                    throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
                }
                added = CNplAcroField.AddToPage(p.Document, p.PdfPage, field, CNplObject.FromPointer<CNplAcroField>((IntPtr)i_share));
            }, out o_detailedErrorCode);
            o_added = added ? 1 : 0;
            return result;
        }

        public ushort RemoveAcroField(int i_objectNumber, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); CNplAcroField.RemoveFromPage(p.Document, p.PdfPage, i_objectNumber); }, out o_detailedErrorCode);
        }

        public ushort GetAcroField(int i_objectNumber, out ICNPLAcroField* o_acroField, out uint o_detailedErrorCode)
        {
            IntPtr field = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); field = CNplAcroField.OnPage(p.Document, p.PdfPage, i_objectNumber).Pointer; }, out o_detailedErrorCode);
            o_acroField = (ICNPLAcroField*)field;
            return result;
        }

        /// <summary>PDF object numbers of the page's form fields of a type (IwAcroFieldType; 0 for all).</summary>
        public ushort GetAcroFieldObjectNumber(int i_acroFieldType, out int[] o_objectNumbers, out uint o_detailedErrorCode)
        {
            int[] numbers = new int[0];
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); numbers = CNplAcroField.ObjectNumbers(p.Document, p.PdfPage, i_acroFieldType); }, out o_detailedErrorCode);
            o_objectNumbers = numbers;
            return result;
        }

        public ushort CreatePieceInfo(string i_key, byte[] i_data, out ICNPLPieceInfo* o_pieceInfo, out uint o_detailedErrorCode)
        {
            IntPtr info = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); info = CNplPieceInfo.CreateForPage(p.Document, p.PdfPage, i_key, i_data).Pointer; }, out o_detailedErrorCode);
            o_pieceInfo = (ICNPLPieceInfo*)info;
            return result;
        }

        /// <summary>The piece info of the page; a null pointer when it has none.</summary>
        public ushort GetPieceInfo(out ICNPLPieceInfo* o_pieceInfo, out uint o_detailedErrorCode)
        {
            IntPtr info = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplPage>(m_object, p =>
            {
                p.RequireInDocument();
                CNplPieceInfo found = CNplPieceInfo.GetForPage(p.Document, p.PdfPage);
                info = found == null ? IntPtr.Zero : found.Pointer;
            }, out o_detailedErrorCode);
            o_pieceInfo = (ICNPLPieceInfo*)info;
            return result;
        }

        /// <summary>Removes the piece info of the page; 0 (false) when it had none.</summary>
        public ushort RemovePieceInfo(out int o_removed, out uint o_detailedErrorCode)
        {
            bool removed = false;
            ushort result = CNplCall.Run<CNplPage>(m_object, p => { p.RequireInDocument(); removed = CNplPieceInfo.RemoveForPage(p.Document, p.PdfPage); }, out o_detailedErrorCode);
            o_removed = removed ? 1 : 0;
            return result;
        }

        #endregion
    }
}
