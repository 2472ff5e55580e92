using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 作業ウィンドウのプレビューオプション (組み合わせ可)
    /// </summary>
    [Flags]
    public enum DtWorkPanePreviewOption
    {
        /// <summary>なし</summary>
        None = 0x00,

        /// <summary>ページ外の付箋を表示する</summary>
        ShowOutsideStickyNote = 0x01,

        /// <summary>他のページの付箋を表示する</summary>
        ShowOtherPageStickyNote = 0x02,

        /// <summary>注釈編集モードの表示</summary>
        AnnotationEditMode = 0x04,
    }
}
