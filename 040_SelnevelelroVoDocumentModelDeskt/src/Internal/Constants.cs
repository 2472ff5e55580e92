/*
 * Collects the internal page-mark codes as constants of the static class CDtConstants, and
 * declares the DtFileVersionStatus flags. The short constants are per-attribute code lists for
 * mark type and category, font, line, decoration, alignment, arrow, frame, effect, slant, image
 * size, header/footer position, tab layout, EXTRA position and effect, and bleed marks. Most lists
 * carry the same numbers as the like-named members of the public enums. The category codes 1, 2, 3
 * and 9 differ from the enum's flag bits 1, 2, 4 and 8. PM_BLEEDMARK_VALID_ALL is 0, the value of
 * DtPMBleedMarkValid.None. The strings are tab-prefixed macro codes, and PM_COLOR_NONE has all 32
 * bits set.
 */
using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal
{
    /// <summary>
    /// 定数定義
    /// </summary>
    static class CDtConstants
    {
        /// <summary>PageMarkカテゴリ：なし（ペーパーマーク管理外）</summary>
        public const short PMCATEGORY_NONE = 0;

        /// <summary>PageMarkカテゴリ：透かし</summary>
        public const short PMCATEGORY_WATERMARK = 1;

        /// <summary>PageMarkカテゴリ：ヘッダー／フッター</summary>
        public const short PMCATEGORY_HEADERFOOTER = 2;

        /// <summary>PageMarkカテゴリ：注釈</summary>
        public const short PMCATEGORY_ANNOTATION = 3;

        /// <summary>PageMarkカテゴリ：その他</summary>
        public const short PMCATEGORY_OTHER = 9;

        /// <summary>PageMark：タイプ指定なし</summary>
        public const short PM_TYPE_NONE = 0;

        /// <summary>PageMark：透かし（テキスト）</summary>
        public const short PM_TYPE_WATERMARK_TEXT = 10;

        /// <summary>PageMark：透かし（画像）</summary>
        public const short PM_TYPE_WATERMARK_IMAGE = 11;

        /// <summary>PageMark：ヘッダー</summary>
        public const short PM_TYPE_HEADER = 20;

        /// <summary>PageMark：フッター</summary>
        public const short PM_TYPE_FOOTER = 21;

        /// <summary>PageMark：テキスト</summary>
        public const short PM_TYPE_TEXT = 30;

        /// <summary>PageMark：メモ</summary>
        public const short PM_TYPE_MEMO = 31;

        /// <summary>PageMark：蛍光ペン</summary>
        public const short PM_TYPE_MARKER = 32;

        /// <summary>PageMark：直線</summary>
        public const short PM_TYPE_LINE = 33;

        /// <summary>PageMark：四角形</summary>
        public const short PM_TYPE_RECT = 34;

        /// <summary>PageMark：角丸四角形</summary>
        public const short PM_TYPE_ROUNDRECT = 35;

        /// <summary>PageMark：円(楕円)</summary>
        public const short PM_TYPE_CIRCLE = 36;

        /// <summary>PageMark：画像</summary>
        public const short PM_TYPE_IMAGE = 37;

        /// <summary>PageMark：長方形枠以外マスク</summary>
        public const short PM_TYPE_RECTMASK = 38;

        /// <summary>PageMark：楕円枠以外をマスク</summary>
        public const short PM_TYPE_CIRCLEMASK = 39;

        /// <summary>PageMark：タブ文字列</summary>
        public const short PM_TYPE_TAB_STRING = 90;

        /// <summary>PageMark：冊子面付用の罫線</summary>
        public const short PM_TYPE_BORDERLINE = 91;

        /// <summary>PageMark：EXTRAタグ</summary>
        public const short PM_TYPE_EXTRA_TEXT = 92;
        /// <summary>
        /// The tens digit of each type code equals its category code. Types 10 and 11 are
        /// watermarks (PMCATEGORY_WATERMARK 1), 20 and 21 are header and footer (2), 30 to 39 are
        /// annotations (3), and 90 to 96 are other marks (9). For example, 93 / 10 = 9 in integer
        /// division. EXTRA_TEXT, this EXTRA_IMAGE and EXTRA_FILL take the consecutive values 92, 93
        /// and 94, between BORDERLINE 91 and BLEED_MARK 95.
        /// </summary>
        public const short PM_TYPE_EXTRA_IMAGE = 93;
        /// <summary>
        /// EXTRA_FILL closes the run of three EXTRA tag types; like 92 and 93 it falls in the 9x
        /// range, so by the tens-digit grouping it sits with PMCATEGORY_OTHER (9).
        /// </summary>
        public const short PM_TYPE_EXTRA_FILL = 94;

        ///<summary>面付け：トンボ</summary>
        public const short PM_TYPE_BLEED_MARK = 95;

        /// <summary>面付け：面番号</summary>
        public const short PM_TYPE_FACE_OPTION = 96;

        /// <summary>PageMarkのフォント：標準</summary>
        public const short PM_FONTSTYLE_NORMAL = 1;

        /// <summary>PageMarkのフォント：斜体</summary>
        public const short PM_FONTSTYLE_ITALIC = 2;

        /// <summary>PageMarkのフォント：太字</summary>
        public const short PM_FONTSTYLE_BOLD = 3;

        /// <summary>PageMarkのフォント：斜体太字</summary>
        public const short PM_FONTSTYLE_ITALIC_BOLD = 4;

        /// <summary>PageMarkの直線の線種：なし</summary>
        public const short PM_LINETYPE_NONE = 0;

        /// <summary>PageMarkの直線の線種：細い実線</summary>
        public const short PM_LINETYPE_SOLID_FINE = 1;

        /// <summary>PageMarkの直線の線種：標準の実線</summary>
        public const short PM_LINETYPE_SOLID_NORMAL = 2;

        /// <summary>PageMarkの直線の線種：太い実線</summary>
        public const short PM_LINETYPE_SOLID_BOLD = 3;

        /// <summary>PageMarkの直線の線種：点線</summary>
        public const short PM_LINETYPE_DOT = 4;

        /// <summary>PageMarkの直線の線種：破線</summary>
        public const short PM_LINETYPE_DASH = 5;

        /// <summary>PageMarkの直線の線種：一点鎖線</summary>
        public const short PM_LINETYPE_DASHDOT = 6;

        /// <summary>PageMarkの直線の線種：二点鎖線</summary>
        public const short PM_LINETYPE_DASHDOTDOT = 7;

        /// <summary>PageMarkの直線の線種：トリムマーク</summary>
        public const short PM_LINETYPE_CROPMARK = 8;

        /// <summary>PageMarkテキストの装飾：なし</summary>
        public const short PM_DECORATION_NONE = 0;

        /// <summary>PageMarkテキストの装飾：下線</summary>
        public const short PM_DECORATION_UNDERLINE = 1;

        /// <summary>PageMarkテキストの装飾：取り消し線</summary>
        public const short PM_DECORATION_STRICKOUT = 2;

        /// <summary>PageMarkの配置：左揃え</summary>
        public const short PM_ARRANGE_LEFT = 1;

        /// <summary>PageMarkの配置：中央揃え</summary>
        public const short PM_ARRANGE_CENTER = 2;

        /// <summary>PageMarkの配置：右揃え</summary>
        public const short PM_ARRANGE_RIGHT = 3;

        /// <summary>PageMarkの矢印：なし</summary>
        public const short PM_ARROW_NONE = 0;

        /// <summary>PageMarkの矢印：三角形</summary>
        public const short PM_ARROW_TRIANGLE = 1;

        /// <summary>PageMarkの矢印：直線</summary>
        public const short PM_ARROW_LINE = 2;

        /// <summary>PageMarkの矢印：非対称な矢印</summary>
        public const short PM_ARROW_SHARP = 3;

        /// <summary>PageMarkの矢印：四角形</summary>
        public const short PM_ARROW_RECT = 4;

        /// <summary>PageMarkの矢印：丸形</summary>
        public const short PM_ARROW_CIRCLE = 5;

        /// <summary>PageMarkの枠：指定なし </summary>
        public const short PM_FRAMESTYLE_NONE = 0;

        /// <summary>PageMarkの枠：四角 </summary>
        public const short PM_FRAMESTYLE_RECT = 1;

        /// <summary>PageMarkの枠：円 </summary>
        public const short PM_FRAMESTYLE_CIRCLE = 2;

        /// <summary>PageMark：透かし </summary>
        public const short PM_EFFECT_WARTERMARK = 1;

        /// <summary>PageMark：印鑑 </summary>
        public const short PM_EFFECT_STAMP = 2;

        /// <summary>PageMark：テキストの傾き指定：傾きを任意に指定する </summary>
        public const short PM_TEXT_SLANT_FREE = 0;

        /// <summary>PageMark：テキストの傾き指定：左に傾ける</summary>
        public const short PM_TEXT_SLANT_LEFT = 1;

        /// <summary>PageMark：テキストの傾き指定：右に傾ける </summary>
        public const short PM_TEXT_SLANT_RIGHT = 2;

        /// <summary>ｐｍ＿画像サイズ：実際のサイズ </summary>
        public const short PM_IMAGE_SIZE_ACTUAL = 1;

        /// <summary>ｐｍ＿画像サイズ：用紙サイズに合わせる </summary>
        public const short PM_IMAGE_SIZE_PAPER = 2;

        /// <summary>ｐｍ＿画像サイズ：倍率を任意に指定 </summary>
        public const short PM_IMAGE_SIZE_ZOOM = 3;

        /// <summary>ｐｍ＿ヘッダー・フッター位置：左</summary>
        public const short PM_HEADER_FOOTER_POSITION_LEFT = 1;

        /// <summary>ｐｍ＿ヘッダー・フッター位置：中央</summary>
        public const short PM_HEADER_FOOTER_POSITION_CENTER = 2;

        /// <summary>ｐｍ＿ヘッダー・フッター位置：右</summary>
        public const short PM_HEADER_FOOTER_POSITION_RIGHT = 3;


        /// <summary>
        /// Every macro code below is this tab followed by one selector character, so finding a tab
        /// only shows that a macro may be present, and the next character decides which one.
        /// PM_FACE_NUMBER_MACRO uses the same prefix, and a tab placed in ordinary text looks the
        /// same as this prefix.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_CHAR = "\t";         //文字列中にこの文字（ペーパーマーク用マクロ）が含まれているかをチェック

        /// <summary>
        /// The selectors a, p, h, c, n, t and e in this group are all different letters, so
        /// comparing both characters picks exactly one header/footer macro.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_ALL_PAGE = "\ta";    //PageMark：ヘッダーのマクロ：全ページ数
        public const string PM_HEADER_FOOTER_MACRO_PAGE_NUM = "\tp";    //〃写真ページ番号
        public const string PM_HEADER_FOOTER_MACRO_PAGE_HYPHEN = "\th"; //〃写真ページ番号-版単位に０初期化
        public const string PM_HEADER_FOOTER_MACRO_CHAPTER_NUM_PAGE = "\tc";    //〃章番号、章内ページ番号
        /// <summary>
        /// This value, tab plus n, is the same string as PM_FACE_NUMBER_MACRO. The two characters
        /// alone cannot tell a chapter-name macro from a face-number macro, so the kind of page
        /// mark holding the text must settle which meaning applies.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_CHAPTER_NAME_PAGE = "\tn";   //〃章名称、章内ページ番号
        /// <summary>
        /// Tab plus t is the chapter-number form that also carries the chapter id; tab plus c is
        /// the form without it.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_CHAPTER_CHAPTER_NUM_PAGE = "\tt";    //〃章id付き章番号、章内ページ番号
        /// <summary>
        /// Tab plus e gives the chapter name alone, whereas tab plus n pairs the name with the page
        /// number inside the chapter.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_CHAPTER_NAME = "\te";    //〃章名称
        /// <summary>
        /// This is the only macro code whose selector is a bracket rather than a letter.
        /// </summary>
        public const string PM_HEADER_FOOTER_MACRO_USER_SET = "\t[";    //PageMark：ヘッダーのマクロ：ユーザー非表示用の予備領域

        #region 面付けトンボ関連

        /// <summary>タブの配置：左上</summary>
        public const short PM_TAB_LAYOUT_LEFT_TOP = 1;

        /// <summary>タブの配置：左下</summary>
        public const short PM_TAB_LAYOUT_LEFT_BOTTOM = 2;

        /// <summary>タブの配置：中央上</summary>
        public const short PM_TAB_LAYOUT_CENTER_TOP = 3;

        /// <summary>タブの配置：中央下</summary>
        public const short PM_TAB_LAYOUT_CENTER_BOTTOM = 4;

        /// <summary>タブの配置：右上</summary>
        public const short PM_TAB_LAYOUT_RIGHT_TOP = 5;

        /// <summary>タブの配置：右下</summary>
        public const short PM_TAB_LAYOUT_RIGHT_BOTTOM = 6;

        /// <summary>タブの配置：上</summary>
        public const short PM_TAB_LAYOUT_TOP = 7;

        /// <summary>タブの配置：中央</summary>
        public const short PM_TAB_LAYOUT_CENTER = 8;

        /// <summary>タブの配置：下</summary>
        public const short PM_TAB_LAYOUT_BOTTOM = 9;
        #endregion

        #region 新EXTRAタグ

        /// <summary>
        /// The nine positions run in column order, with value = column × 3 + row + 1. Column is 0
        /// for left, 1 for center and 2 for right, and row is 0 for top, 1 for center and 2 for
        /// bottom. For RIGHT_CENTER that gives 2 × 3 + 1 + 1 = 8. The values equal the
        /// DtPMExtraPosition members of the same name, whose None (0) has no constant here. The tab
        /// layout codes above use a different order, so the two lists cannot be swapped for each
        /// other.
        /// </summary>
        public const short PM_EXT_POSITION_LEFT_TOP = 1;          //EXTRA表示位置：左上
        public const short PM_EXT_POSITION_LEFT_CENTER = 2;       //EXTRA表示位置：左中央
        public const short PM_EXT_POSITION_LEFT_BOTTOM = 3;       //EXTRA表示位置：左下
        public const short PM_EXT_POSITION_CENTER_TOP = 4;        //EXTRA表示位置：中央上
        public const short PM_EXT_POSITION_CENTER = 5;            //EXTRA表示位置：中央
        public const short PM_EXT_POSITION_CENTER_BOTTOM = 6;     //EXTRA表示位置：中央下
        public const short PM_EXT_POSITION_RIGHT_TOP = 7;         //EXTRA表示位置：右上
        public const short PM_EXT_POSITION_RIGHT_CENTER = 8;      //EXTRA表示位置：右中央
        public const short PM_EXT_POSITION_RIGHT_BOTTOM = 9;      //EXTRA表示位置：右下

        /// <summary>
        /// OPAQUE 1 and TRANSPARENT 2 equal DtPMExtraEffect.Opaque and Transparent; that enum's
        /// None (0) has no constant here.
        /// </summary>
        public const short PM_EXT_EFFECT_OPAQUE = 1;      //不透過
        public const short PM_EXT_EFFECT_TRANSPARENT = 2; //半透過
        #endregion

        #region 面付け

        #region テンボ関連
        /// <summary>トンボ出力対象指定：なし</summary>
        public const short PM_BLEEDMARK_EDGECORNER_TYPE_NON = 0;

        /// <summary>トンボ出力対象指定：対角の二隅</summary>
        public const short PM_BLEEDMARK_EDGECORNER_TYPE_SINGLE = 1;

        /// <summary>トンボ出力対象指定：4隅</summary>
        public const short PM_BLEEDMARK_EDGECORNER_TYPE_DOUBLE = 2;

        /// <summary>内部トンボ種別：なし</summary>
        public const short PM_BLEEDMARK_INTERCORNER_TYPE_NON = 0;

        /// <summary>内部トンボ種別：二重線</summary>
        public const short PM_BLEEDMARK_INTERCORNER_TYPE_DOUBLE = 1;

        /// <summary>内部トンボ種別：三本線</summary>
        public const short PM_BLEEDMARK_INTERCORNER_TYPE_TRIPLE = 2;

        /// <summary>トンボセンター種別：なし</summary>
        public const short PM_BLEEDMARK_CENTER_TYPE_NON = 0;

        /// <summary>トンボセンター種別：十字線</summary>
        public const short PM_BLEEDMARK_CENTER_TYPE_CROSS = 1;

        /// <summary>トンボセンター種別：十字線＋丸</summary>
        public const short PM_BLEEDMARK_CENTER_TYPE_CROSS_CIRCLE = 2;

        /// <summary>本折トンボ：なし</summary>
        public const short PM_BLEEDMARK_FOLD_TYPE_NON = 0;

        /// <summary>本折トンボ：一本線</summary>
        public const short PM_BLEEDMARK_FOLD_TYPE_SINGLE = 1;

        /// <summary>本折トンボ：二重線</summary>
        public const short PM_BLEEDMARK_FOLD_TYPE_DOUBLE = 2;

        /// <summary>本折トンボ：十字線</summary>
        public const short PM_BLEEDMARK_FOLD_TYPE_CROSS = 3;

        /// <summary>天地背、左右きわトンボ出力対象指定すべて</summary>
        public const short PM_BLEEDMARK_VALID_ALL = 0;

        /// <summary>天地背、左右きわトンボ出力対象指定：左上</summary>
        public const short PM_BLEEDMARK_VALID_LEFT_TOP = 0x0001;

        /// <summary>天地背、左右きわトンボ出力対象指定：右上</summary>
        public const short PM_BLEEDMARK_VALID_RIGHT_TOP = 0x0002;

        /// <summary>天地背、左右きわトンボ出力対象指定：右下</summary>
        public const short PM_BLEEDMARK_VALID_RIGHT_BOTTOM = 0x0004;

        /// <summary>天地背、左右きわトンボ出力対象指定：左下</summary>
        public const short PM_BLEEDMARK_VALID_LEFT_BOTTOM = 0x0008;
        #endregion

        /// <summary>ｐｍ＿面付け：面番号情報：マクロ</summary>
        public const string PM_FACE_NUMBER_MACRO = "\tn";

        #endregion

        #region その他定数

        #region 色

        /// <summary>描画色：なし</summary>
        public const uint PM_COLOR_NONE = 0xFFFFFFFF;
        #endregion

        #endregion
    }
    #region PDF印刷モジュールのPublicEnum

    /// <summary>ファイルバージョン関係クラス</summary>
    [Flags]
    enum DtFileVersionStatus
    {
        /// <summary>
        /// The flag members are the hexadecimal values 0x1, 0x10 and 0x100, which are 1, 16 and
        /// 256, so each has its own bit and they can be combined; MajorUp | RevisionUp is 0x101, or
        /// 257. None is 0, and Enum.HasFlag(None) returns true for every value, so test for no
        /// change with == None.
        /// </summary>
        None = 0,

        /// <summary>メジャーバージョンアップ</summary>
        MajorUp = 0x0000001,

        /// <summary>マイナーバージョンアップ</summary>
        MinorUp = 0x0000010,

        /// <summary>リビジョンアップ</summary>
        RevisionUp = 0x0000100
    }


    #endregion
}
