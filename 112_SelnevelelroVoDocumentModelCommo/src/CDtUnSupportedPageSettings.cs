/*
 * Records which page-level settings the document model does not support for one page, identified
 * by chapter and page number: tab-paper watermark, page rotation and color/mono printing. Both
 * numbers start at int.MaxValue and all three flags at false. Every property is public and
 * independent of the others. ToString lists them for logs.
 */
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 文書モデルにおいて未サポートのページ設定クラス
    /// </summary>
    public class CDtUnSupportedPageSettings
    {
        #region public prop

        #region ChapterNo property
        /// <summary>
        /// チャプターNo.
        /// </summary>
        /// <value>チャプターNo.</value>
        public int ChapterNo
        {
            get;
            // ChapterNo together with PageNo locates the page. The class does not check that
            // either one is set or within range.
            set;
        }
        #endregion // ChapterNo property

        #region PageNo property
        /// <summary>
        /// ページNo.
        /// </summary>
        /// <value>ページNo.</value>
        public int PageNo
        {
            get;
            set;
        }
        #endregion // PageNo property

        #region IsPageMsWatermark property
        /// <summary>
        /// タブ紙 水印
        /// </summary>
        /// <value>真：タブ紙 水印あり 偽：タブ紙 水印なし</value>
        public bool IsPageMsWatermark
        {
            get;
            // Each flag is independent, and setting one leaves the others untouched.
            set;
        }
        #endregion // IsPageMsWatermark property
        #region IsPagePageRotation property
        /// <summary>
        /// 回転
        /// </summary>
        /// <value>真：回転あり 偽：回転なし</value>
        public bool IsPagePageRotation
        {
            get;
            set;
        }
        #endregion // IsPagePageRotation property
        #region IsPageColorMonoPrint property
        /// <summary>
        /// カラー・モノクロ印刷設定
        /// </summary>
        /// <value>真：カラー・モノクロ印刷設定あり 偽：カラー・モノクロ印刷設定なし</value>
        public bool IsPageColorMonoPrint
        {
            get;
            set;
        }
        #endregion // IsPageColorMonoPrint property

        #endregion // public prop

        #region 構築子
        /// <summary>
        /// 構築子
        /// </summary>
        public CDtUnSupportedPageSettings()
        {
            // Both numbers start at int.MaxValue instead of 0, so an instance that was never
            // assigned does not read as chapter 0, page 0.
            this.ChapterNo = int.MaxValue;
            this.PageNo = int.MaxValue;
            this.IsPageMsWatermark = false;
            this.IsPagePageRotation = false;
            this.IsPageColorMonoPrint = false;
        }
        #endregion // 構築子

        #region オブジェクトオーバライド
        /// <summary>
        /// 文字列返却
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The object's full type name comes first, followed by each property in declaration
            // order, formatted with the current culture.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ChapterNo: {0}", this.ChapterNo);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", PageNo: {0}", this.PageNo);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsPageMsWatermark: {0}", this.IsPageMsWatermark);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsPagePageRotation: {0}", this.IsPagePageRotation);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsPageColorMonoPrint: {0}", this.IsPageColorMonoPrint);

            return sb.ToString();
        }
        #endregion // オブジェクトオーバライド
    }
}
