using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
    /// <summary>
    /// クリッピング領域機能を持つオブジェクトのインターフェイス
    /// </summary>
    interface IDtArea
    {
        /// <summary>
        /// 矩形
        /// </summary>
        Rect Rect { get;}
    }
}
