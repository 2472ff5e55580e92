namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 注釈パレット (Annotation.xml の AnnotationPalette) の注釈種別ごとの要素名。<br/>
    /// The element names beneath each annotation type of the settings file's AnnotationPalette.
    /// </summary>
    public enum AnnotationPaletteSettingTags
    {
        /// <summary>Fill 要素</summary>
        Fill,

        /// <summary>Stroke 要素</summary>
        Stroke,

        /// <summary>StrokeThickness 要素</summary>
        StrokeThickness,

        /// <summary>Transparent 要素</summary>
        Transparent,

        /// <summary>Foreground 要素</summary>
        Foreground,

        /// <summary>FontColor 要素</summary>
        FontColor,

        /// <summary>FontFamily 要素</summary>
        FontFamily,

        /// <summary>Win32FontName 要素</summary>
        Win32FontName,

        /// <summary>PtFontSize 要素</summary>
        PtFontSize,

        /// <summary>FontWeight 要素</summary>
        FontWeight,

        /// <summary>FontStyle 要素</summary>
        FontStyle,

        /// <summary>FontStretch 要素</summary>
        FontStretch,

        /// <summary>TextDecorations 要素</summary>
        TextDecorations,

        /// <summary>TextAlignment 要素</summary>
        TextAlignment,

        /// <summary>TextLineHeight 要素</summary>
        TextLineHeight,

        /// <summary>LineType 要素</summary>
        LineType,

        /// <summary>LineStartType 要素</summary>
        LineStartType,

        /// <summary>LineEndType 要素</summary>
        LineEndType,

        /// <summary>LineStrokeThickness 要素</summary>
        LineStrokeThickness,

        /// <summary>DateTimeFormat 要素</summary>
        DateTimeFormat,

        /// <summary>Culture 要素</summary>
        Culture,

        /// <summary>CalendarName 要素</summary>
        CalendarName,

        /// <summary>CalendarType 要素</summary>
        CalendarType,

        /// <summary>AMDesignator 要素</summary>
        AMDesignator,

        /// <summary>PMDesignator 要素</summary>
        PMDesignator,
    }
}
