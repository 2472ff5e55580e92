using System;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// IT Modeで使用するフォント方向を指定する列挙型。
    /// ビットの組み合わせ可能。
    /// </summary>
    [FlagsAttribute]
    public enum DtFontDirections
    {
        /// <summary>
        /// 方向指定なし。
        /// </summary>
        None = 0,
        /// <summary>
        /// 横向き。
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// 縦向き。
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// すべて。
        /// </summary>
        All = 3,
    }

    /// <summary>
    /// IT Modeで使用するフォントを除外する条件を指定する列挙型。
    /// ビットの組み合わせ可能。
    /// </summary>
    [FlagsAttribute]
    public enum DtFontExclusions
    {
        /// <summary>
        /// 指定なし。
        /// </summary>
        None = 0,
        /// <summary>
        /// ロケールに対応する名称が<see cref="System.Globalization.CultureInfo.CurrentCulture"/>
        /// と同じである場合に<see cref="System.Windows.Media.Fonts.GetFontFamilies(string)"/> に対して行う
        /// InvariantCultureかCurrentCultureの指定アクセスを行わない。
        /// </summary>
        CulturedNameAsInvariant = 1,

        /// <summary>
        /// CultureInvariantなファミリー名同士の衝突の発生を約束する場合に指定。<br />
        /// </summary>
        /// <remarks>
        /// CultureInvariantなファミリー名同士の衝突の発生を約束する場合に指定。<br />
        /// ただし、CurrentCultureでのあとの名前を残します
        /// </remarks>
        InvariantNamesCollision = 2,

        /// <summary>
        /// 縦書き（名前が"@"で始まる）ゴシック体フォントを除外する。
        /// </summary>
        ExcludesVerticalGothic = 4,
    }

    /// <summary>
    /// フォント候補取得時の挙動を指定。
    /// </summary>
    /// <remarks>
    /// <see cref="CDtFontMatchingList.GetMatchingList" />
    /// </remarks>
    public enum DtFontMatchingListAction
    {
        /// <summary>
        /// 候補リストの初期化から実行。
        /// </summary>
        Initialize = 0,
        /// <summary>
        /// 候補リストの初期化をせずに実行。
        /// </summary>
        /// <remarks>呼び出し側で初期化を行っていることを保障する場合に指定すること</remarks>
        NoInitialize = 1,
    }

    /// <summary>
    /// フォントのファミリ名を取得するロケール。
    /// </summary>
    public enum DtFontNameCultureTypes
    {
        /// <summary>
        /// 製品IDに対応した<c>CultureInvariant</c>なファミリ名のみ。
        /// </summary>
        InvariantCulture = 0,
        /// <summary>
        /// 製品IDに対応した（言語で）一致する<c>CultureInfo</c>と<c>CultureInvariant</c>なファミリ名の両方。
        /// </summary>
        MatchingCulture = 1,
        /// <summary>
        /// 現在のUIカルチャ（<see cref="System.Globalization.CultureInfo.CurrentUICulture"/>）。
        /// </summary>
        CurrentUICulture = 2,
        /// <summary>
        /// OSにインストールされたUIカルチャ（<see cref="System.Globalization.CultureInfo.InstalledUICulture"/>）。
        /// </summary>
        InstalledWin32 = 3,
    }
}
