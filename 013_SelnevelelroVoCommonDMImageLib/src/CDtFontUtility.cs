/*
 * Maps Win32 font names to WPF fonts and picks the weight, style and stretch that best match the
 * requested font. A private list of CDtFontMatchingTable records is built once from the system
 * typefaces the first time GetMatchingFontTable runs, and it is kept for the life of the process.
 * GetMatchingFontTable searches that list in four passes of decreasing strictness. Each public
 * Get…Weight/Style/Stretch method first narrows a WPF family's typefaces to those whose Win32
 * family names, obtained from CDtFontCache, include the given name. A private overload then
 * chooses from that subset. Null arguments, or an empty subset, fall back to a fixed default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Selnevel.elroVo.Common.FontCache;

namespace Selnevel.elroVo.Common.DMImageLib
{
    ///-------------------------------------------------------------------
    /// <summary>
    /// Windows用のフォント情報を操作するクラス
    /// </summary>
    ///-------------------------------------------------------------------
    public static class CDtFontUtility
    {
        /// <summary>
        /// Windows用のフォントマッチングテーブル
        /// </summary>
        private static List<CDtFontMatchingTable> s_fontMatchingTable; 

        ///-------------------------------------------------------------------
        /// <summary>
        /// 指定したカルチャを基準とした、Windows上のフォント名を取得します。
        /// </summary>
        /// <param name="i_win32FontName">Win32型フォント名</param>
        ///<returns>
        /// 指定したカルチャを基準とした、Windows上のフォント名
        ///</returns>
        ///-------------------------------------------------------------------
        public static CDtFontMatchingTable GetMatchingFontTable(string i_win32FontName)
        {
            //--------------------------------------------------
            // Win32でのフォント名とTypefacesの取得
            //--------------------------------------------------
            CDtFontMatchingTable wpfFont = null;
            // The list is built on the first call, even when the name is empty. There is no lock,
            // so two threads that arrive at the same time may each build and assign a list.
            if( null == s_fontMatchingTable )
            {
                s_fontMatchingTable = getWin32ToWpfFontMatchingList();
            }
            if( string.IsNullOrEmpty( i_win32FontName ) )
            {
                // A null or empty name returns null without searching.
                return wpfFont;
            }
            //--------------------------------------------------
            // 文化情報付きのフォント名でマッチング
            //--------------------------------------------------
            foreach( CDtFontMatchingTable fmtElement in s_fontMatchingTable )
            {
                // Every pass returns the first hit in list order. The list follows the order of
                // Fonts.SystemTypefaces.
                if( fmtElement.CulturedName.Equals( i_win32FontName ) )
                {
                    wpfFont = fmtElement;
                    break;
                }
            }
            //--------------------------------------------------
            // カレント文化でのフォント名でマッチング
            //--------------------------------------------------
            if( wpfFont == null )
            {
                foreach( CDtFontMatchingTable fmtElement in s_fontMatchingTable )
                {
                    // The second pass matches the name for the current culture (not the UI
                    // culture) in each record's full name dictionary.
                    if( fmtElement.Win32FamilyNames.ContainsKey( System.Globalization.CultureInfo.CurrentCulture )
                     && fmtElement.Win32FamilyNames[ System.Globalization.CultureInfo.CurrentCulture ].Equals( i_win32FontName ) )
                    {
                        wpfFont = fmtElement;
                        break;
                    }
                }
            }
            //--------------------------------------------------
            // 英語形式でのフォント名でマッチング
            //--------------------------------------------------
            if( wpfFont == null )
            {
                // The third pass tries the en-US name, so English family names resolve even on a
                // non-English system.
                var enCultureInfo = new System.Globalization.CultureInfo( "en-US" );
                foreach( CDtFontMatchingTable fmtElement in s_fontMatchingTable )
                {
                    if( fmtElement.Win32FamilyNames.ContainsKey( enCultureInfo )
                     && fmtElement.Win32FamilyNames[ enCultureInfo ].Equals( i_win32FontName ) )
                    {
                        wpfFont = fmtElement;
                        break;
                    }
                }
            }
            //--------------------------------------------------
            // fontName が IDictionary の Values に含まれるもの
            // [ LanguageSpecificStringDictionary の Source には
            //   文化情報のない fontName が入ることがあるため ]
            //--------------------------------------------------
            if( wpfFont == null )
            {
                foreach( CDtFontMatchingTable fmtElement in s_fontMatchingTable )
                {
                    // The last pass accepts the name under any culture key. For example, a name
                    // stored only under a culture other than the current one or en-US is found
                    // here.
                    if( fmtElement.Win32FamilyNames.Values.Contains( i_win32FontName ) )
                    {
                        wpfFont = fmtElement;
                        break;
                    }
                }
            }
            return wpfFont;
        }

        /// <summary>
        /// GetNormalWeight
        /// </summary>
        /// <param name="i_fontFamily"></param>
        /// <param name="i_win32Name"></param>
        /// <returns></returns>
        public static System.Windows.FontWeight GetNormalWeight( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name )
        {
            // A null family or name returns the fixed default without touching the font cache.
            // Only a non-null pair pays for enumerating the family's typefaces.
            if( null == i_fontFamily || null == i_win32Name )
            {
                return System.Windows.FontWeights.Normal;
            }
            // If no typeface of the family carries this Win32 name, the subset is empty and the
            // result is Normal.
            return GetNormalWeight( GetWin32Typefaces( i_fontFamily, i_win32Name ) );
        }

        /// <summary>
        /// GetBoldWeight
        /// </summary>
        /// <param name="i_fontFamily"></param>
        /// <param name="i_win32Name"></param>
        /// <returns></returns>
        public static System.Windows.FontWeight GetBoldWeight( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name )
        {
            if( null == i_fontFamily || null == i_win32Name )
            {
                return System.Windows.FontWeights.Bold;
            }
            // An empty subset yields Bold, which matches the null-argument default.
            return GetBolderWeight( GetWin32Typefaces( i_fontFamily, i_win32Name ) );
        }

        /// <summary>
        /// GetItalicStyle
        /// </summary>
        /// <param name="i_fontFamily"></param>
        /// <param name="i_win32Name"></param>
        /// <returns></returns>
        public static System.Windows.FontStyle GetItalicStyle( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name )
        {
            if( null == i_fontFamily || null == i_win32Name )
            {
                return System.Windows.FontStyles.Italic;
            }
            // Italic is the default both for null arguments and for an empty subset.
            return GetItalicStyle( GetWin32Typefaces( i_fontFamily, i_win32Name ) );
        }

        /// <summary>
        /// GetNormalStyle
        /// </summary>
        /// <param name="i_fontFamily"></param>
        /// <param name="i_win32Name"></param>
        /// <returns></returns>
        public static System.Windows.FontStyle GetNormalStyle( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name )
        {
            if( null == i_fontFamily || null == i_win32Name )
            {
                return System.Windows.FontStyles.Normal;
            }
            return GetNormalStyle( GetWin32Typefaces( i_fontFamily, i_win32Name ) );
        }

        /// <summary>
        /// GetFontStrech
        /// </summary>
        /// <param name="i_fontFamily"></param>
        /// <param name="i_win32Name"></param>
        /// <param name="weight"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public static System.Windows.FontStretch GetFontStrech( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name, System.Windows.FontWeight weight, System.Windows.FontStyle style )
        {
            if( null == i_fontFamily || null == i_win32Name )
            {
                return System.Windows.FontStretches.Normal;
            }
            // The weight and style passed in are matched exactly against each typeface, so callers
            // should pass values obtained from the methods above.
            return GetFontStrech( GetWin32Typefaces( i_fontFamily, i_win32Name ), weight, style );
        }

        /// <summary>
        /// GetWin32FamilyNames
        /// </summary>
        private static System.Collections.Generic.IDictionary<System.Globalization.CultureInfo, string> GetWin32FamilyNames(System.Windows.Media.Typeface i_typeface)
        {
            // The empty-subset defaults above depend on CDtFontCache returning a non-null
            // dictionary for every typeface of the family.
            return CDtFontCache.GetWin32FamilyNames(i_typeface);
        }

        /// <summary>
        /// GetWin32Typefaces
        /// </summary>
        private static System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> GetWin32Typefaces( System.Windows.Media.FontFamily i_fontFamily, string i_win32Name )
        {
            // Each typeface of the family is kept if any culture's Win32 family name equals
            // i_win32Name exactly, with case-sensitive ordinal string equality.
            ICollection<Typeface> typefaces = i_fontFamily.GetTypefaces();

            System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> win32Typefaces = new System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface>();

            foreach ( Typeface typeface in typefaces )
            {
                if (GetWin32FamilyNames(typeface).Values.Contains(i_win32Name))
                {
                    win32Typefaces.Add(typeface);
                }
            }
            return win32Typefaces;
        }
        
        /// <summary>
        /// より適切な(音引きなしの)常態のフォント設定を取得する
        /// </summary>
        private static System.Windows.FontWeight GetNormalWeight( System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> typefaces )
        {
            if( 0 < typefaces.Count )
            {
                // The lightest weight wins. For example, typefaces of weight 400 and 700 give 400,
                // and 300 and 700 give 300. Ties keep the earlier typeface.
                System.Windows.FontWeight fontWeight = typefaces[ 0 ].Weight;
                foreach( Typeface typeface in typefaces )
                {
                    int weight = fontWeight.ToOpenTypeWeight();
                    if( typeface.Weight.ToOpenTypeWeight() < weight )
                    {
                        fontWeight = typeface.Weight;
                    }
                }
                return fontWeight;
            }
            return System.Windows.FontWeights.Normal;
        }

        /// <summary>
        /// より適切な(音引きなしのBoldな)フォント設定を取得する
        /// </summary>
        private static System.Windows.FontWeight GetBolderWeight( System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> i_typefaces )
        {
            if( 0 < i_typefaces.Count )
            {
                // The heaviest weight wins. For example, 400 and 700 give 700, and 400, 700 and
                // 900 give 900.
                System.Windows.FontWeight fontWeight = i_typefaces[ 0 ].Weight;

                foreach( Typeface typeface in i_typefaces )
                {
                    int weight = fontWeight.ToOpenTypeWeight();
                    int newWeight = typeface.Weight.ToOpenTypeWeight();
                    if( weight < newWeight )
                    {
                        fontWeight = typeface.Weight;
                    }
                }

                if (fontWeight != System.Windows.FontWeights.Bold 
                    && fontWeight != System.Windows.FontWeights.Normal  
                    && fontWeight != System.Windows.FontWeights.Black)
                {
                    System.Console.WriteLine("");
                }

                // The value returned is the heaviest weight found, whether or not it is one of the
                // named Bold, Normal or Black values.
                return fontWeight;
            }
            return System.Windows.FontWeights.Bold;
        }

        /// <summary>
        /// より適切な(音引きなしの)常態のスタイル設定を取得する
        /// </summary>
        private static System.Windows.FontStyle GetNormalStyle( System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> typefaces )
        {
            if( 0 < typefaces.Count )
            {
                // The order of preference is any Normal typeface first, then any Italic, then
                // Oblique as the last resort, which covers a subset whose typefaces are neither
                // Normal nor Italic.
                bool italic = false;
                foreach( Typeface typeface in typefaces )
                {
                    if( typeface.Style == System.Windows.FontStyles.Normal )
                    {
                        return System.Windows.FontStyles.Normal;
                    }
                    if( ! italic )
                    {
                        italic = typeface.Style.Equals( System.Windows.FontStyles.Italic );
                    }
                }
                if( italic )
                {
                    return System.Windows.FontStyles.Italic;
                }
                return System.Windows.FontStyles.Oblique;
            }
            return System.Windows.FontStyles.Normal;
        }

        /// <summary>
        /// より適切な(音引きなしのItalicな)スタイル設定を取得する
        /// </summary>
        private static System.Windows.FontStyle GetItalicStyle( System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> typefaces )
        {
            // Any Italic typeface returns Italic at once. Otherwise Oblique is used if one exists,
            // and Italic is returned for an empty subset or one with only Normal typefaces.
            bool oblique = false;
            foreach( Typeface typeface in typefaces )
            {
                System.Windows.FontStyle fontStyle = typeface.Style;
                if( fontStyle.Equals( System.Windows.FontStyles.Italic ) )
                {
                    return System.Windows.FontStyles.Italic;
                }
                if( ! oblique )
                {
                    oblique = typeface.Style.Equals( System.Windows.FontStyles.Oblique );
                }
            }
            if( oblique )
            {
                return System.Windows.FontStyles.Oblique;
            }
            return System.Windows.FontStyles.Italic;
        }

        /// <summary>
        /// より適切なフォント幅を取得する
        /// </summary>
        private static System.Windows.FontStretch GetFontStrech( System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface> typefaces, System.Windows.FontWeight weight, System.Windows.FontStyle style )
        {
            // The first typeface matching both the weight and the style gives the stretch. Without
            // one, the first typeface's stretch is used, and Normal is used for an empty subset.
            foreach( Typeface typeface in typefaces )
            {
                if( typeface.Weight == weight && typeface.Style == style )
                {
                    return typeface.Stretch;
                }
            }
            if( 0 < typefaces.Count )
            {
                return typefaces[ 0 ].Stretch;
            }
            return System.Windows.FontStretches.Normal;
        }

        /// <summary>
        /// Win32とWPF(.NET Framework)のフォント名・フォント情報を紐付ける
        /// </summary>
        private static List<CDtFontMatchingTable> getWin32ToWpfFontMatchingList()
        {
            List<CDtFontMatchingTable> wpfFontList = null;
            try
            {
                // Entry and exit are logged through the finally block, so the end entry is written
                // even if an exception escapes.
                CDtDMImageLibDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null );
                System.Globalization.CultureInfo enCultureInfo = new System.Globalization.CultureInfo( "en-US" );
                // The en-US XmlLanguage is the key used below to read each typeface's English WPF
                // family name.
                var enLang = ( new System.Windows.Markup.XmlLanguageConverter() )
                    .ConvertFrom( null, enCultureInfo, enCultureInfo.Name )
                    as System.Windows.Markup.XmlLanguage;
                wpfFontList = new List<CDtFontMatchingTable>();

                foreach( Typeface i_typeface in System.Windows.Media.Fonts.SystemTypefaces )
                {
                    // A null dictionary from the cache skips the typeface, so it never appears in
                    // any record.
                    System.Collections.Generic.IDictionary<System.Globalization.CultureInfo, string> win32FamilyNames = CDtFontCache.GetWin32FamilyNames(i_typeface);

                    if( ( null != win32FamilyNames ) )
                    {
                        try
                        {
                            // In practice only the first culture key decides the typeface's
                            // record. When a new record is created, that record holds this same
                            // dictionary, so the next key finds it, sees the typeface already
                            // listed, and breaks.
                            foreach( System.Globalization.CultureInfo culture in win32FamilyNames.Keys )
                            {
                                System.Globalization.CultureInfo cultureInfo = culture;
                                string culturedName = win32FamilyNames[ culture ];
                                //すでにwpfMatchingTable中にあるものを検索する。
                                //Culture = IDictionary.Key (Win32, "ＭＳ　Ｐゴシック")
                                //HashName FamilyNames IDictionary.Key (IDictionary.Keyをさらにこのプロパティでインデックス化する ("ja-JP"
                                //Value  = IDictionary.Value
                                var findItem = wpfFontList.Where( item => item.Win32FamilyNames.ContainsKey( culture ) && item.Win32FamilyNames[ culture ].Equals( culturedName ) );
                                if( 0 < findItem.Count() )
                                {
                                    //見つかると言うことは同じ、ウェイトやスタイルが違うフォントなのに重複登録されるから通らないはず。
                                    //重複かどうか調べる。
                                    //複数（しかももとはひとつだったはずのもの）の検出はありえない。とりあえず警告だけして検出できた最初のものにする
                                    List<CDtFontMatchingTable> linqStatement = findItem.ToList();
                                    // More than one match is only logged. The typeface joins the
                                    // first matching record.
                                    if (linqStatement.Count != 1)
                                    {
                                        CDtDMImageLibDefines.Logger.LogWarning(
                                            "【FontMatching】matching plural font: {0}[:{1}]",
                                            culturedName, culture.ToString() );
                                    }
                                    // 同じタイプフェースは複数登録できないので確認
                                    if (linqStatement[0].Typefaces.Contains(i_typeface))
                                    {
                                        break;
                                    }
                                    linqStatement[0].Typefaces.Add( i_typeface );
                                    break;
                                }
                                //見つからなかったら
                                //CurrentUICulture がfontNamesに入っているか。
                                //だめならcultureを使用
                                if( win32FamilyNames.ContainsKey( System.Globalization.CultureInfo.CurrentUICulture ) )
                                {
                                    cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
                                    culturedName = win32FamilyNames[ cultureInfo ];
                                }
                                //紐付くフォント名が"@"で始まる場合はこのエレメント行不要
                                //
                                if( culturedName.StartsWith( "@", StringComparison.Ordinal ) )
                                {
                                    //システムがTateyoko向けに提供するフォント名 API などでは ”@ﾒｲﾘｵ" から始まる名称が使用される
                                    break;
                                }

                                //IDictionary Win32
                                //Culture と Value のペア
                                //また、wpf は Win32の日本語フォントをもっていないので Win32の日本語フォントfont.FontFamily.FamilyNames 
                                //では Win32の日本語フォントを取得できない。source を見るとWin32の日本語フォント ”ＭＳ ゴシック”は帰ってくるので、HASHマッチの為混ぜる。

                                string wpfFontName = i_typeface.FontFamily.Source;
                                if( i_typeface.FontFamily.FamilyNames.ContainsKey( enLang ) )
                                {
                                    wpfFontName = i_typeface.FontFamily.FamilyNames[ enLang ];
                                }

                                //新しいので作成
                                CDtFontMatchingTable wpfFont = new CDtFontMatchingTable();
                                wpfFont.CultureInfo = cultureInfo;
                                wpfFont.CulturedName = culturedName;
                                // The record keeps a reference to the cache's dictionary, not a
                                // copy, and the lookups in GetMatchingFontTable read it later.
                                wpfFont.Win32FamilyNames = win32FamilyNames;
                                wpfFont.WpfFontName = wpfFontName;
                                wpfFont.Typefaces = new System.Collections.ObjectModel.Collection<System.Windows.Media.Typeface>();
                                wpfFont.Typefaces.Add( i_typeface );
                                wpfFontList.Add( wpfFont );
                            }
                        }
                        catch( ArgumentNullException e )
                        {
                            // Only these three exception types are caught, and only around one
                            // typeface. The keys not yet processed for that typeface are lost, and
                            // the loop moves on to the next typeface.
                            CDtDMImageLibDefines.Logger.LogErrorException( e );
                        }
                        catch( ArgumentException e )
                        {
                            CDtDMImageLibDefines.Logger.LogErrorException( e );
                        }
                        catch( OverflowException e )
                        {
                            CDtDMImageLibDefines.Logger.LogErrorException( e );
                        }
                    }
                }
            }
            finally
            {
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd( 
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}",
                    wpfFontList );
            }
            // The same list object is returned and then kept by GetMatchingFontTable, so the
            // records and their typeface collections remain shared and mutable.
            return wpfFontList;
        }

    }
}
