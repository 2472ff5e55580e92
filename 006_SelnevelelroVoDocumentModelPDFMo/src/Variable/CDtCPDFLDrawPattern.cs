namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    using System;
    using System.Collections.Generic;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// CPDFLの線種情報を格納するクラス
    /// </summary>
    public sealed class CDtCPDFLDrawPattern
    {
        /// <summary>
        /// 線の種類、点線の長さを設定する配列のディクショナリ
        /// </summary>
        private static readonly Dictionary<IwLineStyle, double[]> s_drawPatternDictionary =
            new Dictionary<IwLineStyle, double[]>
            {
                // Solid
                { IwLineStyle.LineStyle_Solid, new double[] { 1, 0 } },

                // Dot2
                { IwLineStyle.LineStyle_Dotted, new double[] { 2, 2 } },

                // Dot3
                { IwLineStyle.LineStyle_Dotted_2, new double[] { 3, 3 } },

                // DashDot
                { IwLineStyle.LineStyle_Dotted_3, new double[] { 4, 4 } },

                // DashDotDot
                { IwLineStyle.LineStyle_LDash, new double[] { 4, 2 } },

                // Dash2Dot1Space2
                { IwLineStyle.LineStyle_1P_Chain, new double[] { 4, 2, 1, 2 } },

                // Dash2Dot1Space1
                { IwLineStyle.LineStyle_1P_Chain_2, new double[] { 4, 3, 2, 3 } },

                // Dash3Space1
                { IwLineStyle.LineStyle_1P_Chain_4, new double[] { 4, 3, 16, 3 } },

                // Segment5Space4
                { IwLineStyle.LineStyle_1P_Chain_3, new double[] { 8, 4, 4, 4 } },

                // Segment5Space2Dot1Space2
                { IwLineStyle.LineStyle_2P_Chain, new double[] { 6, 3, 1, 2, 1, 2 } },
            };

        /// <summary>
        /// privateコンストラクタ
        /// </summary>
        private CDtCPDFLDrawPattern()
        {
            // Empty
        }

        /// <summary>
        /// 線種情報からLineStyleを取得
        /// </summary>
        /// <param name="i_drawPattern">線種情報</param>
        /// <returns>LineStyle</returns>
        public static IwLineStyle GetLineStyle(double[] i_drawPattern)
        {
            // LineStyle_Any is returned for null input and for any pattern that has no exact match in the
            // table.
            IwLineStyle lineStyle = IwLineStyle.LineStyle_Any;
            if (i_drawPattern != null)
            {
                // Styles are tried in Enum.GetValues order, which is ascending by underlying
                // value, and the first match wins. Styles without a table entry, such as LineStyle_Any,
                // yield null and are skipped.
                foreach (IwLineStyle type in Enum.GetValues(typeof(IwLineStyle)))
                {
                    double[] linePattern = GetLinePatternPt(type);
                    if (linePattern != null && i_drawPattern.Length == linePattern.Length)
                    {
                        // Despite its name, this stays true only while every element equals the
                        // table entry.
                        bool isDifferentPattern = true;
                        for (int index = 0; index < i_drawPattern.Length; ++index)
                        {
                            // The comparison is exact, on doubles, and the lengths must be equal.
                            // For example, {4, 2} gives LineStyle_LDash, {4, 2, 1, 2} gives
                            // LineStyle_1P_Chain, and {2, 2.5} gives LineStyle_Any.
                            if (i_drawPattern[index] != linePattern[index])
                            {
                                isDifferentPattern = false;
                                break;
                            }
                        }

                        if (isDifferentPattern)
                        {
                            lineStyle = type;
                            break;
                        }
                    }
                }
            }

            return lineStyle;
        }

        /// <summary>
        /// CPDFLに渡す線種情報を取得
        /// </summary>
        /// <param name="i_LineType">線の種類</param>
        /// <returns>線の情報 (線の長さ,スペースの長さ)</returns>
        private static double[] GetLinePatternPt(IwLineStyle i_LineType)
        {
            double[] patternPt = null;
            if (s_drawPatternDictionary.ContainsKey(i_LineType))
            {
                // This is the table's own array, so a caller that changes it changes the lookup
                // for every later call.
                patternPt = s_drawPatternDictionary[i_LineType];
            }

            return patternPt;
        }
    }
}
