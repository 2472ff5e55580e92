/*
 * Turns a list of WPF Typefaces into per-style weight lists and decides from those lists whether a
 * font can offer italic and bold. CDtFontMatchingData uses these steps in sequence when building
 * its cache. GetFontWeightPatarn groups distinct weights into Normal, Italic and Oblique lists.
 * GetFontStyle then picks the styles from those lists. Finally, GetFontStyleSelectable turns the
 * list counts into the two flags held by CDtFontStyleSelectable.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// ユーティリティークラス
    /// </summary>
    internal static class CDtUtility
    {
        /// <summary>
        /// フォントの書式から
        /// <see cref="FontStyle"/><c>Italic</c>および<c>Oblique</c>の
        /// <see cref="Typeface"/><c>Weight</c>を抽出する。
        /// </summary>
        /// <param name="i_typefaces">フォントの書式</param>
        /// <returns>
        /// <see cref="CDtFontWeightCollection"/>。
        /// <br />
        /// i_typefacesが要素を1つもたないインスタンスだったら要素数0のリスト
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="i_typefaces"/>がnull
        /// </exception>
        internal static CDtFontWeightCollection GetFontWeightPatarn(IList<Typeface> i_typefaces)
        {
            CDtFontWeightCollection retCollection = null;
            try
            {
                retCollection = new CDtFontWeightCollection();
                // The result object is created before this check, but a null list still throws
                // ArgumentNullException; an empty list returns three empty lists.
                if (i_typefaces == null)
                {
                    var exception = new ArgumentNullException(nameof(i_typefaces));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Every face falls into exactly one list: Italic and Oblique by exact style match,
                // and anything else into the normal list. Each list holds a given weight once, so
                // counts are of distinct weights. Example: Normal/400, Normal/400 and Italic/700
                // give normal [400], italic [700] and oblique [].
                foreach (Typeface typeface in i_typefaces)
                {
                    //条件複雑化を防ぐためここで一度排他的にしておく
                    if (typeface.Style == FontStyles.Italic)
                    {
                        if (!retCollection.ItalicWeights.Contains(typeface.Weight))
                        {
                            retCollection.ItalicWeights.Add(typeface.Weight);
                        }
                    }
                    else if (typeface.Style == FontStyles.Oblique)
                    {
                        if (!retCollection.ObliqueWeights.Contains(typeface.Weight))
                        {
                            retCollection.ObliqueWeights.Add(typeface.Weight);
                        }
                    }
                    else
                    {
                        if (!retCollection.NormalWeights.Contains(typeface.Weight))
                        {
                            retCollection.NormalWeights.Add(typeface.Weight);
                        }
                    }
                }
            }
            finally
            {
            }
            return retCollection;
        }

        /// <summary>
        /// 基本の<see cref="FontStyle"/>と<see cref="Typeface"/><c>Weight</c>の情報から
        /// 斜体や太字の選択ができるかどうかを判定する。
        /// </summary>
        /// <param name="i_fontStyle">基本の<see cref="FontStyle"/>。
        /// </param>
        /// <param name="i_fontWeightCollection">
        /// <paramref name="i_fontStyle"/>の属するフォントの<see cref="Typeface"/><c>Weight</c>の情報。
        /// </param>
        /// <returns>
        /// <see cref="CDtFontStyleSelectable"/>。
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="i_fontWeightCollection"/>がnull
        /// </exception>
        internal static CDtFontStyleSelectable GetFontStyleSelectable(FontStyle i_fontStyle, CDtFontWeightCollection i_fontWeightCollection)
        {
            CDtFontStyleSelectable retItalicSelectable = null;
            try
            {
                retItalicSelectable = new CDtFontStyleSelectable();
                if (i_fontWeightCollection == null)
                {
                    var exception = new ArgumentNullException(nameof(i_fontWeightCollection));
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                List<FontWeight> itaricOrObliqueWeights = null;
                List<FontWeight> normalWeights = i_fontWeightCollection.NormalWeights;
                // Only an Oblique base style selects the oblique weights; any other style is
                // compared against the italic weights. Italic counts as selectable when the normal
                // list and the chosen slanted list each hold at least one weight.
                if (i_fontStyle == FontStyles.Oblique)
                {
                    itaricOrObliqueWeights = i_fontWeightCollection.ObliqueWeights;
                }
                else
                {
                    itaricOrObliqueWeights = i_fontWeightCollection.ItalicWeights;
                }

                //note:
                //本来はfontStyleの比較ではなくfontWeightを比較するべき
                //fontWeightの個数はTypeface単位で判定ではなくPattern単位での判定に拡大する必要がある

                if (normalWeights.Count > 0 && itaricOrObliqueWeights.Count > 0)
                {
                    //斜体にできる。太字もできるはず。
                    retItalicSelectable.ItalicSelectable = true;
                }
                //ItalicSelectableの判定の後に検査する
                if (retItalicSelectable.ItalicSelectable)
                {
                    // The bold rule depends on the italic result. With italic selectable, both
                    // lists need at least two distinct weights; without it, either list having two
                    // is enough. Example: normal [400, 700] with italic [400] gives italic true
                    // and bold false, while normal [400, 700] with italic [] gives italic false
                    // and bold true.
                    if (normalWeights.Count > 1 && itaricOrObliqueWeights.Count > 1)
                    {
                        //斜体も太字もできる。
                        retItalicSelectable.BoldSelectable = true;
                    }
                }
                else
                {
                    if (normalWeights.Count > 1 || itaricOrObliqueWeights.Count > 1)
                    {
                        //斜体は出来ないが太字はできる。
                        retItalicSelectable.BoldSelectable = true;
                    }
                }
            }
            finally
            {
            }
            return retItalicSelectable;
        }
    }

    /// <summary>
    /// フォントスタイルのリストを持つクラス
    /// </summary>
    internal class CDtFontWeightCollection
    {
        /// <summary>
        /// 標準スタイルで定義する<see cref="Typeface"/>にセットされている
        /// <see cref="FontWeight"/>のリスト
        /// </summary>
        /// <seealso cref="ObliqueWeights"/>
        internal List<FontWeight> NormalWeights { get; set; }
        /// <summary>
        /// 斜体スタイルで定義する標準スタイルで定義する<see cref="Typeface"/>にセットされている
        /// <see cref="FontWeight"/>のリスト。
        /// </summary>
        /// <seealso cref="NormalWeights"/>
        internal List<FontWeight> ItalicWeights { get; set; }
        /// <summary>
        /// スラント付きスタイルで定義する標準スタイルで定義する<see cref="Typeface"/>にセットされている
        /// <see cref="FontWeight"/>のリスト
        /// </summary>
        /// <seealso cref="ItalicWeights"/>
        /// <seealso cref="NormalWeights"/>
        internal List<FontWeight> ObliqueWeights { get; set; }


        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal CDtFontWeightCollection()
        {
            try
            {
                // The lists start empty rather than null, so callers can read Count and call Add
                // without null checks.
                this.NormalWeights = new List<FontWeight>();
                this.ItalicWeights = new List<FontWeight>();
                this.ObliqueWeights = new List<FontWeight>();
            }
            finally
            {
            }
        }

        public override string ToString()
        {
            // The list properties are interpolated by their type names, not by their elements.
            string message = $"Base:{base.ToString()} {nameof(NormalWeights)}:{NormalWeights} " +
                $" {nameof(ItalicWeights)}:{ItalicWeights} {nameof(ObliqueWeights)}:{ObliqueWeights}";
            return message.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// 斜体可能かどうかと太字可能かを持つクラス
    /// </summary>
    public class CDtFontStyleSelectable
    {
        /// <summary>
        /// このフォントのフォントウェイトで太字可能な物が存在するかどうかを取得します
        /// </summary>
        public bool BoldSelectable { get; set; }

        /// <summary>
        /// このフォントのフォントスタイルで斜体可能な物が存在するかどうかを取得します
        /// </summary>
        public bool ItalicSelectable { get; set; }

        /// <summary>コンストラクタ</summary>
        public CDtFontStyleSelectable()
        {
            try
            {
                // Both flags start false, and GetFontStyleSelectable only ever sets them to true.
                this.BoldSelectable = false;
                this.ItalicSelectable = false;
            }
            finally
            {
            }
        }

        public override string ToString()
        {
            string message = $"Base:{base.ToString()} {nameof(BoldSelectable)}:{BoldSelectable} " +
                $"{nameof(ItalicSelectable)}:{ItalicSelectable}";

            return message.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
