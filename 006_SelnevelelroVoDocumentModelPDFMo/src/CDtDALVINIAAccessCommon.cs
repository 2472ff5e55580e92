/*
 * Static helpers that convert values between the PDF library and the document model. They build
 * drawing-mode and path-state flags from line width, fill colour and transparency, convert dates
 * and rectangles, and map line styles, line ends, object types, overlap order, font styles and
 * encryption states in both directions. The rectangle conversions flip the Y axis against the page
 * height, so each caller must pass a page size in the same unit as the WPF-side values.
 * IsExistsOnThePage checks line-like annotations against the page rectangle, using
 * isExistsOnThePageWithPoint to widen each segment with WPF geometry. Many converters log any
 * exception through CDtDefines.LOGGER and rethrow it, and the class holds only constants and no
 * state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// CNPLアクセス共通クラス
    /// </summary>
    internal static class CDtDALVINIAAccessCommon
    {
        #region Defines

        /// <summary>
        /// Fallback stroke width used by IsExistsOnThePage when an annotation's width is zero or
        /// negative, so each widened segment still has area that can be tested against the page.
        /// </summary>
        private const double MIN_PATH_CHECK_LINEWIDTH = 0.1;

        #region 円末尾用線枠サイズ

        private const double MIN_CIRCLE_LINEEDGE_DIAMETER = 8.0;
        private const double DEFAULT_CIRCLE_LINEEDGE_DIAMETER = 4.0;

        #endregion 円末尾用線枠サイズ

        #region 開き矢印末尾用線枠サイズ

        private const double MIN_OPENARROW_LINEEDGE_LINELENGTH = 8.0;
        private const double DEFAULT_OPENARROW_LINEEDGE_LINELENGTH = 5.0;

        #endregion 開き矢印末尾用線枠サイズ

        /// <summary>
        /// Inclusive range for a valid transparency. Values from 0.0 to 1.0 enable fill or the
        /// transparency flag in SetDrawingMode and SetPathStateFlag, and a value outside it, such
        /// as -1, leaves them off.
        /// </summary>
        internal const double MIN_TRANSPARENT = 0.0;
        internal const double MAX_TRANSPARENT = 1.0;
        /// <summary>
        /// A line width must be strictly greater than this to turn stroking on, so a width of
        /// exactly 0 gets no outline.
        /// </summary>
        internal const double MIN_LINEWIDTH = 0.0;

        internal const int INTERVAL_WAIT_CANCEL_DRAWING = 50;

        internal const int NUM_UNDO_OPERATIONS = 20;

        internal const int EDIT_OBJECT_INITIAL_ID = -1;

        internal const string COMPATIBLE_VERSION_KEY = "elroVo_Annotation_Compatible_Version";

        internal const string DRAW_CANCEL_EVENT_NAME_BASE = "DrawToMemoryCancelEvent_ARL";

        #endregion Defines

        /// <summary>
        /// CDtDALVINIADrawingInterfaceで利用する描画モードの設定
        /// </summary>
        /// <param name="i_lineWidth"></param>
        /// <param name="i_transFill"></param>
        /// <param name="i_fillColor"></param>
        /// <returns></returns>
        internal static int SetDrawingMode(double i_lineWidth, double i_transFill, int i_fillColor)
        {
            // Builds the mode from scratch. It starts at Invisible, is replaced by Stroke when the
            // width is positive, and then has Fill added on top. Example: width 0.5, a colour and
            // transparency 0.3 give Stroke plus Fill, while width 0 with colour int.MinValue stays
            // Invisible. The catch logs through CDtDefines.LOGGER and rethrows with a bare throw,
            // so the caller keeps the original stack trace.
            int drawingMode = int.MinValue;
            try
            {
                drawingMode = (int)IwDrawingMode.DrawMode_Invisible;

                //線幅が0より大きい場合はアウトラインをONにする
                if (i_lineWidth > MIN_LINEWIDTH)
                {
                    drawingMode = (int)IwDrawingMode.DrawMode_Stroke;
                }

                //以下の条件がある場合はフィルをONにする
                //1.描画色が指定されていること
                //2.透明度指定が正しく設定されていること
                if ((i_fillColor != int.MinValue) && (MIN_TRANSPARENT <= i_transFill && i_transFill <= MAX_TRANSPARENT))
                {
                    // A colour of int.MinValue means no colour is given, so fill stays off even
                    // when the transparency is in range.
                    drawingMode += (int)IwDrawingMode.DrawMode_Fill;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return drawingMode;
        }

        /// <summary>
        /// CDtDALVINIADrawingInterfaceで利用する描画モードの設定
        /// </summary>
        /// <param name="i_drawingMode">描画モード</param>
        /// <param name="i_lineWidth">線幅</param>
        /// <param name="i_transFill">フィルの透明度</param>
        /// <param name="i_fillColor">フィル色</param>
        /// <returns></returns>
        internal static int SetDrawingMode(IwDrawingMode i_drawingMode, double i_lineWidth, double i_transFill, int i_fillColor)
        {
            int drawingMode = int.MinValue;
            try
            {
                // Starts from the caller's mode, so bits it already carries are kept. Each step
                // below adds a bit only after the mask shows that bit clear, because adding with
                // ++ or += to a bit that is already set would carry into the next bit instead of
                // leaving the value unchanged.
                drawingMode = (int)i_drawingMode;

                //線幅が0より大きくてOutlineモードが立っていない場合は立てる
                if ((i_lineWidth > MIN_LINEWIDTH) && ((drawingMode & (int)IwDrawingMode.DrawMode_Stroke) == (int)IwDrawingMode.DrawMode_Invisible))
                {
                    // Adds one to the mode, the step this overload uses to turn the stroke on once
                    // the mask has shown it off.
                    drawingMode++;
                }

                //以下の条件がある場合はフィルをONにする
                //1.描画色が指定されているとき
                //2.透明度指定が正しく設定されているとき
                //3.フィルモードが立っていないとき
                if ((i_fillColor != int.MinValue) && (MIN_TRANSPARENT <= i_transFill && i_transFill <= MAX_TRANSPARENT) && (((drawingMode & (int)IwDrawingMode.DrawMode_Fill) == (int)IwDrawingMode.DrawMode_Invisible)))
                {
                    // Example: if the caller's mode already has Fill, with a valid colour and
                    // transparency 0.5, this step is skipped and the mode comes back as it was
                    // passed in.
                    drawingMode += (int)IwDrawingMode.DrawMode_Fill;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return drawingMode;
        }

        internal static IwValidPathStateFlag SetPathStateFlag(IwValidPathStateFlag i_pathState, double i_lineWidth, double i_transStroke, double i_transFill, int i_fillColor)
        {
            // The result starts as the caller's flags and only gains bits through |=. No flag
            // passed in is ever cleared, and setting the same flag twice changes nothing.
            IwValidPathStateFlag pathState = unchecked((IwValidPathStateFlag)(-1));
            try
            {
                //指定されたフラグの追加
                pathState = i_pathState;

                //線設定
                if (i_lineWidth > MIN_LINEWIDTH)
                {
                    // A positive width turns on width, join and cap together. A width of 0 or less
                    // leaves all three off and also skips the stroke transparency check.
                    pathState |= IwValidPathStateFlag.ValidPathState_LineWidth;
                    pathState |= IwValidPathStateFlag.ValidPathState_LineJoin;
                    pathState |= IwValidPathStateFlag.ValidPathState_LineCap;

                    // Stroke transparency counts only when there is a stroke. For example, width 0
                    // with i_transStroke 0.5 adds nothing here.
                    if (MIN_TRANSPARENT <= i_transStroke && i_transStroke <= MAX_TRANSPARENT)
                    {
                        pathState |= IwValidPathStateFlag.ValidPathState_TransParency;
                    }
                }

                //フィル設定
                if (i_fillColor != int.MinValue &&
                    (MIN_TRANSPARENT <= i_transFill && i_transFill <= MAX_TRANSPARENT))
                {
                    pathState |= IwValidPathStateFlag.ValidPathState_TransParency;
                }

                //表示設定
                if (MIN_TRANSPARENT <= i_transFill && i_transFill <= MAX_TRANSPARENT)
                {
                    // TransParency is set whenever the fill transparency alone is in range,
                    // whatever the colour or width. Example: width 0, colour int.MinValue and
                    // i_transFill 1.0 still return the caller's flags plus TransParency.
                    pathState |= IwValidPathStateFlag.ValidPathState_TransParency;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return pathState;

        }

        /// <summary>
        /// PDFLで使用しているCIwDate構造体をSystem.DateTimeクラスに変換する
        /// </summary>
        /// <param name="i_date">PDFLのCIwDate構造体</param>
        /// <returns></returns>
        internal static DateTime ConvertToSystemDateTime(CIwDate i_date)
        {
            // A null date returns default(DateTime), which equals DateTime.MinValue, not the
            // current time assigned here.
            DateTime date = DateTime.Now;
            try
            {
                if (i_date != null)
                {
                    // Each CIwDate part goes through Convert.ToInt32 and then into the DateTime
                    // constructor. The constructor throws ArgumentOutOfRangeException for
                    // impossible values such as month 13 or day 0, and the catch below logs that
                    // exception and rethrows it.
                    date = new DateTime(Convert.ToInt32(i_date.Year), Convert.ToInt32(i_date.Month), Convert.ToInt32(i_date.Day), Convert.ToInt32(i_date.Hour), Convert.ToInt32(i_date.Minute), Convert.ToInt32(i_date.Second));
                }
                else
                {
                    date = default(DateTime);
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return date;
        }

        /// <summary>
        /// PDFLで利用しているCIwDALVINIAFixedRect構造体をSystem.Windows.Rectクラスに変換する
        /// </summary>
        /// <param name="i_fixedRect"></param>
        /// <returns></returns>
        internal static Rect ConvertToSystemWindowsRect(CIwDALVINIAFixedRect i_fixedRect, Size i_pageSize)
        {
            Rect rect = Rect.Empty;
            try
            {
                // Each fixed value is cast to int and converted to device pixels. The page height
                // is subtracted after this conversion, so i_pageSize must also be in device
                // pixels.
                double left = CIwUnitConverter.PtToDevPixel((int)i_fixedRect.Left);

                double top = CIwUnitConverter.PtToDevPixel((int)i_fixedRect.Top);
                // Flips the Y axis, because PDF coordinates grow upward from the page bottom and
                // WPF coordinates grow downward from the top. Example: a page height of 1000 and a
                // converted top of 900 give 100.
                top = i_pageSize.Height - top;

                double right = CIwUnitConverter.PtToDevPixel((int)i_fixedRect.Right);

                double bottom = CIwUnitConverter.PtToDevPixel((int)i_fixedRect.Bottom);
                bottom = i_pageSize.Height - bottom;

                // A Rect built from two points is the smallest rectangle that holds both. The
                // flipped top and bottom swap their order, but the result still has a positive
                // height.
                rect = new Rect(new Point(left, top), new Point(right, bottom));
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return rect;
        }

        /// <summary>
        /// CIwDALVINIAFixedRect構造体座標をRect形式に変換する。
        /// </summary>
        /// <param name="i_fixedRect">変更する座標</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>CRect形式に変換された座標</returns>
        internal static Rect ConvertToRectPt(CIwDALVINIAFixedRect i_fixedRect, Size i_pageSize)
        {
            Rect rect = Rect.Empty;
            try
            {
                // Uses the same Y flip as ConvertToSystemWindowsRect, but FixedToDouble does no
                // device-pixel conversion, so i_pageSize must be in the same unit as the values
                // FixedToDouble returns.
                double left = CIwTypeConverter.FixedToDouble((int)i_fixedRect.Left);

                double top = CIwTypeConverter.FixedToDouble((int)i_fixedRect.Top);
                top = i_pageSize.Height - top;

                double right = CIwTypeConverter.FixedToDouble((int)i_fixedRect.Right);

                double bottom = CIwTypeConverter.FixedToDouble((int)i_fixedRect.Bottom);
                bottom = i_pageSize.Height - bottom;

                rect = new Rect(new Point(left, top), new Point(right, bottom));
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return rect;
        }

        /// <summary>
        /// ピクセル形式で指定された矩形をPDFLが利用する形式の座標に変換する
        /// </summary>
        /// <param name="i_systemWindowsRect">矩形情報</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>PDFL向け座標情報</returns>
        internal static CIwDALVINIAFixedRect ConvertToCPDFLCircumRect(Rect i_systemWindowsRect, Size i_pageSize)
        {
            CIwDALVINIAFixedRect fixedRect = null;
            try
            {
                // Inverse of ConvertToSystemWindowsRect. The Y flip happens first, in device
                // pixels, and only then is each edge converted with DevPixelToPt and cast to
                // IW_DALVINIA_FIXED, so i_pageSize must be in device pixels.
                double left = i_systemWindowsRect.Left;

                double top = i_systemWindowsRect.Top;
                // Example: a page height of 1000 and a WPF top of 100 give 900 before the unit
                // conversion. Since a WPF Rect's Top is its smaller Y, the stored Top becomes the
                // larger PDF Y.
                top = i_pageSize.Height - top;

                double right = i_systemWindowsRect.Right;

                double bottom = i_systemWindowsRect.Bottom;
                bottom = i_pageSize.Height - bottom;

                fixedRect = new CIwDALVINIAFixedRect();
                fixedRect.Left = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(left);
                fixedRect.Top = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(top);
                fixedRect.Right = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(right);
                fixedRect.Bottom = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(bottom);
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return fixedRect;

        }

        /// <summary>
        /// IWDTで指定された線種をCPDFL向けに変換する。
        /// </summary>
        /// <param name="i_uiLineTypes">IWDTにおける線種情報</param>
        /// <returns>PDFL向け線種</returns>
        internal static IwLineStyle ConvertToCPDFLLineType(LineTypes i_uiLineTypes)
        {
            IwLineStyle cpdflLineType = IwLineStyle.LineStyle_Any;
            try
            {
                // Each UI type maps to one library style, except the two two-point chain types,
                // which share LineStyle_2P_Chain. ConvertToELROVOLineTypes holds the matching
                // reverse table.
                switch (i_uiLineTypes)
                {
                    case LineTypes.Solid:
                        cpdflLineType = IwLineStyle.LineStyle_Solid;
                        break;
                    case LineTypes.Dash:
                        cpdflLineType = IwLineStyle.LineStyle_LDash;
                        break;
                    case LineTypes.DashDot:
                        cpdflLineType = IwLineStyle.LineStyle_1P_Chain;
                        break;
                    case LineTypes.DotLongDash:
                        cpdflLineType = IwLineStyle.LineStyle_1P_Chain_4;
                        break;
                    case LineTypes.Dot:
                        cpdflLineType = IwLineStyle.LineStyle_Dotted;
                        break;
                    case LineTypes.DotLarge:
                        cpdflLineType = IwLineStyle.LineStyle_Dotted_3;
                        break;
                    case LineTypes.DashDotMiddle:
                        cpdflLineType = IwLineStyle.LineStyle_1P_Chain_2;
                        break;
                    case LineTypes.LargeCloud:
                        cpdflLineType = IwLineStyle.LineStyle_Cloudy_2;
                        break;
                    case LineTypes.DotMiddle:
                        cpdflLineType = IwLineStyle.LineStyle_Dotted_2;
                        break;
                    case LineTypes.Cloud:
                        cpdflLineType = IwLineStyle.LineStyle_Cloudy_1;
                        break;
                    case LineTypes.DashDotLarge:
                        cpdflLineType = IwLineStyle.LineStyle_1P_Chain_3;
                        break;
                    // The library has one two-point chain, so the short one is saved as it too.
                    case LineTypes.DashDotDotMiddle:
                    case LineTypes.DashDotDot:
                        cpdflLineType = IwLineStyle.LineStyle_2P_Chain;
                        break;
                    // Unlisted UI line types become LineStyle_Any, which converts back as Unknown.
                    default:
                        cpdflLineType = IwLineStyle.LineStyle_Any;
                        break;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return cpdflLineType;
        }

        /// <summary>
        /// PDFLにおける線種をUI向けに変換する。
        /// </summary>
        /// <param name="i_cpdflLineType">PDFLに定義された線種情報</param>
        /// <returns>UI向け線種</returns>
        internal static LineTypes ConvertToELROVOLineTypes(IwLineStyle i_cpdflLineType)
        {
            LineTypes elrovoLineTypes = LineTypes.Unknown;
            try
            {
                switch (i_cpdflLineType)
                {
                    case IwLineStyle.LineStyle_Solid:
                        elrovoLineTypes = LineTypes.Solid;
                        break;
                    case IwLineStyle.LineStyle_LDash:
                        elrovoLineTypes = LineTypes.Dash;
                        break;
                    case IwLineStyle.LineStyle_Dotted_3:
                        elrovoLineTypes = LineTypes.DotLarge;
                        break;
                    case IwLineStyle.LineStyle_1P_Chain_2:
                        elrovoLineTypes = LineTypes.DashDotMiddle;
                        break;
                    case IwLineStyle.LineStyle_1P_Chain:
                        elrovoLineTypes = LineTypes.DashDot;
                        break;
                    case IwLineStyle.LineStyle_Dotted:
                        elrovoLineTypes = LineTypes.Dot;
                        break;
                    case IwLineStyle.LineStyle_1P_Chain_4:
                        elrovoLineTypes = LineTypes.DotLongDash;
                        break;
                    // Both DashDotDot and DashDotDotMiddle are written as this style, so reading
                    // either one back always gives DashDotDot.
                    case IwLineStyle.LineStyle_2P_Chain:
                        elrovoLineTypes = LineTypes.DashDotDot;
                        break;
                    case IwLineStyle.LineStyle_Dotted_2:
                        elrovoLineTypes = LineTypes.DotMiddle;
                        break;
                    case IwLineStyle.LineStyle_Cloudy_1:
                        elrovoLineTypes = LineTypes.Cloud;
                        break;
                    case IwLineStyle.LineStyle_Cloudy_2:
                        elrovoLineTypes = LineTypes.LargeCloud;
                        break;
                    case IwLineStyle.LineStyle_1P_Chain_3:
                        elrovoLineTypes = LineTypes.DashDotLarge;
                        break;
                    default:
                        // Any library style not listed, including LineStyle_Any, becomes Unknown.
                        elrovoLineTypes = LineTypes.Unknown;
                        break;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return elrovoLineTypes;
        }

        /// <summary>
        /// PDFLにおける線枠タイプをIWDTに変換する。
        /// </summary>
        /// <param name="i_cpdflEndPointStyle">PDFLに定義された線枠タイプ情報</param>
        /// <returns>IWDTで利用される線枠タイプ情報</returns>
        internal static LineEndTypes ConvertToELROVOLineEndTypes(IwEndPointStyle i_cpdflEndPointStyle)
        {
            LineEndTypes elrovoLineEndTypes = LineEndTypes.None;
            try
            {
                // Unknown and Any map to each other in both directions, so a value the library
                // reports as Any survives a round trip. A library value with no case keeps the
                // None set before the switch.
                switch (i_cpdflEndPointStyle)
                {
                    case IwEndPointStyle.None:
                        elrovoLineEndTypes = LineEndTypes.None;
                        break;
                    case IwEndPointStyle.OpenArrow:
                        elrovoLineEndTypes = LineEndTypes.Allow;
                        break;
                    case IwEndPointStyle.ClosedArrow:
                        elrovoLineEndTypes = LineEndTypes.Triangle;
                        break;
                    case IwEndPointStyle.ROpenArrow:
                        elrovoLineEndTypes = LineEndTypes.ReverseArrow;
                        break;
                    case IwEndPointStyle.Square:
                        elrovoLineEndTypes = LineEndTypes.Square;
                        break;
                    case IwEndPointStyle.RClosedArrow:
                        elrovoLineEndTypes = LineEndTypes.ReverseTriangle;
                        break;
                    case IwEndPointStyle.Circle:
                        elrovoLineEndTypes = LineEndTypes.Circle;
                        break;
                    case IwEndPointStyle.Diamond:
                        elrovoLineEndTypes = LineEndTypes.Diamond;
                        break;
                    case IwEndPointStyle.Butt:
                        elrovoLineEndTypes = LineEndTypes.Butt;
                        break;
                    case IwEndPointStyle.Slash:
                        elrovoLineEndTypes = LineEndTypes.Slash;
                        break;
                    case IwEndPointStyle.Any:
                        elrovoLineEndTypes = LineEndTypes.Unknown;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return elrovoLineEndTypes;
        }

        /// <summary>
        /// IWDTで利用する矢印タイプ情報をPDFLで利用される矢印タイプに変換する。
        /// </summary>
        /// <param name="i_elrovoLineEndTypes">IWDTで利用する矢印タイプ</param>
        /// <returns>PDFLで利用される矢印タイプ</returns>
        internal static IwEndPointStyle ConvertToCPDFLLineEndType(LineEndTypes i_elrovoLineEndTypes)
        {
            // Starts at None, so a UI value with no case below returns None.
            IwEndPointStyle cpdflLineEndType = IwEndPointStyle.None;
            try
            {
                switch (i_elrovoLineEndTypes)
                {
                    case LineEndTypes.None:
                        cpdflLineEndType = IwEndPointStyle.None;
                        break;
                    case LineEndTypes.Allow:
                        cpdflLineEndType = IwEndPointStyle.OpenArrow;
                        break;
                    case LineEndTypes.Triangle:
                        cpdflLineEndType = IwEndPointStyle.ClosedArrow;
                        break;
                    case LineEndTypes.ReverseArrow:
                        cpdflLineEndType = IwEndPointStyle.ROpenArrow;
                        break;
                    case LineEndTypes.Square:
                        cpdflLineEndType = IwEndPointStyle.Square;
                        break;
                    case LineEndTypes.ReverseTriangle:
                        cpdflLineEndType = IwEndPointStyle.RClosedArrow;
                        break;
                    case LineEndTypes.Circle:
                        cpdflLineEndType = IwEndPointStyle.Circle;
                        break;
                    case LineEndTypes.Diamond:
                        cpdflLineEndType = IwEndPointStyle.Diamond;
                        break;
                    case LineEndTypes.Butt:
                        cpdflLineEndType = IwEndPointStyle.Butt;
                        break;
                    case LineEndTypes.Slash:
                        cpdflLineEndType = IwEndPointStyle.Slash;
                        break;
                    case LineEndTypes.Unknown:
                        cpdflLineEndType = IwEndPointStyle.Any;
                        break;
                    // MultiSelected has no library style and is written as None, so reading it
                    // back gives None rather than MultiSelected.
                    case LineEndTypes.MultiSelected:
                        cpdflLineEndType = IwEndPointStyle.None;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.LOGGER.LogErrorException(excep);
                throw;
            }
            return cpdflLineEndType;
        }

        /// <summary>
        /// PDFLにおけるEditObjecttype構造体をUI層に存在するEditObjectTypeに変換する
        /// </summary>
        /// <param name="i_iwEditObjectType">PDFLに定義された編集物種別</param>
        /// <returns>対応した編集物種別情報</returns>
        internal static EditObjectType ConvertToObjectType(IwEditObjectType i_iwEditObjectType)
        {
            EditObjectType type = EditObjectType.Unknown;
            // Unlike the converters above, this one has no try/catch. Any library type not listed
            // falls through and returns the starting value, Unknown.
            switch (i_iwEditObjectType)
            {
                case IwEditObjectType.PolyShape:
                    type = EditObjectType.PolyShape;
                    break;
                case IwEditObjectType.Line:
                    type = EditObjectType.Line;
                    break;
                case IwEditObjectType.Image:
                    type = EditObjectType.Image;
                    break;
                case IwEditObjectType.Text:
                    type = EditObjectType.Text;
                    break;
                case IwEditObjectType.Group:
                    type = EditObjectType.Group;
                    break;
                case IwEditObjectType.Shading:
                    type = EditObjectType.Shading;
                    break;
                case IwEditObjectType.Rectangle:
                    type = EditObjectType.Rectangle;
                    break;
                case IwEditObjectType.BatesNumber:
                    type = EditObjectType.BatesNumber;
                    break;
                case IwEditObjectType.RoundRect:
                    type = EditObjectType.RoundRect;
                    break;
                case IwEditObjectType.Ellipse:
                    type = EditObjectType.Ellipse;
                    break;
            }
            return type;
        }

        /// <summary>
        /// IWDTで指定された順序情報をCPDFL向けに変換する
        /// </summary>
        /// <param name="i_orderType">重なり順指定種類</param>
        /// <returns>PDFLに対応したOrderType</returns>
        internal static IwOverlapOrder ConvertToCPDFLOverlapOrder(OrderType i_orderType)
        {
            // An unlisted OrderType returns OverlapOrderOverlapToTop, the same as MostFront,
            // because that is the starting value.
            IwOverlapOrder cpdflOrderType = IwOverlapOrder.OverlapOrderOverlapToTop;
            switch (i_orderType)
            {
                case OrderType.MostFront:
                    cpdflOrderType = IwOverlapOrder.OverlapOrderOverlapToTop;
                    break;
                case OrderType.Front:
                    cpdflOrderType = IwOverlapOrder.OverlapOrderOverlapToUp;
                    break;
                case OrderType.Back:
                    cpdflOrderType = IwOverlapOrder.OverlapOrderOverlapToDown;
                    break;
                case OrderType.MostBack:
                    cpdflOrderType = IwOverlapOrder.OverlapOrderOverlapToBottom;
                    break;
            }
            return cpdflOrderType;
        }

        /// <summary>
        /// PDFLで利用されているフォントスタイルを表示処理向けに変換する。
        /// </summary>
        /// <param name="i_fontStyle"></param>
        /// <returns></returns>
        internal static DtPdfFontStyle ConvertToPDFFontStyle(IwFontStyle i_fontStyle)
        {
            DtPdfFontStyle pdfModelFontStyle = DtPdfFontStyle.None;
            // Maps one library style to one flag. Regular and any other value give None, and |= on
            // a None start works the same as plain assignment.
            switch (i_fontStyle)
            {
                case IwFontStyle.FontType_Bold:
                    pdfModelFontStyle |= DtPdfFontStyle.Bold;
                    break;
                case IwFontStyle.FontType_Italic:
                    pdfModelFontStyle |= DtPdfFontStyle.Italic;
                    break;
                case IwFontStyle.FontType_BoldItalic:
                    pdfModelFontStyle |= DtPdfFontStyle.BoldItalic;
                    break;
                default:
                    //何もフラグを指定しない
                    break;
            }
            return pdfModelFontStyle;
        }

        /// <summary>
        /// UIで利用されているフォントスタイルをPDFLに受け渡す形式に変更する。
        /// </summary>
        /// <param name="i_fontStyle"></param>
        /// <returns></returns>
        internal static IwFontStyle ConvertToCPDFLFontStyle(DtPdfFontStyle i_fontStyle)
        {
            IwFontStyle cpdflFontStyle = IwFontStyle.FontType_Regular;
            // Starts at Regular, so a value with none of the three flags returns Regular.
            // BoldItalic is tested first, so a value that has it gives FontType_BoldItalic even
            // when HasFlag(Bold) or HasFlag(Italic) would also match.
            if (i_fontStyle.HasFlag(DtPdfFontStyle.BoldItalic))
            {
                cpdflFontStyle = IwFontStyle.FontType_BoldItalic;
            }
            else if (i_fontStyle.HasFlag(DtPdfFontStyle.Bold))
            {
                cpdflFontStyle = IwFontStyle.FontType_Bold;
            }
            else if (i_fontStyle.HasFlag(DtPdfFontStyle.Italic))
            {
                cpdflFontStyle = IwFontStyle.FontType_Italic;
            }
            return cpdflFontStyle;
        }

        /// <summary>
        /// PDFLのユーザー情報暗号化時の結果に変換する
        /// </summary>
        /// <param name="i_canEncryptState"></param>
        /// <returns></returns>
        internal static DtCanEncryptState ConvertToDtCanEncryptState(IwCanEncryptState i_canEncryptState)
        {
            // Unlisted library states return CANNOT_JUDGE.
            DtCanEncryptState state = DtCanEncryptState.CANNOT_JUDGE;
            // The two OK results lead to different states: OKCreate gives NO_USER_INFO and OKEdit
            // gives CAN_ENCRYPT. NGUnknown gives the same CANNOT_JUDGE as an unlisted value.
            switch (i_canEncryptState)
            {
                case IwCanEncryptState.OKCreate:
                    state = DtCanEncryptState.NO_USER_INFO;
                    break;
                case IwCanEncryptState.NGReaderExtension:
                    state = DtCanEncryptState.JUDGE_NOT_ENCRYPTED;
                    break;
                case IwCanEncryptState.NGCertified:
                    state = DtCanEncryptState.JUDGE_ENCRYPTED;
                    break;
                case IwCanEncryptState.NGUnknown:
                    state = DtCanEncryptState.CANNOT_JUDGE;
                    break;
                case IwCanEncryptState.OKEdit:
                    state = DtCanEncryptState.CAN_ENCRYPT;
                    break;
                case IwCanEncryptState.NGNoAuthority:
                    state = DtCanEncryptState.CANNOT_ENCRYPT;
                    break;
                case IwCanEncryptState.NGInvalidCurrentEncryptionLevel:
                    state = DtCanEncryptState.NOT_COMPATIBLE;
                    break;
                default:
                    break;
            }
            return state;
        }

        /// <summary>
        /// 画像ファイル名の接頭辞を作成する
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <param name="i_annotationID">注釈ID</param>
        /// <returns>「ページID_注釈ID」形式の文字列</returns>
        internal static string MakeImageFilePreFix(int i_pageID, uint i_annotationID)
        {
            // InvariantCulture keeps the numbers free of culture-specific formatting. Example:
            // page 3 and annotation 17 give "3_17", and a page ID of -1 gives "-1_17".
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", i_pageID, i_annotationID);
        }

        /// <summary>
        /// Rectの中心となるポイントを取得し、Errで受け取ったポイントがどれくらいずれているのかを取得する。
        /// </summary>
        /// <param name="i_point">基準となる座標</param>
        /// <param name="i_Rect">中心を求める矩形</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns></returns>
        internal static Point CalculateErrcoordinate(Point i_point, CDtQuad i_Rect, Size i_pageSize)
        {
            Point errcoordinate = new Point(0, 0);
            CDtQuad quad = new CDtQuad();
            // Flips the Y of each corner of i_Rect against the page height before the centre is
            // taken, so i_point must already be in that flipped system.
            quad.SetQuad(i_Rect.LeftTop.X, i_pageSize.Height - i_Rect.LeftTop.Y, i_Rect.RightTop.X, i_pageSize.Height - i_Rect.RightTop.Y,
                i_Rect.RightBottom.X, i_pageSize.Height - i_Rect.RightBottom.Y, i_Rect.LeftBottom.X, i_pageSize.Height - i_Rect.LeftBottom.Y);

            Point renderAnnotStampPoint = CDtPDFModelCommon.GetCenterPoint(quad);

            // Example: with page height 800, corners at Y 700 and 600 become Y 100 and 200. If
            // GetCenterPoint then gives (150, 150) and i_point is (160, 140), the result is (10,
            // -10).
            errcoordinate.X = i_point.X - renderAnnotStampPoint.X;
            errcoordinate.Y = i_point.Y - renderAnnotStampPoint.Y;

            return errcoordinate;
        }

        /// <summary>
        /// 指定した注釈情報がページ範囲に存在しているかを確認する。
        /// </summary>
        /// <param name="i_pageAccess">ページアクセスオブジェクト</param>
        /// <param name="i_annotation">確認対象注釈情報</param>
        /// <returns>true=存在している false=存在していない</returns>
        internal static bool IsExistsOnThePage(CDtDALVINIAPageAccess i_pageAccess, CDtAbstractAnnotationInfo i_annotation)
        {
            bool isVisible = false;
            // A Rect built from a Size sits at the origin, so the page spans from (0, 0) to its
            // width and height. Annotation points are tested in that space.
            Rect pageRect = new Rect(i_pageAccess.GetPageSize());
            // Only callout, line, polyline and polygon annotations are tested. Every other type is
            // reported as on the page without any check.
            if (i_annotation.AppAnnotationType == AnnotationTypes.Callout)
            {
                CDtCalloutAnnotationInfo callout = i_annotation as CDtCalloutAnnotationInfo;

                //ボーダーライン
                double lineWidth = callout.BorderlineWidth;
                // A zero or negative width would widen to a shape with no area, so
                // MIN_PATH_CHECK_LINEWIDTH is used instead.
                if (lineWidth <= 0)
                {
                    lineWidth = MIN_PATH_CHECK_LINEWIDTH;
                }

                // The leader line is tested only when both its start and end exist. Otherwise only
                // the text box below decides.
                if (callout.IsStartPointExist && callout.IsEndPointExist)
                {
                    //第二点が存在しているのか確認
                    if (callout.IsMidPointExist)
                    {
                        // With a middle point, the leader is two segments, start to mid and mid to
                        // end. Either one reaching the page is enough.
                        bool result = isExistsOnThePageWithPoint(pageRect, callout.StartPoint, callout.MidPoint, lineWidth);
                        bool result2 = isExistsOnThePageWithPoint(pageRect, callout.MidPoint, callout.EndPoint, lineWidth);

                        if (result || result2)
                        {
                            isVisible = true;
                        }
                    }
                    else
                    {
                        isVisible = isExistsOnThePageWithPoint(pageRect, callout.StartPoint, callout.EndPoint, lineWidth);
                    }
                }

                if (!isVisible)
                {
                    // The text box is the fallback: if the callout's text rectangle overlaps the
                    // page or lies inside it, the callout is visible even when its leader is off
                    // the page.
                    Rect textRect = callout.RichTextData.AnnotationRect;

                    if (pageRect.Contains(textRect) || pageRect.IntersectsWith(textRect))
                    {
                        isVisible = true;
                    }
                }
            }
            else if (i_annotation.AppAnnotationType == AnnotationTypes.Line)
            {
                CDtLineAnnotationInfo line = i_annotation as CDtLineAnnotationInfo;

                //ボーダーライン
                double lineWidth = line.LineWidth;
                if (lineWidth <= 0)
                {
                    lineWidth = MIN_PATH_CHECK_LINEWIDTH;
                }

                //始点と終点のみ既存利用
                isVisible = isExistsOnThePageWithPoint(pageRect, line.StartPoint, line.EndPoint, lineWidth);

            }
            else if (i_annotation.AppAnnotationType == AnnotationTypes.Polyline)
            {
                CDtPolylineAnnotationInfo polyline = i_annotation as CDtPolylineAnnotationInfo;

                //ボーダーライン
                double lineWidth = polyline.LineWidth;
                if (lineWidth <= 0)
                {
                    lineWidth = MIN_PATH_CHECK_LINEWIDTH;
                }

                // Tests each pair of neighbouring vertices and stops at the first segment on the
                // page. With 0 or 1 vertices the loop never runs and the result stays false. With
                // n vertices, n - 1 segments are tested, so 4 vertices give 3.
                for (int plCount = 0; plCount < polyline.VerticesPositions.Count - 1; plCount++)
                {
                    isVisible = isExistsOnThePageWithPoint(pageRect, polyline.VerticesPositions[plCount], polyline.VerticesPositions[plCount + 1], lineWidth);

                    if (isVisible)
                    {
                        break;
                    }
                }
            }
            else if (i_annotation.AppAnnotationType == AnnotationTypes.Polygon)
            {
                CDtPolygonAnnotationInfo polygon = i_annotation as CDtPolygonAnnotationInfo;

                //ボーダーライン
                double lineWidth = polygon.BorderlineWidth;
                if (lineWidth <= 0)
                {
                    lineWidth = MIN_PATH_CHECK_LINEWIDTH;
                }

                // Walks the segments the same way as for a polyline, testing only neighbouring
                // pairs from the first vertex to the last, so fewer than two vertices give false.
                for (int plCount = 0; plCount < polygon.VerticesPositions.Count - 1; plCount++)
                {
                    isVisible = isExistsOnThePageWithPoint(pageRect, polygon.VerticesPositions[plCount], polygon.VerticesPositions[plCount + 1], lineWidth);

                    if (isVisible)
                    {
                        break;
                    }
                }
            }
            else
            {
                //パスアンチェック対象
                isVisible = true;
            }

            return isVisible;
        }

        /// <summary>
        /// 最終のリストア失敗注釈の再表示が可能かを決める。
        /// </summary>
        /// <param name="i_exception"></param>
        /// <returns></returns>
        internal static bool CanRestoreReopen(CIwAPIException i_exception)
        {
            bool canReopen = false;
            // Null gives false. Only DalviniaErrorNeedToReopen and DalviniaErrorIllegalPdfFile
            // allow a reopen, and every other code returns false.
            if (i_exception != null)
            {
                IwErrorCode errorCode = i_exception.ErrorCode;
                if ((errorCode == IwErrorCode.DalviniaErrorNeedToReopen) || (errorCode == IwErrorCode.DalviniaErrorIllegalPdfFile))
                {
                    canReopen = true;
                }
            }
            return canReopen;
        }

        /// <summary>
        /// リストアが不可能な例外かを判定する。
        /// </summary>
        /// <param name="i_exception"></param>
        /// <returns></returns>
        internal static bool IsRestoreImpossibleException(CIwAPIException i_exception)
        {
            bool isImpossibleException = false;
            // Null gives false. DalviniaErrorNoValue is the only code treated as making a restore
            // impossible.
            if (i_exception != null)
            {
                IwErrorCode errorCode = i_exception.ErrorCode;
                if (errorCode == IwErrorCode.DalviniaErrorNoValue)
                {
                    isImpossibleException = true;
                }
            }
            return isImpossibleException;
        }

        /// <summary>
        /// 参照した文字数を取得する
        /// </summary>
        /// <param name="i_text"></param>
        /// <returns></returns>
        internal static int GetTextLenght(string i_text)
        {
            int textLength = 0;
            // Null and empty both give 0. Length counts UTF-16 code units, so a character outside
            // the Basic Multilingual Plane, such as many emoji, counts as 2.
            if (!string.IsNullOrEmpty(i_text))
            {
                textLength = i_text.Length;
            }
            return textLength;
        }

        /// <summary>
        /// 座標を指定して直線が図形内に描画されているかを判定する。
        /// </summary>
        /// <param name="i_cropBox"></param>
        /// <param name="i_startLinePoint"></param>
        /// <param name="i_endLinePoint"></param>
        /// <param name="i_strokeThickness">ストロークの値</param>
        /// <returns></returns>
        private static bool isExistsOnThePageWithPoint(Rect i_cropBox, Point i_startLinePoint, Point i_endLinePoint, double i_strokeThickness)
        {
            // The thickness is passed through CDtPDFModelCommon.PointToDevPixel before it is used
            // as the pen width.
            double strokeValueByDevPixel = CDtPDFModelCommon.PointToDevPixel( i_strokeThickness);

            RectangleGeometry cropBoxRectangle = new RectangleGeometry(i_cropBox);
            GeometryGroup lineGroup = new GeometryGroup();
            lineGroup.FillRule = FillRule.Nonzero;
            LineGeometry linePath = new LineGeometry(i_startLinePoint, i_endLinePoint);
            // GetWidenedPathGeometry turns the zero-area line into the outline that a pen of this
            // width would paint, giving a filled shape that can be compared with the page. Nonzero
            // fill makes overlapping parts of that outline count as inside.
            lineGroup.Children.Add(linePath.GetWidenedPathGeometry(new Pen(Brushes.Black, strokeValueByDevPixel)));

            // FillContainsWithDetail compares the page rectangle with the widened segment. Empty
            // means no overlap, and NotCalculated is also treated as off the page, while
            // Intersects, FullyInside and FullyContains all return true. Example: a segment from
            // (-50, 10) to (-10, 10) with a 1 px pen, on a page at the origin, gives Empty and so
            // false.
            System.Windows.Media.IntersectionDetail cropLineDetail = cropBoxRectangle.FillContainsWithDetail(lineGroup);
            if ((cropLineDetail == System.Windows.Media.IntersectionDetail.Empty) || (cropLineDetail == System.Windows.Media.IntersectionDetail.NotCalculated))
            {
                return false;
            }
            return true;
        }
    }
}
