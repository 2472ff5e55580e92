/*
 * Converts one annotation XML node into a CDtDMAnnotation whose coordinates are in pixels.
 * GetDMAnnotation reads the kind first, and the kind decides which child attributes are read: font
 * data for the text kinds, a background colour, a line width and colour, and a line and arrow
 * style. It then reads the position and size from the node itself and scales them with
 * GetPixelValueFromDBValue. Next, adjustmentCoordinates shifts or grows the rectangle by kind, and
 * Box is finally widened by its own line width. Line widths go through
 * GetPixelLineValueFromDBLineValue, which applies an extra 3/4 factor. The Box correction undoes
 * that factor.
 */
using System.Windows.Media;
using System.Xml;

namespace Selnevel.elroVo.Common.DMImageLib
{
    ///-------------------------------------------------------------------
    /// <summary>
    /// GetAnnotationToXMLより引き継いだフォーマット変換用クラス
    /// </summary>
    ///-------------------------------------------------------------------
    internal static class CDtAnnotationParser
    {
        /// <summary>
        /// XmlNodeからDM型付属物に変換するメソッド
        /// </summary>
        /// <param name="i_node">付属物ノード</param>
        /// <param name="i_pixelsPerMeterX">２値画像配列のｘ軸の一メートル長さ</param>
        /// <param name="i_pixelsPerMeterY">２値画像配列のｙ軸の一メートル長さ</param>
        /// <param name="i_dpiX">点相当のｘ軸の密度</param>
        /// <param name="i_dpiY">点相当のｙ軸の密度</param>
        /// <returns>DM形式の付属物</returns>
        internal static CDtDMAnnotation GetDMAnnotation( XmlNode i_node, double i_pixelsPerMeterX, double i_pixelsPerMeterY, double i_dpiX, double i_dpiY, double i_fontSizeRatios )
        {
            CDtDMAnnotation dmAnnot = new CDtDMAnnotation();

            //付属物属性取得
            //旧TAG形式    kind
            //新TAG形式    Kind
            string kindValue;
            // The "Kind" attribute takes precedence over "kind". If the node has neither, reading
            // Value of the missing attribute throws. Every later branch compares kindValue with
            // case-sensitive string literals, so a kind that Enum.Parse accepts but no literal
            // matches only gets position and size.
            if( i_node.Attributes[ "Kind" ] != null )     //新TAG形式
            {
                kindValue = i_node.Attributes[ "Kind" ].Value;
            }
            else
            {
                kindValue = i_node.Attributes[ "kind" ].Value;
            }

            // 実値
            dmAnnot.Kind = ( DtDMAnnotationKinds )System.Enum.Parse( typeof( DtDMAnnotationKinds ), kindValue );

            //kind に従って、値を取得する

            double tmpPositionStartX;
            double tmpPositionStartY;
            double tmpWidth;
            double tmpHeight;

            // Memo passes through three branches: this font branch, the background-colour branch,
            // and its own fixed line width below. The font element is taken as the first child of
            // the node's first child, so the order of the child elements matters.
            if( kindValue == "Text" || kindValue == "TextStamp" || kindValue == "DateStamp" || kindValue == "Memo" )
            {
                //テキスト付属物の属性
                //FontElement
                XmlNode n = i_node.FirstChild.FirstChild;

                //Win32APIでのフォントサイズは pt(ポイント)
                //pw = pt * DPI / 72 pt          [DPI:インチあたり点数]
                //pt = pw * 72 pt  / DPI
                //
                //旧tagフォーマットより引き継いだ pw / DB単位 から pt に換算する際の係数より
                //1単位⇒ 0.1 pw となるので
                //pt = 0.1 pw * DPI / 720
                double fontsize = double.Parse( n.Attributes[ "Size" ].Value ) * 0.1d;
                // The stored Size is scaled by 0.1 and then by the caller's ratio. For example,
                // Size "105" with a ratio of 1 gives 10.5. CDtWPFFontSetting later multiplies this
                // by 4/3, giving 14.
                fontsize = fontsize * i_fontSizeRatios;

                //文字色は覚えておく. この後文字列の余白を判定するのに使う。
                System.Windows.Media.Color clr;
                // Color is optional and falls back to black. Face, Weight, Italic, UnderLine and
                // StrikeOut are required, and a missing one throws.
                if( n.Attributes[ "Color" ] != null )
                { 
                    clr = ( System.Windows.Media.Color )System.Windows.Media.ColorConverter.ConvertFromString( n.Attributes[ "Color" ].Value );
                }
                else
                {
                    clr = System.Windows.Media.Colors.Black;
                }
                // 実値
                CDtWin32FontSetting win32Font = new CDtWin32FontSetting();
                win32Font.Face = n.Attributes[ "Face" ].Value;
                // bool.Parse accepts only "True" or "False" (case ignored, surrounding whitespace
                // allowed) and throws FormatException for anything else, including numeric
                // weights.
                win32Font.IsBold = bool.Parse( n.Attributes[ "Weight" ].Value );
                win32Font.IsItalic = bool.Parse( n.Attributes[ "Italic" ].Value );
                win32Font.IsUnderLine = bool.Parse( n.Attributes[ "UnderLine" ].Value );
                win32Font.IsStrikeOut = bool.Parse( n.Attributes[ "StrikeOut" ].Value );
                win32Font.Color = clr;
                win32Font.Text = n.InnerText;
                win32Font.Size = fontsize;
                dmAnnot.Win32Font = win32Font;
            }

            //Markerの特徴情報取得
            //MEMOは引き継いだアノテーションでは色の情報をもっていないので注意
            if( kindValue == "Marker" || kindValue == "Memo" || kindValue == "MaskBox" || kindValue == "MaskEllipse" )
            {
                // For these four kinds the BackGroundColor attribute on the first child is
                // required. ConvertFromString accepts any WPF colour string, such as a named
                // colour or "#AARRGGBB".
                dmAnnot.BackGroundColor = ( System.Windows.Media.Color )System.Windows.
                                          Media.ColorConverter.
                                          ConvertFromString( i_node.FirstChild.Attributes[ "BackGroundColor" ].Value );
            }

            // 描画に関する情報
            if( kindValue == "Box" || kindValue == "Ellipse" || kindValue == "Line" )
            {
                // 線幅（DB単位：mm / 1000 ）
                double tmpLineWidth = double.Parse( i_node.FirstChild.Attributes[ "LineWidth" ].Value );
                // The line width is scaled horizontally only, with the X pixels-per-metre and X
                // DPI, even when the line runs vertically.
                dmAnnot.LineWidth = GetPixelLineValueFromDBLineValue( tmpLineWidth, i_pixelsPerMeterX, i_dpiX );
                dmAnnot.LineColor = ( System.Windows.Media.Color )System.Windows.Media.ColorConverter.ConvertFromString( i_node.FirstChild.Attributes[ "LineColor" ].Value );
            }
            if( kindValue == "Memo" )
            {
                // Memo has no LineWidth attribute, so it always gets the pixel equivalent of one
                // DB unit. With 10000 pixels per metre at 96 DPI this is 1 × 1 × 3/4 = 0.75.
                dmAnnot.LineWidth = GetPixelLineValueFromDBLineValue( 1, i_pixelsPerMeterX, i_dpiX );
            }

            // 描画に関する情報
            if( kindValue == "Line" )
            {
                // An unknown LineStyle name makes Enum.Parse throw, and that exception is not
                // caught here.
                var lineStyle = (DtLineStyle)System.Enum.Parse(
                        typeof( DtLineStyle ),
                        i_node.FirstChild.Attributes[ "LineStyle" ].Value );
                var arrowStyle = DtArrowStyle.TypeV;
                // When ArrowStyle does not parse, the value stays TypeV, unless the text is
                // exactly "Triangle TypeV", which is mapped to TriangleTypeV.
                try
                {
                    arrowStyle = (DtArrowStyle)System.Enum.Parse(
                        typeof( DtArrowStyle ),
                        i_node.FirstChild.Attributes[ "ArrowStyle" ].Value );
                }
                catch{ 
                    if(i_node.FirstChild.Attributes[ "ArrowStyle" ].Value == "Triangle TypeV"){
                        //svnからgitに移行時に入り込んだ値に対応
                        arrowStyle = DtArrowStyle.TriangleTypeV;
                    }
                }
                dmAnnot.LineStyle = lineStyle;
                dmAnnot.ArrowStyle = arrowStyle;
            }

            // 実際の幅を XML の位置 要素から読み出す
            tmpPositionStartX = double.Parse( i_node.Attributes[ "PositionStartX" ].Value );
            tmpPositionStartY = double.Parse( i_node.Attributes[ "PositionStartY" ].Value );
            tmpWidth = double.Parse( i_node.Attributes[ "Width" ].Value );
            tmpHeight = double.Parse( i_node.Attributes[ "Height" ].Value );

            // DB単位からピクセル数に変換する
            tmpPositionStartX = GetPixelValueFromDBValue( tmpPositionStartX, i_pixelsPerMeterX, i_dpiX );
            // The X values use the X pixels-per-metre and X DPI, and the Y values use the Y pair,
            // so images with unequal resolutions scale each axis separately.
            tmpPositionStartY = GetPixelValueFromDBValue( tmpPositionStartY, i_pixelsPerMeterY, i_dpiY );
            tmpWidth = GetPixelValueFromDBValue( tmpWidth, i_pixelsPerMeterX, i_dpiX );
            tmpHeight = GetPixelValueFromDBValue( tmpHeight, i_pixelsPerMeterY, i_dpiY );

            //ゆとり等修正
            adjustmentCoordinates( i_dpiX, i_dpiY, i_pixelsPerMeterX, i_pixelsPerMeterY, kindValue, ref tmpPositionStartX, ref tmpPositionStartY, ref tmpWidth, ref tmpHeight );

            // This step must run after the pixel conversion and the adjustment, and it relies on
            // dmAnnot.LineWidth having been set above. Multiplying by 4/3 removes the 3/4 line
            // factor. For example, a LineWidth of 3 becomes 4, which moves X and Y back by 2 and
            // grows the width and height by 4.
            if( kindValue == "Box" )
            {
                //矩形は枠線幅を考慮して本来の矩形領域より枠線分だけ左上、右下にずれて描画するようになっているっぽい
                //操作対象も枠線分大きな枠で編集できることから確定．
                //実画像描画においても(preview 確認もしたが)そのような描画になっていた．
                //表示用画像作る時は矩形の四隅にラインのところに点となって見えるので 一目瞭然
                double tmpLineWidth = dmAnnot.LineWidth * 4d / 3d;

                //サイズと配置の修正
                tmpPositionStartX -= tmpLineWidth * 0.5d;
                tmpPositionStartY -= tmpLineWidth * 0.5d;
                tmpWidth += tmpLineWidth;
                tmpHeight += tmpLineWidth;
            }

            // 実値
            dmAnnot.PositionStartX = tmpPositionStartX;
            dmAnnot.PositionStartY = tmpPositionStartY;
            dmAnnot.Width = tmpWidth;
            dmAnnot.Height = tmpHeight;

            return dmAnnot;
        }


