/*
 * Builds the WPF font properties (text, size, colour, family, weight, style, stretch and
 * decorations) from a Win32 font setting. The constructor drops one leading "@" from the face name
 * and converts the name to the current culture through CDtFontManager. It then looks the name up
 * in CDtFontUtility's matching table to get a WPF family, or falls back to the system caption
 * font. Weight and style are chosen from that family's typefaces, and stretch is chosen last
 * because it depends on both. Size is scaled by 4/3, and underline and strike-through become a
 * TextDecorationCollection.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Common.DMImageLib
{
    ///-------------------------------------------------------------------
    /// <summary>
    /// WPF用のフォント設定を定義したクラス
    /// </summary>
    ///-------------------------------------------------------------------
    public class CDtWPFFontSetting
    {
        ///-------------------------------------------------------------------
        /// <summary>
        /// テキスト文字列を取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public string Text { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列のフォントサイズを取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public double Size { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列の色を取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public System.Windows.Media.Color Color { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列のフォント名を取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public FontFamily FontFamily { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列のフォント表字の太さを取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public FontWeight FontWeight { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列のフォントの表記スタイルを取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public FontStyle FontStyle { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文字列のフォントの表記幅を取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public FontStretch FontStretch { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// 文書のフォントデコレーションプロパティを取得/設定します。
        /// </summary>
        ///-------------------------------------------------------------------
        public TextDecorationCollection TextDecoration { get; set; }

        ///-------------------------------------------------------------------
        /// <summary>
        /// Win32API（Windows）で用いるフォント設定を基本にWPFのフォント設定を作成する
        /// </summary>
        ///-------------------------------------------------------------------
        public CDtWPFFontSetting( CDtWin32FontSetting i_win32FontSetting )
        {
            string fontName = i_win32FontSetting.Face;
            // Only one leading "@" is removed, so "@@Font" becomes "@Font". A null Face throws
            // here.
            if( fontName.StartsWith( "@" ) )
            {
                 fontName = fontName.Substring( 1 );
            }
            // 現在の文化情報に基づいてフォント名を取得する
            string wpfFontName = CDtFontManager.GetSpecifiedCultureFontName( fontName, CultureInfo.CurrentCulture );
            
            // フォント名からFontFamilyを取得する
            FontFamily fontFamily;
            // Win32からWPFの情報に変換する
            CDtFontMatchingTable wpfFont = CDtFontUtility.GetMatchingFontTable( wpfFontName );
            // The family name ends up as the table's WpfFontName whenever a record is found, and
            // the comparison only skips an assignment that would change nothing.
            if( null != wpfFont )
            {
                string fontFamilyName = wpfFontName;
                if( wpfFontName != wpfFont.WpfFontName)
                {
                    fontFamilyName = wpfFont.WpfFontName;
                }
                fontFamily = new FontFamily( fontFamilyName );
            }
            else
            {
                // 取得できなかった場合はシステムに設定されたデフォルトフォントを取得する
                fontFamily = new FontFamily( getDefalutFontName() );
            }

            // テキスト情報
            // 文字列[Text]
            this.Text = i_win32FontSetting.Text;
            // フォントサイズ[Text]
            this.Size = i_win32FontSetting.Size * 4d / 3d;
            // 文字色[Text]
            this.Color = i_win32FontSetting.Color;
            // フォントファミリー（fontName が Win32 向けのものの場合は, WPF用のフォントへ変換して求める）
            this.FontFamily = fontFamily;
            // 文字太さ
            if( i_win32FontSetting.IsBold )
            {
                // CDtFontUtility receives the culture-converted name, not the family name. It uses
                // that name to narrow the family's typefaces to those carrying this Win32 name.
                this.FontWeight = CDtFontUtility.GetBoldWeight( fontFamily, wpfFontName );
            }
            else
            {
                this.FontWeight = CDtFontUtility.GetNormalWeight( fontFamily, wpfFontName );
            }
            // 文字スタイル
            if( i_win32FontSetting.IsItalic )
            {
                this.FontStyle = CDtFontUtility.GetItalicStyle( fontFamily, wpfFontName );
            }
            else
            {
                this.FontStyle = CDtFontUtility.GetNormalStyle( fontFamily, wpfFontName );
            }
            // 文字幅
            this.FontStretch = CDtFontUtility.GetFontStrech( this.FontFamily, wpfFontName, this.FontWeight, this.FontStyle );
            // 下線と打ち消し線[Text]
            TextDecorationCollection decorations = new TextDecorationCollection();
            // Underline and strike-through are independent, so both may be added. When neither
            // flag is set the collection is empty, not null.
            if( i_win32FontSetting.IsUnderLine )
            {
                //-----------------------------------------------------
                // 下線を付加する
                //-----------------------------------------------------
                decorations.Add( TextDecorations.Underline );
            }
            if( i_win32FontSetting.IsStrikeOut )
            {
                //-----------------------------------------------------
                // 打ち消し線を付加する
                //-----------------------------------------------------
                decorations.Add( TextDecorations.Strikethrough );
            }
            // A new collection is created for each instance, so changing one setting's decorations
            // does not affect another.
            this.TextDecoration = decorations;
        }

        ///-----------------------------------------------------------------------
        /// <summary>
        /// WPF用のフォント情報としてシステムに設定されたデフォルトフォント名を取得する
        /// </summary>
        ///-----------------------------------------------------------------------
        private string getDefalutFontName()
        {
            string result = null;
            // The caption font's family names are keyed by XmlLanguage, so each culture is
            // converted to an XmlLanguage before lookup.
            var fontNames = System.Windows.SystemFonts.CaptionFontFamily.FamilyNames;
            var converter = new XmlLanguageConverter();
            CultureInfo uiCultureInfo = CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.CurrentUICulture );
            var uiXmlLanguage = converter.ConvertFrom( null, uiCultureInfo, uiCultureInfo.Name ) as XmlLanguage;
            // Lookup order: the UI culture name first, then the installed Win32 culture name, then
            // the first entry in the dictionary.
            if( ! fontNames.TryGetValue( uiXmlLanguage, out result ) )
            {
                CultureInfo sysCultureInfo = CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.InstalledWin32 );
                var sysXmlLanguage = converter.ConvertFrom( null, sysCultureInfo, sysCultureInfo.Name ) as XmlLanguage;
                if( ! fontNames.TryGetValue( sysXmlLanguage, out result ) )
                {
                    if( 0 < fontNames.Count )
                    {
                        result = fontNames.ElementAt( 0 ).Value;
                    }
                }
            }
            // Null is returned only when the caption family has no names at all.
            return result;
        }
    }
}
