using System;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.PDF
{
    /// <summary>
    /// 滑らか描画のするビットフィールド
    /// ビットフィールドの定義域はFPDFColor.hを参照
    /// </summary>
    [Flags]
    internal enum DtImageSmoothing
    {
        /// <summary>
        /// 滑らか描画無し
        /// </summary>
        None = 0,
        /// <summary>
        /// iTextの滑らかモード中の文字用のフラグ
        /// </summary>
        Text = 1,
        /// <summary>
        /// iTextの滑らかモード中の画像用のフラグ
        /// </summary>
        Image = 2,
        /// <summary>
        /// iTextの滑らかモード中のベクター描画要素（線や罫線など）用のフラグ
        /// </summary>
        Graphic = 4
    }
}