        /// <summary>
        /// DB単位→pixel単位変換メソッド
        /// </summary>
        /// <param name="i_dbValue">DB単位数</param>
        /// <param name="i_pixelsPerMeter">画像枠線の単位長さ</param>
        /// <param name="i_dpi">dotの解像度</param>
        /// <returns>変換後 pixel数</returns>
        private static double GetPixelValueFromDBValue( double i_dbValue, double i_pixelsPerMeter, double i_dpi )
        {
            // The DB value is multiplied by pixels per metre divided by 10000, and then by WPFDPI
            // (96) divided by the image DPI. With 10000 pixels per metre at 96 DPI the result
            // equals the input. With 5000 pixels per metre at 192 DPI, 1000 gives 1000 × 0.5 × 0.5
            // = 250.
            return i_dbValue * i_pixelsPerMeter / 10000d * CDtDMImageLibDefines.WPFDPI / i_dpi;
        }

        /// <summary>
        /// DB単位→pixel単位変換メソッド（線幅用）
        /// 線は 3point なので 3/4 をかける。
        /// </summary>
        /// <param name="i_dbValue">DB単位数</param>
        /// <param name="i_pixelsPerMeter">画像枠線の単位長さ</param>
        /// <param name="i_dpi">dotの解像度</param>
        /// <returns>変換後 pixel数</returns>
        private static double GetPixelLineValueFromDBLineValue( double i_dbValue, double i_pixelsPerMeter, double i_dpi )
        {
            // This is the same formula as GetPixelValueFromDBValue with an extra 3/4. With 10000
            // pixels per metre at 96 DPI, 4 gives 3. A zero DPI yields infinity rather than an
            // exception, because the arithmetic is in doubles.
            return i_dbValue * i_pixelsPerMeter / 10000d * CDtDMImageLibDefines.WPFDPI / i_dpi * 3d / 4d;
        }

