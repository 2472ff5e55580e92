/*
 * Carries the inputs and outcome of a color-choice step in Bates number printing. It holds a
 * preset color, a list of candidate colors and the color picked, on top of the cancel, owner,
 * argument and result fields of the base class. The constructor starts with an empty palette, so
 * ColorPalette is not null until SetColorPalette is given a list. ToString writes fixed text in
 * place of the palette's entries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// Bates番号印刷処理での選択色選択の引数クラス
    /// </summary>
    public class CDtBatesNumberColorSelectArgs : CDtBatesNumberSubprocessingArgs {
        /// <summary>
        /// 初期選択色
        /// </summary>
        public System.Windows.Media.Color DefaultColor {
            get;
            set;
        }

        /// <summary>
        /// 色選択肢
        /// </summary>
        public IList<Color> ColorPalette {
            get;
            private set;
        }

        /// <summary>
        /// 選択された結果
        /// </summary>
        public Color SelectedColor {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberColorSelectArgs() {
            // Starting with an empty list lets readers of ColorPalette skip a null check even when
            // SetColorPalette is never called.
            ColorPalette = new List<Color>();
        }

        /// <summary>
        /// クラスの表示文字列を返す
        /// </summary>
        /// <returns>クラスの表示文字列</returns>
        public override string ToString() {
            // The palette is logged as the literal text "ColorPalette", not as its entries.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "DefaultColor", DefaultColor,
                "ColorPalette", "ColorPalette",
                "SelectedColor", SelectedColor
            );
        }

        /// <summary>
        /// 色選択肢の設定
        /// </summary>
        /// <param name="i_colorPalette">色選択肢</param>
        public void SetColorPalette(IList<Color> i_colorPalette) {
            // A null argument is ignored, so the previous palette (initially empty) stays.
            // Otherwise the caller's list object itself is stored, and later changes to it show
            // through ColorPalette.
            if (i_colorPalette != null) {
                ColorPalette = i_colorPalette;
            }
        }
    }
}
