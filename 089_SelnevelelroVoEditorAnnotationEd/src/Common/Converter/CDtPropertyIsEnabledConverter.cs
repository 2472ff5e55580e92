/*
 * Decides whether an annotation property control (font, alignment, line, fill, highlight,
 * transparency) is enabled for the current annotation type. Convert takes the annotation type, a
 * has-value flag and a property id string, plus up to two optional extra values. It rejects
 * missing, unset or unknown input with false. Otherwise isEditablePropertyType picks a rule by the
 * id and calls one of the type tables below, reading the extras as whatever type they hold at run
 * time. ConvertBack returns UnsetValue entries, so nothing is written back.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    /// <summary>
    /// CDtPropertyIsEnabledConverter
    /// クラス
    /// </summary>
    public class CDtPropertyIsEnabledConverter : IMultiValueConverter
    {
        #region Const
        /// <summary>
        /// クラスフルパス
        /// </summary>
        private const string CLASS_FULL_NAME = "Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter.CDtPropertyIsEnabledConverter";
        #endregion

        #region Implementation of IMultiValueConverter
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_values">i_values</param>
        /// <param name="i_targetType">i_targetType</param>
        /// <param name="i_parameter">i_parameter</param>
        /// <param name="i_culture">i_culture</param>
        /// <returns>object</returns>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            bool returnFlag = false;

            // Three values are the minimum: annotation type, has-value flag and property id. The
            // fourth and fifth values are optional.
            if (i_values == null || i_values.Length < 3)
            {
                returnFlag = false;
            }
            else if (i_values[0] == null ||
                     i_values[1] == null)
            {
                returnFlag = false;
            }
            else if (i_values[0] == DependencyProperty.UnsetValue ||
                     i_values[1] == DependencyProperty.UnsetValue ||
                     i_values[2] == DependencyProperty.UnsetValue)
            {
                returnFlag = false;
            }
            else if (!Enum.IsDefined(typeof(AnnotationTypes), i_values[0]))
            {
                returnFlag = false;
            }
            else
            {

                AnnotationTypes currentAnnotationType = (AnnotationTypes)i_values[0];
                bool itemHasValue = (bool)i_values[1];
                // The id is read with as, so a non-string id becomes null and falls to the switch
                // default, which returns false.
                string propertyId = i_values[2] as string;


                // ESeal and Unknown disable every property, and so does an item without a value,
                // before any property id is looked at.
                if (currentAnnotationType == AnnotationTypes.ESeal ||
                    currentAnnotationType == AnnotationTypes.Unknown)
                {
                    returnFlag = false;
                }
                else if (!itemHasValue)
                {
                    returnFlag = false;
                }
                else
                {
                    object extraParam1 = null;
                    // Extra values beyond the three required ones are passed on only when present
                    // and set; otherwise the helper receives null for them.
                    if (i_values.Length > 3 &&
                        i_values[3] != DependencyProperty.UnsetValue)
                    {
                        extraParam1 = i_values[3];
                    }

                    object extraParam2 = null;
                    if (i_values.Length > 4 &&
                        i_values[4] != DependencyProperty.UnsetValue)
                    {
                        extraParam2 = i_values[4];
                    }
                    returnFlag = isEditablePropertyType(currentAnnotationType, propertyId, extraParam1, extraParam2);
                }
            }
            return returnFlag;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="i_value">i_value</param>
        /// <param name="i_targetTypes">i_targetTypes</param>
        /// <param name="i_parameter">i_parameter</param>
        /// <param name="i_culture">i_culture</param>
        /// <returns>object[]</returns>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // Every entry is UnsetValue, so no source receives a value from the control.
            return new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
        }
        #endregion

        #region Internal Method
        /// <summary>
        /// Maps a property id to its enabling rule; unknown ids return false. Exceptions are logged
        /// and rethrown, and the finally block logs the end in every case.
        /// </summary>
        private static bool isEditablePropertyType(AnnotationTypes i_currentAnnotationType, string i_propertyId, object i_extraValue1, object i_extraValue2)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_FULL_NAME + ".isEditablePropertyType", null, null);
                bool returnFlag = false;
                // Each extra value is tried as several types at once; only the cast matching its
                // runtime type gets a value, and the rest are null. The first extra may be a bool,
                // a LineTypes or a LineEndTypes, and the second a bool, a LineEndTypes or a
                // DtStampStyles, depending on the property being bound.
                bool? isFunctionFontStyle = i_extraValue1 as bool?;
                bool? isFunctionFontWeight = i_extraValue2 as bool?;
                LineTypes? lineTypes = i_extraValue1 as LineTypes?;
                LineEndTypes? lineStartTypes = i_extraValue1 as LineEndTypes?;
                LineEndTypes? lineEndTypes = i_extraValue2 as LineEndTypes?;
                DtStampStyles? stampStyles = i_extraValue2 as DtStampStyles?;

                // Ids are matched as exact, case-sensitive strings; a null id lands in the default
                // branch.
                switch (i_propertyId)
                {
                    // Font type, size and colour share one rule, in which the first extra, read as
                    // a bool, gates the five types handled by its switch.
                    case "Annotation_FONT_TYPE":
                    case "Annotation_FONT_SIZE":
                    case "Annotation_FONT_COLOR":
                        returnFlag = isFontEditableType(i_currentAnnotationType, isFunctionFontStyle);
                        break;
                    case "Annotation_FONT_UNDERLINE":
                    case "Annotation_FONT_STRIKETHROUGH":
                        // Underline and strikethrough read the second extra as a DtStampStyles
                        // rather than a bool.
                        returnFlag = isTextDecorationEditableType(i_currentAnnotationType, isFunctionFontStyle, stampStyles);
                        break;
                    case "Annotation_FONT_BOLD":
                    case "Annotation_FONT_ITALIC":
                        returnFlag = isFontEditableType(i_currentAnnotationType, isFunctionFontStyle);
                        // Bold and italic also need the second extra as a bool, and a missing one
                        // disables them even where the font rule alone allows. Example: TextBox
                        // with extras true and false gives true & false = false.
                        if (isFunctionFontWeight.HasValue)
                        {
                            returnFlag &= isFunctionFontWeight.Value;
                        }
                        else
                        {
                            returnFlag = false;
                        }
                        break;
                    case "Annotation_TEXTALIGNMENT_LEFT":
                    case "Annotation_TEXTALIGNMENT_CENTER":
                    case "Annotation_TEXTALIGNMENT_RIGHT":
                    case "Annotation_TEXTALIGNMENT_JUSTIFY":
                        returnFlag = isTextAlignmentEditableType(i_currentAnnotationType);
                        break;
                    case "Annotation_LINE_TYPE":
                        returnFlag = isLineTypeEditableType(i_currentAnnotationType);
                        break;
                    case "Annotation_LINE_THICKNESS":
                        returnFlag = isLineEditableType(i_currentAnnotationType);
                        // Line thickness requires the first extra as a bool. When it is absent,
                        // for instance because the first extra is a LineTypes value, the control
                        // is disabled.
                        if (isFunctionFontStyle.HasValue)
                        {
                            returnFlag &= isFunctionFontStyle.Value;

                        }
                        else
                        {
                            returnFlag = false;
                        }
                        break;
                    case "Annotation_LINE_COLOR":
                        // Line colour reads the first extra as a LineTypes, so the same slot means
                        // something different here than for the font properties.
                        returnFlag = isLineColorEditableType(i_currentAnnotationType, lineTypes);
                        break;
                    case "Annotation_LINE_START_TYPE":
                        returnFlag = isLineStartStyleEditableType(i_currentAnnotationType);
                        break;
                    case "Annotation_LINE_END_TYPE":
                        returnFlag = isLineEndStyleEditableType(i_currentAnnotationType);
                        break;
                    case "Annotation_SHAPE_FILL_COLOR":
                        // Fill colour reads both extras as LineEndTypes: the first as the line
                        // start style, the second as the line end style.
                        returnFlag = isShapeFillColorEditableType(i_currentAnnotationType, lineStartTypes, lineEndTypes);
                        break;
                    case "Annotation_HIGH_LIGHT_COLOR":
                        returnFlag = isHighLightColorEditableType(i_currentAnnotationType);
                        break;
                    case "Annotation_TRANSPARENCY":
                        returnFlag = isTransparencyEditableType(i_currentAnnotationType);
                        break;
                    default:
                        break;
                }
                return returnFlag;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_FULL_NAME + ".isEditablePropertyType", null, null);
            }
        }

        /// <summary>
        /// TextNote, TextBox, TextMemo, Stamp and FreeText follow the bool and default to false
        /// when it is missing. StickyNote, Underline and Strikethrough are always enabled, and
        /// every other type is disabled.
        /// </summary>
        private static bool isFontEditableType(AnnotationTypes i_annotationType, bool? i_isFunctionFontSetting)
        {
            bool returnFlag = false;

            switch (i_annotationType)
            {
                case AnnotationTypes.TextNote:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.FreeText:
                    if (i_isFunctionFontSetting.HasValue)
                    {
                        returnFlag = i_isFunctionFontSetting.Value;
                    }
                    break;
                default:
                    // These three types ignore the bool entirely, so a missing extra still leaves
                    // font controls enabled for them.
                    if (i_annotationType == AnnotationTypes.StickyNote ||
                       i_annotationType == AnnotationTypes.Underline ||
                       i_annotationType == AnnotationTypes.Strikethrough)
                    {
                        returnFlag = true;
                    }
                    break;
            }
            return returnFlag;
        }

        /// <summary>
        /// Sign and stamp types follow the extra bool, as in isFontEditableType. StrikeThrough is
        /// always enabled. StickNote and Underline are enabled only when extra 2 is
        /// DtStampStyles.Date. Anything else is disabled.
        /// </summary>
        private static bool isTextDecorationEditableType(AnnotationTypes i_annotationType, bool? i_isFunctionFontSetting, DtStampStyles? i_stampStyles)
        {
            bool returnFlag = false;

            switch (i_annotationType)
            {
                case AnnotationTypes.TextNote:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.FreeText:
                    if (i_isFunctionFontSetting.HasValue)
                    {
                        returnFlag = i_isFunctionFontSetting.Value;
                    }
                    break;
                default:
                    // Strikethrough needs no style check, unlike StickyNote and Underline just
                    // below.
                    if (i_annotationType == AnnotationTypes.Strikethrough)
                    {
                        returnFlag = true;
                    }
                    else if (i_annotationType == AnnotationTypes.StickyNote ||
                             i_annotationType == AnnotationTypes.Underline)
                    {
                        if ((i_stampStyles.HasValue) &&
                             i_stampStyles.Value == DtStampStyles.Date)
                        {
                            returnFlag = true;
                        }
                    }
                    break;
            }
            return returnFlag;
        }

        /// <summary>
        /// Alignment is enabled only for TextNote, TextBox, TextMemo, Stamp and FreeText, with no
        /// extra value involved.
        /// </summary>
        private static bool isTextAlignmentEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            switch (i_annotationType)
            {
                case AnnotationTypes.TextNote:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.FreeText:
                    returnFlag = true;
                    break;
                default:
                    break;
            }
            return returnFlag;
        }

        /// <summary>
        /// These ten types form the base set reused by the line type and line colour rules; line
        /// thickness additionally requires its bool.
        /// </summary>
        private static bool isLineEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            switch (i_annotationType)
            {
                case AnnotationTypes.TextBox:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Polygon:
                case AnnotationTypes.Square:
                case AnnotationTypes.Circle:
                case AnnotationTypes.Line:
                case AnnotationTypes.Arrow:
                case AnnotationTypes.Polyline:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.FreeText:
                    returnFlag = true;
                    break;
                default:
                    break;
            }
            return returnFlag;
        }

        private static bool isLineColorEditableType(AnnotationTypes i_annotationType, LineTypes? i_lineType)
        {
            bool returnFlag = false;

            if (isLineEditableType(i_annotationType))
            {
                // Within the base set, colour is disabled when the line style is missing or None.
                // The two V410 text stamps are enabled with no style check.
                if (!i_lineType.HasValue || i_lineType.Value == LineTypes.None)
                {
                    returnFlag = false;
                }
                else
                {
                    returnFlag = true;
                }
            }
            else if (i_annotationType == AnnotationTypes.HorizontalTextStampV410 ||
                i_annotationType == AnnotationTypes.VerticalTextStampV410)
            {
                returnFlag = true;
            }
            else
            {
                returnFlag = false;
            }
            return returnFlag;
        }

        /// <summary>
        /// isLineTypeEditableType
        /// </summary>
        /// <param name="i_annotationType">i_annotationType</param>
        /// <returns>bool</returns>
        private static bool isLineTypeEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;

            // Polyline is removed from the base set for the line type control; every other type
            // follows isLineEditableType.
            if (i_annotationType == AnnotationTypes.Polyline)
            {
                returnFlag = false;
            }
            else
            {
                returnFlag = isLineEditableType(i_annotationType);
            }
            return returnFlag;
        }


        /// <summary>
        /// The five types in the switch and the five in the default's first test are always
        /// enabled. Line and Arrow are enabled only when both end styles are present and at least
        /// one is not None. Example: start None with end None gives false; start None with any
        /// other end style gives true.
        /// </summary>
        private static bool isShapeFillColorEditableType(AnnotationTypes i_annotationType,
            LineEndTypes? i_lineStartType,
            LineEndTypes? i_lineEndType)
        {
            bool returnFlag = false;
            switch (i_annotationType)
            {
                case AnnotationTypes.TextBox:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Circle:
                case AnnotationTypes.Square:
                case AnnotationTypes.Stamp:
                    returnFlag = true;
                    break;
                default:
                    if (i_annotationType == AnnotationTypes.Polygon ||
                        i_annotationType == AnnotationTypes.MaskRectAngle ||
                        i_annotationType == AnnotationTypes.Ellipse ||
                        i_annotationType == AnnotationTypes.MaskEllipse ||
                        i_annotationType == AnnotationTypes.FreeText)
                    {
                        returnFlag = true;
                    }
                    else if (i_annotationType == AnnotationTypes.Line ||
                             i_annotationType == AnnotationTypes.Arrow)
                    {
                        if (!i_lineStartType.HasValue ||
                            !i_lineEndType.HasValue ||
                            (i_lineStartType.Value == LineEndTypes.None &&
                             i_lineEndType.Value == LineEndTypes.None))
                        {
                            returnFlag = false;
                        }
                        else
                        {
                            returnFlag = true;
                        }
                    }
                    break;
            }
            return returnFlag;
        }

        /// <summary>
        /// Only Marker and Highlight enable the highlight colour control.
        /// </summary>
        private static bool isHighLightColorEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            if (i_annotationType == AnnotationTypes.Marker ||
                i_annotationType == AnnotationTypes.Highlight)
            {
                returnFlag = true;
            }
            return returnFlag;
        }

        /// <summary>
        /// Nineteen types allow transparency. Stamp, FreeText, Ellipse and MaskEllipse are among
        /// those left out, and ESeal never reaches here because Convert rejects it first.
        /// </summary>
        public static bool isTransparencyEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            switch (i_annotationType)
            {
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNote:
                case AnnotationTypes.TextNote:
                case AnnotationTypes.Strikethrough:
                case AnnotationTypes.Underline:
                case AnnotationTypes.Image:
                case AnnotationTypes.Signature:
                case AnnotationTypes.Polyline:
                case AnnotationTypes.TextMemo:
                case AnnotationTypes.Square:
                case AnnotationTypes.Circle:
                case AnnotationTypes.Polygon:
                case AnnotationTypes.MaskRectAngle:
                case AnnotationTypes.Line:
                case AnnotationTypes.Arrow:
                case AnnotationTypes.Marker:
                case AnnotationTypes.Highlight:
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    returnFlag = true;
                    break;
                default:
                    break;
            }
            return returnFlag;
        }

        /// <summary>
        /// Line start style applies to TextMemo, Line and Arrow, while the end-style rule below
        /// covers only Line and Arrow.
        /// </summary>
        private static bool isLineStartStyleEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            if (i_annotationType == AnnotationTypes.TextMemo ||
                i_annotationType == AnnotationTypes.Line ||
                i_annotationType == AnnotationTypes.Arrow)
            {
                returnFlag = true;
            }
            return returnFlag;
        }

        private static bool isLineEndStyleEditableType(AnnotationTypes i_annotationType)
        {
            bool returnFlag = false;
            if (i_annotationType == AnnotationTypes.Line ||
                i_annotationType == AnnotationTypes.Arrow)
            {
                returnFlag = true;
            }
            return returnFlag;
        }
        #endregion
    }
}
