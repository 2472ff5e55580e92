using System;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>
    /// 範囲選択の矩形で描画する辺（組み合わせ可）
    /// </summary>
    [Flags]
    public enum DtRectangleLineVisibility
    {
        /// <summary>描画しない</summary>
        None = 0,

        /// <summary>左辺</summary>
        Left = 1,

        /// <summary>上辺</summary>
        Top = 2,

        /// <summary>右辺</summary>
        Right = 4,

        /// <summary>下辺</summary>
        Bottom = 8,
    }
}
