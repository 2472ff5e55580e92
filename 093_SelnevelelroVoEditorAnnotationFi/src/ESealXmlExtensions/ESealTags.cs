namespace Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions
{
    /// <summary>
    /// 印影XMLのルートレベル要素名。<br/>
    /// The element name the e-seal node helpers (CDtESealNodeExtensions) accept as their context
    /// node.
    /// </summary>
    public enum RootTags
    {
        /// <summary>印影要素 (iWDTESeal の子)</summary>
        ESeal,
    }

    /// <summary>
    /// 印影要素の属性名。<br/>
    /// The attributes of an ESeal element (the DTD declares ESealId as its ID).
    /// </summary>
    public enum ESealAttributes
    {
        /// <summary>印影ID</summary>
        ESealId,

        /// <summary>印影種別 (<see cref="Selnevel.elroVo.Editor.Annotation.FileControl.ESeals"/>)</summary>
        ESeals,

        /// <summary>表示の有無</summary>
        IsVisible,
    }

    /// <summary>
    /// 印影要素の子要素名。<br/>
    /// The child element names of the e-seal file (UserESeal.xml, DefaultESeal.xml,
    /// ESealImpression.xml), each written and read through its member name. The last group holds
    /// the tags of the 3.x e-seals that the upgrade (131) reads when it converts them to stamps.
    /// </summary>
    public enum ESealTags
    {
        /// <summary>印影形式</summary>
        ESealType,

        /// <summary>名称</summary>
        Name,

        /// <summary>画像ファイル</summary>
        ImageSource,

        /// <summary>不透明度 (透過率%)</summary>
        Opacity,

        /// <summary>テキストの有無</summary>
        IsAddText,

        /// <summary>テキスト</summary>
        Text,

        /// <summary>上段テキストの有無</summary>
        IsAddUpperText,

        /// <summary>上段テキスト</summary>
        UpperText,

        /// <summary>日付の有無</summary>
        IsAddDate,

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

        /// <summary>枠形状</summary>
        Box,

        /// <summary>文字装飾</summary>
        TextDecoration,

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

        /// <summary>捺印の元印影ID</summary>
        ImpressionRelianceOn,

        /// <summary>証明付き捺印</summary>
        ImpressionWithWarrant,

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

        /// <summary>捺印に接尾辞を付ける (3.x)</summary>
        ImpressionWithSuffix,

        /// <summary>捺印にユーザー名を付ける (3.x)</summary>
        ImpressionWithUserName,

        /// <summary>捺印のユーザー名の色 (3.x)</summary>
        ImpressionWithUserNameColor,

        /// <summary>捺印のユーザー名のフォント (3.x)</summary>
        ImpressionWithUserNameFont,

        /// <summary>捺印に日付を付ける (3.x)</summary>
        ImpressionWithDate,

        /// <summary>捺印に文書名を付ける (3.x)</summary>
        ImpressionWithDocumentName,

        /// <summary>文書名を先頭ページに固定する (3.x)</summary>
        ImpressionWithDocumentNameFixedFirstPage,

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
        WordColor,

        /// <summary>テキスト表示 (3.x)</summary>
        ShowText,

        /// <summary>接頭辞 (3.x)</summary>
        Prefix,

        /// <summary>文字フォント (3.x)</summary>
        WordFont,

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
