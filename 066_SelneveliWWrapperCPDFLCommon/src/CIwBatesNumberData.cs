/*
 * Holds the settings for stamping Bates numbers onto pages: font name, size and colour, a margin
 * rectangle, a shrink flag, a page range, and a header and a footer position, each of which holds
 * left, centre and right option lists. An instance is either built empty and filled through the
 * properties, or built from an IW_BATES_NUMBER_DATA pointer that the constructor hands to
 * FromUnmanaged. Every property is a plain get/set over its field with no checks, and ToString
 * joins all eight values into one line.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Batesに関する情報
    /// </summary>
    public partial class CIwBatesNumberData
    {
        /// <summary>
        /// In an instance made by the parameterless constructor, the reference-typed members (font
        /// name, colour, margin, page range, header, footer) stay null until they are set, so code
        /// reading through them needs a null check.
        /// </summary>
        private string _fontName;
        private IW_DALVINIA_FIXED _fontSize;
        private CIwRGB _color;
        private CIwDALVINIAFixedRect _margin;
        private bool _apperanceShrink;
        private CIwPageRange _pageRange;
        private CIwBatesNumberPosition _header;
        private CIwBatesNumberPosition _footer;

        /// <summary>
        /// フォント名を設定/取得する
        /// </summary>
        /// <value>フォント名</value>
        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        /// <summary>
        /// フォントサイズを設定/取得する
        /// </summary>
        /// <value>フォントサイズ</value>
        public IW_DALVINIA_FIXED FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        /// <summary>
        /// フォントの色を設定/取得する
        /// </summary>
        /// <value>フォントの色</value>
        public CIwRGB Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// 番付与の周囲に設定する最大領域を設定/取得する
        /// </summary>
        /// <value>番付与の周囲に設定する最大領域</value>
        public CIwDALVINIAFixedRect Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        /// <summary>
        /// 番付与の位置に既に他のコンテンツが存在する場合に表示サイズを縮小するかどうか設定/取得する
        /// </summary>
        /// <value>番付与の位置に既に他のコンテンツが存在する場合に表示サイズを縮小するか</value>
        public bool ApperanceShrink
        {
            // These attributes ask for a one-byte form of the bool whenever the getter's return
            // value or the setter's parameter is marshalled; by default a bool is marshalled as
            // four bytes.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _apperanceShrink; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { _apperanceShrink = value; }
        }

        /// <summary>
        /// ページを指定する
        /// </summary>
        /// <value>ページを指定</value>
        public CIwPageRange PageRange
        {
            get { return _pageRange; }
            set { _pageRange = value; }
        }

        /// <summary>
        /// 番付与をページのどの箇所に追記するか指定する
        /// </summary>
        /// <value>番付与をページのどの箇所に追記するか</value>
        public CIwBatesNumberPosition Header
        {
            // Header and Footer are separate references. If one CIwBatesNumberPosition is assigned
            // to both, a change made through either shows in both places.
            get { return _header; }
            set { _header = value; }
        }

        /// <summary>
        /// 番付与をページのどの箇所に追記するか指定する
        /// </summary>
        /// <value>番付与をページのどの箇所に追記するか</value>
        public CIwBatesNumberPosition Footer
        {
            get { return _footer; }
            set { _footer = value; }
        }

        /// <summary>
        /// Initializes an empty instance, to be filled through the properties or FromUnmanaged.
        /// </summary>
        public CIwBatesNumberData()
        {
        }

        /// <summary>
        /// Batesに関する情報を指定して、CIwBatesNumberDataクラスを初期化する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域CIwBatesNumberData</param>
        public unsafe CIwBatesNumberData(IW_BATES_NUMBER_DATA* i_unmanaged)
        {
            // The pointer is passed on without a null check, so whatever it holds goes straight to
            // FromUnmanaged.
            FromUnmanaged(i_unmanaged);
        }

        /// <summary>
        /// 現在の CIwBatesNumberData オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwBatesNumberData オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // string.Format writes null arguments as empty text, so unset members leave blank
            // slots. Nested objects print through their own ToString, so Header and Footer show
            // CIwBatesNumberPosition's text. Numbers follow the current culture, and
            // ApperanceShrink prints as True or False.
            String str_return = string.Format(CultureInfo.CurrentCulture, "FontName: {0} FontSize: {1} Color: {2} Margin: {3} ApperanceShrink: {4} PageRange: {5} Header: {6} Footer: {7}",
                                                                              this.FontName,
                                                                              this.FontSize,
                                                                              this.Color,
                                                                              this.Margin,
                                                                              this.ApperanceShrink,
                                                                              this.PageRange,
                                                                              this.Header,
                                                                              this.Footer);
            return str_return;
        }
    }
}
