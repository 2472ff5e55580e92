/*
 * Carries the manuscript print settings: how to scale to the printable area, how to arrange pages
 * for the manuscript mode, and whether the print settings include a page layout. The two
 * enum-typed values can only be set by the constructor. The page layout flag stays publicly
 * writable. ToString joins all three with the base text.
 */
namespace Selnevel.elroVo.Binder.Output
{
	using Selnevel.iW.Common.Library;
	using Selnevel.elroVo.Binder.Common;
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Printing;
	using System.Globalization;
	using Selnevel.elroVo.Binder.Device;
    /// <summary>
    /// 原稿印刷設定
    /// </summary>
    public class CDtManuscriptPrintSettings
    {
        /// <summary>
        /// 印刷可能領域に合わせて拡大縮小する指定かどうか
        /// </summary>
        public DtScaleAccordingPrintArea ScaleAccordingPrintArea
        {
            get;
            private set;
        }

        /// <summary>
        /// 原稿動作モードに応じた動作
        /// </summary>
        public DtManuscriptArrange ManuscriptArrange
        {
            get;
            private set;
        }

        /// <summary>
        /// プリントセッティングにページレイアウトの設定が存在するかどうかのフラグ
        /// </summary>
        public bool IsExistPageLayoutSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Private so callers must give all three values.
        /// </summary>
        private CDtManuscriptPrintSettings()
        {
            //何もしない
        }

        public CDtManuscriptPrintSettings(DtScaleAccordingPrintArea i_scaleAccordingPrintArea, DtManuscriptArrange i_manuscriptArrange, bool i_isExistPageLayoutSettings)
        {
            this.ScaleAccordingPrintArea = i_scaleAccordingPrintArea;
            // This flag is also set here, but unlike the other two, callers can change it later.
            this.IsExistPageLayoutSettings = i_isExistPageLayoutSettings;
            this.ManuscriptArrange = i_manuscriptArrange;
        }

        #region Overrid

        /// <summary>
        /// 文字列で現在のオブジェクト表現を返す
        /// </summary>
        /// <returns>文字列で現在のオブジェクト表現</returns>
        public override string ToString()
        {
            // Built as a FormattableString so the culture passed in the next line controls how the
            // values are formatted.
            System.FormattableString iformat = $"Base:{base.ToString()} ScaleAccordingPrintArea:{this.ScaleAccordingPrintArea} ManuscriptArrange:{this.ManuscriptArrange} IsExistPageLayoutSettings:{this.IsExistPageLayoutSettings}";

            return iformat.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion // Overrid
    }
}
