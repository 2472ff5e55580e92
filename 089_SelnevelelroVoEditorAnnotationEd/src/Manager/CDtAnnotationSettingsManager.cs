using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// アノテーション設定情報管理クラス
    /// </summary>
    public class CDtAnnotationSettingsManager
    {
        #region "定数"

        /// <summary>
        /// クラス名
        /// </summary>
        private const String TYPE_CLASS_NAME = "CDtAnnotationSettingsManager";

        #endregion

        #region "フィールド"

        /// <summary>
        /// ユーティリティ
        /// </summary>
        private CDtUtility m_utility;

        /// <summary>
        /// アノテーション設定状態
        /// </summary>
        private IDictionary<AnnotationTypes, DtAnnotationSettingsState> m_annotationSettingsState;

        /// <summary>
        /// アノテーション設定情報
        /// </summary>
        private IDictionary<AnnotationTypes, CDtAbstractAnnotationSettings> m_annotationSettings;

        #endregion

        #region "イベント"

        /// <summary>
        /// アノテーション設定情報状態更新イベント
        /// </summary>
        internal event ChangedStateSettingsEventHandler ChangedStateAnnotationSettings;

        #endregion

        #region "メソッド"

        #region "Publicメソッド"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonFacade">共通ステータスファサード</param>
        /// <exception cref="ArgumentNullException">i_commonFacadeが空である</exception>
        public CDtAnnotationSettingsManager(
            CDtCommonStatusFacade i_commonFacade)
        {
            // The try/finally pair lets LogFunctionEnd run even when the null check below throws,
            // so each start entry in the log for the constructor has a matching end entry.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);

                // Checked before anything is subscribed or created, so a null facade leaves no
                // half-built instance: the ArgumentNullException propagates out of the constructor
                // after the error is logged, and the finally block still writes the end log.
                if (null == i_commonFacade)
                {
                    CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません");
                    throw new ArgumentNullException("i_commonFacade");
                }

                // 設定情報状態通知先を登録
                this.ChangedStateAnnotationSettings += this.settingsStateChangedEventHandler;

                // アノテーション設定情報状態管理オブジェクトを作成しNoneを設定
                Array annotationTypes = Enum.GetValues(typeof(AnnotationTypes));
                // The event subscription made just above is what makes state changes stick:
                // initialize and SetAnnotationSettings invoke ChangedStateAnnotationSettings
                // directly, with no null check, and the subscribed handler is what writes the new
                // state into this dictionary.
                m_annotationSettingsState = new Dictionary<AnnotationTypes, DtAnnotationSettingsState>();
                // Holds the stored settings objects, keyed by the same types as the state
                // dictionary; each value stays null until initialize creates it on first use.
                m_annotationSettings = new Dictionary<AnnotationTypes, CDtAbstractAnnotationSettings>();
                // Enum.GetValues yields every member of AnnotationTypes, so both dictionaries get
                // a key for each defined type. The indexer reads in initialize depend on that,
                // since reading a key that was never added throws KeyNotFoundException instead of
                // returning None.
                foreach (AnnotationTypes type in annotationTypes)
                {
                    // None marks a type whose settings object has not been created yet; initialize
                    // treats any other state as already done and returns early.
                    m_annotationSettingsState[type] = DtAnnotationSettingsState.None;
                    // Assigning through the indexer rather than Add means two enum members sharing
                    // one numeric value overwrite the same entry instead of throwing.
                    m_annotationSettings[type] = null;
                }

                // ユーティリティ登録
                m_utility = i_commonFacade.GetUtility();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// インスタンスの文字列表現を返す
        /// </summary>
        /// <returns>インスタンスの文字列</returns>
        public override string ToString()
        {
            // base.ToString() here is Object.ToString, which returns the full type name, so the
            // result reads "Base:
            // Selnevel.elroVo.Editor.Annotation.Editor.Manager.CDtAnnotationSettingsManager".
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region "Internalメソッド"

        /// <summary>
        /// アノテーション設定状態取得
        /// </summary>
        /// <param name="i_annotationType">アノテーション設定状態管理に指定するアノテーションの種類</param>
        /// <returns>アノテーション設定状態</returns>
        internal DtAnnotationSettingsState GetAnnotationSettingsState(AnnotationTypes i_annotationType)
        {
            // Starts as None so a key absent from the dictionary reports the same state as a type
            // that was never initialized; since the constructor adds every defined value, only a
            // number cast to AnnotationTypes outside the enum takes that path.
            DtAnnotationSettingsState returnValue = DtAnnotationSettingsState.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_annotationType);
                if (m_annotationSettingsState.ContainsKey(i_annotationType))
                {
                    // Reading the state does not call initialize, so a type never passed to
                    // GetAnnotationSettings or SetAnnotationSettings still reports None here.
                    returnValue = m_annotationSettingsState[i_annotationType];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// アノテーション設定取得
        /// </summary>
        /// <param name="i_annotationType">アノテーション設定状態管理に指定するアノテーションの種類</param>
        /// <returns>アノテーション設定</returns>
        internal CDtAbstractAnnotationSettings GetAnnotationSettings(AnnotationTypes i_annotationType)
        {
            // Stays null for a type with no case in the switch below, in which case the caller
            // receives null even though initialize has just run for it.
            CDtAbstractAnnotationSettings returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_annotationType);

                // Must run before the switch: on the first request for a type it creates the
                // stored object and marks it Initialized, so the casts below have something to
                // clone. Later calls see a non-None state and leave the stored object, with any
                // values merged by SetAnnotationSettings, as it is.
                this.initialize(i_annotationType);

                // Each group casts the stored object with as to the class expected for that type
                // and returns what its Clone call gives back, never the dictionary entry itself.
                // If CreateAnnotationSettings produced a different class for a type, the as cast
                // yields null and the Clone call throws NullReferenceException.
                switch (i_annotationType)
                {
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.RectAngle:
                        // All seven shape types are read through CDtShapeAnnotationSettings; the
                        // local keeps the stored object so its RoundOffIllegalSettingValue can be
                        // called after cloning.
                        CDtShapeAnnotationSettings settings = m_annotationSettings[i_annotationType] as CDtShapeAnnotationSettings;
                        returnValue = settings.Clone();
                        if ((AnnotationTypes.Polygon == i_annotationType) ||
                            (AnnotationTypes.RectAngle == i_annotationType) ||
                            (AnnotationTypes.Ellipse == i_annotationType) ||
                            (AnnotationTypes.Ink == i_annotationType))
                        {
                            // Called on the stored object but given the clone's ShapeSettings, so
                            // it acts on the returned copy. Marker, MaskRectAngle and MaskEllipse are
                            // returned without this step.
                            settings.RoundOffIllegalSettingValue(returnValue.ShapeSettings);
                        }
                        break;
                    // Image and ImageStamp are cloned and returned with no round-off step, so
                    // their ShapeSettings come back exactly as the clone holds them.
                    case AnnotationTypes.Image:
                    case AnnotationTypes.ImageStamp:
                        returnValue = (m_annotationSettings[i_annotationType] as CDtImageAnnotationSettings).Clone();
                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        // Line and Polyline are passed through round-off on every request; as with
                        // the shape types, the method is called on the stored lineSettings but is
                        // handed the clone's ShapeSettings.
                        CDtLineAnnotationSettings lineSettings = m_annotationSettings[i_annotationType] as CDtLineAnnotationSettings;

                        returnValue = lineSettings.Clone();
                        lineSettings.RoundOffIllegalSettingValue(returnValue.ShapeSettings);
                        break;
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                        // Text and TextBox share CDtTextAnnotationSettings, yet only TextBox has
                        // its ShapeSettings rounded off; a Text clone is returned without that
                        // step.
                        CDtTextAnnotationSettings textSettings = m_annotationSettings[i_annotationType] as CDtTextAnnotationSettings;

                        returnValue = textSettings.Clone();
                        if ((AnnotationTypes.TextBox == i_annotationType))
                        {
                            textSettings.RoundOffIllegalSettingValue(returnValue.ShapeSettings);
                        }
                        break;
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        // StickyNoteM and StickyNoteL also use CDtTextAnnotationSettings but,
                        // unlike Text, are rounded off on each request, the same as TextBox.
                        CDtTextAnnotationSettings textInputSettings = m_annotationSettings[i_annotationType] as CDtTextAnnotationSettings;

                        returnValue = textInputSettings.Clone();
                        textInputSettings.RoundOffIllegalSettingValue(returnValue.ShapeSettings);
                        break;
                    // Both text stamp orientations are cloned through
                    // CDtTextStampAnnotationSettings and returned with no round-off.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        returnValue = (m_annotationSettings[i_annotationType] as CDtTextStampAnnotationSettings).Clone();
                        break;
                    // DateStamp alone is read as CDtStampAnnotationSettings; no round-off is
                    // applied.
                    case AnnotationTypes.DateStamp:
                        returnValue = (m_annotationSettings[i_annotationType] as CDtStampAnnotationSettings).Clone();
                        break;
                    // TextMemo has its own settings class and is rounded off the same way as
                    // lines: the stored object's method is handed the clone's ShapeSettings.
                    case AnnotationTypes.TextMemo:
                        CDtTextMemoAnnotationSettings textMemoSettings = m_annotationSettings[i_annotationType] as CDtTextMemoAnnotationSettings;

                        returnValue = textMemoSettings.Clone();
                        textMemoSettings.RoundOffIllegalSettingValue(returnValue.ShapeSettings);
                        break;
                    // Signature and ESeal are cloned through CDtSignatureAnnotationSettings.
                    // Signature can be read here, but SetAnnotationSettings has no case for it, so
                    // no SetAnnotationSettings call ever changes what a Signature read returns.
                    case AnnotationTypes.Signature:
                    case AnnotationTypes.ESeal:
                        returnValue = (m_annotationSettings[i_annotationType] as CDtSignatureAnnotationSettings).Clone();
                        break;
                    // The four text-markup types share CDtManuscriptTextAnnotationSettings and are
                    // returned without round-off.
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Strikethrough:
                        CDtManuscriptTextAnnotationSettings manuscriptTextSettings = m_annotationSettings[i_annotationType] as CDtManuscriptTextAnnotationSettings;
                        returnValue = manuscriptTextSettings.Clone();
                        break;
                }
            }
            finally
            {
                // Logged in finally, so when a failed cast throws, an end entry is still written,
                // with Return showing whatever had been assigned so far.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// アノテーション設定情報をセットする
        /// </summary>
        /// <param name="i_setSettings">セットするアノテーション設定情報</param>
        /// <exception cref="ArgumentException">i_setSettings.AnnotationTypeが対象外である</exception>
        internal void SetAnnotationSettings(CDtAbstractAnnotationSettings i_setSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_setSettings);

                // A null argument is accepted silently: nothing is initialized, no state changes
                // and no exception is thrown, despite the ArgumentException documented for
                // unsupported types.
                if (null != i_setSettings)
                {
                    // Creates the stored object if this is the first use of the type, so the set*
                    // helpers below receive a non-null target; without it they would see null and
                    // skip the merge entirely.
                    this.initialize(i_setSettings.AnnotationType);

                    // Promotes the state from Initialized to Loaded the first time this method
                    // runs for a type. Example: the first call for Ink makes initialize raise
                    // Initialized, then this line raises Loaded; a second call finds Loaded and
                    // raises nothing. The state changes even if the switch below later throws.
                    if (DtAnnotationSettingsState.Initialized == GetAnnotationSettingsState(i_setSettings.AnnotationType))
                    {
                        this.ChangedStateAnnotationSettings(i_setSettings.AnnotationType, DtAnnotationSettingsState.Loaded);
                    }

                    // All eight as-casts are done up front; each is null when the argument's
                    // runtime class is not that settings class, and each case below reads only the
                    // one that matches its types.
                    CDtTextAnnotationSettings textSettings = i_setSettings as CDtTextAnnotationSettings;
                    CDtTextStampAnnotationSettings textStampSettings = i_setSettings as CDtTextStampAnnotationSettings;
                    CDtStampAnnotationSettings stampSettings = i_setSettings as CDtStampAnnotationSettings;
                    CDtSignatureAnnotationSettings SignatureSettings = i_setSettings as CDtSignatureAnnotationSettings;
                    CDtShapeAnnotationSettings shapeSettings = i_setSettings as CDtShapeAnnotationSettings;
                    CDtLineAnnotationSettings lineSettings = i_setSettings as CDtLineAnnotationSettings;
                    CDtManuscriptTextAnnotationSettings manuscriptTextSettings = i_setSettings as CDtManuscriptTextAnnotationSettings;
                    CDtImageAnnotationSettings imageSettings = i_setSettings as CDtImageAnnotationSettings;
                    // Holds true while the argument fits its type; any case that finds its cast
                    // null sets it to false, which triggers the ArgumentException after the
                    // switch. A type with no case here, such as Signature, leaves it true and
                    // returns without storing anything.
                    bool isException = true;
                    switch (i_setSettings.AnnotationType)
                    {
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.Ink:
                        case AnnotationTypes.Polygon:
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.MaskRectAngle:
                        case AnnotationTypes.MaskEllipse:
                            // Shape types carry no extra fields, so only the common values and the
                            // ShapeSettings are merged into the stored object.
                            if (null != shapeSettings)
                            {
                                setAbstractAnnotationSettings(shapeSettings, m_annotationSettings[i_setSettings.AnnotationType]);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // ImageStamp goes through setImageAnnotationSettings, which copies
                        // ImageSource, SourceFile and StampID even when they are null; its common
                        // merge also skips opacity and transparency for this type.
                        case AnnotationTypes.ImageStamp:
                            if (null != imageSettings)
                            {
                                CDtImageAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtImageAnnotationSettings;
                                setImageAnnotationSettings(imageSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // Image goes through setImageStampAnnotationSettings, which keeps the
                        // stored ImageSource and SourceFile when the new ones are null and also
                        // copies PreviewSize and IsPlacement.
                        case AnnotationTypes.Image:
                            if (null != imageSettings)
                            {
                                CDtImageAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtImageAnnotationSettings;
                                setImageStampAnnotationSettings(imageSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // Lines merge their start and end shapes on top of the common fields and
                        // ShapeSettings.
                        case AnnotationTypes.Line:
                        case AnnotationTypes.Polyline:
                            if (null != lineSettings)
                            {
                                CDtLineAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtLineAnnotationSettings;
                                setLineAnnotationSettings(lineSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // All four text-box-like types are merged by setTextAnnotationSettings
                        // into the shared text settings class.
                        case AnnotationTypes.Text:
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.StickyNoteL:
                            if (null != textSettings)
                            {
                                CDtTextAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtTextAnnotationSettings;
                                setTextAnnotationSettings(textSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // Both text stamp orientations merge through
                        // setTextStampAnnotationSettings, which also resizes the stored block list
                        // to the argument's block count before merging block by block.
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                            if (null != textStampSettings)
                            {
                                CDtTextStampAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtTextStampAnnotationSettings;
                                setTextStampAnnotationSettings(textStampSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // DateStamp takes its first block's text property and text plus the date
                        // details from the argument.
                        case AnnotationTypes.DateStamp:
                            if (null != stampSettings)
                            {
                                CDtStampAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtStampAnnotationSettings;
                                setDateStampAnnotationSettings(stampSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;

                        case AnnotationTypes.TextMemo:
                            // TextMemo is cast here rather than with the up-front casts, but
                            // follows the same rule: null means the argument is of the wrong
                            // class.
                            CDtTextMemoAnnotationSettings settingTextMemo = i_setSettings as CDtTextMemoAnnotationSettings;
                            if (null != settingTextMemo)
                            {
                                CDtTextMemoAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtTextMemoAnnotationSettings;
                                setTextMemoAnnotationSettings(settingTextMemo, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;

                        // ESeal merges the signature fields; the seal data is stored as the result
                        // of its Clone call when the argument has any.
                        case AnnotationTypes.ESeal:
                            if (null != SignatureSettings)
                            {
                                CDtSignatureAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtSignatureAnnotationSettings;
                                setSignatureAnnotationSettings(SignatureSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                        // For the markup types only TextNote also receives popup text fields; the
                        // other three get the common merge only.
                        case AnnotationTypes.TextNote:
                        case AnnotationTypes.Underline:
                        case AnnotationTypes.Strikethrough:
                        case AnnotationTypes.Highlight:
                            if (null != manuscriptTextSettings)
                            {
                                CDtManuscriptTextAnnotationSettings setting = m_annotationSettings[i_setSettings.AnnotationType] as CDtManuscriptTextAnnotationSettings;
                                setManuscriptTextAnnotationSettings(manuscriptTextSettings, setting);
                            }
                            else
                            {
                                isException = false;
                            }

                            break;
                    }

                    // Reached only on a class mismatch. By this point initialize has run and the
                    // state may already be Loaded, so a rejected call still leaves those changes
                    // in place.
                    if (false == isException)
                    {
                        ArgumentException e = new ArgumentException("i_setSettings.AnnotationType");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// アノテーション情報の設定情報に変更を反映する
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="i_propertyType">アノテーションプロパティの種類</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">i_propertyTypeが不正である</exception>
        /// <exception cref="InvalidCastException">変更後の値のキャストに失敗した</exception>
        internal void ReflectAnnotationSettings(
            object i_changedValue,
            DtAnnotationPropertyTypes i_propertyType,
            CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                // キャスト用
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSettingsManager.ReflectAnnotationSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_changedValue, i_propertyType, io_annotationSettings);

                // The three reference-type views are computed once; each is null when the value
                // has another class. Value-type properties are unboxed directly in their cases, so
                // a value of the wrong boxed type throws InvalidCastException, which is logged and
                // rethrown below. Example: a boxed int 12 for FontSize fails the double unbox,
                // while a boxed 12.0 works.
                string stringValue = i_changedValue as string;
                SolidColorBrush colorValue = i_changedValue as SolidColorBrush;
                CDtPropertyUpdateSettingsData updateData = i_changedValue as CDtPropertyUpdateSettingsData;

                // Dispatch is by property type only; the reflect* helper then checks whether the
                // annotation type has that property and throws ArgumentException if not.
                switch (i_propertyType)
                {
                    // フォント名
                    case DtAnnotationPropertyTypes.FontName:
                        // A value that is not a string reaches the helper as null and is written
                        // as the font name without any check.
                        reflectFontNameSettings(stringValue, io_annotationSettings);
                        break;

                    // フォントサイズ
                    case DtAnnotationPropertyTypes.FontSize:
                        // Unboxing a null value to double throws NullReferenceException rather
                        // than InvalidCastException, so that case is not logged by the catch
                        // below.
                        reflectFontSizeSettings((double)i_changedValue, io_annotationSettings);
                        break;

                    // フォント色
                    case DtAnnotationPropertyTypes.FontColor:
                        // A value that is not a SolidColorBrush arrives as null; for the text and
                        // TextMemo types the helper then calls CloneCurrentValue on it, which
                        // throws NullReferenceException.
                        reflectFontColorSettings(colorValue, io_annotationSettings);
                        break;

                    // 太字
                    case DtAnnotationPropertyTypes.IsBold:
                        // IsBold, IsItalic, IsUnderline and IsStrikethrough each expect a boxed
                        // bool and write it to every text property the annotation type holds.
                        reflectFontWeightSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // 斜体
                    case DtAnnotationPropertyTypes.IsItalic:
                        reflectFontStyleSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // 下線
                    case DtAnnotationPropertyTypes.IsUnderline:
                        reflectUnderlineSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // 取消線
                    case DtAnnotationPropertyTypes.IsStrikethrough:
                        reflectStrikethroughSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // テキスト配置
                    case DtAnnotationPropertyTypes.TextAlignment:
                        // The value must be a boxed System.Windows.TextAlignment; the helper
                        // stores it as the single alignment of text-style annotations.
                        reflectTextAlignmentSettings((TextAlignment)i_changedValue, io_annotationSettings);
                        break;

                    // テキスト行送り
                    case DtAnnotationPropertyTypes.LineHeight:
                        reflectLineHeightSettings((double)i_changedValue, io_annotationSettings);
                        break;

                    // 線色
                    case DtAnnotationPropertyTypes.LineColor:
                        // LineColor, FillColor and FontColor all use the colorValue view, and each
                        // helper stores the result of CloneCurrentValue rather than the caller's
                        // brush.
                        reflectLineColorSettings(colorValue, io_annotationSettings);
                        break;

                    // 透過度
                    case DtAnnotationPropertyTypes.ColorTransparent:
                        // Transparency is unboxed as int, so a boxed double fails with
                        // InvalidCastException; the helper writes the value without a range check.
                        reflectTransparencySettings((int)i_changedValue, io_annotationSettings);
                        break;

                    // 基本色
                    case DtAnnotationPropertyTypes.BaseColor:
                        // Base colour accepts any Brush, not just SolidColorBrush; the helper
                        // converts its clones back with as, so a non-solid brush ends up as a null
                        // font colour.
                        reflectBaseColorSettings(i_changedValue as Brush, io_annotationSettings);
                        break;

                    // 塗りつぶし色
                    case DtAnnotationPropertyTypes.FillColor:
                        reflectFillColorSettings(colorValue, io_annotationSettings);
                        break;

                    // 線終端形状
                    case DtAnnotationPropertyTypes.LineEndType:
                        // Start and end shapes both unbox to LineEndTypes and differ only in which
                        // property the helper writes and which types accept it.
                        reflectLineEndTypeSettings((LineEndTypes)i_changedValue, io_annotationSettings);
                        break;

                    // 線始端形状
                    case DtAnnotationPropertyTypes.LineStartType:
                        reflectLineStartTypeSettings((LineEndTypes)i_changedValue, io_annotationSettings);
                        break;

                    // 線幅
                    case DtAnnotationPropertyTypes.LineThickness:
                        reflectLineThicknessSettings((double)i_changedValue, io_annotationSettings);
                        break;

                    // 線種類
                    case DtAnnotationPropertyTypes.LineType:
                        // After setting the line type, the helper rounds off that same object's
                        // ShapeSettings in place.
                        reflectLineTypeSettings((LineTypes)i_changedValue, io_annotationSettings);
                        break;

                    //// 安心入力専用
                    // 時刻情報
                    case DtAnnotationPropertyTypes.DateData:
                        // updateData is null when the value is not a
                        // CDtPropertyUpdateSettingsData; reflectDateSettings reads its
                        // UpdatedSettingsData at once, so a null fails there with
                        // NullReferenceException.
                        reflectDateSettings(updateData, io_annotationSettings);
                        break;

                    //// テキスト付きスタンプ専用
                    // テキスト付きスタンプ設定情報
                    case DtAnnotationPropertyTypes.TextStampSettings:
                        // Text stamp changes arrive wrapped in the same update class; the helper
                        // unwraps UpdatedSettingsData and merges it into the given settings.
                        reflectTextStampDetailSettings(updateData, io_annotationSettings);
                        break;

                    //// ポップアップ安心入力
                    // ポップアップフォント名
                    case DtAnnotationPropertyTypes.PopupFontName:

                    // ポップアップフォントサイズ
                    case DtAnnotationPropertyTypes.PopupFontSize:

                    // ポップアップ太字
                    case DtAnnotationPropertyTypes.IsPopupBold:

                    // ポップアップ斜体
                    case DtAnnotationPropertyTypes.IsPopupItalic:

                    // ポップアップフォント色
                    case DtAnnotationPropertyTypes.PopupFontColor:

                    // ポップアップテキスト行送り
                    case DtAnnotationPropertyTypes.PopupLineHeight:

                    // ポップアップテキスト配置
                    case DtAnnotationPropertyTypes.PopupTextAlignment:
                        // ポップアップテキスト設定
                        reflectPopupSettings(i_changedValue, i_propertyType, io_annotationSettings);
                        // The seven popup cases above pass the raw value and property type on, and
                        // reflectPopupSettings does its own casts. IsPopupUnderline and
                        // IsPopupStrikethrough are not among these cases, so here they reach
                        // default and throw.
                        break;

                    //// 電子署名専用
                    // 電子署名設定
                    case DtAnnotationPropertyTypes.SignatureSettings:
                        // A direct cast: a value of another class throws InvalidCastException,
                        // which the catch logs; a null value passes the cast, the merge helper
                        // skips it, and only the new temp path and image step take effect.
                        this.reflectSignatureSettings((CDtSignatureAnnotationSettings)i_changedValue, io_annotationSettings);
                        break;

                    //// 捺印設定
                    case DtAnnotationPropertyTypes.ImageStampReset:
                        // ImageStampReset skips the annotation-type checks used elsewhere: both
                        // sides are converted with as, and if either is not
                        // CDtImageAnnotationSettings the helper does nothing and no exception is
                        // raised.
                        setImageStampAnnotationSettings(i_changedValue as CDtImageAnnotationSettings, io_annotationSettings as CDtImageAnnotationSettings);
                        break;

                    //// 上記以外
                    default:
                        // Covers every property type without a case here, including the popup
                        // underline and strikethrough values.
                        ArgumentException e = new ArgumentException("i_propertyTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            catch (InvalidCastException e)
            {
                // Only cast failures are logged as exceptions here; throw; rethrows the same
                // exception with its stack trace. ArgumentException and NullReferenceException
                // pass straight through to the finally block.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSettingsManager.ReflectAnnotationSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        #endregion

        #region "Privateメソッド"

        /// <summary>
        /// アノテーション設定情報の初期化を行う
        /// </summary>
        /// <param name="i_type">アノテーションの種類</param>
        private void initialize(AnnotationTypes i_type)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_type);

                // 初期化済みであれば何もしない
                if (DtAnnotationSettingsState.None != m_annotationSettingsState[i_type])
                {
                    // Any state other than None means the object already exists, possibly with
                    // merged values, so it is neither recreated nor reset and no event is raised.
                    return;
                }

                // 初期化
                switch (i_type)
                {
                    // The list matches the types handled by the GetAnnotationSettings switch. An
                    // AnnotationTypes member not listed here gets no object but is still marked
                    // Initialized by the event raised after the switch, so it is never retried.
                    case AnnotationTypes.Text:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.Image:
                    case AnnotationTypes.Signature:
                    case AnnotationTypes.ESeal:
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.TextMemo:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        // The creator decides the concrete class; GetAnnotationSettings and
                        // SetAnnotationSettings later cast the stored object to one class per
                        // type, so the two must agree. After the switch the event is raised with
                        // Initialized and settingsStateChangedEventHandler records it.
                        m_annotationSettings[i_type] = CDtAnnotationDataCreator.CreateAnnotationSettings(i_type);
                        break;
                }

                // 初期化済みに更新
                this.ChangedStateAnnotationSettings(i_type, DtAnnotationSettingsState.Initialized);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// アノテーション設定情報状態更新イベントハンドラ
        /// </summary>
        /// <param name="i_changedAnnotationType">状態変更したアノテーション種類</param>
        /// <param name="i_changedState">変更後のアノテーション設定状態</param>
        private void settingsStateChangedEventHandler(AnnotationTypes i_changedAnnotationType, DtAnnotationSettingsState i_changedState)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_changedAnnotationType, i_changedState);
                // The indexer assignment overwrites the existing entry; this handler is where
                // states change after construction, whether the event comes from initialize or
                // from SetAnnotationSettings.
                m_annotationSettingsState[i_changedAnnotationType] = i_changedState;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(全アノテーション)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setAbstractAnnotationSettings(CDtAbstractAnnotationSettings i_newSettings, CDtAbstractAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                // Either side being null makes the call a no-op; SetAnnotationSettings relies on
                // initialize having created the current object beforehand.
                if (null != i_newSettings && null != io_currentSettings)
                {
                    // 捺印意外
                    if (i_newSettings.AnnotationType != AnnotationTypes.ImageStamp)
                    {
                        // Inside the non-ImageStamp branch a negative opacity means "not given"
                        // and keeps the current value, while zero is copied. Example: a new
                        // ColorOpacity of -1 keeps a stored 80; a new 0 replaces it with 0.
                        // ImageStamp never takes opacity or transparency from here.
                        if (0 <= i_newSettings.ColorOpacity)
                        {
                            io_currentSettings.ColorOpacity = i_newSettings.ColorOpacity;
                        }

                        // Transparency follows the same rule: zero and above are copied, negatives
                        // are ignored.
                        if (0 <= i_newSettings.ColorTransparent)
                        {
                            io_currentSettings.ColorTransparent = i_newSettings.ColorTransparent;
                        }
                    }

                    // Author is copied unconditionally, so a null author in the new settings
                    // replaces the stored one.
                    io_currentSettings.Author = i_newSettings.Author;

                    // Passes the new settings' type so the Ink rule in setShapePropertySettings is
                    // keyed on the incoming object; values are written into the existing
                    // ShapeSettings object rather than replacing it.
                    setShapePropertySettings(i_newSettings.AnnotationType, i_newSettings.ShapeSettings, io_currentSettings.ShapeSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(共通図形プロパティ)
        /// </summary>
        /// <param name="i_annotationType">アノテーション種類</param>
        /// <param name="i_newPropertySettings">変更する図形プロパティ</param>
        /// <param name="io_currentPropertySettings">変更前の図形プロパティ</param>
        private static void setShapePropertySettings(
            AnnotationTypes i_annotationType,
            CDtShapePropertySettings i_newPropertySettings,
            CDtShapePropertySettings io_currentPropertySettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_annotationType,
                    i_newPropertySettings,
                    io_currentPropertySettings);

                // Nothing is merged unless both property objects exist; a settings object whose
                // ShapeSettings is null is left untouched.
                if (null != i_newPropertySettings && null != io_currentPropertySettings)
                {
                    // Brushes are assigned by reference, with null meaning keep the current
                    // colour.
                    if (null != i_newPropertySettings.FillColor)
                    {
                        io_currentPropertySettings.FillColor = i_newPropertySettings.FillColor;
                    }

                    if (null != i_newPropertySettings.LineColor)
                    {
                        io_currentPropertySettings.LineColor = i_newPropertySettings.LineColor;
                    }

                    // Zero is accepted as a thickness; only negative values are skipped.
                    if (0 <= i_newPropertySettings.LineThickness)
                    {
                        io_currentPropertySettings.LineThickness = i_newPropertySettings.LineThickness;
                    }

                    // isSet gates only the line type; fill colour, line colour and thickness above
                    // are merged for every type.
                    bool isSet = true;
                    if (i_annotationType == AnnotationTypes.Ink)
                    {
                        // For Ink the line type is copied only when it equals the application
                        // resource InkBeginData_LineType, so here an Ink line type can only be set
                        // to that value. FindResource throws if the key is absent, and
                        // Application.Current must exist.
                        LineTypes initialType = (LineTypes)System.Windows.Application.Current.FindResource("InkBeginData_LineType");
                        if (i_newPropertySettings.LineType != initialType)
                        {
                            isSet = false;
                        }
                    }

                    if (isSet)
                    {
                        // MultiSelected and Unknown both mean the new settings carry no single
                        // line type, so the stored one is kept.
                        if (!LineTypes.MultiSelected.Equals(i_newPropertySettings.LineType))
                        {
                            if (!LineTypes.Unknown.Equals(i_newPropertySettings.LineType))
                            {
                                io_currentPropertySettings.LineType = i_newPropertySettings.LineType;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentPropertySettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setLineAnnotationSettings(CDtLineAnnotationSettings i_newSettings, CDtLineAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                // Both sides must be non-null, the same precondition as the common merge called
                // first.
                if (null != i_newSettings && null != io_currentSettings)
                {
                    // Common fields and ShapeSettings are merged first; the line-specific shapes
                    // follow.
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // Start and end shapes are copied independently, each skipped when
                    // MultiSelected or Unknown. Example: a real start shape with an end of
                    // MultiSelected changes only the start.
                    if (!LineEndTypes.MultiSelected.Equals(i_newSettings.LineStartType))
                    {
                        if (!LineEndTypes.Unknown.Equals(i_newSettings.LineStartType))
                        {
                            io_currentSettings.LineStartType = i_newSettings.LineStartType;
                        }
                    }

                    if (!LineEndTypes.MultiSelected.Equals(i_newSettings.LineEndType))
                    {
                        if (!LineEndTypes.Unknown.Equals(i_newSettings.LineEndType))
                        {
                            io_currentSettings.LineEndType = i_newSettings.LineEndType;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(テキスト設定アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setTextAnnotationSettings(CDtTextAnnotationSettings i_newSettings, CDtTextAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);
                if (null != i_newSettings && null != io_currentSettings)
                {
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // The text property is replaced by what getTextPropertySettings returns: the
                    // current reference when either side is null, otherwise the Clone result of
                    // the current one with the new values applied.
                    io_currentSettings.TextProperty = getTextPropertySettings(i_newSettings.TextProperty, io_currentSettings.TextProperty);
                    // TextAlignment is compared with null, so it is nullable here; null keeps the
                    // current alignment.
                    if (i_newSettings.TextAlignment != null)
                    {
                        io_currentSettings.TextAlignment = i_newSettings.TextAlignment;
                    }

                    // A negative line height means keep; zero is copied.
                    if (0 <= i_newSettings.TextLineHeight)
                    {
                        io_currentSettings.TextLineHeight = i_newSettings.TextLineHeight;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(テキストメモ2アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setTextMemoAnnotationSettings(CDtTextMemoAnnotationSettings i_newSettings, CDtTextMemoAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    io_currentSettings.TextProperty = getTextPropertySettings(i_newSettings.TextProperty, io_currentSettings.TextProperty);
                    // TextMemo also carries a start shape, filtered like the line types, but has
                    // no end shape to merge.
                    if (!LineEndTypes.MultiSelected.Equals(i_newSettings.LineStartType))
                    {
                        if (!LineEndTypes.Unknown.Equals(i_newSettings.LineStartType))
                        {
                            io_currentSettings.LineStartType = i_newSettings.LineStartType;
                        }
                    }

                    // HasValue plays the same role as the null comparison in
                    // setTextAnnotationSettings: an empty alignment keeps the stored one.
                    if (i_newSettings.TextAlignment.HasValue)
                    {
                        io_currentSettings.TextAlignment = i_newSettings.TextAlignment;
                    }

                    if (0 <= i_newSettings.TextLineHeight)
                    {
                        io_currentSettings.TextLineHeight = i_newSettings.TextLineHeight;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(捺印アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setImageAnnotationSettings(CDtImageAnnotationSettings i_newSettings, CDtImageAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    // The common merge skips opacity and transparency when the incoming type is
                    // ImageStamp, which is the type SetAnnotationSettings sends here.
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // The image fields are copied without null checks, so a null ImageSource or
                    // SourceFile in the argument clears the stored value;
                    // setImageStampAnnotationSettings keeps them instead.
                    io_currentSettings.ImageSource = i_newSettings.ImageSource;
                    io_currentSettings.SourceFile = i_newSettings.SourceFile;
                    io_currentSettings.StampID = i_newSettings.StampID;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(文字入力系アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setManuscriptTextAnnotationSettings(CDtManuscriptTextAnnotationSettings i_newSettings, CDtManuscriptTextAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // Only TextNote has popup text fields merged; Underline, Highlight and
                    // Strikethrough stop after the common merge.
                    if (AnnotationTypes.TextNote == i_newSettings.AnnotationType)
                    {
                        // The popup text property is merged with the same keep rules as normal
                        // text properties.
                        io_currentSettings.PopupTextProperty = getTextPropertySettings(i_newSettings.PopupTextProperty, io_currentSettings.PopupTextProperty);
                        if (i_newSettings.PopupTextAlignment.HasValue)
                        {
                            io_currentSettings.PopupTextAlignment = i_newSettings.PopupTextAlignment;
                        }

                        // A negative popup line height is ignored; zero is accepted.
                        if (0 <= i_newSettings.PopupTextLineHeight)
                        {
                            io_currentSettings.PopupTextLineHeight = i_newSettings.PopupTextLineHeight;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(テキストプロパティ設定)
        /// </summary>
        /// <param name="i_newPropertySettings">変更するテキストプロパティ情報</param>
        /// <param name="i_currentPropertySettings">変更前のテキストプロパティ情報</param>
        private static CDtTextPropertySettings getTextPropertySettings(CDtTextPropertySettings i_newPropertySettings, CDtTextPropertySettings i_currentPropertySettings)
        {
            // Defaults to the current object, so if either argument is null the caller gets the
            // current reference back unchanged, which may itself be null.
            CDtTextPropertySettings returnValue = i_currentPropertySettings;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_newPropertySettings, i_currentPropertySettings);

                if (null != i_newPropertySettings && null != i_currentPropertySettings)
                {
                    // Changes are applied to the object Clone returns, and that object is what the
                    // caller assigns back.
                    returnValue = i_currentPropertySettings.Clone();
                    // A null colour keeps the current one.
                    if (null != i_newPropertySettings.FontColor)
                    {
                        returnValue.FontColor = i_newPropertySettings.FontColor;
                    }

                    // Null or empty font names keep the current one.
                    if (!string.IsNullOrEmpty(i_newPropertySettings.FontName))
                    {
                        returnValue.FontName = i_newPropertySettings.FontName;
                    }

                    // The four style flags have no sentinel and are copied as given. Example:
                    // current bold true with new bold false gives false.
                    returnValue.IsBold = i_newPropertySettings.IsBold;
                    returnValue.IsItalic = i_newPropertySettings.IsItalic;
                    returnValue.IsStrikethrough = i_newPropertySettings.IsStrikethrough;
                    returnValue.IsUnderline = i_newPropertySettings.IsUnderline;

                    // Font size must be strictly positive to be copied, unlike the zero-or-more
                    // rule for thickness and line height. Example: a new 0 keeps a current 10.5; a
                    // new 12 replaces it.
                    if (0 < i_newPropertySettings.FontSize)
                    {
                        returnValue.FontSize = i_newPropertySettings.FontSize;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", returnValue);
            }

            return returnValue;
        }


        /// <summary>
        /// アノテーション設定情報設定(日付スタンプアノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setDateStampAnnotationSettings(CDtStampAnnotationSettings i_newSettings, CDtStampAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_newSettings, io_currentSettings);

                // Block 0 of both lists is indexed without a count check, so both must hold at
                // least one block.
                if (null != i_newSettings && null != io_currentSettings)
                {
                    // アノテーション共通設定
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // ブロック一つ目設定
                    io_currentSettings.BlockSettingList[0].TextProperty = getTextPropertySettings(i_newSettings.BlockSettingList[0].TextProperty, io_currentSettings.BlockSettingList[0].TextProperty);

                    // 安心入力共通設定
                    setDateDetailSettings(i_newSettings.DateData, io_currentSettings.DateData);

                    // 入力文字設定
                    if (null != i_newSettings.BlockSettingList[0].Text)
                    {
                        // A non-null text is copied and the next check turns a null text into an
                        // empty one, so the stored text never keeps its old value.
                        io_currentSettings.BlockSettingList[0].Text = i_newSettings.BlockSettingList[0].Text;
                    }

                    // フォント適応範囲の設定に合わせ、Null参照でもTextは設定する
                    if (null == i_newSettings.BlockSettingList[0].Text)
                    {
                        io_currentSettings.BlockSettingList[0].Text = string.Empty;
                    }

                    // プレビュー可能
                    io_currentSettings.CanPreview = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(日付スタンプ設定)
        /// </summary>
        /// <param name="i_newSettings">変更する日時スタンプ設定情報</param>
        /// <param name="io_currentSettings">変更前の日時スタンプ設定情報</param>
        private static void setDateDetailSettings(CDtDateSettingsData i_newSettings, CDtDateSettingsData io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.setDateDetailSettings", "Argument1 = {0} : Argument2 = {1}", i_newSettings, io_currentSettings);

                // Each field has its own keep rule: null keeps the designators, calendar, date,
                // time and fixed-time flag; null or empty keeps culture and format; the four range
                // limits below are copied as given.
                if (null != i_newSettings && null != io_currentSettings)
                {
                    if (null != i_newSettings.AMDesignator)
                    {
                        io_currentSettings.AMDesignator = i_newSettings.AMDesignator;
                    }

                    if (null != i_newSettings.PMDesignator)
                    {
                        io_currentSettings.PMDesignator = i_newSettings.PMDesignator;
                    }

                    if (null != i_newSettings.Calendar)
                    {
                        // System.Globalization.Calendar.Clone returns a separate calendar, so
                        // later changes to the caller's calendar do not reach the stored one.
                        io_currentSettings.Calendar = (i_newSettings.Calendar.Clone() as Calendar);
                    }

                    if (!string.IsNullOrEmpty(i_newSettings.Culture))
                    {
                        io_currentSettings.Culture = i_newSettings.Culture;
                    }

                    // Date, Time and IsFixedTime are compared with null, so they are nullable;
                    // null keeps the current value.
                    if (i_newSettings.Date != null)
                    {
                        io_currentSettings.Date = i_newSettings.Date;
                    }

                    if (i_newSettings.Time != null)
                    {
                        io_currentSettings.Time = i_newSettings.Time;
                    }

                    if (!string.IsNullOrEmpty(i_newSettings.DateFormat))
                    {
                        io_currentSettings.DateFormat = i_newSettings.DateFormat;
                    }

                    if (i_newSettings.IsFixedTime != null)
                    {
                        io_currentSettings.IsFixedTime = i_newSettings.IsFixedTime;
                    }

                    // The min and max limits, including the calendar-supported ones, are copied
                    // without checks and so follow the new settings on every merge.
                    io_currentSettings.MaxDateTime = i_newSettings.MaxDateTime;

                    io_currentSettings.MinDateTime = i_newSettings.MinDateTime;

                    io_currentSettings.MaxCalendarSupportedDateTime = i_newSettings.MaxCalendarSupportedDateTime;

                    io_currentSettings.MinCalendarSupportedDateTime = i_newSettings.MinCalendarSupportedDateTime;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.setDateDetailSettings", "Result1 = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(テキスト付きスタンプアノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setTextStampAnnotationSettings(CDtTextStampAnnotationSettings i_newSettings, CDtTextStampAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    // After the common merge, DateData is replaced by the Clone result of the new
                    // settings' DateData, which therefore must not be null.
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // 日付情報差し替え
                    io_currentSettings.DateData = i_newSettings.DateData.Clone();

                    // スタンプ設定
                    if (!StampBoxTypes.MultiSelected.Equals(i_newSettings.StampBoxType))
                    {
                        // MultiSelected keeps the current box type; StampID below is copied
                        // unconditionally.
                        io_currentSettings.StampBoxType = i_newSettings.StampBoxType;
                    }

                    io_currentSettings.StampID = i_newSettings.StampID;

                    // NaN is the "not given" marker for the stamp's doubles: padding, box width
                    // and height, round ratio and each block's line spacing.
                    if (!double.IsNaN(i_newSettings.PaddingTopBottom))
                    {
                        io_currentSettings.PaddingTopBottom = i_newSettings.PaddingTopBottom;
                    }

                    if (!double.IsNaN(i_newSettings.PaddingLeftRight))
                    {
                        io_currentSettings.PaddingLeftRight = i_newSettings.PaddingLeftRight;
                    }

                    // Size is a struct, so the current value is read into a local, patched per
                    // axis and written back. Example: current 120 by 40 with new NaN by 60 gives
                    // 120 by 60.
                    Size boxSize = io_currentSettings.BoxSize;
                    if (!double.IsNaN(i_newSettings.BoxSize.Width))
                    {
                        boxSize.Width = i_newSettings.BoxSize.Width;
                    }

                    if (!double.IsNaN(i_newSettings.BoxSize.Height))
                    {
                        boxSize.Height = i_newSettings.BoxSize.Height;
                    }

                    io_currentSettings.BoxSize = boxSize;

                    if (!double.IsNaN(i_newSettings.RoundRatio))
                    {
                        io_currentSettings.RoundRatio = i_newSettings.RoundRatio;
                    }

                    // None keeps the current stamp style.
                    if (!DtStampStyles.None.Equals(i_newSettings.StampType))
                    {
                        io_currentSettings.StampType = i_newSettings.StampType;
                    }

                    // テキスト付きスタンプブロック設定
                    // テキスト書きスタンプのブロック設定の設定方法
                    // 既存設定のブロック数より設定のブロック数が少ない：不足分の設定は削除、ブロックの上書き
                    // 既存設定のブロック数より設定のブロック数が多い：足りない分の設定ブロックをリストに足してからブロックの上書き
                    bool isCurrentSettingOver = false;
                    // settingIndex is the first index visited by the backward loop. Example with 4
                    // current and 2 new blocks: it is 3 and the flag is set, so indexes 3 and 2
                    // are removed, the flag clears when the count reaches 2, and 1 and 0 are
                    // merged. With 1 current and 3 new, two blank blocks are added, settingIndex
                    // is 2 and all three are merged. Equal counts add nothing and merge every
                    // block.
                    int settingIndex = 0;

                    // 既存設定のテキスト付きスタンプ設定のブロック数が設定値より大きい場合
                    if (i_newSettings.BlockSettingList.Count < io_currentSettings.BlockSettingList.Count)
                    {
                        // 最後の設定用に保持
                        settingIndex = io_currentSettings.BlockSettingList.Count - 1;

                        // Set when the stored list is longer, so the loop removes from the end
                        // until the counts match; with an empty new list every stored block is
                        // removed.
                        isCurrentSettingOver = true;
                    }
                    else
                    {
                        // 最後の設定用に保持
                        settingIndex = i_newSettings.BlockSettingList.Count - 1;

                        // 増やしながら調整
                        while (io_currentSettings.BlockSettingList.Count < i_newSettings.BlockSettingList.Count)
                        {
                            // 変更後の設定数が変更前の設定数より大きい場合は足りない要素を補う
                            io_currentSettings.BlockSettingList.Add(new CDtStampBlockSetting());
                        }
                    }

                    // 後ろから設定する
                    for (int i = settingIndex; i >= 0; i--)
                    {
                        // すでに現在の設定を設定済み
                        if (isCurrentSettingOver)
                        {
                            // ブロック削除
                            io_currentSettings.BlockSettingList.RemoveAt(i);

                            // 現在の設定を全ての設定済みの場合。
                            if (io_currentSettings.BlockSettingList.Count == i_newSettings.BlockSettingList.Count)
                            {
                                // Once the counts match, the remaining lower indexes fall through
                                // to the merge below.
                                isCurrentSettingOver = false;
                            }

                            // A removed index has no counterpart in the new list, so the loop
                            // moves on to the next lower one.
                            continue;
                        }

                        // Both indexes are in range here: the stored list was grown to the new
                        // count or trimmed down to it before i reaches this point.
                        CDtStampBlockSetting current = io_currentSettings.BlockSettingList[i];
                        CDtStampBlockSetting selected = i_newSettings.BlockSettingList[i];

                        // ブロック一つ目設定
                        current.TextProperty = getTextPropertySettings(selected.TextProperty, current.TextProperty);

                        // MultiSelected keeps the block's current alignment; the same keep rule
                        // applies below to a null IsUse, a None block type, a null text and a NaN
                        // line spacing. A freshly added block keeps its constructor values for any
                        // field the new block leaves unset.
                        if (DtTextStampAlignment.MultiSelected != selected.TextAlignment)
                        {
                            current.TextAlignment = selected.TextAlignment;
                        }

                        if (selected.IsUse != null)
                        {
                            current.IsUse = selected.IsUse;
                        }

                        if (DtBlockType.None != selected.BlockType)
                        {
                            current.BlockType = selected.BlockType;
                        }

                        // Unlike the date stamp merge, a null text keeps the block's existing
                        // text.
                        if (null != selected.Text)
                        {
                            current.Text = selected.Text;
                        }

                        if (!double.IsNaN(selected.LineSpacing))
                        {
                            current.LineSpacing = selected.LineSpacing;
                        }
                    }

                    // 捺印位置情報を指定する
                    io_currentSettings.IsPlacement = i_newSettings.IsPlacement;

                    // プレビュー可能
                    io_currentSettings.CanPreview = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(Gif捺印)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setImageStampAnnotationSettings(CDtImageAnnotationSettings i_newSettings, CDtImageAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    // Used for Image by SetAnnotationSettings and for ImageStampReset by
                    // ReflectAnnotationSettings; both paths first merge the common fields.
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // A null image source or source file keeps the current one, unlike
                    // setImageAnnotationSettings.
                    if (null != i_newSettings.ImageSource)
                    {
                        io_currentSettings.ImageSource = i_newSettings.ImageSource;
                    }

                    if (null != i_newSettings.SourceFile)
                    {
                        io_currentSettings.SourceFile = i_newSettings.SourceFile;
                    }

                    // StampID, PreviewSize and IsPlacement are copied as given.
                    io_currentSettings.StampID = i_newSettings.StampID;

                    // プレビュー初期値
                    io_currentSettings.PreviewSize = i_newSettings.PreviewSize;

                    // 捺印位置情報を指定する
                    io_currentSettings.IsPlacement = i_newSettings.IsPlacement;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(電子署名アノテーション関連)
        /// </summary>
        /// <param name="i_newSettings">変更するアノテーション設定情報</param>
        /// <param name="io_currentSettings">変更前のアノテーション設定情報</param>
        private static void setSignatureAnnotationSettings(CDtSignatureAnnotationSettings i_newSettings, CDtSignatureAnnotationSettings io_currentSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_newSettings, io_currentSettings);

                if (null != i_newSettings && null != io_currentSettings)
                {
                    setAbstractAnnotationSettings(i_newSettings, io_currentSettings);

                    // BaseSizeForFixed, the image path and IsWarrant are copied as given; only
                    // ESealData has a null guard.
                    io_currentSettings.BaseSizeForFixed = i_newSettings.BaseSizeForFixed;

                    if (null != i_newSettings.ESealData)
                    {
                        // Stores the Clone result converted with as, so a Clone that returned
                        // another class would store null.
                        io_currentSettings.ESealData = i_newSettings.ESealData.Clone() as CDtESealData;
                    }

                    io_currentSettings.ESealDataImagePath = i_newSettings.ESealDataImagePath;
                    io_currentSettings.IsWarrant = i_newSettings.IsWarrant;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_currentSettings);
            }
        }

        /// <summary>
        /// 電子署名アノテーション設定情報に設定するアノテーション設定情報の内容を反映
        /// </summary>
        /// <param name="io_signatureSettings">反映する設定情報</param>
        /// <param name="i_callerMethod">呼び出し元メソッド</param>
        private static void reflectSignatureImage(CDtSignatureAnnotationSettings io_signatureSettings, MethodBase i_callerMethod)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectSignatureImage", "Argument1 = {0} : Argument2 = {1}", io_signatureSettings, i_callerMethod);

                // ESealData must not be null here. The date is written to sealData, the Clone
                // result, which is the object passed to MakeSignatureLogoImage.
                CDtESealData sealData = io_signatureSettings.ESealData.Clone() as CDtESealData;

                // 電子署名の日付情報を現在の値に更新
                if ((null != sealData.DateData) &&
                    sealData.DateData.IsFixedTime.HasValue)
                {
                    // Only a seal whose IsFixedTime is explicitly false gets the current time;
                    // null or true keeps the stored date and time. Date and Time receive the same
                    // DateTime.Now reading.
                    if (!sealData.DateData.IsFixedTime.Value)
                    {
                        DateTime now = System.DateTime.Now;
                        sealData.DateData.Date = now;
                        sealData.DateData.Time = now;
                    }
                }

                // For seal types other than ImageESeal the logo image is written to
                // ESealDataImagePath, which both callers set to a fresh temp path just before. For
                // ImageESeal the path is replaced by the seal data's ImageSource instead.
                if (sealData.ESealType != ESealTypes.ImageESeal)
                {
                    // キャンセルコードビットマップの作成・保存(一時ファイル)
                    CDtSignatureLogoCreator.MakeSignatureLogoImage(io_signatureSettings.ESealDataImagePath, sealData, i_callerMethod);
                }
                else
                {
                    // reflectDateSettings sets ESealData.ImageSource to the new temp path before
                    // calling here; reflectSignatureSettings does not.
                    io_signatureSettings.ESealDataImagePath = sealData.ImageSource;
                }

                // イメージデータの取得可能かのチェック
                if (null != CDtImageDataUtility.GetESealImageSource(io_signatureSettings.ESealDataImagePath, "WANO601"))
                {
                    // The display size is refreshed only when GetESealImageSource returns an image
                    // for the path and the stored seal is not a Document seal; otherwise
                    // BaseSizeForFixed keeps its previous value.
                    if (io_signatureSettings.ESealData.ESeal != ESeals.Document)
                    {
                        // イメージ参照のために、表示サイズをセットする。
                        io_signatureSettings.BaseSizeForFixed = CDtAnnotationUIUtility.GetImageSize(io_signatureSettings.ESealDataImagePath);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectSignatureImage", "Result1 = {0}", io_signatureSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(安心入力系アノテーション関連)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        private void reflectDateSettings(CDtPropertyUpdateSettingsData i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectDateSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);
                // A null or non-date UpdatedSettingsData yields null, and setDateDetailSettings
                // then changes nothing; the texts below are still regenerated from the existing
                // date data.
                CDtDateSettingsData updatedData = i_changedValue.UpdatedSettingsData as CDtDateSettingsData;
                switch (io_annotationSettings.AnnotationType)
                {
                    // DateStamp shows the date in block 0 only; its text is rebuilt from the
                    // merged DateData, guarded against an empty block list.
                    case AnnotationTypes.DateStamp:
                        {
                            CDtStampAnnotationSettings annotationSettings = io_annotationSettings as CDtStampAnnotationSettings;

                            setDateDetailSettings(updatedData, annotationSettings.DateData);
                            if (0 < annotationSettings.BlockSettingList.Count)
                            {
                                annotationSettings.BlockSettingList[0].Text = annotationSettings.DateData.GetDateString();
                            }
                        }

                        break;
                    // Text stamps can hold several blocks, and only those of type Date get the new
                    // date string. BoxSize is then reset to new Size(), which is 0 by 0 rather
                    // than Size.Empty.
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtTextStampAnnotationSettings annotationSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                            setDateDetailSettings(updatedData, annotationSettings.DateData);
                            foreach (CDtStampBlockSetting blockSetting in annotationSettings.BlockSettingList)
                            {
                                if (DtBlockType.Date == blockSetting.BlockType)
                                {
                                    blockSetting.Text = annotationSettings.DateData.GetDateString();
                                }
                            }

                            annotationSettings.BoxSize = new Size();
                        }

                        break;
                    // ESeal dates live in ESealData.DateData. A new file name is built for each
                    // change from the folder m_utility returns for "Annotation", the current tick
                    // count formatted with the invariant culture, and a .tiff extension, so the
                    // logo goes to a new file rather than the previous one.
                    case AnnotationTypes.ESeal:
                        {
                            CDtSignatureAnnotationSettings annotationSettings = io_annotationSettings as CDtSignatureAnnotationSettings;
                            setDateDetailSettings(updatedData, annotationSettings.ESealData.DateData);

                            annotationSettings.ESealDataImagePath = System.IO.Path.Combine(m_utility.GetLocalTempPathEveryWindowAndCreateFolder("Annotation"), DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)) + ".tiff";
                            // The seal data's ImageSource is pointed at the same new path before
                            // reflectSignatureImage runs.
                            annotationSettings.ESealData.ImageSource = annotationSettings.ESealDataImagePath;
                            reflectSignatureImage(annotationSettings, MethodBase.GetCurrentMethod());
                        }

                        break;
                    // Date changes are accepted only for DateStamp, the two text stamps and ESeal;
                    // any other type throws.
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectDateSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(スタンプ系アノテーション関連)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが不正</exception>
        private static void reflectTextStampDetailSettings(CDtPropertyUpdateSettingsData i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectTextStampDetailSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Both arguments go through as; if UpdatedSettingsData is not a
                // CDtTextStampAnnotationSettings the merge helper sees null and nothing changes,
                // with no exception. A null update wrapper throws NullReferenceException here.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            setTextStampAnnotationSettings(
                                i_changedValue.UpdatedSettingsData as CDtTextStampAnnotationSettings,
                                io_annotationSettings as CDtTextStampAnnotationSettings);
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectTextStampDetailSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報の設定(電子署名アノテーション関連)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        private void reflectSignatureSettings(CDtSignatureAnnotationSettings i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectSignatureSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);
                // Only ESeal accepts a signature change; Signature and every other type throw.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.ESeal:
                        {
                            CDtSignatureAnnotationSettings annotationSettings = io_annotationSettings as CDtSignatureAnnotationSettings;
                            // Merges first so the seal data used to draw the image is the new one;
                            // a new temp .tiff path is then built as in reflectDateSettings, but
                            // ESealData.ImageSource is not set to it here.
                            setSignatureAnnotationSettings(i_changedValue, annotationSettings);
                            annotationSettings.ESealDataImagePath = System.IO.Path.Combine(m_utility.GetLocalTempPathEveryWindowAndCreateFolder("Annotation"), DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)) + ".tiff";
                            reflectSignatureImage(annotationSettings, MethodBase.GetCurrentMethod());
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectSignatureSettings", "Result1 = {0}", io_annotationSettings);
            }
        }


        /// <summary>
        /// ポップアップ設定にプロパティ値を反映する
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="i_propertyType">アノテーションプロパティの種類</param>
        /// <param name="io_annotationSettings">反映対象のアノテーション設定情報</param>
        private static void reflectPopupSettings(
            object i_changedValue,
            DtAnnotationPropertyTypes i_propertyType,
            CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_changedValue, i_propertyType, io_annotationSettings);
                // No default branch: a property type outside this list is ignored here, and the
                // popup underline and strikethrough values never arrive from
                // ReflectAnnotationSettings because it throws for them.
                switch (i_propertyType)
                {
                    // ポップアップフォント名
                    case DtAnnotationPropertyTypes.PopupFontName:
                        reflectPopupFontNameSettings(i_changedValue as string, io_annotationSettings);
                        break;

                    // ポップアップフォントサイズ
                    case DtAnnotationPropertyTypes.PopupFontSize:
                        reflectPopupFontSizeSettings((double)i_changedValue, io_annotationSettings);
                        break;

                    // ポップアップ太字
                    case DtAnnotationPropertyTypes.IsPopupBold:
                        reflectPopupFontWeightSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // ポップアップ斜体
                    case DtAnnotationPropertyTypes.IsPopupItalic:
                        reflectPopupFontStyleSettings((bool)i_changedValue, io_annotationSettings);
                        break;

                    // ポップアップ下線
                    case DtAnnotationPropertyTypes.IsPopupUnderline:
                        // Popup underline and strikethrough are accepted but not stored.
                        break;

                    // ポップアップ取消線
                    case DtAnnotationPropertyTypes.IsPopupStrikethrough:
                        break;

                    // ポップアップフォント色
                    case DtAnnotationPropertyTypes.PopupFontColor:
                        // A value that is not a SolidColorBrush arrives as null and is stored as
                        // the popup font colour.
                        reflectPopupFontColorSettings(i_changedValue as SolidColorBrush, io_annotationSettings);
                        break;

                    // ポップアップテキスト配置
                    case DtAnnotationPropertyTypes.PopupTextAlignment:
                        reflectPopupTextAlignmentSettings((TextAlignment)i_changedValue, io_annotationSettings);
                        break;

                    // ポップアップテキスト行送り
                    case DtAnnotationPropertyTypes.PopupLineHeight:
                        reflectPopupLineHeightSettings((double)i_changedValue, io_annotationSettings);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(フォント名変更)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFontNameSettings(string i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectFontNameSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Text, TextBox and the sticky notes hold one TextProperty, TextMemo has its own
                // class, and stamps carry one TextProperty per block; any other type throws.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            // Written straight into the existing TextProperty without the null or
                            // empty check used in getTextPropertySettings; TextProperty itself
                            // must not be null.
                            settings.TextProperty.FontName = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.FontName = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            // The text stamp types are also read through
                            // CDtStampAnnotationSettings here, so this relies on their settings
                            // objects being of that class too.
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                // Blocks without a TextProperty are skipped rather than given one.
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.FontName = i_changedValue; 
                                }
                            }
                        }

                        // Only a CDtTextStampAnnotationSettings gets its BoxSize reset to 0 by 0
                        // after the change; for other objects the as cast gives null and the size
                        // is left alone.
                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectFontNameSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(フォントサイズ変更)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFontSizeSettings(double i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectFontSizeSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            // Any double is written, zero or negative included, unlike the
                            // strictly positive rule in getTextPropertySettings.
                            settings.TextProperty.FontSize = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.FontSize = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            // Each block with a TextProperty gets the same size, so blocks lose
                            // any individual sizes they had.
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.FontSize = i_changedValue;
                                }
                            }
                        }

                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            // Same 0 by 0 BoxSize reset for text stamps as after a font name
                            // change.
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectFontSizeSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(フォント太字設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFontWeightSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectFontWeightSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Same type groups and block handling as the font name and size helpers; only
                // IsBold changes.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextProperty.IsBold = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.IsBold = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.IsBold = i_changedValue;
                                }
                            }
                        }

                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectFontWeightSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(フォントスタイル設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFontStyleSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectFontStyleSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Italic follows the same pattern, with the BoxSize reset for text stamps.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextProperty.IsItalic = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.IsItalic = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.IsItalic = i_changedValue;
                                }
                            }
                        }

                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectFontStyleSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(下線設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectUnderlineSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectUnderlineSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Underline follows the same pattern: one TextProperty for text types, every block
                // with a TextProperty for stamps, then the text stamp BoxSize reset.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextProperty.IsUnderline = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.IsUnderline = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.IsUnderline = i_changedValue;
                                }
                            }
                        }

                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectUnderlineSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(取り消し線設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectStrikethroughSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectStrikethroughSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Strikethrough follows the same pattern as underline, including the BoxSize reset
                // for text stamps.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextProperty.IsStrikethrough = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.IsStrikethrough = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    setting.TextProperty.IsStrikethrough = i_changedValue;
                                }
                            }
                        }

                        CDtTextStampAnnotationSettings stampSettings = io_annotationSettings as CDtTextStampAnnotationSettings;
                        if (null != stampSettings)
                        {
                            stampSettings.BoxSize = new Size();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectStrikethroughSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(フォント色設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFontColorSettings(SolidColorBrush i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectFontColorSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // DateStamp is not accepted here and throws; its colour changes through the base
                // colour path. Text stamps are handled, but unlike the other font helpers their
                // BoxSize is not reset.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            // CloneCurrentValue gives the target its own brush, so later changes
                            // to the caller's brush do not alter the stored colour; a null brush
                            // throws NullReferenceException here.
                            settings.TextProperty.FontColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextProperty.FontColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            foreach (CDtStampBlockSetting setting in settings.BlockSettingList)
                            {
                                if (null != setting.TextProperty)
                                {
                                    // Each block receives a separate clone rather than sharing one
                                    // brush.
                                    setting.TextProperty.FontColor = i_changedValue.CloneCurrentValue();
                                }
                            }
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectFontColorSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(テキスト配置設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectTextAlignmentSettings(TextAlignment i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectTextAlignmentSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Only the text, sticky note and TextMemo types have a single alignment; stamps
                // keep per-block alignments and throw here.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextAlignment = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextAlignment = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectTextAlignmentSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(行送り設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineHeightSettings(double i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineHeightSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Any double is stored, unlike the merge rule that ignores negative line heights.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.TextLineHeight = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.TextLineHeight = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineHeightSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線幅設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineThicknessSettings(double i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineThicknessSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Marker, MaskRectAngle, MaskEllipse and Text are rejected with an ArgumentException.
                switch (io_annotationSettings.AnnotationType)
                {
                    // Bordered shapes share one case; Line and Polyline, the text boxes and
                    // TextMemo reach the same ShapeSettings.LineThickness through their own
                    // classes. No round-off follows, unlike reflectLineTypeSettings.
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                        {
                            CDtShapeAnnotationSettings settings = io_annotationSettings as CDtShapeAnnotationSettings;
                            settings.ShapeSettings.LineThickness = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.ShapeSettings.LineThickness = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.ShapeSettings.LineThickness = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.ShapeSettings.LineThickness = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineThicknessSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線種類設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineTypeSettings(LineTypes i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineTypeSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Ink is not in this list and throws, so Ink's line type changes only through
                // SetAnnotationSettings under the resource rule there.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.RectAngle:
                        {
                            CDtShapeAnnotationSettings settings = io_annotationSettings as CDtShapeAnnotationSettings;
                            settings.ShapeSettings.LineType = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.ShapeSettings.LineType = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.ShapeSettings.LineType = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.ShapeSettings.LineType = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
                
                // Runs after any accepted case on the same object's ShapeSettings, so the value
                // just written may be adjusted in place; the throw in default skips it.
                io_annotationSettings.RoundOffIllegalSettingValue(io_annotationSettings.ShapeSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineTypeSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線終端形状設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineEndTypeSettings(LineEndTypes i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineEndTypeSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Only Line and Polyline have an end shape.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.LineEndType = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineEndTypeSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線始端形状設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineStartTypeSettings(LineEndTypes i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineStartTypeSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // TextMemo also has a start shape, matching the merge in
                // setTextMemoAnnotationSettings.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.LineStartType = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.LineStartType = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineStartTypeSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(線色設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectLineColorSettings(SolidColorBrush i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineColorSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Shape types including Ink and the masks, lines, text boxes, TextMemo, and the
                // Underline and Highlight markups accept a line colour; TextNote and Strikethrough
                // take fill colour instead.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                    case AnnotationTypes.Ink:
                        {
                            CDtShapeAnnotationSettings settings = io_annotationSettings as CDtShapeAnnotationSettings;
                            settings.ShapeSettings.LineColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.ShapeSettings.LineColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.TextBox:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.ShapeSettings.LineColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.ShapeSettings.LineColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Highlight:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.ShapeSettings.LineColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineColorSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(塗りつぶし色設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectFillColorSettings(SolidColorBrush i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectLineColorSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Ink is not accepted for fill and throws; Line and Polyline do accept it, and
                // among the markups only TextNote and Strikethrough.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.MaskRectAngle:
                    case AnnotationTypes.MaskEllipse:
                        {
                            CDtShapeAnnotationSettings settings = io_annotationSettings as CDtShapeAnnotationSettings;
                            settings.ShapeSettings.FillColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.StickyNoteL:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.ShapeSettings.FillColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.ShapeSettings.FillColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.ShapeSettings.FillColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Strikethrough:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.ShapeSettings.FillColor = i_changedValue.CloneCurrentValue();
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectLineColorSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(基本色設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectBaseColorSettings(Brush i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectBaseColorSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Base colour applies only to DateStamp and the two text stamps.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.DateStamp:
                        // DateStamp changes every block's font colour without a null check on
                        // TextProperty, so each block must have one.
                        foreach (CDtStampBlockSetting setting in (io_annotationSettings as CDtStampAnnotationSettings).BlockSettingList)
                        {
                            setting.TextProperty.FontColor = (i_changedValue.CloneCurrentValue() as SolidColorBrush);
                        }

                        break;

                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        // Text stamps take the brush itself, converted with as, as their border
                        // colour, while each block gets its own clone; a non-solid brush leaves
                        // the border colour null.
                        io_annotationSettings.ShapeSettings.LineColor = (i_changedValue as SolidColorBrush);
                        foreach (CDtStampBlockSetting setting in (io_annotationSettings as CDtTextStampAnnotationSettings).BlockSettingList)
                        {
                            if (null != setting.TextProperty)
                            {
                                setting.TextProperty.FontColor = (i_changedValue.CloneCurrentValue() as SolidColorBrush);
                            }
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectBaseColorSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(透過度設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectTransparencySettings(int i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectTransparencySettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Written without a range check. Types not in the list, such as the masks, sticky
                // notes, Signature and ESeal, throw ArgumentException.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        {
                            CDtTextStampAnnotationSettings settings = io_annotationSettings as CDtTextStampAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Strikethrough:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                        {
                            CDtTextAnnotationSettings settings = io_annotationSettings as CDtTextAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.DateStamp:
                        {
                            CDtStampAnnotationSettings settings = io_annotationSettings as CDtStampAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Image:
                    case AnnotationTypes.ImageStamp:
                        {
                            CDtImageAnnotationSettings settings = io_annotationSettings as CDtImageAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                        {
                            CDtShapeAnnotationSettings settings = io_annotationSettings as CDtShapeAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        {
                            CDtLineAnnotationSettings settings = io_annotationSettings as CDtLineAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    case AnnotationTypes.TextMemo:
                        {
                            CDtTextMemoAnnotationSettings settings = io_annotationSettings as CDtTextMemoAnnotationSettings;
                            settings.ColorTransparent = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectTransparencySettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップフォント名変更)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupFontNameSettings(string i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupFontNameSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                // Only TextNote has popup text; each popup helper throws for other types.
                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            // PopupTextProperty must already exist; the name is written without
                            // the null or empty check of the merge path.
                            settings.PopupTextProperty.FontName = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupFontNameSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップフォントサイズ変更)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupFontSizeSettings(double i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupFontSizeSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.PopupTextProperty.FontSize = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupFontSizeSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップフォント太字設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupFontWeightSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupFontWeightSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.PopupTextProperty.IsBold = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupFontWeightSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップフォントスタイル設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupFontStyleSettings(bool i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupFontStyleSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.PopupTextProperty.IsItalic = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupFontStyleSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップフォント色設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupFontColorSettings(SolidColorBrush i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupFontColorSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            // The brush is stored as given, without the CloneCurrentValue used for
                            // normal font colours.
                            settings.PopupTextProperty.FontColor = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupFontColorSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップテキスト配置設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupTextAlignmentSettings(TextAlignment i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupTextAlignmentSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            settings.PopupTextAlignment = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupTextAlignmentSettings", "Result1 = {0}", io_annotationSettings);
            }
        }

        /// <summary>
        /// アノテーション設定情報設定(ポップアップ行送り設定)
        /// </summary>
        /// <param name="i_changedValue">変更後の値</param>
        /// <param name="io_annotationSettings">アノテーション設定情報</param>
        /// <exception cref="ArgumentException">io_annotationSettings.AnnotationTypeが対象外である</exception>
        private static void reflectPopupLineHeightSettings(double i_changedValue, CDtAbstractAnnotationSettings io_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationSettingsManager.reflectPopupLineHeightSettings", "Argument1 = {0} : Argument2 = {1}", i_changedValue, io_annotationSettings);

                switch (io_annotationSettings.AnnotationType)
                {
                    case AnnotationTypes.TextNote:
                        {
                            CDtManuscriptTextAnnotationSettings settings = io_annotationSettings as CDtManuscriptTextAnnotationSettings;
                            // Any double is stored as the popup line height, negatives included.
                            settings.PopupTextLineHeight = i_changedValue;
                        }

                        break;
                    default:
                        ArgumentException e = new ArgumentException("io_annotationSettings.AnnotationTypeが不正です");
                        CDtDefines.LOGGER.LogError("{0}", e.Message);
                        throw e;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationSettingsManager.reflectPopupLineHeightSettings", "Result1 = {0}", io_annotationSettings);
            }
        }
        #endregion

        #endregion

        #region "インナークラス"

        /// <summary>
        /// 状態更新通知イベントハンドラデリゲート
        /// </summary>
        /// <param name="i_changedAnnotationType">状態変更したアノテーション種類</param>
        /// <param name="i_changedState">変更後のアノテーション設定状態</param>
        internal delegate void ChangedStateSettingsEventHandler(AnnotationTypes i_changedAnnotationType, DtAnnotationSettingsState i_changedState);
        #endregion
    }
}
