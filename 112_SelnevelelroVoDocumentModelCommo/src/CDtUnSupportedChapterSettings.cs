/*
 * Records which chapter-level settings the document model does not support for one chapter: custom
 * paper with its name and dimensions, tab-paper watermark, the title section of the print format,
 * paper source and color/mono printing. Each property is public and independent, and is set by
 * whatever code inspects the chapter. A new instance has every flag false, an empty paper name,
 * zero dimensions and chapter number int.MaxValue. ToString lists all values for logs.
 */
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 文書モデルにおいて未サポートのチャプター設定クラス
    /// </summary>
    public class CDtUnSupportedChapterSettings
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
            // There is no range check, so any int is accepted; assign it whenever an instance is
            // filled in.
            set;
        }
        #endregion // ChapterNo property

        #region IsChapterCustomPaper property
        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ紙要求の有無）
        /// </summary>
        /// <value>真：カスタムサイズ紙要求 偽：非カスタムサイズ紙要求</value>
        public bool IsChapterCustomPaper
        {
            get;
            // The class does not tie this flag to CustomPaperName, CustomPaperHeight or
            // CustomPaperWidth; those keep their defaults unless they are set separately.
            set;
        }
        #endregion // IsChapterCustomPaper property
        #region CustomPaperName property
        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ用紙名称）
        /// </summary>
        /// <value>カスタムサイズ用紙名称</value>
        public string CustomPaperName
        {
            get;
            set;
        }
        #endregion // CustomPaperName property
        #region CustomPaperHeight property
        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ寸法情報の縦）
        /// </summary>
        /// <value>カスタムサイズ寸法情報の縦</value>
        public int CustomPaperHeight
        {
            get;
            // Stored as a plain int with no unit conversion or range check; 0 is the default.
            set;
        }
        #endregion // CustomPaperHeight property
        #region CustomPaperWidth property
        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ寸法情報の横）
        /// </summary>
        /// <value>カスタムサイズ寸法情報の横</value>
        public int CustomPaperWidth
        {
            get;
            // Same rules as CustomPaperHeight: a plain int with no validation, 0 by default.
            set;
        }
        #endregion // CustomPaperWidth property
        #region IsChapterMsWatermark property
        /// <summary>
        /// タブ紙 水印
        /// </summary>
        /// <value>真：タブ紙 水印あり 偽：タブ紙 水印なし</value>
        public bool IsChapterMsWatermark
        {
            get;
            // Each remaining flag is independent, and setting one never changes another.
            set;
        }
        #endregion // IsChapterMsWatermark property

        #region IsChapterTocPrnCaption property
        /// <summary>
        /// プリンタ印刷フォーマット タイトル部
        /// </summary>
        /// <value>真：プリンタ印刷フォーマット タイトル部あり 偽：プリンタ印刷フォーマット タイトル部なし</value>
        public bool IsChapterTocPrnCaption
        {
            get;
            set;
        }
        #endregion // IsChapterTocPrnCaption property

        #region IsChapterPaperSource property
        /// <summary>
        /// 給紙口
        /// </summary>
        /// <value>真：給紙口あり 偽：給紙口なし</value>
        public bool IsChapterPaperSource
        {
            get;
            set;
        }
        #endregion // IsChapterPaperSource property
        #region IsChapterColorMonoPrint property
        /// <summary>
        /// カラー・モノクロ印刷設定
        /// </summary>
        /// <value>真：カラー・モノクロ印刷設定あり 偽：カラー・モノクロ印刷設定なし</value>
        public bool IsChapterColorMonoPrint
        {
            get;
            set;
        }
        #endregion // IsChapterColorMonoPrint property
        #endregion // public prop

        #region 構築子
        /// <summary>
        /// 構築子
        /// </summary>
        public CDtUnSupportedChapterSettings()
        {
            // Starting at int.MaxValue rather than 0 keeps an unassigned instance from looking
            // like a real low chapter number.
            this.ChapterNo = int.MaxValue;
            this.IsChapterCustomPaper = false;
            // The paper name and size start empty and zero, consistent with IsChapterCustomPaper
            // being false.
            this.CustomPaperName = string.Empty;
            this.CustomPaperHeight = 0;
            this.CustomPaperWidth = 0;
            this.IsChapterMsWatermark = false;
            this.IsChapterTocPrnCaption = false;
            this.IsChapterPaperSource = false;
            this.IsChapterColorMonoPrint = false;
        }
        #endregion // 構築子

        #region オブジェクトオーバライド
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // object.ToString contributes the full type name, followed by every property in
            // declaration order, separated by commas.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ChapterNo: {0}", this.ChapterNo);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsChapterCustomPaper: {0}", this.IsChapterCustomPaper);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperName: {0}", this.CustomPaperName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperHeight: {0}", this.CustomPaperHeight);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperWidth: {0}", this.CustomPaperWidth);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsChapterMsWatermark: {0}", this.IsChapterMsWatermark);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsChapterTocPrnCaption: {0}", this.IsChapterTocPrnCaption);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsChapterPaperSource: {0}", this.IsChapterPaperSource);
            // A new property must also be appended here to appear in log output.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsChapterColorMonoPrint: {0}", this.IsChapterColorMonoPrint);

            return sb.ToString();
        }
        #endregion // オブジェクトオーバライド
    }
}
