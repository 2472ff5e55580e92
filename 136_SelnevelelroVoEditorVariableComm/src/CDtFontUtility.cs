/*
 * Maps Win32 font family names to WPF fonts and picks the weights, styles and stretches that the
 * installed typefaces actually provide. On the first GetMatchingFontTable call,
 * getWin32ToWpfFontMatchingList groups every system typeface into CDtFontMatchingTable entries by
 * their Win32 family names. That list is kept in a static field and is not rebuilt afterward. The
 * weight, style and stretch getters first narrow a FontFamily's typefaces to those carrying the
 * given Win32 name through GetWin32Typefaces, then choose within that subset. When an argument is
 * null or the subset is empty, they fall back to a WPF default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Selnevel.elroVo.Common.FontCache;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// フォント総合管理クラス
    /// </summary>
    public static class CDtFontUtility
    {
        #region プライベートメンバ

        /// <summary>
        /// フォントマッチングリスト
        /// </summary>
        private static List<CDtFontMatchingTable> s_fontMatchingTable;

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// WIN32 フォントからフォントマッチング情報を取得する
        /// </summary>
        /// <param name="i_win32FontName">WIN32フォント名</param>
        /// <returns>フォントマッチング情報</returns>
        public static CDtFontMatchingTable GetMatchingFontTable(string i_win32FontName)
        {
            CDtFontMatchingTable matchingTable = null;
            try
            {
                #region フォントマッチングリスト取得

                // The list is built on the first call and reused by every later call. It is built
                // even for an empty name, because the argument check comes after this step.
                if (s_fontMatchingTable == null)
                {
                    s_fontMatchingTable = getWin32ToWpfFontMatchingList();
                }

                #endregion

                #region エラーチェック

                if (string.IsNullOrEmpty(i_win32FontName))
                {
                    return matchingTable;
                }

                #endregion

                #region 日本語環境のWIN32名と Wpf名を突き合わせる

                // The search runs up to four passes, each only if the previous one found nothing:
                // the entry's CulturedName, then its Win32 name in the current culture, then its
                // en-US name, then its name in any culture. All comparisons are ordinal and
                // case-sensitive. Within a pass, the first entry in list order wins. For example,
                // a name that exists only under some third culture is found only in the last pass.
                foreach (CDtFontMatchingTable wpfFont in s_fontMatchingTable)
                {
                    if (!wpfFont.CulturedName.Equals(i_win32FontName))
                    {
                        continue;
                    }

                    matchingTable = wpfFont;
                    break;
                }

                #endregion

                #region 日本語環境 win32名リストから探す

                if (matchingTable == null)
                {
                    foreach (CDtFontMatchingTable wpfFont in s_fontMatchingTable)
                    {
                        if (!wpfFont.Win32FamilyNames.ContainsKey(CultureInfo.CurrentCulture))
                        {
                            continue;
                        }

                        if (!wpfFont.Win32FamilyNames[CultureInfo.CurrentCulture].Equals(i_win32FontName))
                        {
                            continue;
                        }

                        matchingTable = wpfFont;
                        break;
                    }
                }

                #endregion

                #region 英語リストから探す

                if (matchingTable == null)
                {
                    // Lets an English family name match when the current culture's Win32 name for
                    // that font is different.
                    var enUs = new CultureInfo("en-US");
                    foreach (CDtFontMatchingTable wpfFont in s_fontMatchingTable)
                    {
                        if (!wpfFont.Win32FamilyNames.ContainsKey(enUs))
                        {
                            continue;
                        }

                        if (!wpfFont.Win32FamilyNames[enUs].Equals(i_win32FontName))
                        {
                            continue;
                        }

                        matchingTable = wpfFont;
                        break;
                    }
                }

                #endregion

                #region それでも見つからないとき、日本語or英語名のどちらかが一致するものを探して返す

                if (matchingTable == null)
                {
                    foreach (CDtFontMatchingTable wpfFont in s_fontMatchingTable)
                    {
                        if (!wpfFont.Win32FamilyNames.Values.Contains(i_win32FontName))
                        {
                            continue;
                        }

                        matchingTable = wpfFont;
                        break;
                    }
                }

                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", matchingTable);
            }
            return matchingTable;
        }

        /// <summary>
        /// フォントファミリからStandardWeightを取得する
        /// </summary>
        /// <param name="i_fontFamily">指定するフォントファミリ</param>
        /// <param name="i_win32Name">指定するファミリフォント名</param>
        /// <returns>OS に備わっている標準の書体の太さ</returns>
        public static FontWeight GetNormalWeight(FontFamily i_fontFamily, string i_win32Name)
        {
            // Returns Normal without scanning when either argument is null. Otherwise it returns
            // the lightest weight among the typefaces that carry i_win32Name.
            FontWeight weight = FontWeights.Normal;

            if (i_fontFamily == null || i_win32Name == null)
            {
                return weight;
            }

            weight = GetNormalWeight(GetWin32Typefaces(i_fontFamily, i_win32Name));

            return weight;
        }

        /// <summary>
        /// フォントファミリから Boldフォント取得
        /// </summary>
        /// <param name="i_fontFamily">指定するフォントファミリ</param>
        /// <param name="i_win32Name">指定するファミリフォント名</param>
        /// <returns>OS に備わっている太さ一番大きいtypeFace</returns>
        public static FontWeight GetBoldWeight(FontFamily i_fontFamily, string i_win32Name)
        {
            // Null arguments give Bold. Otherwise it returns the heaviest weight among the
            // matching typefaces, which may not be Bold itself.
            FontWeight weight = FontWeights.Bold;

            if (i_fontFamily == null || i_win32Name == null)
            {
                return weight;
            }

            weight = GetBolderWeight(GetWin32Typefaces(i_fontFamily, i_win32Name));

            return weight;
        }

        /// <summary>
        /// フォントファミリから現在のStyleSynthesisを取得する
        /// </summary>
        /// <param name="i_fontFamily">指定するフォントファミリ</param>
        /// <param name="i_win32Name">指定するファミリフォント名</param>
        /// <returns>OS に備わっているイタリック体, もしくは斜体</returns>
        public static FontStyle GetItalicStyle(FontFamily i_fontFamily, string i_win32Name)
        {
            // Null arguments give Italic. Otherwise it returns Italic or Oblique, depending on
            // which styles the matching typefaces offer.
            FontStyle style = FontStyles.Italic;

            if (i_fontFamily == null || i_win32Name == null)
            {
                return style;
            }

            style = GetItalicStyle(GetWin32Typefaces(i_fontFamily, i_win32Name));

            return style;
        }

        /// <summary>
        /// フォントファミリから 標準Styleを取得する
        /// </summary>
        /// <param name="i_fontFamily">指定するフォントファミリ</param>
        /// <param name="i_win32Name">指定するファミリフォント名</param>
        /// <returns>OS に備わっている標準書体</returns>
        public static FontStyle GetNormalStyle(FontFamily i_fontFamily, string i_win32Name)
        {
            FontStyle style = FontStyles.Normal;

            if (i_fontFamily == null || i_win32Name == null)
            {
                return style;
            }

            style = GetNormalStyle(GetWin32Typefaces(i_fontFamily, i_win32Name));

            return style;
        }

        /// <summary>
        /// フォントファミリから現在のFontStretchを取得する
        /// </summary>
        /// <param name="i_fontFamily">指定するフォントファミリ</param>
        /// <param name="i_win32Name">指定するファミリフォント名</param>
        /// <param name="weight">指定するフォントの太さ</param>
        /// <param name="style">指定するフォントStyle</param>
        /// <returns>OS に備わっているフォント幅</returns>
        public static FontStretch GetFontStrech(FontFamily i_fontFamily, String i_win32Name, FontWeight weight, FontStyle style)
        {
            // The weight and style must match a typeface exactly. See the private overload for
            // what happens when none does.
            FontStretch stretch = FontStretches.Normal;

            if (i_fontFamily == null || i_win32Name == null)
            {
                return stretch;
            }

            stretch = GetFontStrech(GetWin32Typefaces(i_fontFamily, i_win32Name), weight, style);

            return stretch;
        }
        #endregion

        /// <summary>
        /// WPF用Typefaceに書かれているWin32フォントファミリ名を辞書型で取得する。
        /// </summary>
        /// <param name="i_typeface">WPF用のTypeface</param>
        /// <returns>Typefaceに書かれているWin32フォントファミリ名の辞書型</returns>
        private static IDictionary<CultureInfo, string> GetWin32FamilyNames(Typeface i_typeface)
        {
            // Turns any exception from the font cache into an empty dictionary after logging and
            // dumping it. A typeface whose names cannot be read therefore drops out of
            // GetWin32Typefaces instead of aborting the search.
            IDictionary<CultureInfo, string> familyNames = null;
            try
            {
                familyNames = CDtFontCache.GetWin32FamilyNames(i_typeface);
            }
            catch (System.Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtEAnalysis.dumpUnhandledException(e);
                familyNames = new Dictionary<CultureInfo, string>();
            }
            return familyNames;
        }

        #region プライベートメソッド

        /// <summary>
        /// FontFamilyからwin32.nameが一致しているTypefaceを返す。
        /// </summary>
        /// <param name="i_fontFamily">ターゲット</param>
        /// <param name="i_win32Name">win32.name</param>
        /// <returns></returns>
        private static Collection<Typeface> GetWin32Typefaces(FontFamily i_fontFamily, string i_win32Name)
        {
            // Keeps only the typefaces of the family whose Win32 names, in any culture, include
            // i_win32Name. For example, if the regular and bold faces carry one name and a light
            // face carries another, asking for the first name returns just the regular and bold
            // faces.
            ICollection<Typeface> typefaces = i_fontFamily.GetTypefaces();

            var win32Typefaces = new Collection<Typeface>();

            foreach (Typeface typeface in typefaces)
            {
                if (GetWin32FamilyNames(typeface).Values.Contains(i_win32Name))
                {
                    win32Typefaces.Add(typeface);
                }
            }

            return win32Typefaces;
        }

        /// <summary>
        /// 指定したフォントTypefaceからStandardWeightを取得する
        /// </summary>
        /// <param name="typefaces">指定するフォントTypeface</param/>
        /// <returns>OS に備わっている標準の書体の太さ</returns>
        private static FontWeight GetNormalWeight(Collection<Typeface> typefaces)
        {
            // Picks the lowest OpenType weight present; faces of 300, 400 and 700 give 300. Among
            // equal weights, the earlier face is kept. An empty collection gives
            // FontWeights.Normal.
            if (0 < typefaces.Count)
            {
                FontWeight normalWeight = typefaces[0].Weight;

                foreach (Typeface typeface in typefaces)
                {
                    int currentWeight = normalWeight.ToOpenTypeWeight();

                    if (typeface.Weight.ToOpenTypeWeight() < currentWeight)
                    {
                        normalWeight = typeface.Weight;
                    }
                }

                return normalWeight;
            }
            return FontWeights.Normal;
        }

        /// <summary>
        /// 指定したTypefaceからBoldTypeface取得
        /// </summary>
        /// <param name="i_typefaces">検索元のTypefaces</param>
        /// <returns>OS に備わっている太さ一番大きいtypeFace</returns>
        private static FontWeight GetBolderWeight(Collection<Typeface> i_typefaces)
        {
            // Picks the highest OpenType weight present; faces of 400 and 700 give 700. A subset
            // containing only 400 gives 400 rather than Bold. An empty collection gives
            // FontWeights.Bold.
            if (0 < i_typefaces.Count)
            {
                FontWeight bolderWeight = i_typefaces[0].Weight;

                foreach (Typeface typeface in i_typefaces)
                {
                    int currentWeight = bolderWeight.ToOpenTypeWeight();
                    int now = typeface.Weight.ToOpenTypeWeight();

                    if (currentWeight < now)
                    {
                        bolderWeight = typeface.Weight;
                    }
                }

                if (bolderWeight != FontWeights.Bold &&
                    bolderWeight != FontWeights.Normal &&
                    bolderWeight != FontWeights.Black)
                {
                    System.Console.WriteLine("");
                }

                return bolderWeight;
            }
            return FontWeights.Bold;
        }

        /// <summary>
        /// 指定したフォントTypefaceから標準Styleを取得する
        /// </summary>
        /// <param name="typefaces">指定するフォントTypeface</param/>
        /// <returns>OS に備わっている標準の書体</returns>
        private static FontStyle GetNormalStyle(Collection<Typeface> typefaces)
        {
            // Returns Normal as soon as any face is upright. Otherwise it returns Italic if at
            // least one face is Italic, else Oblique. For example, {Italic, Oblique} gives Italic
            // and {Oblique} gives Oblique. An empty collection gives Normal.
            if (0 < typefaces.Count)
            {
                var findSlatedItalic = false;
                foreach (Typeface typeface in typefaces)
                {
                    if (typeface.Style == FontStyles.Normal)
                    {
                        return FontStyles.Normal;
                    }
                    if (!findSlatedItalic)
                    {
                        findSlatedItalic = typeface.Style.Equals(FontStyles.Italic);
                    }
                }
                return findSlatedItalic ? FontStyles.Italic : FontStyles.Oblique;
            }
            return FontStyles.Normal;
        }

        /// <summary>
        /// 指定したTypefaceからイタリックスタイルのFontを取得する
        /// </summary>
        /// <param name="typefaces">指定するTypeface</param>
        /// <returns>OS に備わっているイタリック体, もしくは斜体 </returns>
        private static FontStyle GetItalicStyle(Collection<Typeface> typefaces)
        {
            // Prefers a true Italic face, then Oblique. With neither, including an empty
            // collection, it still returns Italic. For example, {Normal, Oblique} gives Oblique.
            var isFindObliqueFlg = false;
            foreach (Typeface typeface in typefaces)
            {
                var returnStyle = typeface.Style;
                if (returnStyle.Equals(FontStyles.Italic))
                {
                    return FontStyles.Italic;
                }
                if (!isFindObliqueFlg)
                {
                    isFindObliqueFlg = typeface.Style.Equals(FontStyles.Oblique);
                }
            }
            return isFindObliqueFlg ? FontStyles.Oblique : FontStyles.Italic;
        }

        /// <summary>
        /// 指定したフォントウエイトを持つ書体を検索し、
        /// OS に備わっている現在のフォント幅
        /// （圧縮・伸張のために使用されます）を取得します。
        /// </summary>
        /// <param name="typefaces">指定するフォントTypeface</param/>
        /// <param name="weight">指定するフォントの太さ</param>
        /// <param name="style">指定する書体の種類</param>
        /// <returns>OS に備わっているフォント幅 </returns>
        private static FontStretch GetFontStrech(Collection<Typeface> typefaces,
                                          FontWeight weight,
                                          FontStyle style)
        {
            // The first face with exactly the requested weight and style supplies the stretch.
            // Without one, the first face's stretch is used. With no faces, the result is Normal.
            foreach (Typeface typeface in typefaces)
            {
                if (typeface.Weight == weight && typeface.Style == style)
                {
                    return typeface.Stretch;
                }
            }
            if (0 < typefaces.Count)
            {
                return typefaces[0].Stretch;
            }
            return FontStretches.Normal;
        }
        #endregion
        /// <summary>
        /// Groups all system typefaces into matching entries. For each typeface it walks the
        /// typeface's Win32 names by culture. The first culture whose name equals an existing
        /// entry's name for that culture adds the typeface to that entry and ends work on the
        /// typeface; while no culture matches, a new entry is created. For example, with names
        /// {en-US: A, ja-JP: B}, en-US finds nothing, so an entry is added. ja-JP then matches that
        /// new entry through the same dictionary, the typeface is already present, and the loop
        /// stops.
        /// </summary>
        private static List<CDtFontMatchingTable> getWin32ToWpfFontMatchingList()
        {
            List<CDtFontMatchingTable> matchingList = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                var ciEnus = new CultureInfo("en-US");
                // FontFamily.FamilyNames is keyed by XmlLanguage rather than CultureInfo, so en-US
                // is converted once here for the lookups below.
                var xmlLanguageEnUs = new XmlLanguageConverter().ConvertFrom(null, ciEnus, ciEnus.Name) as XmlLanguage;

                matchingList = new List<CDtFontMatchingTable>();
                foreach (Typeface systemTypeface in Fonts.SystemTypefaces)
                {
                    IDictionary<CultureInfo, string> win32FamilyNames = CDtFontCache.GetWin32FamilyNames(systemTypeface);

                    // Typefaces for which the cache returns no name dictionary are left out of the
                    // list.
                    if (win32FamilyNames == null)
                    {
                        continue;
                    }

                    try
                    {
                        foreach (CultureInfo culture in win32FamilyNames.Keys)
                        {
                            var ci = culture;
                            string culturedName = win32FamilyNames[culture];
                            IEnumerable<CDtFontMatchingTable> list = matchingList.Where(wpfFont => wpfFont.Win32FamilyNames.ContainsKey(culture) && wpfFont.Win32FamilyNames[culture].Equals(culturedName));

                            if (0 < list.Count())
                            {
                                List<CDtFontMatchingTable> cantch = list.ToList();

                                // Several entries can share a name for one culture. In that case a
                                // warning is logged and the typeface is added only to the first of
                                // them.
                                if (cantch.Count != 1)
                                {
                                    CDtDefines.Logger.LogWarning("【FontMatching】matching plural font: {0}[:{1}]", culturedName, culture.ToString());
                                }

                                if (!cantch[0].Typefaces.Contains(systemTypeface))
                                {
                                    cantch[0].Typefaces.Add(systemTypeface);
                                }
                                break;
                            }
                            else
                            {
                                // The new entry's display name prefers the current UI culture's
                                // Win32 name. If there is none, it uses the name of the culture
                                // being visited.
                                if (win32FamilyNames.ContainsKey(CultureInfo.CurrentUICulture))
                                {
                                    ci = CultureInfo.CurrentUICulture;
                                    culturedName = win32FamilyNames[ci];
                                }

                                // A name starting with "@" ends processing of this typeface, so
                                // that typeface creates no entry of its own.
                                if (culturedName.StartsWith("@", StringComparison.Ordinal))
                                {
                                    break;
                                }

                                // The WPF name is the family's en-US name when it has one,
                                // otherwise its Source string.
                                string wpfFontname = systemTypeface.FontFamily.Source;
                                if (systemTypeface.FontFamily.FamilyNames.ContainsKey(xmlLanguageEnUs))
                                {
                                    wpfFontname = systemTypeface.FontFamily.FamilyNames[xmlLanguageEnUs];
                                }
                                var matchingTable = new CDtFontMatchingTable();
                                matchingTable.CultureInfo = ci;
                                matchingTable.CulturedName = culturedName;
                                // The entry keeps this typeface's own name dictionary, and later
                                // typefaces are compared against it.
                                matchingTable.Win32FamilyNames = win32FamilyNames;
                                matchingTable.WpfFontName = wpfFontname;
                                matchingTable.Typefaces = new Collection<Typeface>();
                                matchingTable.Typefaces.Add(systemTypeface);
                                matchingList.Add(matchingTable);
                            }
                        }
                    }
                    catch (ArgumentNullException ee)
                    {
                        // Only these three exception types are handled per typeface. The typeface
                        // is dumped and logged, and the scan moves on to the next one; any other
                        // exception leaves the method.
                        CDtEAnalysis.dumpUnhandledException(ee);
                        CDtDefines.Logger.LogErrorException(ee);
                    }
                    catch (ArgumentException ee)
                    {
                        CDtEAnalysis.dumpUnhandledException(ee);
                        CDtDefines.Logger.LogErrorException(ee);
                    }
                    catch (OverflowException ee)
                    {
                        CDtEAnalysis.dumpUnhandledException(ee);
                        CDtDefines.Logger.LogErrorException(ee);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", matchingList);
            }
            return matchingList;
        }
    }

    /// <summary>
    /// Data holder for one group of typefaces that share Win32 family names. CultureInfo and
    /// CulturedName record which culture's name identifies the entry; nothing here checks that the
    /// properties agree with each other.
    /// </summary>
    public class CDtFontMatchingTable
    {
        public CultureInfo CultureInfo
        {
            get;
            set;
        }

        public string CulturedName
        {
            get;
            set;
        }

        public string WpfFontName
        {
            get;
            set;
        }

        public IDictionary<CultureInfo, string> Win32FamilyNames
        {
            get;
            set;
        }

        public Collection<Typeface> Typefaces
        {
            get;
            set;
        }

        public override string ToString()
        {
            return new StringBuilder().Append("CultureInfo:").Append(CultureInfo).Append("; CulturedName:").Append(CulturedName).Append("; WpfFontName:").Append(WpfFontName).Append("; Win32FamilyNames:").Append(Win32FamilyNames).Append("; Typefaces:").Append(Typefaces).ToString();
        }

        /// <summary>
        /// 比較処理
        /// WpfFontName、CulturedNameの順に比較
        /// </summary>
        /// <param name="i_value"> 比較対象 </param>
        /// <returns> 
        /// 小さい場合 = マイナス
        /// 等しい場合 = ゼロ
        /// 大きい場合 = プラス
        /// </returns>
        public int CompareTo(object i_value)
        {
            // Orders entries by WpfFontName and breaks ties with CulturedName, both compared with
            // current-culture rules under StringSort. A null argument or one of another type
            // throws ArgumentException.
            CDtFontMatchingTable obj = i_value as CDtFontMatchingTable;

            if (obj == null)
            {
                throw new ArgumentException("比較対象がCDtFontMatchingTableではありません");
            }

            var compare = string.Compare(WpfFontName, obj.WpfFontName, CultureInfo.CurrentCulture, CompareOptions.StringSort);

            if (compare == 0)
            {
                compare = string.Compare(CulturedName, obj.CulturedName, CultureInfo.CurrentCulture, CompareOptions.StringSort);
            }

            return compare;
        }
    }
}
