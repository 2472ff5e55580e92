/*
 * Holds the values of one tab-shape search result: paper size, tab count and geometry, whether
 * chapter names print, and the font settings for the printed text. It is a plain settable data
 * holder. The constructor only writes start and end log entries, and ToString lists every property
 * for debugging. No property is validated, so values are kept exactly as the producer writes them.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Drawing;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// タブ形状データ検索結果のデータを保持します。
    /// </summary>
    public class CDtCustomTabShapeResultData
    {
        #region パブリックプロパティ

        /// <summary>
        /// 用紙サイズIDを取得／設定します
        /// </summary>
        public int PaperSizeId
        {
            // This property is left at 0 unless the producer sets it, like every int property
            // here.
            get;
            set;
        }

        /// <summary>
        /// タブ数を取得／設定します
        /// </summary>
        public int TabCount
        {
            get;
            set;
        }

        /// <summary>
        /// タブ開始位置を取得／設定します
        /// </summary>
        public int TabStartPosition
        {
            get;
            set;
        }

        /// <summary>
        /// タブ幅を取得／設定します
        /// </summary>
        public int TabWidth
        {
            get;
            set;
        }

        /// <summary>
        /// タブ間隔を取得／設定します
        /// </summary>
        public int NextTabInterval
        {
            get;
            set;
        }

        /// <summary>
        /// タブ印刷を取得／設定します
        /// </summary>
        public bool IsPrintChapterName
        {
            get;
            set;
        }

        /// <summary>
        /// フォントを取得／設定します
        /// </summary>
        public string Font
        {
            // The font is null until set. StringBuilder.Append writes nothing for a null string,
            // so ToString then shows an empty value.
            get;
            set;
        }

        /// <summary>
        /// フォントサイズを取得／設定します
        /// </summary>
        public double FontSize
        {
            // This property starts at 0.0 and has no range check.
            get;
            set;
        }

        /// <summary>
        /// フォント色を取得／設定します
        /// </summary>
        public Color FontColor
        {
            // A System.Drawing.Color property starts as Color.Empty until a value is assigned.
            get;
            set;
        }

        /// <summary>
        /// テキスト配置を取得／設定します
        /// </summary>
        public DtTabPrintAlignment TextAlign
        {
            get;
            set;
        }

        /// <summary>
        /// タブ形状名を取得／設定します
        /// </summary>
        public string TabShapeName
        {
            // The name is null until set and then prints as empty text in ToString.
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// <see cref="CDtCustomTabShapeResultData"/> クラスの新しいインスタンスを既定値で初期化します。
        /// </summary>
        public CDtCustomTabShapeResultData()
        {
            // The method name is built once so that the start and end log entries match. The
            // finally writes the end entry even if the start logging throws.
            var methodName = this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            // Properties are printed in declaration order after the base type name; the colour and
            // alignment use their own ToString output.
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("Base: ").Append(base.ToString());
            stringBuilder.Append(", PaperSizeId: ").Append(PaperSizeId);
            stringBuilder.Append(", TabCount: ").Append(TabCount);
            stringBuilder.Append(", TabStartPosition: ").Append(TabStartPosition);
            stringBuilder.Append(", TabWidth: ").Append(TabWidth);
            stringBuilder.Append(", NextTabInterval: ").Append(NextTabInterval);
            stringBuilder.Append(", IsPrintChapterName: ").Append(IsPrintChapterName);
            stringBuilder.Append(", Font: ").Append(Font);
            stringBuilder.Append(", FontSize: ").Append(FontSize);
            stringBuilder.Append(", FontColor: ").Append(FontColor);
            stringBuilder.Append(", TextAlign: ").Append(TextAlign);
            stringBuilder.Append(", TabShapeName: ").Append(TabShapeName);

            return stringBuilder.ToString();
        }
        #endregion
    }
}