        /// <summary>
        /// 位置、大きさを、見た目的にどうかという見地から調整する。
        /// DMImageToDBXMLで引き継いだ
        /// </summary>
        /// <param name="i_dpiX"></param>
        /// <param name="i_dpiY"></param>
        /// <param name="i_pixelsPerMeterX"></param>
        /// <param name="i_pixelsPerMeterY"></param>
        /// <param name="kindValue"></param>
        /// <param name="positionStartX"></param>
        /// <param name="positionStartY"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private static void adjustmentCoordinates( double i_dpiX, double i_dpiY , double i_pixelsPerMeterX, double i_pixelsPerMeterY, string kindValue, ref double positionStartX, ref double positionStartY, ref double width, ref double height )
        {
            //付属物ごとの座標調整
            if( kindValue == "Text" || kindValue == "TextStamp" || kindValue == "DateStamp" )
            {
                //▽ゆとり上の調整
                positionStartX = positionStartX + 288d / i_dpiX;
                // At 96 DPI the first three lines add 3 to X and 2 to Y and remove 5 from the
                // width. The constant offsets that follow then give a net X change of 0, Y +1,
                // width +1 and height +2. The width term is divided by the Y DPI.
                positionStartY = positionStartY + 192d / i_dpiY;
                width = width - 480d / i_dpiY;

                //縮小ダイアログで表示差の修正
                positionStartX = positionStartX - 3;
                // These offsets are in pixels and do not depend on the DPI, so their relative
                // effect shrinks as the resolution rises.
                positionStartY = positionStartY - 1;
                width = width + 6;
                height = height + 2;
            }
            else if( kindValue == "Memo" )
            {
                //▽ゆとり上の調整
                width = width + GetPixelValueFromDBValue( 1, i_pixelsPerMeterX, i_dpiX );
                // Memo grows by one DB unit on each axis, converted with that axis's own
                // pixels-per-metre and DPI.
                height = height + GetPixelValueFromDBValue( 1, i_pixelsPerMeterY, i_dpiY );
            }
            else if( kindValue == "BitmapStamp" )
            {
                //ビットマップ付属物ではWPFのDPI=96 に従い Windows上の提供される135DPIの画像を
                //Resourcesに格納する際に書き込んだ解像度値より、Windows上と同じ様式で表すための
                //高さと幅を補正する
                width = width + 96 / i_dpiX;
                // 96 is a double divided by the DPI, so at 96 DPI each side grows by exactly 1
                // pixel, and at 192 DPI by 0.5.
                height = height + 96 / i_dpiY;
            }
        }
    }
}
