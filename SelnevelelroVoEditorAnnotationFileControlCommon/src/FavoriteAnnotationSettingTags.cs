namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// お気に入り注釈 (FavoriteAnnotation.xml) の注釈データの要素名。<br/>
    /// The element names of a favourite annotation's data, as the annotation settings write them
    /// (ToXml) and CDtFavoriteAnnotationControl reads them.
    /// </summary>
    public enum FavoriteAnnotationSettingTags
    {
        /// <summary>FavoriteAnnotationData 要素</summary>
        FavoriteAnnotationData,

        /// <summary>FavoriteAnnotationID 要素</summary>
        FavoriteAnnotationID,

        /// <summary>FavoriteAnnotationImagePath 要素</summary>
        FavoriteAnnotationImagePath,

        /// <summary>CaretMode 要素</summary>
        CaretMode,

        /// <summary>FavoriteAnnotationChildData 要素</summary>
        FavoriteAnnotationChildData,

        /// <summary>AnnotationType 要素</summary>
        AnnotationType,

        /// <summary>ShapeSettings 要素</summary>
        ShapeSettings,

        /// <summary>X 要素</summary>
        X,

        /// <summary>Y 要素</summary>
        Y,

        /// <summary>Width 要素</summary>
        Width,

        /// <summary>Height 要素</summary>
        Height,

        /// <summary>RotateRatio 要素</summary>
        RotateRatio,

        /// <summary>PopupX 要素</summary>
        PopupX,

        /// <summary>PopupY 要素</summary>
        PopupY,

        /// <summary>PopupWidth 要素</summary>
        PopupWidth,

        /// <summary>PopupHeight 要素</summary>
        PopupHeight,

        /// <summary>TextMemoTextX 要素</summary>
        TextMemoTextX,

        /// <summary>TextMemoTextY 要素</summary>
        TextMemoTextY,

        /// <summary>TextMemoTextWidth 要素</summary>
        TextMemoTextWidth,

        /// <summary>TextMemoTextHeight 要素</summary>
        TextMemoTextHeight,

        /// <summary>TextMemoLineX 要素</summary>
        TextMemoLineX,

        /// <summary>TextMemoLineY 要素</summary>
        TextMemoLineY,

        /// <summary>TextMemoLineWidth 要素</summary>
        TextMemoLineWidth,

        /// <summary>TextMemoLineHeight 要素</summary>
        TextMemoLineHeight,

        /// <summary>LineStartX 要素</summary>
        LineStartX,

        /// <summary>LineStartY 要素</summary>
        LineStartY,

        /// <summary>LineRefractionX 要素</summary>
        LineRefractionX,

        /// <summary>LineRefractionY 要素</summary>
        LineRefractionY,

        /// <summary>LineEndX 要素</summary>
        LineEndX,

        /// <summary>LineEndY 要素</summary>
        LineEndY,

        /// <summary>VerticesPositions 要素</summary>
        VerticesPositions,

        /// <summary>LineColor 要素</summary>
        LineColor,

        /// <summary>FillColor 要素</summary>
        FillColor,

        /// <summary>ColorOpacity 要素</summary>
        ColorOpacity,

        /// <summary>ColorTransparent 要素</summary>
        ColorTransparent,

        /// <summary>LineThickness 要素</summary>
        LineThickness,

        /// <summary>LinePattern 要素</summary>
        LinePattern,

        /// <summary>LineType 要素</summary>
        LineType,

        /// <summary>LineStartType 要素</summary>
        LineStartType,

        /// <summary>LineEndType 要素</summary>
        LineEndType,

        /// <summary>InkType 要素</summary>
        InkType,

        /// <summary>TextParagraph 要素</summary>
        TextParagraph,

        /// <summary>PopupTextParagraph 要素</summary>
        PopupTextParagraph,

        /// <summary>ParagraphList 要素</summary>
        ParagraphList,

        /// <summary>Paragraph 要素</summary>
        Paragraph,

        /// <summary>TextAlignment 要素</summary>
        TextAlignment,

        /// <summary>LineHeight 要素</summary>
        LineHeight,

        /// <summary>RunList 要素</summary>
        RunList,

        /// <summary>Run 要素</summary>
        Run,

        /// <summary>Text 要素</summary>
        Text,

        /// <summary>FontColor 要素</summary>
        FontColor,

        /// <summary>FontName 要素</summary>
        FontName,

        /// <summary>FontSize 要素</summary>
        FontSize,

        /// <summary>IsBold 要素</summary>
        IsBold,

        /// <summary>IsItalic 要素</summary>
        IsItalic,

        /// <summary>IsStrikethrough 要素</summary>
        IsStrikethrough,

        /// <summary>IsUnderline 要素</summary>
        IsUnderline,

        /// <summary>InkStrokeList 要素</summary>
        InkStrokeList,

        /// <summary>InkStroke 要素</summary>
        InkStroke,

        /// <summary>InkPoints 要素</summary>
        InkPoints,

        /// <summary>FileName 要素</summary>
        FileName,

        /// <summary>StampID 要素</summary>
        StampID,

        /// <summary>StampType 要素</summary>
        StampType,

        /// <summary>StampBoxType 要素</summary>
        StampBoxType,

        /// <summary>BoxWidth 要素</summary>
        BoxWidth,

        /// <summary>BoxHeight 要素</summary>
        BoxHeight,

        /// <summary>RoundRatio 要素</summary>
        RoundRatio,

        /// <summary>PaddingTopBottom 要素</summary>
        PaddingTopBottom,

        /// <summary>PaddingLeftRight 要素</summary>
        PaddingLeftRight,

        /// <summary>DateSettingsData 要素</summary>
        DateSettingsData,

        /// <summary>Culture 要素</summary>
        Culture,

        /// <summary>CalendarName 要素</summary>
        CalendarName,

        /// <summary>CalendarType 要素</summary>
        CalendarType,

        /// <summary>DateFormat 要素</summary>
        DateFormat,

        /// <summary>AMDesignator 要素</summary>
        AMDesignator,

        /// <summary>PMDesignator 要素</summary>
        PMDesignator,

        /// <summary>Date 要素</summary>
        Date,

        /// <summary>Time 要素</summary>
        Time,

        /// <summary>IsFixedTime 要素</summary>
        IsFixedTime,

        /// <summary>BlockDataList 要素</summary>
        BlockDataList,

        /// <summary>BlockData 要素</summary>
        BlockData,

        /// <summary>BlockType 要素</summary>
        BlockType,

        /// <summary>TextProperty 要素</summary>
        TextProperty,

        /// <summary>TextStampAlignment 要素</summary>
        TextStampAlignment,

        /// <summary>LineSpacing 要素</summary>
        LineSpacing,
    }
}
