/*
 * Declares the public enums that describe page marks: category, font style, line type, text
 * decoration, alignment, slant, watermark effect, frame, tab layout, bleed marks, EXTRA tag
 * position and opacity, image sizing, arrow heads and header/footer position. Only DtPMCategory
 * and DtPMBleedMarkValid are Flags enums, with single-bit members that combine by OR; the others
 * count up one by one from their first member. Most reuse the numbers of the matching CDtConstants
 * codes, but not all. DtPMFontStyle.Normal is 0 against PM_FONTSTYLE_NORMAL 1, and
 * DtPMAngleType.Free is 1 against PM_TEXT_SLANT_FREE 0, so such values must be mapped rather than
 * cast.
 */
using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    #region PageMark関係のPublicEnum

    /// <summary>PageMarkカテゴリ</summary>
    [FlagsAttribute()]
    public enum DtPMCategory
    {
        /// <summary>ペーパーマーク管理外</summary>
        None = 0,

        /// <summary>透かし</summary>
        WaterMark = 1,

        /// <summary>ヘッダー／フッター</summary>
        HeaderFooter = 2,

        /// <summary>注釈</summary>
        Annotation = 4,

        /// <summary>その他</summary>
        Other = 8,

        /// <summary>
        /// All is written as the literal 15, the OR of WaterMark 1, HeaderFooter 2, Annotation 4
        /// and Other 8, so any new category bit must also be added into this number. These bits are
        /// not the CDtConstants category codes 1, 2, 3 and 9: Annotation is 4 here but 3 there, and
        /// 3 here would mean WaterMark | HeaderFooter.
        /// </summary>
        All = 15,
    }

    /// <summary>フォントスタイル</summary>
    public enum DtPMFontStyle
    {
        /// <summary>標準</summary>
        Normal = 0,

        /// <summary>斜体</summary>
        Italic,

        /// <summary>太字</summary>
        Bold,

        /// <summary>斜体太字</summary>
        BoldItalic,
    }

    /// <summary>線種</summary>
    public enum DtPMLineType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>細い実線</summary>
        SolidFine,

        /// <summary>標準の実線</summary>
        SolidNormal,

        /// <summary>太い実線</summary>
        SolidBold,

        /// <summary>点線</summary>
        Dot,

        /// <summary>破線</summary>
        Dash,

        /// <summary>一点鎖線</summary>
        DashDot,

        /// <summary>二点鎖線</summary>
        DashDotDot,

        /// <summary>トリムマーク</summary>
        CropMark,
    }

    /// <summary>テキストの装飾</summary>
    public enum DtPMDecoration
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>下線</summary>
        Underline,

        /// <summary>取り消し線</summary>
        StrickOut,
    }

    /// <summary>配置</summary>
    public enum DtPMArrange
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>左揃え</summary>
        Left,

        /// <summary>中央揃え</summary>
        Center,

        /// <summary>右揃え</summary>
        Right,
    }

    /// <summary>テキストの傾き指定</summary>
    public enum DtPMAngleType
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>傾きを任意に指定する</summary>
        Free,

        /// <summary>左に傾ける</summary>
        Left,

        /// <summary>右に傾ける</summary>
        Right,
    }

    #endregion

    #region WaterMark

    /// <summary>
    /// 透かし種別定義
    /// </summary>
    public enum DtPMEffect
    {
        /// <summary>透かし指定なし</summary>
        None = 0,

        /// <summary>透かし</summary>
        WaterMark,

        /// <summary>印鑑</summary>
        Stamp,

        /// <summary>
        /// 透過(IWD)
        /// </summary>
        Trans,

        /// <summary>
        /// 反転(IWD)
        /// </summary>
        Inverse
    }

    #endregion

    #region 面付け

    /// <summary>
    /// 面付け枠種別定義
    /// </summary>
    public enum DtPMFrameStyle
    {
        /// <summary>枠指定なし</summary>
        None,

        /// <summary>四角</summary>
        Rect,

        /// <summary>丸</summary>
        Circle,
    }

    /// <summary>タブの配置</summary>
    public enum DtPMTabLayout
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>左上</summary>
        LeftTop,

        /// <summary>左下</summary>
        LeftBottom,

        /// <summary>中央上</summary>
        CenterTop,

        /// <summary>中央下</summary>
        CenterBottom,

        /// <summary>右上</summary>
        RightTop,

        /// <summary>右下</summary>
        RightBottom,

        /// <summary>上</summary>
        Top,

        /// <summary>中央</summary>
        Center,

        /// <summary>下</summary>
        Bottom,

        /// <summary>
        /// 縦書き左上
        /// </summary>
        VerticalLeftTop,

        /// <summary>
        /// 縦書き左下
        /// </summary>
        VerticalLeftDown,

        /// <summary>
        /// 縦書き右上
        /// </summary>
        VerticalRightTop,

        /// <summary>
        /// 縦書き右下
        /// </summary>
        VerticalRightDown
    }

    /// <summary>トンボ出力対象指定</summary>
    public enum DtPMBleedMarkEdgeCornerType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>対角の二隅</summary>
        Single,

        /// <summary>4隅</summary>
        Double,
    }

    /// <summary>内部トンボ種別</summary>
    public enum DtPMBleedMarkInterCornerType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>二重線</summary>
        Double,

        /// <summary>三本線</summary>
        Triple,
    }

    /// <summary>トンボセンター種別</summary>
    public enum DtPMBleedMarkCenterType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>十字線</summary>
        Cross,

        /// <summary>十字線＋丸</summary>
        CrossCircle,
    }

    /// <summary>本折トンボ種別</summary>
    public enum DtPMBleedMarkFoldType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>一本線</summary>
        Single,

        /// <summary>二重線</summary>
        Double,

        /// <summary>十字線</summary>
        Cross,
    }

    /// <summary>天地背、左右きわトンボ出力対象指定</summary>
    [Flags]
    public enum DtPMBleedMarkValid
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>左上</summary>
        LeftTop = 1,

        /// <summary>右上</summary>
        RightTop = 2,

        /// <summary>右下</summary>
        RightBottom = 4,

        /// <summary>左下</summary>
        LeftBottom = 8,

        /// <summary>すべて</summary>
        All = 15,
    }

    #endregion

    #region EXTRAタグ関連
    /// <summary>
    /// 表示位置
    /// </summary>
    public enum DtPMExtraPosition
    {
        /// <summary>
        /// None takes the implicit value 0 and has no counterpart among the PM_EXT_POSITION
        /// constants, which start at 1.
        /// </summary>
        None,
        /// <summary>
        /// From LeftTop the members count up from 1 to 9 in column order: the left column top,
        /// center and bottom, then the center column, then the right column. Each value therefore
        /// equals the PM_EXT_POSITION constant of the same name, and reordering members would break
        /// that match. DtPMTabLayout uses a different order, with LeftTop followed by LeftBottom.
        /// </summary>
        LeftTop,
        LeftCenter,
        LeftBottom,
        /// <summary>
        /// CenterTop (4) opens the middle column, and Center (5) is the middle cell of the
        /// three-by-three grid.
        /// </summary>
        CenterTop,
        Center,
        CenterBottom,
        /// <summary>
        /// RightTop (7) opens the right column, so RightBottom ends the list at 9.
        /// </summary>
        RightTop,
        RightCenter,
        RightBottom
    };

    /// <summary>
    /// 透過指定
    /// </summary>
    public enum DtPMExtraEffect
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>不透過</summary>
        Opaque,

        /// <summary>半透過</summary>
        Transparent,
    };
    #endregion

    /// <summary>画像サイズの指定方法</summary>
    public enum DtPMImageSizeType
    {
        /// <summary>画像サイズ指定なし</summary>
        None = 0,

        /// <summary>実際のサイズ</summary>
        Actual,

        /// <summary>用紙サイズ</summary>
        Paper,

        /// <summary>画像倍率</summary>
        Zoom,

        /// <summary>
        /// 並べて表示(IWD)
        /// </summary>
        Tiling
    };

    /// <summary>矢印種別</summary>
    public enum DtPMArrow { 
        /// <summary>矢印なし</summary>
        None = 0 , 
        
        /// <summary>三角形</summary>
        Triangle, 
        
        /// <summary>直線</summary>
        Line, 
        
        /// <summary>非対称な矢印</summary>
        Sharp, 
        
        /// <summary>四角形</summary>
        Rect, 
        
        /// <summary>丸形</summary>
        Circle 
    };

    #region ヘッダー/フッター

    /// <summary>ヘッダー/フッターの位置指定</summary>
    public enum DtPMHeaderFooterPosition
    {
        /// <summary>位置指定なし</summary>
        None = 0,

        /// <summary>左</summary>
        Left,

        /// <summary>中央</summary>
        Center,

        /// <summary>右</summary>
        Right,
    };
    #endregion
}
