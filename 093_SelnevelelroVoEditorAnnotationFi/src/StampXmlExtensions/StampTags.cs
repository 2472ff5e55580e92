namespace Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions
{
    /// <summary>
    /// スタンプXMLのルートレベル要素名。<br/>
    /// The element names the stamp node helpers (CDtStampNodeExtensions) accept as their context
    /// node: the Stamp element itself and the shape and font elements beneath it.
    /// </summary>
    public enum RootTags
    {
        /// <summary>スタンプ要素 (elroVoStamp の子)</summary>
        Stamp,

        /// <summary>枠情報要素 (Stamp/ShapeData)</summary>
        ShapeData,

        /// <summary>フォント情報要素 (Stamp/BlockDataList/BlockData/FontData)</summary>
        FontData,
    }

    /// <summary>
    /// スタンプ要素の属性名。<br/>
    /// The attributes of a Stamp element (the DTD declares StampId as its ID).
    /// </summary>
    public enum StampAttributes
    {
        /// <summary>スタンプID</summary>
        StampId,

        /// <summary>スタンプ種別 (<see cref="Selnevel.elroVo.Editor.Annotation.FileControl.Stamps"/>)</summary>
        Stamps,

        /// <summary>表示の有無</summary>
        IsVisible,
    }

    /// <summary>
    /// スタンプ要素の子要素名。<br/>
    /// The child element names of the stamp file (UserStamp.xml, DefaultStamp.xml,
    /// StampImpression.xml), each written and read through its member name. The last group holds
    /// the tags of the 3.x stamps that the upgrade (131) writes when it converts old e-seals.
    /// </summary>
    public enum StampTags
    {
        /// <summary>スタンプ形式</summary>
        StampType,

        /// <summary>名称</summary>
        Name,

        /// <summary>画像ファイル</summary>
        ImageSource,

        /// <summary>不透明度 (透過率%)</summary>
        Opacity,

        /// <summary>文字方向</summary>
        TextOrientation,

        /// <summary>ブロック一覧</summary>
        BlockDataList,

        /// <summary>ブロック</summary>
        BlockData,

        /// <summary>ブロックの配置</summary>
        Align,

        /// <summary>ブロックの使用有無</summary>
        IsUse,

        /// <summary>ブロック種別</summary>
        BlockType,

        /// <summary>ブロックのテキスト</summary>
        Text,

        /// <summary>上段テキスト (3.x)</summary>
        UpperText,

        /// <summary>中段テキスト (3.x)</summary>
        MiddleText,

        /// <summary>下段テキスト (3.x)</summary>
        LowerText,

        /// <summary>フォント情報</summary>
        FontData,

        /// <summary>フォント名</summary>
        FontFamily,

        /// <summary>Win32フォント名</summary>
        Win32FontName,

        /// <summary>フォント幅</summary>
        FontStretch,

        /// <summary>フォントサイズ</summary>
        FontSize,

        /// <summary>文字色</summary>
        Foreground,

        /// <summary>フォントスタイル</summary>
        FontStyle,

        /// <summary>文字装飾</summary>
        TextDecoration,

        /// <summary>行間</summary>
        LineSpacing,

        /// <summary>枠情報</summary>
        ShapeData,

        /// <summary>枠形状</summary>
        Box,

        /// <summary>背景色</summary>
        Background,

        /// <summary>枠幅</summary>
        BoxWidth,

        /// <summary>枠高さ</summary>
        BoxHeight,

        /// <summary>角丸の比率</summary>
        RoundRatio,

        /// <summary>上下余白</summary>
        PaddingTopBottom,

        /// <summary>左右余白</summary>
        PaddingLeftRight,

        /// <summary>日付固定</summary>
        IsFixedTime,

        /// <summary>日付</summary>
        Date,

        /// <summary>時刻</summary>
        Time,

        /// <summary>日付書式</summary>
        DateFormat,

        /// <summary>午前の表記</summary>
        AMDesignator,

        /// <summary>午後の表記</summary>
        PMDesignator,

        /// <summary>暦の名前</summary>
        CalendarName,

        /// <summary>暦の種別</summary>
        CalendarType,

        /// <summary>カルチャ</summary>
        Culture,

        /// <summary>捺印の元スタンプID</summary>
        ImpressionRelianceOn,

        /// <summary>捺印日時</summary>
        ImpressionDate,

        /// <summary>捺印位置X</summary>
        ImpressionX,

        /// <summary>捺印位置Y</summary>
        ImpressionY,

        /// <summary>捺印幅</summary>
        ImpressionWidth,

        /// <summary>捺印高さ</summary>
        ImpressionHeight,

        /// <summary>種別 (3.x)</summary>
        Type,

        /// <summary>括弧 (3.x)</summary>
        WithBracket,

        /// <summary>囲み線 (3.x)</summary>
        WithFrame,

        /// <summary>下線 (3.x)</summary>
        Underline,

        /// <summary>グループ化 (3.x)</summary>
        Group,

        /// <summary>グループ種別 (3.x)</summary>
        GroupType,

        /// <summary>位置X (3.x)</summary>
        X,

        /// <summary>位置Y (3.x)</summary>
        Y,

        /// <summary>幅 (3.x)</summary>
        Width,

        /// <summary>高さ (3.x)</summary>
        Height,

        /// <summary>縦書き (3.x)</summary>
        Vertical,

        /// <summary>文字色 (3.x)</summary>
        TextColor,

        /// <summary>接頭辞 (3.x)</summary>
        Prefix,

        /// <summary>文字フォント (3.x)</summary>
        TextFont,

        /// <summary>接尾辞 (3.x)</summary>
        Suffix,

        /// <summary>回転 (3.x)</summary>
        Rotate,

        /// <summary>保存角度 (3.x)</summary>
        SavedAngle,

        /// <summary>名称前テキスト (3.x)</summary>
        PriorText,

        /// <summary>日付付き (3.x)</summary>
        WithDate,

        /// <summary>日付色 (3.x)</summary>
        DateColor,

        /// <summary>日付フォント (3.x)</summary>
        DateFont,

        /// <summary>日付位置 (3.x)</summary>
        DatePosition,
    }
}
