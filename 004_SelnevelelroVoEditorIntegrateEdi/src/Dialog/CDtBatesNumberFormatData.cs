/*
 * Plain settings objects for Bates numbering: a font part, a margin part with its length unit, a
 * page-number part, a left/centre/right text part used for both header and footer, and an
 * aggregate that owns one of each. Every constructor fills in defaults, so a fresh object has no
 * null strings and no null parts. Each ToString hands alternating label/value pairs to
 * CIwToStringFormatter with the current culture. Each Clone builds a new instance. The aggregate's
 * Clone calls the part Clones, so a copy can be edited without touching the original.
 */
using System.ComponentModel;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号設定のフォント設定．
    /// </summary>
    public class CDtBatesNumberFontData
    {
        /// <summary>
        /// フォント名．
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// フォントサイズ．
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 太字かどうか．
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// 斜体かどうか．
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// フォント色． 
        /// </summary>
        public System.Windows.Media.Color FontColor {get; set; }

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        public CDtBatesNumberFontData()
        {
            // Strings start empty rather than null, so ToString and Clone never see a null name
            // unless a caller assigns one. The colour default is opaque black, with A=255 and
            // R=G=B=0.
            this.FontName = string.Empty;
            this.FontSize = 8.0;
            this.IsBold = false;
            this.IsItalic = false;
            this.FontColor = System.Windows.Media.Colors.Black;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            // The array alternates label and value. The "Base" entry is object.ToString, which
            // yields the full type name, and the rest follow the property order.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "FontName", this.FontName,
                            "FontSize", this.FontSize,
                            "IsBold", this.IsBold,
                            "IsItalic", this.IsItalic,
                            "FontColor", this.FontColor
                        });
        }
        #endregion

        /// <summary>
        /// クローン生成
        /// </summary>
        /// <returns></returns>
        public CDtBatesNumberFontData Clone()
        {
            // The constructor runs first and then every property is overwritten, so no default
            // survives into the copy. Strings are immutable and Color is a struct, so the copy
            // shares nothing with the source that could change underneath it.
            CDtBatesNumberFontData ret = new CDtBatesNumberFontData();

            ret.FontName = this.FontName;
            ret.FontSize = this.FontSize;
            ret.IsBold   = this.IsBold;
            ret.IsItalic = this.IsItalic;
            ret.FontColor = this.FontColor;

            return ret;
        }
    }

    /// <summary>
    /// Bates番号設定の位置・サイズ設定．
    /// </summary>
    public class CDtBatesNumberPositionData
    {
        /// <summary>
        /// 単位（インチ/mm）．
        /// </summary>
        public Selnevel.elroVo.Editor.Integrate.CommonUI.DtLengthUnit LengthUnit { get; set; }

        /// <summary>
        /// 余白設定（上）．
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// 余白設定（下）．
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// 余白設定（左）．
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// 余白設定（右）．
        /// </summary>
        public double Right { get; set; }

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        public CDtBatesNumberPositionData()
        {
            // All four margins are plain numbers in LengthUnit and nothing here converts them.
            // Switching the unit from inches to millimetres leaves Top = 0.5 unchanged, so it is
            // now read as 0.5 in the new unit.
            this.LengthUnit = CommonUI.DtLengthUnit.Inch;
            this.Top = 0.0;
            this.Bottom = 0.0;
            this.Left = 0.0;
            this.Right = 0.0;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            // Same label/value layout as the font part; LengthUnit is passed as its enum value.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "LengthUnit", this.LengthUnit,
                            "Top", this.Top,
                            "Bottom", this.Bottom,
                            "Left", this.Left,
                            "Right", this.Right
                        });
        }

        /// <summary>
        /// クローン生成
        /// </summary>
        /// <returns></returns>
        public CDtBatesNumberPositionData Clone()
        {
            // All five members are value types, so this member-wise copy is fully independent of
            // the source.
            CDtBatesNumberPositionData ret = new CDtBatesNumberPositionData();

            ret.LengthUnit = this.LengthUnit;
            ret.Top = this.Top;
            ret.Bottom = this.Bottom;
            ret.Left = this.Left;
            ret.Right = this.Right;

            return ret;
        }
        #endregion

    }

    /// <summary>
    /// Bates番号設定のページ番号数字設定．
    /// </summary>
    public class CDtBatesNumberPageNumberData
    {
        /// <summary>
        /// 番号の形式．
        /// </summary>
        public Selnevel.elroVo.DocumentModel.Common.DtBatesNumberHeaderFooterNumberFormat Format { get; set; }

        /// <summary>
        /// trueのときstartPageの値を使って指定した開始番号からページ番号を表示する．
        /// falseのときstartPageを無視する．
        /// </summary>
        public bool IsUseStartPage { get; set; }

        /// <summary>
        /// IsUseStartPageプロパティによって有効になるプロパティ．
        /// Bates番号機能で使用するページ番号の開始番号．スタンプファイル1〜n番目のファイルのページ番号表示値は，指定し
        /// たstampPageから順番にnまで．
        /// </summary>
        public int StartPage { get; set; }

        /// <summary>
        /// 開始番号指定．trueのとき指定番号からページ番号を表示する．
        /// </summary>
        public bool IsUseStarPageNumber { get; set; }

        /// <summary>
        /// 開始番号指定．１～９９９９を上限にページ番号を表示する．
        /// </summary>
        public int StarPageNumber { get; set; }

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        public CDtBatesNumberPageNumberData()
        {
            // Each flag guards its own number: StartPage pairs with IsUseStartPage, and
            // StarPageNumber pairs with IsUseStarPageNumber. Both numbers default to 1 while their
            // flags are false. Nothing in this class checks their range or ties the two pairs
            // together.
            this.Format = Selnevel.elroVo.DocumentModel.Common.DtBatesNumberHeaderFooterNumberFormat.None;
            this.IsUseStartPage = false;
            this.StartPage = 1;
            this.IsUseStarPageNumber = false;
            this.StarPageNumber = 1;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "Format", this.Format,
                            "IsUseStartPage", this.IsUseStartPage,
                            "StartPage", this.StartPage,
                            "IsUseStarPageNumber", this.IsUseStarPageNumber,
                            "StarPageNumber", this.StarPageNumber
                        });
        }
        #endregion

        /// <summary>
        /// クローン生成
        /// </summary>
        /// <returns></returns>
        public CDtBatesNumberPageNumberData Clone()
        {
            // The enum, bools and ints copy by value, so later edits to either object stay
            // separate.
            CDtBatesNumberPageNumberData ret = new CDtBatesNumberPageNumberData();

            ret.Format = this.Format;
            ret.IsUseStartPage = this.IsUseStartPage;
            ret.StartPage = this.StartPage;
            ret.IsUseStarPageNumber = this.IsUseStarPageNumber;
            ret.StarPageNumber = this.StarPageNumber;

            return ret;
        }
    }

    /// <summary>
    /// Bates番号設定．
    /// </summary>
    public class CDtBatesNumberDetailData
    {
        /// <summary>
        /// 左．
        /// </summary>
        public string LeftText { get; set; }

        /// <summary>
        /// 中央．
        /// </summary>
        public string CenterText { get; set; }

        /// <summary>
        /// 右．
        /// </summary>
        public string RightText { get; set; }

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        public CDtBatesNumberDetailData()
        {
            // The same type serves both header and footer, so all three slots start as empty
            // strings rather than null.
            this.LeftText = string.Empty;
            this.CenterText = string.Empty;
            this.RightText = string.Empty;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "LeftText", this.LeftText,
                            "CenterText", this.CenterText,
                            "RightText", this.RightText
                        });
        }
        #endregion

        /// <summary>
        /// クローン生成
        /// </summary>
        /// <returns></returns>
        public CDtBatesNumberDetailData Clone()
        {
            // Strings are immutable, so copying the references is enough for an independent copy.
            CDtBatesNumberDetailData ret = new CDtBatesNumberDetailData();

            ret.LeftText = this.LeftText;
            ret.CenterText = this.CenterText;
            ret.RightText = this.RightText;
            return ret;
        }
    }


    /// <summary>
    /// Bates番号設定．
    /// </summary>
    public class CDtBatesNumberFormatData
    {
        /// <summary>
        /// ヘッダー部設定．
        /// </summary>
        public CDtBatesNumberDetailData HeaderData { get; set; }

        /// <summary>
        /// フッター部設定．
        /// </summary>
        public CDtBatesNumberDetailData FooterData { get; set; }

        /// <summary>
        /// フォント設定．
        /// </summary>
        public CDtBatesNumberFontData Font { get; set; }

        /// <summary>
        /// 位置・サイズ設定．
        /// </summary>
        public  CDtBatesNumberPositionData Position { get; set; }

        /// <summary>
        /// ページ番号数字設定．
        /// </summary>
        public CDtBatesNumberPageNumberData PageNumber { get; set; }

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        public CDtBatesNumberFormatData()
        {
            // Every part is created here, so a new aggregate can be cloned and logged at once.
            // Clone dereferences all five parts, so if a caller sets a part to null, Clone throws
            // NullReferenceException.
            this.HeaderData = new CDtBatesNumberDetailData();
            this.FooterData = new CDtBatesNumberDetailData();
            this.Font = new CDtBatesNumberFontData();
            this.Position = new CDtBatesNumberPositionData();
            this.PageNumber = new CDtBatesNumberPageNumberData();
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            // Each part is passed as an object value labelled by its property name, so HeaderData
            // and FooterData stay distinguishable in the output even though they share a type.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "HeaderData", this.HeaderData,
                            "FooterData", this.FooterData,
                            "Font", this.Font,
                            "Position", this.Position,
                            "PageNumber", this.PageNumber
                        });
        }
        #endregion

        /// <summary>
        /// クローン生成
        /// </summary>
        /// <returns></returns>
        public CDtBatesNumberFormatData Clone()
        {
            // The constructor's fresh parts are replaced by clones of this object's parts, so
            // header and footer get separate instances. Editing the copy's Font, for example,
            // leaves this object's Font unchanged.
            CDtBatesNumberFormatData ret = new CDtBatesNumberFormatData();
            ret.HeaderData = this.HeaderData.Clone();
            ret.FooterData = this.FooterData.Clone();
            ret.Font = this.Font.Clone();
            ret.Position = this.Position.Clone();
            ret.PageNumber = this.PageNumber.Clone();
            return ret;
        }
    }
}
