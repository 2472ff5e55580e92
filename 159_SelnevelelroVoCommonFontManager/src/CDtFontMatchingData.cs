/*
 * Holds matching information for one font family: family names per culture, two fallback names,
 * and the WPF Typeface list set through SetTypefaces. From that list it derives, lazily and once
 * per list, which FontStyle stands in for normal text and which for italic text, and whether
 * italic and bold can be chosen. CDtUtility does the grouping of weights by style. SetTypefaces
 * clears this cache so that it is rebuilt on next use. GetTypeface, IsItalic and IsBold read the
 * cache, so typefaces must be set before they are called. GetFontName needs SetWin32FamilyNames
 * first. Ordering, equality and hashing all rest on CurrentCultureFontName alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// フォントマッチング情報格納
    /// </summary>
    public class CDtFontMatchingData : IComparable, ICloneable
    {
        /// <summary>
        /// Win32FontNames
        /// </summary>
        /// <seealso cref="CDtFontMatchingData.Win32FamilyNames" />
        private IDictionary<CultureInfo, string> m_win32FamilyNames;

        /// <summary>
        /// InvariantCultureFontNameを取得及び設定します。
        /// </summary>
        /// <seealso cref="CDtFontMatchingData.InvariantCultureFontName" />
        public string InvariantCultureFontName { get; set; }
        /// <summary>
        /// CurrentCultureFontNameを取得及び設定します。
        /// </summary>
        /// <seealso cref="CDtFontMatchingData.CurrentCultureFontName" />
        public string CurrentCultureFontName { get; set; }

        /// <summary>
        /// 縦書きフォントであることを確認するプロパティ
        /// </summary>
        /// <value>
        /// 縦書きフォントの場合はtrue、それ以外はfalse
        /// </value>
        /// <remarks>
        /// <para>
        /// <see cref="CDtFontMatchingData.InvariantCultureFontName"/>
        /// (空の場合は<see cref="CDtFontMatchingData.CurrentCultureFontName"/>)に
        /// 先頭文字が"@"で始まる文字列がセットされていた場合、このプロパティはtrueを返却します。
        /// </para>
        /// <para>
        /// 先頭文字が"@"で始まる文字列がセットされている場合は縦書き、
        /// 先頭文字が"@"で始まる文字列がセットされていない場合は横書きのフォントとなります。
        /// </para>
        /// </remarks>
        public bool IsVerticalFont
        {
            get
            {
                // Starts empty, so when both names are null or empty StartsWith returns false and
                // the font counts as horizontal.
                string name = string.Empty;
                // The invariant name takes priority, and the current-culture name is consulted
                // only when the invariant name is null or empty; for example, invariant "" and
                // current "@Foo" gives true.
                if (!string.IsNullOrEmpty(InvariantCultureFontName))
                {
                    name = InvariantCultureFontName;
                }
                else if (!string.IsNullOrEmpty(CurrentCultureFontName))
                {
                    name = CurrentCultureFontName;
                }

                // Ordinal comparison checks for the literal '@' character without applying any
                // culture rules.
                return name.StartsWith("@", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// マッチングしたフォント名が
        /// <see cref="CDtFontMatchingData.InvariantCultureFontName"/>
        /// であることを確認するフラグ
        /// </summary>
        internal bool HasInvariantName { get; set; }
        /// <summary>
        /// マッチングしたフォント名が
        /// <see cref="CDtFontMatchingData.InvariantCultureFontName" />
        /// であることを確認するフラグ
        /// </summary>
        internal bool HasIdentifiedName { get; set; }

        /// <summary>
        /// ファミリ名を取得します。
        /// </summary>
        /// <seealso cref="CDtFontMatchingData.SetWin32FamilyNames(IDictionary{CultureInfo,String})" />
        internal IDictionary<CultureInfo, string> Win32FamilyNames
        {
            get
            {
                // Null until SetWin32FamilyNames is called; that method stores the caller's
                // dictionary itself, so this returns the same instance the caller passed in.
                return this.m_win32FamilyNames;
            }
        }

        /// <summary>
        /// タイプフェースリストを取得します。
        /// </summary>
        /// <seealso cref="CDtFontMatchingData.SetTypefaces(IList{Typeface})" />
        /// <seealso cref="CDtFontMatchingData.SetTypefaces(Typeface)" />
        public IList<Typeface> Typefaces
        {
            get
            {
                // Returns the held list itself, not a copy, and it is null until SetTypefaces
                // runs.
                return this._typefaces;
            }
        }

        /// <summary>
        /// 斜体にできるかどうかを取得します。
        /// </summary>
        public bool IsItalicSelectable
        {
            get
            {
                // Reading either selectability flag first triggers the one-time cache build from
                // the current typefaces, then returns the cached value.
                this.makeCacheData();
                return this._cacheItalicSelectable;
            }
        }
        /// <summary>
        /// 太字にできるかどうかを取得します。
        /// </summary>
        public bool IsBoldSelectable
        {
            get
            {
                // Shares the lazy build with IsItalicSelectable, so one build serves both flags.
                this.makeCacheData();
                return this._cacheBoldSelectable;
            }
        }

        /// <summary>
        /// キャッシュデータ作成フラグ
        /// </summary>
        private bool m_madeCacheData = false;

        /// <summary>
        /// 斜体可能判定キャッシュ
        /// </summary>
        private bool _cacheItalicSelectable = false;
        /// <summary>
        /// 太字可能判定キャッシュ
        /// </summary>
        private bool _cacheBoldSelectable = false;
        /// <summary>
        /// 標準と見なすフォントスタイル
        /// </summary>
        private FontStyle m_cacheUseNormalStyle = FontStyles.Normal;
        /// <summary>
        /// 斜体と見なすフォントスタイル
        /// </summary>
        private FontStyle m_cacheUseItalicStyle = FontStyles.Normal;

        /// <summary>
        /// フォントの書式
        /// </summary>
        private List<Typeface> _typefaces = null;

        /// <summary>コンストラクタ</summary>
        public CDtFontMatchingData()
        {
            try
            {
                // Both flags default to true, so GetFontName falls back to
                // InvariantCultureFontName unless a caller clears HasInvariantName.
                this.HasInvariantName = true;
                this.HasIdentifiedName = true;
            }
            catch (Exception e)
            {
                // Exceptions are logged through the shared logger and rethrown unchanged; most
                // methods in this class follow the same catch-log-rethrow shape.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }

        #region publicメンバ

        #region methodの実装
        /// <summary>
        /// 複製します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// すべてのメンバのクローンを作成します。
        /// </para>
        /// </remarks>
        /// <returns>複製</returns>
        public object Clone()
        {
            // The new instance starts with both name flags set to true by the constructor; they
            // are overwritten further down with this instance's values.
            CDtFontMatchingData clone = new CDtFontMatchingData();

            // The family-name dictionary is rebuilt rather than shared, with each CultureInfo key
            // cloned, so adding or removing entries on the clone leaves the source untouched. The
            // name strings themselves are shared.
            if (this.m_win32FamilyNames != null)
            {
                clone.m_win32FamilyNames = new Dictionary<CultureInfo, string>();
                foreach (var pair in this.m_win32FamilyNames)
                {
                    clone.m_win32FamilyNames.Add(pair.Key.Clone() as CultureInfo, pair.Value);
                }
            }
            else
            {
                clone.m_win32FamilyNames = null;
            }

            // Cache fields are not copied; with the flag false, the clone rebuilds italic and bold
            // selectability from its own typeface list on first use.
            clone.m_madeCacheData = false;
            // This is a new list holding the same Typeface references, so a later SetTypefaces
            // call on either object does not change the other's list.
            clone._typefaces = this._typefaces != null ? new List<Typeface>(this._typefaces) : null;
            
            clone.InvariantCultureFontName = this.InvariantCultureFontName;
            clone.CurrentCultureFontName = this.CurrentCultureFontName;
            clone.HasInvariantName = this.HasInvariantName;
            clone.HasIdentifiedName = this.HasIdentifiedName;

            return clone;
        }

        /// <summary>
        /// ファミリ名をセットします。<br />
        /// </summary>
        /// <param name="i_win32FamilyNames">フォントのファミリ名</param>
        /// <exception cref="ArgumentNullException"><paramref name="i_win32FamilyNames"/>にnullが渡された場合</exception>
        public void SetWin32FamilyNames(IDictionary<CultureInfo, string> i_win32FamilyNames)
        {
            try
            {
                // Null is rejected: the ArgumentNullException is logged here, logged again by the
                // catch below, and rethrown.
                if (i_win32FamilyNames == null)
                {
                    var exception = new ArgumentNullException(nameof(i_win32FamilyNames));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Stores the reference as given, not a copy, so later changes the caller makes to
                // the dictionary show up in GetFontName.
                this.m_win32FamilyNames = i_win32FamilyNames;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// フォントスタイルとフォントウェイトで定義される<c>Typeface</c>を取得します。<br />
        /// </summary>
        /// <param name="i_fontStyle">フォントスタイル</param>
        /// <param name="i_fontWeight">フォントウェイト</param>
        /// <returns>
        /// 要求にあった書式。
        /// 要求にあった書式が存在しない場合はnullを返却。
        /// </returns>
        public Typeface GetTypeface(FontStyle i_fontStyle, FontWeight i_fontWeight)
        {
            // Stays null when no typeface matches both the style and the weight exactly.
            Typeface retTypeface = null;

            try
            {
                // Scans linearly in list order, and the first face whose Style and Weight both
                // equal the request wins. If SetTypefaces was never called, the list is null and
                // the loop throws; the catch logs and rethrows that exception.
                foreach (Typeface typeface in this._typefaces)
                {
                    if (typeface.Style.Equals(i_fontStyle) && typeface.Weight.Equals(i_fontWeight))
                    {
                        retTypeface = typeface;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }

            return retTypeface;
        }

        /// <summary>
        /// スタイル設定をもとに、<c>Typeface</c>を取得します。<br />
        /// </summary>
        /// <remarks>
        /// <paramref name="i_italic"/>と<paramref name="i_bold"/>は
        /// <see cref="CDtRanges.IsItalic(int)"/>、<see cref="CDtRanges.IsBold(int)"/>と
        /// 同じ値を渡してください
        /// </remarks>
        /// <param name="i_italic">
        /// 指定フォントスタイルが
        /// <see cref="FontStyles.Italic"/>の場合はtrue<br/>
        /// 標準フォントスタイルの場合はfalse
        /// </param>
        /// <param name="i_bold">
        /// 指定フォントウェイトが
        /// <see cref="FontWeights.Medium"/>を超えている場合はtrue、
        /// <see cref="FontWeights.Medium"/>以下であればfalse
        /// </param>
        /// <returns>スタイルに応じたフォントスタイルとフォントウェイトで設定された<c>Typeface</c>。<br />
        /// 条件に合うプロパティがない場合はnull</returns>
        public Typeface GetTypeface(bool i_italic, bool i_bold)
        {
            Typeface retTypeface = null;

            try
            {
                //m_TypefacesのItalicとObliqueが広範囲にわたっていると
                //処理を呼出しのたびに調査する時間がかかり、実行時のパフォーマンスに影響を及ぼす。
                //が、フォント情報が大量にならなければ処理時間に影響も出ないだろうと考え、
                //入手しにくい情報は登録時に調査し、それ以外は、
                //最初のこの処理の実行時に調査してキャッシュするようにした。
                this.makeCacheData();

                // The style searched for comes from the cache rather than directly from the flag.
                // For a font whose only faces are Oblique, GetFontStyle's priority rules make both
                // italic and non-italic requests search for Oblique.
                FontStyle retStyle = FontStyles.Normal;
                if (i_italic)
                {
                    retStyle = this.m_cacheUseItalicStyle;
                }
                else
                {
                    retStyle = this.m_cacheUseNormalStyle;
                }

                // Among faces of the chosen style, the first one found is kept. It is replaced
                // only by a strictly heavier face when bold is requested, or a strictly lighter
                // one otherwise, so ties keep the earlier face. Example: with faces Normal/400,
                // Normal/700 and Italic/400, italic false and bold true returns Normal/700, italic
                // false and bold false returns Normal/400, and italic true returns Italic/400
                // either way.
                foreach (Typeface typeface in this._typefaces)
                {
                    if (typeface.Style.Equals(retStyle))
                    {
                        if (retTypeface == null)
                        {
                            retTypeface = typeface;
                        }
                        else
                        {
                            if (i_bold == true)
                            {
                                // FontWeight's comparison operators order weights by their
                                // OpenType value; for example, Bold (700) is greater than Normal
                                // (400).
                                if (typeface.Weight > retTypeface.Weight)
                                {
                                    //(txNLOGI-000418)もし適用するフォントが2種もIsBoldが真だったら
                                    //Weightに応じて太い方を選択する指示だったので処理を修正
                                    retTypeface = typeface;
                                }
                            }
                            else
                            {
                                if (typeface.Weight < retTypeface.Weight)
                                {
                                    //同上 細い方を選択
                                    retTypeface = typeface;
                                }
                            }
                        }
                    }
                }
                // When no face has the chosen style, including when the typeface list is empty,
                // the method throws InvalidOperationException instead of returning null.
                if (retTypeface == null)
                {
                    throw new InvalidOperationException("FontMatchingData不正");
                }

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }

            return retTypeface;
        }

        /// <summary>
        /// フォント名を取得します。
        /// </summary>
        /// <param name="i_culture">フォント名を取得する<c>CultureInfo</c>。</param>
        /// <returns>フォント名。<br />
        /// ロケールにあったフォント名が登録されていない場合は
        /// <see cref="CDtFontMatchingData.InvariantCultureFontName" />;か<br />
        /// <see cref="CDtFontMatchingData.CurrentCultureFontName"/>を返します。
        /// </returns>
        public string GetFontName(CultureInfo i_culture)
        {
            string retFontName = null;
            try
            {
                // Looks up the CultureInfo key exactly and uses no parent or neutral culture.
                // SetWin32FamilyNames must have been called, since a null dictionary throws here;
                // there is no catch in this method, so nothing is logged.
                if (this.m_win32FamilyNames.ContainsKey(i_culture))
                {
                    retFontName = this.m_win32FamilyNames[i_culture];
                }
                else
                {
                    // When the culture is missing, HasInvariantName chooses between the two stored
                    // names. Either name may be null, and then null is returned.
                    if (this.HasInvariantName)
                    {
                        retFontName = this.InvariantCultureFontName;
                    }
                    else
                    {
                        retFontName = this.CurrentCultureFontName;
                    }
                }
            }
            finally
            {
            }
            return retFontName;
        }

        /// <summary>
        /// 指定したフォントスタイルで
        /// <see cref="CDtRanges.IsItalic(int)"/>の判定をするか否かを返す。
        /// </summary>
        /// <param name="i_style">判定基本フォントスタイル。</param>
        /// <returns>
        /// 判定が<see cref="CDtRanges.IsItalic(int)"/>で行われる場合は<c>true</c>。<br />
        /// それ以外は<c>false</c>。
        /// </returns>
        public bool IsItalic(FontStyle i_style)
        {
            bool ret = false;
            try
            {
                // Fetches the lightest face of the style the cache uses for italic when the font
                // can show italic, and of the style used for normal text otherwise. Exceptions
                // from GetTypeface propagate without logging, because this method has only a
                // finally block.
                Typeface typeface = this.GetTypeface(this.IsItalicSelectable, false);

                if (typeface != null)
                {
                    // Returns true only when that face's style equals i_style and, in addition,
                    // either italic is selectable or i_style is not Normal. Example: a font with
                    // Normal and Italic faces returns true for Italic and false for Normal. A font
                    // with only Italic faces is not italic-selectable, but its face is Italic, so
                    // IsItalic(Italic) is still true.
                    if (typeface.Style == i_style)
                    {
                        if (this.IsItalicSelectable)
                        {
                            ret = true;
                        }
                        else if (i_style != FontStyles.Normal)
                        {
                            ret = true;
                        }
                    }
                }
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// 指定したフォントスタイルとフォントウェイトで
        /// <see cref="CDtRanges.IsBold(int)"/>の判定をするか否かを返す。
        /// </summary>
        /// <param name="i_style">判定基本フォントスタイル。</param>
        /// <param name="i_weight">判定基本フォントウェイト。</param>
        /// <returns>
        /// 判定が<see cref="CDtRanges.IsBold(int)"/>で行われる場合は<c>true</c>。<br />
        /// それ以外は<c>false</c>。
        /// </returns>
        public bool IsBold(FontStyle i_style, FontWeight i_weight)
        {
            bool ret = false;
            try
            {
                // The italic decision from IsItalic picks which style's face is examined, so the
                // weight is checked within the style that the caller's style maps to.
                bool italic = this.IsItalic(i_style);

                // Picks the heaviest face of that style when bold is selectable, and the lightest
                // face otherwise.
                Typeface typeface = this.GetTypeface(italic, this.IsBoldSelectable);

                if (typeface != null)
                {
                    // Returns true only on an exact weight match, and then only if bold is
                    // selectable or the weight is above Normal. Example: faces Normal/400 and
                    // Normal/700 make bold selectable, so IsBold(Normal, Bold) finds Normal/700
                    // and returns true, while IsBold(Normal, Normal) returns false. A font with a
                    // single Normal/500 face is not bold-selectable, yet IsBold(Normal, Medium)
                    // returns true because 500 is above 400.
                    if (typeface.Weight == i_weight)
                    {
                        if (this.IsBoldSelectable)
                        {
                            ret = true;
                        }
                        //(txNLOGI-000357)FontWeightはMedium(標準)でも同値のインスタンスにはRegularが入っており、
                        //同値判定から漏れてMediumが処理できなかったので次の分岐を追加。
                        else if (FontWeights.Normal < i_weight)
                        {
                            ret = true;
                        }
                    }
                }
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>
        /// 指定した書式リストと<see cref="Boolean"/>値からフォントスタイルを取得する。<br />
        /// </summary>
        /// <remarks>
        /// <para>
        /// このメソッドは静的メソッドです。クラスから直接呼び出してください。
        /// </para>
        /// <para>
        /// <paramref name="i_normalWeights"/>、
        /// <paramref name="i_italicWeights"/>、<paramref name="i_obliqueWeights"/>は
        /// <see cref="CDtUtility.GetFontWeightPatarn(IList{Typeface})"/>で取得できます。
        /// </para>
        /// </remarks>
        /// <param name="i_italic">検索基本スタイルが斜体の場合はtrue</param>
        /// <param name="i_normalWeights">標準スタイルのフォントウェイトのリスト</param>
        /// <param name="i_italicWeights">斜体スタイルのフォントウェイトのリスト</param>
        /// <param name="i_obliqueWeights">
        /// スラント付きスタイルのフォントウェイトのリスト
        /// </param>
        /// <returns>
        /// 指定した書式リストと<see cref="Boolean"/>値からを判定し、フォントスタイル</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="i_normalWeights"/>、
        /// <paramref name="i_italicWeights"/>、<paramref name="i_obliqueWeights"/>の
        /// いずれかが<c>null</c>の場合
        /// </exception>
        public static FontStyle GetFontStyle(bool i_italic, IList<FontWeight> i_normalWeights, IList<FontWeight> i_italicWeights, IList<FontWeight> i_obliqueWeights)
        {
            // Stays Normal when every list is empty, which is what an empty typeface list
            // produces.
            FontStyle fontStyle = FontStyles.Normal;
            try
            {
                // All three lists must be non-null; each null one is logged, thrown as
                // ArgumentNullException, and logged again by the catch.
                if (i_normalWeights == null)
                {
                    var exception = new ArgumentNullException(nameof(i_normalWeights));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (i_italicWeights == null)
                {
                    var exception = new ArgumentNullException(nameof(i_italicWeights));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (i_obliqueWeights == null)
                {
                    var exception = new ArgumentNullException(nameof(i_obliqueWeights));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // For italic requests the priority is Italic, then Oblique, then Normal, and the
                // first style with at least one weight wins. For example, a font with only Normal
                // and Oblique faces yields Oblique.
                if (i_italic)
                {
                    if (i_italicWeights.Count > 0)
                    {
                        fontStyle = FontStyles.Italic;
                    }
                    else if (i_obliqueWeights.Count > 0)
                    {
                        fontStyle = FontStyles.Oblique;
                    }
                    else if (i_normalWeights.Count > 0)
                    {
                        fontStyle = FontStyles.Normal;
                    }
                    else
                    {
                    }
                }
                else
                {
                    //"Segoe UI;Normal"を遣うべき場所で間違った指定をされている"Segoe UI;Italic"を
                    //"Segoe UI;Normal"に上書きするために順番を入れ替える。
                    //スタイルの選択の判断（太字か否か）に関しては元の実装ではNotImplementedExceptionが
                    //発生していたため影響ないと判断できる。
                    if (i_normalWeights.Count > 0)
                    {
                        fontStyle = FontStyles.Normal;
                    }
                    else if (i_italicWeights.Count > 0)
                    {
                        // A non-italic request falls back to Italic, then Oblique, only when there
                        // is no Normal face, so a font with only Italic faces uses Italic for both
                        // requests.
                        fontStyle = FontStyles.Italic;
                    }
                    else if (i_obliqueWeights.Count > 0)
                    {
                        fontStyle = FontStyles.Oblique;
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }

            return fontStyle;
        }
        #endregion

        #region オブジェクトの内容を表す文字列
        /// <summary>
        /// オブジェクトの内容を表す文字列を返します。
        /// </summary>
        /// <returns>
        /// オブジェクトの内容を表す文字列。
        /// </returns>
        public override string ToString()
        {
            // Reading IsItalicSelectable and IsBoldSelectable here builds the cache if it has not
            // been built yet, so calling ToString may build it as a side effect. The dictionary
            // and the list appear by their type names, not their contents.
            return $"Base: {base.ToString()} " +
                $"{nameof(InvariantCultureFontName)}: {InvariantCultureFontName} " +
                $"{nameof(CurrentCultureFontName)}: {CurrentCultureFontName} " +
                $"{nameof(Win32FamilyNames)}: {Win32FamilyNames} " +
                $"{nameof(Typefaces)}: {Typefaces} " +
                $"{nameof(IsItalicSelectable)}: {IsItalicSelectable} " +
                $"{nameof(IsBoldSelectable)}: {IsBoldSelectable} " +
                $"{nameof(IsVerticalFont)}: {IsVerticalFont} " +
                $"HasInvaliantName: {HasInvariantName} " +
                $"{nameof(HasIdentifiedName)}: {HasIdentifiedName}";
        }
        #endregion
        #endregion

        #region IComparableの実装
        /// <summary>
        /// 同時代に存在する任意のオブジェクトに対し、
        /// 並べ替え順序において比較対象のオブジェクトより前、
        /// 後、または同じかを示す符号付き整数値を返します。
        /// </summary>
        /// <remarks>
        /// 不定順で順次アクセスするようにするのが目的であるため、
        /// 特々の順序にするつもりはないが、
        /// 内部にDictionaryを使用しているので、
        /// 比較のために内部情報の順序を決めています。
        /// </remarks>
        /// <param name="obj">
        /// このインスタンスと比較する<c>Object</c>。
        /// </param>
        /// <returns>
        /// 符号付き整数値で、
        /// 比較対象としたオブジェクトのうち
        /// このインスタンスに対して値が小さいものが前、
        /// 値が等しいものが位置同等、
        /// 値が大きいものが後に来ます。
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="obj"/> が同じ型ではありません。
        /// </exception>
        public int CompareTo(object obj)
        {
            // Any argument that is not a CDtFontMatchingData, including null, is rejected with an
            // ArgumentException.
            CDtFontMatchingData target = obj as CDtFontMatchingData;
            if (target == (CDtFontMatchingData)null)
            {
                ArgumentException ex = new ArgumentException("cannot compare NOT CDtFontMatchingData");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            int ret = 0;
            // Ordering uses only CurrentCultureFontName, compared with the current culture and
            // StringSort options; typefaces and other names play no part. A null name sorts before
            // any non-null name, and two nulls compare equal.
            ret = string.Compare(this.CurrentCultureFontName, target.CurrentCultureFontName, CultureInfo.CurrentCulture, CompareOptions.StringSort);

            return ret;
        }
        #endregion

        #region Equals関連 ハッシュ値/演算子オーバーロード(==)/演算子オーバーロード(!=)/演算子オーバーロード(<)/演算子オーバーロード(>)
        /// <summary>
        /// このインスタンスの値のハッシュ コードを返します。
        /// </summary>
        /// <returns>
        /// このインスタンスの値のハッシュ コードを示す
        /// 符号付き整数値。
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the same field that CompareTo orders by; a null CurrentCultureFontName makes
            // this call throw NullReferenceException.
            return this.CurrentCultureFontName.GetHashCode();
        }
        /// <summary>
        /// 指定したオブジェクトと等しいかどうかを返します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// <see cref="CompareTo"/>を使用して等値比較を行うため、
        /// 比較できない<paramref name="obj"/> をパラメタに指定した場合、
        /// <c>ArgumentException</c>が返却されます。
        /// </para>
        /// <para>
        /// <paramref name="obj"/>が
        /// 同じ型ではない場合は等値比較ではなく<c>false</c>を返却します。
        /// </para>
        /// </remarks>
        /// <param name="obj">
        /// このインスタンスと比較する<c>Object</c>。
        /// </param>
        /// <returns>
        /// <c>true</c> このインスタンスが値を参照値として指定した<paramref name="obj"/>と
        /// 等しい場合。それ以外の場合は、<c>false</c>。
        /// </returns>
        public override bool Equals(object obj)
        {
            bool ret = false;

            // The type check comes first, so null or a foreign object yields false here instead of
            // the ArgumentException that CompareTo would throw.
            if (obj is CDtFontMatchingData)
            {
                // Two instances are equal whenever their CurrentCultureFontName values compare as
                // equal, even if their typefaces or other names differ.
                int result = this.CompareTo(obj);

                if (result == 0)
                {
                    ret = true;
                }
            }

            return ret;
        }
        /// <summary>
        /// 第1引数のオブジェクトが第2引数と等しいかどうかを返します。
        /// </summary>
        /// <remarks>
        /// <see cref="Equals(Object)"/>の項も参照してください。
        /// </remarks>
        /// <param name="i_param1">
        /// 等値比較される第1引数のオブジェクト。
        /// </param>
        /// <param name="i_param2">
        /// 等値比較される第2引数のオブジェクト。
        /// </param>
        /// <returns>
        /// <c>true</c> このインスタンスが値を参照値として指定した<paramref name="i_param1"/>と
        /// 等しい場合。それ以外の場合は、<c>false</c>。
        /// </returns>
        public static bool operator ==(CDtFontMatchingData i_param1, CDtFontMatchingData i_param2)
        {
            // ReferenceEquals is used for the null checks so that this operator does not call
            // itself. Both null gives true, and exactly one null gives false.
            if (ReferenceEquals(i_param1, null) || ReferenceEquals(i_param2, null))
            {
                return ReferenceEquals(i_param1, i_param2);
            }

            return i_param1.Equals(i_param2);
        }
        /// <summary>
        /// 第1引数のオブジェクトが第2引数と等しくないかどうかを返します。
        /// </summary>
        /// <remarks>
        /// <see cref="Equals(Object)"/>の項も参照してください。
        /// </remarks>
        /// <param name="i_param1">
        /// 等値比較される第1引数のオブジェクト。
        /// </param>
        /// <param name="i_param2">
        /// 等値比較される第2引数のオブジェクト。
        /// </param>
        /// <returns>
        /// <c>true</c> このインスタンスが参照値として指定した<paramref name="i_param1"/>と
        /// 等しくない場合。それ以外の場合は、<c>false</c>。
        /// </returns>
        public static bool operator !=(CDtFontMatchingData i_param1, CDtFontMatchingData i_param2)
        {
            // These null comparisons go through the == operator above, which handles null without
            // recursion, so the result is always the negation of ==.
            if (i_param1 == null || i_param2 == null)
            {
                return !(i_param1 == i_param2);
            }

            return !i_param1.Equals(i_param2);
        }

        /// <summary>
        /// 第1引数のオブジェクトが第2引数より大きくないかどうかを返します。
        /// </summary>
        /// <remarks>
        /// <see cref="CompareTo"/>の項も参照してください。
        /// </remarks>
        /// <param name="i_param1">
        /// 比較される第1引数のオブジェクト。
        /// </param>
        /// <param name="i_param2">
        /// 比較される第2引数のオブジェクト。
        /// </param>
        /// <returns>
        /// <c>true</c> このインスタンスが値を参照値として指定した<paramref name="i_param2"/>より
        /// 大きくない場合。それ以外の場合は、<c>false</c>。
        /// </returns>
        public static bool operator <(CDtFontMatchingData i_param1, CDtFontMatchingData i_param2)
        {
            // A null on either side makes both < and > return false rather than throwing.
            if (i_param1 == null || i_param2 == null)
            {
                return false;
            }

            // Delegates to CompareTo, so the ordering follows CurrentCultureFontName.
            return i_param1.CompareTo(i_param2) < 0;
        }

        /// <summary>
        /// 第1引数のオブジェクトが第2引数より小さくないかどうかを返します。
        /// </summary>
        /// <remarks>
        /// <see cref="CompareTo"/>の項も参照してください。
        /// </remarks>
        /// <param name="i_param1">
        /// 比較される第1引数のオブジェクト。
        /// </param>
        /// <param name="i_param2">
        /// 比較される第2引数のオブジェクト。
        /// </param>
        /// <returns>
        /// <c>true</c> このインスタンスが値を参照値として指定した<paramref name="i_param2"/>より
        ///  小さくない場合。それ以外の場合は、<c>false</c>。
        /// </returns>
        public static bool operator >(CDtFontMatchingData i_param1, CDtFontMatchingData i_param2)
        {
            if (i_param1 == null || i_param2 == null)
            {
                return false;
            }

            return i_param1.CompareTo(i_param2) > 0;
        }
        #endregion

        #region privateメンバ
        #region method
        /// <summary>
        /// Replaces the typeface list with a copy of the given faces and invalidates the cached
        /// style and selectability data.
        /// </summary>
        internal void SetTypefaces(IList<Typeface> i_typefaces)
        {
            try
            {
                // The first call creates the list. Later calls clear the existing list in place.
                // Either way the cache is reset, so selectability is recomputed from the new faces.
                if (this._typefaces == null)
                {
                    this._typefaces = new List<Typeface>();
                    this.clearCacheData();
                }
                else
                {
                    this._typefaces.Clear();
                    this.clearCacheData();
                }

                //なぜかInvalidOpelationExceptionが発生していたのに原因個所が見えにくく処理していた。
                if (i_typefaces == null)
                {
                    // The list is emptied and the cache cleared before this check, so passing null
                    // also leaves the object with an empty typeface list, in addition to throwing.
                    var exception = new ArgumentNullException(nameof(i_typefaces));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Elements are copied into this object's own list, so later changes to the
                // caller's list are not seen.
                this._typefaces.AddRange(i_typefaces);
                
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Wraps a single Typeface in a one-element list and hands it to the list overload. Unlike
        /// that overload, it checks for null before touching the current list, so a null argument
        /// leaves the existing faces and cache unchanged.
        /// </summary>
        internal void SetTypefaces(Typeface i_typeface)
        {
            try
            {
                List<Typeface> _typefaces = null;
                if (i_typeface == null)
                {
                    var exception = new ArgumentNullException(nameof(i_typeface));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                _typefaces = new List<Typeface>();
                _typefaces.Add(i_typeface);
                this.SetTypefaces(_typefaces);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds the cached normal and italic styles and the two selectability flags from the
        /// current typefaces, and does so only while the built flag is false.
        /// </summary>
        private void makeCacheData()
        {
            try
            {
                // The cache is built once per typeface list. SetTypefaces clears it each time
                // faces are set.
                if (!this.m_madeCacheData)
                {
                    this.clearCacheData();// 念のためClearしておくが、無駄な処理に近い
                    if (this._typefaces != null)
                    {
                        // Splits the faces into distinct weights per style, then asks GetFontStyle
                        // which style represents normal text and which represents italic. Example:
                        // faces Normal/400, Normal/700, Italic/400 and Italic/700 give Normal and
                        // Italic respectively.
                        CDtFontWeightCollection weight = CDtUtility.GetFontWeightPatarn(this._typefaces);
                        this.m_cacheUseNormalStyle = GetFontStyle(false, weight.NormalWeights, weight.ItalicWeights, weight.ObliqueWeights);
                        this.m_cacheUseItalicStyle = GetFontStyle(true, weight.NormalWeights, weight.ItalicWeights, weight.ObliqueWeights);

                        // Selectability is judged against the style chosen for italic, so a font
                        // whose only slanted faces are Oblique is tested with its oblique weights.
                        // In the four-face example both lists hold two weights, so italic and bold
                        // are both selectable.
                        CDtFontStyleSelectable selectable = CDtUtility.GetFontStyleSelectable(this.m_cacheUseItalicStyle, weight);
                        this._cacheItalicSelectable = selectable.ItalicSelectable;
                        this._cacheBoldSelectable = selectable.BoldSelectable;
                    }
                    // The flag is set even when no typefaces are held, which leaves all cached
                    // values at their defaults until SetTypefaces clears the flag.
                    this.m_madeCacheData = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Restores the cache to the defaults the fields start with and marks it unbuilt, so the
        /// next selectability read or GetTypeface(bool, bool) call recomputes it.
        /// </summary>
        private void clearCacheData()
        {
            try
            {
                this.m_madeCacheData = false;

                this._cacheItalicSelectable = false;
                this._cacheBoldSelectable = false;

                this.m_cacheUseNormalStyle = FontStyles.Normal;
                this.m_cacheUseItalicStyle = FontStyles.Normal;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
            }
        }
        #endregion
        #endregion
    }
}
