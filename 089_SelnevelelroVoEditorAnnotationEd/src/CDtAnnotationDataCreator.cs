/*
 * Builds the three kinds of objects an annotation needs from its AnnotationTypes value: bare
 * drawing info, default settings and a view model wrapping existing drawing info.
 * CreateAnnotationSettings constructs the settings class for the type, then hands it to one
 * private init method that fills colours, fonts, thicknesses and opacity from keyed WPF
 * application resources. CreateAnnotationViewModel switches on the drawing info's own type and
 * passes it to a private helper that checks the runtime class before wrapping it. The only state
 * used is the shared logger and Application.Current's resources, so settings can be made only
 * after a WPF Application holding every key read here is running. Unlisted types give null rather
 * than an exception.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using System;
    using System.Globalization;
    using System.Windows.Media;

    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

    /// <summary>
    /// <para>機能：アノテーション情報/設定作成クラス</para>
    /// <para>備考：なし</para>
    /// </summary>
    internal static class CDtAnnotationDataCreator
    {
        /// <summary>クラス名</summary>
        private const string TYPE_NAME = "CDtAnnotationDataCreator";

        #region アノテーション情報作成
        /// <summary>
        /// <para>機能：アノテーション情報作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_annotationType">[in] アノテーション種類</param>
        /// <returns>
        /// <para>アノテーション情報</para>
        /// </returns>
        /// <exception>
        /// <para>例外無し。</para>
        /// </exception>
        internal static CDtAbstractAnnotationDrawingInfo CreateAnnotationDrawingInfo(AnnotationTypes i_annotationType)
        {
            // Starts at null so the finally block logs null when no case matches or a constructor
            // throws before assignment.
            CDtAbstractAnnotationDrawingInfo result = null;
            // There is no catch: any exception from a constructor reaches the caller, but the
            // finally block still writes the end-of-function log first.
            try
            {
                // The logged name comes from reflection on the running method, so it stays correct
                // if the method is renamed; the argument is logged with its enum name.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", i_annotationType));
                // Every drawing info built in this method gets page number 0; nothing here assigns
                // any other page.
                const uint PAGE_NUMBER = 0;
                // Each case picks the drawing info class and which optional parts (rich text, text
                // settings, shape settings, popup) to attach; the classes chosen must match the
                // ones the view-model helpers below cast to.
                switch (i_annotationType)
                {
                    // Text, TextBox and both sticky note sizes share one class; they get rich text
                    // info and shape settings but, unlike the stamp and memo cases, no
                    // TextSettings object.
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        // The cast on the next line cannot fail, because result has just been
                        // assigned this exact class.
                        result = new CDtTextAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        ((CDtTextAnnotationDrawingInfo)result).RichTextInfo = new CDtRichTextInfo();
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // These two values are the only ones that produce
                    // CDtTextStampAnnotationDrawingInfo, the class
                    // createTextStampAnnotationViewModel requires.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        // The horizontal and vertical text stamps share one class and get both text and shape
                        // settings.
                        result = new CDtTextStampAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        // TextSettings and ShapeSettings are fresh objects, so the new annotation
                        // carries their constructor defaults until a caller copies real settings
                        // in.
                        result.TextSettings = new CDtTextPropertySettings();
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // DateStamp gets CDtStampAnnotationDrawingInfo, the class
                    // createStampAnnotationViewModel casts to, with both text and shape settings.
                    case AnnotationTypes.DateStamp:
                        result = new CDtStampAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.TextSettings = new CDtTextPropertySettings();
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Image stamps and plain images share one class and get no settings objects
                    // here, so ShapeSettings and TextSettings keep whatever the constructor
                    // leaves.
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Image:
                        // No settings are attached for either image type; code that reads
                        // ShapeSettings on this result depends on the constructor's value.
                        result = new CDtImageAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        break;
                    // Marker, the two mask shapes, rectangle, ellipse and polygon all share the
                    // plain shape class; the view-model side tells polygon apart by its type
                    // value, not by its class.
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Polygon:
                        // Only shape settings are attached for these six types; they never get
                        // text settings.
                        result = new CDtShapeAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Line and polyline share the line class, which createLineAnnotationViewModel
                    // expects for both.
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        result = new CDtLineAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Ink has its own class, and createInkAnnotationViewModel rejects any other
                    // class for the Ink type.
                    case AnnotationTypes.Ink:
                        result = new CDtInkAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Signature and eSeal share the eSeal class and, like the image types, get no
                    // settings objects here.
                    case AnnotationTypes.Signature:
                    case AnnotationTypes.ESeal:
                        result = new CDtESealAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        break;
                    // Text memo is the only case that gets rich text info, text settings and shape
                    // settings together.
                    case AnnotationTypes.TextMemo:
                        result = new CDtTextMemoAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        ((CDtTextMemoAnnotationDrawingInfo)result).RichTextInfo = new CDtRichTextInfo();
                        result.TextSettings = new CDtTextPropertySettings();
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Highlight, underline and strikethrough share the manuscript text class with
                    // text and shape settings.
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Strikethrough:
                        result = new CDtManuscriptTextAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.TextSettings = new CDtTextPropertySettings();
                        result.ShapeSettings = new CDtShapePropertySettings();
                        break;
                    // Text note uses the same manuscript class but gets no TextSettings; it is the
                    // only type given a PopupInfo.
                    case AnnotationTypes.TextNote:
                        result = new CDtManuscriptTextAnnotationDrawingInfo(i_annotationType, PAGE_NUMBER);
                        result.ShapeSettings = new CDtShapePropertySettings();
                        result.PopupInfo = new CDtPopupInfo();
                        break;
                    // Any other value, including Unknown, gives null; passing that null on to
                    // CreateAnnotationViewModel raises ArgumentNullException.
                    default:
                        result = null;
                        break;
                }
            }
            finally
            {
                // The finally block logs the return value on both the normal and the exception
                // path; string.Format writes an empty string for a null result.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Return = {0}", result));
            }
            // Returns after the finally block has run, so the end log always precedes the caller
            // seeing the result.
            return result;
        }
        #endregion

        #region アノテーション設定作成
        /// <summary>
        /// <para>機能：アノテーション設定作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_annotationType">[in] アノテーション種類</param>
        /// <returns>
        /// <para>アノテーション設定</para>
        /// </returns>
        /// <exception>
        /// <para>例外無し。</para>
        /// </exception>
        internal static CDtAbstractAnnotationSettings CreateAnnotationSettings(AnnotationTypes i_annotationType)
        {
            // Stays null for types no case handles, which is also what the end log records.
            CDtAbstractAnnotationSettings result = null;
            // As in the drawing info factory, exceptions from resource lookups or casts inside the
            // init methods pass through to the caller after the end log is written.
            try
            {
                // Logs entry with the requested type before any resource is read, so a failing
                // lookup can be matched to its type in the log.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", i_annotationType));

                // Each case constructs the settings class with the type and passes it to one init
                // method; every init method except the sticky note one rechecks the type and
                // writes nothing for another type, so a case paired with the wrong init returns
                // settings with only constructor defaults.
                switch (i_annotationType)
                {
                    // Text and TextBox share one settings class but use different init methods and
                    // different resource key families.
                    case AnnotationTypes.Text:
                        // The settings object is new, so the init method fills a blank instance
                        // rather than overwriting earlier user choices.
                        CDtTextAnnotationSettings textAnnotationSettings = new CDtTextAnnotationSettings(i_annotationType);
                        initTextAnnotationSettings(textAnnotationSettings);
                        result = textAnnotationSettings;
                        break;
                    // TextBox reads the Textbox-prefixed keys but takes its line height from the
                    // Text family's key.
                    case AnnotationTypes.TextBox:
                        CDtTextAnnotationSettings textBoxAnnotationSettings = new CDtTextAnnotationSettings(i_annotationType);
                        initTextBoxAnnotationSettings(textBoxAnnotationSettings);
                        result = textBoxAnnotationSettings;
                        break;
                    // Both text stamp directions share one class and one init method, which
                    // branches on direction only for the font name.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        CDtTextStampAnnotationSettings textStampAnnotationSettings = new CDtTextStampAnnotationSettings(i_annotationType);
                        initTextStampAnnotationSettings(textStampAnnotationSettings);
                        result = textStampAnnotationSettings;
                        break;
                    // The DateStamp init adds a date block and, through
                    // initDateStampDateDataSettings, the culture-based date format, so this path
                    // gives a complete date stamp.
                    case AnnotationTypes.DateStamp:
                        CDtStampAnnotationSettings dateStampAnnotationSettings = new CDtStampAnnotationSettings(i_annotationType);
                        initDateStampAnnotationSettings(dateStampAnnotationSettings);
                        result = dateStampAnnotationSettings;
                        break;
                    // ImageStamp and Image share a settings class; only the stamp init also resets
                    // SourceFile to an empty string.
                    case AnnotationTypes.ImageStamp:
                        CDtImageAnnotationSettings imageStampAnnotationSettings = new CDtImageAnnotationSettings(i_annotationType);
                        initImageStampAnnotationSettings(imageStampAnnotationSettings);
                        result = imageStampAnnotationSettings;
                        break;
                    // Plain images take their opacity from the ImageBeginData key rather than the
                    // image stamp key.
                    case AnnotationTypes.Image:
                        CDtImageAnnotationSettings imageAnnotationSettings = new CDtImageAnnotationSettings(i_annotationType);
                        initImageAnnotationSettings(imageAnnotationSettings);
                        result = imageAnnotationSettings;
                        break;
                    // The six shape types below all use CDtShapeAnnotationSettings but each has
                    // its own init method and resource key prefix.
                    case AnnotationTypes.Marker:
                        CDtShapeAnnotationSettings markerAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initMarkerAnnotationSettings(markerAnnotationSettings);
                        result = markerAnnotationSettings;
                        break;
                    case AnnotationTypes.RectAngle:
                        CDtShapeAnnotationSettings rectangleAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initRectangleAnnotationSettings(rectangleAnnotationSettings);
                        result = rectangleAnnotationSettings;
                        break;
                    // Mask shapes get no opacity and no default stroke values from their init;
                    // those fields keep constructor defaults.
                    case AnnotationTypes.MaskRectAngle:
                        CDtShapeAnnotationSettings maskRectangleAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initMaskRectangleAnnotationSettings(maskRectangleAnnotationSettings);
                        result = maskRectangleAnnotationSettings;
                        break;
                    case AnnotationTypes.MaskEllipse:
                        CDtShapeAnnotationSettings maskEllipseAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initMaskEllipseAnnotationSettings(maskEllipseAnnotationSettings);
                        result = maskEllipseAnnotationSettings;
                        break;
                    // Ellipse mirrors the rectangle init, reading Ellipse-prefixed keys instead.
                    case AnnotationTypes.Ellipse:
                        CDtShapeAnnotationSettings ellipseAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initEllipseAnnotationSettings(ellipseAnnotationSettings);
                        result = ellipseAnnotationSettings;
                        break;
                    // Polygon uses the same settings class as the other shapes and reads its own
                    // Polygon-prefixed keys.
                    case AnnotationTypes.Polygon:
                        CDtShapeAnnotationSettings polygonAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initPolygonAnnotationSettings(polygonAnnotationSettings);
                        result = polygonAnnotationSettings;
                        break;
                    // Ink shares the shape settings class, although its drawing info is a separate
                    // class.
                    case AnnotationTypes.Ink:
                        CDtShapeAnnotationSettings inkAnnotationSettings = new CDtShapeAnnotationSettings(i_annotationType);
                        initInkAnnotationSettings(inkAnnotationSettings);
                        result = inkAnnotationSettings;
                        break;
                    // Line and polyline use the line settings class, which carries start and end
                    // cap types in addition to shape settings.
                    case AnnotationTypes.Line:
                        CDtLineAnnotationSettings lineAnnotationSettings = new CDtLineAnnotationSettings(i_annotationType);
                        initLineAnnotationSettings(lineAnnotationSettings);
                        result = lineAnnotationSettings;
                        break;
                    case AnnotationTypes.Polyline:
                        CDtLineAnnotationSettings polylineAnnotationSettings = new CDtLineAnnotationSettings(i_annotationType);
                        initPolylineAnnotationSettings(polylineAnnotationSettings);
                        result = polylineAnnotationSettings;
                        break;
                    // Signature and eSeal share one settings class and one init method; that init
                    // reads no application resources.
                    case AnnotationTypes.Signature:
                    case AnnotationTypes.ESeal:
                        CDtSignatureAnnotationSettings signatureAnnotationSettings = new CDtSignatureAnnotationSettings(i_annotationType);
                        initSignatureAnnotationSettings(signatureAnnotationSettings);
                        result = signatureAnnotationSettings;
                        break;
                    // Text memo settings hold text properties, shape settings and a start cap
                    // type.
                    case AnnotationTypes.TextMemo:
                        CDtTextMemoAnnotationSettings textMemoAnnotationSettings = new CDtTextMemoAnnotationSettings(i_annotationType);
                        initTextMemoAnnotationSettings(textMemoAnnotationSettings);
                        result = textMemoAnnotationSettings;
                        break;
                    // The three manuscript text markups share one settings class but have separate
                    // init methods, each setting only opacity and either a fill or a line colour.
                    case AnnotationTypes.Highlight:
                        CDtManuscriptTextAnnotationSettings highlightAnnotationSettings = new CDtManuscriptTextAnnotationSettings(i_annotationType);
                        initHighlightAnnotationSettings(highlightAnnotationSettings);
                        result = highlightAnnotationSettings;
                        break;
                    case AnnotationTypes.Underline:
                        CDtManuscriptTextAnnotationSettings underlineAnnotationSettings = new CDtManuscriptTextAnnotationSettings(i_annotationType);
                        initUnderlineAnnotationSettings(underlineAnnotationSettings);
                        result = underlineAnnotationSettings;
                        break;
                    case AnnotationTypes.Strikethrough:
                        CDtManuscriptTextAnnotationSettings strikeThroughAnnotationSettings = new CDtManuscriptTextAnnotationSettings(i_annotationType);
                        initStrikethroughAnnotationSettings(strikeThroughAnnotationSettings);
                        result = strikeThroughAnnotationSettings;
                        break;
                    // Text note also uses the manuscript class, but its init fills popup text
                    // properties instead of plain line or fill colour alone.
                    case AnnotationTypes.TextNote:
                        CDtManuscriptTextAnnotationSettings textNoteAnnotationSettings = new CDtManuscriptTextAnnotationSettings(i_annotationType);
                        initTextNoteAnnotationSettings(textNoteAnnotationSettings);
                        result = textNoteAnnotationSettings;
                        break;
                    // Both sticky note sizes share one init method, whose only size-dependent step
                    // is the fill colour key.
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.StickyNoteM:
                        CDtTextAnnotationSettings stickyNoteAnnotationSettings = new CDtTextAnnotationSettings(i_annotationType);
                        initStickyNoteAnnotationSettings(stickyNoteAnnotationSettings);
                        result = stickyNoteAnnotationSettings;
                        break;
                    // Every other value, including Unknown, gives null, so callers must check the
                    // result before use.
                    default:
                        result = null;
                        break;
                }
            }
            finally
            {
                // The end log records the settings object on both normal and exception paths.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Return = {0}", result));
            }
            // Returns after logging; a null here means the type had no case.
            return result;
        }
        #endregion

        #region 日付スタンプデフォルト情報作成
        /// <summary>
        /// <para>機能：日付スタンプデフォルト情報作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <returns>
        /// <para>デフォルトスタンプ設定</para>
        /// </returns>
        /// <exception>
        /// <para>例外無し。</para>
        /// </exception>
        internal static CDtAbstractAnnotationSettings CreateDateStampAnnotationSettings()
        {
            // Unlike CreateAnnotationSettings for DateStamp, this builds a date stamp with no
            // block, colours or opacity, and it writes no function log.
            CDtStampAnnotationSettings dateStampAnnotationSettings = new CDtStampAnnotationSettings(AnnotationTypes.DateStamp);
            // Only the culture-based date data and CanPreview are filled; for example under en-US
            // the format becomes M/d/yyyy while BlockSettingList gets no entries here.
            initDateStampDateDataSettings(dateStampAnnotationSettings);
            // The declared return type is the abstract settings class, so callers need a cast to
            // reach DateData.
            return dateStampAnnotationSettings;
        }
        #endregion

        #region アノテーションビューモデル作成
        /// <summary>
        /// <para>機能：アノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">[in] アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_drawingInfoがNULLです。</para>
        /// </exception>
        internal static CDtAbstractAnnotationViewModel CreateAnnotationViewModel(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Stays null for types no case handles and is logged as such.
            CDtAbstractAnnotationViewModel result = null;
            // A thrown exception, including the null check below and helper casts, still runs the
            // finally block, which then logs a null result.
            try
            {
                // This method uses the local-function log calls, unlike the two settings and
                // drawing info factories above.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    string.Format("Argument1 = {0}", i_drawingInfo));

                // Null input is rejected before the switch, because the switch reads
                // AnnotationType from the object.
                if (i_drawingInfo == null)
                {
                    // The exception message is logged before throwing, so the log records it even
                    // if a caller catches it.
                    ArgumentNullException exception = new ArgumentNullException("i_drawingInfo");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // アノテーションビューモデル作成
                switch (i_drawingInfo.AnnotationType)
                {
                    // These five shape types share one view model class; Polygon below has its own
                    // even though its drawing info class is the same.
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.Ellipse:
                        result = createShapeAnnotationViewModel(i_drawingInfo);
                        break;
                    // Polygon drawing info is the plain shape class, so its helper casts to that
                    // class but builds a polygon-specific view model.
                    case AnnotationTypes.Polygon:
                        result = createPolygonAnnotationViewModel(i_drawingInfo);
                        break;
                    // Ink needs the ink drawing info class; an Ink type carried by another class
                    // raises ArgumentException in the helper.
                    case AnnotationTypes.Ink:
                        result = createInkAnnotationViewModel(i_drawingInfo);
                        break;
                    // The text, text box and two sticky note types all become a text view model,
                    // matching the shared drawing info class they are built with.
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        result = createTextAnnotationViewModel(i_drawingInfo);
                        break;
                    // Both stamp directions go to one helper that requires the text stamp drawing
                    // info class.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        result = createTextStampAnnotationViewModel(i_drawingInfo);
                        break;
                    // DateStamp goes to the stamp helper, which requires
                    // CDtStampAnnotationDrawingInfo.
                    case AnnotationTypes.DateStamp:
                        result = createStampAnnotationViewModel(i_drawingInfo);
                        break;
                    // Line and polyline share one helper and one view model class.
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        result = createLineAnnotationViewModel(i_drawingInfo);
                        break;
                    // Image and image stamp share the image view model.
                    case AnnotationTypes.Image:
                    case AnnotationTypes.ImageStamp:
                        result = createImageAnnotationViewModel(i_drawingInfo);
                        break;
                    // Text memo needs its own drawing info class; the text helper would not accept
                    // it unless that class derives from the text class.
                    case AnnotationTypes.TextMemo:
                        result = createTextMemoAnnotationViewModel(i_drawingInfo);
                        break;
                    // Signature and eSeal share CDtESealAnnotationDrawingInfo, which
                    // CreateAnnotationDrawingInfo builds for both.
                    case AnnotationTypes.Signature:
                    // Both values reach the same helper and produce a signature view model.
                    case AnnotationTypes.ESeal:
                        result = createSignatureAnnotationViewModel(i_drawingInfo);
                        break;
                    // All four manuscript types, including text note, share one view model class.
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.TextNote:
                        result = createManuscriptTextAnnotationViewModel(i_drawingInfo);
                        break;
                    // Unknown is handled here but not by CreateAnnotationDrawingInfo, which
                    // returns null for it, so its drawing info must be of the unknown class from
                    // elsewhere.
                    case AnnotationTypes.Unknown:
                        result = createUnknownAnnotationViewModel(i_drawingInfo);
                        break;
                    // Any type not listed leaves result null. Callers get null, not an exception,
                    // so they must check the return value.
                    default:
                        break;
                }
            }
            finally
            {
                // Logs the result on every path; after a thrown exception it logs null.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    string.Format("Return = {0}", result));
            }

            // Reached only when no exception was thrown; the value may still be null for an
            // unlisted type.
            return result;
        }
        #endregion

        #region アノテーション設定取込
        #region 長方形
        /// <summary>
        /// <para>機能：長方形の描画初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]長方形設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initRectangleAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            // The try/finally pairs each start log with an end log, even when the null check
            // throws or a resource lookup fails.
            try
            {
                // Logging the argument calls its ToString through string.Format, so the object's
                // text form appears in the log.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // The factory always passes a new object, so this check matters only for other
                // callers within the class.
                if (io_settings == null)
                {
                    // Like every init method here, the parameter name is passed so the exception
                    // names the offending argument.
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Inside CreateAnnotationSettings this guard always passes; a call with another
                // type leaves the object unchanged.
                if (io_settings.AnnotationType == AnnotationTypes.RectAngle)
                {
                    // 長方形の塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"RectangleBeginData_FillColor"));
                    // Freezing makes the brush immutable, so the same instance can be shared by
                    // the settings and its default without later edits to one showing in the
                    // other.
                    fillColor.Freeze();
                    // The colour comes from the RectangleBeginData_FillColor resource;
                    // FindResource throws if the key is missing and the unboxing cast throws if
                    // the value is not a Color.
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 長方形の線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"RectangleBeginData_StrokColor"));
                    // Frozen before assignment so the two references set from it below share an
                    // unchangeable brush.
                    lineColor.Freeze();
                    // The same brush also becomes DefaultStrokeColor on the next line, so current
                    // and default stroke colour start identical.
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 長方形の線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // 長方形の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"RectangleBeginData_LineType");

                    // 長方形の線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"RectangleBeginData_StrokeThickness");
                    // The current thickness and the default thickness both take the
                    // StrokeThickness resource value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    // For example, resources of 2 for stroke and 0.5 for minimum give
                    // LineThickness 2, DefaultStrokeThickness 2 and DefaultMinimumStrokeThickness
                    // 0.5.
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"RectangleBeginData_MinimumStrokeThickness");
                    // The variable is reused, but this second value goes only to the minimum
                    // default; LineThickness keeps the first value.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"RectangleBeginData_Opacity");
                    // The resource must be stored as a double; a boxed integer fails the unboxing
                    // cast with InvalidCastException.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // Logs the settings after filling, or unchanged when the type guard failed.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region マスク長方形
        /// <summary>
        /// <para>機能：マスク長方形の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]マスク長方形設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initMaskRectangleAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Entry log with the settings object, written before the null check.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // A null argument is logged and thrown as ArgumentNullException.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only mask rectangle settings are filled; other types pass through untouched.
                if (io_settings.AnnotationType == AnnotationTypes.MaskRectAngle)
                {
                    // マスク長方形の塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MaskRectangleBeginData_FillColor"));
                    // Frozen so the brush can be shared without being modified through another
                    // reference.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // マスク長方形の線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MaskRectangleBeginData_FillColor"));
                    // The line brush is built from the same fill colour key, so border and fill
                    // start as the same colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // マスク長形の太さのデフォルト取込（変更不可）
                    io_settings.ShapeSettings.LineType = LineTypes.None;
                    // With LineType None and thickness 0, no border is set; this method sets no
                    // opacity or default stroke values.
                    io_settings.ShapeSettings.LineThickness = 0;
                }
            }
            finally
            {
                // End log written whether or not the guard matched.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region マーカー
        /// <summary>
        /// <para>機能：マーカーの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]マーカー設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initMarkerAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the marker init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Marker settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Marker)
                {
                    // マーカーの塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MarkerBeginData_FillColor"));
                    // Frozen before being stored.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // マーカーの線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MarkerBeginData_FillColor"));
                    // As with the mask shapes, the line brush is built from the marker fill key,
                    // so both colours match.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // マーカーの線の太さのデフォルト取込（変更不可）
                    io_settings.ShapeSettings.LineType = LineTypes.None;
                    // The border is none with zero thickness; no default stroke values are written
                    // for the marker.
                    io_settings.ShapeSettings.LineThickness = 0;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"MarkerBeginData_Opacity");
                    // Marker is the only borderless shape here that also reads an opacity
                    // resource.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the marker init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 楕円
        /// <summary>
        /// <para>機能：楕円の描画初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]楕円設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initEllipseAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the ellipse init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Same sequence as the rectangle, reading Ellipse-prefixed keys.
                if (io_settings.AnnotationType == AnnotationTypes.Ellipse)
                {
                    // 楕円の塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"EllipseBeginData_FillColor"));
                    // Frozen before assignment.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 楕円の線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"EllipseBeginData_StrokColor"));
                    // Frozen before being shared as both current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 楕円の線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // 楕円の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"EllipseBeginData_LineType");

                    // 楕円の線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"EllipseBeginData_StrokeThickness");
                    // Current and default stroke thickness both come from
                    // EllipseBeginData_StrokeThickness.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"EllipseBeginData_MinimumStrokeThickness");
                    // The minimum thickness resource fills only the default minimum; the current
                    // thickness stays at the stroke value.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"EllipseBeginData_Opacity");
                    // Opacity must be a double resource, or the unboxing cast throws.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the ellipse init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region マスク楕円
        /// <summary>
        /// <para>機能：マスク楕円の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]マスク楕円設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initMaskEllipseAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the mask ellipse init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only mask ellipse settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.MaskEllipse)
                {
                    // マスク楕円の塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MaskEllipseBeginData_FillColor"));
                    // Frozen before assignment.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // マスク楕円の線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"MaskEllipseBeginData_FillColor"));
                    // Built from the fill key, so border and fill share one colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // マスク楕円の太さのデフォルト取込（変更不可）
                    io_settings.ShapeSettings.LineType = LineTypes.None;
                    // No border, and no opacity or default stroke values are set for this type.
                    io_settings.ShapeSettings.LineThickness = 0;
                }
            }
            finally
            {
                // End log for the mask ellipse init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region ポリゴン
        /// <summary>
        /// <para>機能：ポリゴンの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]ポリゴン設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initPolygonAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the polygon init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Same sequence as rectangle and ellipse, with Polygon-prefixed keys.
                if (io_settings.AnnotationType == AnnotationTypes.Polygon)
                {
                    // ポリゴンの塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"PolygonBeginData_FillColor"));
                    // Frozen before assignment.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // ポリゴンの線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"PolygonBeginData_StrokColor"));
                    // One frozen brush serves as both current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // ポリゴンの線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // ポリゴンの線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"PolygonBeginData_LineType");

                    // ポリゴンの線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"PolygonBeginData_StrokeThickness");
                    // Current and default thickness share the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"PolygonBeginData_MinimumStrokeThickness");
                    // Minimum thickness goes to the default minimum only.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"PolygonBeginData_Opacity");
                    // Opacity comes from PolygonBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the polygon init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 画像
        /// <summary>
        /// <para>機能：画像の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]画像設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initImageAnnotationSettings(
            CDtImageAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the image init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only plain Image settings are filled; ImageStamp has its own init.
                if (io_settings.AnnotationType == AnnotationTypes.Image)
                {
                    // 画像の塗りつぶし色のデフォルト取込
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;
                    // The transparent fill set above and this transparent line use the predefined
                    // shared brushes, which are already frozen, so no Freeze call is needed.
                    io_settings.ShapeSettings.LineColor = Brushes.Transparent;
                    // No border line for images.
                    io_settings.ShapeSettings.LineType = LineTypes.None;
                    // Zero thickness matches the None line type.
                    io_settings.ShapeSettings.LineThickness = 0;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"ImageBeginData_Opacity");
                    // Opacity is the only resource this method reads.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the image init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 画像スタンプ
        /// <summary>
        /// <para>機能：画像スタンプの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]画像設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initImageStampAnnotationSettings(
            CDtImageAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the image stamp init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only ImageStamp settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.ImageStamp)
                {
                    // 画像の塗りつぶし色のデフォルト取込
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;
                    // Predefined transparent brushes, already frozen.
                    io_settings.ShapeSettings.LineColor = Brushes.Transparent;
                    // No border line for image stamps.
                    io_settings.ShapeSettings.LineType = LineTypes.None;
                    // Zero thickness matches the None line type.
                    io_settings.ShapeSettings.LineThickness = 0;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"ImageStampBeginData_Opacity");
                    // Reads the image stamp opacity key, not the plain image one.
                    io_settings.ColorOpacity = colorOpacity;

                    // Starts with an empty source path; this is the one field that sets image
                    // stamps apart from plain images here.
                    io_settings.SourceFile = string.Empty;
                }
            }
            finally
            {
                // End log for the image stamp init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 線
        /// <summary>
        /// <para>機能：線の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]線設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initLineAnnotationSettings(
            CDtLineAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the line init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Line settings are filled; Polyline has a parallel method.
                if (io_settings.AnnotationType == AnnotationTypes.Line)
                {
                    // 線の塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"LineBeginData_FillColor"));
                    // A line still gets a fill brush from LineBeginData_FillColor, frozen before
                    // storing.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 線の線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"LineBeginData_StrokColor"));
                    // Frozen and shared as current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 線の線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // 線の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"LineBeginData_LineType");

                    // 線の線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"LineBeginData_StrokeThickness");
                    // Current and default thickness share the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"LineBeginData_MinimumStrokeThickness");
                    // Minimum thickness goes to the default minimum only.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 線の始点線終点種類のデフォルト取込
                    io_settings.LineStartType = (LineEndTypes)System.Windows.Application.Current.FindResource(@"LineBeginData_LineStartType");
                    // The start cap type is read just before this line; both cap resources must
                    // hold LineEndTypes values or the unboxing casts throw.
                    io_settings.LineEndType = (LineEndTypes)System.Windows.Application.Current.FindResource(@"LineBeginData_LineEndType");

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"LineBeginData_Opacity");
                    // Opacity from LineBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the line init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region ポリライン
        /// <summary>
        /// <para>機能：ポリラインの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]ポリライン設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initPolylineAnnotationSettings(
            CDtLineAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the polyline init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Polyline settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Polyline)
                {
                    // ポリラインの塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"PolylineBeginData_FillColor"));
                    // Frozen fill brush from the Polyline key.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // ポリラインの線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"PolylineBeginData_StrokColor"));
                    // Frozen and shared as current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // ポリラインの線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // ポリラインの線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"PolylineBeginData_LineType");

                    // ポリラインの線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"PolylineBeginData_StrokeThickness");
                    // Current and default thickness share the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"PolylineBeginData_MinimumStrokeThickness");
                    // Minimum thickness goes to the default minimum only.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // ポリラインの始点線終点種類のデフォルト取込
                    io_settings.LineStartType = (LineEndTypes)System.Windows.Application.Current.FindResource(@"PolylineBeginData_LineStartType");
                    // End cap from its own key; the start cap is set from the paired key just
                    // before.
                    io_settings.LineEndType = (LineEndTypes)System.Windows.Application.Current.FindResource(@"PolylineBeginData_LineEndType");

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"PolylineBeginData_Opacity");
                    // Opacity from PolylineBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the polyline init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region インク
        /// <summary>
        /// <para>機能：インクの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]インク設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initInkAnnotationSettings(
            CDtShapeAnnotationSettings io_settings)
        {
            try
            {
                // Unlike the other methods, the logged method name comes from a logger helper
                // rather than reflection on the current method.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Ink settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Ink)
                {
                    // インクの線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"InkBeginData_StrokColor"));
                    // Frozen before being used as both current and default stroke colour.
                    lineColor.Freeze();
                    // Ink's stroke colour is read before its fill, and the fill is fixed as
                    // transparent rather than read from a resource.
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // インクの線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // インクの塗りつぶし色のデフォルト取込
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;

                    // インクの線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"InkBeginData_LineType");

                    // インクの線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"InkBeginData_StrokeThickness");
                    // Current and default thickness share the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"InkBeginData_MinimumStrokeThickness");
                    // Minimum thickness goes to the default minimum only.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"InkBeginData_Opacity");
                    // Opacity from InkBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log uses the same helper for the method name as the start log.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region テキストスタンプ設定
        /// <summary>
        /// <para>機能：スタンプ設定</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]スタンプ設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initTextStampAnnotationSettings(
            CDtTextStampAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the text stamp init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Both stamp directions are filled; any other type leaves the object unchanged.
                if (io_settings.AnnotationType == AnnotationTypes.HorizontalTextStampV410
                    || io_settings.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                {
                    // ブロック設定
                    CDtStampBlockSetting newBlockSetting = new CDtStampBlockSetting();
                    // One text property object is built and attached to the single new block,
                    // whichever branch runs.
                    CDtTextPropertySettings textProperty = new CDtTextPropertySettings();

                    // Only the horizontal text stamp takes this branch. Its font name is null, not an exception,
                    // when the resource exists but is not a string.
                    if (io_settings.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
                    {
                        textProperty.FontName = System.Windows.Application.Current.FindResource(@"GL_ANO_1003_0003") as string;
                        // Frozen so the font colour brush cannot be changed through another
                        // holder.
                        SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextStampBeginData_ForegroundColor"));
                        foregroundColor.Freeze();
                        textProperty.FontColor = foregroundColor;

                        // Font size, italic and bold come from the TextStampBeginData keys and
                        // must be stored as double and bool respectively.
                        textProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextStampBeginData_FontSize");
                        textProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextStampBeginData_IsItalic");
                        textProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextStampBeginData_IsBold");
                        // The decoration resource is one enum value that the switch below turns
                        // into two separate flags.
                        StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"TextStampBeginData_StampTextDecorations");
                        // For example, StrikethroughAndUnderline sets both flags to true,
                        // Underline sets only IsUnderline, and any value not listed clears both.
                        switch (stampTextDecorations)
                        {
                            case StampTextDecorations.Strikethrough:
                                textProperty.IsUnderline = false;
                                textProperty.IsStrikethrough = true;
                                break;
                            case StampTextDecorations.Underline:
                                textProperty.IsUnderline = true;
                                textProperty.IsStrikethrough = false;
                                break;
                            case StampTextDecorations.StrikethroughAndUnderline:
                                textProperty.IsUnderline = true;
                                textProperty.IsStrikethrough = true;
                                break;
                            default:
                                textProperty.IsUnderline = false;
                                textProperty.IsStrikethrough = false;
                                break;
                        }

                        // The block takes the filled text property; further changes to
                        // textProperty would show in the block.
                        newBlockSetting.TextProperty = textProperty;
                    }
                    else
                    {
                        // The horizontal branch reads GL_ANO_1003_0003 with "as string". This
                        // branch instead prefixes "@" to the StampDefaultFont resource, which
                        // string concatenation converts with ToString. All other text style keys
                        // are the same TextStampBeginData ones in both branches.
                        textProperty.FontName = "@" + System.Windows.Application.Current.FindResource("StampDefaultFont");
                        // This first alignment assignment is made only on the vertical path.
                        newBlockSetting.TextAlignment = (DtTextStampAlignment)System.Windows.Application.Current.FindResource(@"TextStampBeginData_TextStampAlignment");
                        // Same foreground key as the horizontal branch, frozen before use.
                        SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextStampBeginData_ForegroundColor"));
                        foregroundColor.Freeze();
                        textProperty.FontColor = foregroundColor;

                        // Size, italic and bold use the same keys as the horizontal branch.
                        textProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextStampBeginData_FontSize");
                        textProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextStampBeginData_IsItalic");
                        textProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextStampBeginData_IsBold");
                        StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"TextStampBeginData_StampTextDecorations");
                        // This is the same decoration mapping as the horizontal branch, read from
                        // the same TextStampBeginData_StampTextDecorations key.
                        switch (stampTextDecorations)
                        {
                            case StampTextDecorations.Strikethrough:
                                textProperty.IsUnderline = false;
                                textProperty.IsStrikethrough = true;
                                break;
                            case StampTextDecorations.Underline:
                                textProperty.IsUnderline = true;
                                textProperty.IsStrikethrough = false;
                                break;
                            case StampTextDecorations.StrikethroughAndUnderline:
                                textProperty.IsUnderline = true;
                                textProperty.IsStrikethrough = true;
                                break;
                            default:
                                textProperty.IsUnderline = false;
                                textProperty.IsStrikethrough = false;
                                break;
                        }

                        // Attaches the filled text property to the block, as in the horizontal
                        // branch.
                        newBlockSetting.TextProperty = textProperty;
                    }

                    // This line applies to both branches. In the vertical branch it
                    // overwrites the value already set from the same key, so the result is the
                    // same either way.
                    newBlockSetting.TextAlignment = (DtTextStampAlignment)System.Windows.Application.Current.FindResource(@"TextStampBeginData_TextStampAlignment");
                    // The text stamp's block starts unused, while the date stamp's block starts
                    // used.
                    newBlockSetting.IsUse = false;
                    // Line spacing must be stored as a double resource.
                    newBlockSetting.LineSpacing = (double)System.Windows.Application.Current.FindResource(@"TextStampBeginData_LineSpacing");

                    // Adds one block per call, so calling this method twice on one object would
                    // give two blocks.
                    io_settings.BlockSettingList.Add(newBlockSetting);

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"TextStampBeginData_Opacity");
                    // Opacity from TextStampBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;

                    // 塗りつぶし色の初期値取得
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextStampBeginData_StrokeColor"));
                    // The stroke brush is frozen and stored although the line type set next is
                    // None with zero thickness.
                    lineColor.Freeze();
                    // StampID, box type, padding, box size, stamp style, round ratio and
                    // CanPreview are set after this with fixed values except RoundRatio, which is
                    // read from a resource.
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 線の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = LineTypes.None;

                    // 線の幅のデフォルト取込
                    io_settings.ShapeSettings.LineThickness = 0;

                    // 作成スタンプIDの初期値取得
                    io_settings.StampID = string.Empty;

                    // ブロックごとの位置種類の初期値取得
                    io_settings.StampBoxType = StampBoxTypes.None;

                    // ブロックの上下余白の初期値取得
                    io_settings.PaddingTopBottom = 0;

                    // ブロックの左右余白の初期値取得
                    io_settings.PaddingLeftRight = 0;

                    // ブロックのボックスサイズの初期値取得
                    io_settings.BoxSize = new System.Windows.Size();

                    // スタンプ種類の初期値取得
                    io_settings.StampType = DtStampStyles.Text;

                    // 丸角の初期値取得
                    io_settings.RoundRatio = (double)System.Windows.Application.Current.FindResource(@"TextStampBeginData_RoundRatio");

                    // プレビューの対象とする
                    io_settings.CanPreview = true;
                }
            }
            finally
            {
                // End log for the text stamp init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 日付スタンプ設定
        /// <summary>
        /// <para>機能：日付スタンプ設定</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]日付スタンプ設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initDateStampAnnotationSettings(
            CDtStampAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the date stamp init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only DateStamp settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.DateStamp)
                {
                    // The date stamp gets exactly one block per call, holding the date text.
                    CDtStampBlockSetting newBlockSetting = new CDtStampBlockSetting();
                    CDtTextPropertySettings textProperty = new CDtTextPropertySettings();
                    // The font name is null if the resource exists but is not a string.
                    textProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletDateStampDefaultFont") as string;
                    // Frozen foreground brush; the same key also supplies the line colour further
                    // down.
                    SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"DateStampBeginData_ForegroundColor"));
                    foregroundColor.Freeze();
                    textProperty.FontColor = foregroundColor;

                    // Size, italic and bold use DateStampBeginData keys.
                    textProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"DateStampBeginData_FontSize");
                    textProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"DateStampBeginData_IsItalic");
                    textProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"DateStampBeginData_IsBold");
                    // Converted into two flags by the switch below, as in the other text init
                    // methods.
                    StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"DateStampBeginData_StampTextDecorations");
                    // For example, Strikethrough gives IsUnderline false and IsStrikethrough true;
                    // any value not listed clears both.
                    switch (stampTextDecorations)
                    {
                        case StampTextDecorations.Strikethrough:
                            textProperty.IsUnderline = false;
                            textProperty.IsStrikethrough = true;
                            break;
                        case StampTextDecorations.Underline:
                            textProperty.IsUnderline = true;
                            textProperty.IsStrikethrough = false;
                            break;
                        case StampTextDecorations.StrikethroughAndUnderline:
                            textProperty.IsUnderline = true;
                            textProperty.IsStrikethrough = true;
                            break;
                        default:
                            textProperty.IsUnderline = false;
                            textProperty.IsStrikethrough = false;
                            break;
                    }

                    // The block keeps a reference to the filled text property.
                    newBlockSetting.TextProperty = textProperty;
                    // Alignment from the date stamp key.
                    newBlockSetting.TextAlignment = (DtTextStampAlignment)System.Windows.Application.Current.FindResource(@"DateStampBeginData_TextStampAlignment");
                    // Marked used from the start, unlike the text stamp's block.
                    newBlockSetting.IsUse = true;
                    // Marks the block as holding a date rather than fixed text.
                    newBlockSetting.BlockType = DtBlockType.Date;
                    // The text starts empty; the date shown comes from DateData.
                    newBlockSetting.Text = string.Empty;

                    // Appends the block before the date data is filled.
                    io_settings.BlockSettingList.Add(newBlockSetting);

                    // Fills DateData from the current culture and sets CanPreview;
                    // CreateDateStampAnnotationSettings runs this same step alone.
                    initDateStampDateDataSettings(io_settings);

                    // 塗りつぶし色の初期値取得
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"DateStampBeginData_ForegroundColor"));
                    // The border brush uses the foreground colour key, so it matches the text
                    // colour even though the border is none.
                    lineColor.Freeze();
                    // Line type None and thickness 0 are assigned next, so this colour is not
                    // drawn as a border by these defaults.
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 線の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = LineTypes.None;

                    // 線の幅のデフォルト取込
                    io_settings.ShapeSettings.LineThickness = 0;

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"DateStampBeginData_Opacity");
                    // Opacity from DateStampBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the date stamp init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 日付スタンプ：日付設定
        /// <summary>
        /// <para>機能：日付スタンプ：日付設定</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]日付スタンプ設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initDateStampDateDataSettings(
            CDtStampAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the date data init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));

                // This method has no type guard, so it fills date data on any stamp settings it
                // receives.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 固定時刻以外は、アクティベート時にしか現在の日時は使用しないため
                // 自動変更の日時情報の構築は行わない
                io_settings.DateData.IsFixedTime = false;

                // The culture is read once at call time; a later change of CurrentCulture does not
                // update these settings.
                CultureInfo siteInfo = CultureInfo.CurrentCulture;
                // For example, under en-US the short date pattern is M/d/yyyy and under ja-JP it
                // is yyyy/MM/dd.
                io_settings.DateData.DateFormat = siteInfo.DateTimeFormat.ShortDatePattern;
                // Under en-US the AM designator is AM.
                io_settings.DateData.AMDesignator = siteInfo.DateTimeFormat.AMDesignator;
                // Under en-US the PM designator is PM.
                io_settings.DateData.PMDesignator = siteInfo.DateTimeFormat.PMDesignator;
                // Stores the culture's current calendar object, the Gregorian calendar under
                // en-US.
                io_settings.DateData.Calendar = siteInfo.DateTimeFormat.Calendar;
                // CultureInfo.ToString gives the culture name, such as en-US.
                io_settings.DateData.Culture = siteInfo.ToString();
                // Set here as well, so CreateDateStampAnnotationSettings returns settings marked
                // for preview too.
                io_settings.CanPreview = true;
            }
            finally
            {
                // End log for the date data init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region テキスト
        /// <summary>
        /// <para>機能：テキスト設定</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]テキスト設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initTextAnnotationSettings(
            CDtTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the text init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Text settings are filled; TextBox uses its own method.
                if (io_settings.AnnotationType == AnnotationTypes.Text)
                {
                    // The font name is null if the resource is not a string.
                    io_settings.TextProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletTextDefaultFont") as string;
                    // Frozen foreground brush from TextBeginData_ForegroundColor.
                    SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextBeginData_ForegroundColor"));
                    foregroundColor.Freeze();
                    io_settings.TextProperty.FontColor = foregroundColor;

                    // Size, italic and bold must be double and bool resources.
                    io_settings.TextProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_FontSize");
                    io_settings.TextProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextBeginData_IsItalic");
                    io_settings.TextProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextBeginData_IsBold");
                    // One enum value from the resource supplies both decoration flags.
                    StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"TextBeginData_StampTextDecorations");
                    // Underline gives IsUnderline true and IsStrikethrough false; any unlisted
                    // value clears both flags.
                    switch (stampTextDecorations)
                    {
                        case StampTextDecorations.Strikethrough:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        case StampTextDecorations.Underline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                        case StampTextDecorations.StrikethroughAndUnderline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        default:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                    }

                    // 線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = LineTypes.None;

                    // 線の幅のデフォルト取込
                    io_settings.ShapeSettings.LineThickness = 0;

                    // テキストアラインメントのデフォルト取込
                    io_settings.TextAlignment = (System.Windows.TextAlignment)System.Windows.Application.Current.FindResource(@"TextBeginData_TextAlignment");

                    // テキスト行間変更値のデフォルト取込
                    io_settings.TextLineHeight = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_TextLineHeight");

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_Opacity");
                    // Plain text sets no fill or line colour, only LineType None, zero thickness,
                    // alignment, line height and this opacity.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the text init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region テキストボックス
        /// <summary>
        /// <para>機能：テキストボックス設定</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]テキスト設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initTextBoxAnnotationSettings(
            CDtTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the text box init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only TextBox settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.TextBox)
                {
                    // The font name is null if the resource is not a string; sticky notes read
                    // this same key.
                    io_settings.TextProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletTextBoxDefaultFont") as string;
                    // Frozen foreground brush from the Textbox key family.
                    SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextboxBeginData_ForegroundColor"));
                    foregroundColor.Freeze();
                    io_settings.TextProperty.FontColor = foregroundColor;

                    // Size, italic and bold come from Textbox keys.
                    io_settings.TextProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextboxBeginData_FontSize");
                    io_settings.TextProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextboxBeginData_IsItalic");
                    io_settings.TextProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextboxBeginData_IsBold");
                    // Converted to two flags by the switch below.
                    StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"TextboxBeginData_StampTextDecorations");
                    // StrikethroughAndUnderline sets both flags; any unlisted value clears both.
                    switch (stampTextDecorations)
                    {
                        case StampTextDecorations.Strikethrough:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        case StampTextDecorations.Underline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                        case StampTextDecorations.StrikethroughAndUnderline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        default:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                    }

                    // 塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextboxBeginData_FillColor"));
                    // Text boxes get a real fill colour, unlike plain text.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextboxBeginData_StrokColor"));
                    // Frozen and used as both current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 長方形の線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // 線の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"TextboxBeginData_LineType");

                    // 線の線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"TextboxBeginData_StrokeThickness");
                    // Current and default stroke thickness both take the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;

                    // 長方形の線の幅のデフォルト取込
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"TextboxBeginData_MinimumStrokeThickness");
                    // The minimum goes only to the default minimum; LineThickness keeps the stroke
                    // value.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // テキストアラインメントのデフォルト取込
                    io_settings.TextAlignment = (System.Windows.TextAlignment)System.Windows.Application.Current.FindResource(@"TextboxBeginData_TextAlignment");

                    // テキスト行間変更値のデフォルト取込
                    io_settings.TextLineHeight = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_TextLineHeight");

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"TextboxBeginData_Opacity");
                    // Alignment is read from the Textbox key family but line height from the Text
                    // key family, so both text types start with the same line height.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the text box init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 電子印
        /// <summary>
        /// <para>機能：電子印の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]電子印設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initSignatureAnnotationSettings(
            CDtSignatureAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the signature init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Fills both Signature and eSeal settings, the two types that share this class.
                if (io_settings.AnnotationType == AnnotationTypes.ESeal
                    || io_settings.AnnotationType == AnnotationTypes.Signature)
                {
                    // 電子印の塗りつぶし色のデフォルト取込
                    io_settings.ShapeSettings.FillColor = Brushes.Transparent;
                    // Fixed predefined brushes are used instead of resources, so this init reads
                    // nothing from Application resources.
                    io_settings.ShapeSettings.LineColor = Brushes.Black;

                    // 電子印の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = LineTypes.None;

                    // 電子印の線の幅のデフォルト取込
                    io_settings.ShapeSettings.LineThickness = 0;
                }
            }
            finally
            {
                // End log for the signature init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region テキストメモ
        /// <summary>
        /// <para>機能：テキストメモの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]テキストメモ設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initTextMemoAnnotationSettings(
            CDtTextMemoAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the text memo init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only TextMemo settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.TextMemo)
                {
                    // The font name is null if the resource is not a string.
                    io_settings.TextProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletTextMemoDefaultFont") as string;
                    // Frozen foreground brush from the TextMemoTextBox key family.
                    SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_ForegroundColor"));
                    foregroundColor.Freeze();
                    io_settings.TextProperty.FontColor = foregroundColor;

                    // Size, italic and bold come from the TextMemoTextBox keys.
                    io_settings.TextProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_FontSize");
                    io_settings.TextProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_IsItalic");
                    io_settings.TextProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_IsBold");
                    // Converted to two flags by the switch below.
                    StampTextDecorations stampTextDecorations = (StampTextDecorations)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_StampTextDecorations");
                    // Underline sets only IsUnderline; any unlisted value clears both flags.
                    switch (stampTextDecorations)
                    {
                        case StampTextDecorations.Strikethrough:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        case StampTextDecorations.Underline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                        case StampTextDecorations.StrikethroughAndUnderline:
                            io_settings.TextProperty.IsUnderline = true;
                            io_settings.TextProperty.IsStrikethrough = true;
                            break;
                        default:
                            io_settings.TextProperty.IsUnderline = false;
                            io_settings.TextProperty.IsStrikethrough = false;
                            break;
                    }

                    // 塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_FillColor"));
                    // Frozen fill brush for the memo box.
                    fillColor.Freeze();
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_StrokeColor"));
                    // Frozen and shared as current and default stroke colour.
                    lineColor.Freeze();
                    io_settings.ShapeSettings.LineColor = lineColor;

                    // 長方形の線の色のデフォルト取込
                    io_settings.DefaultStrokeColor = lineColor;

                    // 線の線の種類のデフォルト取込
                    io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_LineType");

                    // 線の線の幅のデフォルト取込
                    double lineThickness = (double)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_StrokeThickness");
                    // Current and default thickness share the StrokeThickness value.
                    io_settings.ShapeSettings.LineThickness = lineThickness;

                    // 長方形の線の幅のデフォルト取込
                    io_settings.DefaultStrokeThickness = lineThickness;

                    // 太さの初期値を取得
                    lineThickness = (double)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_MinimumStrokeThickness");
                    // Minimum goes to the default minimum only; a start cap, alignment and line
                    // height follow, but no end cap is set.
                    io_settings.DefaultMinimumStrokeThickness = lineThickness;

                    // 線の始点線終点種類のデフォルト取込
                    io_settings.LineStartType = (LineEndTypes)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_LineStartType");

                    // テキストアラインメントのデフォルト取込
                    io_settings.TextAlignment = (System.Windows.TextAlignment)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_TextAlignment");

                    // テキスト行間変更値のデフォルト取込
                    io_settings.TextLineHeight = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_TextLineHeight");

                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"TextMemoTextBoxBeginData_Opacity");
                    // Line height uses the Text family key, so memos start with the same line
                    // height as plain text and text boxes.
                    io_settings.ColorOpacity = colorOpacity;
                }
            }
            finally
            {
                // End log for the text memo init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 原稿用テキスト 蛍光ペン
        /// <summary>
        /// <para>機能：原稿用テキスト 蛍光ペンの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]原稿用テキスト 蛍光ペン設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initHighlightAnnotationSettings(
            CDtManuscriptTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the highlight init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Highlight settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Highlight)
                {
                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"HighlightBeginData_Opacity");
                    // Opacity is set first; highlight writes only opacity and fill colour, leaving
                    // all other shape fields at constructor values.
                    io_settings.ColorOpacity = colorOpacity;

                    // 塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"HighlightBeginData_FillColor"));
                    // Frozen before assignment.
                    fillColor.Freeze();
                    // Highlight uses a fill colour, while underline and strikethrough use a line
                    // colour.
                    io_settings.ShapeSettings.FillColor = fillColor;
                }
            }
            finally
            {
                // End log for the highlight init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 原稿用テキスト 下線
        /// <summary>
        /// <para>機能：原稿用テキスト 下線の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]原稿用テキスト 下線設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initUnderlineAnnotationSettings(
            CDtManuscriptTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the underline init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Underline settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Underline)
                {
                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"UnderlineBeginData_Opacity");
                    // Only opacity and line colour are written for underline.
                    io_settings.ColorOpacity = colorOpacity;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"UnderlineBeginData_StrokeColor"));
                    // Frozen before assignment.
                    lineColor.Freeze();
                    // The underline colour is stored as the line colour; fill is left at
                    // constructor value.
                    io_settings.ShapeSettings.LineColor = lineColor;
                }
            }
            finally
            {
                // End log for the underline init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 原稿用テキスト 打ち消し線
        /// <summary>
        /// <para>機能：原稿用テキスト 打ち消し線の初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]原稿用テキスト 打ち消し線設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initStrikethroughAnnotationSettings(
            CDtManuscriptTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the strikethrough init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only Strikethrough settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.Strikethrough)
                {
                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"StrikethroughBeginData_Opacity");
                    // Only opacity and line colour are written, as for underline.
                    io_settings.ColorOpacity = colorOpacity;

                    // 線の色のデフォルト取込
                    SolidColorBrush lineColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"StrikethroughBeginData_StrokeColor"));
                    // Frozen before assignment.
                    lineColor.Freeze();
                    // Strikethrough colour is stored as the line colour.
                    io_settings.ShapeSettings.LineColor = lineColor;
                }
            }
            finally
            {
                // End log for the strikethrough init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region 原稿用テキスト 見えせけしテキスト
        /// <summary>
        /// <para>機能：原稿用テキスト 見えせけしテキストの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]原稿用テキスト 見えせけしテキスト設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initTextNoteAnnotationSettings(
            CDtManuscriptTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the text note init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only TextNote settings are filled.
                if (io_settings.AnnotationType == AnnotationTypes.TextNote)
                {
                    // 描画不透明度の初期値取得
                    double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_Opacity");
                    // Opacity from TextNoteBeginData_Opacity.
                    io_settings.ColorOpacity = colorOpacity;

                    // 塗りつぶし色のデフォルト取込
                    SolidColorBrush fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_FillColor"));
                    // Frozen fill brush for the marked text.
                    fillColor.Freeze();
                    // The remaining steps fill popup text properties rather than the main text
                    // properties.
                    io_settings.ShapeSettings.FillColor = fillColor;

                    // 表示テキスト情報
                    io_settings.PopupTextProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletTextNoteDefaultFont") as string;
                    // Frozen popup font colour brush.
                    SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_ForegroundColor"));
                    foregroundColor.Freeze();
                    io_settings.PopupTextProperty.FontColor = foregroundColor;

                    // Size, italic and bold come from the TextNote keys.
                    io_settings.PopupTextProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_FontSize");
                    io_settings.PopupTextProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_IsItalic");
                    io_settings.PopupTextProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_IsBold");
                    // Popup decorations are fixed off here instead of being read from a decoration
                    // resource.
                    io_settings.PopupTextProperty.IsUnderline = false;
                    io_settings.PopupTextProperty.IsStrikethrough = false;

                    // ポップアップテキストアラインメントのデフォルト取込
                    io_settings.PopupTextAlignment = (System.Windows.TextAlignment)System.Windows.Application.Current.FindResource(@"TextNoteBeginData_TextAlignment");

                    // ポップアップテキスト行間変更値のデフォルト取込
                    io_settings.PopupTextLineHeight = (double)System.Windows.Application.Current.FindResource(@"TextBeginData_TextLineHeight");
                }
            }
            finally
            {
                // End log for the text note init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion

        #region スティッキーノート
        /// <summary>
        /// <para>機能：スティッキーノートの初期設定取込</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="io_settings">[i/o]スティッキーノート設定</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>io_settingsがNULLです。</para>
        /// </exception>
        private static void initStickyNoteAnnotationSettings(
            CDtTextAnnotationSettings io_settings)
        {
            try
            {
                // Entry log for the sticky note init.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Argument1 = {0}", io_settings));
                // Null input is logged and rejected.
                if (io_settings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_settings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // テキスト情報
                io_settings.TextProperty.FontName = System.Windows.Application.Current.FindResource(@"PalletTextBoxDefaultFont") as string;
                // Text settings are written with no outer type guard, so any type passed in gets
                // the sticky note text defaults.
                SolidColorBrush foregroundColor = new SolidColorBrush((Color)System.Windows.Application.Current.FindResource(@"StickyNoteBeginData_ForegroundColor"));
                foregroundColor.Freeze();
                io_settings.TextProperty.FontColor = foregroundColor;

                // These keys use the StickeyNote spelling, while the colour and line keys use
                // StickyNote; both spellings must exist as resources.
                io_settings.TextProperty.FontSize = (double)System.Windows.Application.Current.FindResource(@"StickeyNoteBeginData_FontSize");
                io_settings.TextProperty.IsItalic = (bool)System.Windows.Application.Current.FindResource(@"StickeyNoteBeginData_IsItalic");
                io_settings.TextProperty.IsBold = (bool)System.Windows.Application.Current.FindResource(@"StickeyNoteBeginData_IsBold");
                // Decorations are fixed off, as for text note popups.
                io_settings.TextProperty.IsUnderline = false;
                io_settings.TextProperty.IsStrikethrough = false;

                // 塗りつぶし色のデフォルト取込
                SolidColorBrush fillColor = null;
                // The fill key depends on size; CreateAnnotationSettings calls this only for
                // StickyNoteL or StickyNoteM, so one branch always assigns the brush.
                if (io_settings.AnnotationType == AnnotationTypes.StickyNoteL)
                {
                    // Large notes read the L fill key.
                    fillColor = new SolidColorBrush(
                        (Color)System.Windows.Application.Current.FindResource(@"StickyNoteLBeginData_FillColor"));
                }
                else if (io_settings.AnnotationType == AnnotationTypes.StickyNoteM)
                {
                    // Medium notes read the M fill key.
                    fillColor = new SolidColorBrush(
                                            (Color)System.Windows.Application.Current.FindResource(@"StickyNoteMBeginData_FillColor"));
                }
                // Freezes whichever fill brush was chosen above.
                fillColor.Freeze();
                // The fill is the only setting that differs between the two sizes.
                io_settings.ShapeSettings.FillColor = fillColor;

                // 線の色のデフォルト取込
                SolidColorBrush lineColor = new SolidColorBrush(
                    (Color)System.Windows.Application.Current.FindResource(@"StickyNoteBeginData_StrokColor"));
                // Frozen and shared as current and default stroke colour.
                lineColor.Freeze();
                io_settings.ShapeSettings.LineColor = lineColor;

                // 線の色のデフォルト取込
                io_settings.DefaultStrokeColor = lineColor;

                // 線の線の種類のデフォルト取込
                io_settings.ShapeSettings.LineType = (LineTypes)System.Windows.Application.Current.FindResource(@"StickyNoteBeginData_LineType");

                // 線の幅のデフォルト取込
                double lineThickness = (double)System.Windows.Application.Current.FindResource(@"StickyNoteBeginData_StrokeThickness");
                // Current and default thickness share the StrokeThickness value.
                io_settings.ShapeSettings.LineThickness = lineThickness;
                io_settings.DefaultStrokeThickness = lineThickness;

                // 太さの初期値を取得
                lineThickness = (double)System.Windows.Application.Current.FindResource(@"StickyNoteBeginData_MinimumStrokeThickness");
                // Minimum goes to the default minimum only; LineThickness keeps the stroke value.
                io_settings.DefaultMinimumStrokeThickness = lineThickness;

                // テキストアラインメントのデフォルト取込
                io_settings.TextAlignment = (System.Windows.TextAlignment)System.Windows.Application.Current.FindResource(@"StickeyNoteBeginData_TextAlignment");

                // テキスト行間変更値のデフォルト取込
                io_settings.TextLineHeight = (double)System.Windows.Application.Current.FindResource(@"StickeyNoteData_TextLineHeight");

                // 描画不透明度の初期値取得
                double colorOpacity = (double)System.Windows.Application.Current.FindResource(@"StickeyNoteBeginData_Opacity");
                // Line height and opacity come from StickeyNote keys, not from the Text key family
                // the other text types share.
                io_settings.ColorOpacity = colorOpacity;
            }
            finally
            {
                // End log for the sticky note init.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Format("Result1 = {0}", io_settings));
            }
        }
        #endregion
        #endregion

        #region アノテーションビューモデル作成
        /// <summary>
        /// <para>機能：シェイプのアノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createShapeAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The as-cast yields null instead of throwing when the class does not match;
            // subclasses of the shape class are accepted.
            CDtShapeAnnotationDrawingInfo shapeDrawingInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;
            // A mismatched class is reported as ArgumentException, not as a null result.
            if (shapeDrawingInfo == null)
            {
                // The message is passed with the parameter name so the exception names
                // i_drawingInfo.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing; these helpers write no start or end log of their own.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Wraps the drawing info without copying it here, so later changes to the drawing info
            // are visible through the view model if it keeps the reference.
            return new CDtShapeAnnotationViewModel(shapeDrawingInfo);
        }

        /// <summary>
        /// <para>機能：ポリゴンのアノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createPolygonAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Polygon drawing info is created as the plain shape class, so the cast is to that
            // class, not a polygon-specific one.
            CDtShapeAnnotationDrawingInfo polygonDrawingInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (polygonDrawingInfo == null)
            {
                // Same message and parameter name as every helper here.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // The polygon view model receives the shape drawing info.
            return new CDtPolygonAnnotationViewModel(polygonDrawingInfo);
        }

        /// <summary>
        /// <para>機能：インクのアノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createInkAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Only the ink drawing info class, or a subclass, is accepted.
            CDtInkAnnotationDrawingInfo inkDrawingInfo = i_drawingInfo as CDtInkAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (inkDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the ink view model from the cast drawing info.
            return new CDtInkAnnotationViewModel(inkDrawingInfo);
        }

        /// <summary>
        /// <para>機能：テキストのアノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createTextAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Text, text box and sticky notes all arrive with this class from
            // CreateAnnotationDrawingInfo.
            CDtTextAnnotationDrawingInfo textDrawingInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (textDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // One view model class serves all four text-like types.
            return new CDtTextAnnotationViewModel(textDrawingInfo);
        }

        /// <summary>
        /// <para>機能：テキストスタンプのアノテーションデータ作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createTextStampAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Requires the text stamp drawing info class, which only the two text stamp types get
            // from CreateAnnotationDrawingInfo.
            CDtTextStampAnnotationDrawingInfo textStampDrawingInfo = i_drawingInfo as CDtTextStampAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (textStampDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the text stamp view model.
            return new CDtTextStampAnnotationViewModel(textStampDrawingInfo);
        }

        /// <summary>
        /// <para>機能：日付スタンプのアノテーションデータ作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createStampAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Requires the stamp drawing info class used for DateStamp.
            CDtStampAnnotationDrawingInfo stampDrawingInfo = i_drawingInfo as CDtStampAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (stampDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the stamp view model.
            return new CDtStampAnnotationViewModel(stampDrawingInfo);
        }

        /// <summary>
        /// <para>機能：線のアノテーションデータ作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createLineAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Line and polyline both arrive with this class.
            CDtLineAnnotationDrawingInfo lineDrawingInfo = i_drawingInfo as CDtLineAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (lineDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the line view model.
            return new CDtLineAnnotationViewModel(lineDrawingInfo);
        }

        /// <summary>
        /// <para>機能：画像のアノテーション作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createImageAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Image and image stamp both arrive with this class.
            CDtImageAnnotationDrawingInfo imageDrawingInfo = i_drawingInfo as CDtImageAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (imageDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the image view model.
            return new CDtImageAnnotationViewModel(imageDrawingInfo);
        }

        /// <summary>
        /// <para>機能：テキストメモのアノテーション作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createTextMemoAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Requires the text memo drawing info class.
            CDtTextMemoAnnotationDrawingInfo textMemoDrawingInfo = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (textMemoDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the text memo view model.
            return new CDtTextMemoAnnotationViewModel(textMemoDrawingInfo);
        }

        /// <summary>
        /// <para>機能：電子印のアノテーション作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createSignatureAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Signature and eSeal are dispatched here; both use the same drawing info class.
            CDtESealAnnotationDrawingInfo signatureDrawingInfo = i_drawingInfo as CDtESealAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (signatureDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Both Signature and eSeal end as a signature view model.
            return new CDtSignatureAnnotationViewModel(signatureDrawingInfo);
        }

        /// <summary>
        /// <para>機能：原稿用テキストのアノテーション作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションデータ</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createManuscriptTextAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Highlight, underline, strikethrough and text note all arrive with this class.
            CDtManuscriptTextAnnotationDrawingInfo manuscriptTextDrawingInfo = i_drawingInfo as CDtManuscriptTextAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (manuscriptTextDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // One view model class serves all four manuscript types.
            return new CDtManuscriptTextAnnotationViewModel(manuscriptTextDrawingInfo);
        }

        /// <summary>
        /// <para>機能：未知のアノテーションビューモデル作成</para>
        /// <para>備考：なし</para>
        /// </summary>
        /// <param name="i_drawingInfo">アノテーション情報</param>
        /// <returns>
        /// <para>アノテーションビューモデル</para>
        /// </returns>
        private static CDtAbstractAnnotationViewModel createUnknownAnnotationViewModel(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Requires the unknown drawing info class, which CreateAnnotationDrawingInfo never
            // builds.
            CDtUnknownAnnotationDrawingInfo unknownDrawingInfo = i_drawingInfo as CDtUnknownAnnotationDrawingInfo;
            // Mismatched input raises ArgumentException.
            if (unknownDrawingInfo == null)
            {
                // Same message and parameter name as the other helpers.
                ArgumentException exception = new ArgumentException(
                    "アノテーション情報が不正です。", "i_drawingInfo");
                // Logged before throwing.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Builds the view model for annotations of Unknown type.
            return new CDtUnknownAnnotationViewModel(unknownDrawingInfo);
        }
        #endregion
    }

}
