/*
 * Collects document-level settings the document model cannot reproduce: booklet binding, tab-paper
 * size reduction or movement and the movement amount, gutter shift, watermark, print-format
 * annotation and title, paper source, color/mono, postcard type, custom paper with its name and
 * size, and tab insertion. It is a plain holder of twelve boolean flags, one byte, one string and
 * two ints. All of them are publicly settable, and no code links them to each other. The
 * constructor clears every flag, leaves custom paper empty and zero-sized, and sets the movement
 * amount to 255. ToString writes them all for logs.
 */
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 文書モデルにおいて未サポートの文書設定クラス
    /// </summary>
    public class CDtUnSupportedDocumentSettings
    {
        #region プロパティ
        /// <summary>
        /// カバー上 ブックレット製本設定・綴じ位置
        /// </summary>
        public bool IsDocumentBkltBind
        {
            get;
            // Each flag is independent, and setting one does not change any other property.
            set;
        }

        /// <summary>
        /// カバー上 タブ紙 用紙サイズ調整/縮小の指定
        /// </summary>
        public bool IsDocumentMsAdjustReduce
        {
            get;
            set;
        }

        /// <summary>
        /// カバー上 タブ紙 用紙サイズ調整/移動の指定
        /// </summary>
        public bool IsDocumentMsAdjustMove
        {
            get;
            // Reduce and move are separate flags, and nothing stops both from being true at once.
            set;
        }

        /// <summary>
        /// カバー上 タブ紙 用紙サイズ調整 移動する量
        /// </summary>
        public byte DocumentBkltMsAdjust
        {
            get;
            // A byte, so only values from 0 to 255 fit. The constructor starts it at 255, the top
            // of that range, so a reader cannot take 0 to mean untouched.
            set;
        }

        /// <summary>
        /// ブックレット製本 とじしろシフトの指定
        /// </summary>
        public bool IsDocumentBkltGutterShift
        {
            get;
            set;
        }

        /// <summary>
        /// タブ紙 水印
        /// </summary>
        public bool IsDocumentMsWaterMark
        {
            get;
            set;
        }

        /// <summary>
        /// プリンタ印刷フォーマット注釈出力台紙などの注釈の指定
        /// </summary>
        public bool IsDocumentPrnAnnotation
        {
            get;
            set;
        }

        /// <summary>
        /// プリンタ印刷フォーマット タイトル部の指定
        /// </summary>
        public bool IsDocumentToc
        {
            get;
            set;
        }

        /// <summary>
        /// 給紙口
        /// </summary>
        public bool IsDocumentPaperSource
        {
            get;
            set;
        }

        /// <summary>
        /// カラー・モノクロ印刷設定
        /// </summary>
        public bool IsDocumentColorMonoPrint
        {
            get;
            set;
        }

        /// <summary>
        /// ハガキ印刷設定
        /// </summary>
        public bool IsDocumentPostcardType
        {
            get;
            set;
        }

        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ紙要求の有無）
        /// </summary>
        public bool IsDocumentCustomPaper
        {
            get;
            // As in the chapter class, the paper name and dimensions are separate properties that
            // are not cleared or checked when this flag changes.
            set;
        }

        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ用紙名称）
        /// </summary>
        public string CustomPaperName
        {
            get;
            set;
        }

        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ寸法情報の縦）
        /// </summary>
        public int CustomPaperHeight
        {
            get;
            // Plain int with no unit conversion or validation; 0 until assigned.
            set;
        }

        /// <summary>
        /// 給紙指定用紙サイズ・用紙種類（カスタムサイズ寸法情報の横）
        /// </summary>
        public int CustomPaperWidth
        {
            get;
            set;
        }

        /// <summary>
        /// タブ挿入設定
        /// </summary>
        public bool IsDocumentBkltTrimmer
        {
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 構築子
        /// </summary>
        public CDtUnSupportedDocumentSettings()
        {
            this.IsDocumentBkltBind = false;
            this.IsDocumentMsAdjustReduce = false;
            this.IsDocumentMsAdjustMove = false;
            // 255, not 0, is the starting amount; see DocumentBkltMsAdjust.
            this.DocumentBkltMsAdjust = 255;
            this.IsDocumentBkltGutterShift = false;
            this.IsDocumentMsWaterMark = false;
            this.IsDocumentPrnAnnotation = false;
            this.IsDocumentToc = false;
            this.IsDocumentPaperSource = false;
            this.IsDocumentColorMonoPrint = false;
            this.IsDocumentPostcardType = false;
            this.IsDocumentCustomPaper = false;
            // Custom paper defaults to an empty name and a 0 by 0 size.
            this.CustomPaperName = string.Empty;
            this.CustomPaperHeight = 0;
            this.CustomPaperWidth = 0;
            this.IsDocumentBkltTrimmer = false;
        }
        #endregion

        #region オブジェクトオーバライド
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentBkltBind: {0}", this.IsDocumentBkltBind);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentMsAdjustReduce: {0}", this.IsDocumentMsAdjustReduce);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentMsAdjustMove: {0}", this.IsDocumentMsAdjustMove);
            // The byte prints as a decimal number, for example 255 on a fresh instance.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DocumentBkltMsAdjust: {0}", this.DocumentBkltMsAdjust);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentBkltGutterShift: {0}", this.IsDocumentBkltGutterShift);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentMsWaterMark: {0}", this.IsDocumentMsWaterMark);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentPrnAnnotation: {0}", this.IsDocumentPrnAnnotation);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentToc: {0}", this.IsDocumentToc);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentPaperSource: {0}", this.IsDocumentPaperSource);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentColorMonoPrint: {0}", this.IsDocumentColorMonoPrint);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentPostcardType: {0}", this.IsDocumentPostcardType);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentCustomPaper: {0}", this.IsDocumentCustomPaper);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperName: {0}", this.CustomPaperName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperHeight: {0}", this.CustomPaperHeight);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperWidth: {0}", this.CustomPaperWidth);
            // Output follows declaration order, so a new property must be appended here as well to
            // appear in logs.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsDocumentBkltTrimmer: {0}", this.IsDocumentBkltTrimmer);

            return sb.ToString();
        }
        #endregion
    }
}
