using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    #region ■署名パターン用情報

    /// <summary>
    /// 署名パターンクラス
    /// </summary>
    public class CDtSignaturePatternInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSignaturePatternInfo()
        {
        }

        /// <summary>
        /// Rubber stamp ファイル名を取得/設定します。
        /// “.Bmp”への拡張子直接から変えて使用
        /// “.tif” :吸着捺印再生成用に保留する。
        /// </summary>
        public string LogoTiffFileName { get; set; }

        /// <summary>
        /// パターン表示領域を取得/設定します。
        /// </summary>
        public Size PutternSize { get; set; }

        /// <summary>
        /// テキスト表示に使用するカルチャ情報
        /// </summary>
        public string TextCultureInfo { get; set; }

        /// <summary>
        /// テキスト表示に使用するフォントファミリを取得/設定します。
        /// </summary>
        public FontFamily TextFontFamily { get; set; }
        /// <summary>
        /// Oblique is changed to Italic on this object when the pattern is drawn.
        /// </summary>
        public FontStyle Style { get; set; }
        public FontWeight Weight { get; set; }
        public FontStretch Stretch { get; set; }

        /// <summary>
        /// Also sets line widths: the outline is this size / 15 and the dividers are this size /
        /// 40.
        /// </summary>
        public double StampTextSize { get; set; }
        /// <summary>
        /// When non-null it must be a SolidColorBrush. When null, no outline or dividers are drawn.
        /// </summary>
        public Brush StampBrush { get; set; }

        /// <summary>
        /// パターン表示領域内に表示するテキスト（上部）を取得/設定します。
        /// </summary>
        public string TopString { get; set; }

        /// <summary>
        /// パターン表示領域内に表示するテキスト（文字列）を取得/設定します。
        /// </summary>
        public string MiddleString { get; set; }

        /// <summary>
        /// パターン表示領域内に表示するテキスト（下部）を取得/設定します。
        /// </summary>
        public string BottomString { get; set; }

        /// <summary>
        /// パターン表示領域内に表示するテキスト（中部上段）を取得/設定します。
        /// </summary>
        public string TopMiddleString { get; set; }

        /// <summary>
        /// パターン表示領域内に表示するテキスト（中部下段）を取得/設定します。
        /// </summary>
        public string BottomMiddleString { get; set; }

        /// <summary>
        /// 区切り線を表示するか否かを取得/設定します。
        /// </summary>
        public bool UseSeparateLine { get; set; }
    }
    #endregion ■署名パターン用情報
}
