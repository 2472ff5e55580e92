/*
 * Supplies default annotation settings and writes them into annotation data wherever values are
 * missing, empty or out of range, changing the objects in place. The defaults live in one lazily
 * built CDtAnnotationSettings cache that is shared across the process, and every lookup goes
 * through getAnnotationDefaultValue and GetAnnotationDefaultSetting, so the cache is filled on
 * first use. ReplaceDefaultSettingAnnotationInfo and ReplaceCreateSettingAnnotationDrawingInfo
 * both run replaceDefaultSettingCircumFigureInfo, which first resets fields whose enable flags are
 * cleared and then fixes non-positive line widths for each annotation type; only the first of the
 * two also fills text and date-stamp defaults. ReplaceIllegalSettingValue and
 * ReplaceDefaultDateDetailSettings act on drawing and settings objects rather than on annotation
 * info.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// 注釈デフォルト値ユーティリティクラスです。
    /// </summary>
    internal static class CDtDefaultValueUtility
    {
        #region Fields
        /// <summary>クラス名</summary>
        private const string TYPE_NAME = "CDtDefaultValueUtility";

        /// <summary>デフォルト設定情報</summary>
        private static CDtAnnotationSettings s_annotationDefaultSettings = null;

        /// <summary>デフォルト設定情報ロックオブジェクト</summary>
        private static object s_defaultSettingsLockObject = new object();
        #endregion

        #region Methods

        #region Public Method

        /// <summary>
        /// 注釈デフォルト値を取得します。
        /// </summary>
        /// <returns>注釈デフォルト値</returns>
        internal static CDtAnnotationSettings GetAnnotationDefaultSetting()
        {
            // The finally block logs the end of the call with the cached instance, so the end
            // entry is written even if building the defaults throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The lock makes the null check and the construction one atomic step, so two first
                // calls on different threads cannot build two caches or return one that is still
                // being filled. Every call takes the lock, including the many calls made after
                // initialisation through getAnnotationDefaultValue.
                lock (s_defaultSettingsLockObject)
                {
                    // Only the first call fills the cache; later calls return the same shared
                    // object. A caller that changes the returned settings therefore changes the
                    // defaults seen by every later lookup in the process.
                    if (s_annotationDefaultSettings == null)
                    {
                        // The field is assigned before the loop fills it. If an exception escapes
                        // the loop, the field is already non-null, so later calls return it as it
                        // stands and do not try to build it again.
                        s_annotationDefaultSettings = new CDtAnnotationSettings();

                        // 各注釈の初期設定値をデフォルト設定値へ適用します。
                        foreach (AnnotationTypes annoType in Enum.GetValues(typeof(AnnotationTypes)))
                        {
                            // Every value of AnnotationTypes is asked for its initial settings. A
                            // type for which the creator returns null gets no entry, and lookups
                            // for that type depend on what GetDefaultValue yields when no entry
                            // exists.
                            CDtAbstractAnnotationSettings annotationSettings = CDtAnnotationDataCreator.CreateAnnotationSettings(annoType);

                            if (annotationSettings != null)
                            {
                                // The settings are stored under their enum key; GetDefaultValue
                                // later reads them back by annotation type and property type.
                                s_annotationDefaultSettings.SetDefaultValue(annoType, annotationSettings);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", s_annotationDefaultSettings);
            }

            return s_annotationDefaultSettings;
        }

        /// <summary>
        /// 日付印のデフォルト値を取り替えます。 
        /// </summary>
        /// <param name="io_annotationSettings">日付印情報 [in,out]</param>
        /// <returns>取り替え有無</returns>
        internal static bool ReplaceDefaultDateDetailSettings(CDtAbstractAnnotationSettings io_annotationSettings)
        {
            // Starts false, and each branch below that writes a value sets it to true, so a stamp
            // whose date data is already complete returns false.
            bool isChanged = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_annotationSettings);

                // Only stamp settings carry date data. Any other settings type, and null, skips
                // every step and returns false.
                CDtStampAnnotationSettings stampAnnotationSetting = io_annotationSettings as CDtStampAnnotationSettings;

                if (stampAnnotationSetting != null)
                {
                    // Culture is filled before the date parse further down, because the parse
                    // reads it to pick the parsing culture. The stored value is the current
                    // culture's name, such as "en-US".
                    if (string.IsNullOrEmpty(stampAnnotationSetting.DateData.Culture))
                    {
                        stampAnnotationSetting.DateData.Culture = CultureInfo.CurrentCulture.Name;
                        isChanged = true;
                    }

                    // A missing calendar takes the current culture's calendar object.
                    if (stampAnnotationSetting.DateData.Calendar == null)
                    {
                        stampAnnotationSetting.DateData.Calendar = CultureInfo.CurrentCulture.Calendar;
                        isChanged = true;
                    }

                    // A missing format takes the current culture's short date pattern, for example
                    // "M/d/yyyy" under en-US.
                    if (string.IsNullOrEmpty(stampAnnotationSetting.DateData.DateFormat))
                    {
                        stampAnnotationSetting.DateData.DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        isChanged = true;
                    }

                    // Only when no date/time value exists is one recovered from the stamp text.
                    // The loop skips blocks of other types and stops at the first Date block, so
                    // later Date blocks are never read.
                    if (!stampAnnotationSetting.DateData.DateTime.HasValue)
                    {
                        foreach (var blockSetting in stampAnnotationSetting.BlockSettingList)
                        {
                            if (blockSetting.BlockType == DtBlockType.Date)
                            {
                                string textDate = blockSetting.Text;

                                DateTime dateTime = new DateTime();

                                // The current culture is the fallback when Culture is still empty
                                // after the step above.
                                CultureInfo cultureTarget = CultureInfo.CurrentCulture;

                                if (!string.IsNullOrEmpty(stampAnnotationSetting.DateData.Culture))
                                {
                                    // The CultureInfo constructor throws CultureNotFoundException
                                    // for a name it does not know; such an exception leaves this
                                    // method after the finally block has logged.
                                    cultureTarget = new CultureInfo(stampAnnotationSetting.DateData.Culture);
                                }

                                // The block text is parsed with the stamp's culture and no extra
                                // styles. Text that the culture cannot read as a date, such as a
                                // plain label, fails and takes the branch that uses the current
                                // time.
                                if (DateTime.TryParse(textDate, cultureTarget, DateTimeStyles.None, out dateTime))
                                {
                                    // Date and Time both receive the same parsed value, so the
                                    // date part and the time part come from one instant.
                                    stampAnnotationSetting.DateData.Date = dateTime;
                                    stampAnnotationSetting.DateData.Time = dateTime;
                                }
                                else
                                {
                                    // Unparsable text falls back to the current local time for
                                    // both Date and Time.
                                    stampAnnotationSetting.DateData.Date = DateTime.Now;
                                    stampAnnotationSetting.DateData.Time = DateTime.Now;
                                }

                                // isChanged is set whether the parse succeeded or not. A stamp
                                // with no Date block leaves DateTime unset, and this branch then
                                // changes nothing.
                                isChanged = true;
                                break;
                            }
                        }
                    }

                    // The AM and PM designators are tested only for null, not for empty, so an
                    // empty designator already stored is kept; the string fields above use
                    // IsNullOrEmpty instead.
                    if (stampAnnotationSetting.DateData.AMDesignator == null)
                    {
                        stampAnnotationSetting.DateData.AMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                        isChanged = true;
                    }

                    if (stampAnnotationSetting.DateData.PMDesignator == null)
                    {
                        stampAnnotationSetting.DateData.PMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                        isChanged = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", isChanged, io_annotationSettings);
            }

            return isChanged;
        }

        /// <summary>
        /// 既存の注釈の注釈管理情報にデフォルト値を設定します。 
        /// </summary>
        /// <param name="io_annotationInfo">注釈管理情報 [in,out]</param>
        internal static void ReplaceDefaultSettingAnnotationInfo(CDtAbstractAnnotationInfo io_annotationInfo)
        {
            // A null argument is ignored without logging.
            if (io_annotationInfo != null)
            {
                #region 図形に関する設定
                // Shape normalisation runs first, for every annotation type; types that its
                // switches do not list pass through it unchanged.
                replaceDefaultSettingCircumFigureInfo(io_annotationInfo);
                #endregion

                #region テキストに関する設定
                // The switch picks where each type keeps its rich text: on the info object itself
                // for the free-text and callout types, and in the popup for manuscript text.
                switch (io_annotationInfo.AppAnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            // The as cast relies on AppAnnotationType matching the concrete info
                            // class; the four types listed here must all be
                            // CDtFreeTextAnnotationInfo.
                            CDtFreeTextAnnotationInfo freeTextInfo = io_annotationInfo as CDtFreeTextAnnotationInfo;
                            // The rich-text overload adds a default paragraph when there is none,
                            // and otherwise fills only empty font names and non-positive font
                            // sizes.
                            replaceDefaultSettingTextInfo(freeTextInfo.RichTextData, io_annotationInfo, freeTextInfo.IsLastEditedAnnotationEditor);
                            break;
                        }

                    case AnnotationTypes.Callout:
                        {
                            CDtCalloutAnnotationInfo calloutInfo = io_annotationInfo as CDtCalloutAnnotationInfo;
                            replaceDefaultSettingTextInfo(calloutInfo.RichTextData, io_annotationInfo, calloutInfo.IsLastEditedAnnotationEditor);
                            break;
                        }

                    // Date stamps get only their date detail defaults here; no font defaults are
                    // applied to them in this path.
                    case AnnotationTypes.DateStamp:
                        {
                            // フォント情報以外のデフォルト情報を補う。
                            replaceDefaultDateDetailSettings(io_annotationInfo);
                            break;
                        }

                    // Stamp and FreeText take the same date-default step as DateStamp. That step
                    // returns at once unless the info is a CDtStampAnnotationInfo.
                    case AnnotationTypes.Stamp:
                    case AnnotationTypes.FreeText:
                        {
                            // フォント情報以外のデフォルト情報を補う。
                            replaceDefaultDateDetailSettings(io_annotationInfo);
                            break;
                        }

                    case AnnotationTypes.ManuscriptText:
                        {
                            // Manuscript text keeps its text in the popup, so the popup rich text
                            // is filled here; the generic popup step below excludes
                            // ManuscriptText, so the popup is not processed twice.
                            CDtManuscriptTextAnnotationInfo manuscriptTextInfo = io_annotationInfo as CDtManuscriptTextAnnotationInfo;
                            replaceDefaultSettingTextInfo(manuscriptTextInfo.PopupInfo.RichTextData, io_annotationInfo, manuscriptTextInfo.PopupInfo.IsLastEditedAnnotationEditor);
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }

                // ポップアップ情報
                if (io_annotationInfo.AppAnnotationType != AnnotationTypes.ManuscriptText)
                {
                    // Any other type that has a popup also gets popup text defaults. For Text,
                    // TextBox, sticky notes and Callout this is a second rich-text pass, applied
                    // to a different object from the one filled in the switch.
                    if (io_annotationInfo.PopupInfo != null)
                    {
                        replaceDefaultSettingTextInfo(io_annotationInfo.PopupInfo.RichTextData, io_annotationInfo, io_annotationInfo.PopupInfo.IsLastEditedAnnotationEditor);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 注釈描画情報に不正な設定値が存在する場合、置換します。
        /// </summary>
        /// <param name="io_annotationInfo">注釈描画情報 [in,out]</param>
        /// <param name="i_annotationPropertyType">注釈プロパティタイプ</param>
        internal static void ReplaceIllegalSettingValue(CDtAbstractAnnotationDrawingInfo io_annotationInfo, AnnotationPropertyType i_annotationPropertyType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", io_annotationInfo, i_annotationPropertyType);

                // Without shape settings there is nothing to normalise. The early return still
                // passes through the finally block, so the end of the call is logged.
                if ((io_annotationInfo == null) || (io_annotationInfo.ShapeSettings == null))
                {
                    return;
                }

                // 0.0 is the width used for no line, and 0.25 is the smallest drawn width, used
                // below as a floor.
                double defaultLineThickness = 0.0;
                double defaultDrawingLineThickness = 0.25;
                // The type's default line width is read before the line type is checked, so it is
                // fetched even when the line type is None. The unboxing cast needs the cache to
                // hold a double for this key.
                double annotationDefaultLineThickness = (double)getAnnotationDefaultValue(io_annotationInfo.AnnotationType, AnnotationPropertyType.LineWidth);

                // ライン有り（予約値以外）の場合
                if (io_annotationInfo.ShapeSettings.LineType != LineTypes.None)
                {
                    // changeSetLineThicknessValue decides whether the width is clamped at all;
                    // isDefaultSetLineStyle decides which value a width of zero or below is given.
                    bool changeSetLineThicknessValue = false;
                    bool isDefaultSetLineStyle = false;

                    // 制御値の場合は、予約値とそれ以外の線幅に制御する
                    if ((AnnotationTypes.Callout == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.Line == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.TextBox == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.Square == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.Polygon == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.Polyline == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.Circle == io_annotationInfo.AnnotationType) ||
                        (AnnotationTypes.FreehandLine == io_annotationInfo.AnnotationType))
                    {
                        // The listed shape types are always clamped. For them, a Solid line type
                        // chooses the 0.25 floor for widths of zero or below.
                        changeSetLineThicknessValue = true;

                        if (io_annotationInfo.ShapeSettings.LineType == LineTypes.Solid)
                        {
                            isDefaultSetLineStyle = true;
                        }
                    }
                    else
                    {
                        // その他の形状タイプは、たまたま含まれていた場合も対処する
                        if (i_annotationPropertyType == AnnotationPropertyType.LineStyle)
                        {
                            // Other types are clamped only when the caller reports a LineStyle
                            // change. They never set isDefaultSetLineStyle, so a width of zero or
                            // below takes the type's default width.
                            changeSetLineThicknessValue = true;
                        }
                    }

                    // 線の太さが良しなにされた場合は置換する
                    if (changeSetLineThicknessValue == true)
                    {
                        // Example for a Square with a Solid line: width -1 or 0 becomes 0.25,
                        // width 0.1 becomes 0.25, width 2 stays 2. For a Square with a dashed
                        // line: width 0 becomes the Square default width, width 0.1 becomes 0.25.
                        if (io_annotationInfo.ShapeSettings.LineThickness <= defaultLineThickness)
                        {
                            // 0以下の場合、線種がデフォルト指定なら最小幅、それ以外は注釈のデフォルト値を設定
                            if (isDefaultSetLineStyle == true)
                            {
                                io_annotationInfo.ShapeSettings.LineThickness = defaultDrawingLineThickness;
                            }
                            else
                            {
                                io_annotationInfo.ShapeSettings.LineThickness = annotationDefaultLineThickness;
                            }
                        }
                        else if (io_annotationInfo.ShapeSettings.LineThickness <= defaultDrawingLineThickness)
                        {
                            // それ以外は、幅の設定用にデフォルト値を設定
                            io_annotationInfo.ShapeSettings.LineThickness = defaultDrawingLineThickness;
                        }
                    }

                    // After the width step, a Solid line type is replaced by the line style stored
                    // in the cache for this annotation type. A null default leaves Solid in place.
                    // The width step above has already used Solid to choose its floor.
                    if (io_annotationInfo.ShapeSettings.LineType == LineTypes.Solid)
                    {
                        object saveDefault = getAnnotationDefaultValue(io_annotationInfo.AnnotationType, AnnotationPropertyType.LineStyle);
                        if (saveDefault != null)
                        {
                            // The unboxing cast needs the stored default to be a boxed LineTypes
                            // value.
                            io_annotationInfo.ShapeSettings.LineType = (LineTypes)saveDefault;
                        }
                    }
                }
                else
                {
                    // With LineTypes.None, any stored width is reset to 0.0; for example, a width
                    // of 3 becomes 0.
                    io_annotationInfo.ShapeSettings.LineThickness = defaultLineThickness;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_annotationInfo);
            }
        }

        /// <summary>
        /// 注釈管理情報の作成した注釈の専用データ状態に設定されているデフォルト値を設定します。
        /// </summary>
        /// <param name="io_replaceAnnotationInfo">注釈管理情報 [in,out]</param>
        internal static void ReplaceCreateSettingAnnotationDrawingInfo(CDtAbstractAnnotationInfo io_replaceAnnotationInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_replaceAnnotationInfo);

                // A null argument is skipped, and the finally block still logs it.
                if (io_replaceAnnotationInfo != null)
                {
                    #region 図形に関する設定
                    // Only the shape part runs here; unlike ReplaceDefaultSettingAnnotationInfo,
                    // no text or date defaults are filled in.
                    replaceDefaultSettingCircumFigureInfo(io_replaceAnnotationInfo);
                    #endregion
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_replaceAnnotationInfo);
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// 注釈のデフォルト値を取得する
        /// </summary>
        /// <param name="i_annotation">注釈タイプ</param>
        /// <param name="i_property">プロパティ</param>
        /// <returns>注釈のデフォルト値</returns>
        private static object getAnnotationDefaultValue(AnnotationTypes i_annotation, AnnotationPropertyType i_property)
        {
            object returnObject = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_annotation, i_property);

                // Each lookup calls GetAnnotationDefaultSetting and therefore takes its lock. The
                // value comes back as object, and the caller's cast fixes the type it expects for
                // this property.
                returnObject = CDtDefaultValueUtility.GetAnnotationDefaultSetting().GetDefaultValue(i_annotation, i_property);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnObject);
            }

            return returnObject;
        }

        /// <summary>
        /// Freeテキストコントロールのデフォルト情報を補う。
        /// </summary>
        /// <param name="i_drawingInfo">注釈描画情報</param>
        /// <param name="i_textbox">テキストコントロール</param>
        /// <returns>生成するテキストコントロール</returns>
        private static TextBox replaceDefaultSettingTextbox(CDtAbstractAnnotationDrawingInfo i_drawingInfo, TextBox i_textbox)
        {
            // The input textbox is returned unchanged unless the annotation is Text and the box is
            // empty; only then is a new textbox built from the drawing info's text settings.
            TextBox returnTextbox = i_textbox;

            switch (i_drawingInfo.AnnotationType)
            {
                case AnnotationTypes.Text:
                    {
                        // A Text box that already has content is returned as is.
                        if (string.IsNullOrEmpty(i_textbox.Text))
                        {
                            // フォントサイズ
                            double fontSize = i_drawingInfo.TextSettings.FontSize;

                            // 文字太さ
                            bool isBold = i_drawingInfo.TextSettings.IsBold;
                            // The boolean bold setting maps to FontWeights.Bold, and otherwise to
                            // FontWeights.Normal.
                            FontWeight penFontWeight = FontWeights.Normal;
                            if (isBold == true)
                            {
                                penFontWeight = FontWeights.Bold;
                            }

                            // 斜体
                            bool isItalic = i_drawingInfo.TextSettings.IsItalic;
                            // The boolean italic setting maps to FontStyles.Italic, and otherwise
                            // to FontStyles.Normal.
                            FontStyle penFontStyle = FontStyles.Normal;
                            if (isItalic == true)
                            {
                                penFontStyle = FontStyles.Italic;
                            }

                            // 線種（線を引く場合はnullになるので、事前に存在確認を行い生成する）
                            TextDecorationCollection decorations = new TextDecorationCollection();

                            // Underline and strikethrough can both be added; an empty collection
                            // means no decoration.
                            if (i_drawingInfo.TextSettings.IsUnderline == true)
                            {
                                decorations.Add(TextDecorations.Underline);
                            }
                            if (i_drawingInfo.TextSettings.IsStrikethrough == true)
                            {
                                decorations.Add(TextDecorations.Strikethrough);
                            }

                            // 色
                            SolidColorBrush baseBrush = i_drawingInfo.TextSettings.FontColor;

                            // A border pattern is taken only from a CDtCustomBorderedTextBox; a
                            // plain TextBox passes null.
                            DoubleCollection googooBorderPathern = null;

                            CDtCustomBorderedTextBox customBorderedTextBox = i_textbox as CDtCustomBorderedTextBox;

                            if (customBorderedTextBox != null)
                            {
                                googooBorderPathern = customBorderedTextBox.BorderPattern;
                            }

                            // テキストインターバル
                            double textInterval = 0.0;

                            // The culture comes from the existing box's Language tag, and the text
                            // passed is the box's own Text, which is empty in this branch. The
                            // colour brush and decorations built above go into the new box, with a
                            // text interval of 0.0.
                            returnTextbox = CDtPDFModelCommon.GetCalculateTextBox(new CultureInfo(i_textbox.Language.IetfLanguageTag),
                                fontSize,
                                i_drawingInfo.TextSettings.FontFamily,
                                penFontWeight,
                                penFontStyle,
                                i_drawingInfo.TextSettings.FontStretch,
                                decorations,
                                i_textbox.Text,
                                baseBrush,
                                googooBorderPathern,
                                textInterval);
                        }

                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            return returnTextbox;
        }

        /// <summary>
        /// PDFテキストスタンプ情報にデフォルトの設定値を設定します。
        /// </summary>
        /// <param name="io_pdfTextStampInfo">PDFテキストスタンプ情報 [in,out]</param>
        /// <param name="i_annotationInfo">整形する注釈管理情報</param>
        /// <param name="i_isLastEditedAnnotationEditor">最後に編集したエディタ</param>
        private static void replaceDefaultSettingTextInfo(CDtPDFTextStampInfo io_pdfTextStampInfo, CDtAbstractAnnotationInfo i_annotationInfo, bool i_isLastEditedAnnotationEditor)
        {
            #region 情報変数定義
            // This overload takes the annotation type from the info object, not from the stamp
            // data.
            var annotationType = i_annotationInfo.AppAnnotationType;

            AnnotationPropertyType fontNameType = AnnotationPropertyType.FontName;

            AnnotationPropertyType fontSizeType = AnnotationPropertyType.FontSize;

            AnnotationPropertyType isBoldType = AnnotationPropertyType.Bold;

            AnnotationPropertyType isItalicType = AnnotationPropertyType.Italic;

            AnnotationPropertyType isUnderlineType = AnnotationPropertyType.Underline;

            AnnotationPropertyType isStrikethroughType = AnnotationPropertyType.Strikethrough;

            AnnotationPropertyType fontColorType = AnnotationPropertyType.FontColor;

            // Manuscript text reads the Popup property keys, so its stamp text uses the popup
            // defaults.
            if (annotationType == AnnotationTypes.ManuscriptText)
            {
                fontNameType = AnnotationPropertyType.PopupFontName;

                fontSizeType = AnnotationPropertyType.PopupFontSize;

                isBoldType = AnnotationPropertyType.PopupBold;

                isItalicType = AnnotationPropertyType.PopupItalic;

                isUnderlineType = AnnotationPropertyType.PopupUnderline;

                isStrikethroughType = AnnotationPropertyType.PopupStrikethrough;

                fontColorType = AnnotationPropertyType.PopupFontColor;
            }
            #endregion

            #region 注釈ブロック毎の設定を行う
            // Each block is checked against the same private font settings, because the source
            // chosen below does not depend on the block.
            foreach (CDtPDFTextStampBlockInfo blockInfo in io_pdfTextStampInfo.BlockTextInfoList)
            {
                // 最後に編集した注釈エディタの場合のみ、プライベートデータ内の情報が存在した場合、デフォルト値を上書き時しないように制御する
                CDtPDFPrivateDataFontSettings pdfPrivateDataFontSettings = null;

                // DateStamp uses the stamp's own font settings from its private data, while other
                // types use the font settings of the first private block. Private data of a
                // different class leaves the settings null.
                if (annotationType == AnnotationTypes.DateStamp)
                {
                    CDtPDFPrivateDataDateStamp pdfPrivateDataDateStamp = i_annotationInfo.PrivateData as CDtPDFPrivateDataDateStamp;

                    if (pdfPrivateDataDateStamp != null)
                    {
                        pdfPrivateDataFontSettings = pdfPrivateDataDateStamp.FontSettings;
                    }
                }
                else
                {
                    CDtPDFPrivateDataTextStamp pdfPrivateDataTextStamp = i_annotationInfo.PrivateData as CDtPDFPrivateDataTextStamp;

                    if (pdfPrivateDataTextStamp != null)
                    {
                        // Only the first private block is read, whichever stamp block the loop is
                        // on.
                        pdfPrivateDataFontSettings = pdfPrivateDataTextStamp.BlockInfoList[0].FontSettings;
                    }
                }

                // Without matching private data the block is left entirely unchanged, including
                // the ManuscriptText font-name fallback further down.
                if (pdfPrivateDataFontSettings != null)
                {
                    // 文字情報が空の場合、フォント情報が空またはnullの場合にデフォルト値を設定する
                    if (string.IsNullOrEmpty(blockInfo.Text))
                    {
                        bool enableLastEditedAnnotationEditor = false;

                        // Reaching this point means the private font settings are non-null, so
                        // PrivateData is non-null too, and the editor flag alone decides.
                        if (i_isLastEditedAnnotationEditor && i_annotationInfo.PrivateData != null)
                        {
                            enableLastEditedAnnotationEditor = true;
                        }

                        // With the flag off, every font field of an empty block is overwritten
                        // with defaults. With it on, only the fields the private data lacks are
                        // filled. Example: flag on, private FontName set and FontSize null, so the
                        // block keeps its name and its size is set to the default.
                        if (!enableLastEditedAnnotationEditor || string.IsNullOrEmpty(pdfPrivateDataFontSettings.FontName))
                        {
                            blockInfo.TextFontSettings.FontName = (string)getAnnotationDefaultValue(annotationType, fontNameType);
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.FontSize.HasValue)
                        {
                            blockInfo.TextFontSettings.FontSize = (double)getAnnotationDefaultValue(annotationType, fontSizeType);
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.IsBold.HasValue)
                        {
                            // The default bold flag maps to FontWeights.Bold or
                            // FontWeights.Normal.
                            if ((bool)getAnnotationDefaultValue(annotationType, isBoldType) == true)
                            {
                                blockInfo.TextFontSettings.FontWeight = FontWeights.Bold;
                            }
                            else
                            {
                                blockInfo.TextFontSettings.FontWeight = FontWeights.Normal;
                            }
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.IsItalic.HasValue)
                        {
                            // The default italic flag maps to FontStyles.Italic or
                            // FontStyles.Normal.
                            if ((bool)getAnnotationDefaultValue(annotationType, isItalicType) == true)
                            {
                                blockInfo.TextFontSettings.FontStyle = FontStyles.Italic;
                            }
                            else
                            {
                                blockInfo.TextFontSettings.FontStyle = FontStyles.Normal;
                            }
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.IsUnderline.HasValue)
                        {
                            blockInfo.TextFontSettings.IsUnderline = (bool)getAnnotationDefaultValue(annotationType, isUnderlineType);
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.IsStrikethrough.HasValue)
                        {
                            blockInfo.TextFontSettings.IsStrikethrough = (bool)getAnnotationDefaultValue(annotationType, isStrikethroughType);
                        }

                        if (!enableLastEditedAnnotationEditor || !pdfPrivateDataFontSettings.TextColor.HasValue)
                        {
                            // Colour and transparency both come from the same default brush, so
                            // the two fields stay consistent with each other.
                            SolidColorBrush solidColorBrush = (SolidColorBrush)getAnnotationDefaultValue(annotationType, fontColorType);
                            blockInfo.TextFontSettings.Color = CDtDataConvertCommon.ConvertToRGBColor(solidColorBrush);
                            blockInfo.TextFontSettings.Transparency = CDtDataConvertCommon.ConvertToTransparency(solidColorBrush);
                        }
                    }

                    // フォント項目がpdfPrivateDataFontSettngsにない項目があるので、個別に処理
                    if (annotationType == AnnotationTypes.ManuscriptText)
                    {
                        // This applies whether or not the block text was empty, but only to a
                        // block whose FontName is still empty after the step above.
                        if (string.IsNullOrEmpty(blockInfo.TextFontSettings.FontName))
                        {
                            blockInfo.TextFontSettings.FontName = (string)getAnnotationDefaultValue(AnnotationTypes.ManuscriptText, AnnotationPropertyType.PopupFontName);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// PDFリッチテキスト情報にデフォルトの設定値を設定します。
        /// </summary>
        /// <param name="io_pdfRichTextData">PDFテキストスタンプ情報 [in,out]</param>
        /// <param name="i_annotationInfo">整形する注釈管理情報</param>
        /// <param name="i_isLastEditedAnnotationEditor">最後に編集したエディタ</param>
        private static void replaceDefaultSettingTextInfo(CDtPDFRichTextData io_pdfRichTextData, CDtAbstractAnnotationInfo i_annotationInfo, bool i_isLastEditedAnnotationEditor)
        {
            #region 情報変数定義
            // This overload takes the annotation type from the rich text data itself, so the
            // defaults used follow that data's own type.
            AnnotationTypes annotationType = io_pdfRichTextData.AnnotationType;

            AnnotationPropertyType fontNameType = AnnotationPropertyType.FontName;

            AnnotationPropertyType fontSizeType = AnnotationPropertyType.FontSize;

            AnnotationPropertyType isBoldType = AnnotationPropertyType.Bold;

            AnnotationPropertyType isItalicType = AnnotationPropertyType.Italic;

            AnnotationPropertyType isUnderlineType = AnnotationPropertyType.Underline;

            AnnotationPropertyType isStrikethroughType = AnnotationPropertyType.Strikethrough;

            AnnotationPropertyType fontColorType = AnnotationPropertyType.FontColor;

            // Transparency has no popup key and stays Transparent for every type, while alignment
            // does switch to PopupTextAlignment for manuscript text.
            AnnotationPropertyType transparencyType = AnnotationPropertyType.Transparent;

            AnnotationPropertyType alignmentType = AnnotationPropertyType.TextAlignment;

            if (annotationType == AnnotationTypes.ManuscriptText)
            {
                fontNameType = AnnotationPropertyType.PopupFontName;

                fontSizeType = AnnotationPropertyType.PopupFontSize;

                isBoldType = AnnotationPropertyType.PopupBold;

                isItalicType = AnnotationPropertyType.PopupItalic;

                isUnderlineType = AnnotationPropertyType.PopupUnderline;

                isStrikethroughType = AnnotationPropertyType.PopupStrikethrough;

                fontColorType = AnnotationPropertyType.PopupFontColor;

                alignmentType = AnnotationPropertyType.PopupTextAlignment;
            }
            #endregion

            #region 段落が存在しない場合はデフォルト値の段落を作成する。
            // An empty paragraph list gets one paragraph holding one run built entirely from
            // defaults; a non-empty list only has missing names and sizes filled in.
            if (io_pdfRichTextData.ParagraphDataList.Count == 0)
            {
                CDtPDFRichTextRunData pdfRichTextRunData = new CDtPDFRichTextRunData();

                // 初期化時に規定値を入れていた場合は値を取得する
                pdfRichTextRunData.FontSettings.FontName = getAnnotationDefaultValue(annotationType, fontNameType) as string;
                pdfRichTextRunData.FontSettings.FontSize = (double)getAnnotationDefaultValue(annotationType, fontSizeType);
                pdfRichTextRunData.FontSettings.IsBold = (bool)getAnnotationDefaultValue(annotationType, isBoldType);
                pdfRichTextRunData.FontSettings.IsItalic = (bool)getAnnotationDefaultValue(annotationType, isItalicType);
                pdfRichTextRunData.FontSettings.IsUnderline = (bool)getAnnotationDefaultValue(annotationType, isUnderlineType);
                pdfRichTextRunData.FontSettings.IsStrikethrough = (bool)getAnnotationDefaultValue(annotationType, isStrikethroughType);
                SolidColorBrush solidColorBrush = (SolidColorBrush)getAnnotationDefaultValue(annotationType, fontColorType);
                // Only the RGB part of the default colour is used here; transparency is set
                // separately below.
                pdfRichTextRunData.FontSettings.Color = CDtDataConvertCommon.ConvertToRGBColor(solidColorBrush);

                if (annotationType == AnnotationTypes.ManuscriptText)
                {
                    if (string.IsNullOrEmpty(pdfRichTextRunData.FontSettings.FontName))
                    {
                        pdfRichTextRunData.FontSettings.FontName = (string)getAnnotationDefaultValue(AnnotationTypes.ManuscriptText, AnnotationPropertyType.PopupFontName);
                    }

                    // 手書きのテキストの場合、透明度は0になる
                    pdfRichTextRunData.FontSettings.Transparency = 0;
                }
                else
                {
                    // The default transparency is stored as an integer percentage.
                    int transparencyValue = (int)getAnnotationDefaultValue(annotationType, transparencyType);

                    // 保持する透明度は、0～1の範囲のため、100で除算して入れる
                    pdfRichTextRunData.FontSettings.Transparency = Convert.ToDouble(transparencyValue) / 100;
                }

                CDtPDFRichTextParagraphData paraGraphRichTextData = new CDtPDFRichTextParagraphData();
                // The unboxing cast needs the stored alignment to be a DtHorizontalAlignment.
                paraGraphRichTextData.Alignment = (DtHorizontalAlignment)getAnnotationDefaultValue(annotationType, alignmentType);
                paraGraphRichTextData.RunDataList.Add(pdfRichTextRunData);
                // The paragraph is appended only after its run is complete, so the list never
                // holds a half-built paragraph.
                io_pdfRichTextData.ParagraphDataList.Add(paraGraphRichTextData);
            }
            #endregion

            #region 段落が存在している場合はデフォルト設定がされていない部分のみデフォルト値を設定する
            else
            {
                // Existing runs keep their bold, italic, underline, strikethrough, colour and
                // transparency. Only an empty FontName or a FontSize of zero or below is replaced;
                // for example, a size of -2 becomes the default size.
                foreach (var richTextParagraphData in io_pdfRichTextData.ParagraphDataList)
                {
                    foreach (var richTextRunData in richTextParagraphData.RunDataList)
                    {
                        if (string.IsNullOrEmpty(richTextRunData.FontSettings.FontName))
                        {
                            richTextRunData.FontSettings.FontName = (string)getAnnotationDefaultValue(annotationType, fontNameType);
                        }

                        if (richTextRunData.FontSettings.FontSize <= 0)
                        {
                            richTextRunData.FontSettings.FontSize = (double)getAnnotationDefaultValue(annotationType, fontSizeType);
                        }

                        if (annotationType == AnnotationTypes.ManuscriptText)
                        {
                            if (string.IsNullOrEmpty(richTextRunData.FontSettings.FontName))
                            {
                                richTextRunData.FontSettings.FontName = (string)getAnnotationDefaultValue(AnnotationTypes.ManuscriptText, AnnotationPropertyType.PopupFontName);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 日付印のデフォルト値を取得し、注釈管理情報に取り替えます。 
        /// </summary>
        /// <param name="io_annotationInfo">注釈管理情報 [in, out]</param>
        private static void replaceDefaultDateDetailSettings(CDtAbstractAnnotationInfo io_annotationInfo)
        {
            #region 引数チェック
            // Any info that is not a CDtStampAnnotationInfo returns unchanged.
            CDtStampAnnotationInfo stampAnnotationInfo = io_annotationInfo as CDtStampAnnotationInfo;

            if (stampAnnotationInfo == null)
            {
                return;
            }
            #endregion

            #region デフォルト値の要素を変数に格納する
            // A new CDtDateSettingsData given the current culture's calendar supplies CalendarName
            // and CalendarType below, so both are read from that object rather than from
            // CultureInfo directly.
            CDtDateSettingsData defaultDateSetings = new CDtDateSettingsData();
            defaultDateSetings.Calendar = CultureInfo.CurrentCulture.Calendar;

            // 地域情報
            if (string.IsNullOrEmpty(stampAnnotationInfo.DateDetailSettings.Culture))
            {
                stampAnnotationInfo.DateDetailSettings.Culture = CultureInfo.CurrentCulture.Name;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // 暦情報
            if (string.IsNullOrEmpty(stampAnnotationInfo.DateDetailSettings.CalendarInfo))
            {
                stampAnnotationInfo.DateDetailSettings.CalendarInfo = defaultDateSetings.CalendarName;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // 暦情報(データ種別)
            if (stampAnnotationInfo.DateDetailSettings.CalendarType == null)
            {
                stampAnnotationInfo.DateDetailSettings.CalendarType = defaultDateSetings.CalendarType;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // 出力書式
            if (string.IsNullOrEmpty(stampAnnotationInfo.DateDetailSettings.Format))
            {
                stampAnnotationInfo.DateDetailSettings.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // 固定時刻
            if (string.IsNullOrEmpty(stampAnnotationInfo.DateDetailSettings.FixedTime))
            {
                // FixedTime is stored as text formatted in the invariant culture, so the stored
                // string does not depend on the user's culture.
                stampAnnotationInfo.DateDetailSettings.FixedTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // AM
            if (stampAnnotationInfo.DateDetailSettings.AM == null)
            {
                stampAnnotationInfo.DateDetailSettings.AM = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }

            // PM
            if (stampAnnotationInfo.DateDetailSettings.PM == null)
            {
                stampAnnotationInfo.DateDetailSettings.PM = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                stampAnnotationInfo.DateDetailSettings.HasDefault = true;
            }
            #endregion
        }

        /// <summary>
        /// <para>注釈管理情報の円内図形に係る設定に不正な値が存在する場合正規化する。</para>
        /// <para><strong>注意</strong></para>
        /// <para>適用対象は下記の注釈</para>
        /// <para>・テキストボックス</para>
        /// <para>・ふきだし</para>
        /// <para>・直線</para>
        /// <para>・四角形</para>
        /// <para>・楕円</para>
        /// <para>・複数選択直線</para>
        /// <para>・多角形</para>
        /// <para>・フリーハンド</para>
        /// </summary>
        /// <param name="io_annotationInfo">注釈管理情報 [in,out]</param>
        private static void replaceDefaultSettingCircumFigureInfo(CDtAbstractAnnotationInfo io_annotationInfo)
        {
            #region 線幅がマイナスの場合は0にする
            // 0.0 is both the threshold and the replacement value: a width of zero or below is set
            // to exactly 0, so -1.5 becomes 0.
            double defaultLineThickness = 0.0;
            // Fields whose enable flags are cleared are reset from the type's default colours
            // before the per-type width checks below.
            replaceInvalidPathStateInformation(io_annotationInfo);
            #endregion

            #region 注釈の種類毎に差異が出てくる注釈に対する処理
            // Each type whose width is zero or below gets width 0. Free text and the filled shapes
            // end with style None; Callout, Line, Polyline and Ink end with style Solid. The
            // default stroke colour is applied only in the cases each branch names.
            switch (io_annotationInfo.AppAnnotationType)
            {
                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    {
                        CDtFreeTextAnnotationInfo freeTextAnnotationInfo;
                        freeTextAnnotationInfo = io_annotationInfo as CDtFreeTextAnnotationInfo;

                        // For free text, a width of zero or below always gets style None and the
                        // default stroke colour and transparency.
                        if (freeTextAnnotationInfo.BorderlineWidth <= defaultLineThickness)
                        {
                            freeTextAnnotationInfo.BorderlineWidth = defaultLineThickness;

                            // The test only skips writing a value that is already None; the style
                            // is None afterwards in every case.
                            if (freeTextAnnotationInfo.BorderlineStyle != LineTypes.None)
                            {
                                freeTextAnnotationInfo.BorderlineStyle = LineTypes.None;
                            }

                            SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                            freeTextAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                            freeTextAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                        }

                        break;
                    }

                case AnnotationTypes.Callout:
                    {
                        CDtCalloutAnnotationInfo calloutAnnotationInfo;
                        calloutAnnotationInfo = io_annotationInfo as CDtCalloutAnnotationInfo;

                        // A callout with no width ends up Solid, not None, and it takes the
                        // default stroke colour only if its style was None before.
                        if (calloutAnnotationInfo.BorderlineWidth <= defaultLineThickness)
                        {
                            calloutAnnotationInfo.BorderlineWidth = defaultLineThickness;

                            if (calloutAnnotationInfo.BorderlineStyle == LineTypes.None)
                            {
                                // 線を引かない場合は色と透過もデフォルトに制御
                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                calloutAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                calloutAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }

                            // Solid is set after the colour check, so the check sees the style the
                            // callout had before.
                            calloutAnnotationInfo.BorderlineStyle = LineTypes.Solid;
                        }

                        break;
                    }

                case AnnotationTypes.Line:
                    {
                        CDtLineAnnotationInfo lineAnnotationInfo;
                        lineAnnotationInfo = io_annotationInfo as CDtLineAnnotationInfo;

                        // Same rule as Callout: width 0, default colour only when the style was
                        // None, and then Solid.
                        if (lineAnnotationInfo.LineWidth <= defaultLineThickness)
                        {
                            lineAnnotationInfo.LineWidth = defaultLineThickness;

                            if (lineAnnotationInfo.LineStyle == LineTypes.None)
                            {
                                // 線を引かない場合は色と透過もデフォルトに制御
                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                lineAnnotationInfo.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                lineAnnotationInfo.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }

                            lineAnnotationInfo.LineStyle = LineTypes.Solid;
                        }

                        break;
                    }

                case AnnotationTypes.Polyline:
                    {
                        CDtPolylineAnnotationInfo polylineAnnotationInfo;
                        polylineAnnotationInfo = io_annotationInfo as CDtPolylineAnnotationInfo;

                        // Polyline follows the same rule as Line, using its own line fields.
                        if (polylineAnnotationInfo.LineWidth <= defaultLineThickness)
                        {
                            polylineAnnotationInfo.LineWidth = defaultLineThickness;

                            if (polylineAnnotationInfo.LineStyle == LineTypes.None)
                            {
                                // 線を引かない場合は色と透過もデフォルトに制御
                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                polylineAnnotationInfo.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                polylineAnnotationInfo.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }

                            polylineAnnotationInfo.LineStyle = LineTypes.Solid;
                        }

                        break;
                    }

                case AnnotationTypes.Square:
                case AnnotationTypes.RectAngle:
                case AnnotationTypes.StickyNote:
                    {
                        CDtSquareAnnotationInfo squareAnnotationInfo;
                        squareAnnotationInfo = io_annotationInfo as CDtSquareAnnotationInfo;

                        // For the rectangle types, a width of zero or below always ends with style
                        // None. The editor flag decides the colour: when set, the default colour
                        // is always applied; when clear, it is applied only if the style was
                        // already None.
                        if (squareAnnotationInfo.BorderlineWidth <= defaultLineThickness)
                        {
                            squareAnnotationInfo.BorderlineWidth = defaultLineThickness;

                            if (squareAnnotationInfo.IsLastEditedAnnotationEditor == true)
                            {
                                squareAnnotationInfo.BorderlineStyle = LineTypes.None;

                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                squareAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                squareAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }
                            else
                            {
                                // Example: last edited elsewhere with a Dashed style and width 0,
                                // so the colour is kept and the style becomes None. With a None
                                // style, the colour is reset as well.
                                if (squareAnnotationInfo.BorderlineStyle == LineTypes.None)
                                {
                                    // 線を引かない場合は色と透過もデフォルトに制御
                                    SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                    squareAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                    squareAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                                }

                                squareAnnotationInfo.BorderlineStyle = LineTypes.None;
                            }
                        }
                        break;
                    }

                case AnnotationTypes.Polygon:
                    {
                        CDtPolygonAnnotationInfo polygonAnnotationInfo;
                        polygonAnnotationInfo = io_annotationInfo as CDtPolygonAnnotationInfo;

                        // Polygon follows the same rule as the rectangle types.
                        if (polygonAnnotationInfo.BorderlineWidth <= defaultLineThickness)
                        {
                            polygonAnnotationInfo.BorderlineWidth = defaultLineThickness;

                            if (polygonAnnotationInfo.IsLastEditedAnnotationEditor == true)
                            {
                                polygonAnnotationInfo.BorderlineStyle = LineTypes.None;

                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                polygonAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                polygonAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }
                            else
                            {
                                if (polygonAnnotationInfo.BorderlineStyle == LineTypes.None)
                                {
                                    // 線を引かない場合は色と透過もデフォルトに制御
                                    SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                    polygonAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                    polygonAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                                }

                                polygonAnnotationInfo.BorderlineStyle = LineTypes.None;
                            }
                        }

                        break;
                    }

                case AnnotationTypes.Circle:
                case AnnotationTypes.Ellipse:
                    {
                        CDtCircleAnnotationInfo circleAnnotationInfo;
                        circleAnnotationInfo = io_annotationInfo as CDtCircleAnnotationInfo;

                        // Circle and Ellipse follow the same rule as the rectangle types.
                        if (circleAnnotationInfo.BorderlineWidth <= defaultLineThickness)
                        {
                            circleAnnotationInfo.BorderlineWidth = defaultLineThickness;

                            if (circleAnnotationInfo.IsLastEditedAnnotationEditor == true)
                            {
                                circleAnnotationInfo.BorderlineStyle = LineTypes.None;

                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                circleAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                circleAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }
                            else
                            {
                                if (circleAnnotationInfo.BorderlineStyle == LineTypes.None)
                                {
                                    // 線を引かない場合は色と透過もデフォルトに制御
                                    SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                    circleAnnotationInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                    circleAnnotationInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                                }

                                circleAnnotationInfo.BorderlineStyle = LineTypes.None;
                            }
                        }

                        break;
                    }

                case AnnotationTypes.Ink:
                    {
                        CDtInkAnnotationInfo inkAnnotationInfo;
                        inkAnnotationInfo = io_annotationInfo as CDtInkAnnotationInfo;

                        // Ink follows the Line rule: width 0, default colour only when the style
                        // was None, and then Solid.
                        if (inkAnnotationInfo.LineWidth <= defaultLineThickness)
                        {
                            inkAnnotationInfo.LineWidth = defaultLineThickness;

                            if (inkAnnotationInfo.LineStyle == LineTypes.None)
                            {
                                // 線を引かない場合は色と透過もデフォルトに制御
                                SolidColorBrush styleColor = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
                                inkAnnotationInfo.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(styleColor);
                                inkAnnotationInfo.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(styleColor);
                            }

                            inkAnnotationInfo.LineStyle = LineTypes.Solid;
                        }

                        break;
                    }

                default:
                    {
                        break;
                    }
            }
            #endregion
        }

        /// <summary>
        /// 線スタイルの状態情報の有効・無効状態に基づき、
        /// 線スタイル管理情報からアノテーション管理情報に、デフォルトとして持つ色と透過情報を設定する
        /// </summary>
        /// <param name="io_annotationInfo">線スタイルの状態情報のアノテーション情報</param>
        private static void replaceInvalidPathStateInformation(CDtAbstractAnnotationInfo io_annotationInfo)
        {
            // Both default brushes are looked up for every annotation type, including types that
            // neither helper changes; casting a null result to SolidColorBrush gives null.
            SolidColorBrush defStrokeBrush = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.LineColor);
            SolidColorBrush defFillBrush = (SolidColorBrush)getAnnotationDefaultValue(io_annotationInfo.AppAnnotationType, AnnotationPropertyType.FillColor);

            // The figure helper and the line helper handle two separate sets of types, so at most
            // one of them changes anything for a given annotation.
            replaceInvalidFigureInfo(io_annotationInfo, defStrokeBrush, defFillBrush);
            replaceInvalidLineInfo(io_annotationInfo, defStrokeBrush, defFillBrush);
        }

        /// <summary>
        /// 円内図形の線スタイル管理情報に、デフォルト値を設定する
        /// </summary>
        /// <param name="io_annotationInfo">アノテーション管理情報</param>
        /// <param name="i_strokeBrush">デフォルトの線色</param>
        /// <param name="i_fillBrush">デフォルトの塗潰し色</param>
        private static void replaceInvalidFigureInfo(CDtAbstractAnnotationInfo io_annotationInfo, SolidColorBrush i_strokeBrush, SolidColorBrush i_fillBrush)
        {
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = null;

            // Types without a figure info, such as Line and Polyline, leave it null and are
            // skipped.
            switch (io_annotationInfo.AppAnnotationType)
            {
                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtFreeTextAnnotationInfo).PDFFigureInfo;
                    break;

                case AnnotationTypes.Callout:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtCalloutAnnotationInfo).PDFFigureInfo;
                    break;

                case AnnotationTypes.Square:
                case AnnotationTypes.RectAngle:
                case AnnotationTypes.StickyNote:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtSquareAnnotationInfo).PDFFigureInfo;
                    break;

                case AnnotationTypes.Polygon:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtPolygonAnnotationInfo).PDFFigureInfo;
                    break;

                case AnnotationTypes.Circle:
                case AnnotationTypes.Ellipse:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtCircleAnnotationInfo).PDFFigureInfo;
                    break;

                case AnnotationTypes.Ink:
                    pdfCircumFigureInfo = (io_annotationInfo as CDtInkAnnotationInfo).PDFFigureInfo;
                    break;
            }

            if (pdfCircumFigureInfo != null)
            {
                // 線スタイル無し場合は線無しで上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.StrokeStyle) != EnablePathStateType.StrokeStyle)
                {
                    pdfCircumFigureInfo.BorderlineStyle = LineTypes.None;
                }

                // 線幅無し場合は線幅0で上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.StrokeThickness) != EnablePathStateType.StrokeThickness)
                {
                    pdfCircumFigureInfo.LineWidth = 0;
                }

                // 線色無し場合はデフォルトの線色で上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.StrokeColor) != EnablePathStateType.StrokeColor)
                {
                    pdfCircumFigureInfo.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(i_strokeBrush);
                }

                // 線透過無し場合はデフォルトの線透過で上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.TransStroke) != EnablePathStateType.TransStroke)
                {
                    pdfCircumFigureInfo.TransStroke = CDtDataConvertCommon.ConvertToTransparency(i_strokeBrush);
                }

                // 塗潰し色無し場合はデフォルトの塗潰し色で上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.FillColor) != EnablePathStateType.FillColor)
                {
                    pdfCircumFigureInfo.FillColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(i_fillBrush);
                }

                // 塗潰し透過無し場合は1で上書き
                if ((pdfCircumFigureInfo.EnablePathStateType & EnablePathStateType.TransFill) != EnablePathStateType.TransFill)
                {
                    // Fill transparency is set to the fixed value 1.0 rather than taken from the
                    // fill brush, unlike stroke transparency.
                    pdfCircumFigureInfo.TransFill = 1.0;
                }
            }
        }


        /// <summary>
        /// 自由化図形の線スタイル管理情報に、各デフォルト値を設定する
        /// </summary>
        /// <param name="io_annotationInfo">アノテーション管理情報</param>
        /// <param name="i_strokeBrush">デフォルトの線色</param>
        /// <param name="i_fillBrush">デフォルトの塗潰し色</param>
        private static void replaceInvalidLineInfo(CDtAbstractAnnotationInfo io_annotationInfo, SolidColorBrush i_strokeBrush, SolidColorBrush i_fillBrush)
        {
            CDtPDFLineInfo lineInfo = null;

            // Only Line and Polyline carry a line info; every other type leaves it null and is
            // skipped.
            switch (io_annotationInfo.AppAnnotationType)
            {
                case AnnotationTypes.Line:
                    lineInfo = (io_annotationInfo as CDtLineAnnotationInfo).PDFLineInfo;
                    break;

                case AnnotationTypes.Polyline:
                    lineInfo = (io_annotationInfo as CDtPolylineAnnotationInfo).PDFLineInfo;
                    break;
            }

            if (lineInfo != null)
            {
                // 線スタイル無し場合はデフォルト線種で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.StrokeStyle) != EnablePathStateType.StrokeStyle)
                {
                    // A cleared style bit gives Solid here, where the figure helper gives None.
                    lineInfo.LineStyle = LineTypes.Solid;
                }

                // 線幅無し場合は線幅0で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.StrokeThickness) != EnablePathStateType.StrokeThickness)
                {
                    lineInfo.LineWidth = 0;
                }

                // 線色無し場合はデフォルトの線色で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.StrokeColor) != EnablePathStateType.StrokeColor)
                {
                    lineInfo.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(i_strokeBrush);
                }

                // 線透過無し場合はデフォルトの線透過で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.TransStroke) != EnablePathStateType.TransStroke)
                {
                    lineInfo.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(i_strokeBrush);
                }

                // 塗潰し色無し場合はデフォルトの塗潰し色で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.FillColor) != EnablePathStateType.FillColor)
                {
                    lineInfo.LineFillColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(i_fillBrush);
                }

                // 塗潰し透過無し場合は1で上書き
                if ((lineInfo.EnablePathStateType & EnablePathStateType.TransFill) != EnablePathStateType.TransFill)
                {
                    // As with figures, fill transparency is set to the fixed value 1.0 and not
                    // taken from the fill brush.
                    lineInfo.TransLineFill = 1.0;
                }
            }
        }
        #endregion
        #endregion
    }
}
