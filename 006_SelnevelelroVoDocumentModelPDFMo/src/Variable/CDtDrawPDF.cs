/*
 * Renders prepared field drawing data onto one PDF page through a contents editor. DrawPage reads
 * the page's crop box and stores its left-bottom corner in MediaBoxLeftBottom. Every creation
 * helper subtracts that corner from incoming coordinates, so DrawPage must set it before any
 * helper runs. For each field the order is: an optional background rectangle, then either text
 * (lines, then glyphs) or an image, then an optional four-line frame. Each object that is created
 * goes through EditObject, which clips it (except backgrounds and frames), rotates it when Radian
 * is nonzero and sets its transparency, while library errors go to SupportCPDFLAPIException or,
 * for some codes, to the CallbackCreateTextException delegate.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Drawing;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using DrawLIB = Selnevel.iW.Wrapper.CPDFL.Common;
using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// Draw info to Page.
    /// </summary>
    internal class CDtDrawPDF : CDtPDFError
    {
        #region Property
        /// <summary>
        /// Left bottom position of the page box.
        /// </summary>
        public Point MediaBoxLeftBottom { get; set; }
        #endregion

        #region Public API
        /// <summary>
        /// Draw drawInfo to CPL page.
        /// </summary>
        /// <param name="i_DALVINIAPage">CLP Page.</param>
        /// <param name="i_PageDrawInfo">PageInfo.</param>
        internal void DrawPage(CIwDALVINIAPage i_DALVINIAPage, CDtPageDrawInfo i_PageDrawInfo)
        {
            #region Log
            CDtDefines.LOGGER.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            #endregion
            // The finally block pairs the start log entry with an end entry even when drawing a
            // field throws.
            try
            {
                // Get MediaBox position.
                DrawLIB.IW_DALVINIA_FIXED nMBoxLeft = new DrawLIB.IW_DALVINIA_FIXED();
                DrawLIB.IW_DALVINIA_FIXED nMBoxBottom = new DrawLIB.IW_DALVINIA_FIXED();
                DrawLIB.IW_DALVINIA_FIXED nMBoxHeight = new DrawLIB.IW_DALVINIA_FIXED();
                // The crop box is requested from the page, not the media box, so the crop box
                // corner becomes the offset for every later coordinate.
                GetCropBoxPosition(i_DALVINIAPage, ref nMBoxLeft, ref nMBoxBottom, ref nMBoxHeight);
                // Every helper subtracts this corner from its input. For example, with a corner at
                // (36, 36), a field point (136, 236) is passed to the editor as (100, 200).
                MediaBoxLeftBottom = new Point((int)nMBoxLeft, (int)nMBoxBottom);
                // Edit field.
                DrawLIB.IwPatternMatchingOption nPatternMatchingOption = new DrawLIB.IwPatternMatchingOption();
                // One contents editor is obtained per page and shared by all fields, so every
                // object on the page is created through it in collection order.
                CIwDALVINIAContentsEditor epContentsEditor = i_DALVINIAPage.GetContentsEditor(ref nPatternMatchingOption);
                foreach (CDtFieldDrawInfo iFieldDrawInfo in i_PageDrawInfo.FieldDrawInfoCollection)
                {
                    // An exception from one field leaves the loop, so the fields after it are not
                    // drawn.
                    DrawFieldInfo(epContentsEditor, iFieldDrawInfo);
                }
            }
            finally
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion
            }
        }
        /// <summary>
        /// Get GetCropBoxPosition.
        /// </summary>
        /// <param name="i_DALVINIAPage">CLP Page.</param>
        /// <param name="o_left">Left position of CropBox.</param>
        /// <param name="o_bottom">Bottom position of CropBox.</param>
        /// <param name="o_Height">Height of CropBox.</param>
        internal static void GetCropBoxPosition(CIwDALVINIAPage i_DALVINIAPage, ref DrawLIB.IW_DALVINIA_FIXED o_left, ref DrawLIB.IW_DALVINIA_FIXED o_bottom, ref DrawLIB.IW_DALVINIA_FIXED o_Height)
        {
            DrawLIB.IW_DALVINIA_FIXED nLeft = new DrawLIB.IW_DALVINIA_FIXED();
            DrawLIB.IW_DALVINIA_FIXED nBottom = new DrawLIB.IW_DALVINIA_FIXED();
            DrawLIB.IW_DALVINIA_FIXED nRight = new DrawLIB.IW_DALVINIA_FIXED();
            DrawLIB.IW_DALVINIA_FIXED nTop = new DrawLIB.IW_DALVINIA_FIXED();
            DrawLIB.IW_DALVINIA_FIXED nWidth = new DrawLIB.IW_DALVINIA_FIXED();
            DrawLIB.IW_DALVINIA_FIXED nHeight = new DrawLIB.IW_DALVINIA_FIXED();
            // Width and height come from the page size, while left and bottom come from the crop
            // box. The height passed out is therefore the page height.
            i_DALVINIAPage.GetSize(ref nWidth, ref nHeight);
            // Get CropBox position.
            i_DALVINIAPage.GetBoundaryBox(DrawLIB.IwPdfBoxType.CropBox, DrawLIB.IwCoordinateType.PdfUserCoordinate, ref nLeft, ref nTop, ref nRight, ref nBottom);
            o_left = nLeft;
            o_bottom = nBottom;
            o_Height = nHeight;
        }
        #endregion


        #region Private API
        /// <summary>
        /// Draw FieldDrawInfo to Cpl.
        /// </summary>
        /// <param name="i_FieldDrawInfo">Cpl Page Info.</param>
        private void DrawFieldInfo(CIwDALVINIAContentsEditor i_contentsEditor, CDtFieldDrawInfo i_FieldDrawInfo)
        {
            try
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion
                // The as-cast yields null for any field that is not a text field, and that null
                // selects the image branch below.
                CDtTextFieldDrawInfo nTextFieldDrawInfo = i_FieldDrawInfo as CDtTextFieldDrawInfo;
                // Objects are created in the order background, content, frame. The background is
                // not clipped to ClipFrame.
                if (i_FieldDrawInfo.BackGround != null)
                {
                    // Draw background
                    DrawBackground(i_contentsEditor, i_FieldDrawInfo);
                }
                if (nTextFieldDrawInfo != null)
                {
                    // Draw Text field.
                    DrawTextFieldInfo(i_contentsEditor, nTextFieldDrawInfo);
                }
                else
                {
                    // Draw Image field.
                    CDtImageFieldDrawInfo nImageFieldDrawInfo = i_FieldDrawInfo as CDtImageFieldDrawInfo;
                    // Every field that is not a text field takes this branch.
                    DrawImageFieldInfo(i_contentsEditor, nImageFieldDrawInfo);
                }
                if (i_FieldDrawInfo.FieldFrame != null)
                {
                    // The frame is created last, from four lines, and like the background it is
                    // not clipped.
                    DrawFieldFrame(i_contentsEditor, i_FieldDrawInfo);
                }
            }
            finally
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion

            }

        }
        /// <summary>
        /// Draw TextFieldDrawInfo to Cpl.
        /// </summary>
        /// <param name="i_TextFieldDrawInfo">Cpl Page Info.</param>
        private void DrawTextFieldInfo(CIwDALVINIAContentsEditor i_contentsEditor, CDtTextFieldDrawInfo i_TextFieldDrawInfo)
        {            
            // 1. Create lines.
            foreach (CDtLineData iLineData in i_TextFieldDrawInfo.LineDataList)
            {
                // Lines are created before glyphs. Each non-null object is clipped to ClipFrame,
                // rotated and given the field's transparency.
                CIwDALVINIAEditObject rectEditObject = CreateLine(i_contentsEditor, iLineData);
                if (rectEditObject != null)
                {
                    EditObject(rectEditObject, i_TextFieldDrawInfo);
                }
            }
            // 2. Create glyph.
            foreach (CDtGlyphData iGlyphData in i_TextFieldDrawInfo.GlyphDataCollection)
            {
                // CreateText returns null when a handled error skipped the glyph, and null results
                // are not edited.
                CIwDALVINIAEditObject textEditObject = CreateText(i_contentsEditor, iGlyphData);
                if (textEditObject != null)
                {
                    EditObject(textEditObject, i_TextFieldDrawInfo);
                }
            }
        }
        /// <summary>
        /// Draw ImageFieldDrawInfo to Cpl.
        /// </summary>
        /// <param name="i_ImageFieldDrawInfo">Cpl Page Info.</param>
        private void DrawImageFieldInfo(CIwDALVINIAContentsEditor i_contentsEditor, CDtImageFieldDrawInfo i_ImageFieldDrawInfo)
        {
            // 1. Create image.
            if (i_ImageFieldDrawInfo.ImageData != null)
            {
                // An image field without ImageData draws nothing. CreateImage can also return null
                // after a handled error, and then no edit is applied.
                CIwDALVINIAEditObject textEditObject = CreateImage(i_contentsEditor, i_ImageFieldDrawInfo.ImageData);
                if (textEditObject != null)
                {
                    EditObject(textEditObject, i_ImageFieldDrawInfo);
                }
            }
        }
        /// <summary>
        /// Fills BackGround as a rectangle and passes false to EditObject. The background is
        /// therefore not clipped, but it is still rotated and given the field's transparency.
        /// </summary>
        private void DrawBackground(CIwDALVINIAContentsEditor i_contentsEditor, CDtFieldDrawInfo i_FieldDrawInfo)
        {
            CIwDALVINIAEditObject rectEditObject = CreateRect(i_contentsEditor, i_FieldDrawInfo.BackGround);
            if (rectEditObject != null)
            {
                EditObject(rectEditObject, i_FieldDrawInfo, false);
            }
        }
        /// <summary>
        /// Turns FieldFrame into four lines, each shifted inward by half the frame width when
        /// LeftTop.Y lies above RightBottom.Y. Because a PDF stroke is centred on its path, this
        /// keeps each stroke inside the frame. Width / 2 is integer division here, since the
        /// results are stored in int Point fields, so a width of 3 shifts by 1. For example, a
        /// frame from (10, 100) to (60, 20) with width 4 gives a left line at x 12, a top line at y
        /// 98, a right line at x 58 and a bottom line at y 22.
        /// </summary>
        private void DrawFieldFrame(CIwDALVINIAContentsEditor i_contentsEditor, CDtFieldDrawInfo i_FieldDrawInfo)
        {
            CDtRectData frame = i_FieldDrawInfo.FieldFrame;
            Collection<CDtLineData> lines = new Collection<CDtLineData>();
            for (int ii = 0; ii < 4; ii++)
            {

                // Set line information.
                CDtLineData line = new CDtLineData();
                Point leftTop = new Point();
                Point rightBottom = new Point();
                switch (ii)
                {
                    // Left edge: a vertical line at left plus half the width, running from the
                    // frame's top y to its bottom y.
                    case 0:
                        leftTop.X = frame.LeftTop.X + frame.Width / 2;
                        leftTop.Y = frame.LeftTop.Y;
                        rightBottom.X = frame.LeftTop.X + frame.Width / 2;
                        rightBottom.Y = frame.RightBottom.Y;
                        break;
                    // Top edge: a horizontal line at top minus half the width, running across the
                    // full frame width.
                    case 1:
                        leftTop.X = frame.LeftTop.X;
                        leftTop.Y = frame.LeftTop.Y - frame.Width / 2;
                        rightBottom.X = frame.RightBottom.X;
                        rightBottom.Y = frame.LeftTop.Y - frame.Width / 2;
                        break;
                    // Right edge: a vertical line at right minus half the width.
                    case 2:
                        leftTop.X = frame.RightBottom.X - frame.Width / 2;
                        leftTop.Y = frame.LeftTop.Y;
                        rightBottom.X = frame.RightBottom.X - frame.Width / 2;
                        rightBottom.Y = frame.RightBottom.Y;
                        break;
                    // Bottom edge: a horizontal line at bottom plus half the width.
                    case 3:
                        leftTop.X = frame.LeftTop.X;
                        leftTop.Y = frame.RightBottom.Y + frame.Width / 2;
                        rightBottom.X = frame.RightBottom.X;
                        rightBottom.Y = frame.RightBottom.Y + frame.Width / 2;
                        break;
                }
                line.LeftTop = leftTop;
                line.RightBottom = rightBottom;
                line.Color = frame.Color;
                // Every line keeps the full frame width, color and dash pattern. Only its position
                // is offset.
                line.Width = frame.Width;
                line.StyleCollection = frame.StyleCollection;
                lines.Add(line);
            }
            // Lines are created in the order left, top, right, bottom. Like other objects, each
            // one is shifted by the crop box corner in CreateLine.
            foreach (CDtLineData iline in lines)
            {
                CIwDALVINIAEditObject lineEditObject = CreateLine(i_contentsEditor, iline);
                if (lineEditObject != null)
                {
                    EditObject(lineEditObject, i_FieldDrawInfo, false);
                }
            }
           
        }
        /// <summary>
        ///EditObject
        /// </summary>
        private void EditObject(CIwDALVINIAEditObject i_EditObject, CDtFieldDrawInfo i_FieldDrawInfo, bool i_Clip)
        {
            // Clipping runs first, then rotation, then transparency. Transparency is set on every
            // call, clipped or not, and the same value is used for both of SetTransparency's first
            // two arguments with the normal blend mode.
            if (i_Clip == true)
            {
                //Set clip.
                ClipObject(i_EditObject, i_FieldDrawInfo.ClipFrame);
            }
            // Rotate.
            if (i_FieldDrawInfo.Radian != 0)
            {
                // Rotation happens only for a nonzero Radian. An exact 0 leaves the object without
                // any SetRotate or MoveObject call.
                RotateObject(i_EditObject,
                            i_FieldDrawInfo.Radian,
                            i_FieldDrawInfo.RotateCenter);
            }
            // Transparency
            i_EditObject.SetTransparency(
                (DrawLIB.IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_FieldDrawInfo.Transparency),
                (DrawLIB.IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_FieldDrawInfo.Transparency),
                DrawLIB.IwBlendMode.BlendMode_Normal);
        }
        /// <summary>
        /// Default overload, used for text lines, glyphs and images. These are always clipped to
        /// the field's ClipFrame.
        /// </summary>
        private void EditObject(CIwDALVINIAEditObject i_EditObject, CDtFieldDrawInfo i_FieldDrawInfo)
        {
            EditObject(i_EditObject, i_FieldDrawInfo, true);
        }

        /// <summary>
        /// Create text to glyphdata at settingpoint using contents editor.
        /// </summary>
        /// <param name="i_contentsEditor">Content editor.</param>
        /// <param name="glyphData">Target glyphData.</param>
        private CIwDALVINIAEditObject CreateText(CIwDALVINIAContentsEditor i_contentsEditor, CDtGlyphData glyphData)
        {
            // This stays null if creation fails with an error that is handled below, which tells
            // DrawTextFieldInfo to skip the glyph.
            CIwDALVINIAEditObject nDALVINIAEditObject = null;

            try
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion
                // exec createtext.
                DrawLIB.IW_DALVINIA_FIXED x = (DrawLIB.IW_DALVINIA_FIXED)(glyphData.Point.X - MediaBoxLeftBottom.X);
                // x is only shifted by the corner. y moves down by the glyph height, back up by
                // the baseline, and is then shifted by the corner. For example, Point.Y 700,
                // height 12, baseline 9 and corner Y 36 give 700 - 12 + 9 - 36 = 661.
                DrawLIB.IW_DALVINIA_FIXED y = (DrawLIB.IW_DALVINIA_FIXED)(glyphData.Point.Y - glyphData.Size.Height + glyphData.Baseline - MediaBoxLeftBottom.Y);
                string nText = glyphData.Text;
         
				// <stateSet>
				// state style.
				DrawLIB.CIwTextState textState = new DrawLIB.CIwTextState();
				textState.ValidStateFlag = 4;
				// The text state carries exactly one character state, the one built below.
				textState.ulNumCharStates = 1;
				// Character specified state
				DrawLIB.CIwCharState charState = new DrawLIB.CIwCharState();
				// Bold and italic combine as flags. When neither is set, the style stays regular.
				DrawLIB.IwFontStyle fontstyle = DrawLIB.IwFontStyle.FontType_Regular;
				if (glyphData.FontData.IsBold)
				{
					if (glyphData.FontData.IsItaric) // fontstyle = 17
					{
						fontstyle = DrawLIB.IwFontStyle.FontType_Italic | DrawLIB.IwFontStyle.FontType_Bold;
					}
					else // fontstyle = 16
					{
						fontstyle = DrawLIB.IwFontStyle.FontType_Bold;
					}
				}
				else if (glyphData.FontData.IsItaric)// fontstyle = 1
				{
					fontstyle = DrawLIB.IwFontStyle.FontType_Italic;
				}
				else
				{
					fontstyle = DrawLIB.IwFontStyle.FontType_Regular;
				}
				//Get rgb
				Color foreground = System.Drawing.ColorTranslator.FromHtml(glyphData.FontData.Foreground);
				// Packs the color with red in the low byte, green in the middle and blue in the
				// high byte. For example, "#FF8000" gives R 255, G 128, B 0 and rgb 0x000080FF.
				uint rgb = (uint)foreground.B <<16 | (uint)foreground.G <<8 | foreground.R;
				// changeCharState throws ArgumentNullException for a null font name before
				// CreateText is reached.
				changeCharState(charState, glyphData.FontData.FontName, glyphData.FontData.FontSize, rgb, fontstyle);
				textState.pastCharStates.Add(charState);
				// <stateSet>
                // exec createtext.

                try
                {
                    // A CIwAPIException from this call is handled below. Any other exception type
                    // leaves the method unhandled.
                    nDALVINIAEditObject = i_contentsEditor.CreateText(x, y, nText, textState, false);
                }
                catch (CIwAPIException excep)
                {
                    #region Log
                    CDtDefines.LOGGER.LogErrorException(excep);
                    #endregion

                    bool SupportFlag = true;
                    IwErrorCode eErrorCode = new IwErrorCode();
                    // GetCPDFLErrorCode reports whether a library error code could be read from
                    // the exception into eErrorCode.
                    bool ret = GetCPDFLErrorCode(excep, ref eErrorCode);

                    #region Log
                    CDtDefines.LOGGER.LogError("CPDFLErrorCode={1}", eErrorCode);
                    #endregion
                    // Only the five listed codes can reach the caller's callback. If the callback
                    // returns false, the draw is cancelled with DalviniaErrorDrawExCanceled. If it
                    // returns true, or no callback is set, the glyph is skipped and null is
                    // returned. Any other code, or a code that cannot be extracted, goes to
                    // SupportCPDFLAPIException.
                    if (ret == true)
                    {
                        if(eErrorCode == IwErrorCode.DalviniaErrorUnsupportedApi || //244
                            eErrorCode == IwErrorCode.DalviniaErrorContainsInvalidFont || //192
                            eErrorCode == IwErrorCode.DalviniaErrorContainsInvalidFont || //236
                            eErrorCode == IwErrorCode.DalviniaErrorContainsInvalidFont || // 245
                            eErrorCode == IwErrorCode.DalviniaErrorGeneral) // 255
                        {
                            if (CallbackCreateTextException != null)
                            {
                                // The callback receives the inner exception, not the library
                                // exception that was caught.
                                if (!CallbackCreateTextException(excep.InnerException))
                                    throw new DrawLIB.CIwAPIException(IwErrorCode.DalviniaErrorDrawExCanceled);
                            }
                            SupportFlag = false;
                        }
                    }

                    // If SupportCPDFLAPIException returns normally, the method still returns a
                    // null object, and the glyph is skipped.
                    if (SupportFlag)
                        SupportCPDFLAPIException(excep);
                }
                return nDALVINIAEditObject;
            }
            finally
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion
            }
           
        }
        /// <summary>
        /// Shifts both corners by the crop box corner, then fills the rectangle with the data's
        /// color and transparency. Corners are passed in the order given and are not swapped or
        /// normalised.
        /// </summary>
        private CIwDALVINIAEditObject CreateRect(CIwDALVINIAContentsEditor i_contentsEditor, CDtRectData rectData)
        {
            Point leftTop = new Point();
            Point rightBottom = new Point();            

            leftTop.X = rectData.LeftTop.X - MediaBoxLeftBottom.X;
            leftTop.Y = rectData.LeftTop.Y - MediaBoxLeftBottom.Y ;
            rightBottom.X = rectData.RightBottom.X - MediaBoxLeftBottom.X;
            rightBottom.Y = rectData.RightBottom.Y - MediaBoxLeftBottom.Y;
            return ExportRectContents(i_contentsEditor, leftTop, rightBottom,
                rectData.Color, 
                (DrawLIB.IW_DALVINIA_FIXED)rectData.TransParency);
        }
        /// <summary>
        /// Shifts both endpoints by the crop box corner, as CreateRect does, and strokes a single
        /// line with the data's width, color and dash pattern.
        /// </summary>
        private CIwDALVINIAEditObject CreateLine(CIwDALVINIAContentsEditor i_contentsEditor, CDtLineData lineData)
        {

            Point leftTop = new Point();
            Point rightBottom = new Point();
            leftTop.X = lineData.LeftTop.X - MediaBoxLeftBottom.X;
            leftTop.Y = lineData.LeftTop.Y - MediaBoxLeftBottom.Y;
            rightBottom.X = lineData.RightBottom.X - MediaBoxLeftBottom.X;
            rightBottom.Y = lineData.RightBottom.Y - MediaBoxLeftBottom.Y;
            return ExportLineContents(i_contentsEditor, leftTop, rightBottom,
                (DrawLIB.IW_DALVINIA_FIXED)lineData.Width,
                lineData.Color, lineData.StyleCollection);
        }
        /// <summary>
        /// Places the file at ImageFilePath into the shifted rectangle, using a default-constructed
        /// image state.
        /// </summary>
        private CIwDALVINIAEditObject CreateImage(CIwDALVINIAContentsEditor i_contentsEditor, CDtImageData i_ImageData)
        {
            CIwDALVINIAEditObject nDALVINIAEditObject = null;
            Point leftTop = new Point();
            Point rightBottom = new Point();
            leftTop.X = i_ImageData.LeftTop.X - MediaBoxLeftBottom.X;
            leftTop.Y = i_ImageData.LeftTop.Y - MediaBoxLeftBottom.Y;
            rightBottom.X = i_ImageData.RightBottom.X - MediaBoxLeftBottom.X;
            rightBottom.Y = i_ImageData.RightBottom.Y - MediaBoxLeftBottom.Y;
            CIwImageState iwImageState = new CIwImageState();
            try
            {
                nDALVINIAEditObject = i_contentsEditor.CreateImage((DrawLIB.IW_DALVINIA_FIXED)leftTop.X, (DrawLIB.IW_DALVINIA_FIXED)leftTop.Y,
                    (DrawLIB.IW_DALVINIA_FIXED)rightBottom.X, (DrawLIB.IW_DALVINIA_FIXED)rightBottom.Y, i_ImageData.ImageFilePath, iwImageState);
                return nDALVINIAEditObject;
            }

            catch (CIwAPIException excep)
            {
                bool SupportFlag = true;
                IwErrorCode eErrorCode = new IwErrorCode();
                // Image errors are reported through the same CallbackCreateTextException delegate
                // as text errors, but only for DalviniaErrorNoFileOrDirectory and DalviniaErrorDrawExCanceled. Returning
                // false from the callback raises DownloadCancel. Otherwise the image is skipped
                // and null is returned.
                if (GetCPDFLErrorCode(excep, ref eErrorCode) == true &&
                    (eErrorCode == DrawLIB.IwErrorCode.DalviniaErrorNoFileOrDirectory ||
                    DrawLIB.IwErrorCode.DalviniaErrorDrawExCanceled == eErrorCode))
                {
                 
                    // As in CreateText, the callback receives the inner exception, and a false
                    // result aborts with DalviniaErrorDrawExCanceled.
                    if (CallbackCreateTextException != null)
                    {
                        if (!CallbackCreateTextException(excep.InnerException))
                            throw new DrawLIB.CIwAPIException(IwErrorCode.DalviniaErrorDrawExCanceled);
                    }
                    SupportFlag = false;
                }
                // Any other error code, or an exception without a readable code, goes to
                // SupportCPDFLAPIException. If that returns normally, null is returned below.
                if (SupportFlag)
                    SupportCPDFLAPIException(excep);
            }
           
            return nDALVINIAEditObject;
        }
        /// <summary>
        /// Rotate.
        /// </summary>
        private void RotateObject(CIwDALVINIAEditObject i_EditObject,
            double i_Radian, Point i_RotateCenter)
        {
            // Rotates the object by i_Radian and then moves it by v minus v rotated by -i_Radian,
            // where v runs from the bounding-box centre to the pivot. For example, with v (10, 0)
            // and i_Radian π/2, the rotated v is (0, -10) and the move is (10, 10). PtToDevPixel
            // and DevPixelToPt wrap the linear rotation step.
            try
            {
                CIwDQuad pBBox = new CIwDQuad();
                i_EditObject.GetBBox(ref pBBox);
                CIwDALVINIAFixedPoint boxCenter = new CIwDALVINIAFixedPoint();
                // The box centre is taken as the midpoint of the top edge for x and of the left
                // edge for y.
                boxCenter.X = (DrawLIB.IW_DALVINIA_FIXED)(((int)pBBox.TopRightX - (int)pBBox.TopLeftX) / 2 + (int)pBBox.TopLeftX);
                boxCenter.Y = (DrawLIB.IW_DALVINIA_FIXED)(((int)pBBox.TopLeftY - (int)pBBox.BottomLeftY) / 2 + (int)pBBox.BottomLeftY);
                CIwDALVINIAFixedPoint center = new CIwDALVINIAFixedPoint();
                // The pivot is given in field coordinates, so it is shifted by the crop box corner
                // like every drawn object.
                center.X = (DrawLIB.IW_DALVINIA_FIXED)(i_RotateCenter.X - MediaBoxLeftBottom.X) ;
                center.Y = (DrawLIB.IW_DALVINIA_FIXED)(i_RotateCenter.Y - MediaBoxLeftBottom.Y);
                CIwDALVINIAFixedPoint spacePoint = new CIwDALVINIAFixedPoint();
                spacePoint.X = (DrawLIB.IW_DALVINIA_FIXED)((int)center.X - (int)boxCenter.X);
                spacePoint.Y = (DrawLIB.IW_DALVINIA_FIXED)((int)center.Y - (int)boxCenter.Y);
                CIwDALVINIAFixedPoint drawpoint = new CIwDALVINIAFixedPoint();
                double cosine = Math.Cos(-i_Radian);
                double sine = Math.Sin(-i_Radian);
                drawpoint.X = (DrawLIB.IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(CIwUnitConverter.PtToDevPixel((int)spacePoint.X) * cosine -
                    CIwUnitConverter.PtToDevPixel((int)spacePoint.Y) * sine);
                drawpoint.Y = (DrawLIB.IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(CIwUnitConverter.PtToDevPixel((int)spacePoint.X) * sine +
                    CIwUnitConverter.PtToDevPixel((int)spacePoint.Y) * cosine);
                CIwDALVINIAFixedPoint cn = new CIwDALVINIAFixedPoint();
                cn.X = (DrawLIB.IW_DALVINIA_FIXED)((int)spacePoint.X - (int)drawpoint.X);
                cn.Y = (DrawLIB.IW_DALVINIA_FIXED)((int)spacePoint.Y - (int)drawpoint.Y);
                // Negative angles wrap into the positive range: -π/2 gives -90, then 270. Angles
                // above 2π are passed on unchanged.
                double degree = i_Radian * 180 / Math.PI;
                if (degree < 0)
                    degree = 360 + degree;
                i_EditObject.SetRotate((DrawLIB.IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(degree));
                i_EditObject.MoveObject((DrawLIB.IW_DALVINIA_FIXED)((int)spacePoint.X - (int)drawpoint.X),
                    (DrawLIB.IW_DALVINIA_FIXED)((int)spacePoint.Y - (int)drawpoint.Y));


            }
            catch (CIwAPIException excep)
            {
                // The error is logged first, then passed on to the shared handler.
                CDtDefines.LOGGER.LogError(excep.Message, excep);
                SupportCPDFLAPIException(excep);
            }

        }
        /// <summary>
        /// Shifts the clip rectangle by the crop box corner, as the creation helpers do, so the
        /// clip and the object use the same coordinates.
        /// </summary>
        private void ClipObject(CIwDALVINIAEditObject i_EditObject, CDtRectData rectData)
        {
            Point leftTop = new Point();
            Point rightBottom = new Point();
            leftTop.X = rectData.LeftTop.X - MediaBoxLeftBottom.X;
            leftTop.Y = rectData.LeftTop.Y - MediaBoxLeftBottom.Y;
            rightBottom.X = rectData.RightBottom.X - MediaBoxLeftBottom.X;
            rightBottom.Y = rectData.RightBottom.Y - MediaBoxLeftBottom.Y;
            i_EditObject.SetClip((DrawLIB.IW_DALVINIA_FIXED)leftTop.X, (DrawLIB.IW_DALVINIA_FIXED)leftTop.Y,
                (DrawLIB.IW_DALVINIA_FIXED)rightBottom.X, (DrawLIB.IW_DALVINIA_FIXED)rightBottom.Y);
        }
        /// <summary>
        /// Create character state object with specified style.
        /// </summary>
        /// <param name="io_state">Character state object to be created.</param>
        /// <param name="i_font">Name of Font.</param>
        /// <param name="i_size">Size of Font.</param>
        /// <param name="i_color">Color of Font.</param>
        /// <param name="i_style">Stype of Font.</param>
        private void changeCharState(CIwCharState io_state, string i_font, Double i_size, uint i_color, DrawLIB.IwFontStyle i_style)
        {
            try
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion


                // Both null checks run before any field of io_state is written, so a failed call
                // leaves the state untouched.
                if (io_state == null)
                {
                    throw new ArgumentNullException("io_state");
                }
                if (i_font == null)
                {
                    throw new ArgumentNullException("i_font");
                }
                io_state.ValidStateFlag = 29;

                io_state.lStartIndex = 0;
                io_state.lEndIndex = -1;
                io_state.FontName = i_font;
                // The size goes through the same DoubleToFixed conversion used for rotation angles
                // and transparency.
                io_state.fxFontSize = (DrawLIB.IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_size);
                io_state.ulColor = i_color;
                io_state.FontStyle = i_style;


            }

            finally
            {
                #region Log
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #endregion
            }
            
        }
        /// <summary>
        /// Create line object with specified style.
        /// </summary>
        /// <param name="i_ContentsEditor">Content editor.</param>
        /// <param name="leftTop">Start point of line.</param>
        /// <param name="rightBottom">End point of line.</param>
        /// <param name="dLineWidth">Width of line.</param>
        /// <param name="iColor">Color of line.</param>
        /// <param name="linePattern">Dash pattern of line.</param>
        private static CIwDALVINIAEditObject ExportLineContents(CIwDALVINIAContentsEditor i_ContentsEditor, Point leftTop, Point rightBottom,
            DrawLIB.IW_DALVINIA_FIXED dLineWidth, int iColor, Collection<double> linePattern)
        {
            CIwDALVINIAEditObject edit_object = null;

            DrawLIB.IW_DALVINIA_FIXED x1 = (DrawLIB.IW_DALVINIA_FIXED)leftTop.X;
            DrawLIB.IW_DALVINIA_FIXED y1 = (DrawLIB.IW_DALVINIA_FIXED)leftTop.Y;
            DrawLIB.IW_DALVINIA_FIXED x2 = (DrawLIB.IW_DALVINIA_FIXED)rightBottom.X;
            DrawLIB.IW_DALVINIA_FIXED y2 = (DrawLIB.IW_DALVINIA_FIXED)rightBottom.Y;
            DrawLIB.CIwPathState path_state = new DrawLIB.CIwPathState();           
            // Width and color are always marked valid. The line-style flag and LineStyle are added
            // only for non-solid patterns.
            DrawLIB.IwValidPathStateFlag validFlag = DrawLIB.IwValidPathStateFlag.ValidPathState_LineWidth |
                DrawLIB.IwValidPathStateFlag.ValidPathState_LineColor;
            // linePattern is converted with ToArray directly, so the caller must pass a non-null
            // collection.
            DrawLIB.IwLineStyle lineStyle = CDtCPDFLDrawPattern.GetLineStyle(linePattern.ToArray<double>());
            if (lineStyle != DrawLIB.IwLineStyle.LineStyle_Solid)
            {
                validFlag |= DrawLIB.IwValidPathStateFlag.ValidPathState_LineStyle;
                path_state.LineStyle = lineStyle;
            }
            path_state.TransBlendMode = DrawLIB.IwBlendMode.BlendMode_Normal;
            path_state.ValidStateFlag = (int)validFlag;
            path_state.LineWidth = dLineWidth;
            path_state.LineColor = iColor;
            try
            {
                // create line
                edit_object = i_ContentsEditor.CreateLine(x1, y1, x2, y2, path_state);
            }
            catch (CIwAPIException excep)
            {
                // On a library error edit_object stays null unless SupportCPDFLAPIException
                // throws. The callers skip null results.
                SupportCPDFLAPIException(excep);
            }

            return edit_object;
        }
        /// <summary>
        /// Create rectangle object with specified style.
        /// </summary>
        /// <param name="i_ContentsEditor">Content editor.</param>
        /// <param name="leftTop">Start point of line.</param>
        /// <param name="rightBottom">End point of line.</param>
        private static CIwDALVINIAEditObject ExportRectContents(CIwDALVINIAContentsEditor i_ContentsEditor, Point leftTop, Point rightBottom, int iColor, DrawLIB.IW_DALVINIA_FIXED transParency)
        {
            CIwDALVINIAEditObject edit_object = null;
            DrawLIB.IW_DALVINIA_FIXED dLeft = (DrawLIB.IW_DALVINIA_FIXED)leftTop.X;
            DrawLIB.IW_DALVINIA_FIXED dTop = (DrawLIB.IW_DALVINIA_FIXED)leftTop.Y;
            DrawLIB.IW_DALVINIA_FIXED dRight = (DrawLIB.IW_DALVINIA_FIXED)rightBottom.X;
            DrawLIB.IW_DALVINIA_FIXED dBottom = (DrawLIB.IW_DALVINIA_FIXED)rightBottom.Y;
            DrawLIB.IwValidPathStateFlag validFlag = DrawLIB.IwValidPathStateFlag.ValidPathState_TransParency | DrawLIB.IwValidPathStateFlag.ValidPathState_TransParency;

            DrawLIB.CIwPathState path_state = new DrawLIB.CIwPathState();
            // The fixed transparency is passed through PtToDevPixel before the test. When the
            // result is exactly 0 or 1, fxTransFill and fxTransStroke are left unset.
            double dParency = CIwUnitConverter.PtToDevPixel((int)transParency);

            if (dParency != 0 &&
                dParency != 1)
            {
                validFlag |= DrawLIB.IwValidPathStateFlag.ValidPathState_TransParency;
                path_state.fxTransFill = transParency;
                path_state.fxTransStroke = transParency;

            }
            path_state.ValidStateFlag = (int)validFlag;
            path_state.DrawingMode = 2;
            // Only the fill color is set on the path state. No stroke color is given.
            path_state.FillColor = iColor;
            try
            {
                // create Rect
                edit_object = i_ContentsEditor.CreateRect(dLeft, dTop, dRight, dBottom, path_state);
            }
            catch (CIwAPIException excep)
            {
                // As in ExportLineContents, a handled error returns null, and the caller then
                // draws no background.
                SupportCPDFLAPIException(excep);

            }

            return edit_object;
        }
        #endregion
    }
}
