/*
 * Polyline decoration that holds an ordered list of points together with a line type, thickness
 * and color. Its Clone chains to the base Clone and copies the line settings. It then appends each
 * point into the clone's own list, so the two instances do not share point storage.
 */
namespace Selnevel.elroVo.Binder.Prepress {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    public class CDtDecorationItemLine : CDtDecorationItem {
        private const string CLASS_NAME = "CDtDecorationItemLine";

       #region プロパティ

        public override DtDecorationItemKind Kind {
            get { return DtDecorationItemKind.Line; }
        }

        /// <summary>
        /// Exposes the backing list itself, so callers read and change the points in place. There
        /// is no setter, and the same list object stays with the item for its whole lifetime.
        /// </summary>
        public IList<System.Drawing.Point> Points { 
            get{ return _points; }
        }
        private List<System.Drawing.Point> _points = new List<System.Drawing.Point>();

        public LineTypes LineKind {get; internal set;}
        public int LineThickness {get; internal set;}
        public System.Drawing.Color LineColor {get; internal set;}
       #endregion

       #region 公開メソッド


       #region コンストラクタ
        /// <summary>
        /// Only logs. LineKind, LineThickness and LineColor keep their type defaults, and the point
        /// list starts empty.
        /// </summary>
        public CDtDecorationItemLine() {
            string rm = CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");
            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm);
            }
        }
       #endregion

        /// <summary>
        /// このオブジェクトインスタンスの複製を作成します
        /// </summary>
        public override CDtDecorationItem Clone() {
            const string rm = CLASS_NAME + ".Clone";
            CDtDecorationItemLine clone = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

                clone = base.Clone() as CDtDecorationItemLine;

                clone.LineKind = this.LineKind;
                clone.LineThickness = this.LineThickness;
                clone.LineColor = this.LineColor;

                // The clone came from the constructor with an empty list, so adding here fills a
                // separate list. Point is a struct, so each entry is copied.
                foreach (System.Drawing.Point point in this.Points) {
                    clone.Points.Add(point);
                }

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", clone);
            }

            return clone;
        }
        
        public override string ToString() {
            // Passes alternating label and value pairs, starting with the base class's string.
            return CIwToStringFormatter.Format(
                                            CultureInfo.CurrentCulture
                                            ,"base", base.ToString(),
                                            "Points", Points,
                                            "LineKind", LineKind,
                                            "LineThickness", LineThickness,
                                            "LineColor", LineColor);
        }
       #endregion
    }
}
