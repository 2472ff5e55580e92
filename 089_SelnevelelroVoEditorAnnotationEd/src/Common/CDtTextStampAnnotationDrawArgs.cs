/*
 * Carries the settings needed to draw a multi-line text stamp. These include the writing
 * direction, a list of per-block settings, the frame type, colour, opacity, parent canvas size,
 * font size limits, round ratio and padding. CDtBlockDrawSettings holds each block's text,
 * alignment, separator flag, character properties and line spacing. Both classes are property bags
 * whose constructors only log, except that CDtTextStampAnnotationDrawArgs also reads RoundRatio
 * from the application resources; ToString on each gives a one-line text dump.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 複数行テキストスタンプ情報クラス
    /// </summary>
    internal class CDtTextStampAnnotationDrawArgs
    {
        #region 定数
        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtTextStampAnnotationDrawArgs";
        #endregion

        #region プロパティ
        /// <summary>テキスト方向</summary>
        internal DtTextStampDirection Direction { get; set; }

        /// <summary>ブロック描画情報一覧</summary>
        internal List<CDtBlockDrawSettings> BlockSettings { get; set; }

        /// <summary>中心テキストブロックのインデックス</summary>
        internal int? CenterBlockIndex { get; set; }

        /// <summary>縦書き時のデフォルトフォント</summary>
        internal string VerticalDefaultFont { get; set; }

        /// <summary>外枠の種類</summary>
        internal StampBoxTypes StampBoxType { get; set; }

        /// <summary>スタンプ基本色</summary>
        internal Brush BaseColor { get; set; }

        /// <summary>不透明度</summary>
        internal double Opacity { get; set; }

        /// <summary>親キャンバスサイズ（幅）</summary>
        internal double ParentWidth { get; set; }

        /// <summary>親キャンバスサイズ（高さ）</summary>
        internal double ParentHeight { get; set; }

        /// <summary>テキストスタンプのサイズ計算時のパラメータ</summary>
        internal DtTextStampSizings TextStampSizings { get; set; }

        /// <summary>外枠サイズ</summary>
        internal Size OuterSize { get; set; }

        /// <summary>オフセット調整値取得</summary>
        internal CDtOffsetAdjustment OffsetAdjustment { get; set; }

        /// <summary>最小フォントサイズ</summary>
        internal double MinFontSize { get; set; }

        /// <summary>最大フォントサイズ</summary>
        internal double MaxFontSize { get; set; }

        /// <summary>丸みの割合</summary>
        internal double RoundRatio { get; set; }

        /// <summary>上下パディング</summary>
        internal double PaddingTopBottom { get; set; }

        /// <summary>左右パディング</summary>
        internal double PaddingLeftRight { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 複数行テキストスタンプ情報クラスのインスタンスを初期化します。
        /// </summary>
        public CDtTextStampAnnotationDrawArgs()
        {
            // Only RoundRatio is set here; every other property keeps its default (null, 0, false,
            // the enum's zero value or an empty Size) until the caller assigns it.
            try
            {
                // LOG_CLASS_NAME is used twice, so the constructor logs as
                // "CDtTextStampAnnotationDrawArgs.CDtTextStampAnnotationDrawArgs".
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME);

                // FindResource throws when the key is absent, and the unboxing cast needs the
                // resource to be a double, so a resource of another type such as an int fails
                // here. Application.Current must also exist.
                this.RoundRatio = (double)Application.Current.FindResource("TextStampBeginData_RoundRatio");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// CDtTextStampAnnotationDrawArgsの文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // PaddingTopBottom and PaddingLeftRight are not included in this text; a null
            // CenterBlockIndex or BaseColor prints as empty.
            StringBuilder ret = new StringBuilder();

            ret.AppendFormat(CultureInfo.CurrentCulture, "Direction: {0}", Direction);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", BlockSettings: {0}", BlockSettings);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", CenterBlockIndex: {0}", CenterBlockIndex);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", VerticalDefaultFont: {0}", VerticalDefaultFont);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", StampBoxType: {0}", StampBoxType);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", BaseColor: {0}", BaseColor);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", Opacity: {0}", Opacity);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", ParentWidth: {0}", ParentWidth);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", ParentHeight: {0}", ParentHeight);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", TextStampSizings: {0}", TextStampSizings);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", OuterSize: {0}", OuterSize);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", OffsetAdjustment: {0}", OffsetAdjustment);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", MinFontSize: {0}", MinFontSize);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", MaxFontSize: {0}", MaxFontSize);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", RoundRatio: {0}", RoundRatio);

            return ret.ToString();
        }
        #endregion
    }

    /// <summary>
    /// 複数行テキストスタンプのブロック描画情報クラス
    /// </summary>
    internal class CDtBlockDrawSettings
    {
        #region 定数
        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBlockDrawSettings";
        #endregion

        #region プロパティ
        /// <summary>使用有無</summary>
        internal bool IsUse { get; set; }

        /// <summary>テキスト配置</summary>
        internal DtTextStampAlignment Alignment { get; set; }

        /// <summary>セパレータ情報</summary>
        internal bool IsSeparator { get; set; }

        /// <summary>文字プロパティ</summary>
        internal CDtTextPropertySettings PropertySettings { get; set; }

        /// <summary>ブロックテキスト</summary>
        internal string Text { get; set; }

        /// <summary>ブロック内テキスト行間</summary>
        internal double LineSpacing { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 複数行テキストスタンプのブロック描画情報クラスのインスタンスを初期化します。
        /// </summary>
        public CDtBlockDrawSettings()
        {
            // Only logs; IsUse and IsSeparator start false, LineSpacing starts at 0, and Text and
            // PropertySettings start null.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// CDtBlockDrawSettingsの文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Lists all six properties in declaration order; a null Text or PropertySettings
            // prints as empty.
            StringBuilder ret = new StringBuilder();

            ret.AppendFormat(CultureInfo.CurrentCulture, "IsUse: {0}", IsUse);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", Alignment: {0}", Alignment);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", IsSeparator: {0}", IsSeparator);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", PropertySettings: {0}", PropertySettings);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", Text);
            ret.AppendFormat(CultureInfo.CurrentCulture, ", LineSpacing: {0}", LineSpacing);

            return ret.ToString();
        }
        #endregion
    }
}
