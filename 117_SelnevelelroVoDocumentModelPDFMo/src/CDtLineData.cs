/*
 * Describes a straight line or polygon as an ordered list of points, plus line type, thickness and
 * colour. The point list is created with the object and exposed only through a getter, so callers
 * fill it in place.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 直線/ポリゴン情報
    /// </summary>
    public class CDtLineData
    {
        #region private members

        /// <summary>
        /// 座標情報
        /// </summary>
        private List<Point> _points = new List<Point>();
        #endregion

        #region public methods

        /// <summary>
        /// 座標情報
        /// </summary>
        /// <remarks>ListのGet文字列変更</remarks>
        public IList<Point> Points
        {
            // Returns the live list, not a copy: points added through it become part of this
            // object, and it is never null.
            get{return _points;}
        }

        /// <summary>
        /// 線種
        /// </summary>
        public LineTypes LineType { get; set; }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public double LineThickness { get; set; }

        /// <summary>
        /// 線色
        /// </summary>
        /// <remarks>0x00BBGGRR</remarks>
        public int LineColor { get; set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // The point list is passed to the shared formatter as a single value, next to the base
            // description.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Points", Points,
                "LineType", LineType,
                "LineThickness", LineThickness,
                "LineColor", LineColor
                );
        }
        #endregion public methods
    }
}
