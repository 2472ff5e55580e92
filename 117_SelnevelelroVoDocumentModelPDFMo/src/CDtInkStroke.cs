/*
 * Represents one pen stroke as an ordered list of trace points and an ink type, which starts as
 * None. ToString shortens long point lists so that log output stays bounded.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using Selnevel.iW.Common.Library.Log;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// ペン入力の線.
    /// </summary>
    public class CDtInkStroke
    {
        #region プロパティ

        /// <summary>
        /// Gets 軌跡点のリスト.
        /// </summary>
        public IList<Point> InkPoints { get; private set; }

        /// <summary>
        /// Gets or sets Inkタイプ.
        /// </summary>
        public InkTypes InkType { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInkStroke"/> class.
        /// コンストラクタ.
        /// </summary>
        public CDtInkStroke()
        {
            // The point list starts empty and can only be edited in place, never replaced from
            // outside.
            this.InkPoints = new List<Point>();
            this.InkType = InkTypes.None;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// プロパティの一覧を連結した文字列を返す.
        /// </summary>
        /// <returns>返り値.</returns>
        public override string ToString()
        {
            StringBuilder resultOfInkPoints = new StringBuilder();
            // A null list appends nothing here, so the points part is simply empty.
            if (this.InkPoints == null)
            {
                resultOfInkPoints.Append(this.InkPoints);
            }
            else
            {
                // Lists of up to six points are written in full. Longer lists keep only the first
                // three and last three points, so with ten points the indices 0, 1, 2, 7, 8 and 9
                // are written, with nothing marking the gap.
                if (InkPoints.Count <= 6)
                {
                    foreach (var item in InkPoints)
                    {
                        resultOfInkPoints.Append(item.ToString());
                        resultOfInkPoints.Append(",");
                    }
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        resultOfInkPoints.Append(this.InkPoints[i].ToString());
                        resultOfInkPoints.Append(",");
                    }

                    // Starts three from the end; this branch needs more than six points, so it
                    // never overlaps the first three.
                    for (int i = this.InkPoints.Count - 3; i < this.InkPoints.Count; i++)
                    {
                        resultOfInkPoints.Append(this.InkPoints[i].ToString());
                        resultOfInkPoints.Append(",");
                    }
                }
            }

            // base.ToString() here is object.ToString(), which yields the type's full name.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base",
                base.ToString(),
                "InkPoints",
                resultOfInkPoints,
                "InkType",
                this.InkType);
        }
        #endregion
    }
}
