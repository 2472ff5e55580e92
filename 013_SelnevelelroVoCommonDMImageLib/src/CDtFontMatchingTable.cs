/*
 * Is a mutable record tying one Win32 font family name, in a chosen culture, to a WPF family name,
 * the full culture-to-name dictionary and the WPF typefaces that share that name. CDtFontUtility
 * builds one per distinct name and searches the list. CompareTo orders records by WPF name and
 * then by culture-specific name.
 */
using System;
using System.Windows.Markup;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Media;

/// <summary>
/// Win32 API（Windows Printer Driver）の提供するフォント名と
/// WPF（.NET Framework）の提供するフォント名、及び関連情報を紐付ける
/// </summary>
namespace Selnevel.elroVo.Common.DMImageLib
{
    ///--------------------------------------------------------------------------
    /// <summary>
    /// Win32 API（Windows Printer Driver）の提供するフォント名と
    ///          WPF（.NET Framework）の提供するフォント名、及び関連情報を紐付ける
    /// </summary>
    ///--------------------------------------------------------------------------
    public class CDtFontMatchingTable
    {
        /// <summary>
        /// フォント文化
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo { get; set; }
        /// <summary>
        /// フォント名
        /// </summary>
        public string CulturedName { get; set; }

        /// <summary>
        /// WPFフォント名
        /// </summary>
        public string WpfFontName { get; set; }
        /// <summary>
        /// Win32フォント名
        /// </summary>
        public IDictionary<CultureInfo, string> Win32FamilyNames { get; set; }
        /// <summary>
        /// フォントタイプフェイス
        /// </summary>
        public Collection<Typeface> Typefaces { get; set; }

        
        ///-------------------------------------------------------------------
        /// <summary>
        /// <para>文字列化メソッド</para>
        /// </summary>
        ///-------------------------------------------------------------------
        public override string ToString()
        {
            // StringBuilder.Append(object) calls ToString on each property, and a null property
            // appends nothing.
            return ( new StringBuilder() ).Append( "CultureInfo:" ).Append( CultureInfo )
                .Append( "; CulturedName:" ).Append( CulturedName )
                .Append( "; WpfFontName:" ).Append( WpfFontName )
                .Append( "; Win32FamilyNames:" ).Append( Win32FamilyNames )
                .Append( "; Typefaces:" ).Append( Typefaces )
                .ToString();
        }

        /// <summary>
        /// The class does not declare IComparable, so only code that calls CompareTo directly uses
        /// this ordering.
        /// </summary>
        public int CompareTo( object i_value )
        {
            CDtFontMatchingTable fontConnector = i_value as CDtFontMatchingTable;
            // Both a null argument and an object of another type reach this check and throw
            // ArgumentException.
            if ( fontConnector == null )
            {
                throw new ArgumentException( "比較対象がCDtFontMatchingTableではありません" );
            }
            // The comparison uses the current culture with StringSort, so the order can differ
            // between machines with different cultures. string.Compare puts null names before
            // non-null ones.
            int result = string.Compare( this.WpfFontName, fontConnector.WpfFontName, CultureInfo.CurrentCulture, CompareOptions.StringSort );
            if ( result == 0 )
            {
                // The culture-specific name breaks ties only when the WPF names are equal, so two
                // records with the same two names compare as 0.
                result = string.Compare( this.CulturedName, fontConnector.CulturedName, CultureInfo.CurrentCulture, CompareOptions.StringSort );
            }
            return result;
        }
    }
}
