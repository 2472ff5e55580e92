/*
 * Holds the placement of one tab as two WPF rectangles: the tab outline and the area for its label
 * text, in the pixel units CreateTabInformation produces with PtToDevPixel.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Preview
{
    internal class CDtTabInformation
    {
        #region プロパティ
        public System.Windows.Rect Rectangle { get; set; }
        public System.Windows.Rect DrawingArea { get; set; }
        #endregion

        #region インスタンスメソッド

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtTabInformation()
        {
            // Both rectangles stay Rect.Empty until a caller assigns them.
            this.Rectangle = System.Windows.Rect.Empty;
            this.DrawingArea = System.Windows.Rect.Empty;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return String.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} Rectangle: {1} DrawingArea: {2}", base.ToString(), this.Rectangle, this.DrawingArea);
        }
        #endregion
    }
}
